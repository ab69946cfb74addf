// Stand-in for Silverlight's HtmlWindow.Navigate(Uri, target): the address opens with the system's handler,
// as Navigate(Uri) does (there is no browser page whose frame the target could name).
namespace System.Windows.Browser
{
    public partial class HtmlWindow
    {
        public void Navigate(Uri navigateToUri, string target)
        {
            Navigate(navigateToUri);
        }
    }
}
