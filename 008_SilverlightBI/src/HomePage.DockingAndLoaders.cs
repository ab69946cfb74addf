/*
 * Handles the home page's docking events and loads report definitions into their viewers. When
 * document panes close, DockingControl_PreviewClose either saves thumbnails and removes the panes
 * itself, or, for a dashboard holding Bing maps, moves the dashboard's elements onto canvasExport.
 * canvasExport_LayoutUpdated then puts each Bing map into snapshot mode. OnProcessBingMap counts
 * the maps back through processedMaps, and the last one renders canvasExport into a JPEG thumbnail
 * and resets the canvas. canvasExport, its Tag and processedMaps are the state this sequence
 * shares; the Load methods turn report bytes into OLAP, image, data mining or media content,
 * wrapping the work in busy events on the viewer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Browser;
using System.IO.IsolatedStorage;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using TeltaTia;
using SilverlightBI.Library;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Docking;
using SilverlightBI.Helpers;
using Size = System.Windows.Size;


namespace SilverlightBI
{
    public partial class HomePage : UserControl, IOpenSave
    {
        #region Dynamic Controls
        private void DockingControl_PreviewShowCompass(object sender, PreviewShowCompassEventArgs e)
        {
        }

        /// <summary>
        /// Callback with the snapshot-delegate shape (sender, exception, userState). It expects a
        /// DashboardCanvasDesigner as sender and a ReportTreeItem as userState, renders the
        /// designer into a JPEG thumbnail and saves it. Every path, including the early return,
        /// ends in the outer finally, which hides progress, detaches the layout handler and empties
        /// and collapses canvasExport.
        /// </summary>
        void OnSetSnapshotMode3(object sender, Exception imgEx, object userState)
        {
            try
            {
                var dashboardMaster = sender as DashboardCanvasDesigner;
                var rti = userState as ReportTreeItem;
                // Returning here still runs the outer finally, so the export canvas is reset even
                // when nothing is saved.
                if (dashboardMaster == null || rti == null || dashboardMaster == null || dashboardMaster.ActualHeight <= 0 || dashboardMaster.ActualHeight <= 0)
                {
                    return;
                }

                // A snapshot error is reported but not fatal; the method still goes on to build
                // and save a thumbnail.
                if (imgEx != null)
                {
                    RaiseErrorEvent(imgEx.ToFormattedString());
                }

                try
                {
                    // Embedded placeholder image; it is what gets saved when the designer has no
                    // usable width, because the render branch below is then skipped.
                    var imgBytes = Application.GetResourceStream(new Uri("/SilverlightBI;component/Images/reportdashboardwithmap.png", UriKind.Relative)).Stream.CloneToMemoryStream().ToArray();

                    var thumbWidth = App.ThumbnailWidth;
                    var thumbHeight = App.ThumbnailHeight;
                    var compressionRatio = App.ThumbnailCompressionRatio;
                    if (rti != null && !rti.Path.IsNullOrEmpty())
                    {
                        if (dashboardMaster.ActualWidth > 0 && LayoutRoot.ActualHeight > 0)
                        {
                            // Turns a portrait thumbnail box to landscape for a landscape element.
                            // For example, a 150x200 box with an 800x400 element becomes a 200x150
                            // box.
                            if (dashboardMaster.ActualWidth > dashboardMaster.ActualHeight && thumbWidth < thumbHeight)
                            {
                                double temp = thumbWidth;
                                thumbWidth = thumbHeight;
                                thumbHeight = temp;
                            }
                            using (var memStream = new MemoryStream())
                            {
                                var ratioX = thumbWidth / dashboardMaster.ActualWidth;
                                var ratioY = thumbHeight / dashboardMaster.ActualHeight;
                                // The smaller ratio fits the element inside the box on both axes,
                                // and the other box side is then shrunk to the element's
                                // proportions. Example: box 200x150, element 800x400 gives ratioX
                                // 0.25 and ratioY 0.375, so ratio is 0.25, the else branch sets
                                // thumbHeight to 400*0.25=100, and the output is 200x100.
                                var ratio = Math.Min(ratioX, ratioY);
                                if (ratioX > ratioY)
                                {
                                    thumbWidth = dashboardMaster.ActualWidth * ratio;
                                }
                                else
                                {
                                    thumbHeight = dashboardMaster.ActualHeight * ratio;
                                }
                                // Renders with the same scale on both axes into memStream at
                                // compressionRatio; the resulting bytes replace the placeholder.
                                JpegEncoder.RenderElementToStream(memStream, dashboardMaster, compressionRatio, ratio, ratio, thumbWidth, thumbHeight);
                                imgBytes = memStream.ToArray();
                            }
                        }
                        SaveThumbnail(rti, imgBytes, false);
                    }
                }
                catch (Exception ex)
                {
                    RaiseErrorEvent(ex.ToFormattedString());
                }
                finally
                {
                    // Switches the designer's maps back from snapshot mode whether or not
                    // rendering and saving succeeded.
                    dashboardMaster.SetBingmapMode();
                }
            }
            catch (Exception ex)
            {
                RaiseErrorEvent(ex.ToFormattedString());
            }
            finally
            {
                SetProgress(false);
                // Detaching the layout handler keeps a later layout pass of canvasExport from
                // starting another export; NaN width and height return the canvas to automatic
                // sizing.
                canvasExport.LayoutUpdated -= canvasExport_LayoutUpdated;
                canvasExport.Width = canvasExport.Height = double.NaN;
                canvasExport.Children.Clear();
                canvasExport.Visibility = System.Windows.Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Waits until canvasExport has a real size after the dashboard elements were moved onto
        /// it, then starts snapshot mode for each Bing map. The handler unsubscribes itself on the
        /// first pass with a non-zero size, so the export starts only once per subscription.
        /// </summary>
        void canvasExport_LayoutUpdated(object sender, EventArgs e)
        {
            // Layout passes before the canvas is measured are ignored; the handler stays attached
            // for the next one.
            if (canvasExport.ActualHeight == 0 || canvasExport.ActualWidth == 0)
            {
                return;
            }
            canvasExport.LayoutUpdated -= canvasExport_LayoutUpdated;

            // Tag holds the map list set in DockingControl_PreviewClose; without it, or with an
            // empty list, the canvas is reset right away.
            if (canvasExport.Tag != null)
            {
                var ls = canvasExport.Tag as List<SilverlightMaps.Map>;
                if (ls != null && ls.Count > 0)
                {
                    // All maps share one delegate, and each map is passed as its own userState so
                    // OnProcessBingMap can tell which one finished.
                    var setSnapshotMode = new TalteVo.SetSnapshotModeDelegate(OnProcessBingMap);
                    // processedMaps is the set of maps still waiting for their snapshot; each map
                    // is added before its SetSnapshotMode call so it is counted when its callback
                    // arrives.
                    processedMaps.Clear();
                    foreach (var map in ls)
                    {
                        if (map != null && map.UseBingMaps)
                        {
                            // Add map to list of processed maps
                            processedMaps.Add(map);
                            map.SetSnapshotMode(setSnapshotMode, map);
                        }
                    }
                    // For this path the progress and canvas reset is done by OnProcessBingMap
                    // after the last map reports back.
                    return;
                }
            }
            SetProgress(false);
            canvasExport.LayoutUpdated -= canvasExport_LayoutUpdated;
            canvasExport.Width = canvasExport.Height = double.NaN;
            canvasExport.Children.Clear();
            canvasExport.Visibility = System.Windows.Visibility.Collapsed;
        }
        /// <summary>
        /// Called once per map when its snapshot is ready. It removes that map from processedMaps
        /// and, once none remain, renders canvasExport with the moved dashboard elements into a
        /// JPEG thumbnail, restores Bing map mode and saves the thumbnail for the ReportTreeItem in
        /// the map's Tag. It then resets the canvas; the catch does the same reset on failure.
        /// </summary>
        void OnProcessBingMap(object sender, Exception imgEx, object userState)
        {
            try
            {
                var map = userState as SilverlightMaps.Map;
                // A map that is not in the list leaves the pending count unchanged.
                if (processedMaps.Contains(map))
                {
                    processedMaps.Remove(map);
                }
                // A failed snapshot is reported but still counts as done, so one error does not
                // hold back the thumbnail.
                if (imgEx != null)
                {
                    RaiseErrorEvent(imgEx.ToFormattedString());
                }
                // Only the callback that empties the list does the rendering; earlier callbacks
                // just shrink it.
                if (processedMaps.Count == 0)
                {
                    var imgBytes = Application.GetResourceStream(new Uri("/SilverlightBI;component/Images/reportdashboardwithmap.png", UriKind.Relative)).Stream.CloneToMemoryStream().ToArray();
                    // The map's Tag was set to the dashboard's ReportItem in
                    // DockingControl_PreviewClose; a map without one skips saving but still resets
                    // the canvas.
                    var rti = map.Tag as ReportTreeItem;
                    var thumbWidth = App.ThumbnailWidth;
                    var thumbHeight = App.ThumbnailHeight;
                    var compressionRatio = App.ThumbnailCompressionRatio;
                    if (rti != null && !rti.Path.IsNullOrEmpty())
                    {
                        if (canvasExport.ActualWidth > 0 && canvasExport.ActualHeight > 0)
                        {
                            if (canvasExport.ActualWidth > canvasExport.ActualHeight && thumbWidth < thumbHeight)
                            {
                                double temp = thumbWidth;
                                thumbWidth = thumbHeight;
                                thumbHeight = temp;
                            }
                            using (var memStream = new MemoryStream())
                            {
                                // Same fit as in OnSetSnapshotMode3, measured on canvasExport,
                                // whose size covers all moved elements. Example: box 200x150 and
                                // canvas 1000x500 give ratio 0.2, so thumbHeight becomes 100 and
                                // the thumbnail is 200x100.
                                var ratioX = thumbWidth / canvasExport.ActualWidth;
                                var ratioY = thumbHeight / canvasExport.ActualHeight;
                                var ratio = Math.Min(ratioX, ratioY);
                                if (ratioX > ratioY)
                                {
                                    thumbWidth = canvasExport.ActualWidth * ratio;
                                }
                                else
                                {
                                    thumbHeight = canvasExport.ActualHeight * ratio;
                                }
                                JpegEncoder.RenderElementToStream(memStream, canvasExport, compressionRatio, ratio, ratio, thumbWidth, thumbHeight);
                                imgBytes = memStream.ToArray();

                                // Restore the Bing map mode of the maps
                                var ls2 = canvasExport.Tag as List<SilverlightMaps.Map>;
                                if (ls2 != null && ls2.Count > 0)
                                {
                                    foreach (var m in ls2)
                                    {
                                        if (map != null)
                                        {
                                            m.SetBingmapMode();
                                        }
                                    }
                                }
                            }
                        }
                        // Saves either the rendered bytes or, when the canvas had no size, the
                        // placeholder image.
                        SaveThumbnail(rti, imgBytes, true);
                    }
                    SetProgress(false);
                    canvasExport.LayoutUpdated -= canvasExport_LayoutUpdated;
                    canvasExport.Width = canvasExport.Height = double.NaN;
                    canvasExport.Children.Clear();
                    canvasExport.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                // The reset on failure mirrors the success path, so progress is hidden and the
                // layout handler is detached either way.
                SetProgress(false);
                RaiseErrorEvent(ex.ToFormattedString());
                canvasExport.LayoutUpdated -= canvasExport_LayoutUpdated;
                canvasExport.Width = canvasExport.Height = double.NaN;
                canvasExport.Children.Clear();
                canvasExport.Visibility = System.Windows.Visibility.Collapsed;
            }
        }
        #endregion
        /// <summary>
        /// Runs before panes close. Closing a single non-document pane does nothing here. Among
        /// document panes, the first dashboard whose designer has a canvas and Bing maps has its
        /// elements moved onto canvasExport, and the method returns with e.Handled left false. The
        /// thumbnail is then left to the layout and snapshot callbacks. Otherwise the event is
        /// marked handled, and each document pane gets its thumbnail saved when allowed and is
        /// removed here.
        /// </summary>
        private void DockingControl_PreviewClose(object sender, StateChangeEventArgs e)
        {
            IViewer viewer = null;
            DashboardViewer dashboard = null;
            if (e.Panes.Count() == 1 && !(e.Panes.ElementAt(0) is RadDocumentPane))
            {
                // User is closing Shell Content (i.e. Report Tree or Connect to AS)
            }
            else
            {
                foreach (var pane in e.Panes)
                {
                    var doc = pane as RadDocumentPane;
                    if (doc != null)
                    {
                        viewer = GetViewer(doc);
                        dashboard = viewer as DashboardViewer;
                        if (dashboard != null)
                        {
                            var maps = dashboard.GetBingMaps();
                            // A dashboard without maps or without a designer canvas falls through
                            // to the loop below. Count covers all returned maps, while only those
                            // with UseBingMaps are snapshotted later.
                            if (maps.Count > 0 && dashboard.ContentMain is DashboardCanvasDesigner && ((DashboardCanvasDesigner)dashboard.ContentMain).DashboardCanvas != null)
                            {
                                SetProgress(true);
                                // Removing before adding keeps exactly one subscription, even if
                                // an export is already pending.
                                canvasExport.LayoutUpdated -= canvasExport_LayoutUpdated;
                                canvasExport.LayoutUpdated += canvasExport_LayoutUpdated;
                                canvasExport.Visibility = System.Windows.Visibility.Visible;
                                var master = (DashboardCanvasDesigner)dashboard.ContentMain;
                                // Copies the designer's background so the thumbnail shows the same
                                // backdrop.
                                canvasExport.Background = master.grdMain.Background;
                                // Bounding box of the moved elements; the sentinels stay at
                                // MinValue and MaxValue when the designer canvas has no children.
                                double maxX = double.MinValue, maxY = double.MinValue, minX = double.MaxValue, minY = double.MaxValue;
                                // Move elements to canvasExport
                                foreach (FrameworkElement ct in master.DashboardCanvas.Children.ToList())
                                {
                                    // The loop runs over a ToList copy because elements are
                                    // removed from the collection it reads.
                                    if (ct != null)
                                    {
                                        // Size, position and z-order are read before the move and
                                        // set again on canvasExport, so each element keeps its
                                        // place, stacking and measured size there.
                                        double w = ct.ActualWidth, h = ct.ActualHeight, x = Canvas.GetLeft(ct), y = Canvas.GetTop(ct);
                                        int zIndex = Canvas.GetZIndex(ct);
                                        // An element can have only one parent, so it is detached
                                        // from the designer canvas before being added to
                                        // canvasExport.
                                        master.DashboardCanvas.Children.Remove(ct);
                                        canvasExport.Children.Add(ct);
                                        if (maxX < x + w)
                                        {
                                            maxX = (x + w);
                                        }
                                        if (maxY < y + h)
                                        {
                                            maxY = (y + h);
                                        }
                                        if (minX > x)
                                        {
                                            minX = x;
                                        }
                                        if (minY > y)
                                        {
                                            minY = y;
                                        }
                                        ct.Width = w;
                                        ct.Height = h;
                                        Canvas.SetLeft(ct, x);
                                        Canvas.SetTop(ct, y);
                                        Canvas.SetZIndex(ct, zIndex);
                                    }
                                }
                                // Only maps using Bing maps get the report item in Tag;
                                // OnProcessBingMap later reads the ReportTreeItem from there.
                                foreach (var map in maps)
                                {
                                    if (map != null && map.UseBingMaps)
                                    {
                                        map.Tag = dashboard.ReportItem; // Use Tag to capture Dashboard Pane/Report TreeItem
                                    }
                                }
                                // The canvas gets the far edge plus the near offset, so the right
                                // and bottom margins match the left and top. Example: elements
                                // spanning x 20..520 and y 10..310 give a 540x320 canvas.
                                if (maxX > double.MinValue && maxY > double.MinValue)
                                {
                                    if (minX == double.MaxValue)
                                    {
                                        minX = 0;
                                    }
                                    if (minY == double.MaxValue)
                                    {
                                        minY = 0;
                                    }
                                    canvasExport.Width = (maxX + minX);
                                    canvasExport.Height = (maxY + minY);
                                }
                                else
                                {
                                    // With no children, the canvas takes the home page's own size.
                                    canvasExport.Width = ActualWidth;
                                    canvasExport.Height = ActualHeight;
                                }
                                canvasExport.Tag = maps; // Keep track of the SilverlightMaps to check which are done
                                return; // return after dashboard export, since canvas will be used after its rendering completed
                            }
                        }
                    }
                }

                // No dashboard involved, so prevent removal handler from processing the other panes
                e.Handled = true;
                // With e.Handled set, every document pane in the event is closed by this loop, and
                // panes of other kinds are skipped.
                foreach (var pane in e.Panes)
                {
                    if (pane != null && pane is RadDocumentPane)
                    {
                        viewer = GetViewer(pane);
                        if (viewer == null)
                        {
                            // Probably a welcome page, so just close
                            RemovePane(pane);
                        }
                        else
                        {
                            // dashboard still holds the cast from the last document pane checked
                            // in the first loop. Whether thumbnails are saved here therefore
                            // depends on that pane, not on the pane being closed.
                            if (dashboard == null)
                            {
                                // No thumbnail creation for dashboard, which is done in canvas resizing code
                                var rti = viewer.ReportItem;
                                SaveThumbnail(viewer, false);
                            }
                            RemovePane(pane);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Removes every pane listed in the event.
        /// </summary>
        void DockingControl_Close(object sender, StateChangeEventArgs e)
        {
            foreach (var pane in e.Panes)
            {
                RemovePane(pane);
            }
        }
        /// <summary>
        /// For a document pane inside the document host, sets its RadPaneGroup's tab strip to
        /// scroll item by item, with an automatic horizontal scrollbar and no drop-down list. Panes
        /// outside the host, or whose parent is not a RadPaneGroup, are ignored.
        /// </summary>
        void DockingControl_PaneStateChange(object sender, RadRoutedEventArgs e)
        {
            RadDocumentPane doc = e.OriginalSource as RadDocumentPane;
            if (doc == null)
            {
                return;
            }
            if (!doc.IsInDocumentHost)
            {
                return;
            }
            RadPaneGroup group = doc.Parent as RadPaneGroup;
            if (group == null)
            {
                return;
            }

            ScrollViewer scrollViewer = group.GetScrollHost();
            if (scrollViewer != null)
            {
                scrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            }
            group.DropDownDisplayMode = Telerik.Windows.Controls.TabControlDropDownDisplayMode.Collapsed;
            group.ScrollMode = Telerik.Windows.Controls.TabControlScrollMode.Item;
        }

        /// <summary>
        /// Records the group of the most recently activated document pane; activating any other
        /// kind of pane leaves LastSelectedDocumentPaneGroup unchanged.
        /// </summary>
        void DockingControl_ActivePaneChanged(object sender, ActivePangeChangedEventArgs e)
        {
            RadPane activePane = e.NewPane;
            if (activePane is RadDocumentPane)
            {
                LastSelectedDocumentPaneGroup = activePane.ParentOfType<RadPaneGroup>();
            }
        }

        /// <summary>
        /// Sets the floating size for the sender's panes to the container's new size; for
        /// DocumentSplitContainer the size is first passed through Change(0.6).
        /// </summary>
        private void RadSplitContainer_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Size ftSize = e.NewSize;
            if (sender == DocumentSplitContainer)
            {
                ftSize = e.NewSize.Change(0.6);
            }
            RadDocking.SetFloatingSize(sender as DependencyObject, ftSize);
        }

        void ReportsHelper_ListChildrenInitializedEvent(object sender, CompletedEventArgs<ReportTreeItem> e)
        {
        }

        /// <summary>
        /// After the report tree's children load, rebinds each open document pane whose
        /// ReportTreeItem is not the same instance as the item with that ID in the current tree.
        /// Panes without an item or ID are skipped.
        /// </summary>
        void ReportsHelper_ListChildrenCompletedEvent(object sender, CompletedEventArgs<ReportTreeItem> e)
        {
            // Update all the opened document panes with the same reference to the report tree item

            var allDocumentPanes = DockingControl.Panes.Where(pane => pane is RadDocumentPane);
            foreach (var currPane in allDocumentPanes)
            {
                var oldReportItem = currPane.DataContext as ReportTreeItem;
                if (oldReportItem != null && oldReportItem.ID != null)
                {
                    var currReportItem = App.TheApp.ReportTreeRootItem.Find(x => x.ID == oldReportItem.ID, true);
                    // This is a reference comparison. If Find returns null because the ID is no
                    // longer in the tree, the null differs and is passed to
                    // BindReportTreeItemToPane.
                    if (oldReportItem != currReportItem)
                    {
                        BindReportTreeItemToPane(currPane, currReportItem);
                    }
                }
            }
        }

        #region LoadReport
        /// <summary>
        /// Deserializes the OLAP report bytes and prepares olapControl before loading it: shared
        /// connection settings, toolbar, an app configuration matched to the report's database,
        /// cube and perspective, and cleared MDX options. A report with no path ends by opening a
        /// connect dialog.
        /// </summary>
        private void LoadOlapReport(SilverlightOlap.MainControl olapControl, ReportTreeItem reportItem, byte[] reportDefinition)
        {
            var pane = GetPane(olapControl);
            var report = SilverlightOlap.Report.CreateObjectFromBytes(reportDefinition, reportItem.IsCompressed);
            // OLE DB connections need elevated permissions and COM automation. Without both, the
            // progress indicator is hidden, a message is shown and nothing is loaded.
            if (report.Options.IsOledbConnection)
            {
                if (!Application.Current.HasElevatedPermissions || !System.Runtime.InteropServices.Automation.AutomationFactory.IsAvailable)
                {
                    // Safe in OOB Mode & Windows OS (MacOs does not have Interop)
                    if (pane != null)
                    {
                        HideProgressIndicator(pane);
                    }
                    MessageWindow.ShowInformation(TalteVo.Translate("rsFunctionalityInOOB", "This functionality is only avaiable in the Out-Of-Browser mode and Windows OS."), null);
                    return;
                }
            }
            // These are static members of MainControl, so they apply to every OLAP control, not
            // just this one.
            SilverlightOlap.MainControl.CookieContainer = App.TheApp.SharedCookieContainer;
            SilverlightOlap.MainControl.UseBrowserHttpStack = App.TheApp.UseBrowserHttpStack;
            olapControl.Toolbar.SetSaveVisibility(System.Windows.Visibility.Collapsed); // Hosted by ReportBank, so don't allow overwrite
            olapControl.Toolbar.SetSaveAsVisibility(System.Windows.Visibility.Visible);
            olapControl.Toolbar.SetSnapshotVisibility(System.Windows.Visibility.Visible);
            olapControl.ActionWebInvoked += new EventHandler(olapControl_ActionWebInvoked);
            olapControl.UseCustomConnect = App.TheApp.UseCustomConnectDialog;
            olapControl.Connect += new EventHandler(MainPage.BIControl_Connect);
            var appConfig = App.TheApp.AppConfig.DeepCopy();
            // Matching starts at index 1, and the first entry whose Database, Cube and Perspective
            // equal the report's (ignoring case) is chosen. A key missing from an entry falls back
            // to appConfig's value, then to an empty string.
            if (App.TheApp.AppConfigs.Count > 1)
            {
                Dictionary<string, string> configUsed = null;
                for (int i = 1; i < App.TheApp.AppConfigs.Count; i++)
                {
                    configUsed = App.TheApp.AppConfigs[i];
                    string testDatabase = configUsed.ContainsKey("Database") ? configUsed["Database"] : appConfig.ContainsKey("Database") ? appConfig["Database"] : "";
                    string testCube = configUsed.ContainsKey("Cube") ? configUsed["Cube"] : appConfig.ContainsKey("Cube") ? appConfig["Cube"] : "";
                    string testPerspective = configUsed.ContainsKey("Perspective") ? configUsed["Perspective"] : appConfig.ContainsKey("Perspective") ? appConfig["Perspective"] : "";
                    if (report.Options.Database.Equals(testDatabase, StringComparison.OrdinalIgnoreCase) &&
                        report.Options.Cube.Equals(testCube, StringComparison.OrdinalIgnoreCase) &&
                        report.Options.Perspective.Equals(testPerspective, StringComparison.OrdinalIgnoreCase))
                    {
                        break;
                    }
                    // Cleared on every mismatch, so when the loop ends without a match configUsed
                    // is null and no overrides apply.
                    configUsed = null;
                }
                if (configUsed != null)
                {
                    foreach (var cfg in configUsed)
                    {
                        // Keys of the matched entry overwrite or add to appConfig; other keys keep
                        // their base values.
                        appConfig[cfg.Key] = cfg.Value;
                    }
                    // If admin, then override the ToolbarVisibilityMask
                    if (App.TheApp.LoginHelper.User.IsAdmin)
                    {
                        // Admins get the value "1" only when a matching entry was found.
                        appConfig["ToolbarVisibilityMask"] = "1";
                    }
                }
            }
            olapControl.AppConfig = appConfig;
            olapControl.AppOptions.HalfChartHeight = 0;
            olapControl.ShowDefaultMeasure = false;
            olapControl.AppOptions.MDX = olapControl.AppOptions.MDXSelect = olapControl.AppOptions.MDXFrom = olapControl.AppOptions.MDXFilter = olapControl.AppOptions.MDXWhere = olapControl.AppOptions.VisibleHierarchies = olapControl.AppOptions.Perspective = ""; // So that the XML definition's MDX cannot be used

            // Tag carries the report item for later handlers of this control.
            olapControl.Tag = reportItem;
            int configurationID = report.Options.ConfigurationID;
            olapControl.ConfigurationID = configurationID;

            report.ReportName = reportItem.DisplayName;
            report.ReportDescription = reportItem.Description;
            olapControl.LoadReport(report, App.TheApp.OverwriteValues);

            // Once the toolbar loads, the connect menu shows only for a report without a path, and
            // Save shows only for one with a path. For saved reports this replaces the collapsed
            // Save set above.
            olapControl.Toolbar.Loaded += new RoutedEventHandler((s, e) =>
            {
                olapControl.Toolbar.menuConnect.Visibility = reportItem == null || string.IsNullOrEmpty(reportItem.Path) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                olapControl.Toolbar.SetSaveVisibility(reportItem == null || string.IsNullOrEmpty(reportItem.Path) ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible);
            });
            // Runs after LoadReport and the option changes above, so the hash is computed from the
            // loaded state.
            olapControl.UpdateReportHash();



            if (reportItem == null || string.IsNullOrEmpty(reportItem.Path))
            {
                if (olapControl.UseCustomConnect)
                {
                    MainPage.BIControl_Connect(olapControl, null);
                }
                else
                {
                    var connect = new SilverlightOlap.XmlaConnection(olapControl);
                    connect.Show();
                }
            }
        }

        /// <summary>
        /// Decodes the bytes into an Image shown unscaled. Bytes without a GIF header go to
        /// BitmapImage, then to BMPDecoder if that throws. GIF bytes, or data neither could read,
        /// go to GIFDecoder, and its first frame is shown. Busy events wrap the work, and any
        /// exception is reported as ErrorOccurred.
        /// </summary>
        private void LoadImageReport(ObjectViewer viewer, ReportTreeItem reportItem, byte[] reportDefinition)
        {
            if (viewer == null)
            {
                return;
            }
            try
            {
                viewer.RaiseEvent(ViewerEventsEnum.StartBusy);
                bool success = false;
                System.Windows.Controls.Image image = new System.Windows.Controls.Image();
                var bitmap = new System.Windows.Media.Imaging.BitmapImage();
                var imgStream = new MemoryStream(reportDefinition);
                imgStream.Position = 0;
                var isGif = true;
                // 71, 73 and 70 are the ASCII letters G, I, F, so isGif ends up true when the GIF
                // header is absent and false when it is present. Fewer than three bytes throws
                // here and is caught by the outer catch.
                if (reportDefinition[0] == 71 && reportDefinition[1] == 73 && reportDefinition[2] == 70) // Check GIF Signature
                {
                    isGif = false;
                }
                if (isGif)
                {
                    try
                    {
                        bitmap.SetSource(imgStream);
                        success = true;
                    }
                    catch
                    {
                        // Could not render image, so try Bitmap, which is the first we add to object 
                        //  so encoding will be correct for incorrect exports
                        try
                        {
                            imgStream.Position = 0;
                            var editImage = BMPDecoder.Decode(imgStream);
                            if (editImage != null)
                            {
                                bitmap.SetSource(editImage.GetStream());
                                success = true;
                            }
                            else
                            {
                                // A null BMP result, like a BMP exception, leaves GIF decoding as
                                // the last attempt.
                                isGif = false;
                            }
                        }
                        catch
                        {
                            isGif = false;
                        }
                    }
                }

                if (!isGif)
                {
                    imgStream.Position = 0;
                    var gifImg = GIFDecoder.Decode(imgStream);
                    // A GIF with no frames leaves success false, and the viewer content is not
                    // replaced.
                    if (gifImg.Frames.Count > 0)
                    {
                        var gifImgStream = gifImg.Frames[0].Image.GetStream();
                        // reportDefinition is a parameter, so replacing it with the frame's bytes
                        // changes only the local copy of the reference, not the caller's array.
                        reportDefinition = new byte[gifImgStream.Length];
                        gifImgStream.Read(reportDefinition, 0, reportDefinition.Length);
                        bitmap.SetSource(gifImg.Frames[0].Image.GetStream());
                        success = true;
                    }
                }

                if (success)
                {
                    image.Source = bitmap;
                    image.Stretch = Stretch.None;
                    viewer.Content = image;
                }
            }
            catch (Exception ex)
            {
                viewer.RaiseEvent(ViewerEventsEnum.ErrorOccurred, ex.Message);
            }
            finally
            {
                viewer.RaiseEvent(ViewerEventsEnum.EndBusy);
            }
        }

        /// <summary>
        /// Only ObjectViewer viewers are filled; other IViewer types return without busy events.
        /// The options are read from the bytes honoring the item's IsCompressed flag, and
        /// OpenReport builds the shown content.
        /// </summary>
        private void LoadDataMiningReport(IViewer viewer, ReportTreeItem reportItem, byte[] reportDefinition)
        {
            if (viewer == null)
            {
                return;
            }
            if (viewer is ObjectViewer)
            {
                var ctrl = viewer as ObjectViewer;
                try
                {
                    ctrl.RaiseEvent(ViewerEventsEnum.StartBusy);
                    var xmlOptions = SilverlightDM.AppOptions.CreateObjectFromBytes(reportDefinition, reportItem.IsCompressed);
                    ctrl.Content = SilverlightDM.MainControl.OpenReport(null, xmlOptions);
                }
                catch (Exception ex)
                {
                    ctrl.RaiseEvent(ViewerEventsEnum.ErrorOccurred, ex.Message);
                }
                finally
                {
                    ctrl.RaiseEvent(ViewerEventsEnum.EndBusy);
                }
            }
        }

        /// <summary>
        /// Plays the bytes in a MediaElement that starts automatically and loops: MediaEnded stops
        /// and replays it. Busy events wrap the setup, and errors are reported as ErrorOccurred.
        /// </summary>
        private void LoadMediaReport(ObjectViewer viewer, ReportTreeItem reportItem, byte[] reportDefinition)
        {
            if (viewer == null)
            {
                return;
            }
            try
            {
                viewer.RaiseEvent(ViewerEventsEnum.StartBusy);
                var media = new MediaElement();
                media.AutoPlay = true;
                media.MediaEnded += new RoutedEventHandler((s1, e1) =>
                {
                    if (s1 == null || !(s1 is MediaElement))
                    {
                        return;
                    }
                    // Replay when ends
                    ((MediaElement)s1).Stop();
                    ((MediaElement)s1).Play();
                });
                media.SetSource(new System.IO.MemoryStream(reportDefinition));
                viewer.Content = media;
            }
            catch (Exception ex)
            {
                viewer.RaiseEvent(ViewerEventsEnum.ErrorOccurred, ex.Message);
            }
            finally
            {
                viewer.RaiseEvent(ViewerEventsEnum.EndBusy);
            }
        }

        private void LoadSqlReportDesigner(SqlReportDesigner designer, ReportTreeItem reportItem, byte[] reportDefinition)
        {
            var pane = GetPane(designer);
        }

        private void LoadOlapReportDesigner(OlapReportDesigner designer, ReportTreeItem reportItem, byte[] reportDefinition)
        {
            var pane = GetPane(designer);
        }
        #endregion
    }
}
