/*
 * Edits where a report parameter's available values come from: none, a hand-entered list of
 * value/label rows, or the columns of a query. LoadOptions copies a ParameterInfo into the three
 * tabs and SaveOptions writes the chosen tab back, with the tab index equal to
 * ParameterInfo.ValueOption (0, 1 or 2). For queried values, btGetColumns_Click wraps the user's
 * text in a column-listing query, and GetMetaDataInternal puts it into a report template and loads
 * it into the Report Execution service. The load handler collects data source credentials if the
 * server asks for them, and the query is then rendered as tab-delimited CSV whose rows fill the
 * column lists and combo boxes. If that render fails, clientEx_RenderCompleted turns to
 * PrepareQuery on the shared ReportingService2005 client, whose field names fill the same lists.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Linq;
using System.Xml.Linq;
using System.ServiceModel;
using System.Text;
using SilverlightSSRS.ReportService;
using SilverlightSSRS.ReportExecutionService;
using SilverlightSSRS;
using SilverlightBI.Library;

namespace SilverlightBI
{
    public partial class AvailableValues : UserControl
    {
        public const string SSRSPage = "ReportService2005.asmx";
        public const string SSRSExPage = "ReportExecution2005.asmx";
        /// <summary>
        /// Report server base address set by LoadOptions; GetMetaDataInternal appends the Report
        /// Execution page to it when the page is absent.
        /// </summary>
        private string SSRSUri = "";
        private Thickness margin = new Thickness(3);
        private Thickness margin5 = new Thickness(5);
        private Brush borderBackground = TalteVo.GetLinearBrush(Colors.White, Colors.LightGray);
        private Brush borderBrush = new SolidColorBrush(Colors.DarkGray);
        private Thickness borderThicknes = new Thickness(0.5);
        /// <summary>
        /// Versions above 9 pick the 2008 report definition namespace in GetMetaDataInternal; the
        /// default of 10 holds until LoadOptions sets it.
        /// </summary>
        private int SSRSVersion = 10;
        /// <summary>
        /// Cached data source credentials, keyed first by the data source path carried in the
        /// request state and then by each prompt's DataSourceID. CollectCredentials fills it one
        /// login at a time, and clientEx_SetExecutionCredentialsCompleted drops a data source's
        /// entry when the server rejects it.
        /// </summary>
        Dictionary<string, Dictionary<string, SilverlightSSRS.ReportExecutionService.DataSourceCredentials>> credentials = new Dictionary<string, Dictionary<string, SilverlightSSRS.ReportExecutionService.DataSourceCredentials>>();
        /// <summary>
        /// Shared ReportingService2005 client used for the PrepareQuery path; its completion
        /// handler is detached after each call, so repeated requests do not stack handlers.
        /// </summary>
        internal ReportingService2005SoapClient RsClient;
        /// <summary>
        /// The parameter being edited; LoadOptions reads it, while SaveOptions and both column
        /// handlers write into it directly.
        /// </summary>
        internal ParameterInfo parameterInfo;
        private bool IsLoaded = false;
        /// <summary>
        /// Prepended in GetMetaDataInternal because XDocument.ToString does not emit the XML
        /// declaration.
        /// </summary>
        private const string appXmlHeader = @"<?xml version=""1.0"" encoding=""utf-8""?>";
        DesignerOptions appOptions;
        /// <summary>
        /// Set when a definition load asked for credentials. Once credentials are accepted, it
        /// makes the handlers load the definition one more time before rendering, instead of
        /// rendering straight away.
        /// </summary>
        private bool LastRequestRequiredCredentials = false;

        public AvailableValues()
        {
            // Captions are localized through TalteVo.Translate with the XAML text as the second
            // argument; the value and label captions of both tabs share one lookup each.
            InitializeComponent();
            this.tabNone.Header = TalteVo.Translate("rsNoneType", this.tabNone.Header);
            this.tabSpecifiedValues.Header = TalteVo.Translate("rsSpecifiedValues", this.tabSpecifiedValues.Header);
            this.tabQueriedValues.Header = TalteVo.Translate("rsQueriedValues", this.tabQueriedValues.Header);
            this.btAddRow.Content = TalteVo.Translate("rsAddRow", this.btAddRow.Content);
            this.btRemoveRow.Content = TalteVo.Translate("rsRemoveRow", this.btRemoveRow.Content);
            this.lbQueriedValue.Text = this.lbSpecifiedValue.Text = TalteVo.Translate("rsValue", this.lbSpecifiedValue.Text);
            this.lbQueriedLabel.Text = this.lbSpecifiedLabel.Text = TalteVo.Translate("rsLabel", this.lbSpecifiedLabel.Text);
            this.chkIsProc.Content = TalteVo.Translate("rsIsStoredProcedure", this.chkIsProc.Content);
            this.btGetColumns.Content = TalteVo.Translate("rsGetColumns", this.btGetColumns.Content);
            this.IsLoaded = true; 
        }

        /// <summary>
        /// Must run before any column request, since GetMetaDataInternal and the completion
        /// handlers read SSRSUri, appOptions and RsClient set here. The tab index is taken straight
        /// from ValueOption, so 0 shows the none tab, 1 the specified list and 2 the query tab.
        /// </summary>
        internal void LoadOptions(ParameterInfo parameterInfo, string ssrsUri, int ssrsVersion, DesignerOptions appOptions, ReportingService2005SoapClient rsClient)
        {
            this.SSRSVersion = ssrsVersion;
            this.SSRSUri = ssrsUri;
            this.RsClient = rsClient;
            this.appOptions = appOptions;
            this.parameterInfo = parameterInfo;
            this.tabOptions.SelectedIndex = this.parameterInfo.ValueOption;
            switch(this.parameterInfo.ValueOption)
            { 
                // Each dictionary key becomes a row's value and its entry the row's label; an
                // empty dictionary still gets one blank row so the user has somewhere to type.
                case 1:
                    foreach (string value in this.parameterInfo.Values.Keys)
                    {
                        AddRow(value, this.parameterInfo.Values[value]);
                    }
                    if (this.parameterInfo.Values.Count == 0)
                        AddRow("", "");
                    break;
                // Restores the saved query and its column lists from parameterInfo without
                // contacting the server.
                case 2:
                    this.chkIsProc.IsChecked = this.parameterInfo.SP_Param;
                    tbParamTSQL.Text = this.parameterInfo.ParamTSQL;
                    FillComboBoxes();
                    break;
            }
        }

        /// <summary>
        /// Rebuilds both combo boxes from QueriedColumnValues, reselecting ValueColumn and
        /// LabelColumn if they are still among the columns. When a saved choice is gone, the value
        /// box falls back to the first column and the label box to the last. For example, with
        /// columns [Id, Name] and nothing saved, value becomes Id and label becomes Name.
        /// </summary>
        private void FillComboBoxes()
        {
            this.cbQueriedValues.Items.Clear();
            this.cbQueriedLabels.Items.Clear();

            foreach (string col in parameterInfo.QueriedColumnValues)
            {
                this.cbQueriedValues.Items.Add(col);
                if (parameterInfo.ValueColumn == col)
                {
                    this.cbQueriedValues.SelectedIndex = this.cbQueriedValues.Items.Count - 1;
                }
            }

            foreach (string col in parameterInfo.QueriedColumnValues) 
            {
                this.cbQueriedLabels.Items.Add(col);
                        if(parameterInfo.LabelColumn == col)
                        {
                            this.cbQueriedLabels.SelectedIndex = this.cbQueriedLabels.Items.Count - 1;
                        }
                    }
                    if (this.cbQueriedValues.Items.Count > 0 && this.cbQueriedValues.SelectedIndex == -1)
                        this.cbQueriedValues.SelectedIndex = 0;
            if (this.cbQueriedLabels.Items.Count > 0 && this.cbQueriedLabels.SelectedIndex == -1)
                        this.cbQueriedLabels.SelectedIndex = this.cbQueriedLabels.Items.Count - 1;
                }

        /// <summary>
        /// Writes the active tab back into parameterInfo. Tab 0, or any other unexpected index,
        /// only sets ValueOption to 0 and leaves the earlier Values and query settings in place.
        /// </summary>
        internal void SaveOptions()
        {
            switch(this.tabOptions.SelectedIndex)
            {
                default:
                    this.parameterInfo.ValueOption = 0;
                    break;
                case 1:
                    // The dictionary is rebuilt from the rows, so rows removed in the UI drop out.
                    // Rows whose value text is blank or whitespace are skipped; the value is
                    // trimmed while the label is kept exactly as typed.
                    this.parameterInfo.Values.Clear(); 
            for (int i = 0; i < this.lbValues.Items.Count; i++)
            {
                        Border border = this.lbValues.Items[i] as Border;
                        // Children 0, 1 and 2 are the check box, value box and label box, in the
                        // order AddRow builds them; any other kind of item in the list is ignored.
                        if(border != null && border.Child is StackPanel && (border.Child as StackPanel).Children[0] is CheckBox)
                        {
                            if(!string.IsNullOrWhiteSpace(((border.Child as StackPanel).Children[1] as TextBox).Text))
                                parameterInfo.Values.AddSafe(((border.Child as StackPanel).Children[1] as TextBox).Text.Trim(), ((border.Child as StackPanel).Children[2] as TextBox).Text);
                        }
                    }
                    this.parameterInfo.ValueOption = 1;
                    break;
                case 2:
                    this.parameterInfo.ValueOption = 2;
                    // A null (indeterminate) check state counts as not a stored procedure.
                    this.parameterInfo.SP_Param = this.chkIsProc.IsChecked != null && this.chkIsProc.IsChecked.Value ? true : false;
                    this.parameterInfo.ParamTSQL = this.tbParamTSQL.Text;
                    // An empty string is stored when no column is selected, for example before Get
                    // Columns has ever succeeded.
                    if (this.cbQueriedValues.SelectedIndex > -1)
                        this.parameterInfo.ValueColumn = this.cbQueriedValues.Items[this.cbQueriedValues.SelectedIndex].ToString(); 
                    else
                        this.parameterInfo.ValueColumn = "";
                    if (this.cbQueriedLabels.SelectedIndex > -1)
                        this.parameterInfo.LabelColumn = this.cbQueriedLabels.Items[this.cbQueriedLabels.SelectedIndex].ToString(); 
                    else
                        this.parameterInfo.LabelColumn = ""; 
                    break;
            }
        }

        private void btAddRow_Click(object sender, RoutedEventArgs e)
        {
            AddRow("", "");
        }
        /// <summary>
        /// Each row is a bordered horizontal panel holding a selection check box, then the value
        /// box, then the label box. SaveOptions and btRemoveRow_Click find the parts by these
        /// positions, so the order must not change.
        /// </summary>
        private void AddRow(string value, string label)
        {
            Border border = new Border() { BorderThickness = this.borderThicknes, BorderBrush = this.borderBrush };
            StackPanel panel = new StackPanel() { Orientation = Orientation.Horizontal };
            border.Child = panel;
            CheckBox chk = new CheckBox() { IsChecked = false, VerticalAlignment = VerticalAlignment.Center, Margin = margin };
            panel.Children.Add(chk);
            TextBox textBox = new TextBox() { Text = value, Width = 194, VerticalAlignment = VerticalAlignment.Center, Margin = margin };
            panel.Children.Add(textBox);
            textBox = new TextBox() { Text = label, Width = 194, VerticalAlignment = VerticalAlignment.Center, Margin = margin };
            panel.Children.Add(textBox);
            this.lbValues.Items.Add(border);
        }

        private void btRemoveRow_Click(object sender, RoutedEventArgs e)
        {
            // make a copy of selected list items
            List<Border> selectedToremove = new List<Border>();
            // Items are gathered first and removed afterwards, because removing while walking the
            // list by index would shift the later items and skip some of them.
            for (int i = 0; i < this.lbValues.Items.Count; i++)
            {
                Border border = this.lbValues.Items[i] as Border;
                if (border != null && border.Child is StackPanel && (border.Child as StackPanel).Children[0] is CheckBox)
                {
                    if ((bool)((border.Child as StackPanel).Children[0] as CheckBox).IsChecked)
                    {
                        selectedToremove.Add(border);
                    }
                }
            }
            // remove selected items
            foreach(Border border in selectedToremove)
            {
                this.lbValues.Items.Remove(border);
            }
        }

        /// <summary>
        /// Builds a query whose result lists the columns of the user's statement. It then starts
        /// the template load and render chain, with clientEx_RenderCompleted as the render
        /// callback.
        /// </summary>
        private void btGetColumns_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Default for SQL Server: the user's text becomes a derived table copied into the
                // temporary table #v_results, whose columns are read from tempdb.sys.all_columns
                // with their type names. The sysname row is excluded because sysname shares
                // nvarchar's system_type_id and would duplicate those columns. Each result row
                // holds the name, the type, and the type with its length. For example, a decimal
                // column with max_length 9 gives Amount, decimal, decimal(9), while max_length -1
                // gives just the type name.
                string strSQL = " if object_id('tempdb..#v_results') is not null drop table #v_results;" +
                    "select * into #v_results from (" + this.tbParamTSQL.Text + ") qwerty " +
                    "select c.name as c1, t.name as c2,case when (c.max_length<0 or c.max_length is null) then t.name else t.name +'(' + CONVERT(varchar(100),c.max_length) + ')' end as c3 "+
                    "from tempdb.sys.all_columns c inner join master.sys.types t on c.system_type_id=t.system_type_id " +
                    "where c.object_id = object_id('tempdb..#v_results') and t.name <> 'sysname' order by c.column_id drop table #v_results;";

                // Checked after strSQL is built, so a blank statement returns before any request
                // is sent.
                if(string.IsNullOrWhiteSpace(this.tbParamTSQL.Text))
                {
                    MessageWindow.ShowInformation(TalteVo.Translate("rsPrivetSQL","Please, provide a TSQL statement first."));
                    return;
                }
                // Only SQL Server and ESSOLEDB sources get T-SQL. Any other source calls the
                // TELVILIO.GetColumns procedure with the raw text.
                if(appOptions.IsSql || appOptions.DataSourceType == "ESSOLEDB")
                {
                    // The lower-cased, trimmed text marks the statement as a procedure call if it
                    // starts with "sp", "usp" or "exec ", or contains " exec ", or contains
                    // "exec(" once spaces are removed. For example, "usp_GetRegions 5" ticks the
                    // box, while "select * from t" leaves it unchanged. The box is only ever set
                    // to true here, so a manual tick also sends plain text down the procedure
                    // branch.
                    string sql = this.tbParamTSQL.Text.ToLower().Trim();
                    if(sql.StartsWith("sp") || sql.StartsWith("usp") || sql.IndexOf(" exec ") != -1 || sql.Replace(" ", "").IndexOf("exec(") != -1 || sql.StartsWith("exec ") || strSQL.Replace(" ", "").StartsWith("exec("))
                    {
                        this.chkIsProc.IsChecked = true;
                    }
                    if (this.chkIsProc.IsChecked != null && this.chkIsProc.IsChecked.Value)
                    {
                        // ESSOLEDB sources receive GetQueryColumns(...) with square brackets
                        // turned into double quotes, so [db].[proc] becomes "db"."proc".
                        if (appOptions.DataSourceType == "ESSOLEDB")
                            strSQL = "GetQueryColumns(" + this.tbParamTSQL.Text.Replace("[", "\"").Replace("]", "\"") + ")";
                        else if(sql.IndexOf(" exec ") != -1 || sql.Replace(" ", "").IndexOf("exec(") != -1 || sql.StartsWith("exec ") || sql.Replace(" ", "").StartsWith("exec("))
                            strSQL = "if object_id('tempdb..#v_results') is not null drop table #v_results; select * into #v_results " +
                                "from openquery(LOCALHOST,'set fmtonly on; " + this.tbParamTSQL.Text.Replace("'", "''") +
                                "; set fmtonly off') select c.name as c1, t.name as c2,case when (c.max_length<0 or c.max_length is null) then t.name else t.name +'(' + CONVERT(varchar(100),c.max_length) + ')' end as c3 "+
                                "from tempdb.sys.all_columns c inner join master.sys.types t on c.system_type_id=t.system_type_id where t.name <> 'sysname' and c.object_id = object_id('tempdb..#v_results') " +
                                "drop table #v_results";
                        else
                            strSQL = "if object_id('tempdb..#v_results') is not null drop table #v_results; select * into #v_results " +
                                "from openquery(LOCALHOST,'set fmtonly on; exec " + this.tbParamTSQL.Text.Replace("'", "''") +
                                "; set fmtonly off') select c.name as c1, t.name as c2,case when (c.max_length<0 or c.max_length is null) then t.name else t.name +'(' + CONVERT(varchar(100),c.max_length) + ')' end as c3 " +
                                "from tempdb.sys.all_columns c inner join master.sys.types t on c.system_type_id=t.system_type_id where t.name <> 'sysname' and c.object_id = object_id('tempdb..#v_results') " +
                                "drop table #v_results";
                    }
                }
                else
                {
                    strSQL = "CALL TELVILIO.GetColumns(\"" + this.tbParamTSQL.Text + "\")";
                }
                EventHandler<RenderCompletedEventArgs> renderer = new EventHandler<RenderCompletedEventArgs>(clientEx_RenderCompleted);
                this.SetProgress(true);
                // The RequestType value travels as the request state and comes back as the
                // render's UserState, which clientEx_RenderCompleted checks before parsing.
                // Template 2 is used when the options' version is above 9, and template 1
                // otherwise.
                this.GetMetaData(SSRSVersion, RequestType.DBName, strSQL, (appOptions.SSRSVersion > 9 ? 2 : 1), appOptions.DataSource, renderer);
            }
            catch (Exception ex)
            {
                MessageWindow.ShowError(ex);
            }
        }
        private void SetProgress(bool bShow)
        {
        }
        
        /// <summary>
        /// Public entry to the metadata chain: callback receives the render result, and state is
        /// handed back as its UserState.
        /// </summary>
        public void GetMetaData(int ssrsVersion, object state, string strSQL, int templateID, string dataSource, EventHandler<RenderCompletedEventArgs> callback)
        {
            GetMetaDataInternal(ssrsVersion, state, strSQL, templateID, dataSource, callback);
        }

        /// <summary>
        /// Completion of the PrepareQuery request started from clientEx_RenderCompleted. The
        /// handler is removed first because RsClient is shared and each new request attaches it
        /// again.
        /// </summary>
        private void client_PrepareQueryCompleted(object sender, PrepareQueryCompletedEventArgs e)
        {
            this.SetProgress(false);
            try
            {
                ReportingService2005SoapClient rsClient = sender as ReportingService2005SoapClient;
                if (rsClient == null)
                {
                    SetProgress(false);
                    return;
                }
                rsClient.PrepareQueryCompleted -= client_PrepareQueryCompleted;
                if (e.Error != null)
                {
                    // A failure when the text does not contain appOptions.DBName is treated as an
                    // unqualified procedure name and answered with a naming hint instead of the
                    // raw error.
                    if (this.tbParamTSQL.Text.IndexOf(appOptions.DBName) == -1)
                    {
                        MessageWindow.ShowInformation(string.Format(TalteVo.Translate("rsUseFullyQualifiedName", "Please, use the stored procedures fully qualified name, starting with [{0}]\nfollowed by the schema name and the stored procedure name. Example: [{0}].[dbo].[storedproc]"), appOptions.DBName), null);
                    }
                    else
                    {
                        MessageWindow.ShowError(e.Error, "Prepare Query");
                    }
                }
                else
                {
                    // All four column collections are cleared together and refilled in step.
                    // PrepareQuery gives no SQL type here, so every column is recorded as String,
                    // with its own name as its type-with-length entry; blank and repeated field
                    // names are skipped.
                    this.parameterInfo.QueriedColumnValues.Clear();
                    this.parameterInfo.QueriedColumnLabels.Clear();
                    this.parameterInfo.ValueType.Clear();
                    this.parameterInfo.ValueUNames.Clear(); 
                    DataSetDefinition dsd = e.Result as DataSetDefinition;
                    foreach (SilverlightSSRS.ReportService.Field col in dsd.Fields)
                    {
                        if (!string.IsNullOrWhiteSpace(col.Name) && !this.parameterInfo.QueriedColumnValues.Contains(col.Name))
                        {
                            this.parameterInfo.QueriedColumnValues.Add(col.Name);
                            this.parameterInfo.QueriedColumnLabels.Add(col.Name);
                            this.parameterInfo.ValueType.Add(col.Name, "String");
                            this.parameterInfo.ValueUNames.Add(col.Name, col.Name);
                        }
                    }
                    this.FillComboBoxes();
                    this.SetProgress(false);
                }
            }
            catch(Exception ex)
            {
                this.SetProgress(false);
                MessageWindow.ShowError(ex, "Prepare Query");
            }
        }

        /// <summary>
        /// Render callback for column requests. On error it retries through PrepareQuery on
        /// RsClient; on success it parses the tab-delimited CSV, whose first line is the header
        /// row, into the column collections.
        /// </summary>
        private void clientEx_RenderCompleted(object sender, RenderCompletedEventArgs e)
        {
            this.SetProgress(false);
            ReportExecutionServiceSoapClient clientEx = sender as ReportExecutionServiceSoapClient;
            if (clientEx == null)
            {
                return;
            }
            // Detached so later completions on this client do not reach this handler again.
            clientEx.RenderCompleted -= clientEx_RenderCompleted;
            try
            {
                if (e.Error != null)
                {
                    // This path describes the data source by reference to appOptions.DataSource
                    // under an empty name, and it sends the user's own text rather than the
                    // column-listing query.
                    DataSourceDefinitionOrReference item = new DataSourceReference();
                    (item as DataSourceReference).Reference = appOptions.DataSource;
                    DataSource ds = new DataSource();
                    ds.Name = "";
                    ds.Item = item;
                    DataSetDefinition dataSetDefinition = new DataSetDefinition();
                    QueryDefinition queryDefinition = new QueryDefinition();
                    queryDefinition.CommandText = this.tbParamTSQL.Text;

                    string sql = this.tbParamTSQL.Text.Trim().ToLower();
                    if (sql.StartsWith("sp") || sql.StartsWith("usp") || sql.IndexOf(" exec ") != -1 || sql.Replace(" ", "").IndexOf("exec(") != -1 || sql.StartsWith("exec ") || sql.Replace(" ", "").StartsWith("exec("))
                    {
                        this.chkIsProc.IsChecked = true;
                    }
                    // For procedures, the text is wrapped in set fmtonly on/off so only the result
                    // shape is returned. The same exec tests as btGetColumns_Click decide whether
                    // "exec " must be prefixed, and ESSOLEDB sources keep the raw text.
                    if (this.chkIsProc.IsChecked != null && this.chkIsProc.IsChecked.Value)
                    {
                        if(appOptions.DataSourceType == "ESSOLEDB")
                        {
                        }
                        else if(sql.IndexOf(" exec ") != -1 || sql.Replace(" ", "").IndexOf("exec(") != -1 || sql.StartsWith("exec ") || sql.Replace(" ", "").StartsWith("exec("))
                            queryDefinition.CommandText = "set fmtonly on; " + this.tbParamTSQL.Text + "; set fmtonly off";
                        else
                            queryDefinition.CommandText = "set fmtonly on; exec " + this.tbParamTSQL.Text + "; set fmtonly off";
                    }
                    queryDefinition.CommandType = "Text";
                    // Timeout 0 is sent explicitly; TimeoutSpecified must be true, or the
                    // serializer omits the field.
                    queryDefinition.Timeout = 0;
                    queryDefinition.TimeoutSpecified = true;
                    dataSetDefinition.Query = queryDefinition;

                    if(this.RsClient != null)
                    { 
                        this.SetProgress(true);
                        // The call is handed to ExecuteAsyncRepeatedly together with
                        // App.RequestRetries, and client_PrepareQueryCompleted is attached through
                        // the given subscribe action.
                        this.RsClient.ExecuteAsyncRepeatedly<ReportingService2005Soap, PrepareQueryCompletedEventArgs>(() => this.RsClient.PrepareQueryAsync(ds, dataSetDefinition, new object[] { queryDefinition.CommandText }), handler => this.RsClient.PrepareQueryCompleted += handler, this.client_PrepareQueryCompleted, "PrepareQueryCompleted", App.RequestRetries);
                    }
                    else
                        MessageWindow.ShowError(e.Error);
                }
                else if (e.UserState is RequestType)
                {
                    // Decoded as UTF-8 when the options' version is above 9, and as UTF-16
                    // (Encoding.Unicode) otherwise.
                    string res = appOptions.SSRSVersion > 9 ? System.Text.Encoding.UTF8.GetString( e.Result, 0, e.Result.Length ) : Encoding.Unicode.GetString(e.Result, 0, e.Result.Length);
                    string[] arr = res.Split(TalteVo.SplitterNewLine, StringSplitOptions.RemoveEmptyEntries);
                    this.parameterInfo.QueriedColumnValues.Clear();
                    this.parameterInfo.QueriedColumnLabels.Clear();
                    this.parameterInfo.ValueType.Clear();
                    this.parameterInfo.ValueUNames.Clear();

                    // Starts at 1 to skip the CSV header line. Each row holds name, type and
                    // type-with-length separated by tabs; for example, Amount, decimal, decimal(9)
                    // sets ValueType[Amount] to decimal and ValueUNames[Amount] to decimal(9).
                    // Blank names and repeats are skipped.
                    for (int i = 1; i < arr.Length; i++)
                    {
                        if (arr[i] != "")
                        {
                            string[] scArr = arr[i].Split('\t');
                            if (!string.IsNullOrWhiteSpace(scArr[0]) && !this.parameterInfo.QueriedColumnValues.Contains(scArr[0]))
                            {
                                this.parameterInfo.QueriedColumnValues.Add(scArr[0]);
                                this.parameterInfo.QueriedColumnLabels.Add(scArr[0]);
                                this.parameterInfo.ValueType.Add(scArr[0], scArr[1]);
                                this.parameterInfo.ValueUNames.Add(scArr[0], scArr[2]);
                            }
                        }
                    }
                    FillComboBoxes();
                }
            }
            catch (Exception ex)
            {
                MessageWindow.ShowError(ex);
            }
        }

        /// <summary>
        /// Loads cached template number templateID, writes the data source path into its first
        /// DataSourceReference and the query into its first CommandText, and sends the whole
        /// definition to the Report Execution service. The XDocument from Extensions.TemplatesXML
        /// is edited in place, so each call overwrites the previous request's values in it.
        /// </summary>
        private void GetMetaDataInternal(int ssrsVersion, object state, string strSQL, int templateID, string dataSource, EventHandler<RenderCompletedEventArgs> callback)
        {
            XDocument tempDoc = (XDocument)Extensions.TemplatesXML[templateID];
            // Element names must be looked up in the definition namespace of the server's version:
            // the 2008 one above version 9, and the 2005 one otherwise.
            XNamespace ns = ssrsVersion > 9 ? "http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition" : "http://schemas.microsoft.com/sqlserver/reporting/2005/01/reportdefinition";
            tempDoc.Descendants(ns + "DataSourceReference").FirstOrDefault().Value = dataSource;
            tempDoc.Descendants(ns + "CommandText").FirstOrDefault().Value = strSQL;
            // A URI already ending with the execution page (ignoring case) is used as given. One
            // ending in "/" gets the page appended, and anything else gets "/" plus the page, so
            // ReportServer and ReportServer/ both end in ReportServer/ReportExecution2005.asmx.
            string ssrsServiceEndpoint = this.SSRSUri.Trim().ToLower().EndsWith(SSRSExPage.ToLower()) ? this.SSRSUri : (this.SSRSUri.Trim().EndsWith("/") ? this.SSRSUri.Trim() + SSRSExPage : this.SSRSUri.Trim() + "/ReportExecution2005.asmx");
            string reportDefinition = appXmlHeader + tempDoc.ToString();
            EndpointAddress remoteAddress = new EndpointAddress(ssrsServiceEndpoint);
            // Send and receive timeouts of 60 minutes and a receive limit of Int32.MaxValue bytes
            // let slow queries and large results complete.
            BasicHttpMessageInspectorBinding reportingServiceBinding = new BasicHttpMessageInspectorBinding()
            {
                ReceiveTimeout = new TimeSpan(0, 60, 0),
                SendTimeout = new TimeSpan(0, 60, 0),
                OpenTimeout = new TimeSpan(0, 10, 0),
                CloseTimeout = new TimeSpan(0, 10, 0),
                MaxReceivedMessageSize = 2147483647,
                TextEncoding = Encoding.UTF8,
                EnableHttpCookieContainer = !App.TheApp.UseBrowserHttpStack
            };
            ReportExecutionServiceSoapClient clientEx = new ReportExecutionServiceSoapClient(reportingServiceBinding, remoteAddress);
            // The shared cookie container is attached whenever the client HTTP stack is in use or
            // the app runs out of browser, so this client sends the same cookies as other clients
            // that use that container.
            if(!App.TheApp.UseBrowserHttpStack || Application.Current.IsRunningOutOfBrowser)
                clientEx.CookieContainer = App.TheApp.SharedCookieContainer;
            // User state layout, read by the later handlers: [0] the request state given back to
            // Render, [1] the render callback, [2] the data source path used as the credentials
            // key, and [3] the definition XML for a reload after credentials.
            clientEx.ExecuteAsyncRepeatedly<ReportExecutionServiceSoap, LoadReportDefinitionCompletedEventArgs>(() => clientEx.LoadReportDefinitionAsync(Encoding.UTF8.GetBytes(reportDefinition), new object[] { state, callback, dataSource, reportDefinition }), handler => clientEx.LoadReportDefinitionCompleted += handler, this.clientEx_LoadReportDefinitionCompleted, "LoadReportDefinitionCompleted", App.RequestRetries);
        }

        /// <summary>
        /// Completion of a definition load. It records the new execution ID, then does one of three
        /// things: asks for credentials, reloads the definition once after credentials were
        /// supplied, or renders the query as CSV with a tab field delimiter.
        /// </summary>
        private void clientEx_LoadReportDefinitionCompleted(object sender, LoadReportDefinitionCompletedEventArgs e)
        {
            ReportExecutionServiceSoapClient clientEx = sender as ReportExecutionServiceSoapClient;
            if (clientEx == null)
            {
                return;
            }
            clientEx.LoadReportDefinitionCompleted -= clientEx_LoadReportDefinitionCompleted;
            try
            {
                if (e.Error != null)
                {
                    SetProgress(false);
                    MessageWindow.ShowError(e.Error);
                }
                else
                {
                    SilverlightSSRS.ReportExecutionService.ExecutionInfo ei = e.Result as ExecutionInfo;
                    // Replaces the binding's header list with an ExecutionHeader wrapping the new
                    // ExecutionID, the header by which the Report Execution service ties later
                    // calls on this client to the loaded definition.
                    if (clientEx.Endpoint.Binding is BasicHttpMessageInspectorBinding)
                    {
                        BasicHttpMessageInspectorBinding binding = (BasicHttpMessageInspectorBinding)clientEx.Endpoint.Binding;
                        binding.LastExecutionID = ei.ExecutionID;
                        BasicHttpMessageInspectorBinding.SoapHeader headerInner = new BasicHttpMessageInspectorBinding.SoapHeader("ExecutionID", "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", binding.LastExecutionID);
                        binding.SoapHeaders.Clear();
                        binding.SoapHeaders.Add(new BasicHttpMessageInspectorBinding.SoapHeader("ExecutionHeader", "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", "", new List<BasicHttpMessageInspectorBinding.SoapHeader> { headerInner }));
                    }
                    if (ei != null && ei.CredentialsRequired)
                    {
                        LastRequestRequiredCredentials = true;
                        // Queued on the dispatcher, so CollectCredentials runs on the UI thread
                        // after this handler returns.
                        Dispatcher.BeginInvoke(() => CollectCredentials(clientEx, ei.DataSourcePrompts, e));
                    }
                    else
                    {
                        object[] userState = e.UserState as object[];
                        // Second load after credentials: the same userState array is passed along,
                        // and clearing slot 3 afterwards means this load's completion renders
                        // instead of loading again.
                        if (LastRequestRequiredCredentials && userState.Length > 3 && !string.IsNullOrWhiteSpace(userState[3] as string))
                        {
                            LastRequestRequiredCredentials = false;
                            clientEx.LoadReportDefinitionCompleted += clientEx_LoadReportDefinitionCompleted;
                            clientEx.LoadReportDefinitionAsync(Encoding.UTF8.GetBytes(userState[3] as string), userState);
                            userState[3] = null;
                        }
                        else
                        {
                            LastRequestRequiredCredentials = false;
                            // Without a callback in slot 1, the default column parser handles the
                            // render.
                            if (userState.Length < 2 || userState[1] == null)
                            {
                                clientEx.RenderCompleted += clientEx_RenderCompleted;
                            }
                            else
                            {
                                clientEx.RenderCompleted += (EventHandler<RenderCompletedEventArgs>)userState[1];
                            }
                            // The device info sets a tab as the CSV field delimiter, which
                            // clientEx_RenderCompleted splits on; userState[0] comes back as the
                            // render's UserState.
                            clientEx.RenderAsync("CSV", "<DeviceInfo><FieldDelimiter>\t</FieldDelimiter></DeviceInfo>", userState[0]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SetProgress(false);
                MessageWindow.ShowError(ex);
            }
        }

        /// <summary>
        /// Gathers one credential per prompt for the data source in userState[2], one login window
        /// at a time. If the cache already holds as many entries as there are prompts, they are
        /// sent with SetExecutionCredentials, with e passed along as state. Otherwise the first
        /// prompt without a cached entry opens a login window; closing it with OK and a user name
        /// stores the entry and calls this method again. With two prompts A and B, the first call
        /// asks for A, the second for B, and the third finds two of two and sends them.
        /// </summary>
        private void CollectCredentials(ReportExecutionServiceSoapClient clientEx, SilverlightSSRS.ReportExecutionService.DataSourcePrompt[] prompts, LoadReportDefinitionCompletedEventArgs e)
        {
            object[] userState = e.UserState as object[];
            string dataSourcename = userState != null && userState.Length > 2 ? userState[2] as string : "";
            // Without a data source name there is no cache key, so the request stops here.
            if (string.IsNullOrWhiteSpace(dataSourcename)) return;
            if (credentials.ContainsKey(dataSourcename) && prompts.Length == credentials[dataSourcename].Count)
            {
                // pass saved credentials to SetExecutionCredentials
                clientEx.ExecuteAsyncRepeatedly<ReportExecutionServiceSoap, SetExecutionCredentialsCompletedEventArgs>(() => clientEx.SetExecutionCredentialsAsync(credentials[dataSourcename].Values.ToArray(), e), handler => clientEx.SetExecutionCredentialsCompleted += handler, this.clientEx_SetExecutionCredentialsCompleted, "SetExecutionCredentialsCompleted", App.RequestRetries);
            }
            else
            {
                if (!credentials.ContainsKey(dataSourcename))
                    credentials.Add(dataSourcename, new Dictionary<string, SilverlightSSRS.ReportExecutionService.DataSourceCredentials>());
                // prompts is collection of credential objects that need to be entered
                foreach (SilverlightSSRS.ReportExecutionService.DataSourcePrompt dsp in prompts)
                {
                    // request credentials from user
                    if (!credentials[dataSourcename].ContainsKey(dsp.DataSourceID))
                    {
                        LoginWindow login = new LoginWindow();
                        login.HideRememberMeOption();
                        // The last segment of the data source path labels the window; for example,
                        // a path ending in /Shared/Sales shows Sales-> followed by the prompt
                        // name.
                        string[] arr = dataSourcename.Split('/');
                        login.DataSourceName = dsp.Name;
                        login.Title = dsp.Prompt + "\n" + (arr.Length > 0 ? arr[arr.Length - 1] + "->" : "") + dsp.Name;
                        login.Closed += (s2, e2) =>
                        {
                            if (login.DialogResult != null && login.DialogResult.Value)
                            {
                                // Confirming with a blank user name, like cancelling, ends the
                                // chain without storing anything or contacting the server.
                                if (string.IsNullOrWhiteSpace(login.Username.Text))
                                {
                                    SetProgress(false);
                                    return;
                                }

                                SilverlightSSRS.ReportExecutionService.DataSourceCredentials dsc = new SilverlightSSRS.ReportExecutionService.DataSourceCredentials();
                                dsc.DataSourceName = login.DataSourceName;
                                dsc.UserName = login.Username.Text;
                                dsc.Password = login.UserPassword.Password;

                                // store credentials entered by user
                                credentials[dataSourcename].Add(dsp.DataSourceID, dsc);

                                // reenter method to handle if there are multiple credentials to request
                                CollectCredentials(clientEx, prompts, e);
                            }
                            else
                            {
                                SetProgress(false);
                                return;
                            }
                        };
                        login.Show();
                        break; // will reenter method on close event
                    }
                }
            }
        }

        /// <summary>
        /// Completion of SetExecutionCredentials. Its user state is the load completion args from
        /// CollectCredentials, whose own user state is the request array. On success it reapplies
        /// the execution header and then reloads the definition or renders, as the load handler
        /// does.
        /// </summary>
        private void clientEx_SetExecutionCredentialsCompleted(object sender, SetExecutionCredentialsCompletedEventArgs e)
        {
            try
            {
                ReportExecutionServiceSoapClient clientEx = sender as ReportExecutionServiceSoapClient;
                if (clientEx == null)
                {
                    return;
                }
                clientEx.SetExecutionCredentialsCompleted -= clientEx_SetExecutionCredentialsCompleted;
                LoadReportDefinitionCompletedEventArgs le = e.UserState as LoadReportDefinitionCompletedEventArgs;
                if (le == null)
                {
                    SetProgress(false);
                    MessageWindow.ShowError("Set Execution Credentials Invalid Parameters");
                    return;
                }
                object[] userState = le.UserState as object[];
                if (userState == null)
                {
                    SetProgress(false);
                    MessageWindow.ShowError("Set Execution Credentials Invalid State");
                    return;
                }
                if (e.Error != null)
                {
                    SetProgress(false);
                    MessageWindow.ShowError(e.Error, "Execution Credentials");
                    // clear bad credentials
                    if (userState.Length > 2 && userState[2] is string)
                    {
                        // The whole entry for the data source is removed, so the next request
                        // prompts for every one of its logins again.
                        string dataSourcename = (string)userState[2];
                        if (credentials.ContainsKey(dataSourcename))
                            credentials.Remove(dataSourcename);
                    }
                }
                else
                {
                    // ei comes from the original load result, so the ExecutionID reapplied here is
                    // the one created before the credential round trip.
                    SilverlightSSRS.ReportExecutionService.ExecutionInfo ei = le.Result as ExecutionInfo;
                    if (clientEx.Endpoint.Binding is BasicHttpMessageInspectorBinding)
                    {
                        BasicHttpMessageInspectorBinding binding = (BasicHttpMessageInspectorBinding)clientEx.Endpoint.Binding;
                        binding.LastExecutionID = ei.ExecutionID;
                        BasicHttpMessageInspectorBinding.SoapHeader headerInner = new BasicHttpMessageInspectorBinding.SoapHeader("ExecutionID", "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", binding.LastExecutionID);
                        binding.SoapHeaders.Clear();
                        binding.SoapHeaders.Add(new BasicHttpMessageInspectorBinding.SoapHeader("ExecutionHeader", "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", "", new List<BasicHttpMessageInspectorBinding.SoapHeader> { headerInner }));
                    }
                    // Same one-time reload as in the load handler; clearing slot 3 makes the next
                    // load completion render.
                    if (LastRequestRequiredCredentials && userState.Length > 3 && !string.IsNullOrWhiteSpace(userState[3] as string))
                    {
                        LastRequestRequiredCredentials = false;
                        clientEx.LoadReportDefinitionCompleted += clientEx_LoadReportDefinitionCompleted;
                        clientEx.LoadReportDefinitionAsync(Encoding.UTF8.GetBytes(userState[3] as string), userState);
                        userState[3] = null;
                    }
                    else
                    {
                        if (userState.Length < 2 || userState[1] == null)
                        {
                            clientEx.RenderCompleted += clientEx_RenderCompleted;
                        }
                        else
                        {
                            clientEx.RenderCompleted += (EventHandler<RenderCompletedEventArgs>)userState[1];
                        }
                        clientEx.RenderAsync("CSV", "<DeviceInfo><FieldDelimiter>\t</FieldDelimiter></DeviceInfo>", userState[0]);
                    }
                }
            }
            catch (Exception ex)
            {
                SetProgress(false);
                MessageWindow.ShowError(ex, "Set Execution Credentials");
            }
        }

    }
}
