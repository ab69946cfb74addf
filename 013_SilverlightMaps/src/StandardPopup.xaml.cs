/*
 * Turns a ContentControl into a popup that lives on the main map's parentCanvas only while open:
 * opening adds it to that canvas and makes it visible, closing removes it and collapses it. Its
 * Visibility is the open flag, and its offsets are its Canvas.Left and Canvas.Top on that canvas.
 * It starts collapsed and off the canvas.
 */
using System.Windows;
using System.Windows.Controls;


namespace SilverlightMaps
{
    public class StandardPopup : ContentControl
    {
        private Map mainPage;

        public StandardPopup(Map parent)
        {
            this.mainPage = parent;
            this.Visibility = Visibility.Collapsed;
        }

        // The popup content
        public UIElement Child
        {
            get
            {
                return this.Content as UIElement;
            }
            set
            {
                this.Content = value;
            }
        }

        // Horizontal distance between map and popup
        public double HorizontalOffset
        {
            get
            {
                // Reads the Canvas.Left attached value, 0 when never set; it only affects
                // placement while the popup is a child of the canvas.
                return (double)this.GetValue(Canvas.LeftProperty);
            }
            set
            {
                ((UIElement)this).SetValue(Canvas.LeftProperty, value);
            }
        }

        // A boolean that indicates whether the popup is open or closed
        public bool IsOpen
        {
            get
            {
                return this.Visibility == Visibility.Visible;
            }
            set
            {
                // The visibility checks make repeated opens or closes do nothing, so the popup is
                // never added to the canvas twice or removed when it is not there.
                if (value)
                {
                    if (this.Visibility != Visibility.Visible)
                    {
                        mainPage.parentCanvas.Children.Add(this);
                        this.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    if (this.Visibility != Visibility.Collapsed)
                    {
                        mainPage.parentCanvas.Children.Remove(this);
                        this.Visibility = Visibility.Collapsed;
                    }
                }
            }
        }

        public Canvas MainCanvas
        {
            get
            {
                // The canvas the popup is added to when opened.
                return mainPage.parentCanvas;
            }
        }

        // Vertical distance between map and popup
        public double VerticalOffset
        {
            get
            {
                // Reads the Canvas.Top attached value, 0 when never set.
                return (double)this.GetValue(Canvas.TopProperty);
            }
            set
            {
                ((UIElement)this).SetValue(Canvas.TopProperty, value);
            }
        }
    }
}
