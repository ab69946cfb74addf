// Stand-in for the Silverlight SDK's System.Windows.Controls.HierarchicalDataTemplate: the template of a tree's item
// that also names the item's children (ItemsSource); WPF's System.Windows.HierarchicalDataTemplate does that work.
namespace System.Windows.Controls
{
    public class HierarchicalDataTemplate : System.Windows.HierarchicalDataTemplate
    {
    }
}
