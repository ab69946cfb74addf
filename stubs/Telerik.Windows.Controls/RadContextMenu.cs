// Stand-in for Telerik's RadContextMenu and RadMenuItem (Telerik.Windows.Controls) and its routed event
// arguments (Telerik.Windows), on WPF's ContextMenu: the menu's items are RadMenuItems; Opening is raised
// as it opens (its handlers may still set the items), ItemClick when an item is clicked, with the item as
// OriginalSource; Placement Relative puts it at (HorizontalOffset, VerticalOffset) from PlacementTarget's
// corner. EventName (the target's event that opens the menu) is kept; the callers open it with IsOpen.
using System.Windows;
using System.Windows.Controls;
using WpfPlacementMode = System.Windows.Controls.Primitives.PlacementMode;

namespace Telerik.Windows
{
    public class RadRoutedEventArgs : RoutedEventArgs
    {
        public RadRoutedEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source)
        {
        }
    }

    public delegate void RadRoutedEventHandler(object sender, RadRoutedEventArgs e);
}

namespace Telerik.Windows.Controls
{
    public enum PlacementMode
    {
        Absolute,
        Relative,
        Bottom,
        Center,
        Right,
        Left,
        Top,
        Mouse,
        MousePoint
    }

    public class RadContextMenu : ContextMenu
    {
        public static readonly RoutedEvent ItemClickEvent = EventManager.RegisterRoutedEvent("ItemClick", RoutingStrategy.Bubble, typeof(RadRoutedEventHandler), typeof(RadContextMenu));
        public static readonly RoutedEvent OpeningEvent = EventManager.RegisterRoutedEvent("Opening", RoutingStrategy.Direct, typeof(RadRoutedEventHandler), typeof(RadContextMenu));

        public RadContextMenu()
        {
            AddHandler(MenuItem.ClickEvent, new RoutedEventHandler((s, e) =>
            {
                var item = e.OriginalSource as RadMenuItem;
                if (item != null)
                    RaiseEvent(new RadRoutedEventArgs(ItemClickEvent, item));
            }));
            // Opening is raised from Opened, after the menu is already open, so setting Handled in
            // a handler does not keep it closed. In Telerik, a handled Opening cancels the
            // opening.
            Opened += (s, e) => RaiseEvent(new RadRoutedEventArgs(OpeningEvent, this));
        }

        public event RadRoutedEventHandler ItemClick
        {
            add { AddHandler(ItemClickEvent, value); }
            remove { RemoveHandler(ItemClickEvent, value); }
        }

        public event RadRoutedEventHandler Opening
        {
            add { AddHandler(OpeningEvent, value); }
            remove { RemoveHandler(OpeningEvent, value); }
        }

        public string EventName { get; set; }

        public new PlacementMode Placement
        {
            get
            {
                switch (base.Placement)
                {
                    case WpfPlacementMode.Absolute: return PlacementMode.Absolute;
                    case WpfPlacementMode.Bottom: return PlacementMode.Bottom;
                    case WpfPlacementMode.Center: return PlacementMode.Center;
                    case WpfPlacementMode.Right: return PlacementMode.Right;
                    case WpfPlacementMode.Left: return PlacementMode.Left;
                    case WpfPlacementMode.Top: return PlacementMode.Top;
                    case WpfPlacementMode.Mouse: return PlacementMode.Mouse;
                    case WpfPlacementMode.MousePoint: return PlacementMode.MousePoint;
                    default: return PlacementMode.Relative;
                }
            }
            set
            {
                switch (value)
                {
                    case PlacementMode.Absolute: base.Placement = WpfPlacementMode.Absolute; break;
                    case PlacementMode.Bottom: base.Placement = WpfPlacementMode.Bottom; break;
                    case PlacementMode.Center: base.Placement = WpfPlacementMode.Center; break;
                    case PlacementMode.Right: base.Placement = WpfPlacementMode.Right; break;
                    case PlacementMode.Left: base.Placement = WpfPlacementMode.Left; break;
                    case PlacementMode.Top: base.Placement = WpfPlacementMode.Top; break;
                    case PlacementMode.Mouse: base.Placement = WpfPlacementMode.Mouse; break;
                    case PlacementMode.MousePoint: base.Placement = WpfPlacementMode.MousePoint; break;
                    default: base.Placement = WpfPlacementMode.Relative; break;
                }
            }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new RadMenuItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is RadMenuItem;
        }
    }

    public class RadMenuItem : MenuItem
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new RadMenuItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is RadMenuItem;
        }
    }

    /// <summary>Telerik's template of an item with sub-items (its ItemsSource binding), WPF's.</summary>
    public class HierarchicalDataTemplate : System.Windows.HierarchicalDataTemplate
    {
    }
}
