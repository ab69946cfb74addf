// Stand-in for Telerik's docking (Telerik.Windows.Controls: RadDocking, RadSplitContainer, RadPaneGroup,
// RadPane, RadDocumentPane; Telerik.Windows.Controls.Docking: its event arguments), on WPF's controls.
// RadDocking lays out its split containers on the sides their InitialPosition names around DocumentHost,
// which takes the rest. A split container shares its room evenly among its pane groups (tab controls of
// panes). A pane's close button asks PreviewClose (Handled keeps it), then takes it out and raises Close;
// selecting a pane makes it the ActivePane (ActivePaneChanged). MakeFloatingDockable moves a pane into a
// group of its own floating over the docking (a popup of the FloatingSize of the container it came from)
// and raises PaneStateChange; closing its last pane closes that popup. There is no dragging, so the
// docking compass (PreviewShowCompass) is never shown.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media;
using Telerik.Windows.Controls.Docking;

namespace Telerik.Windows.Controls.Docking
{
    public class StateChangeEventArgs : RadRoutedEventArgs
    {
        public StateChangeEventArgs(RoutedEvent routedEvent, object source, IEnumerable<RadPane> panes) : base(routedEvent, source)
        {
            Panes = panes;
        }

        public IEnumerable<RadPane> Panes { get; private set; }
    }

    public class PreviewShowCompassEventArgs : RadRoutedEventArgs
    {
        public PreviewShowCompassEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source)
        {
        }

        public bool Canceled { get; set; }
    }

    public class ActivePangeChangedEventArgs : RadRoutedEventArgs
    {
        public ActivePangeChangedEventArgs(RoutedEvent routedEvent, object source, RadPane oldPane, RadPane newPane) : base(routedEvent, source)
        {
            OldPane = oldPane;
            NewPane = newPane;
        }

        public RadPane OldPane { get; private set; }

        public RadPane NewPane { get; private set; }
    }
}

namespace Telerik.Windows.Controls
{
    public enum DockPosition { Center, Left, Top, Right, Bottom }

    public enum DockState { DockedLeft, DockedTop, DockedRight, DockedBottom, Floating }

    public enum TabControlDropDownDisplayMode { Visible, Collapsed, WhenNeeded }

    public enum TabControlScrollMode { Item, Pixel, Viewport }

    [ContentProperty("Items")]
    public class RadDocking : ContentControl
    {
        public static readonly DependencyProperty FloatingSizeProperty = DependencyProperty.RegisterAttached("FloatingSize", typeof(Size), typeof(RadDocking), new PropertyMetadata(new Size(400, 300)));
        static readonly RoutedEvent closeEvent = EventManager.RegisterRoutedEvent("Close", RoutingStrategy.Direct, typeof(EventHandler<StateChangeEventArgs>), typeof(RadDocking));

        readonly List<Popup> floating = new List<Popup>();
        RadSplitContainer documentHost;

        public RadDocking()
        {
            Items = new ObservableCollection<RadSplitContainer>();
            ((ObservableCollection<RadSplitContainer>)Items).CollectionChanged += (s, e) => Compose();
            DocumentHost = new RadSplitContainer();
        }

        public event EventHandler<PreviewShowCompassEventArgs> PreviewShowCompass;
        public event EventHandler<StateChangeEventArgs> PreviewClose;
        public event EventHandler<StateChangeEventArgs> Close;
        public event EventHandler<RadRoutedEventArgs> PaneStateChange;
        public event EventHandler<ActivePangeChangedEventArgs> ActivePaneChanged;

        /// <summary>The split containers docked around the document host.</summary>
        public IList<RadSplitContainer> Items { get; private set; }

        public RadSplitContainer DocumentHost
        {
            get { return documentHost; }
            set { documentHost = value; Compose(); }
        }

        public RadPane ActivePane { get; private set; }

        /// <summary>Every pane of the docking: docked, in the document host and floating.</summary>
        public IEnumerable<RadPane> Panes
        {
            get
            {
                var containers = Items.Concat(new[] { documentHost }).Where(c => c != null);
                var groups = containers.SelectMany(c => c.Items.OfType<RadPaneGroup>()).Concat(floating.Select(p => p.Child).OfType<Border>().Select(b => b.Child).OfType<RadPaneGroup>());
                return groups.SelectMany(g => g.Items.OfType<RadPane>()).ToList();
            }
        }

        public static void SetFloatingSize(DependencyObject element, Size value)
        {
            element.SetValue(FloatingSizeProperty, value);
        }

        public static Size GetFloatingSize(DependencyObject element)
        {
            return (Size)element.GetValue(FloatingSizeProperty);
        }

        void Compose()
        {
            // No splitters sit between the docked containers and the document host, so their sizes
            // cannot be dragged as they can in Telerik's docking.
            var layout = new DockPanel();
            foreach (var container in Items)
            {
                Detach(container);
                // A container whose InitialPosition is Floating is docked on the left like
                // DockedLeft, so none starts out floating. Telerik floats a container given a
                // floating InitialPosition.
                DockPanel.SetDock(container, container.InitialPosition == DockState.DockedRight ? Dock.Right : container.InitialPosition == DockState.DockedTop ? Dock.Top : container.InitialPosition == DockState.DockedBottom ? Dock.Bottom : Dock.Left);
                layout.Children.Add(container);
            }
            if (documentHost != null)
            {
                Detach(documentHost);
                layout.Children.Add(documentHost);
            }
            Content = layout;
        }

        static void Detach(FrameworkElement element)
        {
            var panel = element.Parent as Panel;
            if (panel != null)
                panel.Children.Remove(element);
        }

        internal static RadDocking Of(DependencyObject element)
        {
            for (var e = element; e != null; e = Up(e))
            {
                var docking = e as RadDocking;
                if (docking != null)
                    return docking;
                var popup = e as Popup;
                if (popup != null && popup.PlacementTarget is RadDocking)
                    return (RadDocking)popup.PlacementTarget;
            }
            return null;
        }

        internal static DependencyObject Up(DependencyObject element)
        {
            var parent = LogicalTreeHelper.GetParent(element);
            if (parent == null && (element is Visual || element is System.Windows.Media.Media3D.Visual3D))
                parent = VisualTreeHelper.GetParent(element);
            return parent;
        }

        internal bool InDocumentHost(DependencyObject element)
        {
            for (var e = element; e != null && e != this; e = Up(e))
                if (e == documentHost)
                    return true;
            return false;
        }

        internal void ClosePane(RadPane pane)
        {
            var panes = new[] { pane };
            var preview = new StateChangeEventArgs(closeEvent, pane, panes);
            if (PreviewClose != null)
                PreviewClose(this, preview);
            if (preview.Handled)
                return;
            // A closed pane is taken out of its group, so Panes no longer lists it. By default,
            // Telerik's close only hides the pane and keeps it in the docking.
            pane.RemoveFromParent();
            if (Close != null)
                Close(this, new StateChangeEventArgs(closeEvent, pane, panes));
        }

        internal void Activate(RadPane pane)
        {
            if (pane == ActivePane)
                return;
            var old = ActivePane;
            if (old != null)
                old.IsActive = false;
            ActivePane = pane;
            if (pane != null)
                pane.IsActive = true;
            if (ActivePaneChanged != null)
                ActivePaneChanged(this, new ActivePangeChangedEventArgs(closeEvent, this, old, pane));
        }

        internal void Float(RadPane pane, Size size)
        {
            pane.RemoveFromParent();
            var group = new RadPaneGroup();
            group.Items.Add(pane);
            var popup = new Popup
            {
                Child = new Border { Child = group, Width = size.Width, Height = size.Height, Background = Brushes.White, BorderBrush = Brushes.Gray, BorderThickness = new Thickness(1) },
                PlacementTarget = this,
                Placement = System.Windows.Controls.Primitives.PlacementMode.Center,
                StaysOpen = true
            };
            floating.Add(popup);
            popup.IsOpen = true;
            group.SelectedItem = pane;
            if (PaneStateChange != null)
                PaneStateChange(this, new RadRoutedEventArgs(closeEvent, pane));
        }

        internal void GroupEmptied(RadPaneGroup group)
        {
            var popup = floating.FirstOrDefault(p => p.Child is Border && ((Border)p.Child).Child == group);
            if (popup == null)
                return;
            popup.IsOpen = false;
            floating.Remove(popup);
        }
    }

    /// <summary>Pane groups side by side (Horizontal) or one above the other, sharing the room evenly.</summary>
    public class RadSplitContainer : ItemsControl
    {
        Orientation orientation = Orientation.Horizontal;

        public RadSplitContainer()
        {
            UpdatePanel();
        }

        public DockState InitialPosition { get; set; }

        public Orientation Orientation
        {
            get { return orientation; }
            set { orientation = value; UpdatePanel(); }
        }

        void UpdatePanel()
        {
            var grid = new FrameworkElementFactory(typeof(UniformGrid));
            grid.SetValue(orientation == Orientation.Horizontal ? UniformGrid.RowsProperty : UniformGrid.ColumnsProperty, 1);
            ItemsPanel = new ItemsPanelTemplate(grid);
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is UIElement;
        }
    }

    /// <summary>A tab control of panes.</summary>
    public class RadPaneGroup : TabControl
    {
        public RadPaneGroup()
        {
            // Only a change of the selected tab activates a pane here. Focusing or clicking into
            // the pane already selected does not, while Telerik activates a pane when it gets
            // focus.
            SelectionChanged += (s, e) =>
            {
                if (e.OriginalSource != this)
                    return;
                var docking = RadDocking.Of(this);
                if (docking != null && SelectedPane != null)
                    docking.Activate(SelectedPane);
            };
        }

        public RadPane SelectedPane
        {
            get { return SelectedItem as RadPane; }
        }

        public TabControlDropDownDisplayMode DropDownDisplayMode { get; set; }

        public TabControlScrollMode ScrollMode { get; set; }

        public bool IsInDocumentHost
        {
            get
            {
                var docking = RadDocking.Of(this);
                return docking != null && docking.InDocumentHost(this);
            }
        }

        /// <summary>Center: a tab of this group; another side: a group of its own on that side of this one.</summary>
        public void AddItem(RadPane pane, DockPosition position)
        {
            var container = Parent as RadSplitContainer ?? ItemsControl.ItemsControlFromItemContainer(this) as RadSplitContainer;
            if (position == DockPosition.Center || container == null)
            {
                Items.Add(pane);
                SelectedItem = pane;
                return;
            }
            var group = new RadPaneGroup();
            group.Items.Add(pane);
            // This switches the whole container's Orientation, so every group already in it is
            // laid out along the new axis too. Telerik keeps the other groups where they are.
            container.Orientation = position == DockPosition.Left || position == DockPosition.Right ? Orientation.Horizontal : Orientation.Vertical;
            int index = container.Items.IndexOf(this);
            container.Items.Insert(position == DockPosition.Left || position == DockPosition.Top ? index : index + 1, group);
            group.SelectedItem = pane;
        }

        /// <summary>The scroll viewer of the tab strip, when the template has one.</summary>
        public ScrollViewer GetScrollHost()
        {
            // This returns the first ScrollViewer met in a depth-first walk of the visual tree,
            // which can be one inside a pane's content rather than the tab strip's. It returns
            // null before the template is applied.
            var stack = new Stack<DependencyObject>(new[] { (DependencyObject)this });
            while (stack.Count > 0)
            {
                var e = stack.Pop();
                if (e is ScrollViewer && e != this)
                    return (ScrollViewer)e;
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(e); i++)
                    stack.Push(VisualTreeHelper.GetChild(e, i));
            }
            return null;
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is RadPane;
        }

        protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            // Only a floating group goes away when it empties. A docked group left empty stays as
            // an empty tab control holding its share of the room, whereas Telerik hides an empty
            // group.
            if (Items.Count == 0)
            {
                var docking = RadDocking.Of(this);
                if (docking != null)
                    docking.GroupEmptied(this);
            }
        }
    }

    /// <summary>A tab of a pane group: its header (HeaderTemplate, with Title) and a close button.</summary>
    public class RadPane : TabItem
    {
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(object), typeof(RadPane), null);
        public static readonly DependencyProperty TitleTemplateProperty = DependencyProperty.Register("TitleTemplate", typeof(DataTemplate), typeof(RadPane), null);

        const string HeaderXaml =
            "<DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'><StackPanel Orientation='Horizontal'>" +
            "<ContentPresenter Content='{Binding}'/><Button Content='x' Margin='6,0,0,0' Padding='3,0' Tag='Close'/></StackPanel></DataTemplate>";

        public RadPane()
        {
            CanDockInDocumentHost = true;
            AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler((s, e) =>
            {
                var button = e.OriginalSource as Button;
                if (button == null || !"Close".Equals(button.Tag))
                    return;
                e.Handled = true;
                var docking = RadDocking.Of(this);
                if (docking != null)
                    docking.ClosePane(this);
                else
                    RemoveFromParent();
            }));
            Loaded += (s, e) =>
            {
                if (HeaderTemplate == null && Header == null)
                    Header = Title;
                // The close button exists only in this default header template, so a pane given
                // its own HeaderTemplate has no close button in this stub.
                if (HeaderTemplate == null)
                    HeaderTemplate = (DataTemplate)XamlReader.Parse(HeaderXaml);
            };
        }

        public object Title
        {
            get { return GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// TitleTemplate is stored, but nothing here uses it. In Telerik it templates the title
        /// shown in the pane's header.
        /// </summary>
        public DataTemplate TitleTemplate
        {
            get { return (DataTemplate)GetValue(TitleTemplateProperty); }
            set { SetValue(TitleTemplateProperty, value); }
        }

        public bool IsActive { get; internal set; }

        public bool CanDockInDocumentHost { get; set; }

        public bool IsInDocumentHost
        {
            get
            {
                var docking = RadDocking.Of(this);
                return docking != null && docking.InDocumentHost(this);
            }
        }

        public void MakeFloatingDockable()
        {
            var docking = RadDocking.Of(this);
            if (docking == null)
                return;
            var container = Parent is FrameworkElement ? ((FrameworkElement)Parent).Parent as DependencyObject : null;
            docking.Float(this, container != null ? RadDocking.GetFloatingSize(container) : RadDocking.GetFloatingSize(docking));
        }

        public void RemoveFromParent()
        {
            var group = Parent as ItemsControl ?? ItemsControl.ItemsControlFromItemContainer(this);
            if (group != null)
                group.Items.Remove(this);
        }
    }

    public class RadDocumentPane : RadPane
    {
    }
}
