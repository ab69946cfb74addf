// Stand-in for Telerik's DragDropManager (Telerik.Windows.DragDrop), the newer drag-and-drop API: handlers of a
// drag over and a drop on an element, on WPF's own drag and drop; the drag's data is the payload the source put in
// the data object (its first format).
using System;
using System.Collections.Generic;
using System.Windows;

namespace Telerik.Windows.DragDrop
{
    public delegate void DragEventHandler(object sender, DragEventArgs e);

    public class DragEventArgs : RadRoutedEventArgs
    {
        public DragEventArgs(System.Windows.DragEventArgs e)
            : base(e.RoutedEvent, e.OriginalSource)
        {
            var formats = e.Data.GetFormats();
            this.Data = formats.Length > 0 ? e.Data.GetData(formats[0]) : null;
            this.Effects = e.Effects;
        }

        public object Data { get; private set; }
        public DragDropEffects Effects { get; set; }
    }

    public static class DragDropManager
    {
        static readonly Dictionary<Tuple<UIElement, Delegate>, System.Windows.DragEventHandler> Handlers = new Dictionary<Tuple<UIElement, Delegate>, System.Windows.DragEventHandler>();

        static System.Windows.DragEventHandler Wrap(UIElement element, DragEventHandler handler)
        {
            System.Windows.DragEventHandler wrapper = (s, e) =>
            {
                var args = new DragEventArgs(e);
                handler(s, args);
                e.Effects = args.Effects;
                e.Handled = args.Handled;
            };
            Handlers[Tuple.Create(element, (Delegate)handler)] = wrapper;
            return wrapper;
        }

        static System.Windows.DragEventHandler Unwrap(UIElement element, DragEventHandler handler)
        {
            System.Windows.DragEventHandler wrapper;
            var key = Tuple.Create(element, (Delegate)handler);
            if (Handlers.TryGetValue(key, out wrapper))
                Handlers.Remove(key);
            return wrapper;
        }

        public static void AddDragOverHandler(UIElement element, DragEventHandler handler)
        {
            element.AllowDrop = true;
            element.DragOver += Wrap(element, handler);
        }

        public static void AddDropHandler(UIElement element, DragEventHandler handler)
        {
            element.AllowDrop = true;
            element.Drop += Wrap(element, handler);
        }

        public static void RemoveDragOverHandler(UIElement element, DragEventHandler handler)
        {
            var wrapper = Unwrap(element, handler);
            if (wrapper != null) element.DragOver -= wrapper;
        }

        public static void RemoveDropHandler(UIElement element, DragEventHandler handler)
        {
            var wrapper = Unwrap(element, handler);
            if (wrapper != null) element.Drop -= wrapper;
        }
    }
}
