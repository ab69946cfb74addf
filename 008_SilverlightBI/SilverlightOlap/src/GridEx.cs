/*
 * Lays out an OLAP cell set as a two-by-two grid of panels: column headers top right, row headers
 * bottom left, cells bottom right, with the top-left corner left empty. Draw rebuilds all three
 * panels from the tuples and the cell dictionary, keyed by row index times column count plus
 * column index. Header clicks pass the member to TalteVo.ExpandMembers with the AppOptions stored
 * in Tag, then raise Rebuild. The host must call Draw again with the new results for the change to
 * appear. InnermostTuples supplies the index lists that Draw uses to hide parent tuples.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace SilverlightOlap
{
    /// <summary>
    /// The result grid: column headers (one row per hierarchy on columns), row headers (one column per
    /// hierarchy on rows) and the cells. A click on a member header drills it down (or up again) in the
    /// options held in Tag and raises Rebuild so that the host runs the query again.
    /// </summary>
    public class GridEx : Grid
    {
        public Grid RowHeaderContent { get; private set; }
        public Grid ColHeaderContent { get; private set; }
        public Grid CellsContent { get; private set; }
        public event EventHandler Rebuild;
        public event EventHandler OnHeaderResized;
        /// <summary>A cell with an action (ACTION_TYPE) was clicked; the sender is { row tuple, column tuple }.</summary>
        public event EventHandler CellClicked;

        /// <summary>
        /// All four row and column definitions are Auto, so the panels size to their content. Each
        /// resize raises OnHeaderResized.
        /// </summary>
        public GridEx()
        {
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            ColHeaderContent = Add(new Grid(), 0, 1);
            RowHeaderContent = Add(new Grid(), 1, 0);
            CellsContent = Add(new Grid(), 1, 1);
            SizeChanged += (s, e) => { if (OnHeaderResized != null) OnHeaderResized(this, EventArgs.Empty); };
        }

        /// <summary>
        /// Places an element at a cell of this outer grid and returns it, so the constructor can
        /// assign and position each panel in one expression.
        /// </summary>
        T Add<T>(T element, int row, int column) where T : UIElement
        {
            SetRow(element, row);
            SetColumn(element, column);
            Children.Add(element);
            return element;
        }

        /// <summary>Draws a cell set: every tuple, or with the options' ShowInnerMostLevels only the innermost ones.</summary>
        public void Draw(Dictionary<int, RawCell> cells, List<Tuple> rowTuples, List<Tuple> columnTuples, List<int> rowInnermost, List<int> columnInnermost)
        {
            // Without AppOptions in Tag, every tuple is drawn and headers cannot be clicked.
            var options = Tag as AppOptions;
            bool innermostOnly = options != null && options.ShowInnerMostLevels;
            // An empty axis still yields one index, 0, so cells get one row or column. The
            // innermost filter applies only when the axis has tuples.
            var rows = Enumerable.Range(0, Math.Max(1, rowTuples.Count)).Where(r => rowTuples.Count == 0 || !innermostOnly || rowInnermost.Contains(r)).ToList();
            var columns = Enumerable.Range(0, Math.Max(1, columnTuples.Count)).Where(c => columnTuples.Count == 0 || !innermostOnly || columnInnermost.Contains(c)).ToList();
            // The stride of cell ordinals, at least 1, so an axis with no column tuples keys cells
            // by row index alone.
            int columnCount = Math.Max(1, columnTuples.Count);
            // Header depth is the longest tuple's member count; shorter tuples leave trailing
            // header slots empty.
            int rowDepth = rowTuples.Count == 0 ? 0 : rowTuples.Max(t => t.Members.Count);
            int columnDepth = columnTuples.Count == 0 ? 0 : columnTuples.Max(t => t.Members.Count);
            foreach (var g in new[] { ColHeaderContent, RowHeaderContent, CellsContent })
            {
                // Everything is cleared first because Draw is called again for every new result on
                // the same instance.
                g.Children.Clear();
                g.RowDefinitions.Clear();
                g.ColumnDefinitions.Clear();
            }
            for (int i = 0; i < columnDepth; i++) ColHeaderContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            for (int i = 0; i < rowDepth; i++) RowHeaderContent.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            foreach (var c in columns)
            {
                // Every column is 100 wide and every row 22 high; these sizes are fixed and do not
                // depend on content.
                ColHeaderContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
                CellsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
            }
            foreach (var r in rows)
            {
                RowHeaderContent.RowDefinitions.Add(new RowDefinition { Height = new GridLength(22) });
                CellsContent.RowDefinitions.Add(new RowDefinition { Height = new GridLength(22) });
            }
            // x and y are positions in the filtered lists, so hidden tuples leave no gaps. The
            // tuple is read through columns[x] or rows[y].
            for (int x = 0; x < columns.Count && columnTuples.Count > 0; x++)
                for (int d = 0; d < columnTuples[columns[x]].Members.Count; d++)
                    Place(ColHeaderContent, Header(columnTuples[columns[x]], d), d, x);
            for (int y = 0; y < rows.Count && rowTuples.Count > 0; y++)
                for (int d = 0; d < rowTuples[rows[y]].Members.Count; d++)
                    Place(RowHeaderContent, Header(rowTuples[rows[y]], d), y, d);
            for (int y = 0; y < rows.Count; y++)
                for (int x = 0; x < columns.Count; x++)
                {
                    RawCell cell;
                    // Ordinals use the unfiltered indices. Example: with 3 column tuples, row
                    // tuple 2 and column tuple 1 give key 2*3+1 = 7. A missing key leaves cell
                    // null and draws an empty, uncoloured cell.
                    cells.TryGetValue(rows[y] * columnCount + columns[x], out cell);
                    var text = new TextBlock { Text = cell == null ? "" : cell.strFmtValue, TextAlignment = TextAlignment.Right, Margin = new Thickness(3, 2, 3, 2) };
                    var border = new Border { Child = text, BorderBrush = new SolidColorBrush(Colors.LightGray), BorderThickness = new Thickness(0, 0, 1, 1) };
                    if (cell != null)
                    {
                        text.Foreground = new SolidColorBrush(cell.cForeColor);
                        border.Background = new SolidColorBrush(cell.cBackColor);
                        if (cell.nFontSize > 0) text.FontSize = cell.nFontSize;
                        // Bit 1 of nFontFlags selects bold; other bits are ignored here.
                        if ((cell.nFontFlags & 1) != 0) text.FontWeight = FontWeights.Bold;
                        if (cell.nActionType != 0)
                        {
                            text.TextDecorations = TextDecorations.Underline;
                            // The click sender is this two-element array; an axis without tuples
                            // contributes null.
                            var point = new[] { rowTuples.Count > 0 ? rowTuples[rows[y]] : null, columnTuples.Count > 0 ? columnTuples[columns[x]] : null };
                            border.MouseLeftButtonDown += (s, e) => { if (CellClicked != null) CellClicked(point, EventArgs.Empty); };
                        }
                    }
                    Place(CellsContent, border, y, x);
                }
        }

        FrameworkElement Header(Tuple tuple, int index)
        {
            var member = tuple.Members[index];
            var options = Tag as AppOptions;
            // A header shows "- " when its unique name is already in ExpandedMembers for its
            // hierarchy, and "+ " otherwise.
            bool drilled = options != null && IsExpanded(options, tuple, index);
            // Members of the Measures hierarchy never get a drill prefix or a click handler.
            bool canDrill = member.strHierarchy != "[Measures]" && options != null;
            // Indents 8 pixels per level below level 1: nLNum 3 gives a left margin of 3 + 16 =
            // 19.
            var text = new TextBlock { Text = (canDrill ? (drilled ? "- " : "+ ") : "") + member.strCaption, Margin = new Thickness(3 + 8 * Math.Max(0, member.nLNum - 1), 2, 3, 2) };
            var border = new Border { Child = text, Background = new SolidColorBrush(Color.FromArgb(255, 240, 240, 240)), BorderBrush = new SolidColorBrush(Colors.LightGray), BorderThickness = new Thickness(0, 0, 1, 1) };
            ToolTipService.SetToolTip(border, member.strUName);
            if (canDrill)
                border.MouseLeftButtonDown += (s, e) =>
                {
                    // The expanded state is passed along, with the parent's unique name, or the
                    // member's own when it has none, and the name without ".DATAMEMBER".
                    TalteVo.ExpandMembers(options, options.ExpandedMembers, tuple, member.strLName, member.strUName, member.strUName.Replace(".DATAMEMBER", ""), index,
                        string.IsNullOrEmpty(member.strParentMemberUName) ? member.strUName : member.strParentMemberUName, drilled, member.strCaption);
                    // Rebuild is raised after the options change; redrawing is left to the
                    // handler.
                    if (Rebuild != null) Rebuild(this, EventArgs.Empty);
                };
            return border;
        }

        static bool IsExpanded(AppOptions options, Tuple tuple, int index)
        {
            Dictionary<string, ExpandedMember> expanded;
            string uName = tuple.Members[index].strUName;
            // False when the hierarchy has no entry or no entry's UName matches this member.
            return options.ExpandedMembers.TryGetValue(tuple.Members[index].strHierarchy, out expanded) && expanded.Values.Any(m => m.UName == uName);
        }

        static void Place(Grid grid, FrameworkElement element, int row, int column)
        {
            SetRow(element, row);
            SetColumn(element, column);
            grid.Children.Add(element);
        }
    }

    public static partial class TalteVo
    {
        /// <summary>Draws a cell set into a grid (a dashboard's or the analysis view's).</summary>
        public static void DrawGrid(GridEx grid, Dictionary<int, RawCell> cellSet, List<Tuple> rowTuples, List<Tuple> columnTuples,
            List<int> rowInnermostTuples, List<int> columnInnermostTuples, Dictionary<int, double> rowHierarchyCount, Dictionary<int, double> colHierarchyCount)
        {
            // The hierarchy counts are accepted but not used; drawing depends only on the tuples
            // and innermost lists.
            grid.Draw(cellSet, rowTuples, columnTuples, rowInnermostTuples, columnInnermostTuples);
        }

        /// <summary>The tuples of an axis that are not followed by a deeper tuple of a drill-down: the
        /// innermost ones, which ShowInnerMostLevels keeps.</summary>
        public static List<int> InnermostTuples(List<Tuple> tuples)
        {
            var result = new List<int>();
            for (int i = 0; i < tuples.Count; i++)
            {
                // A tuple is a parent when the next tuple has a member whose parent unique name
                // matches one of its members. Example: USA, California (parent USA), Canada yields
                // [1, 2]. Only the immediately following tuple is checked, so the last tuple is
                // always kept.
                bool parent = i + 1 < tuples.Count && tuples[i + 1].Members.Select(m => m.strParentMemberUName).Intersect(tuples[i].Members.Select(m => m.strUName)).Any();
                if (!parent) result.Add(i);
            }
            return result;
        }
    }
}
