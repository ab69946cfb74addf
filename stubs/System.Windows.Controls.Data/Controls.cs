// Stand-ins for the controls of the Silverlight SDK's System.Windows.Controls assembly that WPF has under the same
// names: TabControl, TabItem, TreeView, GridSplitter and DatePicker, as WPF's, for the XAML that names them through
// the sdk xmlns. They are kept in this assembly, which the Silverlight projects see only under an alias, because the
// code names the SDK's ChildWindow (stubs/System.Windows.Controls) and WPF's TabItem, TreeView, ... directly.
extern alias wpf;

namespace System.Windows.Controls
{
    public class TabControl : wpf::System.Windows.Controls.TabControl
    {
    }

    public class TabItem : wpf::System.Windows.Controls.TabItem
    {
    }

    public class TreeView : wpf::System.Windows.Controls.TreeView
    {
    }

    public class GridSplitter : wpf::System.Windows.Controls.GridSplitter
    {
    }

    public class DatePicker : wpf::System.Windows.Controls.DatePicker
    {
    }
}
