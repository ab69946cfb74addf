using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using SilverlightBI.Helpers;
using SilverlightBI.Library;
using SilverlightSSRS.ReportService;
using Telerik.Windows.Controls;

namespace SilverlightBI
{
    /// <summary>What UIHelper.ExpandTreeItem leaves to its caller.</summary>
    [Flags]
    public enum FlagsDictionary
    {
        /// <summary>The path is expanded to its end.</summary>
        None = 0,
        /// <summary>More of the path is left: go on to its next item.</summary>
        Continue = 1,
        /// <summary>Expand again (the next item's container comes with the expanded one).</summary>
        Refresh = 2,
    }

    /// <summary>
    /// The reports tree's walks the explorer's locate makes: a path of items expanded one by one from the root, and
    /// the description viewers (TextReportTreeItem) of the items it shows beside the tree.
    /// </summary>
    public static class UIHelper
    {
        /// <summary>The description viewers made so far, by item.</summary>
        static readonly Dictionary<ReportTreeItem, ReportTreeItem> Viewers = new Dictionary<ReportTreeItem, ReportTreeItem>();

        /// <summary>An iterator over the items that knows whether items follow the current one.</summary>
        public static IEnumerator<T> CreateIterator<T>(IEnumerable<T> items)
        {
            return new ListIterator<T>(items.ToList());
        }

        /// <summary>
        /// Expands the iterator's current item (its data item and its container, when the tree has made it):
        /// Continue and Refresh while items follow it on the path, None when it was the last.
        /// </summary>
        public static FlagsDictionary ExpandTreeItem(RadTreeView tree, ref IEnumerator<ReportTreeItem> iterator, object state)
        {
            ReportTreeItem item = iterator.Current;
            if (item != null)
            {
                item.IsExpanded = true;
                var container = tree.ContainerFromItemRecursive(item);
                if (container != null)
                {
                    container.IsExpanded = true;
                    container.UpdateLayout();
                }
            }
            var list = iterator as ListIterator<ReportTreeItem>;
            return list != null && !list.HasNext ? FlagsDictionary.None : FlagsDictionary.Continue | FlagsDictionary.Refresh;
        }

        /// <summary>The item's description viewer, made from its Description (none when it has no description).</summary>
        public static void CreateItemTreeDescriptionViewersFromDescription(ReportTreeItem item, object state)
        {
            if (item == null || string.IsNullOrEmpty(item.Description))
                return;
            Viewers[item] = new TextReportTreeItem(item);
        }

        /// <summary>The panel gets the viewers of the items still in the tree's source; those of items gone are dropped.</summary>
        public static void SyncTreeViewers(RadTreeView tree, ItemViewersPanel panel)
        {
            var roots = (tree.ItemsSource ?? new ReportTreeItem[0]).OfType<ReportTreeItem>().ToList();
            foreach (var item in Viewers.Keys.ToList())
            {
                if (!roots.Any(r => r == item || r.Find(x => x == item, true) != null))
                    Viewers.Remove(item);
            }
            panel.Controls.Clear();
            foreach (var pair in Viewers)
                panel.Controls[pair.Key] = pair.Value;
        }

        sealed class ListIterator<T> : IEnumerator<T>
        {
            readonly List<T> _items;
            int _index = -1;

            public ListIterator(List<T> items) { _items = items; }

            public T Current { get { return _index >= 0 && _index < _items.Count ? _items[_index] : default(T); } }
            object IEnumerator.Current { get { return this.Current; } }
            public bool HasNext { get { return _index + 1 < _items.Count; } }
            public bool MoveNext() { if (_index < _items.Count) _index++; return _index < _items.Count; }
            public void Reset() { _index = -1; }
            public void Dispose() { }
        }
    }

    /// <summary>The description viewers by item; Requested is the item last looked up, whose viewer the panel asks for when it has none.</summary>
    public class ItemViewers : Dictionary<ReportTreeItem, ReportTreeItem>
    {
        public ReportTreeItem Requested { get; private set; }

        public new bool TryGetValue(ReportTreeItem key, out ReportTreeItem value)
        {
            this.Requested = key;
            return base.TryGetValue(key, out value);
        }
    }

    /// <summary>The explorer's descriptions beside its tree: the viewers it holds, and those it shows.</summary>
    public class ItemViewersPanel
    {
        public ItemViewersPanel()
        {
            this.Controls = new ItemViewers();
            this.Children = new ObservableCollection<ReportTreeItem>();
        }

        public ItemViewers Controls { get; private set; }
        public ObservableCollection<ReportTreeItem> Children { get; private set; }
    }

    public partial class ReportsExplorer
    {
        /// <summary>The description viewers of the items located.</summary>
        private readonly ItemViewersPanel ctrlHtmlPanel = new ItemViewersPanel();
        /// <summary>The description shown.</summary>
        private readonly ItemViewersPanel ctrlStackPanel = new ItemViewersPanel();

        /// <summary>Selects the item a description viewer describes and tells the listeners it was clicked.</summary>
        private void showReportItem(ReportTreeItem viewer)
        {
            var text = viewer as TextReportTreeItem;
            ReportTreeItem item = text != null ? text.Item : viewer;
            selectReportItem(item);
            if (ItemClicked != null)
                ItemClicked(this, new TeltaTia.GenericEventArgs<ReportTreeItem>(item));
        }

        /// <summary>
        /// The item last looked up has no description viewer (or a compressed item's text must be read again): its
        /// Description is read from the storage, then its viewer shown.
        /// </summary>
        private void ctrlHtmlPanel_DescriptionRequired(object sender, RoutedEventArgs e)
        {
            ReportTreeItem item = ctrlHtmlPanel.Controls.Requested;
            if (item == null)
                return;

            IReportsHelper helper = reportsHelperFromReportItem(item);
            ProgressWindow.Show();
            helper.GetItemPropertiesCompleted += (s1, e1) =>
            {
                ProgressWindow.Hide();
                if (e1.Error != null)
                {
                    MessageWindow.ShowError(e1.Error, "Item Description");
                    return;
                }
                var description = (e1.Result ?? new Property[0]).FirstOrDefault(p => p.Name == "Description");
                if (description != null)
                    item.Description = description.Value;

                ReportTreeItem viewer = new TextReportTreeItem(item);
                ctrlHtmlPanel.Controls[item] = viewer;
                ctrlStackPanel.Children.Clear();
                ctrlStackPanel.Children.Add(viewer);
                showReportItem(viewer);
            };
            helper.GetItemProperties(item, new[] { new Property { Name = "Description" } });
        }
    }
}
