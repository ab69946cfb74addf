using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls;
using SelectionChangedEventArgs = System.Windows.Controls.SelectionChangedEventArgs;
using SilverlightBI.Library;

namespace SilverlightBI
{
    /// <summary>
    /// Holds information about a RDLC parameter
    /// </summary>
    public class ParameterInfo
    {
        /// <summary>
        /// Parameter name
        /// </summary>
        public string Name = "";

        /// <summary>
        /// Parameter prompt
        /// </summary>
        public string Prompt = "";

        /// <summary>
        /// Parameter data type
        /// </summary>
        public string DataType = "String";

        /// <summary>
        /// Parameter visibility
        /// </summary>
        public string Visibility = "Visible";

        /// <summary>
        /// Value easy is true if null or blank values are accepted
        /// </summary>
        public bool AllowBlank = true;

        /// <summary>
        /// Value easy is true if null values are accepted
        /// </summary>
        public bool AllowNull = true;

        /// <summary>
        /// Value easy is true if multiple values are accepted
        /// </summary>
        public bool AllowMultiple = false;

        /// <summary>
        /// Parameter default value
        /// </summary>
        public string DefaultValue = "";

        /// <summary>
        /// Parameter available values
        /// </summary>
        public Dictionary<string, string> Values = new Dictionary<string, string>();

        /// <summary>
        /// Parameter available values types
        /// </summary>
        public Dictionary<string, string> ValueType = new Dictionary<string, string>();

        /// <summary>
        /// Parameter available values unique names
        /// </summary>
        public Dictionary<string, string> ValueUNames=new Dictionary<string, string>();

        /// <summary>
        /// Parameter values template sql 
        /// </summary>
        public string ParamTSQL = "";

        /// <summary>
        /// Parameter for procedure info
        /// </summary>
        public bool SP_Param;

        /// <summary>
        /// Parameter value options
        /// </summary>
        public int ValueOption;

        /// <summary>
        /// Parameter values template label column
        /// </summary>
        public string LabelColumn = "";

        /// <summary>
        /// Parameter values template value column
        /// </summary>
        public string ValueColumn = "";

        /// <summary>
        /// Parameter db value tag
        /// </summary>
        public string Tag = "";

        /// <summary>
        /// Parameter column values in result set
        /// </summary>
        public List<string> QueriedColumnValues = new List<string>();

        /// <summary>
        /// Parameter column labels in result set
        /// </summary>
        public List<string> QueriedColumnLabels = new List<string>();
    }

    /// <summary>
    /// Column information
    /// </summary>
    public class ColumnInfo
    {
        /// <summary>
        /// Caption
        /// </summary>
        public string Name;

        /// <summary>
        /// Field name
        /// </summary>
        public string DataSource;

        /// <summary>
        /// Data type
        /// </summary>
        public string DataType;

        /// <summary>
        /// Used to indicate if is the column is selected
        /// </summary>
        public bool Selected=true;

        /// <summary>
        /// Used to group columns and columns under elements.
        /// </summary>
        public string Parent;

        /// <summary>
        /// Used to identify the underlying filed in the search query.
        /// </summary>
        public string Tag = "";

        public string TableAlias = "";
    }
    /// <summary>
    /// Column Options
    /// </summary>
    public class ColumnOptions
    {
        /// <summary>
        /// Indicates if is used with 'Sort By'
        /// </summary>
        public bool SortBy;

        /// <summary>
        /// Indicates if is used with 'Group By'
        /// </summary>
        public bool GroupBy;

        /// <summary>
        /// Indicates if is used with 'Drill Down'
        /// </summary>
        public bool Hide;

        /// <summary>
        /// Indicates if is used with a 'Group By'
        /// </summary>
        public bool SameGroup;

        /// <summary>
        /// Indicates is minus '-' plus '+' or property '|'
        /// </summary>
        public string Decorations = "None";

        /// <summary>
        /// Indicates if is used to group a group of rows
        /// </summary>
        public bool ColumnGroup;

        /// <summary>
        /// Indicates column name
        /// </summary>
        public string Name = "";

        /// <summary>
        /// Caption
        /// </summary>
        public string Header = "";

        /// <summary>
        /// Column alignment. Left, Right, Center, General
        /// </summary>
        public string Align = "General";

        /// <summary>
        /// Header color
        /// </summary>
        public Color HeaderColor = Colors.Black;

        /// <summary>
        /// Header color expression
        /// </summary>
        public string HeaderColorExpr = "";

        /// <summary>
        /// Header background color
        /// </summary>
        public Color HeaderBackgroundColor = Color.FromArgb(255, 202, 221, 236);

        /// <summary>
        /// Header background color expression
        /// </summary>
        public string HeaderBackgroundColorExpr = "";

        /// <summary>
        /// Color of item
        /// </summary>
        public Color DetailsColor = Colors.Black;

        /// <summary>
        /// Color of item
        /// </summary>
        public string DetailsColorExpr = "";

        /// <summary>
        /// Background color of item
        /// </summary>
        public Color DetailsBackgroundColor = Colors.White;

        /// <summary>
        /// Color of item
        /// </summary>
        public string DetailsBackgroundColorExpr = "";

        /// <summary>
        /// Column with
        /// </summary>
        private double _Width = 2;

        /// <summary>
        /// Column with
        /// </summary>
        public double Width 
        { 
            get
            {
                return _Width;
            }
            set
            {
                _Width=value;
            } 
        }

        /// <summary>
        /// Format
        /// </summary>
        public string Format = "Default";

        /// <summary>
        /// If column is used to summarize data. Options are Sum, Count, Average, Max and Min
        /// </summary>
        public string GroupTotals = "None";

        /// <summary>
        /// Group color
        /// </summary>
        public Color GroupColor = Colors.Black;

        /// <summary>
        /// Group color expression
        /// </summary>
        public string GroupColorExpr = "";

        /// <summary>
        /// Group backgroung color
        /// </summary>
        public Color GroupBackgroundColor = Colors.White;

        /// <summary>
        /// Group backgroung color expression
        /// </summary>
        public string GroupBackgroundColorExpr = "";

        /// <summary>
        /// Defines how the column act in the charts
        /// </summary>
        public string ChartData = "None";

        /// <summary>
        /// Defines rdlc actions
        /// </summary>
        public ActionData ActionInfo = new ActionData();

        /// <summary>
        /// Footer color
        /// </summary>
        public Color FooterColor = Colors.Black;

        /// <summary>
        /// Footer color expression
        /// </summary>
        public string FooterColorExpr = "";

        /// <summary>
        /// Footer background color
        /// </summary>
        public Color FooterBackgroundColor = Color.FromArgb(255, 190, 211, 255);

        /// <summary>
        /// Footer background color expression
        /// </summary>
        public string FooterBackgroundColorExpr = "";

        /// <summary>
        /// Data type in RDLC. If is a calculation people may want to change the data type to Float or Integer
        /// </summary>
        public string DataType = "";

        /// <summary>
        /// Type of object to insert.
        /// </summary>
        public string ObjectType = "";
    }

    /// <summary>
    /// RDLC actions
    /// </summary>
    public class ActionData
    {
        /// <summary>
        /// Type
        /// </summary>
        public ActionTypes Type; 

        /// <summary>
        /// Link
        /// </summary>
        public string Link = "";

        /// <summary>
        /// Parameters of action
        /// </summary>
        public Dictionary<string, string> Parameters = new Dictionary<string, string>();
    }

    /// <summary>
    /// Options for subscriptions
    /// </summary>
    public class SubscriptionOptions
    {
        public string ReportPath;

        public bool ForEdit;

        public bool IsNew;

        public bool IsEmail;

        public List<SilverlightSSRS.ReportService.Schedule> Schedules;

        public SilverlightSSRS.ReportService.ExecutionSettingEnum ExecType;

        public SilverlightSSRS.ReportService.ReportParameter[] ReportParams;

        public string ServiceID = "0";

        public string SubscriptionID;

        public string userName;

        public bool IsDataDriven;

        public SilverlightSSRS.ReportService.DataRetrievalPlan ReportDataRetrievalPlan;
    }

    /// <summary>
    /// Options of parameter design.
    /// </summary>
    public partial class ParameterOptions : UserControl
    {
        /// <summary>
        /// Report service client
        /// </summary>
        internal SilverlightSSRS.ReportService.ReportingService2005SoapClient RsClient;

        /// <summary>
        /// List box of main parameters
        /// </summary>
        internal ListBox lbMainParameters;

        /// <summary>
        /// Set default values
        /// </summary>
        public ParameterOptions()
        {
            // Required to initialize variables
            InitializeComponent();
            lbPrompt.Text = TalteVo.Translate("rsPrompt", lbPrompt.Text);
            lbDataType.Text = TalteVo.Translate("rsDataType", lbDataType.Text);
            lbVisibility.Text = TalteVo.Translate("rsVisibility", lbVisibility.Text);
            lbAllowBlankValue.Text = TalteVo.Translate("rsAllowBlankValue", lbAllowBlankValue.Text);
            lbAllowNullValue.Text = TalteVo.Translate("rsAllowNullValue", lbAllowNullValue.Text);
            lbAllowMultipleValues.Text = TalteVo.Translate("rsAllowMultipleValues", lbAllowMultipleValues.Text);
            lbDefaultValues.Text = TalteVo.Translate("rsDefaultValues", lbDefaultValues.Text);
            ToolTipService.SetToolTip(tbDefaultValues, TalteVo.Translate("rsDefaultValuesTip", "Use '|' as a separator for mulitple values"));

            cbVisibility.Items.Add("Hidden");
            cbVisibility.Items.Add("Internal");
            cbVisibility.Items.Add("Visible");
            // Visibility items are added in the order Hidden, Internal, Visible, so index 2 is
            // "Visible" and index 0 is "Hidden". SaveOptions and cbParameters_SelectionChanged
            // depend on those positions, so keep this order when adding or reordering items.
            cbVisibility.SelectedIndex = cbVisibility.Items.Count - 1;

            cbDataType.Items.Add("Boolean");
            cbDataType.Items.Add("DateTime");
            cbDataType.Items.Add("Float");
            cbDataType.Items.Add("Integer");
            cbDataType.Items.Add("String");
            // Data types are added in alphabetical order, so index 4 is "String".
            // cbDataType_SelectionChanged uses that index to enable Allow Blank, so a new type
            // inserted before String moves that rule onto another type.
            cbDataType.SelectedIndex = cbDataType.Items.Count - 1;

            // This flag is set only after both combo boxes are filled. Selection events raised
            // while the items are being added therefore do not reach the handlers, which read
            // appOptions and the check boxes.
            this.IsLoaded = true;
        }

        /// <summary>
        /// Load options
        /// </summary>
        /// <param name="appOptions">Options received from the design parent window</param>
        /// <param name="ssrsUri">Uri to the report server</param>
        /// <param name="ssrsVersion">Version of the report server, SQL 2005 (9) or SQL 2008 (10) </param>
        /// <param name="rsClient">Report service client</param>
        /// <param name="lbMainParameters">List box of main parameters, the slected ones to add to the report presentation</param>
        internal void LoadOptions(DesignerOptions appOptions, string ssrsUri, int ssrsVersion, SilverlightSSRS.ReportService.ReportingService2005SoapClient rsClient, ListBox lbMainParameters)
        {
            this.lbMainParameters = lbMainParameters;

            RsClient = rsClient;

            this.SSRSUri = ssrsUri;

            this.SSRSVersion = ssrsVersion;

            this.appOptions = appOptions;

            // Both branches disable Remove, because no parameter is selected yet. In procedure
            // mode Add and the data type box are also disabled, so the parameter set and its types
            // come from the procedure and can't be edited here.
            if (this.appOptions.IsProcedure)
            {
                this.btRemove.IsEnabled = false;
                this.btAdd.IsEnabled = false;
                this.cbDataType.IsEnabled = false;
            }
            else
            {
                this.btRemove.IsEnabled = false;
                this.btAdd.IsEnabled = true;
                this.cbDataType.IsEnabled = true;
            }

            // The main list and cbParameters are rebuilt together in the same key order.
            // btRemove_Click removes from both lists by one shared index, so this lockstep must
            // hold.
            this.lbMainParameters.Items.Clear();

            this.cbParameters.Items.Clear();

            foreach (string par in this.appOptions.Parameters.Keys)
            {
                this.cbParameters.Items.Add(par);

                this.lbMainParameters.Items.Add(par);
            }

            // Selecting the last parameter raises SelectionChanged, which loads its fields into
            // the editors. With no parameters the index becomes -1 and nothing loads.
            this.cbParameters.SelectedIndex = this.cbParameters.Items.Count - 1;
        }

        /// <summary>
        /// Save options
        /// </summary>
        internal void SaveOptions()
        {
            // Only the currently selected parameter is written back. Edits to a parameter are
            // therefore lost if another one is selected first without calling SaveOptions.
            if (this.cbParameters.SelectedIndex == -1)
            {
                return;
            }
            
            string paramName = this.cbParameters.Items[this.cbParameters.SelectedIndex].ToString();

            if (this.appOptions.Parameters.ContainsKey(paramName))
            {
                var param = this.appOptions.Parameters[paramName];

                // A prompt is kept only when Visibility is index 2 ("Visible"). Hidden and
                // Internal parameters are saved with an empty prompt, which the selection handler
                // then reads back as Hidden.
                if (this.cbVisibility.SelectedIndex == 2)
                {
                    param.Prompt = this.tbPrompt.Text;
                }
                else
                {
                    param.Prompt = "";
                }

                // In procedure mode the data type is left as loaded, matching the disabled combo
                // box.
                if (!this.appOptions.IsProcedure)
                {
                    param.DataType = this.cbDataType.SelectedValue.ToString();
                }
                // SelectedValue is read without a null check, so a visibility must be selected
                // before saving. The constructor and the selection handler normally ensure one is.
                param.Visibility = this.cbVisibility.SelectedValue.ToString();
                // IsChecked is a nullable bool, and .Value assumes the check boxes are never in
                // the indeterminate state.
                param.AllowBlank = this.chkAllowBlankValue.IsChecked.Value;
                param.AllowNull = this.chkAllowNullValue.IsChecked.Value;
                param.AllowMultiple = this.chkAllowMultipleValues.IsChecked.Value;
                param.DefaultValue = this.tbDefaultValues.Text;
            }
        }
        #region Private Procedures

        static Thickness margin = new Thickness(3);

        /// <summary>
        /// Application options 
        /// </summary>
        private DesignerOptions appOptions = new DesignerOptions();

        /// <summary>
        /// Report server URL
        /// </summary>
        private string SSRSUri = "";

        /// <summary>
        /// Version of Report Server, SQL 2005 (9) or SQL 2008 (10)
        /// </summary>
        private int SSRSVersion = 10;

        /// <summary>
        /// This field remembers the last name entered in the Add dialog. It is used to prefill the
        /// box when the dialog is reopened after a rejected name, and so also holds the last
        /// accepted name.
        /// </summary>
        private string paramName = "";

        /// <summary>
        /// Add a new parameter
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btAdd_Click(object sender, RoutedEventArgs e)
        {
            // The dialog content is built in code: one row with a label column and a 180 pixel
            // text box column.
            Grid c0 = new Grid{Margin=margin};
            c0.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            c0.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            c0.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(180) });

            TextBlock tb1 = new TextBlock { Text = TalteVo.Translate("rsParameterName", "Parameter Name:"), FontWeight = FontWeights.Bold,Margin=margin, VerticalAlignment = VerticalAlignment.Center };
            c0.Children.Add(tb1);
            Grid.SetRow(tb1, 0);
            Grid.SetColumn(tb1, 0);

            // With no remembered name the default is "Parameter" plus the current count, for
            // example "Parameter3" when three parameters exist. That name can already be taken,
            // and the uniqueness check below rejects it if so.
            TextBox tbx = new TextBox { Text = (string.IsNullOrWhiteSpace(paramName) ? "Parameter" + this.cbParameters.Items.Count.ToString() : paramName), Margin = margin, VerticalAlignment = VerticalAlignment.Center };
            c0.Children.Add(tbx);
            Grid.SetRow(tbx, 0);
            Grid.SetColumn(tbx, 1);

            DialogWindow dw = new DialogWindow();

            dw.OkClick += delegate(object p, EventArgs m)
            {
                // Extensions.CheckName processes the trimmed text before it is validated, and its
                // result is stored in the field so a retry shows it.
                paramName = Extensions.CheckName(tbx.Text.Trim());

                if (string.IsNullOrWhiteSpace(paramName))
                {
                    MessageWindow.ShowInformation(TalteVo.Translate("rsEnterValidName","Please, enter a valid name."), null);
                    // An invalid name reopens the whole dialog, prefilled with the rejected name,
                    // instead of keeping the current one open.
                    this.btAdd_Click(sender, e);
                    return;
                }

                if (this.appOptions.Parameters.ContainsKey(paramName))
                {
                    MessageWindow.ShowInformation(TalteVo.Translate("rsEnterUniqueName","Please, enter a unique name."), null);
                    this.btAdd_Click(sender, e);
                    return;
                }

                // The new parameter is added to cbParameters, the main list and the options
                // dictionary at once. This keeps the two lists index-aligned for btRemove_Click.
                this.cbParameters.Items.Add(paramName);
                this.btAvailableValues.IsEnabled = true;
                this.lbMainParameters.Items.Add(paramName);

                // The prompt defaults to the name, so the new parameter reads back as Visible in
                // the selection handler.
                this.appOptions.Parameters.Add(paramName, new ParameterInfo { Name = paramName ,Prompt=paramName});

                this.tbPrompt.Text = paramName;

                // The prompt text set just above is overwritten by the SelectionChanged this line
                // raises, with the same value taken from the dictionary entry.
                this.cbParameters.SelectedIndex = this.cbParameters.Items.Count - 1;
            };
            dw.Show(TalteVo.Translate("rsAddParameter","Add Parameter"), c0);
        }

        /// <summary>
        /// Show Available values window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btAvailableValues_Click(object sender, RoutedEventArgs e)
        {
            if (this.cbParameters.SelectedIndex == -1)
            {
                // The button is disabled instead of opening the dialog without a selected
                // parameter.
                this.btAvailableValues.IsEnabled = false;
                return;
            }
            AvailableValues av = new AvailableValues();

            // The procedure check box in the dialog is shown only for SQL sources.
            av.chkIsProc.Visibility=(this.appOptions.IsSql?Visibility.Visible:Visibility.Collapsed);

            // The dialog gets the ParameterInfo object itself from the dictionary. Its SaveOptions
            // in the OK handler writes onto that entry.
            av.LoadOptions(this.appOptions.Parameters[this.cbParameters.Items[this.cbParameters.SelectedIndex].ToString()],SSRSUri,SSRSVersion, appOptions, RsClient);

            DialogWindow dw = new DialogWindow();

            dw.OkClick += delegate(object p, EventArgs m)
            {
                av.SaveOptions();
            };
            dw.Show(TalteVo.Translate("rsAvailableValues","Available Values"), av);
        }

        /// <summary>
        /// Load parameter options
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbParameters_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The early return covers the -1 index raised when items are cleared or the selected
            // item is removed.
            if(!this.IsLoaded || this.cbParameters.SelectedIndex==-1)
            {
                return;
            }

            if (this.appOptions.IsProcedure)
            {
                this.btRemove.IsEnabled = false;
                this.btAdd.IsEnabled = false;
                this.cbDataType.IsEnabled = false;
            }
            else
            {
                // The index is never -1 at this point, given the guard above, so this always
                // enables Remove.
                this.btRemove.IsEnabled = !(this.cbParameters.SelectedIndex == -1);
            }

            string paramName = this.cbParameters.Items[this.cbParameters.SelectedIndex].ToString();

            if (this.appOptions.Parameters.ContainsKey(paramName))
            {
                this.tbPrompt.Text = this.appOptions.Parameters[paramName].Prompt;
                this.cbDataType.SelectedValue = this.appOptions.Parameters[paramName].DataType;
                this.cbVisibility.SelectedValue = this.appOptions.Parameters[paramName].Visibility;
                // An empty prompt is taken to mean the parameter is not visible, and the Hidden
                // entry is selected. This overrides only a stored "Visible", so a saved "Internal"
                // parameter keeps its visibility.
                if (string.IsNullOrEmpty(this.appOptions.Parameters[paramName].Prompt) && this.appOptions.Parameters[paramName].Visibility == "Visible")
                {
                    this.cbVisibility.SelectedIndex = 0;
                }
                this.chkAllowBlankValue.IsChecked = this.appOptions.Parameters[paramName].AllowBlank;
                this.chkAllowNullValue.IsChecked = this.appOptions.Parameters[paramName].AllowNull;
                this.chkAllowMultipleValues.IsChecked = this.appOptions.Parameters[paramName].AllowMultiple;
                this.tbDefaultValues.Text = this.appOptions.Parameters[paramName].DefaultValue;
                this.btAvailableValues.IsEnabled = true;
            }
        }

        /// <summary>
        /// Remove a parameter from options
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btRemove_Click(object sender, RoutedEventArgs e)
        {
            if(this.cbParameters.SelectedIndex>-1)
            {
                string paramName = this.cbParameters.Items[this.cbParameters.SelectedIndex].ToString();
                
                if (this.appOptions.Parameters.ContainsKey(paramName))
                {
                    this.appOptions.Parameters.Remove(paramName);
                }

                // This removal assumes lbMainParameters holds the same names at the same positions
                // as cbParameters. The count check only avoids an out-of-range index if the lists
                // have drifted apart.
                if (this.lbMainParameters.Items.Count > this.cbParameters.SelectedIndex)
                {
                    this.lbMainParameters.Items.RemoveAt(this.cbParameters.SelectedIndex);
                }

                // Removing the selected item sets the selection to -1, so the editors keep the
                // removed parameter's values until another one is selected.
                this.cbParameters.Items.RemoveAt(this.cbParameters.SelectedIndex);
            }
        }

        /// <summary>
        /// This flag shadows the framework member of the same name, so this class's handlers read
        /// this field.
        /// </summary>
        private bool IsLoaded = false;
        private void cbDataType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!this.IsLoaded)
            {
                return;
            }

            // Blank values can be allowed only for index 4 ("String"). The check box value is left
            // as it is, so an already checked box is still saved for other types.
            this.chkAllowBlankValue.IsEnabled = (this.cbDataType.SelectedIndex == 4);
        }

        #endregion

    }
}
