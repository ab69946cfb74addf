/*
 * Handles the report-tree side of the home page. Context-menu commands, selection changes and
 * double-clicks from the reports explorer, browser and previewer become document panes,
 * property-grid contents or a new previewer selection. CreatePage builds and docks tool pages. For
 * every page type except the data-mining control, it selects and returns a pane that is already
 * open instead of creating another. DisposePage later detaches the handlers that CreatePage
 * attached. Pane lookups search DockingControl.Panes either by the ReportTreeItem in a pane's
 * DataContext or by content type, and the viewer helpers assume a layout of pane, then Grid, then
 * IViewer.
 */
using System;
using System.Linq;
using System.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Docking;
using Telerik.Windows.Controls.Data.PropertyGrid;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.IO.IsolatedStorage;
using SilverlightBI.Views;
using SilverlightBI.Controls;
using System.Threading.Tasks;
using System.Windows.Browser;
using SilverlightSSRS.ReportService;
using Task = System.Threading.Tasks.Task;
using CubeDesigner = SilverlightSSRS.CubeDesigner;
using SilverlightBI.Library;
using SilverlightBI.Helpers;
using TeltaTia;

namespace SilverlightBI
{
    public partial class HomePage : UserControl, IOpenSave
    {
        /// <summary>
        /// Dispatches a context-menu command from the reports explorer. Handled is set to true
        /// before the switch and reset only in the default branch. The explorer therefore sees
        /// every listed operation as consumed, even when an inner guard returns early without doing
        /// anything.
        /// </summary>
        private void reportsExplorer_ContextMenuItemClicked(object sender, HandledEventArgs<ReportsExplorer.ContextMenuOperations> e)
        {
            ReportsExplorer reportsExplorer = sender as ReportsExplorer;
            if (reportsExplorer == null)

                return;

            // Captured once here and reused later by the datasource dialog callback. The report
            // that gets converted is the one selected when the command ran, not whatever is
            // selected when the user picks a datasource.
            ReportTreeItem reportItem = reportsExplorer.SelectedItem;

            e.Handled = true;

            switch (e.Result)
            {
                case ReportsExplorer.ContextMenuOperations.OpenItemInNewTab:
                    {
                        // report can be opened
                        if (this.HasViewer(reportItem))
                        {
                            // An item without a viewer is ignored, but the event still counts as
                            // handled.
                            CreateDocumentPane(reportItem, ViewerOpenMode.OpenInViewMode);
                        }
                        break;
                    }
                case ReportsExplorer.ContextMenuOperations.ViewInReportsPreviewer:
                    {
                        // Only one previewer page is kept. If it is already docked, the command
                        // returns without changing the previewer's selected item.
                        RadPane pane = this.FindPane<ReportsPreviewer>();
                        if (pane != null)
                        {
                            return; // already open
                        }
                        else
                        {
                            // Reuses the main-menu entry so the previewer page gets the same
                            // header text and icon as when it is opened from the menu. The cast
                            // assumes every main menu item's Tag holds a MainMenuOperations value.
                            MenuItem menuItem = MainMenuItems.FirstOrDefault(x => (MainMenuOperations)x.Tag == MainMenuOperations.OpenReportsPreviewer);
                            if (menuItem != null)
                            {
                                // CreatePage starts a new previewer on the My Reports item. The
                                // pane is then looked up again and its selection replaced with the
                                // explorer's item.
                                CreatePage(menuItem);
                                pane = this.FindPane<ReportsPreviewer>();
                                ReportsPreviewer reportsPreviewer = pane != null ? pane.Content as ReportsPreviewer : null;
                                if (reportsPreviewer == null)
                                    return;
                                reportsPreviewer.SelectedItem = reportItem;
                            }
                        }
                        break;
                    }
                case ReportsExplorer.ContextMenuOperations.NewSSRSReport:
                    {
                        // A new item that is not added to the report tree here. It only carries a
                        // display name and the ReportSsrsNew type into CreateDocumentPane in
                        // OpenInNewMode.
                        ReportTreeItem newSSRSItem = new ReportTreeItem { DisplayName = "New SSRS Report using MS SQL Services", Type = ReportTreeItemType.ReportSsrsNew };

                        CreateDocumentPane(newSSRSItem, ViewerOpenMode.OpenInNewMode);

                        break;
                    }
                case ReportsExplorer.ContextMenuOperations.NewSSRSReportBuilder:
                    {
                        openReportBuilder(null);
                        break;
                    }
                case ReportsExplorer.ContextMenuOperations.NewOLAPReport:
                    {
                        ReportTreeItem olapreport = new ReportTreeItem { DisplayName = "New SSRS Report using MS Analysis Services", Type = ReportTreeItemType.ReportOlapNew };

                        CreateDocumentPane(olapreport, ViewerOpenMode.OpenInNewMode);

                        break;
                    }
                case ReportsExplorer.ContextMenuOperations.NewBICReport:
                    {
                        ReportTreeItem newBICReport = new ReportTreeItem { DisplayName = "New Ad-Hoc Report using MS Analysis Services", Type = ReportTreeItemType.ReportBicNew };

                        CreateDocumentPane(newBICReport, ViewerOpenMode.OpenInNewMode);

                        break;
                    }
                case ReportsExplorer.ContextMenuOperations.NewDashboard:
                    {
                        ReportTreeItem newDashboard = new ReportTreeItem { DisplayName = "New Dashboard", Type = ReportTreeItemType.Dashboard };

                        CreateDocumentPane(newDashboard, ViewerOpenMode.OpenInNewMode);

                        break;
                    }
                case ReportsExplorer.ContextMenuOperations.NewDataMining:
                    {
                        // If no main menu item carries NewDMReport, menuItem is null and
                        // CreatePage returns null without creating anything. Otherwise a new
                        // data-mining page is created on every call, because CreatePage does not
                        // reuse those pages.
                        MenuItem menuItem = MainMenuItems.FirstOrDefault(x => (MainMenuOperations)x.Tag == MainMenuOperations.NewDMReport);

                        CreatePage(menuItem);

                        break;
                    }
                case ReportsExplorer.ContextMenuOperations.EditReport:
                    {
                        // Reads SelectedItem again instead of using reportItem; during this call
                        // both come from the same explorer property.
                        ReportTreeItem reportTreeItem = reportsExplorer.SelectedItem;

                        CreateDocumentPane(reportTreeItem, ViewerOpenMode.Edit);

                        break;
                    }
                // Order matters here. setPropertyGridItems does nothing while PropertyGrid is
                // null, so the property tool pane is created first. All selected items are passed,
                // not just the first.
                case ReportsExplorer.ContextMenuOperations.Properties:
                    {
                        // show Property window
                        CreateToolPane(MainMenuOperations.OpenProperties);

                        // present props
                        setPropertyGridItems(reportsExplorer.SelectedItems);

                        break;
                    }
                case ReportsExplorer.ContextMenuOperations.ConvertToReportWithQueryBasedParameterValues:
                case ReportsExplorer.ContextMenuOperations.ConvertToReportWithDynamicParameterValues:
                case ReportsExplorer.ContextMenuOperations.ConvertToReportWithStaticParameterValues:
                    // Maps the three menu operations onto the matching ViewerOpenMode. For
                    // example, ConvertToReportWithDynamicParameterValues fails the first test and
                    // passes the second, giving the dynamic mode. Anything else reaching this
                    // branch gets the static mode.
                    ViewerOpenMode openMode = e.Result == ReportsExplorer.ContextMenuOperations.ConvertToReportWithQueryBasedParameterValues ? ViewerOpenMode.ConvertToReportWithQueryBasedParameterValues
                        : e.Result == ReportsExplorer.ContextMenuOperations.ConvertToReportWithDynamicParameterValues ? ViewerOpenMode.ConvertToReportWithDynamicParameterValues
                        : ViewerOpenMode.ConvertToReportWithStaticParameterValues;

                    // get list of all datasources
                    var sources = ReportsHelper.RootItem.FindAllChildren(x => x.Type == ReportTreeItemType.SimpleDataSource, true);
                    // build ItemSelector
                    ItemSelector selector = new ItemSelector();
                    // Each datasource is listed by DisplayName, and its Path is shown in the first
                    // detail row.
                    selector.SelectorMemberPath = "DisplayName";
                    selector.FirstRowLabel = TalteVo.Translate("rsPath", "Path") + ":";
                    selector.FirstRowMemberPath = "Path";
                    selector.SecondRowLabel = TalteVo.Translate("rsSource", "Source") + ":";
                    selector.SecondRowMemberPath = TalteVo.Translate("rsDescription", "Description") + ":";
                    selector.ItemsSource = sources;
                    // create window
                    RadWindowEx wnd = selector.CreateWindow(TalteVo.Translate("rsSelectDatasource", "Select Datasource"), null, 600, 400, RadWindowEx.SystemButtons.Close);
                    // If no window can be created, the command ends without showing anything but
                    // still counts as handled.
                    if (wnd == null)
                        return;
                    // The sender of ItemSelected is the chosen datasource item, not the selector.
                    // A sender that is not a ReportTreeItem leaves the window open. The
                    // datasource's Path and ID go to the new document pane, so ID must hold a
                    // string for the cast to succeed.
                    selector.ItemSelected += (s, args) =>
                    {
                        ReportTreeItem srcReportItem = s as ReportTreeItem;
                        if (srcReportItem == null)
                            return;

                        // create document pane
                        CreateDocumentPane(reportItem, openMode, null, srcReportItem.Path, (string)srcReportItem.ID);

                        // The window closes only after a datasource has been picked; the Close
                        // button wired below is the other way to dismiss it.
                        wnd.Close();
                    };
                    // define handlers
                    selector.btnClose.Click += (s, args) => { wnd.Close(); };
                    // show
                    wnd.ShowDialog();

                    break;
                default:
                    // Operations not listed above are reported back as not handled.
                    e.Handled = false;
                    break;
            }
        }

        /// <summary>
        /// Keeps the property grid and the reports previewer in step with the explorer's selection.
        /// The grid is updated whenever it exists. The previewer follows only when the first
        /// selected item is a report type and no selected document hosts a report designer. This
        /// way, clicking in the explorer does not pull focus away from an open designer.
        /// </summary>
        private void reportsExplorer_SelectionChanged(object sender, GenericEventArgs<IEnumerable<ReportTreeItem>> e)
        {
            RadPropertyGrid propertyGrid1 = PropertyGrid;
            if (propertyGrid1 != null)
                // set property-grid
                setPropertyGridItems(e.Result);

            RadPane reportsPreviewerPane = this.FindPane<ReportsPreviewer>();
            if (reportsPreviewerPane != null)
            {
                ReportsPreviewer reportsPreviewer = reportsPreviewerPane.Content as ReportsPreviewer;
                if (reportsPreviewer != null)
                {
                    // if item selected then preview
                    ReportTreeItem reportItem = e.Result.ElementAtOrDefault(0);
                    // Only Report, ReportBic, ReportSsrsNew and ReportOlap items are previewed.
                    // Other types, such as Dashboard, leave the previewer as it is.
                    if (reportItem != null && reportItem.Type.IsIn(ReportTreeItemType.Report, ReportTreeItemType.ReportBic, ReportTreeItemType.ReportSsrsNew, ReportTreeItemType.ReportOlap))
                    {
                        Action switchSelectedItem = null;

                        bool reportsPreviewerNeedsSync = true;

                        // active reports
                        RadPane[] activeReports = GetDocumentSelectedPanes();

                        // check if report is already active
                        bool canBySyncedWithReportDesigner = activeReports.FirstOrDefault(pane =>
                        {
                            var viewer = GetViewer(pane);
                            return (viewer != null) && (viewer is SqlReportDesigner || viewer is OlapReportDesigner || viewer is DashboardCanvasDesigner);
                        }) != null;

                        bool isReportsPreviewerActive = activeReports.FirstOrDefault(pane => pane.Content is ReportsPreviewer) != null;

                        // Syncs when the previewer is itself a selected document, or when no
                        // selected document hosts a SQL, OLAP or dashboard designer. Example: with
                        // the previewer not selected and a SqlReportDesigner selected, false ||
                        // !true gives false, so the designer keeps focus. With no designer
                        // selected, false || !false gives true.
                        reportsPreviewerNeedsSync = isReportsPreviewerActive || !canBySyncedWithReportDesigner;

                        if (reportsPreviewerNeedsSync == true)
                        {
                            // invoke and set selected item
                            Dispatcher.BeginInvoke(switchSelectedItem ?? (switchSelectedItem = () =>
                            {
                                // Runs later on the dispatcher, so e.Result is read again at that
                                // time rather than when the event fired.
                                reportsPreviewer.SelectedItem = e.Result.ElementAt(0);

                                if (isReportsPreviewerActive == false)
                                {
                                    // Brings the previewer to the front only when it was not
                                    // already a selected document.
                                    reportsPreviewerPane.IsSelected = true;
                                }
                            }));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles a double-click in the previewer, which reports only a path string. The item is
        /// found in App.TheApp.ReportTreeRootItem by matching Path while ignoring case. After that
        /// it is treated like an explorer double-click: folders and load-on-demand items are
        /// ignored, an open pane is brought forward, and otherwise a viewer pane is opened.
        /// </summary>
        private void reportsPreviewer_ItemDoubleClicked(object sender, GenericEventArgs<string> e)
        {
            ReportTreeItem reportItem = App.TheApp.ReportTreeRootItem.FindChild(x => string.Equals(x.Path, e.Result, StringComparison.OrdinalIgnoreCase), true);

            if (reportItem == null || reportItem.IsFolder)
                return;

            // check item doesn't load on demand
            if (reportItem.IsLoadOnDemandEnabled)
                return;

            // check if report is already opened
            RadPane pane = FindPane(reportItem);
            // Selecting the pane that is already open avoids a second document for the same
            // report. FindPane does not return panes that have lost their parent, so those lead to
            // a new pane.
            if (pane != null)
            {
                pane.IsSelected = true; // set it to activate
                return;
            }

            if (HasViewer(reportItem))
            {
                CreateDocumentPane(reportItem, ViewerOpenMode.OpenInViewMode);
            }
        }

        /// <summary>
        /// Same flow as the previewer double-click, except the item arrives directly from the
        /// explorer instead of through a path lookup.
        /// </summary>
        private void reportsExplorer_ItemDoubleClicked(object sender, GenericEventArgs<ReportTreeItem> e)
        {
            ReportTreeItem reportItem = e.Result;

            if (reportItem == null || reportItem.IsFolder)
                return;

            // check item doesn't load on demand
            if (reportItem.IsLoadOnDemandEnabled)
                return;

            // check if report is already opened
            RadPane pane = FindPane(reportItem);
            if (pane != null)
            {
                pane.IsSelected = true; // set it to activate
                return;
            }

            if (HasViewer(reportItem))
            {
                CreateDocumentPane(reportItem, ViewerOpenMode.OpenInViewMode);
            }
        }

        /// <summary>
        /// Shows one item directly, or several items as the intersection of their common
        /// properties. An empty collection leaves whatever the grid already showed. The work is
        /// queued through a task onto the dispatcher, so it runs after the current handler returns,
        /// and items is enumerated at that later time.
        /// </summary>
        private void setPropertyGridItems(IEnumerable<ReportTreeItem> items)
        {
            var propertyGrid = PropertyGrid;
            if (propertyGrid == null)
                return;
            // run in background
            Task.Factory.StartNew(() =>
                {
                    Dispatcher.BeginInvoke(() =>
                    {
                        // Read again because the property pane may have been closed between
                        // queuing and running.
                        propertyGrid = PropertyGrid;
                        if (propertyGrid == null)
                            return;
                        // check if single selection
                        if (items.Count() == 1)
                        {
                            // A single item is shown with no property-set mode. Several items use
                            // Intersection, so only properties shared by all of them appear.
                            propertyGrid.PropertySetMode = PropertySetOperation.None;
                            propertyGrid.Item = items.ElementAt(0);
                        }
                        // else apply multiple items
                        else if (items.Count() > 1)
                        {
                            propertyGrid.PropertySetMode = PropertySetOperation.Intersection;
                            propertyGrid.Item = items;
                        }
                    });
                });
        }

        /// <summary>
        /// Builds and docks a tool page for a main-menu command chosen by the item's Tag. For the
        /// browser, administration, cube designer and previewer, a pane that is already open is
        /// selected and returned instead of creating a second one. The data-mining commands always
        /// create a new control. Returns null for a null item, a tag that is not a
        /// MainMenuOperations value, or an operation with no page here.
        /// </summary>
        private RadPane CreatePage(MenuItem menuItem)
        {
            // check menu item is correct type
            if (menuItem == null)
                return null;
            if (!(menuItem.Tag is MainMenuOperations))
                return null;
            MainMenuOperations mainMenuOperation = (MainMenuOperations)menuItem.Tag;

            FrameworkElement element = null;
            // set content for pane
            if (mainMenuOperation == MainMenuOperations.OpenReportsBrowser)
            {
                RadPane reportsBrowserPane = FindPane<ReportsBrowser>();
                if (reportsBrowserPane != null)
                {
                    reportsBrowserPane.IsSelected = true;
                    return reportsBrowserPane; // already open
                }
                else
                {
                    ReportsBrowser reportsBrowser = new ReportsBrowser(null);
                    // Both subscriptions are matched by removals in DisposePage.
                    reportsBrowser.ItemDoubleClicked += new GenericEventHandler<ReportTreeItem>(reportsBrowser_ItemDoubleClick);
                    reportsBrowser.SelectionChanged += new GenericEventHandler<IEnumerable<ReportTreeItem>>(reportsBrowser_SelectionChanged);
                    element = reportsBrowser;
                }
            }
            else if (mainMenuOperation == MainMenuOperations.OpenAdministration)
            {
                RadPane administrationPane = FindPane<Administration>();
                if (administrationPane != null)
                {
                    administrationPane.IsSelected = true;
                    return administrationPane; // already open
                }
                else
                {
                    Administration administration = new Administration();
                    element = administration;
                }
            }
            else if (mainMenuOperation == MainMenuOperations.OpenDMCompanion || mainMenuOperation == MainMenuOperations.NewDMReport)
            {
                // pick the first configured XMLA server
                SilverlightDM.AppOptions appOptions = new SilverlightDM.AppOptions
                {
                    XmlaServer = !string.IsNullOrEmpty(App.TheApp.DMEndpoint) ? App.TheApp.DMEndpoint
                        : !string.IsNullOrEmpty(App.TheApp.CDEndpoint) ? App.TheApp.CDEndpoint
                        : !string.IsNullOrEmpty(App.TheApp.ServicesEndpoint) ? App.TheApp.ServicesEndpoint + "xmla.aspx"
                        : ""
                };
                // The XMLA endpoint set above is DMEndpoint, else CDEndpoint, else
                // ServicesEndpoint with xmla.aspx appended, else an empty string. With only
                // ServicesEndpoint set, the result is that value followed by xmla.aspx. The cookie
                // container and HTTP stack setting here are assigned on the MainControl type
                // itself, before the instance is constructed.
                SilverlightDM.MainControl.CookieContainer = App.TheApp.SharedCookieContainer;
                SilverlightDM.MainControl.UseBrowserHttpStack = App.TheApp.UseBrowserHttpStack;
                SilverlightDM.MainControl mainControl = new SilverlightDM.MainControl(false, appOptions, App.TheApp.AppConfig);
                mainControl.OnError += new MessageEventHandler(dm_OnError);
                mainControl.OnMessage += new MessageEventHandler(dm_OnMessage);
                // Saving from the data-mining page goes through the shared save-as handler;
                // DisposePage detaches this handler again.
                mainControl.OnSaveReport += viewer_OnSaveAsReport;
                mainControl.ShowSaveIcon = true;
                mainControl.CompressReportBeforeSaving = App.TheApp.CompressReportBeforeSaving;

                element = mainControl;
            }
            else if (mainMenuOperation == MainMenuOperations.OpenCubeDesigner)
            {
                RadPane cubeDesignerPane = FindPane<CubeDesigner>();
                if (cubeDesignerPane != null)
                {
                    cubeDesignerPane.IsSelected = true;
                    return cubeDesignerPane; // already open
                }
                else
                {
                    CubeDesigner cubeDesigner = new CubeDesigner();
                    cubeDesigner.UseBrowserHttpStack = App.TheApp.UseBrowserHttpStack;
                    // The as-cast gives null when the shared container is not a
                    // System.Net.CookieContainer.
                    cubeDesigner.SharedCookieContainer = App.TheApp.SharedCookieContainer as System.Net.CookieContainer;

                    if (Application.Current.IsRunningOutOfBrowser)
                    {
                        // maximise window when running out of browser
                        Application.Current.MainWindow.WindowState = System.Windows.WindowState.Maximized;
                    }

                    // use only the configured server
                    cubeDesigner.ReportServers.Clear();
                    // The server list is cleared and refilled with CDEndpoint alone. Without a
                    // CDEndpoint, the designer starts with no server and an untouched display
                    // name.
                    if (!string.IsNullOrEmpty(App.TheApp.CDEndpoint))
                    {
                        cubeDesigner.ReportServers.Add(App.TheApp.CDEndpoint, true);
                        cubeDesigner.tbDisplayName.Text = App.TheApp.CDEndpoint;
                    }
                    element = cubeDesigner;
                }
            }
            else if (mainMenuOperation == MainMenuOperations.OpenReportsPreviewer)
            {
                RadPane reportsPreviewerPane = FindPane<ReportsPreviewer>();
                if (reportsPreviewerPane != null)
                {
                    reportsPreviewerPane.IsSelected = true;
                    return reportsPreviewerPane; // already open
                }
                else
                {
                    ReportsPreviewer reportsPreviewer = new ReportsPreviewer();
                    reportsPreviewer.ItemDoubleClicked += new GenericEventHandler<string>(reportsPreviewer_ItemDoubleClicked);
                    // A new previewer starts at the My Reports item. Callers may replace that
                    // selection right after CreatePage returns, as the context-menu handler does.
                    reportsPreviewer.SelectedItem = ReportsHelper.GetMyReportsItem();
                    element = reportsPreviewer;
                }
            }

            // check if has found specific element
            if (element == null)
                return null;

            // create page
            RadDocumentPane page = new RadDocumentPane();

            page.Content = element;

            // The header model takes the menu text and the URI of the menu icon. The icon must
            // therefore be an Image whose Source is a BitmapImage.
            page.DataContext = new RadPaneHeaderItem() { DisplayName = menuItem.Text, Source = ((menuItem.Icon as Image).Source as BitmapImage).UriSource };

            page.HeaderTemplate = Resources["RadPaneHeaderTemplate"] as DataTemplate;
            // Header and title share one template, and both bind to the same RadPaneHeaderItem set
            // as DataContext.
            page.SetBinding(Telerik.Windows.Controls.HeaderedContentControl.HeaderProperty, page.DataContext);

            page.TitleTemplate = Resources["RadPaneHeaderTemplate"] as DataTemplate;
            page.SetBinding(RadPane.TitleProperty, page.DataContext);

            // add the pane to the document pane group
            RadPaneGroup paneGroup = GetDocumentPaneGroup();
            // New pages are added to the document pane group at the left dock position.
            paneGroup.AddItem(page, DockPosition.Left);

            return page;
        }

        #region DataMining Events

        /// <summary>
        /// Data-mining notifications use the separate information and error windows of
        /// MessageWindow. RaiseErrorEvent and RaiseMessageEvent below instead route both kinds to
        /// the same notify box.
        /// </summary>
        private void dm_OnMessage(object sender, string message)
        {
            MessageWindow.ShowInformation(message);
        }

        private void dm_OnError(object sender, string message)
        {
            MessageWindow.ShowError(message);
        }

        /// <summary>
        /// Errors and plain messages are shown the same way through TalteVo.NotifyBox.
        /// </summary>
        public void RaiseErrorEvent(string message)
        {
            Library.TalteVo.NotifyBox(message);
        }

        public void RaiseMessageEvent(string message)
        {
            Library.TalteVo.NotifyBox(message);
        }
        #endregion

        /// <summary>
        /// Releases what CreatePage attached to a page's content. Unsubscribing with a newly
        /// created delegate works because removal matches on target and method. Administration has
        /// nothing to detach. Content that implements IDisposable is disposed last, after its
        /// handlers are gone.
        /// </summary>
        private void DisposePage(RadPane pane)
        {
            if (pane == null)
                return;

            // get content
            FrameworkElement content = pane.Content as FrameworkElement;
            if (content == null)
                return;

            // check if report browser, if so unsubscribed events
            if (content is ReportsBrowser)
            {
                var reportsBrowser = content as ReportsBrowser;
                {
                    reportsBrowser.ItemDoubleClicked -= new GenericEventHandler<ReportTreeItem>(reportsBrowser_ItemDoubleClick);
                    reportsBrowser.SelectionChanged -= new GenericEventHandler<IEnumerable<ReportTreeItem>>(reportsBrowser_SelectionChanged);
                }
            }
            else if (content is Administration)
            {
            }
            else if (content is ReportsPreviewer)
            {
                // unsubscribe
                ReportsPreviewer reportsPreviewer = content as ReportsPreviewer;
                reportsPreviewer.ItemDoubleClicked -= new GenericEventHandler<string>(reportsPreviewer_ItemDoubleClicked);
            }
            else if (content is SilverlightDM.MainControl)
            {
                // unsubscribe
                SilverlightDM.MainControl dm = content as SilverlightDM.MainControl;
                dm.OnSaveReport -= viewer_OnSaveAsReport;
            }
            // dispose pane
            if (content is IDisposable)
                (content as IDisposable).Dispose();
        }

        /// <summary>
        /// Returns the content of the first pane whose content is of type T, or null when no such
        /// pane exists.
        /// </summary>
        private FrameworkElement FindPage<T>()
        {
            RadPane pane = FindPane<T>();
            if (pane != null)
                return pane.Content as FrameworkElement;
            return null;
        }

        /// <summary>
        /// Unlike the explorer handler, a browser double-click does not skip folders or reuse a
        /// pane that is already open. Every item that is not load-on-demand goes straight to
        /// CreateDocumentPane in view mode.
        /// </summary>
        private void reportsBrowser_ItemDoubleClick(object sender, GenericEventArgs<ReportTreeItem> e)
        {
            ReportTreeItem reportItem = e.Result;

            if (reportItem == null)
                return;

            // check item doesn't load on demand
            if (reportItem.IsLoadOnDemandEnabled)
                return;

            CreateDocumentPane(reportItem, ViewerOpenMode.OpenInViewMode);
        }

        /// <summary>
        /// A null or empty selection leaves the property grid as it was instead of clearing it.
        /// </summary>
        private void reportsBrowser_SelectionChanged(object sender, GenericEventArgs<IEnumerable<ReportTreeItem>> e)
        {
            // do nothing if selection is empty
            if (e.Result == null || e.Result.Count() == 0)
                return;

            RadPropertyGrid propertyGrid1 = PropertyGrid;
            if (propertyGrid1 == null)
                return;

            // set property-grid
            setPropertyGridItems(e.Result);
        }

        #region Methods

        /// <summary>
        /// Viewer documents are laid out as a pane whose content is a Grid holding the viewer.
        /// Returns the first Grid child that implements IViewer, or null when the pane's content is
        /// not a non-empty Grid.
        /// </summary>
        private IViewer GetViewer(RadPane pane)
        {
            if (pane == null)
                return null;
            Grid grid = pane.Content as Grid;
            if (grid == null || grid.Children.Count == 0)
                return null;
            IViewer report = grid.Children.FirstOrDefault(x => x is IViewer) as IViewer;
            return report;
        }

        /// <summary>
        /// A plain cast; returns null when the viewer is not a UIElement.
        /// </summary>
        private UIElement GetViewerUIElement(IViewer iViewer)
        {
            if (iViewer == null)
                return null;
            UIElement uiElement = iViewer as UIElement;
            return uiElement;
        }

        /// <summary>
        /// Gives the same result as FindPane for the item.
        /// </summary>
        private RadPane GetPane(ReportTreeItem reportItem)
        {
            return FindPane(reportItem);
        }

        /// <summary>
        /// Finds the open pane showing reportItem, among panes whose DataContext is a
        /// ReportTreeItem. Items without a HistoryID are matched by ID. Items with a HistoryID are
        /// matched by DisplayName through EqualsX, ignoring case. reportItem must not be null.
        /// </summary>
        private RadPane FindPane(ReportTreeItem reportItem)
        {
            RadPane pane = null;

            if (reportItem.HistoryID.IsNullOrEmpty())
            {
                pane = DockingControl.Panes.FirstOrDefault(x => x != null && x.DataContext is ReportTreeItem ? (x.DataContext as ReportTreeItem).ID == reportItem.ID : false);
            }
            else
            {
                pane = DockingControl.Panes.FirstOrDefault(x => x != null && x.DataContext is ReportTreeItem ? (x.DataContext as ReportTreeItem).DisplayName.EqualsX(reportItem.DisplayName, StringComparison.OrdinalIgnoreCase) : false);
            }

            // A pane whose Parent is null is treated as closed and is not returned, so callers
            // open a new pane rather than selecting a detached one.
            if (pane != null && pane.Parent == null)
                pane = null; // do not detect panes that no longer exist

            return pane;
        }

        private RadPane GetPane(IViewer iViewer)
        {
            return FindPane(iViewer);
        }

        /// <summary>
        /// Reverse of GetViewer: goes from the viewer up to its parent Grid, then returns that
        /// Grid's Parent if it is a RadPane.
        /// </summary>
        private RadPane FindPane(IViewer iViewer)
        {
            Grid grid = GetViewerParentGrid(iViewer);
            if (grid == null)
                return null;
            RadPane pane = grid.Parent as RadPane;
            return pane;
        }

        /// <summary>
        /// Returns the first pane whose content is of type T. Panes with null content never match.
        /// Unlike the ReportTreeItem lookup, this does not check whether the pane still has a
        /// parent.
        /// </summary>
        private RadPane FindPane<T>()
        {
            RadPane pane = DockingControl.Panes.FirstOrDefault(x => x.Content != null && x.Content is T);
            return pane;
        }

        /// <summary>
        /// Tears down a pane in a fixed order. The viewer is disposed first, while it can still be
        /// reached through the pane's Grid. The pane is then detached from its parent, and finally
        /// the pane itself is disposed. Any exception ends the sequence at that step and is not
        /// passed to the caller.
        /// </summary>
        private void RemovePane(RadPane pane)
        {
            try
            {
                if (pane == null)
                    return;

                // dispose viewer
                IViewer iViewer = GetViewer(pane);
                DisposeViewer(iViewer);

                // remove pane
                if (pane.Parent != null)
                {
                    pane.RemoveFromParent();
                }

                // dispose pane
                DisposePane(pane);
            }
            catch { }
        }

        /// <summary>
        /// Returns the Grid that GetVisualParent finds from the viewer, or null if the viewer is
        /// not a UIElement.
        /// </summary>
        private Grid GetViewerParentGrid(IViewer iViewer)
        {
            UIElement uiElement = iViewer as UIElement;
            if (uiElement == null)
                return null;
            Grid grid = uiElement.GetVisualParent<Grid>();
            return grid;
        }

        /// <summary>
        /// Looks for a ProgressIndicator inside the viewer's parent Grid and creates one on that
        /// Grid when none exists. Callers get a non-null indicator whenever the viewer sits in a
        /// Grid.
        /// </summary>
        private ProgressIndicator GetViewerProgressIndicator(IViewer iViewer)
        {
            if (iViewer == null)
                return null;
            // get IViewer as UIElement
            UIElement uiElement = iViewer as UIElement;
            if (uiElement == null)
                return null;
            // get grid parent
            Grid grid = uiElement.GetVisualParent<Grid>();
            if (grid == null)
                return null;
            // try find progress indicator
            ProgressIndicator bi = grid.GetFirstVisualChild<ProgressIndicator>(true);
            // create new one on not found
            if (bi == null)
                bi = new ProgressIndicator(grid);
            return bi;
        }

        /// <summary>
        /// Shows the indicator for a pane whose content is a Grid, creating one there if needed;
        /// panes with other content are ignored.
        /// </summary>
        private void ShowProgressIndicator(RadPane pane)
        {
            if (pane == null)
                return;
            Grid grid = pane.Content as Grid;
            if (grid == null)
                return;
            ProgressIndicator bi = grid.GetFirstVisualChild<ProgressIndicator>(true);
            if (bi == null)
                bi = new ProgressIndicator(grid);
            bi.Show();
        }

        /// <summary>
        /// Uses the viewer's logical Parent rather than its visual parent. Unlike the pane
        /// overload, it only shows an existing indicator and never creates one.
        /// </summary>
        private void ShowProgressIndicator(IViewer viewer)
        {
            FrameworkElement element = viewer as FrameworkElement;
            if (element == null)
                return;
            Grid grid = element.Parent as Grid;
            if (grid == null)
                return;
            ProgressIndicator bi = grid.GetFirstVisualChild<ProgressIndicator>(true);
            if (bi == null)
                return;
            bi.Show();
        }

        #endregion
    }
}
