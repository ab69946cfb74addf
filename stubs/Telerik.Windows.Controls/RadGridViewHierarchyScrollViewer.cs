// Stand-in for Telerik's RadGridViewHierarchyScrollViewer (Telerik.Windows.Controls): the scroll viewer around a grid
// cell's content, on WPF's ScrollViewer; a content wider than the cell scrolls sideways, never down.
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadGridViewHierarchyScrollViewer : ScrollViewer
    {
        public RadGridViewHierarchyScrollViewer()
        {
            this.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            this.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
        }
    }
}
