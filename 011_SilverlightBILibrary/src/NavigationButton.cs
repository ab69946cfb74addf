using System;
using System.Windows.Controls;

namespace SilverlightBI.Library
{
    /// <summary>
    /// A link to an address outside the application (Report Builder, a report's action, a help page) that code
    /// follows without a click: out of the browser there is no host page to navigate, so the application opens
    /// the address as a clicked hyperlink does, in a new window.
    /// </summary>
    public class NavigationButton : HyperlinkButton
    {
        public NavigationButton(string url)
        {
            this.NavigateUri = new Uri(url, UriKind.RelativeOrAbsolute);
            this.TargetName = "_blank";
        }

        /// <summary>Opens the address.</summary>
        public void Navigate()
        {
            this.OnClick();
        }
    }
}
