/*
 * Builds the HomePage document area: it opens panes that host report viewers, picks how each
 * viewer is loaded, and decides whether an item can be shown at all. AddPanels lays out either the
 * standard docked view or, in expert view, one full-page viewer for the item named in the query
 * string. Both that path and CreateDocumentPane get a viewer from CreateViewer, hook the same
 * HomePage handlers, put it in a Grid, fetch the report definition through ReportsHelper when the
 * viewer needs it, and then call LoadReport, which branches on the viewer's type. The menu
 * overload of CreateDocumentPane builds a blank ReportTreeItem for each "new" command and hands it
 * to the item overload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SilverlightBI.Library;
using System.IO;
using System.Text;
using System.ServiceModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using SilverlightBI.Helpers;
using SilverlightOlap;
using TalteVo = SilverlightBI.Library.TalteVo;
using TeltaTia;
using SilverlightDM;
using SilverlightSSRS;
using System.Threading.Tasks;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Docking;
using SilverlightSSRS.ReportService;
using Task = System.Threading.Tasks.Task;
using Telerik.Windows.Controls.Data.PropertyGrid;


namespace SilverlightBI
{
    public partial class HomePage : UserControl, IOpenSave
    {
        /// <summary>
        /// Sets up the first layout from the view mode and storage kind; in expert view it replaces
        /// the docking control with a single Grid holding one viewer.
        /// </summary>
        private void AddPanels()
        {
            if (this.IsStandardViewMode)
            {
                // Standard view always gets the reports explorer tool pane first, whatever the
                // storage kind.
                CreateToolPane(MainMenuOperations.OpenReportsExplorer);

                if (App.TheApp.IsReportServerStorage)
                {
                    // document pane #1
                    var mnuPreview = this.MainMenuItems.FirstOrDefault((x) => (MainMenuOperations)x.Tag == MainMenuOperations.OpenReportsPreviewer);

                    // FirstOrDefault gives null when no menu item is tagged OpenReportsPreviewer,
                    // and then no previewer page is opened.
                    if (mnuPreview != null)
                    {
                        this.CreatePage(mnuPreview);
                    }
                }
                else if (App.TheApp.IsSQLServerStorage)
                {
                    // With SQL Server storage the standard view ends here with only the explorer
                    // pane.
                    return;
                }
            }
            else // IsExpertView
            {
                // The docking control is taken out of its parent Grid so the single-item view can
                // use the page; the checks skip this when the control is missing or not hosted in
                // a Grid.
                if (this.DockingControl != null && this.DockingControl.Parent != null && this.DockingControl.Parent is Grid)
                {
                    (this.DockingControl.Parent as Grid).Children.Remove(this.DockingControl);
                }

                ReportTreeItem reportItem = null;
                
                if (App.TheApp.IsReportServerStorage)
                {
                    // Report server storage finds items by path; DashboardID is read only when
                    // ReportID is null or whitespace.
                    var reportId = App.GetQueryStringValue("ReportID");

                    if (reportId.IsNullOrWhiteSpace())
                    {
                        reportId = App.GetQueryStringValue("DashboardID");
                    }

                    // The path comparison ignores case, so "/Sales/Q1" and "/sales/q1" find the
                    // same item.
                    reportItem = ReportsHelper.RootItem.FindChild((x) => x.Path.EqualsX(reportId, StringComparison.OrdinalIgnoreCase), true);
                }
                else if (App.TheApp.IsSQLServerStorage)
                {
                    var reportId = App.GetQueryStringValue("ReportID");

                    if (reportId.IsNullOrWhiteSpace())
                    {
                        reportId = App.GetQueryStringValue("DashboardID");
                    }

                    // SQL Server storage finds items by numeric ID: ReportID=42 looks for the
                    // child whose ID is 42, while a value such as "abc" fails TryParse and leaves
                    // reportItem null.
                    int shortReportID = 0;
                    if (int.TryParse(reportId, out shortReportID))
                    {
                        reportItem = ReportsHelper.RootItem.FindChild((x) => x.ID == shortReportID, true);
                    }
                }

                // The same warning covers a missing query value, an unparsable ID and an item that
                // is not found.
                if (reportItem == null)
                {
                    MessageWindow.ShowWarning("Requested item cannot be found. Either it does not exist or it cannot be accessed.");
                }
                else // load requested report/dashboard
                {
                    var viewer = CreateViewer(reportItem, ViewerOpenMode.Default);

                    // A null viewer means CreateViewer has no viewer for the item's type, so
                    // nothing is added to the page.
                    if (viewer == null)
                    {
                        MessageWindow.ShowWarning("Unrecognized type. Requested item cannot be viewed because there is no assigned viewer for its type.");
                        return;
                    }
                    else
                    {
                        // Messages are turned off in the viewer and its busy, error, message,
                        // save, open and options events go to HomePage handlers, the same set that
                        // CreateDocumentPane wires.
                        viewer.ShowMessages = false;
                        viewer.OnBusy += viewer_OnBusy;
                        viewer.OnIdle += viewer_OnIdle;
                        viewer.OnError += viewer_OnError;
                        viewer.OnMessage += viewer_OnMessage;
                        viewer.OnSaveReport += viewer_OnSaveReport;
                        viewer.OnSaveAsReport += viewer_OnSaveAsReport;
                        viewer.OnOpenReport += viewer_OnOpenReport;
                        viewer.OnSaveSnapshot += viewer_OnSaveSnapshot;
                        viewer.OnLoadOptions += viewer_OnLoadOptions;
                        viewer.OnSaveOptions += viewer_OnSaveOptions;

                        // The white Grid's top margin of -5 moves it up 5 pixels, and it is placed
                        // in row 1 of LayoutRoot.
                        Grid grd = new Grid()
                        {
                            Name = "grdSingleItemView",
                            Background = new SolidColorBrush(Colors.White),
                            Margin = new Thickness(0, -5, 0, 0)
                        };

                        Grid.SetRow(grd, 1);
                        LayoutRoot.Children.Add(grd);

                        // The viewer is added as a FrameworkElement, so the cast must succeed for
                        // it to appear.
                        grd.Children.Add(viewer as FrameworkElement);

                        byte[] reportDefinition = null;

                        // The definition is fetched asynchronously and LoadReport runs in the
                        // completion callback; on error the progress indicator is hidden, the
                        // error is shown and nothing is loaded.
                        if (viewer.NeedsReportDefinition)
                        {
                            var helper = ReportsHelper.CreateInstance();

                            helper.GetReportDefinitionCompleted += (s1, e1) =>
                            {
                                if (e1.Error != null)
                                {
                                    HideProgressIndicator(viewer);
                                    MessageWindow.ShowError(e1.Error, "Load");
                                    return;
                                }

                                reportDefinition = e1.Result as byte[];
                                this.LoadReport(viewer, reportItem, reportDefinition);
                            };

                            helper.GetReportDefinition(reportItem);
                        }
                        else
                        {
                            // Viewers that need no definition are loaded with a null definition.
                            this.LoadReport(viewer, reportItem, reportDefinition);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates new document pane for the report item and loads the item into its viewer.
        /// </summary>
        private RadPane CreateDocumentPane(ReportTreeItem reportItem, ViewerOpenMode viewMode, byte[] reportDefinition = null, 
            string dataSourcePath = null, string dataSourceID = null, DataSourceDefinition dataSourceDefinition = null)
        {
            // Null items and items with IsLoadOnDemandEnabled set get no pane, and the caller
            // receives null.
            if (reportItem == null) return null;
            if (reportItem.IsLoadOnDemandEnabled) return null;

            // get the address from the server and navigate to it
            if ((reportItem.Extension ?? string.Empty).ToLower() == "web")
            {
                // For a "web" item the definition bytes hold an address; the method returns null
                // at once and the browser navigation happens later in the callback.
                ProgressWindow.Show();
                var helper1 = ReportsHelper.CreateInstance();
                helper1.GetReportDefinitionCompleted += (s1, e1) =>
                {
                    try
                    {
                        ProgressWindow.Hide();

                        if (e1.Error != null)
                        {
                            MessageWindow.ShowError(e1.Error, "Get Resource Content");
                        }
                        else // navigate
                        {
                            var url = Encoding.UTF8.GetString(e1.Result as byte[], 0, (e1.Result as byte[]).Length);
                            if (!url.StartsWith("http")) url = "http://" + url;

                            var navButton = new NavigationButton(url);
                            navButton.Navigate();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors thrown in the callback, for example when the result is not a byte
                        // array, are shown to the user instead of being rethrown.
                        MessageWindow.ShowError(ex);
                    }
                };

                helper1.GetReportDefinition(reportItem);
                return null;
            }

            // The pane is bound, added to the top of the document group and shows a progress
            // indicator before any viewer exists, so the user sees it at once.
            RadDocumentPane pane = new RadDocumentPane();
            BindReportTreeItemToPane(pane, reportItem);

            var grd = new Grid();
            pane.Content = grd;

            var docPaneGroup = GetDocumentPaneGroup();
            docPaneGroup.AddItem(pane, DockPosition.Top);
            ShowProgressIndicator(pane);

            // StartNew followed by BeginInvoke puts viewer creation back on the UI thread at a
            // later point, so the pane is returned while its Grid is still empty.
            Task.Factory.StartNew(() =>
            {
                this.Dispatcher.BeginInvoke(() =>
                {
                    var viewer = CreateViewer(reportItem, viewMode, dataSourcePath, dataSourceID, dataSourceDefinition);

                    if (viewer == null)
                    {
                        // Without a viewer the pane is removed, so the pane this method already
                        // returned is no longer in the group.
                        RemovePane(pane);
                        return;
                    }

                    // CreateViewer may give the viewer a different ReportItem; rebinding keeps the
                    // pane's DataContext on the item the viewer shows.
                    if (viewer.ReportItem != pane.DataContext)
                    {
                        BindReportTreeItemToPane(pane, viewer.ReportItem);
                    }

                    viewer.ShowMessages = false;
                    viewer.OnBusy += viewer_OnBusy;
                    viewer.OnIdle += viewer_OnIdle;
                    viewer.OnError += viewer_OnError;
                    viewer.OnMessage += viewer_OnMessage;
                    viewer.OnSaveReport += viewer_OnSaveReport;
                    viewer.OnSaveAsReport += viewer_OnSaveAsReport;
                    viewer.OnOpenReport += viewer_OnOpenReport;
                    viewer.OnSaveSnapshot += viewer_OnSaveSnapshot;
                    viewer.OnLoadOptions += viewer_OnLoadOptions;
                    viewer.OnSaveOptions += viewer_OnSaveOptions;

                    grd.Children.Add(viewer as UIElement);

                    // A definition passed in by the caller skips the fetch; one is fetched only
                    // when the viewer needs it and none was given.
                    if (viewer.NeedsReportDefinition && reportDefinition == null)
                    {
                        var helper = ReportsHelper.CreateInstance();

                        helper.GetReportDefinitionCompleted += (s1, e1) =>
                        {
                            if (e1.Error != null)
                            {
                                HideProgressIndicator(viewer);
                                MessageWindow.ShowError(e1.Error, "Load");
                                return;
                            }

                            reportDefinition = e1.Result as byte[];
                            // LoadReport receives the original reportItem, not viewer.ReportItem,
                            // even when the pane was rebound above.
                            this.LoadReport(viewer, reportItem, reportDefinition);
                        };

                        helper.GetReportDefinition(reportItem);
                    }
                    else
                    {
                        this.LoadReport(viewer, reportItem, reportDefinition);
                    }
                });
            });

            return pane;
        }

        /// <summary>
        /// Branches on the viewer's concrete type and the first match wins; the OLAP, designer,
        /// dashboard and data mining branches hide the progress indicator before loading, while the
        /// Office, SSRS and fallback branches do not hide it here.
        /// </summary>
        private void LoadReport(IViewer viewer, ReportTreeItem reportItem, byte[] reportDefinition)
        { 
            if (viewer is SilverlightOlap.MainControl) // OLAP
            {
                this.HideProgressIndicator(viewer);
                this.LoadOlapReport(viewer as SilverlightOlap.MainControl, reportItem, reportDefinition);
            }
            else if (viewer is SqlReportDesigner)
            {
                this.HideProgressIndicator(viewer);
                this.LoadSqlReportDesigner(viewer as SqlReportDesigner, reportItem, reportDefinition);
            }
            else if (viewer is OlapReportDesigner)
            {
                this.HideProgressIndicator(viewer);
                this.LoadOlapReportDesigner(viewer as OlapReportDesigner, reportItem, reportDefinition);
            }
            else if (viewer is DashboardCanvasDesigner)
            {
                this.HideProgressIndicator(viewer);
                viewer.LoadReport(reportItem, reportDefinition);
            }
            else if (viewer is SilverlightDM.MainControl) // Data Mining
            {
                this.HideProgressIndicator(viewer);
                this.LoadDataMiningReport(viewer, reportItem, reportDefinition);
            }
            else if (viewer is OfficeViewer) // Microsoft Office
            {
                var officeViewer = viewer as OfficeViewer;
                // Office documents open on page zero with the save button shown.
                officeViewer.CurrentPage = 0; // see the first page
                officeViewer.SaveButtonVisibility = Visibility.Visible;
                viewer.LoadReport(reportItem, reportDefinition);
            }
            else if (viewer is ReportViewer) // SSRS
            {
                var ssrsViewer = viewer as ReportViewer;

                // Report parameters come from UserState; any other type there gives null, and the
                // overload without parameters is used.
                var prms = reportItem.UserState as ParameterValue[];

                string historyID = null;
                // A null or empty HistoryID stays null, so the SSRS viewer loads by path only; the
                // report definition is not used in this branch.
                if (reportItem.HistoryID.IsNotNullNorEmpty())
                {
                    historyID = reportItem.HistoryID;
                }

                if (prms != null)
                {
                    ssrsViewer.LoadReport(reportItem.Path, prms, historyID);
                }
                else
                {
                    ssrsViewer.LoadReport(reportItem.Path, historyID);
                }
            }
            else // unknown
            {
                // Any other viewer type gets the generic LoadReport call with the item and its
                // definition.
                viewer.LoadReport(reportItem, reportDefinition);
            }
        }

        /// <summary>
        /// Creates new pane using MenuItem's parameters: dimensions, snap mode, group id, title, etc. 
        /// </summary>
        private RadPane CreateDocumentPane(MenuItem menuItem)
        {
            // Returns null when the menu item is null or its Tag is not a MainMenuOperations
            // value.
            if (menuItem == null) return null;

            if (!(menuItem.Tag is MainMenuOperations)) return null;

            MainMenuOperations menuData = (MainMenuOperations)menuItem.Tag;

            // Each "new" command opens a blank item of the matching type in ViewerOpenMode.New;
            // these items set no Extension, so the "web" branch of the other overload is not
            // taken.
            switch (menuData)
            {
                case MainMenuOperations.NewSSRSReport:
                    var reportItem1 = new ReportTreeItem()
                    {
                        DisplayName = "New SSRS Report using MS SQL Services",
                        Type = ReportTreeItemType.SsrsReport
                    };

                    return this.CreateDocumentPane(reportItem1, ViewerOpenMode.New);

                case MainMenuOperations.NewOLAPReport:

                    var reportItem2 = new ReportTreeItem()
                    {
                        DisplayName = "New SSRS Report using MS Analysis Services",
                        Type = ReportTreeItemType.OlapReport
                    };

                    return this.CreateDocumentPane(reportItem2, ViewerOpenMode.New);

                case MainMenuOperations.NewBICReport:

                    var reportItem3 = new ReportTreeItem()
                    {
                        DisplayName = "New Ad-Hoc Report using MS Analysis Services",
                        Type = ReportTreeItemType.AdhocReport
                    };

                    return this.CreateDocumentPane(reportItem3, ViewerOpenMode.New);

                case MainMenuOperations.NewDashboard:

                    var reportItem4 = new ReportTreeItem()
                    {
                        DisplayName = "New Dashboard",
                        Type = ReportTreeItemType.Dashboard
                    };

                    return this.CreateDocumentPane(reportItem4, ViewerOpenMode.New);

                default:
                    // Other menu operations produce no pane.
                    return null;
            }
        }

        /// <summary>
        /// Decides from the item's type and file extension whether some viewer can show it; a null
        /// item gives false.
        /// </summary>
        private bool HasViewer(ReportTreeItem reportItem)
        {
            if (reportItem == null) return false;

            // SSRS reports and report models count only under report server storage; in other
            // modes they fall through to the extension checks.
            if (App.TheApp.IsReportServerStorage)
            {
                if (reportItem.Type.IsIn(ReportTreeItemType.SsrsReport, ReportTreeItemType.SsrsReportModel)) return true;
            }

            var ext = (reportItem.Extension ?? string.Empty).ToLower();

            // Most checks compare only the first three letters, so "xlsx" becomes "xls" and "docx"
            // becomes "doc" and both match the Office list.
            var ext3 = ext;
            if (ext3.Length > 3) ext3 = ext3.Substring(0, 3);

            if (reportItem.Type == ReportTreeItemType.AdhocReport || ext3 == "asr") return true; // OLAP Report
            if (ext3.IsIn("xls", "doc", "ppt", "pub", "vsd", "xps", "csv")) return true; // MS Office
            if (ext3.IsIn("tif")) return true; // TIFF
            if (ext3.IsIn("web")) return true; // WEB

            // The image check uses the full extension, because "jpeg" cut to three letters would
            // give "jpe" and fail to match.
            if (reportItem.Type == ReportTreeItemType.PowerPoint || ext.IsIn("png", "gif", "bmp", "jpg", "jpeg")) return true; // Images and photo albums
            if (reportItem.Type == ReportTreeItemType.DataMiningReport || ext3 == "dmr") return true; // Data Mining Reports
            if (reportItem.Type == ReportTreeItemType.Dashboard || ext3 == "dbr") return true; // Dashboard
            // Audio and video extensions count as viewable too.
            if (ext3.IsIn("mp3", "wma", "wmv")) return true;

            // An empty extension with none of the matched types gives false.
            return false;
        }
    }
}
