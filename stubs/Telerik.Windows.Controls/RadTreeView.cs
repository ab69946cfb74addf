// Stand-in for Telerik's RadTreeView and RadTreeViewItem (Telerik.Windows.Controls) on WPF's TreeView: the
// selection as Telerik keeps it (SelectedItems, SelectionMode, SelectedContainerItem, its own SelectionChanged),
// ItemPrepared for each container made, a row's IsLoadOnDemandEnabled, IsDragDropEnabled and the drag previews
// the explorer listens to.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadTreeView : TreeView
    {
        public RadTreeView()
        {
            this.SelectedItems = new ObservableCollection<object>();
            this.SelectedItemChanged += (s, e) =>
            {
                var removed = new ArrayList(this.SelectedItems);
                this.SelectedItems.Clear();
                if (e.NewValue != null)
                    this.SelectedItems.Add(e.NewValue);
                this.SelectedContainerItem = this.ContainerFromItemRecursive(e.NewValue);
                var handler = this.SelectionChanged;
                if (handler != null)
                    handler(this, new SelectionChangedEventArgs(removed, e.NewValue == null ? new object[0] : new[] { e.NewValue }));
            };
        }

        public ObservableCollection<object> SelectedItems { get; private set; }
        /// <summary>
        /// SelectionMode is only stored here: the constructor's handler clears SelectedItems and
        /// puts back just the newly selected item each time, so this tree never holds several
        /// selected items. Telerik's tree keeps several under Multiple or Extended.
        /// </summary>
        public SelectionMode SelectionMode { get; set; }
        public RadTreeViewItem SelectedContainerItem { get; private set; }
        public bool IsDragDropEnabled { get; set; }

        public new event SelectionChangedEventHandler SelectionChanged;
        public event EventHandler<RadTreeViewItemPreparedEventArgs> ItemPrepared;
        public event RadTreeViewDragEventHandler PreviewDragStarted;
        public event RadTreeViewDragEndedEventHandler PreviewDragEnded;

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new RadTreeViewItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is RadTreeViewItem;
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            this.OnItemPrepared((RadTreeViewItem)element, item);
        }

        internal void OnItemPrepared(RadTreeViewItem container, object item)
        {
            container.Item = item;
            container.ParentTreeView = this;
            var handler = this.ItemPrepared;
            if (handler != null)
                handler(this, new RadTreeViewItemPreparedEventArgs(container));
        }

        /// <summary>The container of an item at any depth among the containers made so far.</summary>
        public RadTreeViewItem ContainerFromItemRecursive(object item)
        {
            return item == null ? null : Find(this, item);
        }

        static RadTreeViewItem Find(ItemsControl parent, object item)
        {
            var container = parent.ItemContainerGenerator.ContainerFromItem(item) as RadTreeViewItem;
            if (container != null)
                return container;
            foreach (var child in parent.Items)
            {
                var childContainer = parent.ItemContainerGenerator.ContainerFromItem(child) as RadTreeViewItem;
                if (childContainer != null && (container = Find(childContainer, item)) != null)
                    return container;
            }
            return null;
        }

        /// <summary>Raises PreviewDragStarted as the tree's drag starts (false when a handler cancelled it).</summary>
        public bool OnPreviewDragStarted(Collection<object> draggedItems)
        {
            var args = new RadTreeViewDragEventArgs(draggedItems);
            var handler = this.PreviewDragStarted;
            if (handler != null)
                handler(this, args);
            return !args.Handled;
        }

        public void OnPreviewDragEnded(Collection<object> draggedItems, RadTreeViewItem target, DropPosition position)
        {
            var handler = this.PreviewDragEnded;
            if (handler != null)
                handler(this, new RadTreeViewDragEndedEventArgs(draggedItems, target, position));
        }
    }

    public class RadTreeViewItem : TreeViewItem
    {
        public static readonly DependencyProperty IsLoadOnDemandEnabledProperty = DependencyProperty.Register("IsLoadOnDemandEnabled", typeof(bool), typeof(RadTreeViewItem), null);
        public bool IsLoadOnDemandEnabled { get { return (bool)GetValue(IsLoadOnDemandEnabledProperty); } set { SetValue(IsLoadOnDemandEnabledProperty, value); } }

        /// <summary>The data item this container shows.</summary>
        public object Item { get; internal set; }
        public RadTreeView ParentTreeView { get; internal set; }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new RadTreeViewItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is RadTreeViewItem;
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            if (this.ParentTreeView != null)
                this.ParentTreeView.OnItemPrepared((RadTreeViewItem)element, item);
        }
    }

    public class RadTreeViewItemPreparedEventArgs : EventArgs
    {
        public RadTreeViewItemPreparedEventArgs(RadTreeViewItem preparedItem)
        {
            this.PreparedItem = preparedItem;
        }

        public RadTreeViewItem PreparedItem { get; private set; }
    }

    public enum DropPosition
    {
        Before,
        Inside,
        After,
    }

    public delegate void RadTreeViewDragEventHandler(object sender, RadTreeViewDragEventArgs e);
    public delegate void RadTreeViewDragEndedEventHandler(object sender, RadTreeViewDragEndedEventArgs e);

    public class RadTreeViewDragEventArgs : RadRoutedEventArgs
    {
        public RadTreeViewDragEventArgs(Collection<object> draggedItems)
            : base(null, null)
        {
            this.DraggedItems = draggedItems;
        }

        public Collection<object> DraggedItems { get; private set; }
    }

    public class RadTreeViewDragEndedEventArgs : RadTreeViewDragEventArgs
    {
        public RadTreeViewDragEndedEventArgs(Collection<object> draggedItems, RadTreeViewItem targetDropItem, DropPosition dropPosition)
            : base(draggedItems)
        {
            this.TargetDropItem = targetDropItem;
            this.DropPosition = dropPosition;
        }

        public RadTreeViewItem TargetDropItem { get; private set; }
        public DropPosition DropPosition { get; private set; }
        public bool IsCanceled { get; set; }
    }
}
