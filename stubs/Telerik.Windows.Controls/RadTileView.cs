// Stand-in for Telerik's RadTileView (Telerik.Windows.Controls), on WPF's ItemsControl: its items as tiles
// wrapped in rows, scrolled when they do not fit.
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadTileView : ItemsControl
    {
        public RadTileView()
        {
            ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(WrapPanel)));
            Template = new ControlTemplate(typeof(RadTileView))
            {
                VisualTree = new FrameworkElementFactory(typeof(ScrollViewer))
            };
            Template.VisualTree.SetValue(ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Auto);
            Template.VisualTree.AppendChild(new FrameworkElementFactory(typeof(ItemsPresenter)));
        }
    }
}
