/*
 * User control whose constructor does nothing but load its XAML-defined content.
 */
namespace SilverlightBI.Library
{
    using System.Windows.Browser;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Media.Animation;

    public partial class MenuDivider : UserControl
    {
        public MenuDivider()
        {
            // Builds the child elements from the paired XAML; without this call the control shows
            // nothing.
            this.InitializeComponent();
        }
    }
}
