using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Threading.Tasks;
using System.Runtime.Serialization.Json;
using System.Linq;
using System.ServiceModel;
using System.Text;
using System.Xml.Linq;
using SilverlightSSRS;
using Telerik.Windows.Controls;
using SilverlightSSRS.ReportExecutionService;
using SilverlightSSRS.ReportService;
using SilverlightBI.Library;
using System.ComponentModel;
using System.Windows.Data;
using System.IO;
using System.Windows.Input;
using System.Threading;
using SelectionChangedEventArgs = System.Windows.Controls.SelectionChangedEventArgs;

namespace SilverlightBI
{
    /// <summary>
    /// Control to configure an OLAP report and preview it.
    /// </summary>
    public partial class OlapReportDesigner : UserControl, IViewer, INotifyPropertyChanged
    {
        #region Fields
        /// <summary>
        /// The report service page name.
        /// </summary>
        public const string SSRSPage = "ReportService2005.asmx";
        /// <summary>
        /// The report execution service page name.
        /// </summary>
        public const string SSRSExPage = "ReportExecution2005.asmx";
        /// <summary>
        /// Time of the most recent click in ticks of 100 ns. The splitter handler and the three
        /// list handlers all compare against it and reset it. A second click within 2,310,000 ticks
        /// (0.231 s) of the last click on any of them counts as a double-click.
        /// </summary>
        private long LastTicks;
        /// <summary>
        /// When true, BuildMDX gives columns fixed data types (System.String for levels,
        /// System.Decimal for measures). It then neither collects hierarchy member sets nor lists
        /// measures for the SELECT. SetConversionOptions sets it to false.
        /// </summary>
        internal bool bIsConversion;
        /// <summary>
        /// SOAP client for the report management endpoint. It carries the PrepareQuery,
        /// GetItemType, DeleteItem and CreateReport calls, and it is handed to the option panels so
        /// they query the same server.
        /// </summary>
        private ReportingService2005SoapClient RsClient;
        /// <summary>
        /// SOAP client for the report execution endpoint, built from the same binding object and
        /// cookie settings as RsClient.
        /// </summary>
        private ReportExecutionServiceSoapClient ReClient;
        /// <summary>
        /// Embedded viewer for the uploaded temporary report. The main constructor creates it and
        /// places it in the preview tab.
        /// </summary>
        internal SilverlightSSRS.ReportViewer reportViewer;
        internal string Theme = "";
        /// <summary>
        /// The generated report definition.
        /// </summary>
        public string RDL = "";
        /// <summary>
        /// Maps a measure's unique name to a display format produced by GetFormatString, such as
        /// "Currency($1,234.00)". On the first build, Rebuild_OnClick reads it to set each column's
        /// Format and GroupTotals. DragDrop and SetConversionOptions fill it.
        /// </summary>
        internal Dictionary<string, string> MeasuresFormats = new Dictionary<string, string>();
        /// <summary>
        /// Maps a column slot index to a stored size. On the first build Rebuild_OnClick divides
        /// each value by 96.0, so 192 becomes a width of 2.0. GetDesignerOptions fills it with
        /// row-column sizes first, then column-column sizes.
        /// </summary>
        internal Dictionary<int, int> ColumnSizes = new Dictionary<int, int>();
        /// <summary>
        /// Names of hierarchies taken from the second axis of a converted view. Any column whose
        /// Name is in this list gets ColumnGroup set to true on the first build.
        /// </summary>
        internal List<string> ColumnHierarchies = new List<string>();
        /// <summary>
        /// Current designer state. LoadOptions replaces this instance with the caller's object, so
        /// later edits in the designer change that same object.
        /// </summary>
        internal DesignerOptions appOptions = new DesignerOptions() { IsSql = false };
        /// <summary>
        /// A single geometry is reused as the control's clip. Page_SizeChanged only updates its
        /// Rect, so content drawn outside the control's bounds stays hidden.
        /// </summary>
        private RectangleGeometry clipRectangleGeometry = new RectangleGeometry();
        /// <summary>
        /// Server version used for RDL generation and for the chart types on offer. The main
        /// constructor replaces the default of 10 with the caller's value.
        /// </summary>
        private int SSRSVersion = 10;
        /// <summary>
        /// The SSRS endpoint address.
        /// </summary>
        public string SSRSUri = "";
        /// <summary>
        /// The temporary report lives in the user's "My Reports" folder. reportPath must equal
        /// reportParentPath plus "/TempTelvilioReport", which is the name used when the report is
        /// created.
        /// </summary>
        private string reportPath = Helpers.ReportsHelper.GetMyReportsItem().FolderPath + "/TempTelvilioReport";
        /// <summary>
        /// Folder into which CreateReport places the temporary report. Both path fields are
        /// computed once, when the instance is created.
        /// </summary>
        private string reportParentPath = Helpers.ReportsHelper.GetMyReportsItem().FolderPath;
        /// <summary>
        /// True until the first build has applied MeasuresFormats, ColumnSizes, ColumnHierarchies
        /// and the application theme. Later builds only reload the format panel's columns, so these
        /// one-time defaults are applied once per instance.
        /// </summary>
        private bool bOptionsNotInited = true;
        #endregion

        /// <summary>
        /// Creates and initializes an instance of the class.
        /// <param name="ssrsUri">The SSRS endpoint address to query data against.</param>
        /// <param name="ssrsVersion">The SSRS version.</param>
        /// <param name="currentTreeItem">The currently selected tree item.</param>
        /// <param name="options">The RDL options to use.</param>
        /// </summary>
        public OlapReportDesigner(string ssrsUri, int ssrsVersion, ReportTreeItem currentTreeItem, DesignerOptions options = null)
            : this()
        {
            // The parameterless constructor has already run InitializeComponent, so the named
            // child elements used below exist by this point.
            SSRSVersion = ssrsVersion;

            // Sets the viewer class's static CookieContainer to the same application-wide
            // container that the SOAP clients below receive.
            SilverlightSSRS.ReportViewer.CookieContainer = App.TheApp.SharedCookieContainer; 

            // Assigning through the property also raises change notifications for both save-button
            // visibilities.
            ReportItem = currentTreeItem;

            SSRSUri = ssrsUri;

            // The caller's options get this endpoint and version before LoadOptions adopts the
            // object as appOptions further down.
            if (options != null)
            {
                options.SSRSEndpoint = ssrsUri;
                options.SSRSVersion = ssrsVersion;
            }

            // Builds the execution endpoint URL. A URI already ending in the page name is used as
            // is, one ending in "/" gets the page name appended, and any other gets "/" plus the
            // page name, so "srv/ReportServer" becomes
            // "srv/ReportServer/ReportExecution2005.asmx".
            string strUri = SSRSUri.Trim().ToLower().EndsWith(SSRSExPage.ToLower()) ? SSRSUri : (SSRSUri.Trim().EndsWith("/") ? SSRSUri.Trim() + SSRSExPage : SSRSUri.Trim() + "/" + SSRSExPage);
            EndpointAddress ep = new EndpointAddress(strUri);
            // One binding serves both clients: 60-minute send and receive timeouts, 10-minute open
            // and close timeouts, and messages up to Int32.MaxValue bytes. The binding keeps its
            // own cookie container only when the browser HTTP stack is not in use.
            var bind = new BasicHttpMessageInspectorBinding()
                       {
                           ReceiveTimeout = new TimeSpan(0, 60, 0),
                           SendTimeout = new TimeSpan(0, 60, 0),
                           OpenTimeout = new TimeSpan(0, 10, 0),
                           CloseTimeout = new TimeSpan(0, 10, 0),
                           MaxReceivedMessageSize = Int32.MaxValue,
                           TextEncoding = Encoding.UTF8,
                           EnableHttpCookieContainer = App.TheApp.UseBrowserHttpStack ? false : true
                       };
            ReClient = new ReportExecutionServiceSoapClient(bind, ep);
            // With the client HTTP stack, or when running out of browser, the client is given the
            // shared cookie container, so it sends the same cookies as the rest of the
            // application.
            if (!App.TheApp.UseBrowserHttpStack || System.Windows.Application.Current.IsRunningOutOfBrowser)
                ReClient.CookieContainer = App.TheApp.SharedCookieContainer;
            // The management endpoint URL is built by the same rule, with ReportService2005.asmx
            // as the page name.
            strUri = SSRSUri.Trim().ToLower().EndsWith(SSRSPage.ToLower()) ? SSRSUri : (SSRSUri.Trim().EndsWith("/") ? SSRSUri.Trim() + SSRSPage : SSRSUri.Trim() + "/" + SSRSPage);
            ep = new EndpointAddress(strUri);
            RsClient = new ReportingService2005SoapClient(bind, ep);
            if (!App.TheApp.UseBrowserHttpStack || System.Windows.Application.Current.IsRunningOutOfBrowser)
                RsClient.CookieContainer = App.TheApp.SharedCookieContainer;
            // The viewer starts on the raw SSRSUri. Rebuild_OnClick and ApplyChangesToReport
            // resync its SSRSEndpoint before each build.
            reportViewer = new SilverlightSSRS.ReportViewer(SSRSUri, false);
            tabReportPreview.Content = reportViewer;
            grdHSplitter.MouseLeftButtonUp += new MouseButtonEventHandler(grdHSplitter_MouseLeftButtonUp);
            // Each Translate call takes a resource key and uses the current XAML text, or the
            // literal given, as the fallback.
            tabCreateTSQL.Header = Library.TalteVo.Translate("rsCreateTSQL", (string)tabCreateTSQL.Header);
            tabFormatOptions.Header = Library.TalteVo.Translate("rsFormatOptions", (string)tabFormatOptions.Header);
            tabParameters.Header = Library.TalteVo.Translate("rsParameters", (string)tabParameters.Header);
            tabChartOptions.Header = Library.TalteVo.Translate("rsChartOptions", (string)tabChartOptions.Header);
            tabReportOptions.Header = Library.TalteVo.Translate("rsReportOptions", (string)tabReportOptions.Header);
            tabReportPreview.Header = Library.TalteVo.Translate("rsReportPreview", (string)tabReportPreview.Header);
            lbDropHierarchy.Text = Library.TalteVo.Translate("rsDropHierarchy", lbDropHierarchy.Text);
            lbDropMeasure.Text = Library.TalteVo.Translate("rsDropMeasure", lbDropMeasure.Text);
            lbParameters.Text = Library.TalteVo.Translate("rsDropParameters", lbParameters.Text);
            chkRebuildMDX.Content = Library.TalteVo.Translate("rsRebuildMDX", (string)chkRebuildMDX.Content);
            tbInstructions.Text = Library.TalteVo.Translate("rsOlapDesignerInstructions", "In order to create a Report, please, do the following steps:\n\na) Expand a Data Source from the Tree on the left. Use MS SSAS Data Source for OLAP reports\nb) From the Data Source, Drag and Drop measures or/and dimension hierarchy levels onto the 'Drop Hierarchy Levels' or/and 'Drop Measures' boxes\nc) Click the 'Apply Changes' or 'Rebuild Report Options' Toolbar item to build the Report");
            ToolTipService.SetToolTip(Rebuild, Library.TalteVo.Translate("rsRebuildReport", "This will rebuild the report with the current data settings and will clear all formatted options."));
            ToolTipService.SetToolTip(ApllyChanges, Library.TalteVo.Translate("rsApllyChanges", "This will apply the current format options to the report."));
            ToolTipService.SetToolTip(SaveReport, Library.TalteVo.Translate("rsSaveAsReport", "This will export the report definition."));
            ToolTipService.SetToolTip(SaveAsReport, Library.TalteVo.Translate("rsOverwriteReport", "This will save and overwrite the original report."));
            ToolTipService.SetToolTip(Clear, Library.TalteVo.Translate("rsClearReport", "This will reset the report and will remove all setting."));
            
            // A double-click on an entry in either drop list removes it. A double-click on a
            // parameter inserts it into the command text. The handlers detect double-clicks
            // through the shared LastTicks field.
            cmbHierarchies.MouseLeftButtonUp += new MouseButtonEventHandler(cmbHierarchies_MouseLeftButtonUp);
            cmbMeasures.MouseLeftButtonUp += new MouseButtonEventHandler(cmbMeasures_MouseLeftButtonUp);
            cbMainParameters.MouseLeftButtonUp += new MouseButtonEventHandler(cbMainParameters_MouseLeftButtonUp);
            // The viewer's own message boxes are turned off. Its busy, idle, error and message
            // events, wired below, are routed through this control's SetProgress and
            // RaiseErrorEvent instead.
            reportViewer.Background = new SolidColorBrush(Colors.White);
            reportViewer.ShowMessages = false;
            reportViewer.SetZoomLevel(1.0);
            // Before a skin change the option panels write their settings into appOptions;
            // afterwards the chart and format panels reload from it.
            reportOptions.SkinChanged += new EventHandler<EventArgs>(reportOptions_SkinChanged);
            reportOptions.BeginSkinChanged += new EventHandler<EventArgs>(reportOptions_BeginSkinChanged);
            reportViewer.OnBusy += new MessageEventHandler(reportViewer_ControlIsBusyEvent);
            reportViewer.OnIdle += new MessageEventHandler(reportViewer_ControlIsIdleEvent);
            reportViewer.OnError += new MessageEventHandler(reportViewer_ErrorEvent);
            reportViewer.OnMessage += new MessageEventHandler(reportViewer_MessageEvent);
            // With options given, LoadOptions makes that object appOptions, endpoint included.
            // Without options, only the version is set on the default instance.
            appOptions.SSRSEndpoint = SSRSUri;
            if (options != null)
            {
                options.SSRSVersion = SSRSVersion;
                LoadOptions(options, false);
            }
            else
                appOptions.SSRSVersion = SSRSVersion;
        }

        /// <summary>
        /// Shows or hides only the Report Builder button. Clear_OnClick hides it on the replacement
        /// designer it creates.
        /// </summary>
        internal void ShowHideHeader(bool isVisible)
        {
            EditInReportBuilder.Visibility = isVisible ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Plain viewer messages go through RaiseErrorEvent, so they surface the same way as
        /// errors.
        /// </summary>
        internal void reportViewer_MessageEvent(object sender, string message)
        {
            RaiseErrorEvent(message);
        }

        internal void reportViewer_ErrorEvent(object sender, string message)
        {
            // If the viewer reports an error whose formatted text contains "expired", the report
            // is reloaded in that viewer and no error is shown. Any other error goes to ShowError.
            if (sender != null && sender is SilverlightSSRS.ReportViewer && message.ToFormattedError().Contains("expired"))
            {
                ((SilverlightSSRS.ReportViewer)sender).ReloadReport();
                return;
            }
            ShowError(message);
        }

        /// <summary>
        /// Clears the busy state before anything else, so it also serves as the exit for failed
        /// operations. A blank error ends the method after that, and nothing is raised.
        /// </summary>
        internal void ShowError(string error)
        {
            SetProgress(false);
            if (string.IsNullOrWhiteSpace(error))
                return;
            RaiseErrorEvent(error.ToFormattedError());
        }

        internal void reportViewer_ControlIsIdleEvent(object sender, string message)
        {
            SetProgress(false);
        }

        internal void reportViewer_ControlIsBusyEvent(object sender, string message)
        {
            SetProgress(true);
        }

        #region Events
#pragma warning disable 67
        /// <summary>
        /// Runs before a skin change. The format, chart and parameter panels copy their controls
        /// into appOptions, so their settings survive when the skin replaces styling.
        /// </summary>
        private void reportOptions_BeginSkinChanged(object sender, EventArgs e)
        {
            formatOptions.SaveColumns();
            chartOptions.SaveOptions();
            parameterOptions.SaveOptions();
            formatOptions.SaveColumns();
        }

        /// <summary>
        /// After the skin is applied, the chart and format panels are refilled from appOptions,
        /// which now carries the new skin's values.
        /// </summary>
        private void reportOptions_SkinChanged(object sender, EventArgs e)
        {
            chartOptions.LoadOptions(appOptions);
            formatOptions.LoadColumns(appOptions.ColumnsOptions, SSRSUri, RsClient);
        }

        /// <summary>
        /// Sizes the root panel to this control and clips drawing to the new size. The same
        /// geometry object is updated on every resize.
        /// </summary>
        private void Page_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            parentStackPanel.Width = ActualWidth;
            parentStackPanel.Height = ActualHeight;
            clipRectangleGeometry.Rect = new Rect(0, 0, e.NewSize.Width, e.NewSize.Height);
            Clip = clipRectangleGeometry;
        }

        /// <summary>
        /// Entry point for outside callers such as SetConversionOptions. It follows the same path
        /// as a click on the Rebuild button.
        /// </summary>
        internal void RebuildReport()
        {
            Rebuild_OnClick(Rebuild, null);
        }

        /// <summary>
        /// This method creates, uploads and executes report to the SSRS server, allows to change report's parameters, formats and styling.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Rebuild_OnClick(object sender, MouseButtonEventArgs e)
        {
            // The viewer's first-run flag is set before any check can return early.
            if (reportViewer != null)
                reportViewer.IsFirstTimeRun = true;
            if (string.IsNullOrWhiteSpace(SSRSUri))
            {
                return;
            }
            // Keeps the viewer on the same endpoint the SOAP clients were built for.
            if (reportViewer.SSRSEndpoint != SSRSUri)
                reportViewer.SSRSEndpoint = SSRSUri;
            // The editor text is taken first; below, it may be replaced by a freshly generated
            // query.
            appOptions.ReportCommandText = tbCommand.Text;
            appOptions.SSRSVersion = SSRSVersion;
            appOptions.SSRSEndpoint = SSRSUri;
            try
            {
                // No data source means nothing has been dropped yet, so a warning is shown and
                // nothing is built.
                if (string.IsNullOrWhiteSpace(appOptions.DataSource))
                {
                    MessageWindow.ShowWarning(Library.TalteVo.Translate("rsAddDataSourceFirst",
                        "Data Source is not defined.\nPlease, add objects from a Datasource and try again."), null);
                }
                else
                {
                    // BuildMDX either returns the editor text unchanged (rebuilding off) or
                    // generates a new query and refills appOptions.ColumnsOptions. After showing
                    // its own error it returns null, which leads to the warning below.
                    string strMDX = BuildMDX();
                    if (string.IsNullOrWhiteSpace(strMDX))
                    {
                        MessageWindow.ShowWarning(Library.TalteVo.Translate("rsCreateCommandFirst",
                            "Please, create a command statement first."), null);
                        return;
                    }
                    // The generated query overwrites the editor text when rebuilding is checked or
                    // the editor is empty. With rebuilding off, a hand-edited query is kept.
                    if ((chkRebuildMDX.IsChecked.HasValue && chkRebuildMDX.IsChecked.Value)
                        || string.IsNullOrWhiteSpace(tbCommand.Text))
                        appOptions.ReportCommandText = tbCommand.Text = strMDX;

                    SetProgress(true);

                    // A non-default skin is reapplied only if it is still among the known themes;
                    // any other name falls back to "Default".
                    if (appOptions.ReportSkin != "Default" && ReportOptions.Themes.Contains(appOptions.ReportSkin))
                        reportOptions.ChangeSkin(appOptions, appOptions.ReportSkin);
                    else
                        appOptions.ReportSkin = "Default";

                    // First build only: the column options get their formats, totals, groups and
                    // widths from the conversion maps, then all panels are loaded.
                    if (bOptionsNotInited)
                    {
                        bOptionsNotInited = false;
                        int index = 0;
                        string[] prevNames = null;
                        string[] names = null;
                        double LastWidth = 2;
                        // For each column, MeasuresFormats supplies the format and total function,
                        // ColumnHierarchies the column-group flag, and ColumnSizes the width.
                        foreach (ColumnOptions col in appOptions.ColumnsOptions)
                        {
                            if (MeasuresFormats.ContainsKey(col.Name))
                            {
                                col.Format = MeasuresFormats[col.Name];
                                // A format containing "percent" in any case totals with Avg, one
                                // with "date" or "time" uses Max, and any other uses Sum.
                                // "Percentage(1,234.00%)" therefore gets Avg and
                                // "Number(1,234.00)" gets Sum.
                                if (col.Format.ToLower().Contains("percent"))
                                    col.GroupTotals = "Avg";
                                else if (col.Format.ToLower().Contains("date") || col.Format.ToLower().Contains("time"))
                                    col.GroupTotals = "Max";
                                else
                                    col.GroupTotals = "Sum";
                            }
                            col.ColumnGroup = ColumnHierarchies.Contains(col.Name);
                            names = col.Name.Split(Library.TalteVo.PartsSplitter2, StringSplitOptions.None);
                            // A new size slot is consumed only when the first two name parts
                            // differ from the previous column's. With ColumnSizes {0:192, 1:96},
                            // the first column gets 2.0, a following column sharing its two
                            // leading parts reuses 2.0, and the next different column gets 1.0. A
                            // missing slot leaves the width unset but still advances the index.
                            if (prevNames == null || prevNames.Length < 2 || names.Length < 2 || prevNames[0] != names[0] || prevNames[1] != names[1])
                            {
                                if (ColumnSizes.ContainsKey(index))
                                    LastWidth = col.Width = Math.Abs(ColumnSizes[index] / 96.0);
                                index++;
                            }
                            else
                                col.Width = LastWidth;
                            prevNames = names;
                        }
                        // LoadOptions is given appOptions itself, so the object stays the same
                        // while tabs, panels and both lists are refreshed from it.
                        LoadOptions(appOptions, false);
                        // When columns exist and the application theme is known, that theme is
                        // applied on top and the format panel reloads to show it.
                        if (appOptions.ColumnsOptions.Count > 0 && ReportOptions.Themes.Contains(App.TheApp.SsrsTheme))
                        {
                            reportOptions.ChangeSkin(appOptions, App.TheApp.SsrsTheme);
                            formatOptions.LoadColumns(appOptions.ColumnsOptions, SSRSUri, RsClient);
                        }
                    }
                    else formatOptions.LoadColumns(appOptions.ColumnsOptions, SSRSUri, RsClient);
                    // Analyze current MDX Query to get AVAILABLE columns and MEASURES
                    if (cmbMeasures.Items.Count == 0 && cmbHierarchies.Items.Count == 0)
                    {
                        // When both lists are empty, the columns cannot come from dropped items.
                        // Rebuilding is switched off and PrepareQuery is asked for the fields of
                        // the current text. Its handler adds the columns and then calls
                        // BuildReport itself.
                        chkRebuildMDX.IsChecked = false;
                        // The string array travels as the request's user state.
                        GetQueryColumns(RsClient, new string[] { "nvarchar" },
                                        tbCommand.Text
                                        , appOptions.DataSource,
                                        appOptions.DBName, client_PrepareQueryCompleted);

                    }
                    else
                        BuildReport();
                }
            }
            catch (Exception ex)
            {
                // Any exception from the steps above clears the busy state and is shown under the
                // "RDL Creation" caption.
                SetProgress(false);
                MessageWindow.ShowError(ex, "RDL Creation");
            }
        }

        private void ApllyChanges_OnClick(object sender, MouseButtonEventArgs e)
        {
            ApplyChangesToReport();
        }

        /// <summary>
        /// Regenerates and uploads the report from the current options. Unlike Rebuild_OnClick, it
        /// does not rebuild the MDX or the column list. The two save handlers call it first to
        /// refresh RDL.
        /// </summary>
        private void ApplyChangesToReport()
        {
            if (string.IsNullOrWhiteSpace(SSRSUri))
            {
                return;
            }
            if (reportViewer.SSRSEndpoint != SSRSUri)
                reportViewer.SSRSEndpoint = SSRSUri;
            appOptions.ReportCommandText = tbCommand.Text;
            appOptions.SSRSVersion = SSRSVersion;
            appOptions.SSRSEndpoint = SSRSUri;
            try
            {
                // Both a data source and a management client are needed before anything is sent.
                if (string.IsNullOrWhiteSpace(appOptions.DataSource) || RsClient == null)
                {
                    MessageWindow.ShowWarning(Library.TalteVo.Translate("rsAddDataSourceFirst",
                        "Data Source is not defined.\nPlease, add objects from a Datasource and try again."),
                        null);
                }
                else
                {
                    // The format panel's edits are written into appOptions before BuildReport
                    // serializes it.
                    formatOptions.SaveColumns();
                    // Progress is turned on first: BuildReport turns it off on its own failures,
                    // and the upload's completion handler clears it.
                    SetProgress(true);
                    BuildReport();
                }
            }
            catch (Exception ex)
            {
                SetProgress(false);
                MessageWindow.ShowError(ex, "RDL Creation");
            }
        }

        /// <summary>
        /// Turns appOptions into RDL and starts the upload chain. The method returns once the first
        /// request is sent; the preview appears later, in client_CreateReportCompleted.
        /// </summary>
        private void BuildReport()
        {
            // The checks in the else branch run only when no viewer exists. With a viewer present,
            // the method goes straight on to saving the options.
            if (reportViewer != null)
                reportViewer.IsFirstTimeRun = true;
            else
            {
                if (chkRebuildMDX.IsChecked != null
                    && chkRebuildMDX.IsChecked.Value
                    && cmbMeasures.Items.Count == 0 && cmbHierarchies.Items.Count == 0)
                {
                    SetProgress(false);
                    MessageWindow.ShowInformation(Library.TalteVo.Translate("rsAddMeasures", "Please, add some Measures first."), null);
                    return;
                }
                if (string.IsNullOrWhiteSpace(SSRSUri) || RsClient == null)
                {
                    return;
                }
                if (reportViewer.SSRSEndpoint != SSRSUri)
                    reportViewer.SSRSEndpoint = SSRSUri;
            }

            // Endpoint and version are stamped again, because RDL generation reads them from
            // appOptions.
            appOptions.SSRSVersion = SSRSVersion;
            appOptions.SSRSEndpoint = SSRSUri;
            // An indeterminate checkbox counts as rebuilding.
            appOptions.RebuildMDX = chkRebuildMDX.IsChecked.HasValue ? chkRebuildMDX.IsChecked.Value : true;

            // Each panel copies its controls into appOptions, so the generated RDL reflects the
            // latest edits.
            reportOptions.SaveOptions();
            chartOptions.SaveOptions();
            parameterOptions.SaveOptions();
            appOptions.ReportCommandText = tbCommand.Text;
            appOptions.SSRSVersion = SSRSVersion;
            try
            {
                // An empty ReportID element is removed from the generated definition before
                // upload.
                RDL = Extensions.GenerateReportRDL(SSRSVersion, appOptions).Replace("<rd:ReportID></rd:ReportID>", "");
            }
            catch (Exception Ex)
            {
                SetProgress(false);
                MessageWindow.ShowError(Ex);
                return;
            }
            // Empty output is reported as a query returning no columns, and the busy state is
            // cleared.
            if (string.IsNullOrEmpty(RDL))
            {
                SetProgress(false);
                MessageWindow.ShowInformation(TalteVo.Translate("rsNoColumnsReturned", "The query does not return any columns."), null);
                return;
            }
            if (!string.IsNullOrWhiteSpace(RDL))
            {
                // Detaching before attaching leaves exactly one copy of the handler, however often
                // BuildReport runs. The path and the RDL travel to the handler as user state.
                RsClient.GetItemTypeCompleted -= client_GetItemTypeCompleted;
                RsClient.GetItemTypeCompleted += client_GetItemTypeCompleted;
                RsClient.GetItemTypeAsync(reportPath, new object[] { reportPath, RDL });
            }
            else if (appOptions.ColumnsOptions.Count == 0)
                Rebuild_OnClick(this, null);
        }

        /// <summary>
        /// Sends the query text to PrepareQuery against a shared data source reference, so the
        /// server reports the fields the query returns. The result is handled in
        /// client_PrepareQueryCompleted.
        /// </summary>
        internal void GetQueryColumns(ReportingService2005SoapClient client, object state,
            string strMDX, string dataSource, string dbName, System.EventHandler<PrepareQueryCompletedEventArgs> callback)
        {
            // The data source is referenced by its server path and named with dbName.
            DataSourceReference dsr = new DataSourceReference() { Reference = dataSource };
            DataSource ds = new DataSource() { Name = dbName, Item = dsr };
            var ddef = new DataSetDefinition();
            // The command is sent as plain text with an explicit timeout of 0.
            ddef.Query = new QueryDefinition()
            {
                CommandText = strMDX,
                CommandType = "Text",
                Timeout = 0,
                TimeoutSpecified = true
            };

            // ExecuteAsyncRepeatedly receives the start call, a subscriber, the completion
            // handler, the event name and App.RequestRetries.
            ClientBaseExtender.ExecuteAsyncRepeatedly<ReportingService2005Soap, PrepareQueryCompletedEventArgs>(client,
                () => client.PrepareQueryAsync(ds, ddef, state),
                handler => client.PrepareQueryCompleted += handler,
                client_PrepareQueryCompleted,
                "PrepareQueryCompleted", App.RequestRetries);
        }

        /// <summary>
        /// Turns the server's field list into column options appended to appOptions.ColumnsOptions.
        /// It then runs the same skin and one-time option steps as Rebuild_OnClick and calls
        /// BuildReport.
        /// </summary>
        private void client_PrepareQueryCompleted(object sender, PrepareQueryCompletedEventArgs e)
        {
            try
            {
                // Any sender that is not the management client ends processing and clears the busy
                // state.
                ReportingService2005SoapClient client = sender as ReportingService2005SoapClient;
                if (client == null)
                {
                    SetProgress(false);
                    return;
                }
                // The handler detaches itself, so a later PrepareQuery does not trigger it a
                // second time.
                client.PrepareQueryCompleted -= client_PrepareQueryCompleted;
                List<string> aliases = new List<string>() { "c1,c2" };
                // On a server error the error is shown and the field loop is skipped. Processing
                // then continues with the skin step below.
                if (e.Error != null)
                {
                    SetProgress(false);
                    MessageWindow.ShowError(e.Error, "Prepare Query");
                }
                else
                {
                    foreach (Field field in e.Result.Fields)
                    {
                        if (!string.IsNullOrEmpty(field.Name))
                        {
                            // Every non-measure field is kept. A measure field is kept only when
                            // its name ends in ".VALUE" in any case.
                            if (!field.Name.ToUpper().StartsWith("[MEASURES].") || field.Name.ToUpper().EndsWith(".VALUE"))
                            {
                                if (field.Name.ToUpper().StartsWith("[MEASURES]."))
                                {
                                    // A measure column's name is its first two parts rejoined with
                                    // "]." plus a closing bracket if one is missing. Its header is
                                    // the second part without brackets, and its type is decimal.
                                    string[] names = field.Name.Split(Library.TalteVo.PartsSplitter, StringSplitOptions.RemoveEmptyEntries);
                                    if (names.Length >= 2)
                                    {
                                        string str = names[0] + "]." + names[1] + (names[1].EndsWith("]") ? "" : "]");
                                        appOptions.ColumnsOptions.Add(
                                            new ColumnOptions() { SortBy = true, Name = str, Header = names[1].Replace("[", "").Replace("]", ""), DataType = "System.Decimal", ObjectType = "Measure" });
                                    }
                                }
                                else
                                {
                                    string name = "";
                                    // A level column's name joins every part except the last and
                                    // closes the bracket. Its header turns "].[" into "-" and
                                    // drops brackets, so "[Product].[Category]" gets the header
                                    // "Product-Category".
                                    string[] names = field.Name.Split(Library.TalteVo.PartsSplitter, StringSplitOptions.RemoveEmptyEntries);
                                    for (int i = 0; i < names.Length - 1; i++)
                                        name += (name == "" ? "" : "].") + names[i];
                                    if (!name.EndsWith("]"))
                                        name = name + "]";
                                    appOptions.ColumnsOptions.Add(
                                        new ColumnOptions() { SortBy = true, Name = name, Header = name.Replace("].[", "-").Replace("[", "").Replace("]", ""), DataType = "System.String", ObjectType = "Level" });
                                }
                            }
                        }
                    }
                }
                // Same skin handling and one-time options loading as in Rebuild_OnClick, without
                // the format, size and group enrichment.
                if (appOptions.ReportSkin != "Default" && ReportOptions.Themes.Contains(appOptions.ReportSkin))
                    reportOptions.ChangeSkin(appOptions, appOptions.ReportSkin);
                else
                    appOptions.ReportSkin = "Default";

                if (bOptionsNotInited)
                {
                    bOptionsNotInited = false;
                    LoadOptions(appOptions, false);
                    if (appOptions.ColumnsOptions.Count > 0 && ReportOptions.Themes.Contains(App.TheApp.SsrsTheme))
                    {
                        reportOptions.ChangeSkin(appOptions, App.TheApp.SsrsTheme);
                        formatOptions.LoadColumns(appOptions.ColumnsOptions, SSRSUri, RsClient);
                    }
                }
                else formatOptions.LoadColumns(appOptions.ColumnsOptions, SSRSUri, RsClient);
 
                // With the columns in place, the RDL is generated and the upload starts.
                BuildReport();
            }
            catch (Exception Ex)
            {
                SetProgress(false);
                MessageWindow.ShowError(Ex, "Prepare Query");
            }
        }

        /// <summary>
        /// Second step of the upload chain: finds out whether an item already exists at reportPath.
        /// </summary>
        private void client_GetItemTypeCompleted(object sender, GetItemTypeCompletedEventArgs e)
        {
            ReportingService2005SoapClient client = sender as ReportingService2005SoapClient;
            client.GetItemTypeCompleted -= client_GetItemTypeCompleted;

            // The user state must be the [path, RDL] pair set by BuildReport; anything else ends
            // the chain and clears the busy state.
            object[] state = e.UserState as object[];
            if (state == null || state.Length < 2)
            {
                SetProgress(false);
                return;
            }
            string path = state[0] as string;
            string RDL = state[1] as string;
            if (string.IsNullOrWhiteSpace(path) || string.IsNullOrWhiteSpace(RDL))
            {
                SetProgress(false);
                return;
            }
            // An error or an Unknown type is treated as no existing item, and the report is
            // created directly. Otherwise the old item is deleted first, and creation follows in
            // client_DeleteItemCompleted.
            if (e.Error != null || e.Result == ItemTypeEnum.Unknown)
            {
                // The report is created as "TempTelvilioReport" under reportParentPath with
                // overwrite on and the Hidden property set to "True". The RDL is sent as UTF-8
                // bytes.
                ClientBaseExtender.ExecuteAsyncRepeatedly<ReportingService2005Soap, CreateReportCompletedEventArgs>(client,
                    () => client.CreateReportAsync("TempTelvilioReport", reportParentPath, true, Encoding.UTF8.GetBytes(RDL),
                            new Property[] { new Property() { Name = "Hidden", Value = "True" } }),
                    handler => client.CreateReportCompleted += handler,
                    client_CreateReportCompleted,
                    "CreateReportCompleted",App.RequestRetries);
            }
            else
            {
                // Only the RDL is passed as user state; the delete handler recreates the report
                // from it under the fixed name and folder.
                client.DeleteItemCompleted += client_DeleteItemCompleted;
                client.DeleteItemAsync(path, RDL);
            }
        }

        /// <summary>
        /// Runs after the old temporary report has been deleted and recreates it from the RDL in
        /// the user state. The delete result is not examined; creation starts whenever RDL is
        /// present.
        /// </summary>
        private void client_DeleteItemCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            ReportingService2005SoapClient client = sender as ReportingService2005SoapClient;
            client.DeleteItemCompleted -= client_DeleteItemCompleted;
            string RDL = e.UserState as string;
            if (string.IsNullOrWhiteSpace(RDL))
            {
                SetProgress(false);
                return;
            }

            ClientBaseExtender.ExecuteAsyncRepeatedly<ReportingService2005Soap, CreateReportCompletedEventArgs>(client,
                 () => client.CreateReportAsync("TempTelvilioReport", reportParentPath, true, Encoding.UTF8.GetBytes(RDL),
                   new Property[] { new Property() { Name = "Hidden", Value = "True" } }),
                handler => client.CreateReportCompleted += handler,
                client_CreateReportCompleted,
                    "CreateReportCompleted",App.RequestRetries);
        }

        /// <summary>
        /// Last step of the upload chain. It clears the busy state first. On success it reveals the
        /// option and preview tabs, selects tab index 5 and loads the temporary report into the
        /// viewer; a creation error goes to RaiseErrorEvent.
        /// </summary>
        private void client_CreateReportCompleted(object sender, CreateReportCompletedEventArgs e)
        {
            SetProgress(false);
            ReportingService2005SoapClient client = sender as ReportingService2005SoapClient;
            if (client == null)
                return;
            client.CreateReportCompleted -= client_CreateReportCompleted;
            try
            {
                if (e.Error != null)
                    RaiseErrorEvent((e.Error).ToFormattedString());
                else
                {
                    tabFormatOptions.Visibility = Visibility.Visible;
                    EditInReportBuilder.Visibility = Visibility.Collapsed;
                    tabChartOptions.Visibility = Visibility.Visible;
                    tabReportOptions.Visibility = Visibility.Visible;
                    tabParameters.Visibility = Visibility.Visible;
                    tabReportPreview.Visibility = Visibility.Visible;
                    tabOptions.SelectedIndex = 5;
                    reportViewer.LoadReport(reportPath);
                    ApllyChanges.Visibility = Visibility.Visible;
                    Clear.Visibility = Visibility.Visible;
                    // The save buttons' visibility depends on tab visibility and selection, so
                    // their bindings are told to read it again.
                    RaisePropertyChanged("SaveReportVisibility");
                    RaisePropertyChanged("SaveAsReportVisibility");
                }
            }
            catch (Exception ex)
            {
                MessageWindow.ShowError(ex);
            }
        }

        /// <summary>
        /// A double-click on the splitter toggles the bottom row. A collapsed row returns to
        /// PanelLastHeight, or to one star when none is stored. An open row has its height saved
        /// and is collapsed, except when the sender is this control.
        /// </summary>
        private void grdHSplitter_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            DateTime dtNow = DateTime.Now;
            // 2,310,000 ticks is 0.231 seconds.
            if ((dtNow.Ticks - LastTicks) < 2310000)
            {
                if (BottomRow.Height.Value == 0)
                {
                    BottomRow.Height = appOptions.PanelLastHeight == 0 ? new GridLength(1, GridUnitType.Star) : new GridLength(appOptions.PanelLastHeight);
                }
                else if (sender != this)
                {
                    appOptions.PanelLastHeight = (int)BottomRow.ActualHeight;
                    BottomRow.Height = new GridLength(0);
                }
            }
            LastTicks = DateTime.Now.Ticks;
        }

        /// <summary>
        /// Tab 0 shows Rebuild and hides Apply. Any other tab shows Apply when either list has
        /// items and hides Rebuild and the rebuild checkbox. Both save visibilities are refreshed
        /// because they depend on the selected index.
        /// </summary>
        private void tabOptions_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (tabOptions == null || tabOptions.SelectedIndex == -1)
                return;
            if (tabOptions.SelectedIndex == 0)
            {
                Rebuild.Visibility = Visibility.Visible;
                ApllyChanges.Visibility = Visibility.Collapsed;
                // The rebuild checkbox appears on tab 0 only when both a hierarchy and a measure
                // have been dropped.
                if (cmbHierarchies.Items.Count > 0 && cmbMeasures.Items.Count > 0)
                {
                    Rebuild.Visibility = Visibility.Visible;
                    chkRebuildMDX.Visibility = Visibility.Visible;
                }
            }
            else
            {
                if (cmbHierarchies.Items.Count > 0 || cmbMeasures.Items.Count > 0)
                {
                    ApllyChanges.Visibility = Visibility.Visible;
                }
                Rebuild.Visibility = Visibility.Collapsed;
                chkRebuildMDX.Visibility = Visibility.Collapsed;
            }
            RaisePropertyChanged("SaveReportVisibility");
            RaisePropertyChanged("SaveAsReportVisibility");
        }

        /// <summary>
        /// Resets this designer. When it is hosted in a Grid whose second child is a designer, that
        /// child is replaced by a fresh designer with the same endpoint, version, report item and
        /// viewer credentials.
        /// </summary>
        private void Clear_OnClick(object sender, MouseButtonEventArgs e)
        {
            ClearState();
            var r = this.Parent as Grid;
            if (r != null && r.Children.Count > 1 && r.Children[1] is OlapReportDesigner)
            {
                // The old viewer's events are detached, so this instance stops reacting to that
                // viewer.
                reportViewer.OnBusy -= new MessageEventHandler(reportViewer_ControlIsBusyEvent);
                reportViewer.OnIdle -= new MessageEventHandler(reportViewer_ControlIsIdleEvent);
                reportViewer.OnError -= new MessageEventHandler(reportViewer_ErrorEvent);
                reportViewer.OnMessage -= new MessageEventHandler(reportViewer_MessageEvent);
                var o = new OlapReportDesigner(SSRSUri, SSRSVersion, ReportItem);
                // The replacement hides its Report Builder button and reuses the current viewer's
                // user name and password.
                o.ShowHideHeader(false);
                o.reportViewer.UserName = reportViewer.UserName;
                o.reportViewer.Password = reportViewer.Password;
                r.Children.RemoveAt(1);
                r.Children.Add(o);
            }
        }

        /// <summary>
        /// Returns the UI and appOptions to the empty state. Lists, query, data source, columns,
        /// aliases and parameters are cleared and the option tabs are hidden. appOptions itself
        /// remains the same object.
        /// </summary>
        private void ClearState()
        {
            tbDataSource.Text = "Drag-n-Drop DataSource";
            chkRebuildMDX.IsChecked = true;
            appOptions.Hierarchies.Clear();
            appOptions.Captions.Clear();
            appOptions.Measures.Clear();
            appOptions.Parameters.Clear();
            appOptions.Columns.Clear();
            appOptions.DataSource = null;
            appOptions.DataSourceID = null;
            appOptions.DBName = null;
            cbMainParameters.Items.Clear();
            parameterOptions.cbParameters.Items.Clear();
            cbMainParameters.Visibility = lbParameters.Visibility = Visibility.Visible;
            tbCommand.IsReadOnly = false;
            EditInReportBuilder.Visibility = tabFormatOptions.Visibility = Visibility.Collapsed;
            tabChartOptions.Visibility = Visibility.Collapsed;
            tabReportOptions.Visibility = Visibility.Collapsed;
            tabParameters.Visibility = Visibility.Collapsed;
            tabReportPreview.Visibility = Visibility.Collapsed;
            // The panels lose their client here. DragDrop hands it back when the first item is
            // dropped again.
            reportOptions.RsClient = null;
            parameterOptions.RsClient = null;
            ApllyChanges.Visibility = Visibility.Collapsed;
            Clear.Visibility = Visibility.Collapsed;
            chkRebuildMDX.Visibility = Visibility.Collapsed;
            lConnect2.Visibility = Visibility.Collapsed;
            appOptions.ColumnsOptions.Clear();
            appOptions.LastAlias = "";
            appOptions.Aliases.Clear();

            appOptions.ReportCommandText = "";
            tbCommand.Text = "";
        }

        private void cbMainParameters_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            DateTime dtNow = DateTime.Now;
            if ((dtNow.Ticks - LastTicks) < 2310000)
            {
                var lb = sender as ListBox;
                if (lb != null && lb.SelectedIndex > -1)
                {
                    var str = "@" + (string)lb.Items[lb.SelectedIndex];
                    tbCommand.Text = tbCommand.Text.Substring(0, tbCommand.SelectionStart) + " " + str + " " +
                        tbCommand.Text.Substring(tbCommand.SelectionStart);
                }
            }
            LastTicks = DateTime.Now.Ticks;
        }

        /// <summary>
        /// A double-click removes the selected measure from appOptions.Measures and from the list.
        /// When both lists are then empty, the whole designer is reset; otherwise the first
        /// remaining entry is selected.
        /// </summary>
        private void cmbMeasures_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            DateTime dtNow = DateTime.Now;
            if ((dtNow.Ticks - LastTicks) < 2310000)
            {
                var lb = sender as ListBox;
                if (lb != null && lb.SelectedIndex > -1)
                {
                    // Each list item's Tag is the full tree tag, which is the key under which
                    // DragDrop stored the measure.
                    appOptions.Measures.RemoveSafe((lb.Items[lb.SelectedIndex] as ListBoxItem).Tag.ToString());
                    lb.Items.RemoveAt(lb.SelectedIndex);
                }
                if (cmbHierarchies.Items.Count == 0 && cmbMeasures.Items.Count == 0)
                    ClearState();
                if (lb.Items.Count > 0 && lb.SelectedIndex == -1)
                    lb.SelectedIndex = 0;
            }
            LastTicks = DateTime.Now.Ticks;
        }

        /// <summary>
        /// Same double-click removal for hierarchies, which also drops the entry from Captions.
        /// Emptying both lists resets the designer.
        /// </summary>
        private void cmbHierarchies_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            DateTime dtNow = DateTime.Now;
            if ((dtNow.Ticks - LastTicks) < 2310000)
            {
                var lb = sender as ListBox;
                if (lb != null && lb.SelectedIndex > -1)
                {
                    appOptions.Hierarchies.RemoveSafe((lb.Items[lb.SelectedIndex] as ListBoxItem).Tag.ToString());
                    appOptions.Captions.RemoveSafe((lb.Items[lb.SelectedIndex] as ListBoxItem).Content.ToString());

                    lb.Items.RemoveAt(lb.SelectedIndex);
                }
                if (cmbHierarchies.Items.Count == 0 && cmbMeasures.Items.Count == 0)
                    ClearState();
                if (lb.Items.Count > 0 && lb.SelectedIndex == -1)
                    lb.SelectedIndex = 0;
            }
            LastTicks = DateTime.Now.Ticks;
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Loads specified designer options.
        /// </summary>
        /// <param name="options">Object with options to load.</param>
        /// <param name="bShowReport">Whether to show the report.</param>
        public void LoadOptions(DesignerOptions options, bool bShowReport)
        {
            // Adopts the given options as appOptions and rebuilds every panel and both lists from
            // them. Tabs and buttons are shown as for a built report.
            tabFormatOptions.Visibility = Visibility.Visible;
            EditInReportBuilder.Visibility = Visibility.Collapsed;
            tabChartOptions.Visibility = Visibility.Visible;
            tabReportOptions.Visibility = Visibility.Visible;
            tabParameters.Visibility = Visibility.Visible;
            tabReportPreview.Visibility = Visibility.Visible;
            ApllyChanges.Visibility = Visibility.Visible;
            Clear.Visibility = Visibility.Visible;
            chkRebuildMDX.Visibility = Visibility.Collapsed;
            lConnect2.Visibility = Visibility.Visible;
            // The object is taken by reference, so later edits in the designer change the caller's
            // instance.
            appOptions = options;
            tbDataSource.Text = appOptions.DataSource;
            // Chart types depend on the SSRS version, so they are set before the chart panel
            // loads.
            chartOptions.SetChartTypes(appOptions.SSRSVersion);
            reportOptions.LoadOptions(appOptions, RsClient);
            chartOptions.LoadOptions(appOptions);
            formatOptions.LoadColumns(appOptions.ColumnsOptions, SSRSUri, RsClient);
            parameterOptions.LoadOptions(appOptions, SSRSUri, SSRSVersion, RsClient, cbMainParameters);
            reportViewer.SSRSEndpoint = appOptions.SSRSEndpoint;
            tbCommand.Text = appOptions.ReportCommandText;
            chkRebuildMDX.IsChecked = appOptions.RebuildMDX;

            cmbHierarchies.Items.Clear();
            cmbMeasures.Items.Clear();
            // Each key is a split tree tag whose fourth field names an icon image. Stripping
            // "images/" and the extension from "images/3.gif" leaves "3", which is numeric and
            // becomes "l3". A key with three fields or fewer gets "measure" or "dimension",
            // depending on its "[Measures]" prefix.
            foreach (string key in appOptions.Hierarchies.Keys)
            {
                string[] data = key.ToString().Split(Library.TalteVo.SplitterNodeTag, StringSplitOptions.None);
                string strIconKey = data.Length > 3 ? data[3].ToLower().Replace("images/", "").Replace(".gif", "").Replace(".png", "") :
                    (key.StartsWith("[Measures]") ? "measure" : "dimension");
                int tmpL;
                if (int.TryParse(strIconKey, out tmpL))
                    strIconKey = "l" + strIconKey;
                var item = new System.Windows.Controls.ListBoxItem()
                {
                    Content = appOptions.Hierarchies[key].CreateTreeItemHeader(strIconKey),
                    Tag = key
                };

                cmbHierarchies.Items.Add(item);
            }
            // Measures are listed with the same icon rule, each item tagged with its key.
            foreach (string key in appOptions.Measures.Keys)
            {
                string[] data = key.ToString().Split(Library.TalteVo.SplitterNodeTag, StringSplitOptions.None);
                string strIconKey = data.Length > 3 ? data[3].ToLower().Replace("images/", "").Replace(".gif", "").Replace(".png", "") :
                    (key.StartsWith("[Measures]") ? "measure" : "dimension");
                int tmpL;
                if (int.TryParse(strIconKey, out tmpL))
                    strIconKey = "l" + strIconKey;
                var item = new System.Windows.Controls.ListBoxItem()
                {
                    Content = appOptions.Measures[key].CreateTreeItemHeader(strIconKey),
                    Tag = key
                };

                cmbMeasures.Items.Add(item);
            }

            // With bShowReport, the temporary report already on the server is loaded into the
            // viewer without being rebuilt.
            if (bShowReport)
            {
                tabReportPreview.Visibility = Visibility.Visible;
                tabOptions.SelectedIndex = 5;
                reportViewer.LoadReport(reportPath);
            }
            // The format tab is selected last, after the preview selection above.
            tabFormatOptions.IsSelected = true;
        }

        /// <summary>
        /// Checks whether the specified node is allowed to be used.
        /// </summary>
        /// <param name="draggedControl">Node to check.</param>
        /// <returns></returns>
        public bool IsAllowed(TreeViewItem draggedControl)
        {
            // Only level and measure items may be dropped. An item without a TreeItem header is
            // refused.
            var item = draggedControl.Header as TreeItem;
            if (item == null)
            {
                return false;
            }

            if (item.TypeID == ReportTreeItemType.Level || item.TypeID == ReportTreeItemType.Measure)
                return true;
            return false;
        }
        #endregion

        #region Static Methods
        /// <summary>
        /// Maps an OLAP format string to a display name from ColumnGrid.Formats. The input is
        /// lowercased, named formats and full patterns are replaced by display names, then prefixes
        /// are matched. "#,##0.00" gives "Number(1,234.00)", "$#,##0" gives "Currency($1,234)", and
        /// any result not in ColumnGrid.Formats becomes "Default".
        /// </summary>
        internal static string GetFormatString(string value)
        {
            value = value.ToLower().Replace("standard", "Number(1,234.00)")
                .Replace("currency", "Currency($1,234.00)")
                .Replace("percent", "Percentage(1,234.00%)")
                .Replace("short date", "Date(12/12/2012)")
                .Replace("short time", "Time(8:00 AM)")
                .Replace("#;(#);0;", "Number(1234)")
                .Replace("#,#;(#,#);0;", "Number(1234)")
                .Replace("#%", "Percentage(1,234%)")
            .Replace("0.00%;(0.00%);0.00%;", "Percentage(1,234.00%)")
            .Replace("$#,0.0000;($#,0.0000);$0.0000;", "Currency($1,234.0000)")
            .Replace("#,0.00;(#,0.00);0.00", "Number(1,234.00)")
            .Replace("$#,0.0000;($#,0.0000;);$0.0000;", "Currency($1,234.0000)")
            .Replace("#,0.0000;(#,0.0000;);0.0000;", "Number(1,234.0000)");
            // Longer prefixes are tested before the shorter ones they begin with, for example
            // "#,##0.0000" before "#,##0.00" and "$#,##0.00" before "$#,##0", so the more specific
            // pattern wins.
            if (value.StartsWith("#,0.0000") || value.StartsWith("#,##0.0000"))
                value = "Number(1,234.0000)";
            else if (value.StartsWith("#,##0.00"))
                value = "Number(1,234.00)";
            else if (value.StartsWith("#,##0") || value == "0")
                value = "Number(1,234)";
            else if (value.StartsWith("$#,0.0000") || value.StartsWith("$#,##0.0000"))
                value = "Currency($1,234.0000)";
            else if (value.StartsWith("$#,##0.00"))
                value = "Currency($1,234.00)";
            else if (value.StartsWith("$#,##0"))
                value = "Currency($1,234)";
            else if (value.StartsWith("$"))
                value = "Currency($1,234.00)";
            else if (value.StartsWith("#,#"))
                value = "Number(1,234.00)";
            else if (value.ToLower() == "percent")
                value = "Percentage(1,234.00%)";
            if (!ColumnGrid.Formats.ContainsKey(value))
                value = "Default";
            return value;
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Lets BuildMDX test whether the command is blank apart from line breaks.
        /// </summary>
        string RemoveNewLine(string v_sStr)
        {
            return v_sStr.Replace(Environment.NewLine, "").Replace("\n", "");
        }

        /// <summary>
        /// Buils an MDX statement based on the tree item and populates columns accordingly.
        /// </summary>
        /// <returns></returns>
        private string BuildMDX()
        {
            try
            {
                // No hierarchies forces rebuilding off. A command that is empty apart from line
                // breaks forces it on when hierarchies exist.
                if (cmbHierarchies.Items.Count == 0)
                    chkRebuildMDX.IsChecked = false;
                else
                    if (string.IsNullOrWhiteSpace(RemoveNewLine(tbCommand.Text)))
                        chkRebuildMDX.IsChecked = true;
                // With rebuilding off, the editor text is returned untouched and ColumnsOptions
                // keeps its existing columns.
                if (chkRebuildMDX.IsChecked.HasValue && !chkRebuildMDX.IsChecked.Value)
                    return tbCommand.Text;
                int index = 0;
                // From here the column list is rebuilt in list order, levels first and then
                // measures.
                appOptions.ColumnsOptions.Clear();
                Dictionary<string, string> uniqueMembers = new Dictionary<string, string>();
                // Both maps are keyed by a level's first two name parts. They hold the member set
                // expression and the level number of the deepest level seen for that hierarchy.
                Dictionary<string, int> uniqueHierarchies = new Dictionary<string, int>();
                int maxLevel = -1;
                // A calculation block containing "[sorted set]" lets that set serve as the axis
                // when no hierarchy contributes a member set.
                bool isMeasuresOnColumns = appOptions.MDXCaculations != null && appOptions.MDXCaculations.ToLower().IndexOf("[sorted set]") > -1;
                string strIgnoredDimensions = "";
                foreach (ListBoxItem item in cmbHierarchies.Items)
                {
                    if (item.Content is StackPanel && appOptions.Hierarchies.ContainsKey((string)item.Tag))
                    {
                        // maxLevel counts qualifying hierarchies from 0. With three of them,
                        // GroupBy (2 > maxLevel) is true for the first two and false for the last,
                        // so every level except the last groups.
                        maxLevel++;
                        string hierarchy = (string)item.Tag;
                        string[] values = hierarchy.Split(Library.TalteVo.SplitterNodeTag, StringSplitOptions.None);
                        int iLevel = 0;
                        // The level number comes from the fourth tag field with "images/l" and the
                        // extension removed, so "images/l3.gif" gives 3. A field that is not a
                        // number leaves 0.
                        if (values.Length > 2 && !int.TryParse(values[3].ToLower().
                                    Replace("images/l", "").
                                    Replace(".gif", "").
                                    Replace(".png", ""), out iLevel))
                            iLevel = 0;
                        string key;
                        if (appOptions.Hierarchies.ContainsKey(hierarchy))
                        {
                            key = appOptions.Hierarchies[hierarchy];
                            string strCaption = appOptions.Captions.ContainsKey(key) ? appOptions.Captions[key] : key.Replace("].[", "-").Replace("]", "").Replace("[", "");
                            // A level 0 from a full tag is left out of the query; its caption is
                            // collected for the message shown after the loop.
                            if (iLevel == 0 && values.Length > 2)
                                strIgnoredDimensions += "\n" + strCaption;
                            else
                            {
                                if (bIsConversion)
                                    appOptions.ColumnsOptions.Add(new ColumnOptions()
                                    {
                                        GroupBy = cmbHierarchies.Items.Count - 1 > maxLevel,
                                        SortBy = true,
                                        Name = key,
                                        Header = strCaption,
                                        DataType = "System.String",
                                        ObjectType = "Level"
                                    });
                                else
                                {
                                    appOptions.ColumnsOptions.Add(new ColumnOptions()
                                    {
                                        GroupBy = cmbHierarchies.Items.Count - 1 > maxLevel,
                                        SortBy = true,
                                        Name = key,
                                        Header = strCaption,
                                        DataType = values.Length > 10 ? values[11] : "System.String",
                                        ObjectType = "Level"
                                    });
                                    string[] strs = key.Split(Library.TalteVo.PartsSplitter2, StringSplitOptions.None);
                                    string tmpKey = strs[0] + "]";
                                    if (strs.Length > 1)
                                        tmpKey = tmpKey + ".[" + strs[1] + "]";
                                    // Keys from full tags always contribute. Shorter keys
                                    // contribute only when the calculation block does not already
                                    // contain their hierarchy.
                                    if (values.Length > 2 || !appOptions.MDXCaculations.Contains(tmpKey))
                                    {
                                        // For a hierarchy already seen, only a deeper level
                                        // replaces the member set. Keys not already ending in
                                        // .children or .allmembers get ".AllMembers".
                                        if (uniqueMembers.ContainsKey(tmpKey) && uniqueHierarchies.ContainsKey(tmpKey))
                                        {
                                            if (iLevel > uniqueHierarchies[tmpKey])
                                            {
                                                uniqueHierarchies[tmpKey] = iLevel;
                                                uniqueMembers[tmpKey] = key + (key.ToLower().EndsWith(".children") || 
                                                    key.ToLower().EndsWith(".allmembers") ? "" : ".AllMembers");
                                            }
                                        }
                                        else
                                        {
                                            uniqueMembers.AddSafe(tmpKey, key + (key.ToLower().EndsWith(".children") ||
                                                    key.ToLower().EndsWith(".allmembers") ? "" : ".AllMembers"));
                                            uniqueHierarchies.AddSafe(tmpKey, iLevel);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    index++;
                }
                if (!string.IsNullOrEmpty(strIgnoredDimensions))
                    ShowIgnoredDimensions(strIgnoredDimensions);
                // Measures are joined with ", " for the column axis, so A and B give "A, B".
                string strMeasures = "";
                bool bFirstMeasure = true;
                foreach (ListBoxItem item in cmbMeasures.Items)
                {
                    if (item.Content is StackPanel && appOptions.Measures.ContainsKey((string)item.Tag))
                    {
                        string measure = (string)item.Tag;
                        string[] values = measure.Split(Library.TalteVo.SplitterNodeTag, StringSplitOptions.None);
                        if (appOptions.Measures.ContainsKey(measure))
                        {
                            string key = appOptions.Measures[measure];
                            string strCaption = appOptions.Captions.ContainsKey(key) ? appOptions.Captions[key] : key.Replace("[Measures].[", "").Replace("]", "");
                            if (bIsConversion)
                                appOptions.ColumnsOptions.Add(new ColumnOptions()
                                {
                                    SortBy = true,
                                    Name = key,
                                    Header = strCaption,
                                    DataType = "System.Decimal",
                                    ObjectType = "Measure"
                                });
                            else
                            {
                                appOptions.ColumnsOptions.Add(new ColumnOptions()
                                {
                                    SortBy = true,
                                    Name = key,
                                    Header = strCaption,
                                    DataType = values.Length > 10 ? values[11] : "System.Decimal",
                                    ObjectType = "Measure"
                                });
                                if (bFirstMeasure)
                                {
                                    strMeasures = strMeasures + key;
                                    bFirstMeasure = false;
                                }
                                else
                                    strMeasures = strMeasures + ", " + key;
                            }
                        }
                    }
                    index++;
                }
                bFirstMeasure = true;
                // The query starts with the calculation block. Measures go on COLUMNS, and
                // hierarchy sets are crossjoined with "*" on ROWS, or on COLUMNS when there are no
                // measures.
                string query = (appOptions.MDXCaculations == null ? "" : appOptions.MDXCaculations) + "\nSELECT ";
                if (!string.IsNullOrEmpty(strMeasures))
                    query = query + "NON EMPTY {" + strMeasures + "} ON COLUMNS ";
                string dimensions = "";
                bool bFirst = false;
                // Two hierarchies give "{X.AllMembers}*{Y.AllMembers}", which is wrapped in one
                // more pair of braces below.
                if (uniqueMembers.Count == 0 && isMeasuresOnColumns)
                    dimensions = dimensions + "[sorted set]";
                else
                    foreach (string key in uniqueMembers.Keys)
                    {
                        if (!bFirst)
                        {
                            bFirst = true;
                            dimensions = dimensions + "{" + uniqueMembers[key] + "}";
                        }
                        else
                            dimensions = dimensions + "*{" + uniqueMembers[key] + "}";
                    }
                if (!string.IsNullOrEmpty(dimensions))
                    query = query + (string.IsNullOrEmpty(strMeasures) ? "" : ",\nNON EMPTY ")
                        + "{" + dimensions + "} DIMENSION PROPERTIES MEMBER_CAPTION, MEMBER_UNIQUE_NAME ON " + (string.IsNullOrEmpty(strMeasures) ? "COLUMNS" : "ROWS")
                        + "\n";
                // A DBName starting with "from " is used verbatim. Otherwise "[Sales]" becomes
                // "FROM [[Sales]]" and then "FROM [Sales]" once doubled brackets collapse. WHERE
                // is added only when WhereClause is set and DBName holds no "where(" of its own,
                // with "|" turned into ",".
                query = query
                        + (appOptions.DBName.ToLower().Replace("\n", " ").Replace("\t", " ").Trim().StartsWith("from ") ? appOptions.DBName :
                            ("FROM [" + appOptions.DBName + "]").Replace("[[", "[").Replace("]]", "]"))
                        + (string.IsNullOrEmpty(appOptions.WhereClause) || appOptions.DBName.Replace("\n", "").Replace("\t", "").Replace(" ", "").ToLower().Contains("where(") ? "" : "\n where (" + appOptions.WhereClause.Replace("|", ",") + ")")
                        + "\nCELL PROPERTIES VALUE, BACK_COLOR, FORE_COLOR, FORMATTED_VALUE, FORMAT_STRING, FONT_NAME, FONT_SIZE, FONT_FLAGS";
                return query;
            }
            catch (Exception ex)
            {
                // The error is shown here and null is returned; Rebuild_OnClick then warns that no
                // command exists.
                MessageWindow.ShowError(ex, "MDX Creation");
                return null;
            }
        }

        private void ShowIgnoredDimensions(string strIgnoredDimensions)
        {
            // The message is shown on the UI thread; from any other thread the method posts itself
            // to the dispatcher.
            if (Deployment.Current.Dispatcher.CheckAccess())
                MessageWindow.ShowInformation(Library.TalteVo.Translate("rsIgnoredDimensions",
                    "The following levels are at the highest level and are ignored") + ": " + strIgnoredDimensions, null);
            else
                Deployment.Current.Dispatcher.BeginInvoke(() => { ShowIgnoredDimensions(strIgnoredDimensions); });
        }
        #endregion
        #region Save/Export

        /// <summary>
        /// ApplyChangesToReport produces the RDL synchronously, so it is current by this check even
        /// while the upload is still running. An item with an ID raises OnSaveReport; an item
        /// without one raises OnSaveAsReport.
        /// </summary>
        private void SaveReport_Click(object sender, MouseButtonEventArgs e)
        {
            ApplyChangesToReport();
            if (string.IsNullOrEmpty(RDL))
                return;
            if (ReportItem == null)
                return;
            if (ReportItem.ID != null)
            {
                if (OnSaveReport != null)
                    OnSaveReport(this, EventArgs.Empty);
            }
            else
            {
                if (OnSaveAsReport != null)
                    OnSaveAsReport(this, EventArgs.Empty);
            }
            RaisePropertyChanged("SaveReportVisibility");
            RaisePropertyChanged("SaveAsReportVisibility");
        }

        /// <summary>
        /// Regenerates the RDL and raises OnSaveAsReport only when some RDL was produced.
        /// </summary>
        private void SaveAsReport_Click(object sender, MouseButtonEventArgs e)
        {
            ApplyChangesToReport();
            if (string.IsNullOrEmpty(RDL))
                return;
            if (OnSaveAsReport != null)
                OnSaveAsReport(this, EventArgs.Empty);
        }

        private void EditInReportBuilder_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The report item needs a path; without one an "Invalid node path" error is shown.
                if (ReportItem != null && !string.IsNullOrWhiteSpace(ReportItem.Path))
                {
                    var endpoint = GetReportBuilderEndPoint(ReportItem.Path);
                    var name = "";
                    if (!string.IsNullOrEmpty(endpoint))
                    {
                        // Constructing an absolute Uri throws for a malformed endpoint, and the
                        // catch shows that error before any navigation.
                        new Uri(endpoint, UriKind.Absolute);
                        var nav = new NavigationButton(endpoint);
                        nav.Navigate(name);
                    }
                }
                else
                    MessageWindow.ShowError(Library.TalteVo.Translate("rsInvalidPath", "Invalid node path."), null);
            }
            catch (Exception ex)
            {
                MessageWindow.ShowError(ex);
            }
        }

        /// <summary>
        /// Gets the full URL for the report builder, using a SSRS version specific pattern if needed.
        /// </summary>
        /// <param name="reportPath">The report to be open in report builder.</param>
        /// <returns>The full URL for the report builder.</returns>
        public string GetReportBuilderEndPoint(string reportPath)
        {
            if (string.IsNullOrEmpty(SSRSUri))
                return "";
            var endpoint = "";
            // Default launch address under the server root. SystemProperties for this server,
            // looked up first without and then with the trailing slash, can replace it.
            var ReportBuilderLaunchURL = SSRSUri.TrimEnd('/') + "/ReportBuilder_3_0_0_0.application";
            if (Helpers.ReportsHelper.SystemProperties.ContainsKey(SSRSUri.TrimEnd('/')) &&
                Helpers.ReportsHelper.SystemProperties[SSRSUri.TrimEnd('/')].ContainsKey("ReportBuilder"))
                ReportBuilderLaunchURL = Helpers.ReportsHelper.SystemProperties[SSRSUri.TrimEnd('/')]["ReportBuilderLaunchURL"];
            else if (Helpers.ReportsHelper.SystemProperties.ContainsKey(SSRSUri) &&
                Helpers.ReportsHelper.SystemProperties[SSRSUri].ContainsKey("ReportBuilder"))
                ReportBuilderLaunchURL = Helpers.ReportsHelper.SystemProperties[SSRSUri]["ReportBuilderLaunchURL"];
            // A launch address not starting with "http" is prefixed with SSRSUri after losing its
            // leading slash, and the query string is the server root plus the report path. A
            // relative "/rb.application" with SSRSUri "srv/" and path "/Sales" gives
            // "srv/rb.application?srv/Sales".
            endpoint = (ReportBuilderLaunchURL.ToLower().StartsWith("http") ? "" : SSRSUri) +
                ReportBuilderLaunchURL.TrimStart('/') +
                "?" + SSRSUri.TrimEnd('/') + reportPath;
            return endpoint;
        }
        #endregion

        #region Message events

        /// <summary>
        /// Drop handler for the tree. A data-source node sets the designer's data source; any other
        /// item goes to DragDrop.
        /// </summary>
        private void cmbObjects_DropTargetDropped(object sender, SilverlightOlap.DropEventArgs args)
        {
            if (args == null || args.DragSource == null || args.DragSource.DraggingItems == null || args.DragSource.DraggingItems.Count == 0)
                return;

            var reportItem = args.DragSource.DraggingItems[0] as ReportTreeItem;
            if (reportItem == null)
                return;
            if (reportItem.Type == ReportTreeItemType.DataSource)
            {
                // The data source's children may still be loading. A background task checks every
                // 100 ms until some appear, then replays the same drop on the UI thread.
                if (reportItem.Children.Count == 0)
                {
                    System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {
                        while (reportItem.Children.Count == 0)
                            System.Threading.Thread.Sleep(100);
                        Dispatcher.BeginInvoke(new Action(() => cmbObjects_DropTargetDropped(sender, args)));
                    });
                    return;
                }
                // The data source's type is read from the tag of the fourth child of its second
                // child. Only "ESSAS" and "OLEDB-MD" are accepted.
                if (reportItem.Children.Count < 2 || reportItem.Children[1].Children.Count < 4)
                    return;
                string path = reportItem.Children[1].Children[3].Tag as string;
                if (string.IsNullOrWhiteSpace(path))
                    return;
                string[] data = path.Split(Library.TalteVo.SplitterNodeTag, StringSplitOptions.None);
                if (data == null || data.Length < 4)
                    return;
                if (data[3] == "ESSAS" || data[3] == "OLEDB-MD")
                {
                    // The first data source is taken as is. A later one replaces it only when its
                    // type matches the stored type.
                    if (string.IsNullOrEmpty(appOptions.DataSource))
                    {
                        tbDataSource.Text = appOptions.DataSource = reportItem.Path;
                        appOptions.DataSourceType = data[3];
                        appOptions.DataSourceID = (string)reportItem.ID;
                    }
                    else
                        if (appOptions.DataSourceType == data[3])
                        {
                            tbDataSource.Text = appOptions.DataSource = reportItem.Path;
                            appOptions.DataSourceID = (string)reportItem.ID;
                        }
                        else
                            Library.TalteVo.NotifyBox("Only matching data source type can be overwritten.");
                }
            }
            else
                DragDrop(reportItem);
        }

        /// <summary>
        /// Adds the dragged level or measure to the designer.
        /// </summary>
        /// <param name="draggedItem">The dragged tree item.</param>
        public void DragDrop(ReportTreeItem draggedItem)
        {
            if (draggedItem == null)
                return;
            if (draggedItem.Type != ReportTreeItemType.Level && draggedItem.Type != ReportTreeItemType.Measure
                && draggedItem.Type != ReportTreeItemType.DataSource)
                return;
            var tag = (string)draggedItem.Tag;
            if (string.IsNullOrWhiteSpace(tag))
                return;
            // Tag fields as used here: 2 object kind, 3 icon, 5 data source path, 6 data source
            // ID, 7 a row containing CUBE_NAME, 9 data source type, 10 unique name, 11 data type
            // (read by BuildMDX), 12 format string, 13 or 14 cube name.
            var data = tag.Split(Library.TalteVo.SplitterNodeTag, StringSplitOptions.None);

            // A tag already present in either map is ignored, which also keeps the Add calls below
            // from meeting an existing key.
            if (appOptions.Measures.ContainsKey(tag) || appOptions.Hierarchies.ContainsKey(tag))
                return;

            string strType = data.Length > 3 ? data[3].ToLower().Replace("images/", "").Replace(".gif", "").Replace(".png", "") :
                (tag.StartsWith("[Measures]") ? "measure" : "dimension");
            int tmpL;
            if (int.TryParse(strType, out tmpL))
                strType = "l" + strType;
            appOptions.SSRSVersion = SSRSVersion;

            // The first dropped item fixes the data source and connects the option panels to the
            // management client.
            if (cmbMeasures.Items.Count == 0 && cmbHierarchies.Items.Count == 0)
            {
                tbDataSource.Text = appOptions.DataSource = data[5];
                appOptions.DataSourceType = data[9];
                appOptions.DataSourceID = data[6];
                appOptions.SSRSEndpoint = SSRSUri;
                chartOptions.SetChartTypes(appOptions.SSRSVersion);
                reportOptions.RsClient = RsClient;
                parameterOptions.RsClient = RsClient;
                Rebuild.Visibility = Visibility.Visible;
                chkRebuildMDX.Visibility = Visibility.Visible;
                parameterOptions.RsClient = RsClient;
                lConnect2.Visibility = Visibility.Visible;
            }
            else
            {
                // Later items must come from the same data source, and options whose DS is set
                // refuse new items.
                if (appOptions.DataSource != data[5])
                {
                    MessageWindow.ShowWarning(Library.TalteVo.Translate("rsDifferentSources",
                        "Objects cannot be added from different data sources or servers."), null);
                    return;
                }
                if (!string.IsNullOrWhiteSpace(appOptions.DS))
                {
                    MessageWindow.ShowWarning(Library.TalteVo.Translate("rsConvertedReportsCannotBeEdited",
                        "Converted reports cannot be edited."), null);
                    return;
                }
            }
            var tag2 = data[10];
            // "MDSCHEMA_LEVEL" objects become hierarchies, stored under the tag with the unique
            // name as the value. Anything else is treated as a measure.
            if (data[2] == "MDSCHEMA_LEVEL")
            {
                appOptions.Hierarchies.Add(tag, tag2);
                appOptions.Captions.AddSafe(tag, tag);

                cmbHierarchies.Items.Add(new System.Windows.Controls.ListBoxItem()
                {
                    Content = tag2.CreateTreeItemHeader(strType),
                    Tag = tag
                });
                if (cmbHierarchies.Items.Count > 0 && cmbHierarchies.SelectedIndex == -1)
                    cmbHierarchies.SelectedIndex = 0;
            }
            else
            {
                // A measure's format comes from its tag through GetFormatString when the tag is
                // long enough; otherwise "Number(1,234.00)" is used. The first format recorded for
                // a name is kept.
                if (data.Length > 11)
                {
                    string value = data[12];
                    if (!string.IsNullOrWhiteSpace(value) && !MeasuresFormats.ContainsKey(tag2))
                        MeasuresFormats.Add(tag2, GetFormatString(value));
                }
                else if (!MeasuresFormats.ContainsKey(tag2))
                    MeasuresFormats.Add(tag2, "Number(1,234.00)");

                appOptions.Measures.Add(tag, tag2);
                appOptions.Captions.AddSafe(tag, tag);

                cmbMeasures.Items.Add(new System.Windows.Controls.ListBoxItem()
                {
                    Content = tag2.CreateTreeItemHeader(strType),
                    Tag = tag
                });
                if (cmbMeasures.Items.Count > 0 && cmbMeasures.SelectedIndex == -1)
                    cmbMeasures.SelectedIndex = 0;
            }
            // The cube name is set once: from field 14 or 13 when present, else cut out of the
            // CUBE_NAME element in field 7. For "<ROW><CUBE_NAME>Sales</CUBE_NAME></ROW>" the
            // start is 5 + 11 = 16 and the length 21 - 5 - 11 = 5, giving "Sales".
            if (string.IsNullOrWhiteSpace(appOptions.DBName))
                appOptions.DBName =
                    data.Length > 14 ? data[14] :
                    (data.Length > 13 ? data[13] : data[7].Substring(data[7].IndexOf("<CUBE_NAME>") + 11, data[7].IndexOf("</CUBE_NAME>") - data[7].IndexOf("<CUBE_NAME>") - 11));
            SetProgress(false);
        }
        #endregion
        #region IViewer Members

        /// <summary>
        /// Creates and initializes an instance of the class.
        /// </summary>
        public OlapReportDesigner()
        {
            InitializeComponent();

            // The save buttons bind to properties computed from tab and list state.
            // RaisePropertyChanged calls are what make the bindings re-read them.
            SaveReport.SetBinding(VisibilityProperty, new Binding { Source = this, Path = new PropertyPath("SaveReportVisibility") });
            SaveAsReport.SetBinding(VisibilityProperty, new Binding { Source = this, Path = new PropertyPath("SaveAsReportVisibility") });

            // Right-button presses are marked handled so they go no further up the tree. In
            // Silverlight this also keeps the plug-in's own context menu from opening.
            MouseRightButtonDown += (o, e) =>
            {
                e.Handled = true;
            };
        }
        /// <summary>
        /// Gets visibility for the SaveReport toolbar button.
        /// </summary>
        public System.Windows.Visibility SaveReportVisibility
        {
            get
            {
                // Visible only on a tab past the first, with the format tab shown, more than two
                // tabs, and at least one hierarchy and one measure dropped.
                return tabOptions.Items.Count > 2 && tabFormatOptions.Visibility == Visibility.Visible && tabOptions.SelectedIndex > 0 &&
                    cmbHierarchies.Items.Count > 0 && cmbMeasures.Items.Count > 0 ?
                    System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Gets visibility for the SaveAsReport toolbar button.
        /// </summary>
        public System.Windows.Visibility SaveAsReportVisibility
        {
            get
            {
                // Requires a visible save button and a report item that already has an ID.
                return SaveReportVisibility != Visibility.Visible || ReportItem == null || ReportItem.ID == null ?
                    System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
            }
        }

        private ReportTreeItem _ReportItem;
        /// <summary>
        /// Gets and sets the report item.
        /// </summary>
        public ReportTreeItem ReportItem
        {
            get { return _ReportItem; }
            set
            {
                _ReportItem = value;
                RaisePropertyChanged("SaveReportVisibility");
                RaisePropertyChanged("SaveAsReportVisibility");
            }
        }

        private bool _NeedsReportDefinition;
        /// <summary>
        /// Gets and sets whether report definition is required.
        /// </summary>
        public bool NeedsReportDefinition
        {
            get { return _NeedsReportDefinition; }
            set { _NeedsReportDefinition = value; }
        }

        /// <summary>
        /// Loads specified report.
        /// </summary>
        /// <param name="ReportItem"></param>
        /// <param name="ReportDefinition"></param>
        public void LoadReport(ReportTreeItem ReportItem, byte[] ReportDefinition)
        {
        }

        /// <summary>
        /// Gets report definition in bytes format.
        /// </summary>
        /// <param name="bCompressDefinition"></param>
        /// <returns></returns>
        public byte[] GetReportDefinition(bool bCompressDefinition = false)
        {
            // Returns the last generated RDL as UTF-8 bytes, or null before any generation.
            if (!string.IsNullOrWhiteSpace(RDL))
                return Encoding.UTF8.GetBytes(RDL);
            return null;
        }

        /// <summary>
        /// This method is always returning false because the designer does not need report definition.
        /// </summary>
        /// <returns></returns>
        public bool HasReportChanged()
        {
            return false;
        }
        private bool _ShowMessages = true;
        /// <summary>
        /// Gets and sets whether this object should show messages through MessageWindow or raise OnMessage or OnError events.
        /// </summary>
        public bool ShowMessages
        {
            get { return _ShowMessages; }
            set { _ShowMessages = value; }
        }

        /// <summary>
        /// Given the size, it returns a byte array used as a thumbnail.
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="compressionRation"></param>
        /// <returns></returns>
        public byte[] GetThumbnail(double width, double height, int compressionRation)
        {
            // Only the selected preview tab yields a thumbnail; in every other state the result is
            // null.
            if (tabReportPreview.IsSelected && reportViewer != null)
                return reportViewer.GetThumbnail(width, height, compressionRation);
            return null;
        }

        /// <summary>
        /// Raises the OnError event if there is an event handler attached or show a message if !ShowMessages.
        /// </summary>
        /// <param name="message"></param>
        public void RaiseErrorEvent(string message)
        {
            // A subscribed OnError handler receives the message instead of a dialog. Only without
            // a subscriber and with ShowMessages true does MessageWindow show it.
            if (OnError != null)
                OnError(this, message);
            else if (ShowMessages)
                MessageWindow.ShowError(message, null);
        }

        /// <summary>
        /// Raises the OnMessage event if there is an event handler attached or show a message if !ShowMessages.
        /// </summary>
        /// <param name="message"></param>
        public void RaiseMessageEvent(string message)
        {
            // Same routing as errors, with MessageWindow.ShowInformation as the fallback.
            if (OnMessage != null)
                OnMessage(this, message);
            else if (ShowMessages)
                MessageWindow.ShowInformation(message, null);
        }

        /// <summary>
        /// Busy and idle events carry the fixed text "SqlReportDesigner". The viewer's own busy and
        /// idle events are routed through here too.
        /// </summary>
        private void SetProgress(bool bShow)
        {
            if (bShow)
                RaiseBusyEvent("SqlReportDesigner");
            else
                RaiseIdleEvent("SqlReportDesigner");
        }

        /// <summary>
        /// Raises the OnBusy event if there is an event handler attached.
        /// </summary>
        /// <param name="message"></param>
        public void RaiseBusyEvent(string message)
        {
            if (OnBusy != null)
                OnBusy(this, message);
        }

        /// <summary>
        /// Raises the OnIdle event if there is an event handler attached.
        /// </summary>
        /// <param name="message"></param>
        public void RaiseIdleEvent(string message)
        {
            if (OnIdle != null)
                OnIdle(this, message);
        }

        /// <summary>
        /// Occurs when an error is raised.
        /// </summary>
        public event MessageEventHandler OnError;

        /// <summary>
        /// Occurs when a message is raised.
        /// </summary>
        public event MessageEventHandler OnMessage;

        /// <summary>
        /// Occurs when the designer is busy.
        /// </summary>
        public event MessageEventHandler OnBusy;

        /// <summary>
        /// Occurs when the designer is idle.
        /// </summary>
        public event MessageEventHandler OnIdle;

        /// <summary>
        /// Occurs when a report should open.
        /// </summary>
        public event EventHandler OnOpenReport;

        /// <summary>
        /// Occurs when a report should save.
        /// </summary>
        public event EventHandler OnSaveReport;

        /// <summary>
        /// Occurs when a report should save as.
        /// </summary>
		public event EventHandler OnSaveAsReport;

        /// <summary>
        /// Occurs when a report should save a snapshot.
        /// </summary>
        public event EventHandler OnSaveSnapshot;

        /// <summary>
        /// Occurs when report options should load.
        /// </summary>
        public event EventHandler OnLoadOptions;

        /// <summary>
        /// Occurs when report options should save.
        /// </summary>
        public event EventHandler OnSaveOptions;
        /// <summary>
        /// Gets and sets the open mode.
        /// </summary>
        public ViewerOpenMode OpenMode { get; set; }
        #endregion

        #region Propery Changed Event Handler

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises property changed event
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
        #region Conversion

        /// <summary>
        /// Creates a designer options object for conversion of an OLAP report.
        /// </summary>
        /// <param name="reportDefinition">The report definition used to populate designer options object.</param>
        /// <param name="dataSourcePath">The data source path used to populate the designer options object.</param>
        /// <param name="dataSourceID">The data source ID used to populate the designer options object.</param>
        /// <param name="dataSource">The data source definition used to populate the designer options object.</param>
        /// <param name="convertMode">The mode used to build report parameters.</param>
        /// <param name="measuresFormats">The formats used to populate formats for measures.</param>
        /// <param name="columnSizes">The width used to populate column widths.</param>
        /// <param name="columnHierarchies">The object used to populate the list of column hierarchies.</param>
        /// <returns>A populated object to use for report conversion.</returns>
        public static DesignerOptions GetDesignerOptions(string reportDefinition, string dataSourcePath, string dataSourceID, 
            DataSourceDefinition dataSource, ViewerOpenMode convertMode, out Dictionary<string, string> measuresFormats, 
            out Dictionary<int, int> columnSizes, out List<string> columnHierarchies)
        {
            // The three out collections start empty and are filled while the XML is read.
            measuresFormats = new Dictionary<string, string>();
            columnSizes = new Dictionary<int, int>();
            columnHierarchies = new List<string>();
            // Both the data source path and the data source ID are required.
            if (string.IsNullOrEmpty(dataSourcePath) || string.IsNullOrEmpty(dataSourceID))
                throw new Exception(Library.TalteVo.Translate("rsFolderNotSelected",
                    "The Parent Folder is not selected."));
            bool useBIReportColumns = true;
            DesignerOptions o = new DesignerOptions() { IsSql = false };
            // Elements are found by local name in the SilverlightOlap data-contract namespace;
            // dictionary entries use the serialization Arrays namespace for Key and Value.
            XDocument xDocument = XDocument.Parse(reportDefinition);
            XNamespace ns = "http://schemas.datacontract.org/2004/07/SilverlightOlap";
            XElement MDX = xDocument.Descendants(ns + "MDX").FirstOrDefault();
            XElement tmp = xDocument.Descendants(ns + "MDXFilterNoAutoFilter").FirstOrDefault();
            XElement tmpMDXSelect = xDocument.Descendants(ns + "MDXSelect").FirstOrDefault();
            // When MDX is blank but a select part and a filter part exist, the query becomes the
            // select plus a newline plus the filter.
            if (string.IsNullOrWhiteSpace(MDX.Value) && tmp != null && !string.IsNullOrWhiteSpace(tmp.Value) &&
                tmpMDXSelect != null && !string.IsNullOrWhiteSpace(tmpMDXSelect.Value))
                MDX.Value = tmpMDXSelect.Value + "\n" + tmp.Value;
            // tmp becomes the FROM part used for DBName: the filter element when present, else
            // MDXFrom.
            if (tmp == null)
                tmp = xDocument.Descendants(ns + "MDXFrom").FirstOrDefault();
            XElement Database = xDocument.Descendants(ns + "Database").FirstOrDefault();
            XElement Perspective = xDocument.Descendants(ns + "Perspective").FirstOrDefault();
            // A missing Perspective falls back to the Cube element, so dbName still names
            // something to query.
            if (Perspective == null)
                Perspective = xDocument.Descendants(ns + "Cube").FirstOrDefault();
            XElement Cube = xDocument.Descendants(ns + "Cube").FirstOrDefault();
            XElement XmlaServer = xDocument.Descendants(ns + "XmlaServer").FirstOrDefault();
            XElement MDXCalculations = xDocument.Descendants(ns + "MDXCalculations").FirstOrDefault();
            bool isMeasuresOnColumns = true;
            XElement MeasuresOnColumns = xDocument.Descendants(ns + "MeasuresOnColumns").FirstOrDefault();
            // Measures count as being on columns unless MeasuresOnColumns exists with a value
            // other than "true".
            if (MeasuresOnColumns != null && MeasuresOnColumns.Value.ToLower() != "true")
                isMeasuresOnColumns = false;
            XElement whereClauses = xDocument.Descendants(ns + "MDXWhere").FirstOrDefault();
            string strWhereClauses = "";
            if (whereClauses != null && whereClauses.Value != null)
                strWhereClauses = whereClauses.Value;
            // Where clauses are stored joined by '|'. Each piece can later be swapped for a
            // STRTOSET parameter.
            string[] filters = (!string.IsNullOrEmpty(strWhereClauses) ? strWhereClauses.Split('|') : new string[0]);
            string strHiddenHierarchies = "";
            XElement tmpHiddenHierarchies = xDocument.Descendants(ns + "VisibleHierarchies").FirstOrDefault();
            if (tmpHiddenHierarchies != null && tmpHiddenHierarchies.Value != null)
                strHiddenHierarchies = tmpHiddenHierarchies.Value;
            XElement itemsOnFilter = xDocument.Descendants(ns + "ItemsOnFilter").FirstOrDefault();
            List<string> leftSetHierarchies = new List<string>();
            // Collects hierarchies whose filter is an inverse selection and neither direct MDX nor
            // an extracted set. Their parameter queries later use EXCEPT.
            if (itemsOnFilter != null)
                foreach (XElement item in itemsOnFilter.Elements(ns + "PanelItem"))
                    if (item.NodeType == System.Xml.XmlNodeType.Element && !
                            (item.Element(ns + "IsDirectMDX").Value.ToLower() == "true" ||
                             item.Element(ns + "IsExtractedSet").Value.ToLower() == "true" ||
                             item.Element(ns + "IsInverseSelection").Value.ToLower() == "false"))
                    {
                        string uName = item.Element(ns + "UniqueName").Value;
                        if (!string.IsNullOrEmpty(uName) && !leftSetHierarchies.Contains(uName))
                            leftSetHierarchies.Add(uName);
                    }
            XNamespace arrays = "http://schemas.microsoft.com/2003/10/Serialization/Arrays";
            Dictionary<string, string> leftSetMembers = new Dictionary<string, string>();
            XElement filteredItems = xDocument.Descendants(ns + "FilteredItems").FirstOrDefault();
            // FilteredItems maps a hierarchy to selected member keys, joined here with commas, so
            // keys A and B give "A,B".
            if (filteredItems != null)
                foreach (XNode node in filteredItems.Nodes())
                    if (node.NodeType == System.Xml.XmlNodeType.Element)
                    {
                        XElement key = ((XElement)node).Descendants(arrays + "Key").FirstOrDefault();
                        if (key != null && !string.IsNullOrWhiteSpace(key.Value))
                        {
                            string h = key.Value;
                            IEnumerable<XElement> values = ((XElement)node).Element(arrays + "Value").Descendants(arrays + "Key");
                            if (values != null)
                                foreach (XElement value in values)
                                    if (value != null && !string.IsNullOrWhiteSpace(value.Value))
                                    {
                                        if (leftSetMembers.ContainsKey(h))
                                            leftSetMembers[h] = leftSetMembers[h] + "," + value.Value;
                                        else
                                            leftSetMembers.Add(h, value.Value);
                                    }
                        }
                    }
            Dictionary<string, string> replacements = new Dictionary<string, string>();
            Dictionary<string, Dictionary<string, string>> allMembers = new Dictionary<string, Dictionary<string, string>>();
            Dictionary<string, int> maxHierarchyLevel = new Dictionary<string, int>();
            XElement expandedMembers = xDocument.Descendants(ns + "ExpandedMembers").FirstOrDefault();
            List<string> expandedHierarchies = new List<string>();
            // ExpandedMembers lists the levels shown for each hierarchy. allMembers maps the
            // hierarchy to level name and short caption; maxHierarchyLevel holds each level's
            // number from ChildLevelNumber or LNum, defaulting to 0.
            if (expandedMembers != null)
                foreach (XNode node in expandedMembers.Nodes())
                    if (node.NodeType == System.Xml.XmlNodeType.Element)
                    {
                        XElement key = ((XElement)node).Descendants(arrays + "Key").FirstOrDefault();
                        if (key != null && !string.IsNullOrWhiteSpace(key.Value))
                        {
                            string h = key.Value;
                            if (!allMembers.ContainsKey(h))
                                allMembers.Add(h, new Dictionary<string, string>());
                            expandedHierarchies.AddSafe(h);
                            IEnumerable<XElement> values = ((XElement)node).Elements(arrays + "Value");
                            if (values != null)
                                foreach (XElement value in values.Descendants(arrays + "Value"))
                                {
                                    XElement member = value.Element(ns + "ChildLevelName");
                                    if (member == null || string.IsNullOrWhiteSpace(member.Value))
                                        member = value.Element(ns + "LName");
                                    if (member != null && !string.IsNullOrWhiteSpace(member.Value))
                                    {
                                        string mVal = member.Value;
                                        string[] mvs = mVal.Split(Library.TalteVo.PartsSplitter2, StringSplitOptions.RemoveEmptyEntries);
                                        // The caption is the last name part with ']' removed.
                                        string mKey = mvs[mvs.Length - 1].Replace("]", "");
                                        if (!maxHierarchyLevel.ContainsKey(mVal))
                                        {
                                            XElement mLevel = value.Descendants(ns + "ChildLevelNumber").FirstOrDefault();
                                            if (mLevel == null || string.IsNullOrWhiteSpace(mLevel.Value))
                                                mLevel = value.Descendants(ns + "LNum").FirstOrDefault();
                                            if (mLevel == null || string.IsNullOrWhiteSpace(mLevel.Value))
                                                maxHierarchyLevel.Add(mVal, 0);
                                            else
                                            {
                                                int i;
                                                if (!int.TryParse(mLevel.Value, out i))
                                                    i = 0;
                                                maxHierarchyLevel.Add(mVal, i);
                                            }
                                        }
                                        if (!allMembers[h].ContainsKey(mVal))
                                            allMembers[h].Add(mVal, mKey);
                                    }
                                }
                        }
                    }
            string key2 = "ItemsOnRow";
            XElement selectedKeys = null;
            XNamespace ns2 = "http://schemas.datacontract.org/2004/07/SilverlightOlap";
            string cKey = "";
            int currentLevel;
            // Runs twice, over ItemsOnRow and then ItemsOnColumns, adding levels for hierarchies
            // that were not expanded.
            while (true)
            {
                selectedKeys = xDocument.Descendants(ns + key2).FirstOrDefault();
                if (selectedKeys != null)
                    foreach (XNode node in selectedKeys.Nodes())
                        if (node.NodeType == System.Xml.XmlNodeType.Element)
                        {
                            XElement key = ((XElement)node).Descendants(ns2 + "UniqueName").FirstOrDefault();
                            if (key != null && !string.IsNullOrWhiteSpace(key.Value))
                            {
                                XElement value1 = ((XElement)node).Descendants(ns2 + "DisplayName").FirstOrDefault();
                                cKey = key.Value;
                                string strCaption = cKey;
                                if (value1 != null && !string.IsNullOrEmpty(value1.Value))
                                    strCaption = value1.Value;
                                string[] parts = key.Value.Split(Library.TalteVo.PartsSplitter2, StringSplitOptions.RemoveEmptyEntries);
                                if (parts.Length >= 2 && !parts[0].ToLower().StartsWith("[measures"))
                                {
                                    // tmpKey rebuilds the two-part hierarchy name, so items
                                    // belonging to expanded hierarchies are skipped here.
                                    string tmpKey = parts[0] + "].[" + parts[1].TrimEnd(']') + "]";
                                    if (!expandedHierarchies.Contains(tmpKey))
                                    {
                                        XElement nodeType = ((XElement)node).Descendants(ns2 + "NodeType").FirstOrDefault();
                                        if (nodeType != null && !string.IsNullOrWhiteSpace(nodeType.Value))
                                        {
                                            int i;
                                            if (int.TryParse(nodeType.Value, out i))
                                            {
                                                XElement currentLevelNode = ((XElement)node).Descendants(ns2 + "CurrentLevel").FirstOrDefault();
                                                if (currentLevelNode != null && !string.IsNullOrWhiteSpace(currentLevelNode.Value) &&
                                                    int.TryParse(currentLevelNode.Value, out i))
                                                {
                                                    currentLevel = i;
                                                    // Level 0 is kept only when DefaultLevel contains
                                                    // "levels(0)."; otherwise the loop moves to the next
                                                    // node. A kept item counts as level 1, and a
                                                    // two-part name gets its second part appended again.
                                                    if (currentLevel == 0)
                                                    {
                                                        XElement DefaultLevelNode = ((XElement)node).Descendants(ns2 + "DefaultLevel").FirstOrDefault();
                                                        if (DefaultLevelNode == null || string.IsNullOrWhiteSpace(DefaultLevelNode.Value))
                                                            continue;
                                                        bool hasLevels0 = DefaultLevelNode.Value.ToLower().Contains("levels(0).");
                                                        if (!hasLevels0)
                                                            continue;
                                                        if (parts.Length < 3)
                                                            cKey = cKey + ".[" + parts[1].TrimEnd(']') + "]";
                                                        currentLevel = 1;
                                                    }
                                                    maxHierarchyLevel.AddSafe(cKey, currentLevel);
                                                    if (!allMembers.ContainsKey(tmpKey))
                                                        allMembers.Add(tmpKey, new Dictionary<string, string>());
                                                    if (!allMembers[tmpKey].ContainsKey(cKey))
                                                        allMembers[tmpKey].Add(cKey, strCaption);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                if (key2 == "ItemsOnColumns")
                    break;
                else
                {
                    key2 = "ItemsOnColumns";
                }
            }
            Dictionary<string, Dictionary<string, string>> allQueryMembers = new Dictionary<string, Dictionary<string, string>>();
            Dictionary<string, int> maxQueryHierarchyLevel = new Dictionary<string, int>();
            Dictionary<string, string> captions = new Dictionary<string, string>();
            Dictionary<string, List<string>> selectedItems = new Dictionary<string, List<string>>();
            XElement options = xDocument.Descendants(ns + "Options").FirstOrDefault();
            Dictionary<string, bool> dimensionsVisibilities = new Dictionary<string, bool>();
            if (options != null)
            {
                XNamespace arrays2 = "http://schemas.microsoft.com/2003/10/Serialization/Arrays";
                // Row and column sizes are appended under sequential indexes, row columns first.
                // Keys only need to be numeric; their values are not used.
                XElement RowColumns = options.Descendants(ns + "RowColumns").FirstOrDefault();
                if (RowColumns != null)
                    foreach (XElement element in RowColumns.Elements())
                    {
                        string key = ((XElement)element).Element(arrays2 + "Key") == null ? "" : ((XElement)element).Element(arrays2 + "Key").Value;
                        string value = ((XElement)element).Element(arrays2 + "Value") == null ? "" : ((XElement)element).Element(arrays2 + "Value").Value;
                        int w;
                        int h;
                        if (!string.IsNullOrWhiteSpace(key) && !string.IsNullOrWhiteSpace(value) &&
                            int.TryParse(key, out w) && int.TryParse(value, out h))
                        {
                            columnSizes.AddSafe(columnSizes.Count, h);
                        }
                    }
                RowColumns = options.Descendants(ns + "ColumnColumns").FirstOrDefault();
                if (RowColumns != null)
                    foreach (XElement element in RowColumns.Elements())
                    {
                        string key = ((XElement)element).Element(arrays2 + "Key") == null ? "" : ((XElement)element).Element(arrays2 + "Key").Value;
                        string value = ((XElement)element).Element(arrays2 + "Value") == null ? "" : ((XElement)element).Element(arrays2 + "Value").Value;
                        int w;
                        int h;
                        if (!string.IsNullOrWhiteSpace(key) && !string.IsNullOrWhiteSpace(value) &&
                            int.TryParse(key, out w) && int.TryParse(value, out h))
                        {
                            columnSizes.AddSafe(columnSizes.Count, h);
                        }
                    }
                // Stored measure formats are turned into display names through GetFormatString.
                XElement MeasuresFormats = options.Descendants(ns + "MeasuresFormats").FirstOrDefault();
                if (MeasuresFormats != null)
                    foreach (XElement element in MeasuresFormats.Elements())
                    {
                        string key = ((XElement)element).Element(arrays2 + "Key") == null ? "" : ((XElement)element).Element(arrays2 + "Key").Value;
                        string value = ((XElement)element).Element(arrays2 + "Value") == null ? "" : ((XElement)element).Element(arrays2 + "Value").Value;
                        if (!string.IsNullOrWhiteSpace(key) && !string.IsNullOrWhiteSpace(value))
                        {
                            measuresFormats.AddSafe(key, GetFormatString(value));
                        }
                    }
                // Any value other than "true" marks an object hidden. Hidden measures are left out
                // when the columns are built below.
                XElement objectsVisibilities = options.Descendants(ns + "ObjectVisibility").FirstOrDefault();
                if (objectsVisibilities != null)
                    foreach (XElement element in objectsVisibilities.Elements())
                    {
                        string key = ((XElement)element).Element(arrays2 + "Key") == null ? "" : ((XElement)element).Element(arrays2 + "Key").Value;
                        string val = ((XElement)element).Element(arrays2 + "Value") == null ? "" : ((XElement)element).Element(arrays2 + "Value").Value;
                        if (!string.IsNullOrWhiteSpace(key) && !string.IsNullOrWhiteSpace(val))
                        {
                            dimensionsVisibilities.AddSafe(key, val.ToLower() == "true" ? true : false);
                        }
                    }
                // Each auto-filter becomes a parameter candidate. LevelCount defaults to 100, and
                // a missing SelectedIndex counts as "-1".
                XElement autoFiltersState = options.Descendants(ns + "AutoFiltersState").FirstOrDefault();
                if (autoFiltersState != null)
                    foreach (XElement element in autoFiltersState.Elements())
                    {
                        XElement selectedIndexesNode = (XElement)((XElement)element).Element(ns + "SelectedIndex");
                        string levelCountStr = ((XElement)element).Element(ns + "LevelCount").GetXmlNodeValue();
                        int levelCount = 100, i = 0;
                        if (!string.IsNullOrEmpty(levelCountStr) && int.TryParse(levelCountStr, out i))
                            levelCount = i;
                        string strSelected = selectedIndexesNode == null ? "-1" : selectedIndexesNode.Value;
                        string strMember = ((XElement)element).Element(ns + "Hierarchy") == null ? "" : ((XElement)element).Element(ns + "Hierarchy").Value;
                        string strCaption = ((XElement)element).Element(ns + "Caption") == null ? "" : ((XElement)element).Element(ns + "Caption").Value;
                        if (!string.IsNullOrWhiteSpace(strMember) && !string.IsNullOrWhiteSpace(strCaption))
                        {
                            if (!allQueryMembers.ContainsKey(strMember))
                            {
                                // The first time a visible hierarchy appears, the first where
                                // clause beginning with it (braces ignored) maps to
                                // {STRTOSET(@pN)}, where N is the number of hierarchies collected
                                // so far. Its left-set member list in braces gets the same
                                // replacement.
                                if (strMember != "" && !strHiddenHierarchies.Contains(strMember))
                                {
                                    for (int j = 0; j < filters.Length; j++) if (filters[j].Replace("{", "").Trim().StartsWith(strMember))
                                        {
                                            if (!replacements.ContainsKey(filters[j]))
                                                replacements.Add(filters[j], "{STRTOSET(@p" + allQueryMembers.Keys.Count + ")}");
                                            if (leftSetMembers.ContainsKey(strMember) && !replacements.ContainsKey("{" + leftSetMembers[strMember] + "}"))
                                                replacements.Add("{" + leftSetMembers[strMember] + "}", "{STRTOSET(@p" + allQueryMembers.Keys.Count + ")}");
                                            filters[j] = "{STRTOSET(@p" + allQueryMembers.Keys.Count + ")}";
                                            break;
                                        }
                                }
                                allQueryMembers.Add(strMember, new Dictionary<string, string>());
                            }
                            if (!captions.ContainsKey(strMember))
                                captions.Add(strMember, strCaption);
                            else captions[strMember] = strCaption;
                            if (!selectedItems.ContainsKey(strMember))
                                selectedItems.Add(strMember, new List<string>());
                            if (!selectedItems[strMember].Contains(strSelected))
                                selectedItems[strMember].Add(strSelected);
                            // selectedItems collects index strings such as "0" or "2", which are
                            // matched against member positions when default values are built.
                            maxQueryHierarchyLevel.AddSafe(strMember, levelCount);
                            XElement selectedIndexesNodes = (XElement)((XElement)element).Element(ns + "SelectedIndexes");
                            if (selectedIndexesNodes != null)
                            {
                                foreach (XElement item in selectedIndexesNodes.Descendants())
                                {
                                    if (item != null && !string.IsNullOrWhiteSpace(item.Value) && !selectedItems[strMember].Contains(item.Value))
                                        selectedItems[strMember].Add(item.Value);
                                }
                            }
                            else selectedItems[strMember].Add(strMember);
                            // DictionaryCollection supplies the hierarchy's members as key and
                            // caption; these become the parameter's values.
                            XElement dicColl = (XElement)((XElement)element).Element(ns + "DictionaryCollection");
                            if (dicColl != null)
                                foreach (XElement item in dicColl.Elements())
                                {
                                    string keyDic = ((XElement)item).Element(arrays2 + "Key") == null ? "" : ((XElement)item).Element(arrays2 + "Key").Value;
                                    XElement valueDic = (XElement)((XElement)item).Element(arrays2 + "Value");
                                    if (!string.IsNullOrWhiteSpace(keyDic) && valueDic != null &&
                                        valueDic.Element(ns + "Caption") != null &&
                                        !string.IsNullOrWhiteSpace(valueDic.Element(ns + "Caption").Value) &&
                                        !allQueryMembers[strMember].ContainsKey(keyDic))
                                        allQueryMembers[strMember].Add(keyDic, valueDic.Element(ns + "Caption").Value);
                                }
                        }
                    }
            }
            // Hierarchies with no members are dropped together with their captions, so they get no
            // parameter.
            List<string> tmpKeys = new List<string>();
            foreach (string key3 in allQueryMembers.Keys.ToArray())
                if (allQueryMembers[key3].Count == 0)
                {
                    tmpKeys.Add(key3);
                    if (captions.ContainsKey(key3))
                        captions.Remove(key3);
                }
            foreach (string key3 in tmpKeys)
                if (allQueryMembers.ContainsKey(key3))
                    allQueryMembers.Remove(key3);
            //We have everything we need to know, now create de Designer Options so that we have a MDX Query to play with.
            if (MDX != null && tmp != null && Database != null && XmlaServer != null && Perspective != null)
            {
                // Reached only when MDX, the FROM part, Database, XmlaServer and Perspective all
                // exist; otherwise the exception at the end is thrown.
                o.ReportCommandText = MDX.Value;
                if (useBIReportColumns)
                    o.DS = "";
                else
                    o.DS = string.Format("Data Source={0};Initial Catalog=\"{1}\"", XmlaServer.Value, Database.Value);
                o.RebuildMDX = true;
                // The perspective name is rebracketed once, so "[Sales]" and "Sales" both give
                // "[Sales]".
                string dbName = "[" + Perspective.Value.Replace("[", "").Replace("]", "") + "]";
                o.MDXCaculations = MDXCalculations == null || MDXCalculations.Value == null ? "" : MDXCalculations.Value;
                o.WhereClause = strWhereClauses;
                // A blank FROM part becomes "FROM " plus the bracketed perspective, e.g. "FROM
                // [Sales]".
                o.DBName = string.IsNullOrWhiteSpace(tmp.Value) ? ("FROM " + dbName) : tmp.Value;
                o.DataSource = dataSourcePath;
                o.DataSourceType = dataSource.Extension;
                o.DataSourceID = dataSourceID;
                //Create Columns' and Measures' Options
                IEnumerable<XElement> descendants = isMeasuresOnColumns ? xDocument.Descendants(ns + "ItemsOnRow").Descendants(ns + "PanelItem")
                    : xDocument.Descendants(ns + "ItemsOnColumns").Descendants(ns + "PanelItem");
                // First pass: the row axis when measures are on columns, else the column axis.
                foreach (XElement element in descendants)
                {
                    string key = element.Element(ns + "UniqueName").GetXmlNodeValue();
                    string val = element.Element(ns + "DisplayName").GetXmlNodeValue();
                    if (key != null)
                    {
                        if (key.ToLower().StartsWith("[measures]"))
                        {
                            if (!dimensionsVisibilities.ContainsKey(key) || dimensionsVisibilities[key])
                            {
                                string desc = element.Element(ns + "Description").GetXmlNodeValue();
                                string[] descs = desc.Split(';');
                                // A measure's format is taken from the first ';'-separated part of
                                // its Description, starting at the first '$', else '#', else '0'.
                                // "Amount $#,##0.00;..." yields "$#,##0.00", and so
                                // "Currency($1,234.00)" when ColumnGrid.Formats has that name.
                                int i = descs[0].IndexOf("$");
                                if (i == -1)
                                {
                                    i = descs[0].IndexOf("#");
                                    if (i == -1)
                                        i = descs[0].IndexOf("0");
                                }
                                if (i > -1)
                                    measuresFormats.AddSafe(key, GetFormatString(descs[0].Substring(i)));
                                o.Measures.Add(key, key);
                                o.Captions.AddSafe(key, val);
                            }
                        }
                        else
                        {
                            if (allMembers.ContainsKey(key))
                            {
                                foreach (string str in allMembers[key].Keys)
                                {
                                    // Expanded hierarchies add one entry per shown level, keyed as
                                    // the level name plus "-|--|--|-" plus its level number.
                                    int levelNum = maxHierarchyLevel.ContainsKey(str) ? maxHierarchyLevel[str] : 0;
                                    string skey = str + "-|--|--|-" + levelNum;
                                    o.Hierarchies.Add(skey, str);
                                    o.Captions.AddSafe(str, allMembers[key][str]);
                                }
                            }
                            else
                            {
                                string currentLevelStr = element.Element(ns + "CurrentLevel").GetXmlNodeValue();
                                // A current level of "0" on a name with more than two parts is
                                // raised to "1".
                                if (currentLevelStr == "0")
                                {
                                    string[] nameParts = key.Split(Library.TalteVo.PartsSplitter2, StringSplitOptions.RemoveEmptyEntries);
                                    if (nameParts.Length > 2)
                                        currentLevelStr = "1";
                                }
                                // NodeType "14" gets ".[(All)]" appended to the key.
                                if (element.Element(ns + "NodeType").GetXmlNodeValue() == "14")
                                    key = key + ".[(All)]";
                                string skey = key + "-|--|--|-" + currentLevelStr;
                                o.Hierarchies.Add(skey, key);
                                o.Captions.AddSafe(key, val);
                            }
                        }
                    }
                }
                if (allQueryMembers.Count > 0)
                {
                    // Parameters are wired in only when the cube name occurs in DBName at a
                    // position above 0.
                    int cubeIndex = o.DBName.LastIndexOf(dbName);
                    if (cubeIndex == -1 && Cube != null)
                        cubeIndex = o.DBName.LastIndexOf("[" + Cube.Value.Replace("[", "").Replace("]", "") + "]");
                    if (cubeIndex > 0)
                    {
                        // Wraps the cube in a subselect. With DBName "FROM [Sales]" the prefix is
                        // "FROM (SELECT " and the suffix " on 0 FROM [Sales])", so two parameters
                        // give "FROM (SELECT STRTOSET(@p0)*STRTOSET(@p1) on 0 FROM [Sales])".
                        string fromPrefix = o.DBName.Substring(0, cubeIndex) + "(SELECT ";
                        string fromSuffix = o.DBName.Substring(cubeIndex).Replace(dbName, " on 0 FROM " + dbName + ")");
                        string subSelect = "";
                        int paramIndex = 0;
                        o.Parameters.Clear();
                        foreach (string hierarchy in allQueryMembers.Keys)
                        {
                            string paramName = "p" + paramIndex.ToString();
                            if (captions.ContainsKey(hierarchy))
                            {
                                List<string> selected = selectedItems.ContainsKey(hierarchy) ? selectedItems[hierarchy] : new List<string>();
                                subSelect = subSelect + (subSelect == "" ? "" : "*") + "STRTOSET(@" + paramName + ")";
                                // The replacement for this hierarchy's where clause is pointed at
                                // the final parameter name, which can differ from the earlier
                                // index once empty hierarchies were dropped.
                                foreach (string replacementKey in replacements.Keys)
                                {
                                    if (replacementKey.Replace("{", "").StartsWith(hierarchy))
                                    {
                                        replacements[replacementKey] = "{STRTOSET(@" + paramName + ")}";
                                        break;
                                    }
                                }
                                ParameterInfo parameter = new ParameterInfo();
                                parameter.Name = paramName;
                                parameter.Prompt = captions[hierarchy];
                                // In query-parameter mode (ValueOption 2) members come from the
                                // server. The level is the first member's name minus its last
                                // dotted part. Without that mode, ValueOption is 1, or 0 in
                                // ConvertWithoutParameterValues mode for filters more than one
                                // level deep.
                                if (convertMode == ViewerOpenMode.ConvertWithQueryParameters)
                                {
                                    string levelName = "";
                                    string firstMember = allQueryMembers[hierarchy].Keys.FirstOrDefault();
                                    if (!string.IsNullOrEmpty(firstMember))
                                    {
                                        string[] memberParts = firstMember.Split('.');
                                        for (int k = 0; k < memberParts.Length - 1; k++)
                                            levelName = levelName + (levelName == "" ? "" : ".") + memberParts[k];
                                    }
                                    else
                                        levelName = hierarchy;
                                    parameter.ValueOption = 2;
                                    parameter.DataType = "System.String";
                                    parameter.QueriedColumnValues.Add("ParameterValue");
                                    parameter.QueriedColumnValues.Add("ParameterLabel");
                                    // The member query reads from a subcube limited to the
                                    // left-set members, or to all members except them when the
                                    // filter was an inverse selection; without left-set members it
                                    // reads the whole cube.
                                    string fromClause = leftSetMembers.ContainsKey(hierarchy) ?
                                        string.Format("(select {{{0}}} on 0 from {1})",
                                            leftSetHierarchies.Contains(hierarchy) ? string.Format("EXCEPT({0},{{{1}}})", levelName, leftSetMembers[hierarchy]) : leftSetMembers[hierarchy],
                                            dbName) : dbName;
                                    // With context filtering, members come from NONEMPTY against
                                    // the default measure; otherwise every member of the level is
                                    // listed.
                                    if (App.TheApp.UseContextFilter)
                                        parameter.ParamTSQL = string.Format("WITH \n\tMEMBER [Measures].[ParameterLabel] AS {0}.CURRENTMEMBER.MEMBER_CAPTION \n\tMEMBER [Measures].[ParameterLabelAdj] AS Space(3*{0}.CURRENTMEMBER.LEVEL.ORDINAL) + {0}.CURRENTMEMBER.MEMBER_CAPTION \n\tMEMBER [Measures].[ParameterValue] AS {0}.CURRENTMEMBER.UNIQUENAME \nSELECT \n\t{{[Measures].[ParameterLabel], [Measures].[ParameterValue]}} ON COLUMNS , \n\tNONEMPTY({1}.ALLMEMBERS,[Measures].DEFAULTMEMBER) ON ROWS \nFROM {2}", hierarchy, levelName, fromClause);
                                    else
                                        parameter.ParamTSQL = string.Format("WITH \n\tMEMBER [Measures].[ParameterLabel] AS {0}.CURRENTMEMBER.MEMBER_CAPTION \n\tMEMBER [Measures].[ParameterLabelAdj] AS Space(3*{0}.CURRENTMEMBER.LEVEL.ORDINAL) + {0}.CURRENTMEMBER.MEMBER_CAPTION \n\tMEMBER [Measures].[ParameterValue] AS {0}.CURRENTMEMBER.UNIQUENAME \nSELECT \n\t{{[Measures].[ParameterLabel], [Measures].[ParameterValue]}} ON COLUMNS , \n\t{1}.ALLMEMBERS ON ROWS \nFROM {2}", hierarchy, levelName, fromClause);
                                    parameter.ValueColumn = "ParameterValue";
                                    if (!parameter.ValueType.ContainsKey(parameter.ValueColumn))
                                        parameter.ValueType.Add(parameter.ValueColumn, "Measure");
                                    parameter.ValueUNames.Add(parameter.ValueColumn, "[Measures].[ParameterValue]");
                                    parameter.LabelColumn = "ParameterLabel";
                                    if (!parameter.ValueType.ContainsKey(parameter.LabelColumn))
                                        parameter.ValueType.Add(parameter.LabelColumn, "Measure");
                                    parameter.ValueUNames.Add(parameter.LabelColumn, "[Measures].[ParameterLabel]");
                                }
                                else if (maxQueryHierarchyLevel.ContainsKey(hierarchy) && maxQueryHierarchyLevel[hierarchy] > 1)
                                    parameter.ValueOption = convertMode == ViewerOpenMode.ConvertWithoutParameterValues ? 0 : 1;
                                else
                                    parameter.ValueOption = 1;
                                parameter.DataType = "String";
                                parameter.Visibility = "Visible";
                                parameter.AllowBlank = false;
                                parameter.AllowNull = false;
                                parameter.AllowMultiple = true;
                                // Default values are the members whose zero-based position appears
                                // in selectedItems, joined by '|'. With selected {"-1","1"} and
                                // members A, B, C, the default is "B".
                                int memberIndex = 0;
                                foreach (string member in allQueryMembers[hierarchy].Keys)
                                {
                                    if (selected.Contains(memberIndex.ToString()))
                                        parameter.DefaultValue = parameter.DefaultValue + (string.IsNullOrWhiteSpace(parameter.DefaultValue) ? "" : "|") + member;
                                    // Static value lists are filled in every mode except the
                                    // query-driven mode 2.
                                    if (parameter.ValueOption != 2)
                                    {
                                        parameter.ValueUNames.Add(member, allQueryMembers[hierarchy][member]);
                                        parameter.Values.Add(member, allQueryMembers[hierarchy][member]);
                                    }
                                    memberIndex++;
                                }
                                o.Parameters.AddSafe(paramName, parameter);
                                paramIndex++;
                            }
                        }
                        if (!string.IsNullOrWhiteSpace(subSelect))
                        {
                            // The last occurrence of DBName (newlines removed, case ignored) in
                            // the command is swapped for the subselect form, and DBName takes that
                            // form as well.
                            int fromIndex = o.ReportCommandText.ToLower().LastIndexOf(o.DBName.Replace("\n", "").ToLower());
                            if (fromIndex > -1)
                                o.ReportCommandText = o.ReportCommandText.Substring(0, fromIndex) + fromPrefix + subSelect + fromSuffix +
                                    o.ReportCommandText.Substring(fromIndex + o.DBName.Replace("\n", "").Length);
                            o.DBName = fromPrefix + subSelect + fromSuffix;
                        }
                    }
                    // Each stored where-clause replacement is then applied to the command text,
                    // the where clause and DBName.
                    foreach (string replacementKey in replacements.Keys)
                    {
                        o.ReportCommandText = o.ReportCommandText.Replace(replacementKey, replacements[replacementKey]);
                        o.WhereClause = o.WhereClause.Replace(replacementKey, replacements[replacementKey]);
                        o.DBName = o.DBName.Replace(replacementKey, replacements[replacementKey]);
                    }
                }
                // Second pass over the other axis. Entries are added with AddSafe and also
                // recorded in columnHierarchies, which the first build uses to set ColumnGroup.
                descendants = isMeasuresOnColumns ? xDocument.Descendants(ns + "ItemsOnColumns").Descendants(ns + "PanelItem")
                    : xDocument.Descendants(ns + "ItemsOnRow").Descendants(ns + "PanelItem");
                if (descendants == null)
                    descendants = new List<XElement>();
                foreach (XElement element in descendants)
                {
                    string key = element.Element(ns + "UniqueName").GetXmlNodeValue();
                    string val = element.Element(ns + "DisplayName").GetXmlNodeValue();
                    if (key != null)
                    {
                        if (key.ToLower().StartsWith("[measures]"))
                        {
                            if (!dimensionsVisibilities.ContainsKey(key) || dimensionsVisibilities[key])
                            {
                                string desc = element.Element(ns + "Description").GetXmlNodeValue();
                                string[] descs = desc.Split(';');
                                int i = descs[0].IndexOf("$");
                                if (i == -1)
                                {
                                    i = descs[0].IndexOf("#");
                                    if (i == -1)
                                        i = descs[0].IndexOf("0");
                                }
                                if (i > -1)
                                    measuresFormats.AddSafe(key, GetFormatString(descs[0].Substring(i)));
                                o.Measures.Add(key, key);
                                o.Captions.AddSafe(key, val);
                            }
                        }
                        else
                        {
                            if (allMembers.ContainsKey(key))
                            {
                                foreach (string str in allMembers[key].Keys)
                                {
                                    int levelNum = maxHierarchyLevel.ContainsKey(str) ? maxHierarchyLevel[str] : 0;
                                    string skey = str + "-|--|--|-" + levelNum;
                                    o.Hierarchies.AddSafe(skey, str);
                                    o.Captions.AddSafe(str, allMembers[key][str]);
                                    columnHierarchies.Add(str);
                                }
                            }
                            else
                            {
                                string currentLevelStr = element.Element(ns + "CurrentLevel").GetXmlNodeValue();
                                if (currentLevelStr == "0")
                                {
                                    string[] nameParts = key.Split(Library.TalteVo.PartsSplitter2, StringSplitOptions.RemoveEmptyEntries);
                                    if (nameParts.Length > 2)
                                        currentLevelStr = "1";
                                }
                                if (element.Element(ns + "NodeType").GetXmlNodeValue() == "14")
                                    key = key + ".[(All)]";
                                string skey = key + "-|--|--|-" + currentLevelStr;
                                o.Hierarchies.AddSafe(skey, key);
                                o.Captions.AddSafe(key, val);
                                columnHierarchies.Add(key);
                            }
                        }
                    }
                }
                // Without any measure, DefaultMeasure given as "key|caption" supplies one. If it
                // is absent, "[Measures].DefaultMember" with the caption "Default Measure" is
                // used.
                if (o.Measures.Count == 0)
                {
                    XElement measure = (XElement)xDocument.Descendants(ns + "DefaultMeasure").FirstOrDefault();
                    if (measure == null || string.IsNullOrEmpty(measure.Value))
                    {
                        string key = "[Measures].DefaultMember";
                        o.Measures.Add(key, key);
                        o.Captions.AddSafe(key, "Default Measure");
                    }
                    else
                    {
                        string key = measure.Value;
                        string[] values = key.Split(new char[] { '|' });
                        key = values[0];
                        string strCaption = key;
                        if (values.Length > 1)
                            strCaption = values[1];
                        o.Measures.Add(key, key);
                        o.Captions.AddSafe(key, strCaption);
                    }
                }
                // The application theme is used when it is a known theme, else "Default".
                if (ReportOptions.Themes.Contains(App.TheApp.SsrsTheme))
                    o.ReportSkin = App.TheApp.SsrsTheme;
                else
                    o.ReportSkin = "Default";
                return o;
            }
            else throw new Exception(Library.TalteVo.Translate("rsNodesNotFound", "The some nodes are not found."));
        }

        /// <summary>
        /// Populates an OLAP report designer object with additional options for conversion.
        /// </summary>
        /// <param name="ord">The OLAP report designer object to be populated.</param>
        /// <param name="designerOptions">Object with options to load.</param>
        /// <param name="measuresFormats">The formats used to populate formats for measures.</param>
        /// <param name="columnSizes">The width used to populate column widths.</param>
        /// <param name="columnHierarchies">The object used to populate the list of column hierarchies.</param>
        public static void SetConversionOptions(OlapReportDesigner ord, DesignerOptions designerOptions,
            Dictionary<string, string> measuresFormats, Dictionary<int, int> columnSizes, List<string> columnHierarchies)
        {
            // The maps must be in place before RebuildReport, because the first build reads them
            // to set formats, widths and column groups.
            if (ord == null)
                throw new Exception("Invalid Designer");
            if (measuresFormats != null)
                ord.MeasuresFormats = measuresFormats;
            if (columnSizes != null)
                ord.ColumnSizes = columnSizes;
            if (columnHierarchies != null)
                ord.ColumnHierarchies = columnHierarchies;
            // bIsConversion false makes BuildMDX use tag data types and build member sets, and the
            // checkbox ends up checked so the query is regenerated.
            ord.chkRebuildMDX.IsChecked = false;
            ord.bIsConversion = false;
            ord.tbCommand.Text = designerOptions.ReportCommandText;
            ord.chkRebuildMDX.IsChecked = true;
            ord.chartOptions.SetChartTypes(designerOptions.SSRSVersion);
            ord.Rebuild.Visibility = Visibility.Visible;
            ord.chkRebuildMDX.Visibility = Visibility.Visible;
            ord.lConnect2.Visibility = Visibility.Visible;
            // Applies the converted skin to the given options before any build.
            ord.reportOptions.ChangeSkin(designerOptions, designerOptions.ReportSkin);
            // Nothing is built without a command text.
            if (!string.IsNullOrWhiteSpace(designerOptions.ReportCommandText))
                ord.RebuildReport();
        }
        #endregion
    }
}
