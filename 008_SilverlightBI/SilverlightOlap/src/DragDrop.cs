using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SilverlightOlap
{
    /// <summary>What can be dragged (a tree node, a placed item).</summary>
    public interface IDragable
    {
    }

    /// <summary>What takes a dragged item when it is let go over it.</summary>
    public interface IDropReceiver
    {
        void Drop(IDragable draggedControl, MouseButtonEventArgs mouseButtonArgs);
    }

    /// <summary>
    /// A hierarchy, level, measure or member placed on rows, columns or filters (or being dragged
    /// there from the cube tree): shows its caption, drags to another place, is removed with its x,
    /// and opens the member filter when clicked.
    /// </summary>
    public class DragDropItem : Border, IDragable
    {
        public readonly PanelItem Item;
        public MainControl MainControl { get; private set; }
        public StackPanel ParentPanel { get; internal set; }
        public ColumnGrid Owner { get; internal set; }
        public string DisplayFolder { get; private set; }
        public int LevelNumber { get; private set; }
        public string ParentID { get; private set; }
        /// <summary>Whether a change of this item (drop, removal, filter) runs the query at once.</summary>
        public bool ExecuteOnChange { get; private set; }

        public DragDropItem(MainControl mainControl, TreeNodeType nodeType, string uniqueName, string caption, string imageUri, string levelUniqueName,
            StackPanel parentPanel, string displayFolder, ColumnGrid owner, int highestLevel, int currentLevel, int levelNumber, string defaultLevel,
            string parentID, bool executeOnChange = true)
        {
            MainControl = mainControl;
            ParentPanel = parentPanel;
            Owner = owner;
            DisplayFolder = displayFolder;
            LevelNumber = levelNumber;
            ParentID = parentID;
            ExecuteOnChange = executeOnChange;
            Item = new PanelItem
            {
                UniqueName = uniqueName,
                DisplayName = string.IsNullOrEmpty(caption) ? uniqueName : caption,
                NodeType = (int)nodeType,
                HighestLevel = highestLevel,
                CurrentLevel = currentLevel,
                DefaultLevel = defaultLevel,
                LevelUniqueName = levelUniqueName,
            };
            Build(imageUri);
        }

        internal DragDropItem(MainControl mainControl, PanelItem item)
        {
            MainControl = mainControl;
            Item = item;
            ExecuteOnChange = true;
            Build(ImageOf((TreeNodeType)item.NodeType, item.CurrentLevel));
        }

        internal static string ImageOf(TreeNodeType type, int level)
        {
            string name = type == TreeNodeType.Measure || type == TreeNodeType.TabularMeasure ? "measure"
                : type == TreeNodeType.Level || type == TreeNodeType.TabularLevel ? "l" + Math.Min(11, Math.Max(0, level))
                : type == TreeNodeType.Dimension ? "dimension" : type == TreeNodeType.MeasureGroup ? "measuregroup" : "hierarchy";
            return "/SilverlightOlap;component/Images/" + name + ".png";
        }

        void Build(string imageUri)
        {
            BorderBrush = new SolidColorBrush(Colors.Gray);
            BorderThickness = new Thickness(1);
            CornerRadius = new CornerRadius(3);
            Margin = new Thickness(2);
            Padding = new Thickness(3, 1, 3, 1);
            Background = new SolidColorBrush(Color.FromArgb(255, 232, 240, 250));
            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            if (!string.IsNullOrEmpty(imageUri))
                panel.Children.Add(new Image { Source = new BitmapImage(new Uri(imageUri, UriKind.Relative)), Width = 16, Height = 16, Margin = new Thickness(0, 0, 3, 0) });
            panel.Children.Add(new TextBlock { Text = Item.DisplayName, VerticalAlignment = VerticalAlignment.Center });
            var remove = new Button { Content = "x", Padding = new Thickness(3, 0, 3, 0), Margin = new Thickness(4, 0, 0, 0) };
            remove.Click += (s, e) => { if (MainControl != null) MainControl.RemoveItem(this); };
            panel.Children.Add(remove);
            Child = panel;
            ToolTipService.SetToolTip(this, Item.UniqueName);
            MouseLeftButtonDown += (s, e) =>
            {
                if (MainControl == null || e.OriginalSource is Button) return;
                e.Handled = true;
                MainControl.StartDrag(this, e);
            };
        }
    }

    /// <summary>A drop zone of the layout (rows, columns, filters): its placed items in ParentStackPanel.</summary>
    public class ColumnGrid : Border, IDropReceiver
    {
        readonly TextBlock header = new TextBlock { Margin = new Thickness(4, 2, 4, 2), Foreground = new SolidColorBrush(Colors.DarkGray), VerticalAlignment = VerticalAlignment.Center };
        public StackPanel ParentStackPanel { get; private set; }
        public MainControl MainControl { get; internal set; }

        public ColumnGrid()
        {
            BorderBrush = new SolidColorBrush(Colors.LightGray);
            BorderThickness = new Thickness(1);
            Margin = new Thickness(2);
            MinHeight = 28;
            Background = new SolidColorBrush(Colors.White);
            ParentStackPanel = new StackPanel { Orientation = Orientation.Horizontal };
            var layout = new StackPanel();
            layout.Children.Add(header);
            layout.Children.Add(new ScrollViewer { Content = ParentStackPanel, HorizontalScrollBarVisibility = ScrollBarVisibility.Auto, VerticalScrollBarVisibility = ScrollBarVisibility.Auto, BorderThickness = new Thickness(0) });
            Child = layout;
        }

        public string Header
        {
            get { return header.Text; }
            set { header.Text = value; }
        }

        public bool IsVertical
        {
            get { return ParentStackPanel.Orientation == Orientation.Vertical; }
            set { ParentStackPanel.Orientation = value ? Orientation.Vertical : Orientation.Horizontal; }
        }

        public IEnumerable<DragDropItem> Items
        {
            get { return ParentStackPanel.Children.OfType<DragDropItem>(); }
        }

        /// <summary>Takes a dragged item: a new one from the tree, or one moved from another zone (or
        /// within this one, before the item it is let go on).</summary>
        public void Drop(IDragable draggedControl, MouseButtonEventArgs mouseButtonArgs)
        {
            var item = draggedControl as DragDropItem;
            if (item == null || MainControl == null) return;
            if (item.ParentPanel != null) item.ParentPanel.Children.Remove(item);
            var before = Items.FirstOrDefault(i =>
            {
                var p = mouseButtonArgs.GetPosition(i);
                return p.X >= 0 && p.Y >= 0 && p.X < i.ActualWidth && p.Y < i.ActualHeight;
            });
            // A hierarchy stands once in the layout: a copy elsewhere is taken away.
            foreach (var zone in new[] { MainControl.selRows, MainControl.selColumns, MainControl.selFilters })
                foreach (var other in zone.Items.Where(i => i.Item.UniqueName == item.Item.UniqueName).ToList())
                    zone.ParentStackPanel.Children.Remove(other);
            int index = before == null ? ParentStackPanel.Children.Count : ParentStackPanel.Children.IndexOf(before);
            ParentStackPanel.Children.Insert(index, item);
            item.ParentPanel = ParentStackPanel;
            item.Owner = this;
            MainControl.LayoutChanged(item);
        }
    }
}
