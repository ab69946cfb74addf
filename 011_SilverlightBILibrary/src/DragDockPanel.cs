/*
 * A panel that sits in a host's canvas and is laid out, maximized and reordered by that host.
 * Maximize and Restore go through the host's SetPanelStates, which calls SetState back on the
 * panels; with no host, only this panel's state changes. OnApplyTemplate picks up the template
 * parts and hooks the header's mouse events. A header drag moves the panel on the canvas step by
 * step while the mouse is captured, and on release gives the drop point to the host's DropPanel.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace SilverlightBI.Library
{
    /// <summary>
    /// One panel of a DragDockPanelHost: a header (icon, title, pin and maximize toggles) over its
    /// Content, styled by Themes/generic.xaml. Maximize/Restore ask the host to lay the panels out
    /// again; dragging the header over another panel swaps the two, unless either is pinned.
    /// </summary>
    [TemplatePart(Name = "PART_Header", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "PART_Icon", Type = typeof(Image))]
    [TemplatePart(Name = "PART_PinToggle", Type = typeof(ToggleButton))]
    [TemplatePart(Name = "PART_MaximizeToggle", Type = typeof(ToggleButton))]
    public class DragDockPanel : HeaderedContentControl
    {
        private string icon;
        private string iconOn;
        private Image iconImage;
        private ToggleButton maximizeToggle;
        private FrameworkElement header;
        /// <summary>
        /// Last mouse position relative to the Host, moved forward on each move so that each move
        /// adds only the step since the previous event.
        /// </summary>
        private Point dragStart;
        /// <summary>
        /// Set only by a press on an unpinned panel that has a host and got mouse capture; cleared
        /// on release.
        /// </summary>
        private bool dragging;

        /// <summary>The header's pin button (checked: the panel keeps its place).</summary>
        public ToggleButton pinToggle;

        public DragDockPanel()
        {
            DefaultStyleKey = typeof(DragDockPanel);
        }

        internal DragDockPanelHost Host { get; set; }

        /// <summary>Icon shown while the panel is not maximized.</summary>
        public string Icon
        {
            get { return icon; }
            set { icon = value; UpdateIcon(); }
        }

        /// <summary>Icon shown while the panel is maximized.</summary>
        public string IconOn
        {
            get { return iconOn; }
            set { iconOn = value; UpdateIcon(); }
        }

        /// <summary>
        /// Changed only through SetState, so it starts as Restored.
        /// </summary>
        public PanelState PanelState { get; private set; }

        public bool IsMaximized
        {
            get { return PanelState == PanelState.Maximized; }
        }

        public bool IsPinned
        {
            // False until the template supplies the pin toggle.
            get { return pinToggle != null && pinToggle.IsChecked == true; }
        }

        /// <summary>Makes this the host's large panel; the others are minimized beside it.</summary>
        public void Maximize()
        {
            if (Host != null)
                Host.SetPanelStates(this);
            else
                SetState(PanelState.Maximized);
        }

        /// <summary>Brings every panel of the host back to the even grid.</summary>
        public void Restore()
        {
            if (Host != null)
                Host.SetPanelStates(null);
            else
                SetState(PanelState.Restored);
        }

        /// <summary>
        /// Only records the state and syncs the toggle and icon; position and size come from the
        /// host's UpdatePanelLayout.
        /// </summary>
        internal void SetState(PanelState state)
        {
            PanelState = state;
            if (maximizeToggle != null)
                maximizeToggle.IsChecked = state == PanelState.Maximized;
            UpdateIcon();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Unhooks the old parts first, so a reapplied template leaves no handlers on stale
            // parts and no double handlers.
            if (maximizeToggle != null)
                maximizeToggle.Click -= MaximizeToggle_Click;
            if (header != null)
            {
                header.MouseLeftButtonDown -= Header_MouseLeftButtonDown;
                header.MouseMove -= Header_MouseMove;
                header.MouseLeftButtonUp -= Header_MouseLeftButtonUp;
            }
            header = GetTemplateChild("PART_Header") as FrameworkElement;
            iconImage = GetTemplateChild("PART_Icon") as Image;
            pinToggle = GetTemplateChild("PART_PinToggle") as ToggleButton;
            maximizeToggle = GetTemplateChild("PART_MaximizeToggle") as ToggleButton;
            if (maximizeToggle != null)
            {
                maximizeToggle.Click += MaximizeToggle_Click;
                // Syncs a new toggle with a state that may have been set before the template was
                // applied.
                maximizeToggle.IsChecked = IsMaximized;
            }
            if (header != null)
            {
                header.MouseLeftButtonDown += Header_MouseLeftButtonDown;
                header.MouseMove += Header_MouseMove;
                header.MouseLeftButtonUp += Header_MouseLeftButtonUp;
            }
            UpdateIcon();
        }

        private void UpdateIcon()
        {
            if (iconImage == null)
                return;
            // For example, a maximized panel whose IconOn is empty still shows Icon.
            string uri = IsMaximized && !string.IsNullOrEmpty(iconOn) ? iconOn : icon;
            iconImage.Source = string.IsNullOrEmpty(uri) ? null : new BitmapImage(new Uri(uri, UriKind.RelativeOrAbsolute));
        }

        private void MaximizeToggle_Click(object sender, RoutedEventArgs e)
        {
            // Reads the state before it changes, so the click flips it.
            if (IsMaximized)
                Restore();
            else
                Maximize();
        }

        private void Header_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (Host == null || IsPinned)
                return;
            dragStart = e.GetPosition(Host);
            // A refused capture leaves dragging false, so no move or release acts on it.
            dragging = header.CaptureMouse();
            // Raises the dragged panel over the others at z-index 0 until release.
            Canvas.SetZIndex(this, 1);
        }

        private void Header_MouseMove(object sender, MouseEventArgs e)
        {
            if (!dragging)
                return;
            Point p = e.GetPosition(Host);
            // For example, a panel at left 100 with the mouse going from x 50 to 62 moves to left
            // 112.
            Canvas.SetLeft(this, Canvas.GetLeft(this) + p.X - dragStart.X);
            Canvas.SetTop(this, Canvas.GetTop(this) + p.Y - dragStart.Y);
            dragStart = p;
        }

        private void Header_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!dragging)
                return;
            dragging = false;
            header.ReleaseMouseCapture();
            Canvas.SetZIndex(this, 0);
            // DropPanel lays the panels out again, so this panel snaps to its new place or back to
            // its old one.
            Host.DropPanel(this, e.GetPosition(Host));
        }
    }
}
