// Stand-in for Telerik's DataTemplateSelector (Telerik.Windows.Controls), the Silverlight controls' template
// selector: WPF's own chooses the template for an item.
namespace Telerik.Windows.Controls
{
    public class DataTemplateSelector : System.Windows.Controls.DataTemplateSelector
    {
    }
}
