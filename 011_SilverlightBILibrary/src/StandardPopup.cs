using System.Windows;
using System.Windows.Controls;

namespace SilverlightBI.Library
{
    /// <summary>
    /// Popup drawn inside the given panel (the menus' canvas) instead of a separate Silverlight
    /// Popup, as SilverlightMaps' StandardPopup does inside the map: it is in that panel only while
    /// open, at HorizontalOffset/VerticalOffset (Canvas.Left/Top).
    /// </summary>
    public class StandardPopup : ContentControl
    {
        private Panel parent;

        public StandardPopup(Panel parent)
        {
            this.parent = parent;
            this.Visibility = Visibility.Collapsed;
        }

        public UIElement Child
        {
            get { return this.Content as UIElement; }
            set { this.Content = value; }
        }

        public double HorizontalOffset
        {
            get { return (double)this.GetValue(Canvas.LeftProperty); }
            set { this.SetValue(Canvas.LeftProperty, value); }
        }

        public double VerticalOffset
        {
            get { return (double)this.GetValue(Canvas.TopProperty); }
            set { this.SetValue(Canvas.TopProperty, value); }
        }

        public bool IsOpen
        {
            get { return this.Visibility == Visibility.Visible; }
            set
            {
                if (value && this.Visibility != Visibility.Visible)
                {
                    parent.Children.Add(this);
                    this.Visibility = Visibility.Visible;
                }
                else if (!value && this.Visibility != Visibility.Collapsed)
                {
                    parent.Children.Remove(this);
                    this.Visibility = Visibility.Collapsed;
                }
            }
        }
    }
}
