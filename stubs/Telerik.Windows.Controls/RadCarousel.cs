// Stand-in for Telerik's RadCarousel and CarouselItem (Telerik.Windows.Controls), on WPF's ListBox: the items in
// a horizontal row, scrolled to the selected one; GetItemContainerForObject gives an item's CarouselItem. The
// stand-in does not animate, so IsAnimating stays false.
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class CarouselItem : ListBoxItem
    {
        public bool IsAnimating { get { return false; } }
    }

    public class RadCarousel : ListBox
    {
        public RadCarousel()
        {
            ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(VirtualizingStackPanel)) { });
            ItemsPanel.VisualTree.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            ScrollViewer.SetHorizontalScrollBarVisibility(this, System.Windows.Controls.ScrollBarVisibility.Auto);
            SelectionChanged += (s, e) => { if (SelectedItem != null) ScrollIntoView(SelectedItem); };
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new CarouselItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is CarouselItem;
        }

        public CarouselItem GetItemContainerForObject(object item)
        {
            return ItemContainerGenerator.ContainerFromItem(item) as CarouselItem;
        }
    }
}
