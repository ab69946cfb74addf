// Stand-in for Telerik's drag-and-drop manager (Telerik.Windows.DragDrop: DragDropManager, DragEventArgs,
// DragEventHandler) as 008 SilverlightBI calls it, built on WPF's drag and drop: a drop or drag-over handler
// added to an element makes it accept drops and is called with the dragged data (what the drag source put in
// WPF's data object: the dragged items) and the pointer's position.
using System.Collections.Generic;
using System.Windows;

namespace Telerik.Windows.DragDrop
{
    public delegate void DragEventHandler(object sender, DragEventArgs e);

    public class DragEventArgs : RoutedEventArgs
    {
        private readonly System.Windows.DragEventArgs inner;

        public DragEventArgs(System.Windows.DragEventArgs inner)
        {
            this.inner = inner;
            var data = inner.Data;
            var formats = data == null ? null : data.GetFormats();
            Data = formats == null || formats.Length == 0 ? null : data.GetData(formats[0]);
        }

        /// <summary>The dragged data: the drag source's items.</summary>
        public object Data { get; private set; }

        public DragDropEffects Effects
        {
            get { return inner.Effects; }
            set { inner.Effects = value; }
        }

        public Point GetPosition(IInputElement relativeTo)
        {
            return inner.GetPosition(relativeTo);
        }
    }

    public static class DragDropManager
    {
        // The WPF handler made for each (element, Telerik handler), so that Remove finds it.
        private static readonly Dictionary<KeyValuePair<UIElement, DragEventHandler>, System.Windows.DragEventHandler> dropHandlers =
            new Dictionary<KeyValuePair<UIElement, DragEventHandler>, System.Windows.DragEventHandler>();
        private static readonly Dictionary<KeyValuePair<UIElement, DragEventHandler>, System.Windows.DragEventHandler> dragOverHandlers =
            new Dictionary<KeyValuePair<UIElement, DragEventHandler>, System.Windows.DragEventHandler>();

        public static void AddDropHandler(UIElement element, DragEventHandler handler)
        {
            Add(element, handler, UIElement.DropEvent, dropHandlers);
        }

        public static void RemoveDropHandler(UIElement element, DragEventHandler handler)
        {
            Remove(element, handler, UIElement.DropEvent, dropHandlers);
        }

        public static void AddDragOverHandler(UIElement element, DragEventHandler handler)
        {
            Add(element, handler, UIElement.DragOverEvent, dragOverHandlers);
        }

        public static void RemoveDragOverHandler(UIElement element, DragEventHandler handler)
        {
            Remove(element, handler, UIElement.DragOverEvent, dragOverHandlers);
        }

        private static void Add(UIElement element, DragEventHandler handler, RoutedEvent routedEvent,
            Dictionary<KeyValuePair<UIElement, DragEventHandler>, System.Windows.DragEventHandler> handlers)
        {
            var key = new KeyValuePair<UIElement, DragEventHandler>(element, handler);
            if (handlers.ContainsKey(key)) return;
            System.Windows.DragEventHandler wpfHandler = (s, e) =>
            {
                var args = new DragEventArgs(e) { RoutedEvent = e.RoutedEvent, Source = e.Source };
                handler(s, args);
                e.Handled = args.Handled;
            };
            handlers[key] = wpfHandler;
            element.AllowDrop = true;
            element.AddHandler(routedEvent, wpfHandler);
        }

        private static void Remove(UIElement element, DragEventHandler handler, RoutedEvent routedEvent,
            Dictionary<KeyValuePair<UIElement, DragEventHandler>, System.Windows.DragEventHandler> handlers)
        {
            var key = new KeyValuePair<UIElement, DragEventHandler>(element, handler);
            System.Windows.DragEventHandler wpfHandler;
            if (!handlers.TryGetValue(key, out wpfHandler)) return;
            handlers.Remove(key);
            element.RemoveHandler(routedEvent, wpfHandler);
        }
    }
}
