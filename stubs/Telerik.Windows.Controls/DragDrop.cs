// Stand-ins for Telerik's RadDragAndDropManager (Telerik.Windows.Controls.DragDrop): its four routed events
// (drag query and info on the source, drop query and info on the target) and their arguments, with the
// drag's options (source, destination, payload, status). Nothing here starts a drag; a control raises
// them with RaiseEvent.
using System;
using System.Windows;

namespace Telerik.Windows.Controls.DragDrop
{
    public static class RadDragAndDropManager
    {
        public static readonly RoutedEvent DragQueryEvent = EventManager.RegisterRoutedEvent("DragQuery", RoutingStrategy.Bubble, typeof(EventHandler<DragDropQueryEventArgs>), typeof(RadDragAndDropManager));
        public static readonly RoutedEvent DragInfoEvent = EventManager.RegisterRoutedEvent("DragInfo", RoutingStrategy.Bubble, typeof(EventHandler<DragDropEventArgs>), typeof(RadDragAndDropManager));
        public static readonly RoutedEvent DropQueryEvent = EventManager.RegisterRoutedEvent("DropQuery", RoutingStrategy.Bubble, typeof(EventHandler<DragDropQueryEventArgs>), typeof(RadDragAndDropManager));
        public static readonly RoutedEvent DropInfoEvent = EventManager.RegisterRoutedEvent("DropInfo", RoutingStrategy.Bubble, typeof(EventHandler<DragDropEventArgs>), typeof(RadDragAndDropManager));

        /// <summary>
        /// AllowDrag and AllowDrop only hold a flag in this stub, and nothing here reads them.
        /// Telerik's manager starts drags from elements with AllowDrag set and raises the drop
        /// events on elements with AllowDrop set.
        /// </summary>
        public static readonly DependencyProperty AllowDragProperty = DependencyProperty.RegisterAttached("AllowDrag", typeof(bool), typeof(RadDragAndDropManager), new PropertyMetadata(false));
        public static readonly DependencyProperty AllowDropProperty = DependencyProperty.RegisterAttached("AllowDrop", typeof(bool), typeof(RadDragAndDropManager), new PropertyMetadata(false));

        public static bool GetAllowDrag(DependencyObject element) { return (bool)element.GetValue(AllowDragProperty); }
        public static void SetAllowDrag(DependencyObject element, bool value) { element.SetValue(AllowDragProperty, value); }
        public static bool GetAllowDrop(DependencyObject element) { return (bool)element.GetValue(AllowDropProperty); }
        public static void SetAllowDrop(DependencyObject element, bool value) { element.SetValue(AllowDropProperty, value); }
    }

    public enum DragStatus
    {
        None,
        DragQuery,
        DragInProgress,
        DragComplete,
        DragCancel,
        DropSourceQuery,
        DropDestinationQuery,
        DropPossible,
        DropImpossible,
        DropComplete,
        DropCancel,
    }

    public class DragDropOptions
    {
        public FrameworkElement Source { get; set; }
        public FrameworkElement Destination { get; set; }
        public object Payload { get; set; }
        public DragStatus Status { get; set; }
        public Point CurrentDragPoint { get; set; }
    }

    public class DragDropEventArgs : RadRoutedEventArgs
    {
        public DragDropEventArgs(RoutedEvent routedEvent, object source, DragDropOptions options)
            : base(routedEvent, source)
        {
            this.Options = options;
        }

        public DragDropOptions Options { get; private set; }
    }

    public class DragDropQueryEventArgs : DragDropEventArgs
    {
        public DragDropQueryEventArgs(RoutedEvent routedEvent, object source, DragDropOptions options)
            : base(routedEvent, source, options)
        {
        }

        /// <summary>
        /// Nothing here reads QueryResult. In Telerik, a drag or drop goes on only when a query
        /// handler sets it to true.
        /// </summary>
        public bool? QueryResult { get; set; }
    }
}
