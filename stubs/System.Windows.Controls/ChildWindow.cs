// Stand-in for the Silverlight SDK's System.Windows.Controls.ChildWindow: a modal window drawn over
// the application (here in a WPF Popup over the main window, behind a grey overlay), with a title
// bar and close button. Show opens it; Close, or setting DialogResult, raises Closing (which may
// cancel) and then Closed.
using System.ComponentModel;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public partial class ChildWindow : ContentControl
    {
        const string ChromeXaml =
            "<ControlTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' TargetType='ContentControl'>" +
            "<Border Background='White' BorderBrush='#FF6F8196' BorderThickness='1' CornerRadius='2'><DockPanel>" +
            "<Grid DockPanel.Dock='Top' Background='#FFE4EAF1'>" +
            "<ContentPresenter Content='{Binding Title, RelativeSource={RelativeSource TemplatedParent}}' Margin='6,3,24,3'/>" +
            "<Button x:Name='CloseButton' Content='x' HorizontalAlignment='Right' Width='18' Height='16' Margin='3'/></Grid>" +
            "<ContentPresenter Margin='6'/></DockPanel></Border></ControlTemplate>";

        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(object), typeof(ChildWindow), null);

        Popup popup;
        bool? dialogResult;

        public event EventHandler<CancelEventArgs> Closing;
        public event EventHandler Closed;

        public ChildWindow()
        {
            Template = (ControlTemplate)XamlReader.Parse(ChromeXaml);
        }

        public object Title
        {
            get { return GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public bool? DialogResult
        {
            get { return dialogResult; }
            set
            {
                dialogResult = value;
                Close();
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            var close = GetTemplateChild("CloseButton") as Button;
            if (close != null)
                close.Click += (s, e) => DialogResult = false;
        }

        public void Show()
        {
            if (popup != null)
                return;
            var area = Application.Current != null ? Application.Current.MainWindow : null;
            var overlay = new Grid { Background = new SolidColorBrush(Color.FromArgb(0x40, 0, 0, 0)) };
            if (area != null)
            {
                // The overlay takes the main window's size once, at Show, and keeps it if the
                // window is resized later. Silverlight's ChildWindow instead resizes its overlay
                // whenever the application's content is resized.
                overlay.Width = area.ActualWidth;
                overlay.Height = area.ActualHeight;
            }
            HorizontalAlignment = HorizontalAlignment.Center;
            VerticalAlignment = VerticalAlignment.Center;
            overlay.Children.Add(this);
            popup = new Popup { Child = overlay, PlacementTarget = area, Placement = PlacementMode.Center, StaysOpen = true };
            popup.IsOpen = true;
        }

        public void Close()
        {
            if (popup == null)
                return;
            var args = new CancelEventArgs();
            if (Closing != null)
                Closing(this, args);
            if (args.Cancel)
                return;
            popup.IsOpen = false;
            ((Grid)popup.Child).Children.Remove(this);
            popup = null;
            if (Closed != null)
                Closed(this, EventArgs.Empty);
        }
    }
}
