/*
 * Handles the dashboard designer's toolbar and right-click actions. Toolbar buttons build new
 * grid, chart, map, text and rectangle elements and pass them to AddDashboardElement, which places
 * them on DashboardCanvas. The gauge button instead opens a popup of preview thumbnails whose
 * items create and place the chosen gauge. Placed elements get right-button handlers that select
 * them through dragResizeManager and open a context menu for editing, deleting, refreshing or
 * showing properties. Layout and snap buttons change the current selection through
 * dragResizeManager or set the designer's snap flags, and grid header resizes are copied into the
 * grid's AppOptions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using SilverlightOlap;
using System.Windows.Browser;
using SilverlightBI.Library;
using TalteVo = SilverlightBI.Library.TalteVo;
using SLToolbar;

namespace SilverlightBI
{
    public partial class DashboardCanvasDesigner : UserControl, IOpenSave, IMainPage, INotifyPropertyChanged, IViewer
    {
        /// <summary>
        /// Copies a GridEx's current header sizes into the AppOptions held in its Tag, so each
        /// resize overwrites the stored layout. Sizes are truncated to int, and zero results are
        /// skipped, so a 0.7 px column is dropped. Skipped columns leave gaps in the index keys:
        /// widths 120, 0, 80 store {0:120, 2:80}.
        /// </summary>
        void gridex_OnHeaderResized(object sender, EventArgs e)
        {
            // Grids without an AppOptions Tag are ignored, so their header sizes are never
            // recorded.
            if (!(sender is GridEx)) return;
            GridEx g = sender as GridEx;
            if (g.Tag == null) return;
            if (!(g.Tag is AppOptions)) return;
            AppOptions o = (AppOptions)g.Tag;
            // The three collections are emptied first so only the sizes measured now remain, not
            // entries from an earlier resize.
            o.RowColumns.Clear();
            o.ColumnColumns.Clear();
            o.ColumnRows.Clear();
            for (int c = 0; c < g.RowHeaderContent.ColumnDefinitions.Count; c++)
            {
                if ((int)g.RowHeaderContent.ColumnDefinitions[c].ActualWidth != 0)
                {
                    o.RowColumns.Add(c, (int)g.RowHeaderContent.ColumnDefinitions[c].ActualWidth);
                }
            }
            // Row header rows are stored as one value: the first nonzero height found. Heights 0,
            // 22, 25 give RowRows = 22. Column header rows, below, are stored per index.
            for (int c = 0; c < g.RowHeaderContent.RowDefinitions.Count; c++)
            {
                if ((int)g.RowHeaderContent.RowDefinitions[c].ActualHeight != 0)
                {
                    o.RowRows = (int)g.RowHeaderContent.RowDefinitions[c].ActualHeight;
                    break;
                }
            }
            for (int c = 0; c < g.ColHeaderContent.ColumnDefinitions.Count; c++)
            {
                if ((int)g.ColHeaderContent.ColumnDefinitions[c].ActualWidth != 0)
                {
                    o.ColumnColumns.Add(c, (int)g.ColHeaderContent.ColumnDefinitions[c].ActualWidth);
                }
            }
            for (int c = 0; c < g.ColHeaderContent.RowDefinitions.Count; c++)
            {
                if ((int)g.ColHeaderContent.RowDefinitions[c].ActualHeight != 0)
                {
                    o.ColumnRows.Add(c, (int)g.ColHeaderContent.RowDefinitions[c].ActualHeight);
                }
            }
        }
        /// <summary>
        /// Picks the new element from the clicked button's Name. The gauge case only opens the
        /// style popup, which does its own placement, so fe stays null on that path. The size
        /// defaults to 400x300 unless a case sets its own size, as the text label does.
        /// </summary>
        private void createDashboardElement(ToolbarButton btn)
        {
            if (btn == null) return;
            FrameworkElement fe = null;
            double elementWidth = 0;
            double elementHeight = 0;
            switch (btn.Name)
            {
                case "menuNewGrid":
                    GridEx g = new GridEx();
                    // Lets header resizes on this grid be written back to its options.
                    g.OnHeaderResized += new EventHandler(gridex_OnHeaderResized);
                    g.Background = solidTransparent;
                    fe = g;
                    break;
                case "menuNewChart":
                    // A null Background renders transparent, so the chart's own layers do not
                    // cover the dashboard behind it.
                    ChartControl cc = new ChartControl(this, false);
                    cc.Background = null;
                    cc.ChartBackground.Background = null;
                    cc.Splitter.Background = null;
                    cc.RootChart.ZoomingEnabled = false;
                    cc.SetMultiChartVisibility(Visibility.Visible);
                    fe = cc;
                    break;
                case "menuNewGauge":
                    showNewGaugePopupMenu(btn);
                    break;
                case "menuNewMap":
                        SilverlightMaps.Map mc = new SilverlightMaps.Map();

                        // Map settings are copied from App.TheApp once, when the map is created.
                        // map_Loaded can re-apply the Bing options later.
                        mc.Configuration.UseCache = App.TheApp.UseMapCaching;
                        mc.UseBingMaps = App.TheApp.UseBingMaps;
                        mc.UsePreCalculatedGIS = App.TheApp.UsePreCalculatedGIS;
                        mc.UseBingGeocoding = App.TheApp.UseBingGeocoding;
                        mc.SetBingMapOptions(App.TheApp.BingMapsVisibility, App.TheApp.BingMapsToken);

                        // The XML list of maps is loaded only when GIS is turned off in the app
                        // settings.
                        if (!App.TheApp.UseGIS)
                        {
                            mc.LoadXmlMapsList();
                        }

                        fe = mc;

                    break;
                case "menuNewTextbox":
                    fe = new TextBlock()
                    {
                        Text = "Label",
                        FontFamily = new FontFamily("Verdana"),
                        FontSize = 20,
                        Foreground = new SolidColorBrush(Colors.Black),
                        TextAlignment = TextAlignment.Left,
                        TextWrapping = TextWrapping.Wrap,
                    };
                    // The text label is the only element here with its own size, 400x28. That
                    // keeps it one line high instead of the 400x300 default.
                    elementWidth = 400;
                    elementHeight = 28;
                    break;
                case "menuNewRectangle":
                    fe = new Border() { BorderThickness = thicknessOne, BorderBrush = solidBlack, Background = solidWhite, CornerRadius = new CornerRadius(5) };
                    break;
            }
            // Staggers new elements so they do not stack exactly. It counts children with ZIndex
            // below 999000, takes mod 5 plus 1, and multiplies by 30 px. With 7 such children,
            // 7%5+1 = 3 gives (90,90). With 5 children the offset wraps back to (30,30).
            int dropOffset = DashboardCanvas.Children.Where(x => Canvas.GetZIndex(x) < 999000).Count() % 5 + 1;
            Point dropOffsetPoint = new Point(30 * dropOffset, 30 * dropOffset);
            // The default 400x300 is used only when both dimensions are unset, which is every case
            // except the text label.
            if (elementWidth <= 0 && elementHeight <= 0)
            {
                AddDashboardElement(fe, dropOffsetPoint, 400, 300, -1, true);
            }
            else
            {
                AddDashboardElement(fe, dropOffsetPoint, elementWidth, elementHeight, -1, true);
            }
        }

        /// <summary>
        /// A one-shot Loaded handler. It detaches itself first so later Loaded events do nothing,
        /// then applies the app's current Bing visibility and token to the map.
        /// </summary>
        internal static void map_Loaded(object sender, RoutedEventArgs e)
        {
            if (!(sender is SilverlightMaps.Map)) return;
            SilverlightMaps.Map map = sender as SilverlightMaps.Map;
            map.Loaded -= new RoutedEventHandler(map_Loaded);
                    map.SetBingMapOptions(App.TheApp.BingMapsVisibility, App.TheApp.BingMapsToken);
        }




        /// <summary>
        /// Rebuilds the shared contextMenu with five gauge families: circular, half circular,
        /// quarter circular, horizontal linear and vertical linear. Each family header shows a
        /// small preview gauge, and each child item is a numbered style. A style id is passed to
        /// CreateNewCircularGauge or CreateNewLinearGauge for the preview, then to CreateGauge when
        /// clicked. The ids used are 0-4, 30-31, 40-41, 20-23 and 10-14.
        /// </summary>
        void showNewGaugePopupMenu(ToolbarButton btn)
        {
            // In show mode no gauge can be added, so the popup is not built.
            if (IsInShowMode) return;
            contextMenu.Items.Clear();
            SilverlightBI.Library.MenuItem mi1;
            SilverlightBI.Library.MenuItem mi2;
            SilverlightGauges.Gauge g;
            int i;
            int j;
            int k;
            int l;
            int m;

            // Previews are 25x25. Scale labels are collapsed so the small thumbnail is not crowded
            // with text.
            g = CreateNewCircularGauge(0, 25, 25);
            if (g.CircularScales.Count > 0 && g.CircularScales[0].ScaleLabels != null)
                g.CircularScales[0].ScaleLabels.Visibility = System.Windows.Visibility.Collapsed;
            mi1 = new SilverlightBI.Library.MenuItem(g, TalteVo.Translate("rsCircularGauge", "Circular Gauge"), MainCanvas);
            for (i = 0; i < 5; i++)
            {
                g = CreateNewCircularGauge(i, 25, 25);
                if (g.CircularScales.Count > 0 && g.CircularScales[0].ScaleLabels != null)
                    g.CircularScales[0].ScaleLabels.Visibility = System.Windows.Visibility.Collapsed;
                // Display numbers start at 1: style id 0 shows as "Style 1".
                mi2 = new SilverlightBI.Library.MenuItem(g, TalteVo.Translate("rsStyle", "Style") + " " + ((int)(i + 1)).ToString(), MainCanvas);
                // The style id is kept in Tag because i is declared outside the loop. A handler
                // that read i would see 5, its final value, for every item.
                mi2.Tag = i;
                mi2.Click += delegate(object s2, EventArgs e2)
                {
                    contextMenu.Hide();
                    SilverlightBI.Library.MenuItem theMenuItem = s2 as SilverlightBI.Library.MenuItem;
                    if (theMenuItem == null) return;
                    if (!(theMenuItem.Tag is int)) return;
                    // The click creates the full-size 300x300 gauge. It is placed at (0,0) in a
                    // 400x300 element, with no cascade offset, unlike toolbar-created elements.
                    g = CreateGauge((int)theMenuItem.Tag, 300, 300, false);

                    double elementWidth = 400;
                    double elementHeight = 300;

                    AddDashboardElement(g, new Point(), elementWidth, elementHeight, -1, true);
                };
                mi1.Items.Add(mi2);
            }
            contextMenu.Items.Add(mi1);

            // Half circular previews are 25x15 wide, with style 31 used for the family header.
            g = CreateNewCircularGauge(31, 25, 15);
            if (g.CircularScales.Count > 0 && g.CircularScales[0].ScaleLabels != null)
                g.CircularScales[0].ScaleLabels.Visibility = System.Windows.Visibility.Collapsed;
            mi1 = new SilverlightBI.Library.MenuItem(g, TalteVo.Translate("rsHalfCircularGauge", "Half Circular Gauge"), MainCanvas);
            for (j = 30; j < 32; j++)
            {
                g = CreateNewCircularGauge(j, 25, 15);
                if (g.CircularScales.Count > 0 && g.CircularScales[0].ScaleLabels != null)
                    g.CircularScales[0].ScaleLabels.Visibility = System.Windows.Visibility.Collapsed;
                // Ids 30 and 31 are shown as Style 1 and Style 2 by subtracting 29.
                mi2 = new SilverlightBI.Library.MenuItem(g, TalteVo.Translate("rsStyle", "Style") + " " + ((int)(j - 29)).ToString(), MainCanvas);
                mi2.Tag = j;
                mi2.Click += delegate(object s2, EventArgs e2)
                {
                    contextMenu.Hide();
                    SilverlightBI.Library.MenuItem theMenuItem = s2 as SilverlightBI.Library.MenuItem;
                    if (theMenuItem == null) return;
                    if (!(theMenuItem.Tag is int)) return;
                    // Half gauges are built 300x180, flatter than the full circle.
                    g = CreateGauge((int)theMenuItem.Tag, 300, 180, false);

                    double elementWidth = 400;
                    double elementHeight = 300;

                    AddDashboardElement(g, new Point(), elementWidth, elementHeight, -1, true);
                };
                mi1.Items.Add(mi2);
            }
            contextMenu.Items.Add(mi1);

            g = CreateNewCircularGauge(40, 25, 15);
            if (g.CircularScales.Count > 0 && g.CircularScales[0].ScaleLabels != null)
                g.CircularScales[0].ScaleLabels.Visibility = System.Windows.Visibility.Collapsed;
            mi1 = new SilverlightBI.Library.MenuItem(g, TalteVo.Translate("rsQuarterCircularGauge", "Quarter Circular Gauge"), MainCanvas);
            for (k = 40; k < 42; k++)
            {
                g = CreateNewCircularGauge(k, 25, 15);
                if (g.CircularScales.Count > 0 && g.CircularScales[0].ScaleLabels != null)
                    g.CircularScales[0].ScaleLabels.Visibility = System.Windows.Visibility.Collapsed;
                // Ids 40 and 41 map to Style 1 and Style 2 by subtracting 39.
                mi2 = new SilverlightBI.Library.MenuItem(g, TalteVo.Translate("rsStyle", "Style") + " " + ((int)(k - 39)).ToString(), MainCanvas);
                mi2.Tag = k;
                mi2.Click += delegate(object s2, EventArgs e2)
                {
                    contextMenu.Hide();
                    SilverlightBI.Library.MenuItem theMenuItem = s2 as SilverlightBI.Library.MenuItem;
                    if (theMenuItem == null) return;
                    if (!(theMenuItem.Tag is int)) return;
                    // Quarter gauges are built 300x300, the same as full circular gauges.
                    g = CreateGauge((int)theMenuItem.Tag, 300, 300, false);

                    double elementWidth = 400;
                    double elementHeight = 300;

                    AddDashboardElement(g, new Point(), elementWidth, elementHeight, -1, true);
                };
                mi1.Items.Add(mi2);
            }
            contextMenu.Items.Add(mi1);

            // Horizontal linear previews are 24x12, with style 22 on the family header.
            g = CreateNewLinearGauge(22, 24, 12);
            if (g.LinearScales.Count > 0 && g.LinearScales[0].ScaleLabels != null)
                g.LinearScales[0].ScaleLabels.Visibility = System.Windows.Visibility.Collapsed;
            mi1 = new SilverlightBI.Library.MenuItem(g, TalteVo.Translate("rsHorizontalLinearGauge", "Horizontal Linear Gauge"), MainCanvas);
            for (l = 20; l < 24; l++)
            {
                g = CreateNewLinearGauge(l, 24, 12);
                if (g.LinearScales.Count > 0 && g.LinearScales[0].ScaleLabels != null)
                    g.LinearScales[0].ScaleLabels.Visibility = System.Windows.Visibility.Collapsed;
                // Ids 20 to 23 map to Style 1 to 4 by subtracting 19.
                mi2 = new SilverlightBI.Library.MenuItem(g, TalteVo.Translate("rsStyle", "Style") + " " + ((int)(l - 19)).ToString(), MainCanvas);
                mi2.Tag = l;
                mi2.Click += delegate(object s2, EventArgs e2)
                {
                    contextMenu.Hide();
                    SilverlightBI.Library.MenuItem theMenuItem = s2 as SilverlightBI.Library.MenuItem;
                    if (theMenuItem == null) return;
                    if (!(theMenuItem.Tag is int)) return;
                    // Both linear families pass true as CreateGauge's last argument; all three
                    // circular families pass false. Horizontal gauges are 300x100.
                    g = CreateGauge((int)theMenuItem.Tag, 300, 100, true);

                    double elementWidth = 400;
                    double elementHeight = 300;

                    AddDashboardElement(g, new Point(), elementWidth, elementHeight, -1, true);
                };
                mi1.Items.Add(mi2);
            }
            contextMenu.Items.Add(mi1);

            // Vertical linear previews use the swapped 12x24 shape, with style 14 on the header.
            g = CreateNewLinearGauge(14, 12, 24);
            if (g.LinearScales.Count > 0 && g.LinearScales[0].ScaleLabels != null)
                g.LinearScales[0].ScaleLabels.Visibility = System.Windows.Visibility.Collapsed;
            mi1 = new SilverlightBI.Library.MenuItem(g, TalteVo.Translate("rsVerticalLinearGauge", "Vertical Linear Gauge"), MainCanvas);
            for (m = 10; m < 15; m++)
            {
                g = CreateNewLinearGauge(m, 12, 24);
                if (g.LinearScales.Count > 0 && g.LinearScales[0].ScaleLabels != null)
                    g.LinearScales[0].ScaleLabels.Visibility = System.Windows.Visibility.Collapsed;
                // Ids 10 to 14 map to Style 1 to 5 by subtracting 9.
                mi2 = new SilverlightBI.Library.MenuItem(g, TalteVo.Translate("rsStyle", "Style") + " " + ((int)(m - 9)).ToString(), MainCanvas);
                mi2.Tag = m;
                mi2.Click += delegate(object s2, EventArgs e2)
                {
                    contextMenu.Hide();
                    SilverlightBI.Library.MenuItem theMenuItem = s2 as SilverlightBI.Library.MenuItem;
                    if (theMenuItem == null) return;
                    if (!(theMenuItem.Tag is int)) return;
                    // Vertical gauges are built 100x300, tall and narrow.
                    g = CreateGauge((int)theMenuItem.Tag, 100, 300, true);

                    double elementWidth = 400;
                    double elementHeight = 300;

                    AddDashboardElement(g, new Point(), elementWidth, elementHeight, -1, true);
                };
                mi1.Items.Add(mi2);
            }
            contextMenu.Items.Add(mi1);
            // Locate the menu so it's aligned under the button clicked
            var ttv = btn.TransformToVisual(LayoutRoot);
            // The button's top-left and bottom-right corners are mapped into LayoutRoot
            // coordinates. The menu then opens 2 px right of the button's left edge and 12 px
            // below its bottom.
            Rect r = new Rect(ttv.Transform(new Point(0, 0)), ttv.Transform(new Point(btn.ActualWidth, btn.ActualHeight)));
            contextMenu.Position = new Point(r.Left + 2, r.Bottom + 12);
            contextMenu.ShowContextMenu();
        }

        /// <summary>
        /// Attaches the right-click handlers to a placed dashboard element so it can be selected
        /// and given its context menu.
        /// </summary>
        internal void AddEvents(FrameworkElement fe)
        {
              fe.MouseRightButtonDown += new MouseButtonEventHandler(element_MouseRightButtonDown);
              fe.MouseRightButtonUp += new MouseButtonEventHandler(element_MouseRightButtonUp);
         }

        void element_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // In Silverlight, handling the right-button down event suppresses the built-in plug-in
            // menu and lets the matching MouseRightButtonUp arrive.
            e.Handled = true;
        }

        void element_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // In show mode the event is left unhandled and nothing is selected.
            if (IsInShowMode) return;
            e.Handled = true;
            FrameworkElement fe = sender as FrameworkElement;
            // Selects the element before the menu opens, so the menu's actions follow the element
            // that was clicked.
            dragResizeManager.SelectItem(fe, true);
            // The position is taken relative to MainCanvas and passed on as the menu's anchor.
            Point mousePoint = e.GetSafePosition(MainCanvas);
            ShowContextMenu(fe, mousePoint);
        }

        /// <summary>
        /// Expects a DropTarget whose Content is a Border that wraps the real element. Any other
        /// shape returns without showing a menu. Edit is offered only for gauges; Delete, Refresh
        /// and Properties are always added, in that order.
        /// </summary>
        void ShowContextMenu(object sender, Point position)
        {
            if (!(sender is DropTarget)) return;
            DropTarget dropTarget = sender as DropTarget;
            if (!(dropTarget.Content is Border))
                return;
            FrameworkElement fe = dropTarget.Content as Border;
            if (((Border)fe).Child == null) return;
            if (!(((Border)fe).Child is FrameworkElement)) return;
            fe = ((Border)fe).Child as FrameworkElement;
           
            // A NaN coordinate cannot place the menu, so no menu is shown.
            if (double.IsNaN(position.X) || double.IsNaN(position.Y)) return;
            contextMenu.Items.Clear();
            SilverlightBI.Library.MenuItem mi;
                if (fe is SilverlightGauges.Gauge)
                {
                   
                    mi = new SilverlightBI.Library.MenuItem(TalteVo.Translate("rsEdit", "Edit"), "/SilverlightBI;component/Images/gaugeedit.png", DashboardCanvas);
                    mi.Click += delegate(object s, EventArgs eventargs)
                    {
                        // Each handler uses the inner element fe, not the DropTarget wrapper.
                        EditGauge(fe as SilverlightGauges.Gauge);
                    };
                    contextMenu.Items.Add(mi);

                }
            mi = new SilverlightBI.Library.MenuItem(TalteVo.Translate("rsDelete", "Delete"), "/SilverlightBI;component/Images/delete.png", DashboardCanvas);
            mi.Click += delegate(object s, EventArgs eventargs)
            {
                // Removes the wrapper from the canvas and also drops its drag/resize manager
                // entry, so the manager keeps no entry for the removed element.
                DashboardCanvas.Children.Remove(dropTarget);
                DragResizeElementManager dm = dragResizeManager.GetElementManager(dropTarget);
                dragResizeManager.RemoveElementManager(dm);
            };
            contextMenu.Items.Add(mi);
            mi = new SilverlightBI.Library.MenuItem(TalteVo.Translate("rsRefresh", "Refresh"), "/SilverlightBI;component/Images/refresh.png", DashboardCanvas);
            mi.Click += delegate(object s, EventArgs eventargs)
            {
                // Refresh sends a fresh XMLA request for the wrapped element.
                MakeXmlaRequest(fe);
            };
            contextMenu.Items.Add(mi);
            mi = new SilverlightBI.Library.MenuItem(TalteVo.Translate("rsProperties", "Properties"), "/SilverlightBI;component/Images/description.png", DashboardCanvas);
            mi.Click += delegate(object s, EventArgs eventargs)
            {
                ShowProperties();
            };
            contextMenu.Items.Add(mi);
            // The menu opens 2 px right of and below the click point.
            contextMenu.Position = new Point(position.X + 2, position.Y + 2);
            contextMenu.ShowContextMenu();
                
        }
        /// <summary>
        /// Shared Click handler for the new-element toolbar buttons. Only ToolbarButton senders are
        /// passed on, and the button's Name then chooses the element.
        /// </summary>
        private void menuNewDashboardElement_Click(object sender, RoutedEventArgs e)
        {
            if (!(sender is ToolbarButton)) return;
            ToolbarButton btn = sender as ToolbarButton;
            createDashboardElement(btn);
        }
        /// <summary>
        /// Shared handler for the alignment, sizing, spacing, z-order and grid buttons. The sender
        /// is compared by reference with each named toolbar field, and the matching
        /// dragResizeManager operation is run. A button with no match does nothing. Nothing runs
        /// before dragResizeManager exists.
        /// </summary>
        private void menuLayoutButton_Click(object sender, RoutedEventArgs e)
        {
            if (dragResizeManager == null) return;
            if (sender is ToolbarButton)
            {
                ToolbarButton button = sender as ToolbarButton;
                if (button == menuAlignLefts)
                {
                    dragResizeManager.AlignLefts();
                }
                else if (button == menuAlignCenters)
                {
                    dragResizeManager.AlignCenters();
                }
                else if (button == menuAlignRights)
                {
                    dragResizeManager.AlignRights();
                }
                else if (button == menuAlignTops)
                {
                    dragResizeManager.AlignTops();
                }
                else if (button == menuAlignMiddles)
                {
                    dragResizeManager.AlignMiddles();
                }
                else if (button == menuAlignBottoms)
                {
                    dragResizeManager.AlignBottoms();
                }
                else if (button == menuMakeSameWidth)
                {
                    dragResizeManager.MakeSameWidth();
                }
                else if (button == menuMakeSameHeight)
                {
                    dragResizeManager.MakeSameHeight();
                }
                else if (button == menuMakeSameSize)
                {
                    dragResizeManager.MakeSameSize();
                }
                else if (button == menuMakeHorizontalSpacingEqual)
                {
                    dragResizeManager.MakeHorizontalSpacingEqual();
                }
                else if (button == menuIncreaseHorizontalSpacing)
                {
                    dragResizeManager.IncreaseHorizontalSpacing();
                }
                else if (button == menuDecreaseHorizontalSpacing)
                {
                    dragResizeManager.DecreaseHorizontalSpacing();
                }
                else if (button == menuRemoveHorizontalSpacing)
                {
                    dragResizeManager.RemoveHorizontalSpacing();
                }
                else if (button == menuMakeVerticalSpacingEqual)
                {
                    dragResizeManager.MakeVerticalSpacingEqual();
                }
                else if (button == menuIncreaseVerticalSpacing)
                {
                    dragResizeManager.IncreaseVerticalSpacing();
                }
                else if (button == menuDecreaseVerticalSpacing)
                {
                    dragResizeManager.DecreaseVerticalSpacing();
                }
                else if (button == menuRemoveVerticalSpacing)
                {
                    dragResizeManager.RemoveVerticalSpacing();
                }
                else if (button == menuBringToFront)
                {
                    dragResizeManager.BringElementsToFront();
                }
                else if (button == menuSendToBack)
                {
                    dragResizeManager.SendElementsToBack();
                }
                else if (button == menuAlignToGrid)
                {
                    dragResizeManager.AlignToGrid();
                }
                else if (button == menuSizeToGrid)
                {
                    dragResizeManager.SizeToGrid();
                }
            }
            // The lock toggle is checked separately, since it is a ToolbarToggleButton rather than
            // a ToolbarButton.
            if (sender is ToolbarToggleButton)
            {
                ToolbarToggleButton tbb = sender as ToolbarToggleButton;
                if (tbb == menuLockObject)
                {
                    // Passes the manager's current IsLocked value to LockSelectedObjects.
                    dragResizeManager.LockSelectedObjects(dragResizeManager.IsLocked);
                }
            }
        }

        /// <summary>
        /// Snap modes act as one choice. Both flags are cleared, then the one named by the checked
        /// radio button is set. Any other name leaves snapping off.
        /// </summary>
        private void menuSnap_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            if (sender is RadioButton)
            {
                SnapToGrid = false;
                SnapToObject = false;
                RadioButton rb = sender as RadioButton;
                if (rb == null) return;
                if (rb.Name == "menuSnapToGrid")
                {
                    SnapToGrid = true;
                }
                else if (rb.Name == "menuSnapToObject")
                {
                    SnapToObject = true;
                }
            }
        }



    }
}
