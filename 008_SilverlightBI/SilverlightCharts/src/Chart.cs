/*
 * Draws all of its series on itself by rebuilding its children from scratch in Redraw, which runs
 * on size changes, on changes to the Series collection, when either axis caption is set and when
 * the wheel zooms. Redraw works out the plot rectangle from margins, the legend and the captions,
 * then hands it to DrawPie when the first series is a pie and to DrawAxes otherwise. Changes to a
 * series' points or properties raise nothing, so Redraw has to be called after them. Every drawn
 * bar, marker or slice goes through Hook, which raises DataPointClicked with the clicked DataPoint
 * as sender.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace SilverlightCharts
{
    /// <summary>
    /// Chart of its Series: columns, bars, lines or areas over the first series' X labels with a
    /// value axis from the smallest to the largest value (and 0), or a pie of the first series;
    /// a legend of the series shown in it, and the Y axis captions on the left and right.
    /// </summary>
    public class Chart : Canvas
    {
        /// <summary>
        /// Colours for series without their own Color and for pie slices, picked by position modulo
        /// the nine entries, so the tenth series reuses the first colour.
        /// </summary>
        private static readonly Color[] Palette =
        {
            Color.FromRgb(0x4F, 0x81, 0xBD), Color.FromRgb(0xC0, 0x50, 0x4D), Color.FromRgb(0x9B, 0xBB, 0x59),
            Color.FromRgb(0x80, 0x64, 0xA2), Color.FromRgb(0x4B, 0xAC, 0xC6), Color.FromRgb(0xF7, 0x96, 0x46),
            Color.FromRgb(0x2C, 0x4D, 0x75), Color.FromRgb(0x77, 0x2C, 0x2A), Color.FromRgb(0x5F, 0x75, 0x30)
        };

        private DataSeriesCollection _Series;
        private string _PrimaryYAxisLabel;
        private string _SecondaryYAxisLabel;
        /// <summary>
        /// Stretch of the category axis, kept between 1 and 10 by the wheel handler; above 1 the
        /// categories run past the plot and are cut off at the chart's edge.
        /// </summary>
        private double zoom = 1;

        public Chart()
        {
            // Going through the property hooks CollectionChanged and redraws at once; before
            // layout that Redraw returns early because the size is still zero.
            Series = new DataSeriesCollection();
            ClipToBounds = true;
            SizeChanged += (s, e) => Redraw();
            MouseWheel += Chart_MouseWheel;
        }

        /// <summary>
        /// Raised with the clicked DataPoint as sender.
        /// </summary>
        public event MouseButtonEventHandler DataPointClicked;

        public DataSeriesCollection Series
        {
            get { return _Series; }
            set
            {
                if (_Series != null)
                    _Series.CollectionChanged -= Series_CollectionChanged;
                // A null value becomes an empty collection, so Redraw and the handler never meet a
                // null list; the old collection is unhooked first so it can no longer redraw this
                // chart.
                _Series = value ?? new DataSeriesCollection();
                _Series.CollectionChanged += Series_CollectionChanged;
                // Called with null arguments to give every series its Chart and draw right away.
                Series_CollectionChanged(_Series, null);
            }
        }

        public string PrimaryYAxisLabel
        {
            get { return _PrimaryYAxisLabel; }
            set { _PrimaryYAxisLabel = value; Redraw(); }
        }

        public string SecondaryYAxisLabel
        {
            get { return _SecondaryYAxisLabel; }
            set { _SecondaryYAxisLabel = value; Redraw(); }
        }

        /// <summary>
        /// When set, the mouse wheel widens or narrows the categories.
        /// </summary>
        public bool ZoomingEnabled { get; set; }

        private void Series_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (var series in _Series)
                series.Chart = this;
            Redraw();
        }

        private void Chart_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (!ZoomingEnabled)
                return;
            // Each notch multiplies by 1.25 or 0.8 and is clamped: from 1, up gives 1.25 then
            // 1.5625, while down stays at 1.
            zoom = Math.Max(1, Math.Min(10, zoom * (e.Delta > 0 ? 1.25 : 0.8)));
            Redraw();
            // Marked handled so the wheel event goes no further once it has zoomed.
            e.Handled = true;
        }

        private Brush SeriesBrush(DataSeries series, int position)
        {
            // The position is the series' index in Series, so with no Color set, position 10 gets
            // the second palette colour.
            return series.Color ?? new SolidColorBrush(Palette[position % Palette.Length]);
        }

        /// <summary>
        /// Draws the chart again from the series, at the current size.
        /// </summary>
        public void Redraw()
        {
            // Nothing is reused between draws; every element and its click handler is created
            // again.
            Children.Clear();
            if (ActualWidth <= 0 || ActualHeight <= 0 || _Series == null)
                return;

            // Margins make room for captions: the left one grows from 50 to 70 with a primary
            // caption, the right one from 10 to 30 with a secondary one.
            double left = string.IsNullOrEmpty(_PrimaryYAxisLabel) ? 50 : 70;
            double right = string.IsNullOrEmpty(_SecondaryYAxisLabel) ? 10 : 30;
            double top = 10, bottom = 30;
            var legend = _Series.Where(s => s.ShowInLegend).ToList();
            if (legend.Count > 0)
            {
                var panel = new StackPanel { Orientation = Orientation.Horizontal };
                foreach (var series in legend)
                {
                    // The swatch uses the series' index in the whole collection, so it matches the
                    // colour DrawAxes gives it even when other series are left out of the legend.
                    panel.Children.Add(new Rectangle { Width = 10, Height = 10, Fill = SeriesBrush(series, _Series.IndexOf(series)), Margin = new Thickness(6, 0, 3, 0) });
                    panel.Children.Add(new TextBlock { Text = series.LegendText ?? series.Name, FontSize = 10 });
                }
                SetLeft(panel, left);
                SetTop(panel, 2);
                Children.Add(panel);
                // The legend row sits at y 2, so the plot starts lower, at 20 instead of 10.
                top = 20;
            }
            AddText(_PrimaryYAxisLabel, 2, ActualHeight / 2, -90);
            AddText(_SecondaryYAxisLabel, ActualWidth - 2, ActualHeight / 2, 90);

            // Example: a 400 by 300 chart with both captions and a legend gives left 70, right 30,
            // top 20, bottom 30, so the plot is 300 by 250 at (70, 20); each side is kept at least
            // 1.
            var plot = new Rect(left, top, Math.Max(1, ActualWidth - left - right), Math.Max(1, ActualHeight - top - bottom));
            // Only the first series decides pie mode, and then only that series is drawn.
            if (_Series.Count > 0 && _Series[0].RenderAs == RenderAs.Pie)
                DrawPie(_Series[0], plot);
            else
                DrawAxes(plot);
        }

        private void DrawPie(DataSeries series, Rect plot)
        {
            // Only positive, non-NaN values become slices; with none left the loop never runs, so
            // the zero total is never divided by.
            var points = series.DataPoints.Where(p => !double.IsNaN(p.YValue) && p.YValue > 0).ToList();
            double total = points.Sum(p => p.YValue);
            double radius = Math.Min(plot.Width, plot.Height) / 2;
            var center = new Point(plot.Left + plot.Width / 2, plot.Top + plot.Height / 2);
            // Slices start at the top and go clockwise, as y grows downward on screen.
            double angle = -Math.PI / 2;
            for (int i = 0; i < points.Count; i++)
            {
                // Example: values 1 and 3 give a total of 4, so the sweeps are a quarter and three
                // quarters of the circle.
                double sweep = points[i].YValue / total * 2 * Math.PI;
                var figure = new PathFigure { StartPoint = center, IsClosed = true };
                figure.Segments.Add(new LineSegment(new Point(center.X + radius * Math.Cos(angle), center.Y + radius * Math.Sin(angle)), true));
                // The large-arc flag is set past half a circle so the arc takes the long way
                // round.
                figure.Segments.Add(new ArcSegment(new Point(center.X + radius * Math.Cos(angle + sweep), center.Y + radius * Math.Sin(angle + sweep)),
                    new Size(radius, radius), 0, sweep > Math.PI, SweepDirection.Clockwise, true));
                var geometry = new PathGeometry();
                geometry.Figures.Add(figure);
                var slice = new Path { Data = geometry, Fill = new SolidColorBrush(Palette[i % Palette.Length]), Stroke = Brushes.White };
                Hook(slice, points[i]);
                double middle = angle + sweep / 2;
                // The caption sits at 60% of the radius on the slice's middle angle.
                AddText((points[i].AxisXLabel ?? "") + " " + points[i].Label, center.X + radius * 0.6 * Math.Cos(middle), center.Y + radius * 0.6 * Math.Sin(middle), 0);
                angle += sweep;
            }
        }

        private void DrawAxes(Rect plot)
        {
            var values = _Series.SelectMany(s => s.DataPoints).Select(p => p.YValue).Where(v => !double.IsNaN(v)).ToList();
            // The range always takes in zero: values 5 to 20 give 0 to 20, values -3 to 8 give -3
            // to 8, no values give 0 to 1, and all zeros give 0 to 1 through the check below.
            double min = Math.Min(0, values.Count > 0 ? values.Min() : 0);
            double max = Math.Max(0, values.Count > 0 ? values.Max() : 1);
            if (max == min)
                max = min + 1;
            // The longest series sets the category count. Example: a 300-wide plot with 6
            // categories gives a step of 50; at zoom 2 it is 100 and half the categories fall
            // outside.
            int categories = _Series.Count == 0 ? 0 : _Series.Max(s => s.DataPoints.Count);
            if (categories == 0)
                return;
            // The first series sets the orientation for all of them: bars put the values across
            // and the categories down.
            bool horizontal = _Series[0].RenderAs == RenderAs.Bar;
            double length = (horizontal ? plot.Height : plot.Width) * zoom;
            double step = length / categories;
            // Position of a value along the value axis, from the plot's left or bottom edge.
            Func<double, double> scale = v => (v - min) / (max - min) * (horizontal ? plot.Width : plot.Height);

            for (int tick = 0; tick <= 4; tick++)
            {
                // Five ticks at 0, 25, 50, 75 and 100% of the range, written with at most four
                // significant digits.
                double v = min + (max - min) * tick / 4;
                if (horizontal)
                    AddText(v.ToString("G4"), plot.Left + scale(v), plot.Bottom + 12, 0);
                else
                    AddText(v.ToString("G4"), plot.Left - 22, plot.Bottom - scale(v), 0);
            }
            Children.Add(new Line { X1 = plot.Left, Y1 = plot.Top, X2 = plot.Left, Y2 = plot.Bottom, Stroke = Brushes.Gray });
            Children.Add(new Line { X1 = plot.Left, Y1 = plot.Bottom, X2 = plot.Right, Y2 = plot.Bottom, Stroke = Brushes.Gray });
            // Category captions come only from the first series' points.
            var first = _Series[0].DataPoints;
            for (int c = 0; c < first.Count; c++)
            {
                if (horizontal)
                    AddText(first[c].AxisXLabel, plot.Left - 22, plot.Top + step * (c + 0.5), 0);
                else
                    AddText(first[c].AxisXLabel, plot.Left + step * (c + 0.5), plot.Bottom + 12, 0);
            }

            // Each column or bar series gets its own slot in a category, counted in barIndex.
            int bars = _Series.Count(s => s.RenderAs == RenderAs.Column || s.RenderAs == RenderAs.Bar);
            int barIndex = 0;
            for (int s = 0; s < _Series.Count; s++)
            {
                var series = _Series[s];
                Brush brush = SeriesBrush(series, s);
                if (series.RenderAs == RenderAs.Column || series.RenderAs == RenderAs.Bar)
                {
                    // Example: step 50 with two bar series gives slots 20 wide; bars fill 10% to
                    // 90% of each category, the second series starting at offset 50c + 5 + 20.
                    double thickness = step * 0.8 / Math.Max(1, bars);
                    for (int c = 0; c < series.DataPoints.Count; c++)
                    {
                        var point = series.DataPoints[c];
                        if (double.IsNaN(point.YValue))
                            continue;
                        // A bar spans from the zero line to its value, so a negative value reaches
                        // below zero. Example: range -3 to 8 over a height of 250 puts zero at
                        // about 68 and the value 8 at 250.
                        double from = scale(Math.Min(0, point.YValue)), to = scale(Math.Max(0, point.YValue));
                        double offset = step * (c + 0.1) + thickness * barIndex;
                        var bar = new Rectangle { Fill = brush };
                        if (horizontal)
                        {
                            bar.Width = to - from;
                            bar.Height = thickness;
                            SetLeft(bar, plot.Left + from);
                            SetTop(bar, plot.Top + offset);
                        }
                        else
                        {
                            bar.Width = thickness;
                            bar.Height = to - from;
                            SetLeft(bar, plot.Left + offset);
                            // Screen y grows downward, so the bar's top is the bottom edge minus
                            // its far end.
                            SetTop(bar, plot.Bottom - to);
                        }
                        bar.ToolTip = point.AxisXLabel + ": " + point.Label;
                        Hook(bar, point);
                    }
                    // Only bar-type series advance the slot, so line and area series take no room.
                    barIndex++;
                }
                else
                {
                    // Any other type is drawn here; both shapes are built, but only the one
                    // matching the type is added.
                    var line = new Polyline { Stroke = brush, StrokeThickness = 2 };
                    var area = new Polygon { Fill = brush, Opacity = 0.5 };
                    // The area starts on the zero line below the first category's centre.
                    area.Points.Add(new Point(plot.Left + step / 2, plot.Bottom - scale(0)));
                    for (int c = 0; c < series.DataPoints.Count; c++)
                    {
                        var point = series.DataPoints[c];
                        if (double.IsNaN(point.YValue))
                            continue;
                        // NaN points are skipped, so the line runs straight across a gap.
                        var position = new Point(plot.Left + step * (c + 0.5), plot.Bottom - scale(point.YValue));
                        line.Points.Add(position);
                        area.Points.Add(position);
                        var marker = new Ellipse { Width = 8, Height = 8, Fill = brush, ToolTip = point.AxisXLabel + ": " + point.Label };
                        SetLeft(marker, position.X - 4);
                        SetTop(marker, position.Y - 4);
                        // Markers are added before their line or area, so the z-index keeps them
                        // on top.
                        SetZIndex(marker, 1);
                        Hook(marker, point);
                    }
                    // The area closes back down to the zero line below the last drawn point, or at
                    // the plot's left edge when none was drawn.
                    area.Points.Add(new Point(line.Points.Count > 0 ? line.Points[line.Points.Count - 1].X : plot.Left, plot.Bottom - scale(0)));
                    Children.Add(series.RenderAs == RenderAs.Area ? (UIElement)area : line);
                }
            }
        }

        private void Hook(FrameworkElement visual, DataPoint point)
        {
            visual.Cursor = Cursors.Hand;
            visual.MouseLeftButtonUp += (s, e) =>
            {
                // The handler is read once, so a subscriber leaving between the check and the call
                // does no harm.
                var handler = DataPointClicked;
                if (handler != null)
                    handler(point, e);
            };
            Children.Add(visual);
        }

        private void AddText(string text, double x, double y, double angle)
        {
            // Empty or missing captions add nothing, so unset axis labels and point labels need no
            // checks at the callers.
            if (string.IsNullOrEmpty(text))
                return;
            var block = new TextBlock { Text = text, FontSize = 10 };
            // The block is measured unconstrained so it can be centred on (x, y).
            block.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            SetLeft(block, x - block.DesiredSize.Width / 2);
            SetTop(block, y - block.DesiredSize.Height / 2);
            if (angle != 0)
            {
                // Rotating about its own centre keeps the centring above valid.
                block.RenderTransformOrigin = new Point(0.5, 0.5);
                block.RenderTransform = new RotateTransform(angle);
                // A rotated caption stays inside the chart: its centre moves in by half its height.
                SetLeft(block, x - block.DesiredSize.Width / 2 + (angle < 0 ? block.DesiredSize.Height : -block.DesiredSize.Height));
            }
            Children.Add(block);
        }
    }
}
