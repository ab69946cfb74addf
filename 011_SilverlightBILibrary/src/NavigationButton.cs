using System;
using System.Windows.Controls;

namespace SilverlightBI.Library
{
    /// <summary>
    /// Opens an address from code (a link button clicked programmatically, as a user-initiated navigation):
    /// in a new browser window, or in the window that Navigate's target names.
    /// </summary>
    public class NavigationButton : HyperlinkButton
    {
        public NavigationButton(string url)
        {
            NavigateUri = new Uri(url, UriKind.RelativeOrAbsolute);
            TargetName = "_blank";
        }

        public void Navigate(string target = null)
        {
            if (!string.IsNullOrEmpty(target))
                TargetName = target;
            OnClick();
        }
    }
}
