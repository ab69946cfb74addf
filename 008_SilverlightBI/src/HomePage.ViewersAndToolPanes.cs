/*
 * Builds and tears down the home page's document viewers and tool panes. CreateViewer picks a
 * viewer from the report item's type, its file extension and the open mode. With report server
 * storage it may first fetch a report definition or a resource on a background task, block until
 * the completion handler signals, and then build a SQL or OLAP designer from the options it
 * decoded. Its finally block stamps the open mode and report item on the viewer it returns.
 * DisposeViewer and DisposeToolPane detach the page's handlers, and DisposeToolPane also clears
 * the single properties pane that CreateToolPane keeps.
 */
using System.Windows;
using System.Windows.Controls;
using System.Xml.XPath;
using TeltaTia;
using SilverlightBI.Library;

namespace SilverlightBI
{
    public partial class HomePage : UserControl, SilverlightBI.Library.IOpenSave
    {
        //
        //This method creates the right viewer based on a given report item.
        //
        private SilverlightBI.Library.IViewer CreateViewer(SilverlightBI.Library.ReportTreeItem reportItem, SilverlightBI.Library.ViewerOpenMode viewMode, string dataSourcePath = null, string dataSourceID = null, SilverlightSSRS.ReportService.DataSourceDefinition dataSourceDefinition = null)
        {
            // A null item returns null before the try, so the finally block does not run for it.
            if (reportItem == null) { return null; }
            SilverlightBI.Library.IViewer viewer = null;
            try
            {
                // Only report server storage can open SQL and OLAP designers or fetch definitions;
                // every other case falls through to the extension-based choice below.
                if (App.TheApp.IsReportServerStorage)
                {
                    if (reportItem.Type.IsIn(SilverlightBI.Library.ReportTreeItemType.Report, SilverlightBI.Library.ReportTreeItemType.ReportModel) && viewMode == SilverlightBI.Library.ViewerOpenMode.Design)
                    {
                        // The designer gets a major version taken from the first two characters of
                        // the version string stored for the endpoint (after TrimEndTo), e.g.
                        // "10.50.1600" gives "10" and so 10.
                        var viewerdesigner = new SilverlightBI.SqlReportDesigner(App.TheApp.SSRSUri, SilverlightBI.Helpers.ReportsHelper.ServerVersions.GetValue(App.TheApp.SSRSEndpoint.TrimEndTo("/")).Substring(0, 2).ToInt32(9), reportItem);
                        // Falls back to the Default skin when the app's SSRS theme is not listed
                        // in ReportOptions.Themes.
                        viewerdesigner.appOptions.ReportSkin = ReportOptions.Themes.Contains(App.TheApp.SsrsTheme) ? App.TheApp.SsrsTheme : viewerdesigner.appOptions.ReportSkin = "Default";
                        viewer = viewerdesigner;
                        return viewer;
                    }
                    if (reportItem.Type.IsIn(SilverlightBI.Library.ReportTreeItemType.Report, SilverlightBI.Library.ReportTreeItemType.ReportModel) && viewMode == SilverlightBI.Library.ViewerOpenMode.View)
                    {
                        // Viewing a report or model returns the server report viewer on the
                        // configured endpoint; the finally block still assigns its item and mode.
                        viewer = new SilverlightSSRS.ReportViewer(App.TheApp.SSRSEndpoint, false);
                        return viewer;
                    }
                    if (reportItem.Type == SilverlightBI.Library.ReportTreeItemType.ReportOlap && viewMode == SilverlightBI.Library.ViewerOpenMode.Design)
                    {
                        // OLAP design mode follows the same steps as the SQL design branch, but
                        // builds an OLAP designer.
                        var viewerdesigner = new SilverlightBI.OlapReportDesigner(App.TheApp.SSRSUri, SilverlightBI.Helpers.ReportsHelper.ServerVersions.GetValue(App.TheApp.SSRSEndpoint.TrimEndTo("/")).Substring(0, 2).ToInt32(9), reportItem);
                        viewerdesigner.appOptions.ReportSkin = ReportOptions.Themes.Contains(App.TheApp.SsrsTheme) ? App.TheApp.SsrsTheme : viewerdesigner.appOptions.ReportSkin = "Default";
                        viewer = viewerdesigner;
                        return viewer;
                    }
                    // The event is created signalled; only the load and conversion branch resets
                    // it and waits on it.
                    var waitEvent = new System.Threading.ManualResetEvent(true);
                    var isSqlDesigner = false;
                    var isOlapDesigner = false;
                    DesignerOptions options = null;
                    // Two cases fetch server content: Load of a report or OLAP report reads its
                    // definition, and the three Convert modes on a report read it as a resource.
                    // Any other type and mode pair, e.g. Load on a ReportModel, skips this and
                    // goes to the extension checks below.
                    if ((reportItem.Type.IsIn(SilverlightBI.Library.ReportTreeItemType.Report, SilverlightBI.Library.ReportTreeItemType.ReportOlap) && viewMode == SilverlightBI.Library.ViewerOpenMode.Load) ||
                        (reportItem.Type.IsIn(SilverlightBI.Library.ReportTreeItemType.Report) && viewMode.IsIn(SilverlightBI.Library.ViewerOpenMode.ConvertSql2Metadata, SilverlightBI.Library.ViewerOpenMode.ConvertMetadata2Sql, SilverlightBI.Library.ViewerOpenMode.ConvertSql2Sql)))
                    {
                        waitEvent.Reset();
                        var isConversion = false;
                        System.Collections.Generic.Dictionary<string, string> measuresFormats = null;
                        System.Collections.Generic.Dictionary<int, int> columnSizes = null;
                        System.Collections.Generic.List<string> columnHierarchies = null;
                        // Kept so the item's type can be restored after the conversion path
                        // switches it to Resource.
                        var originalType = reportItem.Type;
                        // The completion handlers run from this task and write the shared locals
                        // options, isSqlDesigner, isOlapDesigner and the conversion outputs. These
                        // are read only after WaitOne returns.
                        System.Threading.Tasks.Task.Factory.StartNew(() =>
                        {
                            var helper = new SilverlightBI.Helpers.ReportsHelperSSRS();
                            if (viewMode == SilverlightBI.Library.ViewerOpenMode.Load)
                            {
                                helper.GetReportDefinitionCompleted += (s1, e1) =>
                                {
                                    try
                                    {
                                        if (e1.Error != null) { waitEvent.Set(); base.Dispatcher.BeginInvoke(() => { MessageWindow.ShowWarning(e1.Error, "Get Report Definition"); }); }
                                        var reportDefinition = e1.Result as byte[];
                                        // The definition bytes are decoded as UTF-8, and a leading
                                        // byte order mark followed by this exact XML declaration
                                        // is stripped before parsing.
                                        var reportDefinitionStr = System.Text.Encoding.UTF8.GetString(reportDefinition, 0, reportDefinition.Length);
                                        var doc = System.Xml.Linq.XDocument.Parse(reportDefinitionStr.Replace("\uFEFF<?xml version=\"1.0\" encoding=\"utf-8\"?>", ""));
                                        var nsm = new System.Xml.XmlNamespaceManager(new System.Xml.NameTable());
                                        var ssrsTargetVersion = SilverlightBI.Helpers.ReportsHelper.ServerVersions.GetValue(App.TheApp.SSRSEndpoint.TrimEndTo("/")).Substring(0, 2).ToInt32(9);
                                        // Major versions above 9 use the 2008 report definition
                                        // namespace and 9 or below the 2005 one; the ns prefix
                                        // must match the document or the XPath queries find
                                        // nothing.
                                        var nsReportDefinion = ssrsTargetVersion > 9 ? "http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition" : "http://schemas.microsoft.com/sqlserver/reporting/2005/01/reportdefinition";
                                        nsm.AddNamespace("ns", nsReportDefinion);
                                        nsm.AddNamespace("rd", "http://schemas.microsoft.com/SQLServer/reporting/reportdesigner");
                                        // Companion namespace under which the report's designer
                                        // type and saved state are looked up.
                                        nsm.AddNamespace("telvilio", "http://schemas.teltatia.com/ReportCompanion");
                                        var xReportType = doc.XPathSelectElement("ns:Report/telvilio:ReportType", nsm);
                                        var xRepState = doc.XPathSelectElement("ns:Report/telvilio:State", nsm);
                                        // Editing needs both companion elements and a state whose
                                        // first node is CDATA. Otherwise the user is told the
                                        // report cannot be edited, both designer flags stay false,
                                        // and no viewer is built.
                                        if (xReportType == null || xRepState == null || xRepState.FirstNode.NodeType != System.Xml.XmlNodeType.CDATA)
                                        {
                                            waitEvent.Set();
                                            base.Dispatcher.BeginInvoke(() => { MessageWindow.ShowInformation(SilverlightBI.Library.TalteVo.Translate("rsCannotEditReport", "This report cannot be edited.")); });
                                        }
                                        else
                                        {
                                            // The CDATA text has SilverlightRSC replaced with
                                            // SilverlightBI before it is Base64-decoded and
                                            // deserialized into DesignerOptions.
                                            options = SilverlightBI.Library.TalteVo.CreateObjectFromBytes<DesignerOptions>(System.Convert.FromBase64String(((System.Xml.Linq.XCData)xRepState.FirstNode).Value.Replace("SilverlightRSC", "SilverlightBI")), true);
                                            // The type is compared in lower case, so "TSQL"
                                            // selects the SQL designer and "OLAP" the OLAP one;
                                            // any other value selects neither.
                                            isSqlDesigner = xReportType.Value.ToLower() == "tsql";
                                            isOlapDesigner = xReportType.Value.ToLower() == "olap";
                                        }
                                    }
                                    catch (System.Exception ex) { waitEvent.Set(); base.Dispatcher.BeginInvoke(() => { MessageWindow.ShowError(ex, "Get Report Defintion"); }); }
                                    finally { waitEvent.Set(); }
                                };
                                // The result arrives through the completed handler above, which
                                // must be attached before this call.
                                helper.GetReportDefinition(reportItem, null);
                            }
                            else
                            {
                                // Conversion reads the report's raw bytes as a resource, so the
                                // type is switched to Resource here and restored after the wait
                                // unless the OLAP designer is chosen.
                                reportItem.Type = SilverlightBI.Library.ReportTreeItemType.Resource;
                                helper.GetResourceContentsCompleted += (s1, e1) =>
                                {
                                    try
                                    {
                                        if (e1.Error != null) { waitEvent.Set(); base.Dispatcher.BeginInvoke(() => { MessageWindow.ShowWarning(e1.Error, "Get Resource Contents"); }); }
                                        var serverOlapDataMiningReport = (e1.Result as byte[]);
                                        // Empty content returns early; the finally block still
                                        // sets the event, and with isOlapDesigner false no viewer
                                        // is created.
                                        if (serverOlapDataMiningReport == null || serverOlapDataMiningReport.Length == 0) {
                                            return;
                                        }
                                        try
                                        {
                                            // A first byte of 0x1F matches the start of the GZip
                                            // magic (1F 8B), so only such content is inflated.
                                            if (serverOlapDataMiningReport[0] == 0x1F)
                                            {
                                                using (var ms = new System.IO.MemoryStream())
                                                using (var unzip =new SilverlightBI.Library.GZip.GZipInputStream(new System.IO.MemoryStream(serverOlapDataMiningReport)))
                                                {
                                                    // 0x8000 is a 32768-byte buffer; reading continues
                                                    // until Read returns zero or less, and each chunk is
                                                    // appended to the memory stream.
                                                    int nSize = 0x8000;
                                                    byte[] bData = new byte[nSize];
                                                    while (true)
                                                    {
                                                       nSize = unzip.Read(bData, 0, nSize);
                                                        if (nSize <= 0) break;
                                                        ms.Write(bData, 0, nSize);
                                                    }
                                                    serverOlapDataMiningReport = ms.ToArray();
                                                }
                                            }
                                        }
                                        catch { serverOlapDataMiningReport = e1.Result as byte[]; }
                                        // If inflation threw, the catch has restored the raw
                                        // result, so either the inflated or the original bytes are
                                        // decoded as UTF-8.
                                        var reportDefinitionStr = System.Text.Encoding.UTF8.GetString(serverOlapDataMiningReport, 0, serverOlapDataMiningReport.Length);
                                            isConversion = true;
                                            // GetDesignerOptions turns the resource text and the
                                            // given data source into designer options. It also
                                            // returns measure formats, column sizes and column
                                            // hierarchies, which are applied after the wait.
                                            options = OlapReportDesigner.GetDesignerOptions(reportDefinitionStr, dataSourcePath, dataSourceID, dataSourceDefinition, viewMode, out measuresFormats, out columnSizes, out columnHierarchies);
                                            isOlapDesigner = true;
                                    }
                                    catch (System.Exception ex) { waitEvent.Set(); base.Dispatcher.BeginInvoke(() => { MessageWindow.ShowError(ex, "Get Resource Contents"); }); }
                                    finally { waitEvent.Set(); }
                                };
                                helper.GetResourceContents(reportItem, null);
                            }
                        });
                        // Blocks the calling thread until a completion handler's finally block
                        // sets the event.
                        waitEvent.WaitOne();
                        // Restores the item's type unless the OLAP designer was chosen; a
                        // conversion replaces the item below.
                        if (!isOlapDesigner) { reportItem.Type = originalType; }
                        if (isSqlDesigner)
                        {
                            // A Load of a report whose stored type is TSQL gets a SQL designer
                            // seeded with the decoded options.
                            viewer = new SilverlightBI.SqlReportDesigner(App.TheApp.SSRSUri, SilverlightBI.Helpers.ReportsHelper.ServerVersions.GetValue(App.TheApp.SSRSEndpoint.TrimEndTo("/")).Substring(0, 2).ToInt32(9), reportItem, options);
                        }
                        else if (isOlapDesigner)
                        {
                            var v = new SilverlightBI.OlapReportDesigner(App.TheApp.SSRSUri, SilverlightBI.Helpers.ReportsHelper.ServerVersions.GetValue(App.TheApp.SSRSEndpoint.TrimEndTo("/")).Substring(0, 2).ToInt32(9), reportItem, options);
                            if (isConversion)
                            {
                                // For a conversion the OLAP designer gets the extra outputs. The
                                // item becomes a new Report entry with only the name and parent,
                                // so the finally block assigns this fresh item and not the
                                // resource-typed one.
                                OlapReportDesigner.SetConversionOptions(v, options, measuresFormats, columnSizes, columnHierarchies);
                                reportItem = new SilverlightBI.Library.ReportTreeItem()
                                {
                                    DisplayName = reportItem.DisplayName,
                                    Type = SilverlightBI.Library.ReportTreeItemType.Report,
                                    Parent = reportItem.Parent
                                };
                            }
                            viewer = v;
                        }
                        // If neither flag was set, viewer is still null and null is returned.
                        return viewer;
                    }
                }
                // The extension is lower-cased with null treated as empty, and ext3 keeps at most
                // three characters. For example "xlsx" becomes "xls" and "docx" becomes "doc", so
                // old and new Office formats pass the same check.
                var extension = (reportItem.Extension ?? string.Empty).ToLower();
                var ext3 = extension;
                if (ext3.Length > 3) { ext3 = ext3.Substring(0, 3); }
                // The branches are tried in order and the first match wins. An item with a "dmr"
                // extension opened for Design matches no branch and leaves viewer null.
                if (reportItem.Type == SilverlightBI.Library.ReportTreeItemType.AnalysisReport || ext3 == "asr")
                {
                    viewer = new SilverlightOlap.MainControl(App.TheApp.LanguageID);
                    // The analysis viewer is asked for the report definition only in View and
                    // Load; other modes set it false.
                    viewer.NeedsReportDefinition = viewMode.IsIn(SilverlightBI.Library.ViewerOpenMode.View, SilverlightBI.Library.ViewerOpenMode.Load);
                }
                else if (ext3.IsIn("xls", "doc", "ppt", "pub", "vsd", "xps", "csv")) { viewer = new OfficeViewer(); }
                else if (ext3.IsIn("tif")) { viewer = new SilverlightBI.Library.TiffViewer(); }
                else if (reportItem.Type == SilverlightBI.Library.ReportTreeItemType.Image || extension.IsIn("png", "gif", "bmp", "jpg", "jpeg")) { viewer = new SilverlightBI.Library.ObjectViewer(LoadImageReport, null); }
                else if ((reportItem.Type == SilverlightBI.Library.ReportTreeItemType.DataMiningReport || ext3 == "dmr") && viewMode == SilverlightBI.Library.ViewerOpenMode.View) { viewer = new SilverlightBI.Library.ObjectViewer(LoadDataMiningReport, null); }
                else if (reportItem.Type == SilverlightBI.Library.ReportTreeItemType.Dashboard || ext3 == "dbr")
                {
                    // Design and Load open the dashboard canvas designer; every other mode opens
                    // the dashboard viewer.
                    viewer = viewMode == SilverlightBI.Library.ViewerOpenMode.Design || viewMode == SilverlightBI.Library.ViewerOpenMode.Load ? ((SilverlightBI.Library.IViewer)new DashboardCanvasDesigner(false)) : (SilverlightBI.Library.IViewer)new DashboardViewer();
                    viewer.NeedsReportDefinition = viewMode.IsIn(SilverlightBI.Library.ViewerOpenMode.View, SilverlightBI.Library.ViewerOpenMode.Load);
                }
                else if (ext3.IsIn("mp3", "wma", "wmv")) { viewer = new SilverlightBI.Library.ObjectViewer(LoadMediaReport, null); }
            }
            finally
            {
                // Runs on every exit from the try, including the early returns, so each returned
                // viewer carries the requested mode and the current reportItem.
                if (viewer != null)
                {
                    viewer.OpenMode = viewMode;
                    viewer.ReportItem = reportItem;
                }
            }
            return viewer;
        }
        //
        //This method disposes resources used by the given viewer
        //
        private void DisposeViewer(SilverlightBI.Library.IViewer viewer)
        {
            if (viewer == null) return;
            // Each handler is removed through a new delegate to the same method, and .NET matches
            // delegates by target and method. The viewer then stops calling back into this page.
            viewer.OnBusy -= new SilverlightBI.Library.MessageEventHandler(viewer_OnBusy);
            viewer.OnIdle -= new SilverlightBI.Library.MessageEventHandler(viewer_OnIdle);
            viewer.OnError -= new SilverlightBI.Library.MessageEventHandler(viewer_OnError);
            viewer.OnMessage -= new SilverlightBI.Library.MessageEventHandler(viewer_OnMessage);
            viewer.OnSaveReport -= new System.EventHandler(viewer_OnSaveReport);
            viewer.OnSaveAsReport -= new System.EventHandler(viewer_OnSaveAsReport);
            viewer.OnOpenReport -= new System.EventHandler(viewer_OnOpenReport);
            viewer.OnSaveSnapshot -= new System.EventHandler(viewer_OnSaveSnapshot);
            viewer.OnLoadOptions -= new System.EventHandler(viewer_OnLoadOptions);
            viewer.OnSaveOptions -= new System.EventHandler(viewer_OnSaveOptions);
        }
        //
        // This method creates a tool pane based on a given operation.
        // The tool pane can contain a report explorer or a properties pane.
        //
        private Telerik.Windows.Controls.RadPane CreateToolPane(MainMenuOperations operation)
        {
            // A pane is built on every call, even when the properties branch returns the existing
            // pane or the operation matches nothing.
            var pane = new Telerik.Windows.Controls.RadPane();
            //RadPane header
            pane.HeaderTemplate = this.Resources["RadPaneHeaderTemplate"] as DataTemplate;
            pane.TitleTemplate = this.Resources["RadPaneHeaderTemplate"] as DataTemplate;
            // Tool panes are kept out of the document host.
            pane.CanDockInDocumentHost = false;
            if (operation == MainMenuOperations.OpenReportsExplorer || operation == MainMenuOperations.NewReportsExplorer)
            {
                // Open and New both build an explorer with the search, folder path, report info
                // and manage toolbar hidden; New also floats the pane.
                var repExplorer = new ReportsExplorer(this)
                {
                    VerticalAlignment = System.Windows.VerticalAlignment.Stretch,
                    HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch,
                    SelectionMode = Telerik.Windows.Controls.SelectionMode.Single,
                    SearchPanelVisibility = System.Windows.Visibility.Collapsed,
                    FolderPathVisibility = System.Windows.Visibility.Collapsed,
                    ReportInfoVisibility = System.Windows.Visibility.Collapsed,
                    ToolbarManageReportsVisibility = System.Windows.Visibility.Collapsed
                };
                // DisposeToolPane detaches these three handlers, so any handler added here must
                // also be removed there.
                repExplorer.ItemDoubleClicked += new System.EventHandler<TeltaTia.GenericEventArgs<SilverlightBI.Library.ReportTreeItem>>(this.reportsExplorer_ItemDoubleClicked);
                repExplorer.ContextMenuItemClicked += new System.EventHandler<TeltaTia.HandledEventArgs<ReportsExplorer.ContextMenuOperations>>(this.reportsExplorer_ContextMenuItemClicked);
                repExplorer.SelectionChanged += new System.EventHandler<TeltaTia.GenericEventArgs<System.Collections.Generic.IEnumerable<SilverlightBI.Library.ReportTreeItem>>>(this.reportsExplorer_SelectionChanged);
                pane.Content = repExplorer;
                pane.DataContext = new RadPaneHeaderItem()
                {
                    DisplayName = SilverlightBI.Library.TalteVo.Translate("rsNavigationTree", "Navigation Tree"),
                    Source = new System.Uri("/SilverlightBI;component/Images/treeview.png", System.UriKind.Relative)
                };
                //Add RadPane to RadSplitContainer
                var paneGroup = GetPaneGroup(LeftSplitContainer);
                // When no pane group is found the pane is not added, but it is still returned and
                // still loads reports.
                if (paneGroup != null) paneGroup.Items.Add(pane);
                if (operation == MainMenuOperations.NewReportsExplorer)
                {
                    pane.MakeFloatingDockable();
                }
                // Reports load after the pane has been placed and, for New, floated.
                repExplorer.LoadReports();
            }
            else if (operation == MainMenuOperations.OpenProperties)
            {
                // The existing properties pane is returned without being added again, and the pane
                // built above is dropped.
                if (this.PropertiesPane != null) return this.PropertiesPane;
                //The properties pane can only be opened once (property pane singleton).
                var repProperties = new Telerik.Windows.Controls.RadPropertyGrid
                {
                    HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch,
                    VerticalAlignment = System.Windows.VerticalAlignment.Stretch,
                    IsVirtualizing = true,
                    SearchInNestedProperties = true,
                    NestedPropertiesVisibility = System.Windows.Visibility.Visible
                };
                pane.Content = repProperties;
                pane.DataContext = new RadPaneHeaderItem()
                {
                    DisplayName = SilverlightBI.Library.TalteVo.Translate("rsProperties", "Properties"),
                    Source = new System.Uri("/SilverlightOlap;component/Images/properties.png", System.UriKind.Relative)
                };
                //Add RadPane to RadSplitContainer
                var paneGroup = GetPaneGroup(LeftSplitContainer);
                if (paneGroup != null) paneGroup.Items.Add(pane);
                pane.MakeFloatingDockable();
                // Stored so later calls reuse this pane until DisposeToolPane clears it.
                this.PropertiesPane = pane;
            }
            else { pane = null; }
            // An unknown operation returns null. Otherwise header and title are both bound to the
            // RadPaneHeaderItem held in DataContext, which the shared header template displays.
            if (pane != null) { pane.SetBinding(Telerik.Windows.Controls.HeaderedContentControl.HeaderProperty, pane.DataContext); pane.SetBinding(Telerik.Windows.Controls.RadPane.TitleProperty, pane.DataContext); }
            return pane;
        }
        //
        //This methods clears resources used by the given tool pane.
        //
        private void DisposeToolPane(Telerik.Windows.Controls.RadPane pane)
        {
            if (pane == null) return;
            if (pane.Content is ReportsExplorer)
            {
                var explorer = pane.Content as ReportsExplorer;
                if (explorer == null) return;
                // Removes the three handlers CreateToolPane attached, matched by target and
                // method.
                explorer.ItemDoubleClicked -= new System.EventHandler<TeltaTia.GenericEventArgs<SilverlightBI.Library.ReportTreeItem>>(this.reportsExplorer_ItemDoubleClicked);
                explorer.ContextMenuItemClicked -= new System.EventHandler<TeltaTia.HandledEventArgs<ReportsExplorer.ContextMenuOperations>>(this.reportsExplorer_ContextMenuItemClicked);
                explorer.SelectionChanged -= new System.EventHandler<TeltaTia.GenericEventArgs<System.Collections.Generic.IEnumerable<SilverlightBI.Library.ReportTreeItem>>>(this.reportsExplorer_SelectionChanged);
            }
            else if (pane.Content is Telerik.Windows.Controls.RadPropertyGrid)
            {
                // Clearing the field lets the next OpenProperties call build a new properties
                // pane.
                PropertiesPane = null;
            }
        }
    }
}
