using System.Windows;
using System.Windows.Controls.Primitives;

namespace SilverlightBI.Library
{
    /// <summary>
    /// A floating popup window (new PopupWindow(true)) moves by its title bar and sizes by its corner.
    /// CloseButtonVisibility and PinButtonVisibility show or hide its title bar's buttons; while the pin is
    /// down the window keeps its place.
    /// </summary>
    public partial class PopupWindow
    {
        private bool pinHooked, movableBeforePin;

        public PopupWindow(bool isFloating) : this()
        {
            CanMove = isFloating;
            CanResize = isFloating;
        }

        public Visibility CloseButtonVisibility
        {
            get { var close = Part("CloseButton"); return close == null ? Visibility.Collapsed : close.Visibility; }
            set { var close = Part("CloseButton"); if (close != null) close.Visibility = value; }
        }

        public Visibility PinButtonVisibility
        {
            get { var pin = Part("PinButton"); return pin == null ? Visibility.Collapsed : pin.Visibility; }
            set
            {
                var pin = Part("PinButton") as ToggleButton;
                if (pin == null)
                    return;
                pin.Visibility = value;
                if (pinHooked)
                    return;
                pinHooked = true;
                pin.Checked += (s, e) => { movableBeforePin = CanMove; CanMove = false; };
                pin.Unchecked += (s, e) => CanMove = movableBeforePin;
            }
        }

        private FrameworkElement Part(string name)
        {
            ApplyTemplate();
            return GetTemplateChild(name) as FrameworkElement;
        }
    }
}
