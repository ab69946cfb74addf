using System.Windows;
using System.Windows.Controls;

namespace SilverlightBI.Library
{
    /// <summary>
    /// PopupWindow(movable): a window that moves by its title bar and sizes by its corner. CloseButtonVisibility
    /// shows or hides the title bar's close button; PinButtonVisibility is kept for the chrome's pin button,
    /// which this chrome does not draw (the window stays where it is put).
    /// </summary>
    public partial class PopupWindow
    {
        public static readonly DependencyProperty PinButtonVisibilityProperty =
            DependencyProperty.Register("PinButtonVisibility", typeof(Visibility), typeof(PopupWindow), new PropertyMetadata(Visibility.Collapsed));

        private Visibility closeButtonVisibility = Visibility.Visible;

        public PopupWindow(bool movable)
            : this()
        {
            CanMove = CanResize = movable;
        }

        public Visibility CloseButtonVisibility
        {
            get { return closeButtonVisibility; }
            set
            {
                closeButtonVisibility = value;
                ApplyTemplate();
                var close = Template != null ? Template.FindName("CloseButton", this) as Button : null;
                if (close != null)
                    close.Visibility = value;
            }
        }

        public Visibility PinButtonVisibility
        {
            get { return (Visibility)GetValue(PinButtonVisibilityProperty); }
            set { SetValue(PinButtonVisibilityProperty, value); }
        }
    }
}
