using System;
using System.Windows;
using System.Windows.Controls;

namespace SilverlightBI.Library
{
    /// <summary>
    /// Hiding a popup window (its close button, or Hide) takes it out of its panel and raises
    /// PopupClosed; Show puts it back into that panel (OriginalParent).
    /// </summary>
    public partial class PopupWindow
    {
        public event EventHandler PopupClosed;

        public Panel OriginalParent { get; set; }

        public void Hide()
        {
            Panel panel = Parent as Panel;
            if (panel != null)
            {
                OriginalParent = panel;
                panel.Children.Remove(this);
            }
            Visibility = Visibility.Collapsed;
            if (PopupClosed != null)
                PopupClosed(this, EventArgs.Empty);
        }

        private void ReturnToParent()
        {
            if (Parent == null && OriginalParent != null)
                OriginalParent.Children.Add(this);
        }
    }
}
