// Stand-in for Silverlight's HtmlElement.Focus() of HtmlPage.Plugin: gives the plug-in (here the
// application's main window) the keyboard focus, as a control inside it can take the focus only then.
namespace System.Windows.Browser
{
    public partial class HtmlElement
    {
        public void Focus()
        {
            var window = Application.Current != null ? Application.Current.MainWindow : null;
            if (window != null)
                window.Activate();
        }
    }
}
