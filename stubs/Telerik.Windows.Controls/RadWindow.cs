// Stand-in for Telerik's RadWindow (Telerik.Windows.Controls): a window inside the application's
// area (here a WPF Popup over the main window), with a header holding the minimize, maximize and
// close buttons (template parts PART_MinimizeButton, PART_MaximizeButton, PART_CloseButton, the
// header grid "Header"). Left and Top place it in the area (CenterScreen centres it when it opens);
// ShowDialog puts ModalBackground under it, which keeps the rest of the application from the mouse,
// and returns at once as Telerik's does. The header can be dragged to move the window; IsRestricted
// keeps it inside the area. Close raises PreviewClosed (which may cancel) and then Closed.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

namespace Telerik.Windows.Controls
{
    public enum ResizeMode
    {
        NoResize,
        CanMinimize,
        CanResize,
    }

    public class WindowPreviewClosedEventArgs : RoutedEventArgs
    {
        public bool? Cancel { get; set; }
    }

    public class WindowClosedEventArgs : RoutedEventArgs
    {
        public bool? DialogResult { get; set; }
    }

    public partial class RadWindow : HeaderedContentControl
    {
        const string ChromeXaml =
            "<ControlTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' TargetType='HeaderedContentControl'>" +
            "<Border Background='White' BorderBrush='#FF6F8196' BorderThickness='1' CornerRadius='2'><DockPanel>" +
            "<Grid x:Name='Header' DockPanel.Dock='Top' Background='#FFE4EAF1'>" +
            "<ContentPresenter ContentSource='Header' Margin='6,3,66,3' VerticalAlignment='Center'/>" +
            "<StackPanel Orientation='Horizontal' HorizontalAlignment='Right' Margin='3'>" +
            "<Button x:Name='PART_MinimizeButton' Content='_' Width='18' Height='16'/>" +
            "<Button x:Name='PART_MaximizeButton' Content='[]' Width='18' Height='16'/>" +
            "<Button x:Name='PART_CloseButton' Content='x' Width='18' Height='16'/></StackPanel></Grid>" +
            "<ContentPresenter/></DockPanel></Border></ControlTemplate>";

        public static readonly DependencyProperty LeftProperty =
            DependencyProperty.Register("Left", typeof(double), typeof(RadWindow), new PropertyMetadata(0d, (d, e) => Canvas.SetLeft((UIElement)d, (double)e.NewValue)));

        public static readonly DependencyProperty TopProperty =
            DependencyProperty.Register("Top", typeof(double), typeof(RadWindow), new PropertyMetadata(0d, (d, e) => Canvas.SetTop((UIElement)d, (double)e.NewValue)));

        public static readonly DependencyProperty WindowStateProperty =
            DependencyProperty.Register("WindowState", typeof(WindowState), typeof(RadWindow), new PropertyMetadata(WindowState.Normal, (d, e) => ((RadWindow)d).ApplyWindowState()));

        Popup popup;
        Canvas area;
        Border modal;
        Point dragStart;
        Size normalSize = new Size(double.NaN, double.NaN);
        Point normalPlace;

        public event EventHandler<WindowPreviewClosedEventArgs> PreviewClosed;
        public event EventHandler<WindowClosedEventArgs> Closed;

        public RadWindow()
        {
            Template = (ControlTemplate)XamlReader.Parse(ChromeXaml);
            ModalBackground = new SolidColorBrush(Color.FromArgb(0x80, 0, 0, 0));
            ResizeMode = ResizeMode.CanResize;
        }

        public double Left
        {
            get { return (double)GetValue(LeftProperty); }
            set { SetValue(LeftProperty, value); }
        }

        public double Top
        {
            get { return (double)GetValue(TopProperty); }
            set { SetValue(TopProperty, value); }
        }

        public WindowState WindowState
        {
            get { return (WindowState)GetValue(WindowStateProperty); }
            set { SetValue(WindowStateProperty, value); }
        }

        public WindowStartupLocation WindowStartupLocation { get; set; }

        public ResizeMode ResizeMode { get; set; }

        /// <summary>Keeps the window inside the application's area when it is moved.</summary>
        public bool IsRestricted { get; set; }

        /// <summary>The brush under a modal window, over the rest of the application.</summary>
        public Brush ModalBackground { get; set; }

        /// <summary>True while the user drags the window's size (this stand-in has no resize grip: false).</summary>
        public bool IsResizing { get; private set; }

        public bool IsOpen
        {
            get { return popup != null; }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            var close = GetTemplateChild("PART_CloseButton") as Button;
            if (close != null)
                close.Click += (s, e) => Close();
            var minimize = GetTemplateChild("PART_MinimizeButton") as Button;
            if (minimize != null)
            {
                minimize.Click += (s, e) => WindowState = WindowState.Minimized;
                minimize.IsEnabled = ResizeMode != ResizeMode.NoResize;
            }
            var maximize = GetTemplateChild("PART_MaximizeButton") as Button;
            if (maximize != null)
            {
                maximize.Click += (s, e) => WindowState = WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized;
                maximize.IsEnabled = ResizeMode == ResizeMode.CanResize;
            }
            var header = GetTemplateChild("Header") as FrameworkElement;
            if (header != null)
            {
                header.MouseLeftButtonDown += (s, e) => { dragStart = e.GetPosition(area); header.CaptureMouse(); };
                header.MouseLeftButtonUp += (s, e) => header.ReleaseMouseCapture();
                header.MouseMove += (s, e) =>
                {
                    if (!header.IsMouseCaptured || WindowState != WindowState.Normal)
                        return;
                    var p = e.GetPosition(area);
                    MoveTo(Left + p.X - dragStart.X, Top + p.Y - dragStart.Y);
                    dragStart = p;
                };
            }
        }

        public void Show()
        {
            Open(false);
        }

        public void ShowDialog()
        {
            Open(true);
        }

        public void Close()
        {
            if (popup == null)
                return;
            var preview = new WindowPreviewClosedEventArgs();
            if (PreviewClosed != null)
                PreviewClosed(this, preview);
            if (preview.Cancel == true)
                return;
            popup.IsOpen = false;
            area.Children.Clear();
            popup = null;
            if (Closed != null)
                Closed(this, new WindowClosedEventArgs { DialogResult = DialogResult });
        }

        protected virtual void OnWindowStateChanged(EventArgs args)
        {
        }

        void Open(bool modal)
        {
            if (popup != null)
                return;
            var host = Application.Current != null ? Application.Current.MainWindow : null;
            area = new Canvas();
            if (host != null)
            {
                var content = host.Content as FrameworkElement ?? host;
                area.Width = content.ActualWidth;
                area.Height = content.ActualHeight;
            }
            if (modal)
            {
                this.modal = new Border { Background = ModalBackground, Width = area.Width, Height = area.Height };
                area.Children.Add(this.modal);
            }
            area.Children.Add(this);
            popup = new Popup { Child = area, PlacementTarget = host, Placement = System.Windows.Controls.Primitives.PlacementMode.Relative, StaysOpen = true, AllowsTransparency = true };
            popup.IsOpen = true;
            // CenterOwner gets the same centring in the main window's area as CenterScreen here.
            // In Telerik's window, CenterOwner centres over the owner window and CenterScreen over
            // the screen.
            if (WindowStartupLocation == WindowStartupLocation.CenterScreen || WindowStartupLocation == WindowStartupLocation.CenterOwner)
            {
                Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                MoveTo((area.Width - DesiredSize.Width) / 2, (area.Height - DesiredSize.Height) / 2);
            }
            Focus();
        }

        void MoveTo(double left, double top)
        {
            if (IsRestricted && area != null && !double.IsNaN(area.Width))
            {
                left = Math.Max(0, Math.Min(left, area.Width - ActualWidth));
                top = Math.Max(0, Math.Min(top, area.Height - ActualHeight));
            }
            Left = left;
            Top = top;
        }

        void ApplyWindowState()
        {
            if (WindowState == WindowState.Maximized && area != null)
            {
                normalSize = new Size(Width, Height);
                normalPlace = new Point(Left, Top);
                Left = 0;
                Top = 0;
                Width = area.Width;
                Height = area.Height;
            }
            else if (WindowState == WindowState.Normal)
            {
                Width = normalSize.Width;
                Height = normalSize.Height;
                Left = normalPlace.X;
                Top = normalPlace.Y;
            }
            Visibility = WindowState == WindowState.Minimized ? Visibility.Collapsed : Visibility.Visible;
            OnWindowStateChanged(EventArgs.Empty);
        }
    }
}
