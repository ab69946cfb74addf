// Stand-ins for Telerik's RadToolBar and RadComboBox (Telerik.Windows.Controls) on WPF's ToolBar and ComboBox,
// and the tree's ContainerBindingCollection (a resource of the reports explorer's XAML), kept as a list.
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadToolBar : ToolBar
    {
    }

    public class RadComboBox : ComboBox
    {
    }

    public class ContainerBindingCollection : Collection<object>
    {
    }
}
