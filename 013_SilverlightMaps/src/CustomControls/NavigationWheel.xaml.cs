/*
 * Puts a navigation wheel over the map: arrow buttons pan it, zoom buttons drive the map
 * container's zoom timer, and an embedded navToolbar handles labels, Bing layer, options and image
 * export. Pressing an arrow captures the mouse, records the direction in sourceID and starts
 * timerRepeat. Each tick then shifts the main map panel and every back panel by the same step,
 * until release or loss of capture resets sourceID to -1 and stops the timer. Setting MainMap
 * before the control loads lets the Loaded and first LayoutUpdated handlers pass the token,
 * bindings and visibility from the map's Configuration.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;

using SilverlightMaps.Utils;
using static SilverlightMaps.Utils.Converters;

namespace SilverlightMaps.CustomControls
{
    public partial class NavigationWheel : UserControl
    {
        /// <summary>
        /// Ticks every 20 ms and each tick moves the panels 10 px, so holding an arrow pans about
        /// 500 px per second.
        /// </summary>
        internal DispatcherTimer timerRepeat =
            new DispatcherTimer() { Interval = TimeSpan.FromMilliseconds(20) };

        internal Map _MainMap;
        internal MapContainer _MapContainer;

        /// <summary>
        /// Current pan direction read by timer_Tick: -1 idle, 0 left, 1 right, 2 up, 3 down; any
        /// other value makes a tick do nothing.
        /// </summary>
        private int sourceID = -1;

        public static string GetStyleTag(DependencyObject obj)
        {
            return (string)obj.GetValue(StyleTagProperty);
        }

        public static void SetStyleTag(DependencyObject obj, string value)
        {
            obj.SetValue(StyleTagProperty, value);
        }

        /// <summary>
        /// Attached string property registered with a null default; GetStyleTag and SetStyleTag are
        /// its static accessors.
        /// </summary>
        public static readonly DependencyProperty StyleTagProperty =
            DependencyProperty.RegisterAttached("StyleTag",
                typeof(string),
                typeof(NavigationWheel),
                new PropertyMetadata(null));

        public Map MainMap
        {
            get { return _MainMap; }
            // Also hands the map to navToolbar so the toolbar and the wheel act on the same map.
            set
            {
                _MainMap = value;

                navToolbar.MainMap = value;
            }
        }

        public MapContainer MapContainer
        {
            get { return _MapContainer; }
        }

        public NavigationWheel()
        {
            this.InitializeComponent();

            Loaded += new RoutedEventHandler(NavigationWheel_Loaded);
        }

        private void NavigationWheel_Loaded(object sender, RoutedEventArgs e)
        {
            // The viewer token is only passed when a map was assigned before Loaded; a map set
            // later never gets it here.
            if (this._MainMap != null)
                this.MainMap.MapControl.ctrVEViewer.SetToken(this.MainMap.Configuration.BingToken);

            // Every arrow gets the same up and lost-capture handlers, which stop panning; only the
            // down handler differs, picking the direction.
            LayoutUpdated += new EventHandler(NavigationWheel_LayoutUpdated);
            this.timerRepeat.Tick += new EventHandler(timer_Tick);

            this.btnBottomArrow.MouseLeftButtonUp += new MouseButtonEventHandler(btnArrow_MouseLeftButtonUp);
            this.btnBottomArrow.MouseLeftButtonDown += new MouseButtonEventHandler(btnBottomArrow_MouseLeftButtonDown);
            this.btnBottomArrow.LostMouseCapture += new MouseEventHandler(btnArrow_LostMouseCapture);

            this.btnTopArrow.MouseLeftButtonUp += new MouseButtonEventHandler(btnArrow_MouseLeftButtonUp);
            this.btnTopArrow.LostMouseCapture += new MouseEventHandler(btnArrow_LostMouseCapture);
            this.btnTopArrow.MouseLeftButtonDown += new MouseButtonEventHandler(btnTopArrow_MouseLeftButtonDown);

            this.btnLeftArrow.MouseLeftButtonUp += new MouseButtonEventHandler(btnArrow_MouseLeftButtonUp);
            this.btnLeftArrow.LostMouseCapture += new MouseEventHandler(btnArrow_LostMouseCapture);
            this.btnLeftArrow.MouseLeftButtonDown += new MouseButtonEventHandler(btnLeftArrow_MouseLeftButtonDown);

            this.btnRightArrow.MouseLeftButtonUp += new MouseButtonEventHandler(btnArrow_MouseLeftButtonUp);
            this.btnRightArrow.LostMouseCapture += new MouseEventHandler(btnArrow_LostMouseCapture);
            this.btnRightArrow.MouseLeftButtonDown += new MouseButtonEventHandler(btnRightArrow_MouseLeftButtonDown);

            // The wheel stays collapsed when no map is set or the map uses Bing maps, and is
            // visible only for a set map that does not.
            this.Visibility = (MainMap == null || MainMap.UseBingMaps) ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// Ends panning the same way as a button release, so losing capture without a button-up
        /// still stops the timer.
        /// </summary>
        private void btnArrow_LostMouseCapture(object sender, MouseEventArgs e)
        {
            this.sourceID = -1;
            timerRepeat.Stop();
        }

        private void NavigationWheel_LayoutUpdated(object sender, EventArgs e)
        {
            // Detaches itself first so the bindings below are made only on the first layout pass;
            // the removal matches because both delegates point to the same method on this
            // instance.
            LayoutUpdated -= new EventHandler(NavigationWheel_LayoutUpdated);
            if (MainMap == null)
                return;
            // Binds the toolbar's IsHideLabels to the Configuration's ShowLabels value, then
            // copies the current ShowBingMaps flag once, without a binding.
            this.navToolbar.SetBinding(NavToolbar.IsHideLabelsProperty, MainMap.Configuration, "ShowLabels");
            this.navToolbar.SetBingMapVisibility(MainMap.Configuration.ShowBingMaps);
            // The toolbar's visibility follows the NavMenuToolbar flag, turned into a Visibility
            // by BoolToVisibilityConverter.
            navToolbar.SetBinding(NavToolbar.VisibilityProperty, MainMap.Configuration, "NavMenuToolbar", new BoolToVisibilityConverter());
        }

        private void btnTopArrow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            sourceID = 2;
            // Capturing the mouse lets the button-up reach this button even after the pointer has
            // left it, so the timer is always stopped on release.
            btnTopArrow.CaptureMouse();
            timerRepeat.Start();
        }

        private void btnBottomArrow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            sourceID = 3;
            btnBottomArrow.CaptureMouse();
            timerRepeat.Start();
        }

        private void btnLeftArrow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            sourceID = 0;
            btnLeftArrow.CaptureMouse();
            timerRepeat.Start();
        }

        private void btnRightArrow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            sourceID = 1;
            btnRightArrow.CaptureMouse();
            timerRepeat.Start();
        }

        private void btnArrow_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            sourceID = -1;
            timerRepeat.Stop();
        }

        /// <summary>
        /// Moves the map panel and each back panel by the same 10 px so they stay aligned; e.g.
        /// with sourceID 1 and a map at Left 100, one tick puts it at 110.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            switch (sourceID)
            {
                case 0:
                    // Left arrow decreases Canvas.Left, moving the content left; the top and
                    // bottom cases do the same on Canvas.Top.
                    Canvas.SetLeft(MapContainer.pnlMap, Canvas.GetLeft(MapContainer.pnlMap) - 10);
                    foreach (var cnv in MainMap.pnlMapContainer.GetBackPanelList())
                        Canvas.SetLeft(cnv, Canvas.GetLeft(cnv) - 10);
                    break;
                case 1:
                    Canvas.SetLeft(MapContainer.pnlMap, Canvas.GetLeft(MapContainer.pnlMap) + 10);
                    foreach (var cnv in MainMap.pnlMapContainer.GetBackPanelList())
                        Canvas.SetLeft(cnv, Canvas.GetLeft(cnv) + 10);
                    break;
                case 2:
                    Canvas.SetTop(MapContainer.pnlMap, Canvas.GetTop(MapContainer.pnlMap) - 10);
                    foreach (var cnv in MainMap.pnlMapContainer.GetBackPanelList())
                        Canvas.SetTop(cnv, Canvas.GetTop(cnv) - 10);
                    break;
                case 3:
                    Canvas.SetTop(MapContainer.pnlMap, Canvas.GetTop(MapContainer.pnlMap) + 10);
                    foreach (var cnv in MainMap.pnlMapContainer.GetBackPanelList())
                        Canvas.SetTop(cnv, Canvas.GetTop(cnv) + 10);
                    break;
            }
        }

        private void navToolbar_ExportImage(object sender, RoutedEventArgs e)
        {
            if (MainMap != null)
                MainMap.ExportImage();
        }

        private void navToolbar_SwithToOptions(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                ToggleButton tb = (ToggleButton)sender;
                // Expects sender to be a ToggleButton whose IsChecked holds true or false; the
                // toggle's state shows or hides the options panel.
                MainMap.pnlOptionContainer.ShowOptions(tb.IsChecked.Value);
            }
        }

        private void navToolbar_ShowHideLabels(object sender, RoutedEventArgs e)
        {
            // Copies the toggle state into Configuration.ShowLabels, the same value the toolbar's
            // IsHideLabels is bound to.
            MainMap.Configuration.ShowLabels = (sender as ToggleButton).IsChecked.Value;
        }

        private void navToolbar_BingMap(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                ToggleButton tb = (ToggleButton)sender;

                if (tb.IsChecked.Value)
                    MainMap.MapControl.pnlVEViewer.Show();
                else
                    MainMap.MapControl.pnlVEViewer.Hide();
            }
        }

        private void btnZoomIn_Click(object sender, RoutedEventArgs e)
        {
            // Zoom in asks the container's zoom timer to move zoomBy from 0 to 0.2 with a positive
            // delta; zoom out below uses the same values reversed with delta -1.
            this.MapContainer.delta = 1;
            this.MapContainer.zoomByTarget = 0.2;
            this.MapContainer.zoomBy = 0;

            // Stopping and starting again restarts the zoom timer with the fields just set, also
            // when a zoom is still running.
            this.MapContainer.timerZoom.Stop();
            this.MapContainer.timerZoom.Start();
        }

        private void btnZoomOut_Click(object sender, RoutedEventArgs e)
        {
            this.MapContainer.delta = -1;
            this.MapContainer.zoomByTarget = 0;
            this.MapContainer.zoomBy = 0.2;

            this.MapContainer.timerZoom.Stop();
            this.MapContainer.timerZoom.Start();
        }

        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            // Passes true to the container's ResetZoom, which does the reset itself.
            this.MapContainer.ResetZoom(true);
        }
    }
}
