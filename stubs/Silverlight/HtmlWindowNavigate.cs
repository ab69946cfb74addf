// Stand-in for Silverlight's HtmlWindow.Navigate(uri, target): the address in the browser window that the target
// names; here the system's browser opens it (there is no page of the host to replace).
namespace System.Windows.Browser
{
    public partial class HtmlWindow
    {
        public HtmlWindow Navigate(Uri navigateToUri, string target)
        {
            Navigate(navigateToUri);
            return this;
        }
    }
}
