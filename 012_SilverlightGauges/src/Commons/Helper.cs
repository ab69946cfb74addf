using System;
using System.Collections.Generic;
using System.Globalization;

namespace SilverlightGauges.Commons
{
    /// <summary>
    /// The gauge's computations that need no visual: value to position, tick values, intervals,
    /// placement bands, shape outlines, frames and the texts shown for values. Uses no WPF type.
    /// </summary>
    internal static class Helper
    {
        /// <summary>
        /// Text placeholder replaced by the formatted value in indicator labels and tooltips
        /// </summary>
        internal const string ValuePlaceholder = "#Value";

        /// <summary>
        /// Minor ticks drawn between two major ticks
        /// </summary>
        internal const int MinorTicksPerInterval = 4;

        #region Text
        /// <summary>
        /// Text as it is shown on several lines: null reads as empty, an escaped "\n" (as typed in
        /// markup or settings) and "\r\n" become a line break.
        /// </summary>
        internal static string GetFormattedMultilineText(string text)
        {
            if (String.IsNullOrEmpty(text))
                return "";
            return text.Replace("\\r\\n", "\n").Replace("\\n", "\n").Replace("\r\n", "\n");
        }

        /// <summary>
        /// Formats a value with the format string (e.g. "N0"), after dividing it by the steps of the
        /// scaling set that it reaches: "1000,K;1000,M" shows 25000 as 25K and 3000000 as 3M.
        /// </summary>
        internal static string FormatValue(double value, string format, string scalingSet)
        {
            double divisor = 1;
            string suffix = "";
            if (!String.IsNullOrEmpty(scalingSet))
            {
                foreach (string step in scalingSet.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] parts = step.Split(',');
                    double factor;
                    if (parts.Length < 2 || !Double.TryParse(parts[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out factor) || factor <= 0)
                        break;
                    if (Math.Abs(value) < divisor * factor)
                        break;
                    divisor *= factor;
                    suffix = parts[1].Trim();
                }
            }

            double shown = value / divisor;
            // Without a format, rounding hides binary noise such as 0.30000000000000004.
            string text = String.IsNullOrEmpty(format) ? Math.Round(shown, 10).ToString(CultureInfo.CurrentCulture) : shown.ToString(format, CultureInfo.CurrentCulture);
            return text + suffix;
        }

        /// <summary>
        /// Text of an indicator's label or tooltip: every "#Value" replaced by the formatted value
        /// </summary>
        internal static string GetValueText(string text, double value, string format, string scalingSet)
        {
            if (text == null)
                text = ValuePlaceholder;
            return text.Contains(ValuePlaceholder) ? text.Replace(ValuePlaceholder, FormatValue(value, format, scalingSet)) : text;
        }
        #endregion

        #region Scale values
        /// <summary>
        /// Position of a value between minimum (0) and maximum (1), clamped; on a logarithmic scale
        /// by the logarithm of the values (only where minimum is above zero)
        /// </summary>
        internal static double GetValueRatio(double value, double minimum, double maximum, bool logarithmic)
        {
            if (Double.IsNaN(value) || maximum <= minimum)
                return 0;
            double ratio;
            if (logarithmic && minimum > 0)
                ratio = value <= 0 ? 0 : (Math.Log10(value) - Math.Log10(minimum)) / (Math.Log10(maximum) - Math.Log10(minimum));
            else
                ratio = (value - minimum) / (maximum - minimum);
            return Math.Max(0, Math.Min(1, ratio));
        }

        /// <summary>
        /// Mantissa (1 to 10) or exponent (power of ten) of a positive number: 350 is 3.5 and 2
        /// </summary>
        internal static double GetMantissaOrExponent(double value, MantissaOrExponent part)
        {
            double exponent = Math.Floor(Math.Log10(Math.Abs(value)));
            return part == MantissaOrExponent.Exponent ? exponent : Math.Abs(value) / Math.Pow(10, exponent);
        }

        /// <summary>
        /// Interval of the major ticks when the scale sets none: about ten steps over the range,
        /// rounded up to 1, 2 or 5 times a power of ten (0..100 gives 10, 0..2500 gives 500)
        /// </summary>
        internal static double GetNiceInterval(double minimum, double maximum)
        {
            double range = maximum - minimum;
            if (range <= 0 || Double.IsNaN(range) || Double.IsInfinity(range))
                return 1;
            double raw = range / 10;
            double mantissa = GetMantissaOrExponent(raw, MantissaOrExponent.Mantissa);
            double exponent = GetMantissaOrExponent(raw, MantissaOrExponent.Exponent);
            double nice = mantissa <= 1 ? 1 : mantissa <= 2 ? 2 : mantissa <= 5 ? 5 : 10;
            return nice * Math.Pow(10, exponent);
        }

        /// <summary>
        /// Values of the major ticks: from the minimum every interval up to the maximum; on a
        /// logarithmic scale the powers of ten between minimum and maximum, with both ends.
        /// </summary>
        internal static List<double> GetMajorTickValues(double minimum, double maximum, double? interval, bool logarithmic)
        {
            var values = new List<double>();
            if (maximum <= minimum)
            {
                values.Add(minimum);
                return values;
            }

            if (logarithmic && minimum > 0)
            {
                values.Add(minimum);
                for (double p = Math.Pow(10, Math.Ceiling(Math.Log10(minimum))); p < maximum; p *= 10)
                    if (p > minimum * (1 + 1e-9))
                        values.Add(p);
                values.Add(maximum);
                return values;
            }

            double step = interval.HasValue && interval.Value > 0 ? interval.Value : GetNiceInterval(minimum, maximum);
            // Too small an interval for the range would draw thousands of ticks.
            if ((maximum - minimum) / step > 1000)
                step = GetNiceInterval(minimum, maximum);
            for (int i = 0; ; i++)
            {
                double v = minimum + i * step;
                if (v > maximum + step * 1e-9)
                    break;
                values.Add(Math.Round(v, 10));
            }
            return values;
        }

        /// <summary>
        /// Values of the minor ticks between the major ones: MinorTicksPerInterval evenly spaced
        /// (on a logarithmic scale 2..9 times each power of ten)
        /// </summary>
        internal static List<double> GetMinorTickValues(List<double> majorValues, double maximum, bool logarithmic)
        {
            var values = new List<double>();
            for (int i = 0; i + 1 < majorValues.Count; i++)
            {
                double from = majorValues[i], to = majorValues[i + 1];
                if (logarithmic && from > 0)
                {
                    double power = Math.Pow(10, Math.Floor(Math.Log10(from) + 1e-9));
                    for (int k = 2; k <= 9; k++)
                        if (k * power > from * (1 + 1e-9) && k * power < to * (1 - 1e-9))
                            values.Add(k * power);
                    continue;
                }
                double step = (to - from) / (MinorTicksPerInterval + 1);
                for (int k = 1; k <= MinorTicksPerInterval; k++)
                    values.Add(from + k * step);
            }
            return values;
        }
        #endregion

        #region Placement
        /// <summary>
        /// Offsets (from, to) across the scale's line of an element of the given length, relative
        /// to a scale of the given half thickness: negative is inside (towards the center of a
        /// circular scale, left of a vertical and above a horizontal one), positive outside.
        /// Inside/Near lie against the inner edge and Outside/Far against the outer edge, moved
        /// away from the scale by the distance (a negative distance moves them over the scale to the
        /// other side); Center is centered on the line, Real starts on the line, and Linked covers
        /// the scale's own band, each moved outwards by the distance.
        /// </summary>
        internal static void GetPlacementBand(PlacementTypes placement, double halfThickness, double distance, double length, out double from, out double to)
        {
            switch (placement)
            {
                case PlacementTypes.Outside:
                case PlacementTypes.Far:
                    from = halfThickness + distance;
                    to = from + length;
                    break;
                case PlacementTypes.Center:
                    from = distance - length / 2;
                    to = distance + length / 2;
                    break;
                case PlacementTypes.Real:
                    from = distance;
                    to = distance + length;
                    break;
                case PlacementTypes.Linked:
                    from = distance - halfThickness;
                    to = distance + halfThickness;
                    break;
                default:
                    to = -halfThickness - distance;
                    from = to - length;
                    break;
            }
        }

        /// <summary>
        /// Whether the placement lies on the inner side, where a shape points outwards at the scale
        /// </summary>
        internal static bool IsInner(PlacementTypes placement)
        {
            return placement == PlacementTypes.Inside || placement == PlacementTypes.Near;
        }
        #endregion

        #region Shapes
        /// <summary>
        /// Outline of a tick or marker shape as (x, y) pairs: x along its length from the end
        /// towards the scale (0) to the far end (length), y across its width (-width/2..width/2).
        /// A triangle, arrow and tetragon point with their narrow end at the scale.
        /// </summary>
        internal static List<double[]> GetShapePoints(Shapes shape, double length, double width)
        {
            double l = length, w = width / 2;
            var points = new List<double[]>();
            switch (shape)
            {
                case Shapes.Circle:
                case Shapes.Hexagon:
                    int sides = shape == Shapes.Circle ? 24 : 6;
                    for (int i = 0; i < sides; i++)
                    {
                        double a = 2 * Math.PI * i / sides;
                        points.Add(new[] { l / 2 + l / 2 * Math.Cos(a), w * Math.Sin(a) });
                    }
                    break;
                case Shapes.Triangle:
                    points.Add(new[] { 0.0, 0.0 });
                    points.Add(new[] { l, w });
                    points.Add(new[] { l, -w });
                    break;
                case Shapes.Diamond:
                    points.Add(new[] { 0.0, 0.0 });
                    points.Add(new[] { l / 2, w });
                    points.Add(new[] { l, 0.0 });
                    points.Add(new[] { l / 2, -w });
                    break;
                case Shapes.Arrow:
                    points.Add(new[] { 0.0, 0.0 });
                    points.Add(new[] { l / 2, w });
                    points.Add(new[] { l / 2, w / 3 });
                    points.Add(new[] { l, w / 3 });
                    points.Add(new[] { l, -w / 3 });
                    points.Add(new[] { l / 2, -w / 3 });
                    points.Add(new[] { l / 2, -w });
                    break;
                case Shapes.Tetragon:
                    points.Add(new[] { 0.0, w / 2 });
                    points.Add(new[] { l, w });
                    points.Add(new[] { l, -w });
                    points.Add(new[] { 0.0, -w / 2 });
                    break;
                case Shapes.Cross:
                    // An "x": two bars along the diagonals, a fifth of the size thick, ending inside the box; between two
                    // arms the outline turns on their bisector.
                    double t = Math.Min(l, 2 * w) / 10, ex = l / 2 - t, ey = w - t, arm = Math.Sqrt(ex * ex + ey * ey);
                    double[][] ends = { new[] { ex, ey }, new[] { -ex, ey }, new[] { -ex, -ey }, new[] { ex, -ey } };
                    for (int k = 0; k < 4; k++)
                    {
                        double ax = ends[k][0] / arm, ay = ends[k][1] / arm;
                        double bx = ends[(k + 1) % 4][0] / arm, by = ends[(k + 1) % 4][1] / arm;
                        points.Add(new[] { l / 2 + ends[k][0] + ay * t, ends[k][1] - ax * t });
                        points.Add(new[] { l / 2 + ends[k][0] - ay * t, ends[k][1] + ax * t });
                        double mx = ax + bx, my = ay + by, m = Math.Sqrt(mx * mx + my * my);
                        double half = Math.Sqrt((1 - (ax * bx + ay * by)) / 2);
                        points.Add(new[] { l / 2 + mx / m * t / half, my / m * t / half });
                    }
                    break;
                default:
                    points.Add(new[] { 0.0, w });
                    points.Add(new[] { l, w });
                    points.Add(new[] { l, -w });
                    points.Add(new[] { 0.0, -w });
                    break;
            }
            return points;
        }
        #endregion

        #region Frame
        /// <summary>
        /// The part of an ellipse that a circular gauge's frame shows (null: a linear gauge's
        /// rectangle), and the arc, center and radius its scales take when they set none.
        /// </summary>
        internal sealed class FrameSector
        {
            /// <summary>Ellipse center as fractions of the frame's width and height</summary>
            public double CenterX, CenterY;
            /// <summary>Ellipse radii as fractions of the frame's width and height</summary>
            public double RadiusX, RadiusY;
            /// <summary>Visible part of the ellipse, degrees clockwise from the right</summary>
            public double StartAngle, SweepAngle;
            /// <summary>A scale's defaults: center (fractions of the face), arc and radius</summary>
            public double ScaleCenterX, ScaleCenterY, ScaleStartAngle, ScaleSweepAngle, ScaleRadius;
        }

        /// <summary>
        /// Frame of a gauge type: full circle for Circle/Circular270, upper half for HalfCircle,
        /// upper-left quarter for Sweep, rectangle for the linear types; a plain Circular gauge
        /// takes the half or quarter its template names.
        /// </summary>
        internal static FrameSector GetFrameSector(GaugeTypes type, DefaultTemplates template)
        {
            switch (type)
            {
                case GaugeTypes.Linear:
                case GaugeTypes.Horizontal:
                case GaugeTypes.Vertical:
                    return null;
                case GaugeTypes.HalfCircle:
                    return Sector(0.5, 1, 0.5, 1, 180, 180);
                case GaugeTypes.Sweep:
                    return Sector(1, 1, 1, 1, 180, 90);
                case GaugeTypes.Circular:
                    switch (template)
                    {
                        case DefaultTemplates.CircularGaugeHalfNStyle: return Sector(0.5, 1, 0.5, 1, 180, 180);
                        case DefaultTemplates.CircularGaugeHalfSStyle: return Sector(0.5, 0, 0.5, 1, 0, 180);
                        case DefaultTemplates.CircularGaugeHalfEStyle: return Sector(0, 0.5, 1, 0.5, 270, 180);
                        case DefaultTemplates.CircularGaugeHalfWStyle: return Sector(1, 0.5, 1, 0.5, 90, 180);
                        case DefaultTemplates.CircularGaugeQuarterNEStyle: return Sector(0, 1, 1, 1, 270, 90);
                        case DefaultTemplates.CircularGaugeQuarterSEStyle: return Sector(0, 0, 1, 1, 0, 90);
                        case DefaultTemplates.CircularGaugeQuarterSWStyle: return Sector(1, 0, 1, 1, 90, 90);
                        case DefaultTemplates.CircularGaugeQuarterNWStyle:
                        case DefaultTemplates.QuarterCircle:
                        case DefaultTemplates.QuarterCircleGauge: return Sector(1, 1, 1, 1, 180, 90);
                    }
                    break;
            }
            return Sector(0.5, 0.5, 0.5, 0.5, 0, 360);
        }

        private static FrameSector Sector(double cx, double cy, double rx, double ry, double start, double sweep)
        {
            var s = new FrameSector { CenterX = cx, CenterY = cy, RadiusX = rx, RadiusY = ry, StartAngle = start, SweepAngle = sweep };
            if (sweep >= 360)
            {
                // A full dial: a three-quarter arc open at the bottom.
                s.ScaleCenterX = s.ScaleCenterY = 0.5;
                s.ScaleStartAngle = 135;
                s.ScaleSweepAngle = 270;
                s.ScaleRadius = 0.8;
                return s;
            }
            // The scale's center moves from the frame's edge into the visible part.
            double middle = (start + sweep / 2) * Math.PI / 180;
            s.ScaleCenterX = cx + 0.15 * Math.Round(Math.Cos(middle));
            s.ScaleCenterY = cy + 0.15 * Math.Round(Math.Sin(middle));
            s.ScaleStartAngle = start;
            s.ScaleSweepAngle = sweep;
            s.ScaleRadius = sweep > 90 ? 1.3 : 1.25;
            return s;
        }
        #endregion
    }
}
