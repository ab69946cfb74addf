/*
 * Auto-scrolls any ScrollViewer while a Telerik drag passes near its edges, attached as a behavior
 * on RadTreeView. The first attach registers one class handler for the drop-query event on the
 * ScrollViewer type, so it then applies to every ScrollViewer in the application, not only the
 * tree's. The handler works out the drag point relative to the viewer's top-left corner and,
 * inside a 40-pixel band at each edge, scrolls toward that edge by up to 50 pixels per event.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using Telerik.Windows.Controls.DragDrop;
using Telerik.Windows.Controls;
using Telerik.Windows;

namespace SilverlightBI
{
    public class RadDragDropAutoScrollBehavior : Behavior<RadTreeView>
    {
        /// <summary>
        /// Static so the class handler is registered once for all behavior instances; registering
        /// again would run the handler twice per event.
        /// </summary>
        private static bool classHandlerRegistered;

        protected override void OnAttached()
        {
            base.OnAttached();
            if (classHandlerRegistered)
            {
                return;
            }
            // The trailing true in the registration makes the handler run even for events already
            // marked handled.
            classHandlerRegistered = true;
            // Handle event that fires while dragging over a ScrollViewer
            EventManager.RegisterClassHandler(typeof(System.Windows.Controls.ScrollViewer), 
                RadDragAndDropManager.DropQueryEvent,
                new System.EventHandler<DragDropQueryEventArgs>(OnTreeViewScrollViewerDropQuery), true);
        }

        // Detect when dragging over a ScrollViewer and scroll if needed
        private static void OnTreeViewScrollViewerDropQuery(object sender, DragDropQueryEventArgs e)
        {
            var scrollViewer = sender as System.Windows.Controls.ScrollViewer;
            if (scrollViewer != null)
            {
                // Current mouse position
                var currentMousePosition = e.Options.CurrentDragPoint;

                // Current scroll viewer position and modification due to transform (zoom/pan)
                var transform = scrollViewer.TransformToVisual(Application.Current.RootVisual);
                var scrollViewerCorner = (Point)transform.Transform(new Point(0, 0));

                // Mouse position relative to the scroll viewer..
                var relativeMousePosition = new Point(currentMousePosition.X - scrollViewerCorner.X, currentMousePosition.Y - scrollViewerCorner.Y);

                // The scroll step grows linearly from 0 at the band's inner edge to 50 at the
                // viewer edge, e.g. Y = 10 gives 50 * (40 - 10) / 40 = 37.5 pixels up.
                const int CLOSE_TO_EDGE = 40;

                // The comparisons are strict, so a point exactly on an edge or outside the viewer
                // does not scroll; scrolling continues only as further drop queries arrive.
                if ((relativeMousePosition.Y > 0) && (relativeMousePosition.Y < CLOSE_TO_EDGE))
                {
                    scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - 50 * ((CLOSE_TO_EDGE - relativeMousePosition.Y) / CLOSE_TO_EDGE));
                }
                if (relativeMousePosition.Y > scrollViewer.ActualHeight - CLOSE_TO_EDGE && (relativeMousePosition.Y < scrollViewer.ActualHeight))
                {
                    // Uses the distance from the bottom edge, e.g. height 300 and Y = 290 gives
                    // distance 10 and scrolls 37.5 pixels down.
                    scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset + 50 * ((CLOSE_TO_EDGE - ((scrollViewer.ActualHeight) - relativeMousePosition.Y)) / CLOSE_TO_EDGE));
                }
                if (relativeMousePosition.X > 0 && (relativeMousePosition.X < CLOSE_TO_EDGE))
                {
                    scrollViewer.ScrollToHorizontalOffset(scrollViewer.HorizontalOffset - 50 * ((CLOSE_TO_EDGE - relativeMousePosition.X) / CLOSE_TO_EDGE));
                }
                if (relativeMousePosition.X > scrollViewer.ActualWidth - CLOSE_TO_EDGE && (relativeMousePosition.X < scrollViewer.ActualWidth))
                {
                    scrollViewer.ScrollToHorizontalOffset(scrollViewer.HorizontalOffset + 50 * ((CLOSE_TO_EDGE - ((scrollViewer.ActualWidth) - relativeMousePosition.X)) / CLOSE_TO_EDGE));
                }
            }
        }
    }
}
