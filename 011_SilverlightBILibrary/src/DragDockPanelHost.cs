using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace SilverlightBI.Library
{
    /// <summary>
    /// Where the minimized panels go while one panel of a DragDockPanelHost is maximized.
    /// </summary>
    public enum MinimizedPositions
    {
        Top,
        Right,
        Bottom,
        Left
    }

    public enum PanelState
    {
        Restored,
        Maximized,
        Minimized
    }

    /// <summary>
    /// Hosts DragDockPanels (its items, e.g. an ObservableCollection given as ItemsSource) on a
    /// canvas (Themes/generic.xaml). Restored, they share the area as an even grid (MaxColumns, else
    /// MaxRows, bound it; else as square as the count allows). With one maximized, it takes the
    /// area but a strip on the MinimizedPosition side, where the others line up minimized.
    /// </summary>
    public class DragDockPanelHost : ItemsControl
    {
        private const double MinimizedColumnWidth = 250;
        private const double MinimizedRowHeight = 180;

        private readonly List<DragDockPanel> order = new List<DragDockPanel>();
        private MinimizedPositions minimizedPosition;
        private int maxColumns;
        private int maxRows;

        public event EventHandler<PanelStateChangedEventArgs> PanelStateChanged;

        public DragDockPanelHost()
        {
            DefaultStyleKey = typeof(DragDockPanelHost);
            SizeChanged += (s, e) => UpdatePanelLayout();
        }

        public MinimizedPositions MinimizedPosition
        {
            get { return minimizedPosition; }
            set { minimizedPosition = value; UpdatePanelLayout(); }
        }

        /// <summary>Columns of the restored grid; 0 for no bound.</summary>
        public int MaxColumns
        {
            get { return maxColumns; }
            set { maxColumns = Math.Max(0, value); UpdatePanelLayout(); }
        }

        /// <summary>Rows of the restored grid when MaxColumns sets none; 0 for no bound.</summary>
        public int MaxRows
        {
            get { return maxRows; }
            set { maxRows = Math.Max(0, value); UpdatePanelLayout(); }
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            var panel = element as DragDockPanel;
            if (panel != null)
                panel.Host = this;
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            var current = Items.OfType<DragDockPanel>().ToList();
            order.RemoveAll(p => !current.Contains(p));
            foreach (var panel in current.Where(p => !order.Contains(p)))
            {
                panel.Host = this;
                order.Add(panel);
            }
            // A maximized panel that left takes the maximized layout with it.
            if (order.Count > 0 && !order.Any(p => p.IsMaximized) && order.Any(p => p.PanelState == PanelState.Minimized))
                SetPanelStates(null);
            else
                UpdatePanelLayout();
        }

        /// <summary>
        /// Maximizes the given panel and minimizes the others, or restores all for null; raises
        /// PanelStateChanged for each panel whose state changes, the maximized one first.
        /// </summary>
        internal void SetPanelStates(DragDockPanel maximized)
        {
            var changed = new List<DragDockPanel>();
            foreach (var panel in order.OrderBy(p => p == maximized ? 0 : 1))
            {
                var state = maximized == null ? PanelState.Restored : panel == maximized ? PanelState.Maximized : PanelState.Minimized;
                if (panel.PanelState == state)
                    continue;
                panel.SetState(state);
                changed.Add(panel);
            }
            UpdatePanelLayout();
            var handler = PanelStateChanged;
            if (handler != null)
            {
                foreach (var panel in changed)
                    handler(this, new PanelStateChangedEventArgs(panel, panel.PanelState));
            }
        }

        /// <summary>
        /// A dragged panel dropped on another (not pinned) swaps places with it; on or from the
        /// maximized one, it becomes the maximized one. Elsewhere it goes back to its place.
        /// </summary>
        internal void DropPanel(DragDockPanel dragged, Point point)
        {
            var target = order.FirstOrDefault(p => p != dragged && !p.IsPinned && Bounds(p).Contains(point));
            if (target != null && (target.IsMaximized || dragged.IsMaximized))
            {
                SetPanelStates(target.IsMaximized ? dragged : target);
            }
            else if (target != null)
            {
                int i = order.IndexOf(dragged), j = order.IndexOf(target);
                order[i] = target;
                order[j] = dragged;
            }
            UpdatePanelLayout();
        }

        private static Rect Bounds(DragDockPanel panel)
        {
            return new Rect(Canvas.GetLeft(panel), Canvas.GetTop(panel), panel.Width, panel.Height);
        }

        private static void Place(DragDockPanel panel, double x, double y, double width, double height)
        {
            Canvas.SetLeft(panel, x);
            Canvas.SetTop(panel, y);
            panel.Width = Math.Max(0, width);
            panel.Height = Math.Max(0, height);
        }

        private void UpdatePanelLayout()
        {
            double width = ActualWidth, height = ActualHeight;
            if (order.Count == 0 || width <= 0 || height <= 0)
                return;
            var maximized = order.FirstOrDefault(p => p.IsMaximized);
            if (maximized == null)
            {
                int n = order.Count, columns, rows;
                if (maxColumns > 0)
                {
                    columns = Math.Min(maxColumns, n);
                    rows = (n + columns - 1) / columns;
                }
                else if (maxRows > 0)
                {
                    rows = Math.Min(maxRows, n);
                    columns = (n + rows - 1) / rows;
                }
                else
                {
                    columns = (int)Math.Ceiling(Math.Sqrt(n));
                    rows = (n + columns - 1) / columns;
                }
                double cellWidth = width / columns, cellHeight = height / rows;
                for (int i = 0; i < n; i++)
                    Place(order[i], (i % columns) * cellWidth, (i / columns) * cellHeight, cellWidth, cellHeight);
                return;
            }

            var others = order.Where(p => p != maximized).ToList();
            if (others.Count == 0)
            {
                Place(maximized, 0, 0, width, height);
                return;
            }
            bool vertical = minimizedPosition == MinimizedPositions.Left || minimizedPosition == MinimizedPositions.Right;
            double strip = Math.Min(vertical ? MinimizedColumnWidth : MinimizedRowHeight, (vertical ? width : height) / 2);
            double stripX = minimizedPosition == MinimizedPositions.Right ? width - strip : 0;
            double stripY = minimizedPosition == MinimizedPositions.Bottom ? height - strip : 0;
            switch (minimizedPosition)
            {
                case MinimizedPositions.Left:
                    Place(maximized, strip, 0, width - strip, height);
                    break;
                case MinimizedPositions.Right:
                    Place(maximized, 0, 0, width - strip, height);
                    break;
                case MinimizedPositions.Top:
                    Place(maximized, 0, strip, width, height - strip);
                    break;
                default:
                    Place(maximized, 0, 0, width, height - strip);
                    break;
            }
            for (int i = 0; i < others.Count; i++)
            {
                if (vertical)
                    Place(others[i], stripX, i * height / others.Count, strip, height / others.Count);
                else
                    Place(others[i], i * width / others.Count, stripY, width / others.Count, strip);
            }
        }

        public class PanelStateChangedEventArgs : EventArgs
        {
            public PanelStateChangedEventArgs(DragDockPanel panel, PanelState state)
            {
                Panel = panel;
                State = state;
            }

            public DragDockPanel Panel { get; private set; }

            public PanelState State { get; private set; }
        }
    }
}
