/*
 * A user control with no behavior of its own; its constructor only loads the layout declared in
 * its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace SilverlightMaps
{
    public partial class MenuSeparator : UserControl
    {
        public MenuSeparator()
        {
            InitializeComponent();
        }
    }
}
