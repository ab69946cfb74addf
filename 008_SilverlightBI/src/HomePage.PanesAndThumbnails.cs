/*
 * Connects the home page's docking panes to report items, progress indicators, thumbnails, the
 * Report Builder launcher and the login flow. Helpers find or create pane groups in the docking
 * control and bind a ReportTreeItem to a pane's header, title and viewer. Thumbnail saving begins
 * at SaveThumbnail(IViewer). Viewers showing Bing maps first switch the map to snapshot mode and
 * finish in a callback; other viewers render an image at once. The image is then stored as base64
 * report-server item properties keyed to the current user, and the reports previewer is refreshed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Shapes;
using System.Windows.Browser;
using Telerik.Windows.Controls;
using HeaderedContentControl = Telerik.Windows.Controls.HeaderedContentControl;
using SilverlightSSRS.ReportService;
using Telerik.Windows.Controls.Docking;
using SilverlightBI.Library;
using System.Xml.XPath;
using TeltaTia;
using Telerik.Windows.Controls.Data.PropertyGrid;
using System.ComponentModel;
using SilverlightMaps;
using SilverlightOlap;
using TalteVo = SilverlightBI.Library.TalteVo;
using SilverlightBI.Helpers;

namespace SilverlightBI
{
    public partial class HomePage : UserControl, IOpenSave
    {
        /// <summary>
        /// Searches the pane's visual tree for the first Grid, then for the first ProgressIndicator
        /// inside it. A null pane or a missing element at either step makes the call do nothing.
        /// </summary>
        private void HideProgressIndicator(RadPane pane)
        {
            if (pane == null)
            {
                return;
            }
            var grid = pane.GetFirstVisualChild<Grid>(true);
            if (grid == null)
            {
                return;
            }
            var indicator = grid.GetFirstVisualChild<ProgressIndicator>(true);
            if (indicator == null)
            {
                return;
            }
            indicator.Hide();
        }

        /// <summary>
        /// Unlike the pane overload, this one starts from the viewer's logical Parent, which must
        /// be a Grid, and looks for the indicator among that Grid's visual children.
        /// </summary>
        private void HideProgressIndicator(IViewer viewer)
        {
            var owner = viewer as FrameworkElement;
            if (owner == null)
            {
                return;
            }
            var itemOwner = owner.Parent as Grid;
            if (itemOwner == null)
            {
                return;
            }
            var indicator = itemOwner.GetFirstVisualChild<ProgressIndicator>(true);
            if (indicator == null)
            {
                return;
            }
            indicator.Hide();
        }

        /// <summary>
        /// Prefers the last selected group, but only while it still sits in the document host,
        /// since it may have been floated or closed. Otherwise it uses the host's first item and
        /// adds an empty RadPaneGroup when the host has none.
        /// </summary>
        private RadPaneGroup GetDocumentPaneGroup()
        {
            if (LastSelectedDocumentPaneGroup != null && LastSelectedDocumentPaneGroup.IsInDocumentHost)
            {
                return LastSelectedDocumentPaneGroup;
            }
            if (DockingControl.DocumentHost.Items.Count == 0)
            {
                DockingControl.DocumentHost.Items.Add(new RadPaneGroup());
            }
            return DockingControl.DocumentHost.Items[0] as RadPaneGroup;
        }

        /// <summary>
        /// Returns null for a null container, and otherwise the first item as a RadPaneGroup. An
        /// empty group is created first so callers always have a place to dock.
        /// </summary>
        private RadPaneGroup GetPaneGroup(RadSplitContainer splitContainer)
        {
            if (splitContainer == null)
            {
                return null;
            }
            if (splitContainer.Items.Count == 0)
            {
                splitContainer.Items.Add(new RadPaneGroup());
            }
            return splitContainer.Items[0] as RadPaneGroup;
        }

        /// <summary>
        /// Collects the selected pane of each group in DocumentSplitContainer and skips groups with
        /// no selection. The hard cast throws if any item is not a RadPaneGroup.
        /// </summary>
        private RadPane[] GetDocumentSelectedPanes()
        {
            var list = new List<RadPane>();
            if (DocumentSplitContainer.Items.Count != 0)
            {
                for (var i = 0; i < DocumentSplitContainer.Items.Count; i++)
                {
                    var pgroup = (RadPaneGroup)DocumentSplitContainer.Items[i];
                    if (pgroup.SelectedPane != null)
                    {
                        list.Add(pgroup.SelectedPane);
                    }
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// The old DataContext and the header and title values are cleared before rebinding, so
        /// nothing left from a previously shown report survives. The viewer is updated last, and
        /// only if the pane holds one.
        /// </summary>
        private void BindReportTreeItemToPane(RadPane pane, ReportTreeItem reportItem)
        {
            if (pane == null)
            {
                return;
            }
            pane.DataContext = null;
            pane.ClearValue(HeaderedContentControl.HeaderProperty);
            pane.ClearValue(RadPane.TitleProperty);

            pane.DataContext = reportItem;
            pane.HeaderTemplate = this.Resources["RadPaneDocHeaderTemplate"] as DataTemplate;
            pane.SetBinding(HeaderedContentControl.HeaderProperty, reportItem);
            pane.TitleTemplate = this.Resources["RadPaneDocTitleTemplate"] as DataTemplate;
            pane.SetBinding(RadPane.TitleProperty, reportItem);
            var viewer = GetViewer(pane);
            if (viewer == null)
            {
                return;
            }
            viewer.ReportItem = reportItem;
        }

        private void SetReportTreeItem(IViewer viewer, ReportTreeItem reportItem)
        {
            var pane = GetPane(viewer);
            BindReportTreeItemToPane(pane, reportItem);
        }

        /// <summary>
        /// Snapshot-mode callback for SaveThumbnail. userState must be an object[] with the viewer
        /// at index 0 and a boxed bool at index 1. A shorter or missing array is ignored; a
        /// non-bool flag throws and is handled by the catch.
        /// </summary>
        private void OnSetSnapshotMode2(object sender, Exception imgEx, object userState)
        {
            try
            {
                var viewerAndFlag = userState as object[];
                if (viewerAndFlag == null || viewerAndFlag.Length < 2)
                {
                    return;
                }
                var forceSavingThumbnail = (bool)viewerAndFlag[1];
                var olapControl = viewerAndFlag[0] as MainControl;
                if (olapControl != null)
                {
                    // The progress flag was set to true before snapshot mode was requested, so it
                    // is cleared here whether or not the snapshot failed.
                    olapControl.SetProgress(false);
                    if (imgEx != null)
                    {
                        olapControl.RaiseErrorEvent(imgEx.ToFormattedString());
                    }
                    else
                    {
                        SaveThumbnail(olapControl, forceSavingThumbnail);
                    }
                    // Switches the map back to its Bing map display after the thumbnail attempt,
                    // whatever its outcome.
                    olapControl.Map.SetBingmapMode();
                    return;
                }

                var dashboardViewer = viewerAndFlag[0] as DashboardViewer;
                if (dashboardViewer != null)
                {
                    dashboardViewer.RaiseIdleEvent();
                    if (imgEx != null)
                    {
                        dashboardViewer.RaiseErrorEvent(imgEx.ToFormattedString());
                    }
                    else
                    {
                        SaveThumbnail(olapControl, forceSavingThumbnail);
                    }
                    dashboardViewer.SetBingmapMode();
                    return;
                }
            }
            catch (Exception ex)
            {
                SetProgress(false);
                RaiseErrorEvent(ex.ToFormattedString());
            }
        }
        /// <summary>
        /// Picks a strategy by viewer type. A MainControl with an active Bing map, or a dashboard
        /// viewer or designer holding Bing maps, must enter snapshot mode asynchronously before it
        /// can be captured, so the work continues in a callback. These branches skip the
        /// active-pane check below. Any other viewer is captured directly, but only when its pane
        /// is active and its report has a path.
        /// </summary>
        private void SaveThumbnail(IViewer viewer, bool forceSavingThumbnail = false)
        {
            if (viewer == null)
            {
                return;
            }
            var olapControl = viewer as MainControl;
            if (olapControl != null && olapControl.IsBingMapActive)
            {
                olapControl.SetProgress(true);
                var onSetSnapshotMode = new TalteVo.SetSnapshotModeDelegate(OnSetSnapshotMode2);
                // The viewer and the force flag travel as user state, and OnSetSnapshotMode2
                // unpacks them by position.
                olapControl.Map.SetSnapshotMode(onSetSnapshotMode, new object[] { olapControl, forceSavingThumbnail });
                return;
            }
            var dashboardViewer = viewer as DashboardViewer;
            if (dashboardViewer != null)
            {
                var bingMaps = dashboardViewer.GetBingMaps();
                if (bingMaps.Count > 0)
                {
                    var onSetSnapshotMode = new TalteVo.SetSnapshotModeDelegate(OnSetSnapshotMode3);
                    // Here the report item is the user state and OnSetSnapshotMode3 receives it.
                    dashboardViewer.SetSnapshotMode(bingMaps, onSetSnapshotMode, dashboardViewer.ReportItem);
                    return;
                }
            }
            var dashboardCanvasDesigner = viewer as DashboardCanvasDesigner;
            if (dashboardCanvasDesigner != null)
            {
                var bingMaps = dashboardCanvasDesigner.GetBingMaps();
                if (bingMaps.Count > 0)
                {
                    var onSetSnapshotMode = new TalteVo.SetSnapshotModeDelegate(OnSetSnapshotMode3);
                    dashboardCanvasDesigner.SetSnapshotMode(bingMaps, onSetSnapshotMode, dashboardCanvasDesigner.ReportItem);
                    return;
                }
            }

            var pane = GetPane(viewer);
            if (pane == null || !pane.IsActive)
            {
                return;
            }
            var reportItem = viewer.ReportItem;
            if (reportItem == null || reportItem.Path.IsNullOrEmpty())
            {
                return;
            }
            // Width, height and compression ratio come from App-wide settings, so every thumbnail
            // is stored at the same size.
            var image = viewer.GetThumbnail(App.ThumbnailWidth, App.ThumbnailHeight, App.ThumbnailCompressionRatio);
            SaveThumbnail(reportItem, image, forceSavingThumbnail);
        }

        /// <summary>
        /// Stores the image on the report server as two item properties: the base64 thumbnail and a
        /// flag set to "1". An empty image or a report without a path stores nothing.
        /// </summary>
        private void SaveThumbnail(ReportTreeItem reportItem, byte[] image, bool forceSavingThumbnail = false)
        {
            try
            {
                if (image == null || image.Length == 0)
                {
                    return;
                }
                if (reportItem == null || reportItem.Path.IsNullOrEmpty())
                {
                    return;
                }
                // Property names are hash strings of a fixed prefix joined to the user name, so
                // each user keeps a separate thumbnail. With no logged-in user the prefix alone is
                // hashed, and one shared pair of names results.
                var userNameKey = App.TheApp.LoginHelper.User == null ? "" : App.TheApp.LoginHelper.User.UserName;
                var thumbnailPropertyName = ("Thumbnail" + userNameKey).GetHashCode().ToString();
                var isThumbnailSetPropertyName = ("IsThumbnailSet" + userNameKey).GetHashCode().ToString();
                var reportsHelper = ReportsHelper.CreateInstance();
                // A forced save writes at once and overwrites any earlier thumbnail for this user.
                if (forceSavingThumbnail)
                {
                    var base64String = Convert.ToBase64String(image);
                    var itemProperties = new Property[] { new Property { Name = thumbnailPropertyName, Value = base64String }, new Property { Name = isThumbnailSetPropertyName, Value = "1" } };
                    reportsHelper.SetItemProperties(reportItem, itemProperties);
                    var reportsPreviewer = ReportsPreviewer;
                    if (reportsPreviewer == null)
                    {
                        return;
                    }
                    reportsPreviewer.UpdateThumbnail(reportItem.Path, image);
                }
                else
                {
                    // A normal save first reads only the flag property. If the server reports it
                    // as "1", the user already has a thumbnail and it is left alone. If the read
                    // returns an error, nothing is written.
                    reportsHelper.GetItemPropertiesCompleted += (s1, e1) =>
                    {
                        if (e1.Error != null)
                        {
                            return;
                        }
                        var properties = e1.Result;
                        if (properties != null && properties.Length > 0)
                        {
                            var emptyPropertyValue = properties.FirstOrDefault(x => x.Name == isThumbnailSetPropertyName && x.Value == "1");
                            if (emptyPropertyValue != null)
                            {
                                return;
                            }
                        }
                        var base64String = Convert.ToBase64String(image);
                        reportsHelper.SetItemPropertiesCompleted += (s2, e2) => { };
                        var itemProperties = new Property[] { new Property { Name = thumbnailPropertyName, Value = base64String }, new Property { Name = isThumbnailSetPropertyName, Value = "1" } };
                        reportsHelper.SetItemProperties(reportItem, itemProperties);
                        // The previewer is refreshed right after the write request is issued,
                        // without waiting for it to complete.
                        var reportsPreviewer = ReportsPreviewer;
                        if (reportsPreviewer == null)
                        {
                            return;
                        }
                        reportsPreviewer.UpdateThumbnail(reportItem.Path, image);
                    };
                    reportsHelper.GetItemProperties(reportItem, new Property[] 
                        {
                            new Property { Name = isThumbnailSetPropertyName } 
                        });
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// RadDocumentPane instances are torn down as pages, and every other pane type as a tool
        /// pane.
        /// </summary>
        private void DisposePane(RadPane pane)
        {
            if (pane == null)
            {
                return;
            }
            if (pane is RadDocumentPane)
            {
                DisposePage(pane);
            }
            else
            {
                DisposeToolPane(pane);
            }
        }

        /// <summary>
        /// Builds the Report Builder launch URL from the SSRS endpoint's ReportBuilderLaunchURL
        /// system property and returns quietly when the endpoint or system properties are missing.
        /// For example, endpoint "E/" and property "/rb" give "E/rb". A report at "/r" adds "?E/r".
        /// </summary>
        private void openReportBuilder(ReportTreeItem reportItem = null)
        {
            var ssrsEP = App.TheApp.SSRSEndpoint.TrimEndTo("/", StringComparison.OrdinalIgnoreCase);
            if (ssrsEP.IsNullOrEmpty())
            {
                return;
            }
            var systemProperties = ReportsHelper.SystemProperties.GetValue(ssrsEP);
            if (systemProperties == null)
            {
                return;
            }
            var rbLaunchUrl = systemProperties.GetValue("ReportBuilderLaunchURL");
            if (rbLaunchUrl.IsNullOrWhiteSpace())
            {
                MessageWindow.ShowWarning("Could not find ReportBuilderLaunchURL property among the system properties.");
                return;
            }
            rbLaunchUrl = ssrsEP.TrimEnd('/') + "/" + rbLaunchUrl.TrimStart('/');
            if (reportItem != null)
            {
                rbLaunchUrl = rbLaunchUrl + "?" + ssrsEP.TrimEnd('/') + "/" + reportItem.Path.TrimStart('/');
            }
            var urlUri = new Uri(rbLaunchUrl, UriKind.Absolute);
            // Inside the browser the host page navigates directly. Out of browser HtmlPage is not
            // available, so a NavigationButton opens the URL instead.
            if (!App.Current.IsRunningOutOfBrowser)
            {
                HtmlPage.Window.Navigate(urlUri);
                return;
            }
            var button = new NavigationButton(rbLaunchUrl);
            button.Navigate();
        }

        private void LoginHelper_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Windows authentication with SQL Server storage needs an explicit NT login; with other
        /// storage, login is treated as already done. Forms authentication shows the login window
        /// until an approved user exists. Any other mode does nothing here.
        /// </summary>
        private void LoginHelper_IsLoggedInCompleted(object sender, EventArgs e)
        {
            if (App.TheApp.AuthenticationMode == App.AuthenticationModeEnum.Windows)
            {
                if (App.TheApp.IsSQLServerStorage)
                {
                    App.TheApp.LoginHelper.LoginNTUser();
                }
                else
                {
                    LoginHelper_LoginCompleted(App.TheApp.LoginHelper, null);
                }
            }
            else if (App.TheApp.AuthenticationMode == App.AuthenticationModeEnum.Forms)
            {
                if (App.TheApp.LoginHelper.User == null || !App.TheApp.LoginHelper.User.IsApproved)
                {
                    App.TheApp.LoginHelper.ShowLoginRegistrationWindow();
                }
                else
                {
                    LoginHelper_LoginCompleted(App.TheApp.LoginHelper, null);
                }
            }
        }
    }
}
