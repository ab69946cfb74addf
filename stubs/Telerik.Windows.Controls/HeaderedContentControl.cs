// Stand-in for Telerik's HeaderedContentControl (Telerik.Windows.Controls), the base of its panes: WPF's.
namespace Telerik.Windows.Controls
{
    public class HeaderedContentControl : System.Windows.Controls.HeaderedContentControl
    {
    }
}
