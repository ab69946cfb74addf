// Stand-ins for the Silverlight Toolkit's Expander and WrapPanel (System.Windows.Controls.Toolkit), as WPF's controls
// of the same names, for the XAML that names them through the toolkit xmlns.
extern alias wpf;

namespace System.Windows.Controls
{
    public class Expander : wpf::System.Windows.Controls.Expander
    {
    }

    public class WrapPanel : wpf::System.Windows.Controls.WrapPanel
    {
    }
}
