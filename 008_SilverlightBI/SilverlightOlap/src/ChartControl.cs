/*
 * Draws a query result as coloured columns or bars on a Canvas inside ChartBackground, with a
 * legend column beside it and, optionally, a row of radio buttons for the chart type above. Draw
 * stores a closure over the last data it was given. Resizing the plot or changing the type button
 * calls that closure again, so the chart redraws without a new query. DrawNow scales every value
 * against a range that always includes 0, places each rectangle on either side of the axis, and
 * tags it with its row and column tuples for DataPointClicked. RefreshChart goes through the host
 * page, which runs the query and is expected to call Draw with the answer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using SilverlightCharts;

namespace SilverlightOlap
{
    /// <summary>
    /// The result as a column chart: one group of columns per row tuple, one series (colour) per
    /// column tuple, scaled from the smallest (negative) value to the largest; a click on a column
    /// raises DataPointClicked for it (its Tag: its row and column tuples).
    /// </summary>
    public partial class ChartControl : Grid
    {
        /// <summary>
        /// There are eight colours, used in turn by series index, so a ninth series gets the first
        /// colour again.
        /// </summary>
        static readonly Color[] Palette = { Colors.SteelBlue, Colors.Orange, Colors.SeaGreen, Colors.Firebrick, Colors.MediumPurple, Colors.Goldenrod, Colors.Teal, Colors.Gray };
        /// <summary>
        /// Null when built with the parameterless constructor; RefreshChart then only updates the
        /// buttons.
        /// </summary>
        readonly IMainPage page;
        readonly Canvas plot = new Canvas();
        readonly StackPanel legend = new StackPanel { Margin = new Thickness(6) };
        readonly StackPanel options = new StackPanel { Orientation = Orientation.Horizontal, Visibility = Visibility.Collapsed };
        /// <summary>
        /// Null until Draw is first called, so resizes and type changes before that draw nothing.
        /// </summary>
        Action redraw;

        public AppOptions ChartOptions { get; set; }
        public Border ChartBackground { get; private set; }
        public Border Splitter { get; private set; }
        public Dictionary<string, bool> CustomChartYAxis { get; private set; }
        public event MouseButtonEventHandler DataPointClicked;

        public ChartControl() : this(null, false)
        {
        }

        public ChartControl(IMainPage page, bool showOptions)
        {
            this.page = page;
            CustomChartYAxis = new Dictionary<string, bool>();
            // Row 0, sized to content, holds the type buttons. Row 1 holds the plot, and the
            // auto-width second column holds the legend.
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition());
            ColumnDefinitions.Add(new ColumnDefinition());
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            // Created but not placed in the grid here. InShowMode hides it.
            Splitter = new Border { Width = 1, Background = new SolidColorBrush(Colors.LightGray) };
            ChartBackground = new Border { Background = new SolidColorBrush(Colors.White), Child = plot, Margin = new Thickness(4) };
            foreach (var type in new[] { RenderAs.Column, RenderAs.Bar })
            {
                // The hash code in the group name keeps two charts' buttons in separate groups.
                // The button's content is the RenderAs value itself, which the Checked handler
                // casts back.
                var b = new RadioButton { Content = type, Margin = new Thickness(4), GroupName = "ChartType" + GetHashCode() };
                // SetOptions checking a button also raises this, which writes the same type back
                // and redraws.
                b.Checked += (s, e) => { if (ChartOptions != null) ChartOptions.ChartType = (RenderAs)((RadioButton)s).Content; if (redraw != null) redraw(); };
                options.Children.Add(b);
            }
            Place(options, 0, 0);
            Place(ChartBackground, 1, 0);
            Place(legend, 1, 1);
            ShowHideOptions(showOptions);
            // DrawNow lays out from the plot's actual size, so the chart is redrawn whenever the
            // size changes. That includes the first layout after Draw ran at size 0.
            plot.SizeChanged += (s, e) => { if (redraw != null) redraw(); };
        }

        void Place(UIElement e, int row, int column)
        {
            SetRow(e, row);
            SetColumn(e, column);
            Children.Add(e);
        }

        /// <summary>Shows the chart of these options: the host runs their query and draws the answer.</summary>
        public void RefreshChart(AppOptions options)
        {
            ChartOptions = options;
            SetOptions();
            if (page != null) page.BuildAndExecuteMdx();
        }

        /// <summary>Puts the options' chart type into the type buttons.</summary>
        public void SetOptions()
        {
            RenderAs type = ChartOptions == null ? RenderAs.Column : ChartOptions.ChartType;
            // Checks only the button whose value matches. A type other than Column or Bar leaves
            // both buttons unchecked.
            foreach (RadioButton b in options.Children) b.IsChecked = (RenderAs)b.Content == type;
        }

        public void ShowHideOptions(bool show)
        {
            options.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>The legend (one line per series) is shown when several series are drawn.</summary>
        public void SetMultiChartVisibility(Visibility visibility)
        {
            legend.Visibility = visibility;
        }

        /// <summary>Shown on a dashboard: no options, no legend, no frame.</summary>
        public void InShowMode()
        {
            ShowHideOptions(false);
            ChartBackground.Margin = new Thickness(0);
            Splitter.Visibility = Visibility.Collapsed;
        }

        public void Draw(Dictionary<int, RawCell> cells, List<Tuple> rowTuples, List<Tuple> columnTuples)
        {
            // Keeps this data so the handlers can redraw it later. Each call to Draw replaces the
            // data the earlier call kept.
            redraw = () => DrawNow(cells, rowTuples, columnTuples);
            redraw();
        }

        void DrawNow(Dictionary<int, RawCell> cells, List<Tuple> rowTuples, List<Tuple> columnTuples)
        {
            plot.Children.Clear();
            legend.Children.Clear();
            // With no column tuples there is still one series; with no row tuples there is still
            // one category.
            int series = Math.Max(1, columnTuples.Count), categories = Math.Max(1, rowTuples.Count);
            // Cells typed "null" are left out of scaling. DefaultIfEmpty(0) keeps Max and Min from
            // throwing when no value is left.
            var values = cells.Values.Where(c => c.strValueType != "null").Select(c => c.Value).DefaultIfEmpty(0).ToList();
            // The range always contains 0. Values 20 to 80 give min 0, max 80 and range 80; values
            // -30 and 50 also give range 80.
            double max = Math.Max(0, values.Max()), min = Math.Min(0, values.Min()), range = max - min;
            double width = plot.ActualWidth, height = plot.ActualHeight;
            // Nothing is drawn (the plot was already cleared) when every value is 0 or missing, or
            // before the plot has a size.
            if (range == 0 || width <= 0 || height <= 0) return;
            bool bars = ChartOptions != null && ChartOptions.ChartType == RenderAs.Bar;
            // Each category gets an equal band, 80% of which is shared by its series. Width 400, 4
            // categories and 2 series give band 100 and size 40, so category 1, series 1 starts at
            // 100+10+40 = 150.
            double band = (bars ? height : width) / categories, size = band * 0.8 / series;
            // The axis (value 0): positive values go up from it (right for bars), negative ones down (left).
            double extent = (bars ? width : height) - 4, axis = bars ? -min / range * extent : height + min / range * extent;
            for (int s = 0; s < series; s++)
            {
                var brush = new SolidColorBrush(Palette[s % Palette.Length]);
                // The legend gets a line only when there are column tuples to name the series.
                if (columnTuples.Count > 0)
                {
                    var line = new StackPanel { Orientation = Orientation.Horizontal };
                    line.Children.Add(new Rectangle { Width = 10, Height = 10, Fill = brush, Margin = new Thickness(0, 0, 4, 0) });
                    line.Children.Add(new TextBlock { Text = CellSet.Caption(columnTuples[s]) });
                    legend.Children.Add(line);
                }
                for (int c = 0; c < categories; c++)
                {
                    RawCell cell;
                    // Cell keys run across columns first (category c, series s gives c*series+s);
                    // with 3 series, category 2 and series 1 give 7. Missing or null cells leave a
                    // gap.
                    if (!cells.TryGetValue(c * series + s, out cell) || cell.strValueType == "null") continue;
                    // Length is proportional to the magnitude: on the 200-pixel extent above, a
                    // value of -20 is 50 pixels long.
                    double length = Math.Abs(cell.Value) / range * extent;
                    var column = new Rectangle { Fill = brush, Width = bars ? length : size, Height = bars ? size : length };
                    // A negative bar ends at the axis, and a positive one starts there. Columns
                    // are stepped by band and by series within it.
                    Canvas.SetLeft(column, bars ? (cell.Value < 0 ? axis - length : axis) : c * band + band * 0.1 + s * size);
                    // A negative column hangs down from the axis, while a positive one stands on
                    // it with its top at axis - length.
                    Canvas.SetTop(column, bars ? c * band + band * 0.1 + s * size : (cell.Value < 0 ? axis : axis - length));
                    ToolTipService.SetToolTip(column, (rowTuples.Count > 0 ? CellSet.Caption(rowTuples[c]) + " / " : "") + (columnTuples.Count > 0 ? CellSet.Caption(columnTuples[s]) + ": " : "") + cell.strFmtValue);
                    // The tag holds the row tuple and the column tuple in that order. An axis
                    // without tuples gives null in its place.
                    column.Tag = new[] { rowTuples.Count > 0 ? rowTuples[c] : null, columnTuples.Count > 0 ? columnTuples[s] : null };
                    // The rectangle itself is passed as sender, so listeners read the tuples from
                    // its Tag.
                    column.MouseLeftButtonDown += (o, e) => { if (DataPointClicked != null) DataPointClicked(o, e); };
                    plot.Children.Add(column);
                }
            }
        }
    }
}
