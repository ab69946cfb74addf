/*
 * Draws a bar indicator on either kind of scale. GetBarParams asks the scale for the band's outer
 * and inner edges from its minimum to the value. From these it derives radii and angles on a
 * circular scale, or pixel extents on a linear one. Draw fills the band as one polygon, adds a
 * bulb at the start of a linear bar when HasBulb holds, then places the value label in the band
 * that the placement gives. Widths and distances are fractions of the scale's Unit.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

using SilverlightGauges.Commons;

namespace SilverlightGauges
{
    /// <summary>
    /// A bar along the scale from its minimum to the value, StartWidth wide at the minimum and
    /// EndWidth at the value, placed as Placement and DistanceFromScale say. On a linear scale of a
    /// Thermometer or Ball gauge, or with a ThermometerBulbBackground, it rises from a bulb.
    /// </summary>
    public class BarIndicator : Indicator
    {
        #region public dependency Properties
        /// <summary>
        /// Widths are in the scale's Unit, so the default 0.1 on a Unit of 100 pixels is 10 pixels.
        /// </summary>
        public static readonly DependencyProperty StartWidthProperty =
            DependencyProperty.Register("StartWidth", typeof(double), typeof(BarIndicator), new PropertyMetadata(0.1, OnVisualPropertyChanged));

        public static readonly DependencyProperty EndWidthProperty =
            DependencyProperty.Register("EndWidth", typeof(double), typeof(BarIndicator), new PropertyMetadata(0.1, OnVisualPropertyChanged));

        /// <summary>
        /// Setting this brush alone turns the bulb on, whatever the gauge's template.
        /// </summary>
        public static readonly DependencyProperty ThermometerBulbBackgroundProperty =
            DependencyProperty.Register("ThermometerBulbBackground", typeof(Brush), typeof(BarIndicator), new PropertyMetadata(null, OnVisualPropertyChanged));
        #endregion

        #region public dependency Properties
        public double StartWidth
        {
            get { return (double)GetValue(StartWidthProperty); }
            set { SetValue(StartWidthProperty, value); }
        }

        public double EndWidth
        {
            get { return (double)GetValue(EndWidthProperty); }
            set { SetValue(EndWidthProperty, value); }
        }

        public Brush ThermometerBulbBackground
        {
            get { return (Brush)GetValue(ThermometerBulbBackgroundProperty); }
            set { SetValue(ThermometerBulbBackgroundProperty, value); }
        }
        #endregion

        #region internal methods
        internal override void Draw(Scale scale, double value)
        {
            BarParams bar = GetBarParams(scale, value);
            Brush fill = Background ?? Foreground;
            // The outline runs along the outer edge from start to end, then back along the inner
            // edge from end to start, which closes the polygon.
            Surface.Children.Add(CreatePolygon(bar.DictionaryOfPointsCollection[0].Select(p => p.Point)
                .Concat(Enumerable.Reverse(bar.DictionaryOfPointsCollection[1]).Select(p => p.Point)), fill));

            LinearScale linear = scale as LinearScale;
            if (linear != null && HasBulb)
            {
                // The bulb sits before the scale's start, across the bar's start.
                double radius = Math.Max(linear.ThermometerBulbSize * scale.Unit, (linear.IsVertical ? bar.ThermometerWidthInPixel4VerticalBar : bar.ThermometerHeightInPixel4HorizontalBar) * 0.75);
                // The center sits the offset plus half the radius past the start. An offset of
                // 0.05 gives 5 + 7.5 = 12.5 pixels, so with radius 15 the bulb reaches 2.5 pixels
                // into the bar.
                double back = linear.ThermometerBulbOffset * scale.Unit + radius * 0.5;
                // Vertical bars move the center down by back and horizontal ones move it left,
                // centered across the bar's thickness.
                Point center = linear.IsVertical
                    ? new Point(bar.LeftPosition4VerticalBar + bar.ThermometerWidthInPixel4VerticalBar / 2, bar.MinPixelValue4LinearBar + back)
                    : new Point(bar.MinPixelValue4LinearBar - back, bar.TopPosition4HorizontalBar + bar.ThermometerHeightInPixel4HorizontalBar / 2);
                // The bulb takes ThermometerBulbBackground when set, else the bar's fill, and uses
                // the left border thickness as its stroke.
                Ellipse bulb = new Ellipse { Width = 2 * radius, Height = 2 * radius, Fill = ThermometerBulbBackground ?? fill, Stroke = BorderBrush, StrokeThickness = BorderThickness.Left };
                Canvas.SetLeft(bulb, center.X - radius);
                Canvas.SetTop(bulb, center.Y - radius);
                Surface.Children.Add(bulb);
            }

            double from, to;
            // The label band uses EndWidth, the bar's width at the value, not StartWidth.
            Helper.GetPlacementBand(Placement, scale.HalfThickness, DistanceFromScale * scale.Unit, EndWidth * scale.Unit, out from, out to);
            DrawLabel(scale, value, from, to);
        }

        /// <summary>
        /// The bar's geometry: its outer (0) and inner (1) edge, and its extent in pixels
        /// </summary>
        internal BarParams GetBarParams(Scale scale, double value)
        {
            BarParams bar = new BarParams();
            var edges = scale.BandEdges(scale.Min, value, Placement, DistanceFromScale, StartWidth, EndWidth);
            bar.DictionaryOfPointsCollection[0] = edges[0];
            bar.DictionaryOfPointsCollection[1] = edges[1];

            CircularScale circular = scale as CircularScale;
            if (circular != null)
            {
                bar.Center = circular.CenterPoint;
                bar.ActualRadius = circular.RadiusInPixel;
                // Radii are measured at the first point of each edge, so they describe the start
                // of the band.
                bar.OuterRadius = Distance(edges[0][0].Point, bar.Center);
                bar.InnerRadius = Distance(edges[1][0].Point, bar.Center);
                // Edge angles are in degrees; the start and end angles come from the outer edge's
                // first and last points.
                bar.StartAngleInRadian = edges[0][0].Angle * Math.PI / 180;
                bar.EndAngleInRadian = edges[0][edges[0].Count - 1].Angle * Math.PI / 180;
                return bar;
            }

            // Any scale that is not circular is taken as linear, so another Scale subclass makes
            // this cast throw.
            LinearScale linear = (LinearScale)scale;
            Point outerStart = edges[0][0].Point, innerStart = edges[1][0].Point, outerEnd = edges[0][edges[0].Count - 1].Point;
            if (linear.IsVertical)
            {
                bar.MinPixelValue4LinearBar = outerStart.Y;
                bar.MaxPixelValue4LinearBar = outerEnd.Y;
                bar.LeftPosition4VerticalBar = Math.Min(outerStart.X, innerStart.X);
                // Thickness is measured at the start, so it follows StartWidth: outer X 40 and
                // inner X 60 give left 40 and width 20.
                bar.ThermometerWidthInPixel4VerticalBar = Math.Abs(outerStart.X - innerStart.X);
            }
            else
            {
                bar.MinPixelValue4LinearBar = outerStart.X;
                bar.MaxPixelValue4LinearBar = outerEnd.X;
                bar.TopPosition4HorizontalBar = Math.Min(outerStart.Y, innerStart.Y);
                bar.ThermometerHeightInPixel4HorizontalBar = Math.Abs(outerStart.Y - innerStart.Y);
            }
            return bar;
        }
        #endregion

        #region private methods
        /// <summary>
        /// True with a bulb brush, or on a Thermometer or Ball gauge; a bar with no Gauge depends
        /// on the brush alone.
        /// </summary>
        private bool HasBulb
        {
            get
            {
                return ThermometerBulbBackground != null
                    || (Gauge != null && (Gauge.DefaultTemplate == DefaultTemplates.Thermometer || Gauge.DefaultTemplate == DefaultTemplates.Ball));
            }
        }

        private static double Distance(Point a, Point b)
        {
            return Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));
        }
        #endregion
    }
}
