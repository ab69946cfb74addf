namespace BIPortal.Controls
{
    using System;
    using System.Data;
    using System.Web;
    using System.Web.UI.WebControls;

    /// <summary>
    /// A DataGrid that edits the key/value rows of an XML file read into a DataSet: each row shows
    /// its Key and Value, the Value is edited in place, and Update writes the whole DataSet back to
    /// <see cref="XmlFile"/>.
    /// </summary>
    public class XmlEditGrid : DataGrid
    {
        private DataView dataView;

        public XmlEditGrid()
        {
            this.AutoGenerateColumns = false;
            this.AllowSorting = true;
            this.DataKeyField = "Key";
        }

        /// <summary>The app-relative path of the XML file the DataSet was read from and is saved to.</summary>
        public string XmlFile { get; set; }

        /// <summary>The DataSet read from <see cref="XmlFile"/>; it is written back whole on Update.</summary>
        public DataSet DataSet { get; set; }

        /// <summary>The rows shown (Key and Value columns of the DataSet); bound before the grid renders.</summary>
        public DataView DataView
        {
            get { return this.dataView; }
            set { this.dataView = value; }
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            if (this.Columns.Count == 0)
            {
                BoundColumn key = new BoundColumn();
                key.DataField = "Key";
                key.HeaderText = "Key";
                key.SortExpression = "Key";
                key.ReadOnly = true;
                this.Columns.Add(key);

                BoundColumn value = new BoundColumn();
                value.DataField = "Value";
                value.HeaderText = "Value";
                value.SortExpression = "Value";
                this.Columns.Add(value);

                EditCommandColumn edit = new EditCommandColumn();
                edit.EditText = "Edit";
                edit.UpdateText = "Update";
                edit.CancelText = "Cancel";
                this.Columns.Add(edit);
            }
        }

        protected override void OnEditCommand(DataGridCommandEventArgs e)
        {
            this.EditItemIndex = e.Item.ItemIndex;
            base.OnEditCommand(e);
        }

        protected override void OnCancelCommand(DataGridCommandEventArgs e)
        {
            this.EditItemIndex = -1;
            base.OnCancelCommand(e);
        }

        protected override void OnUpdateCommand(DataGridCommandEventArgs e)
        {
            string key = (string)this.DataKeys[e.Item.ItemIndex];
            TextBox box = e.Item.Cells[1].Controls[0] as TextBox;
            if (this.dataView != null && box != null)
            {
                foreach (DataRowView row in this.dataView)
                {
                    if (string.Equals(Convert.ToString(row["Key"]), key, StringComparison.Ordinal))
                    {
                        row["Value"] = box.Text;
                        break;
                    }
                }
                this.Save();
            }
            this.EditItemIndex = -1;
            base.OnUpdateCommand(e);
        }

        /// <summary>Writes the DataSet back to the XML file.</summary>
        public void Save()
        {
            if (this.DataSet == null || string.IsNullOrEmpty(this.XmlFile))
            {
                return;
            }
            this.DataSet.AcceptChanges();
            this.DataSet.WriteXml(HttpContext.Current.Server.MapPath(this.XmlFile));
        }

        protected override void OnPreRender(EventArgs e)
        {
            // Bound last, after the postback events, so that an edit or a new sort shows at once.
            if (this.dataView != null)
            {
                this.DataSource = this.dataView;
                this.DataBind();
            }
            base.OnPreRender(e);
        }
    }
}
