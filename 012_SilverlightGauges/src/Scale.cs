using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using SilverlightGauges.Commons;

namespace SilverlightGauges
{
    /// <summary>
    /// A gauge's scale: the range of values from Minimum to Maximum along a line (an arc for the
    /// circular scale, a straight line for the linear one) with its ticks and labels. Ranges and
    /// indicators are drawn along it. Lengths across the scale (thickness, tick length, widths,
    /// distances) are fractions of half the smaller side of the gauge's face.
    /// </summary>
    public abstract class Scale : VisualElement
    {
        #region public dependency Properties
        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register("Minimum", typeof(double?), typeof(Scale), new PropertyMetadata(null, OnVisualPropertyChanged));

        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register("Maximum", typeof(double?), typeof(Scale), new PropertyMetadata(null, OnVisualPropertyChanged));

        public static readonly DependencyProperty IntervalProperty =
            DependencyProperty.Register("Interval", typeof(double?), typeof(Scale), new PropertyMetadata(null, OnVisualPropertyChanged));

        public static readonly DependencyProperty LogarithmicProperty =
            DependencyProperty.Register("Logarithmic", typeof(bool), typeof(Scale), new PropertyMetadata(false, OnVisualPropertyChanged));

        public static readonly DependencyProperty ValueFormatStringProperty =
            DependencyProperty.Register("ValueFormatString", typeof(string), typeof(Scale), new PropertyMetadata(null, OnVisualPropertyChanged));

        public static readonly DependencyProperty ScalingSetProperty =
            DependencyProperty.Register("ScalingSet", typeof(string), typeof(Scale), new PropertyMetadata(null, OnVisualPropertyChanged));

        public static readonly DependencyProperty ScaleThicknessProperty =
            DependencyProperty.Register("ScaleThickness", typeof(double), typeof(Scale), new PropertyMetadata(0.05, OnVisualPropertyChanged));

        public static readonly DependencyProperty MajorTicksProperty =
            DependencyProperty.Register("MajorTicks", typeof(MajorTicks), typeof(Scale), new PropertyMetadata(null, OnVisualPropertyChanged));

        public static readonly DependencyProperty MinorTicksProperty =
            DependencyProperty.Register("MinorTicks", typeof(MinorTicks), typeof(Scale), new PropertyMetadata(null, OnVisualPropertyChanged));

        public static readonly DependencyProperty ScaleLabelsProperty =
            DependencyProperty.Register("ScaleLabels", typeof(ScaleLabels), typeof(Scale), new PropertyMetadata(null, OnVisualPropertyChanged));
        #endregion

        #region internal
        // Ticks drawn when the scale sets none.
        private readonly MajorTicks _defaultMajorTicks = new MajorTicks();
        private readonly MinorTicks _defaultMinorTicks = new MinorTicks();
        #endregion

        #region public dependency Properties
        /// <summary>
        /// Lowest value of the scale (0 when not set)
        /// </summary>
        public double? Minimum
        {
            get { return (double?)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        /// <summary>
        /// Highest value of the scale (100 when not set)
        /// </summary>
        public double? Maximum
        {
            get { return (double?)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        /// <summary>
        /// Step between major ticks and labels (about a tenth of the range when not set)
        /// </summary>
        public double? Interval
        {
            get { return (double?)GetValue(IntervalProperty); }
            set { SetValue(IntervalProperty, value); }
        }

        /// <summary>
        /// Whether values are placed by their logarithm (ticks at the powers of ten)
        /// </summary>
        public bool Logarithmic
        {
            get { return (bool)GetValue(LogarithmicProperty); }
            set { SetValue(LogarithmicProperty, value); }
        }

        /// <summary>
        /// Format of the label values, e.g. "N0"
        /// </summary>
        public string ValueFormatString
        {
            get { return (string)GetValue(ValueFormatStringProperty); }
            set { SetValue(ValueFormatStringProperty, value); }
        }

        /// <summary>
        /// Steps that shorten large values, "factor,suffix" pairs separated by ';': with
        /// "1000,K;1000,M" 25000 shows as 25K
        /// </summary>
        public string ScalingSet
        {
            get { return (string)GetValue(ScalingSetProperty); }
            set { SetValue(ScalingSetProperty, value); }
        }

        /// <summary>
        /// Thickness of the scale's band
        /// </summary>
        public double ScaleThickness
        {
            get { return (double)GetValue(ScaleThicknessProperty); }
            set { SetValue(ScaleThicknessProperty, value); }
        }

        public MajorTicks MajorTicks
        {
            get { return (MajorTicks)GetValue(MajorTicksProperty); }
            set { SetValue(MajorTicksProperty, value); }
        }

        public MinorTicks MinorTicks
        {
            get { return (MinorTicks)GetValue(MinorTicksProperty); }
            set { SetValue(MinorTicksProperty, value); }
        }

        public ScaleLabels ScaleLabels
        {
            get { return (ScaleLabels)GetValue(ScaleLabelsProperty); }
            set { SetValue(ScaleLabelsProperty, value); }
        }
        #endregion

        #region internal layout
        internal double Min
        {
            get { return Minimum ?? 0; }
        }

        internal double Max
        {
            get { return Maximum ?? 100; }
        }

        /// <summary>
        /// Pixels of one relative length unit
        /// </summary>
        internal double Unit { get; set; }

        internal double HalfThickness
        {
            get { return ScaleThickness * Unit / 2; }
        }

        /// <summary>
        /// Values of the major ticks and labels of the last layout
        /// </summary>
        internal List<double> MajorValues { get; private set; }

        /// <summary>
        /// Offsets of the scale's inner and outer edge with its major ticks, where labels start
        /// </summary>
        internal double InnerEdge { get; private set; }

        internal double OuterEdge { get; private set; }

        internal double Ratio(double value)
        {
            return Helper.GetValueRatio(value, Min, Max, Logarithmic);
        }

        /// <summary>
        /// Point on the scale at a value, moved across the scale by an offset in pixels
        /// (positive outwards)
        /// </summary>
        internal Point PointAt(double value, double offset)
        {
            return PointAtRatio(Ratio(value), offset);
        }

        /// <summary>
        /// Direction, in degrees clockwise from the right, in which offsets grow at a value
        /// </summary>
        internal double NormalAt(double value)
        {
            return NormalAtRatio(Ratio(value));
        }

        internal abstract Point PointAtRatio(double ratio, double offset);

        internal abstract double NormalAtRatio(double ratio);

        /// <summary>
        /// Number of straight pieces that draw the scale between two ratios
        /// </summary>
        internal abstract int Steps(double fromRatio, double toRatio);

        /// <summary>
        /// Places the scale in the gauge's face
        /// </summary>
        internal abstract void Layout(Gauge gauge, Rect face, Helper.FrameSector sector);

        /// <summary>
        /// Outer and inner edge of a band along the scale from one value to another, whose width
        /// goes from startWidth to endWidth, placed as the placement and distance say (relative
        /// units)
        /// </summary>
        internal List<PointInfo>[] BandEdges(double fromValue, double toValue, PlacementTypes placement, double distance, double startWidth, double endWidth)
        {
            double r1 = Ratio(fromValue), r2 = Ratio(toValue);
            int steps = Steps(r1, r2);
            var outer = new List<PointInfo>();
            var inner = new List<PointInfo>();
            for (int i = 0; i <= steps; i++)
            {
                double t = (double)i / steps, r = r1 + (r2 - r1) * t;
                double from, to;
                Helper.GetPlacementBand(placement, HalfThickness, distance * Unit, (startWidth + (endWidth - startWidth) * t) * Unit, out from, out to);
                double angle = NormalAtRatio(r);
                outer.Add(new PointInfo { Point = PointAtRatio(r, to), Angle = angle });
                inner.Add(new PointInfo { Point = PointAtRatio(r, from), Angle = angle });
            }
            return new[] { outer, inner };
        }

        /// <summary>
        /// Closed outline of a band: its outer edge forwards, its inner edge back
        /// </summary>
        internal static IEnumerable<Point> Outline(List<PointInfo>[] edges)
        {
            return edges[0].Select(p => p.Point).Concat(Enumerable.Reverse(edges[1]).Select(p => p.Point));
        }

        /// <summary>
        /// Draws the scale's band, ticks and labels
        /// </summary>
        internal void Render()
        {
            Canvas surface = Surface;
            surface.Children.Clear();
            if (ScaleThickness > 0 || BorderThickness.Left > 0)
                surface.Children.Add(CreatePolygon(Outline(BandEdges(Min, Max, PlacementTypes.Center, 0, ScaleThickness, ScaleThickness)), Background));

            MajorValues = Helper.GetMajorTickValues(Min, Max, Interval, Logarithmic);
            Ticks major = MajorTicks ?? _defaultMajorTicks;
            Ticks minor = MinorTicks ?? _defaultMinorTicks;
            foreach (Ticks ticks in new[] { minor, major })
            {
                ticks.Gauge = Gauge;
                Attach(surface, ticks);
                ticks.Render(this, ticks == major ? MajorValues : Helper.GetMinorTickValues(MajorValues, Max, Logarithmic));
            }
            InnerEdge = Math.Min(-HalfThickness, major.From);
            OuterEdge = Math.Max(HalfThickness, major.To);

            if (ScaleLabels != null)
            {
                ScaleLabels.Gauge = Gauge;
                Attach(surface, ScaleLabels);
                ScaleLabels.Render(this);
            }
        }
        #endregion
    }
}
