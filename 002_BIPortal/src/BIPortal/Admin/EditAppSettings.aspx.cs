/*
 * Reads an XML settings file from the ClientBin folder into a DataSet on every request and feeds
 * two grids. The upper grid lists the rows of the first table. The lower grid shows the key/value
 * rows under the selected row. Those key/value rows are reached through Relations[1] and then
 * Relations[0]. Every handler depends on Page_Load having filled ds earlier in the same request.
 * The current sort string lives in ViewState under one key: load and selection reapply it, and the
 * sort handler cycles it.
 */
namespace BIPortal.Admin
{
    using System;
    using System.Data;
    using System.Web;
    using System.Web.UI.HtmlControls;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using BIPortal.Controls;

    ///<summary>
    /// Edits the application settings file of the Xap.
    ///</summary>
    public class EditAppSettings : System.Web.UI.Page
    {
        /// <summary>
        /// Rebuilt from the file in each Page_Load and left null when the file does not exist.
        /// </summary>
        private DataSet ds;

        #region Web Controls

        /// <summary>
        /// The EditAppSettings form.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        ///<summary>
        /// The center datagrid for the app settings groups.
        ///</summary>
        protected System.Web.UI.WebControls.DataGrid grdArrayKeys;

        /// <summary>
        /// The bottom datagrid for the Keys and values.
        /// </summary>
        protected BIPortal.Controls.XmlEditGrid grdSettings;

        /// <summary>
        /// The back button.
        /// </summary>
        protected System.Web.UI.WebControls.LinkButton LinkButton1;

        /// <summary>
        /// The x coordinate holder.
        /// </summary>
        protected System.Web.UI.WebControls.HiddenField xCoordHolder;

        /// <summary>
        /// The y coordinate holder.
        /// </summary>
        protected System.Web.UI.WebControls.HiddenField yCoordHolder;

        #endregion

        /// <see cref="System.Web.UI.Page.Load" />
        protected void Page_Load(object sender, System.EventArgs e)
        {
            string uri = "~/ClientBin/SilverlightBI.xap.xml";
            string xmlFilePath = Server.MapPath(uri);

            if (System.IO.File.Exists(xmlFilePath))
            {
                ds = new DataSet();
                ds.ReadXml(xmlFilePath);
                // The grid gets the virtual path, while ReadXml above used the mapped physical
                // path.
                grdSettings.XmlFile = uri;
                grdSettings.DataSet = ds;
                grdSettings.DataMember = "KeyValueOfstringstring";
            }

            // Binding only on the first request keeps the user's selection across postbacks, and
            // index 0 shows the first group's settings right away.
            if (!this.Page.IsPostBack && ds != null)
            {
                this.grdArrayKeys.DataSource = ds.Tables[0];
                this.grdArrayKeys.DataBind();
                this.grdArrayKeys.SelectedIndex = 0;
            }
            
            // On a postback this runs with the selection restored from view state, before any
            // select or sort event for this request fires.
            if (grdArrayKeys.SelectedIndex >= 0)
            {
                // With SelectedIndex 2, the third row of the default view is followed through
                // Relations[1], and only the first child row found (dv[0]) is followed through
                // Relations[0] to its key/value rows.
                DataView dv = ds.Tables[0].DefaultView[grdArrayKeys.SelectedIndex].CreateChildView(ds.Relations[1]);
                DataView dv2 = dv[0].CreateChildView(ds.Relations[0]);
                // Null until a sort has been stored; an empty Sort leaves the view in its natural
                // order.
                string sortOrder = this.ViewState["grdSettings_PrevSortOrder"] as string;
                
                if(sortOrder == null) 
                { 
                    sortOrder = string.Empty;
                }
                
                dv2.Sort = sortOrder;
                this.grdSettings.DataView = dv2;
            }
        }

        /// <summary>
        /// Page_Load already built the view with the previous index, so it is rebuilt here with the
        /// newly chosen one.
        /// </summary>
        protected void grdArrayKeys_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (grdArrayKeys.SelectedIndex >= 0)
            {
                DataView dv = ds.Tables[0].DefaultView[grdArrayKeys.SelectedIndex].CreateChildView(ds.Relations[1]);
                DataView dv2 = dv[0].CreateChildView(ds.Relations[0]);
                string sortOrder = this.ViewState["grdSettings_PrevSortOrder"] as string;

                if (sortOrder == null)
                {
                    sortOrder = string.Empty;
                }

                dv2.Sort = sortOrder;
                this.grdSettings.DataView = dv2;
            }
        }

        protected void grdSettings_SortCommand(object source, System.Web.UI.WebControls.DataGridSortCommandEventArgs e)
        {
            if (grdArrayKeys.SelectedIndex >= 0)
            {
                DataView dv = ds.Tables[0].DefaultView[grdArrayKeys.SelectedIndex].CreateChildView(ds.Relations[1]);
                DataView dv2 = dv[0].CreateChildView(ds.Relations[0]);
                string sortOrder = this.ViewState["grdSettings_PrevSortOrder"] as string;
                
                if (sortOrder == null)
                {
                    sortOrder = string.Empty;
                }

                string sortString = string.Empty;

                // Clicking Key when stored "" gives "Key Asc", then "Key Desc", then "" again. If
                // "Value Asc" is stored and Key is clicked, no branch matches, so the sort clears
                // and the next Key click starts at "Key Asc".
                if (e.SortExpression == "Key")
                {
                    if (sortOrder == "")
                    {
                        sortString = "Key Asc";
                    }
                    else if (sortOrder == "Key Asc")
                    {
                        sortString = "Key Desc";
                    }
                    else if (sortOrder == "Key Desc")
                    {
                        sortString = "";
                    }
                }
                else if (e.SortExpression == "Value")
                {
                    if (sortOrder == "")
                    {
                        sortString = "Value Asc";
                    }
                    else if (sortOrder == "Value Asc")
                    {
                        sortString = "Value Desc";
                    }
                    else if (sortOrder == "Value Desc")
                    {
                        sortString = "";
                    }
                }

                // Saved so that the next click and later page loads continue from this order.
                this.ViewState["grdSettings_PrevSortOrder"] = sortString;
                dv2.Sort = sortString;
                this.grdSettings.DataView = dv2;
            }
        }

        protected void LinkButton1_Click(object sender, System.EventArgs e)
        {
            // Returns to the application root by appending "/" to Global.AppVirtualPath.
            Response.Redirect(BIPortal.Global.AppVirtualPath + "/");
        }
    }
}
