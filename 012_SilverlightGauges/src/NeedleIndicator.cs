/*
 * Draws a needle, branching on the scale's type. On a non-circular scale it draws a triangle in a
 * placement band across the scale, like a marker. On a circular scale it draws a four-point
 * polygon from the center to a tip DistanceFromScale inside the scale line, covers its base with a
 * round cap, and places the label at the tip's offset.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

using SilverlightGauges.Commons;

namespace SilverlightGauges
{
    /// <summary>
    /// A needle from the circular scale's center towards the value, its tip DistanceFromScale
    /// short of the scale, IndicatorWidth wide at the base, over a round cap CapWidth across. On a
    /// linear scale, a pointer across the scale at the value.
    /// </summary>
    public class NeedleIndicator : Indicator
    {
        #region public dependency Properties
        public static readonly DependencyProperty CapBackgroundProperty =
            DependencyProperty.Register("CapBackground", typeof(Brush), typeof(NeedleIndicator), new PropertyMetadata(null, OnVisualPropertyChanged));

        public static readonly DependencyProperty CapWidthProperty =
            DependencyProperty.Register("CapWidth", typeof(double), typeof(NeedleIndicator), new PropertyMetadata(0.15, OnVisualPropertyChanged));

        public static readonly DependencyProperty CapBorderThicknessProperty =
            DependencyProperty.Register("CapBorderThickness", typeof(double), typeof(NeedleIndicator), new PropertyMetadata(1.0, OnVisualPropertyChanged));

        public static readonly DependencyProperty CapBorderBrushProperty =
            DependencyProperty.Register("CapBorderBrush", typeof(Brush), typeof(NeedleIndicator), new PropertyMetadata(null, OnVisualPropertyChanged));

        static NeedleIndicator()
        {
            // Gives needles a thinner default width of 0.05 in place of the base class's 0.1.
            IndicatorWidthProperty.OverrideMetadata(typeof(NeedleIndicator), new PropertyMetadata(0.05, OnVisualPropertyChanged));
        }
        #endregion

        #region public dependency Properties
        public Brush CapBackground
        {
            get { return (Brush)GetValue(CapBackgroundProperty); }
            set { SetValue(CapBackgroundProperty, value); }
        }

        public double CapWidth
        {
            get { return (double)GetValue(CapWidthProperty); }
            set { SetValue(CapWidthProperty, value); }
        }

        public double CapBorderThickness
        {
            get { return (double)GetValue(CapBorderThicknessProperty); }
            set { SetValue(CapBorderThicknessProperty, value); }
        }

        public Brush CapBorderBrush
        {
            get { return (Brush)GetValue(CapBorderBrushProperty); }
            set { SetValue(CapBorderBrushProperty, value); }
        }
        #endregion

        #region internal methods
        internal override void Draw(Scale scale, double value)
        {
            Brush fill = Background ?? Foreground;
            CircularScale circular = scale as CircularScale;
            if (circular == null)
            {
                double from, to;
                // The band's length across the scale is the full scale thickness plus a fixed 0.2
                // units; there is no property for it.
                Helper.GetPlacementBand(Placement, scale.HalfThickness, DistanceFromScale * scale.Unit, 2 * scale.HalfThickness + 0.2 * scale.Unit, out from, out to);
                Surface.Children.Add(CreatePolygon(PlaceShape(scale, value, Shapes.Triangle, from, to, IndicatorWidth * scale.Unit, Helper.IsInner(Placement)), fill));
                DrawLabel(scale, value, from, to);
                return;
            }

            Point center = circular.CenterPoint;
            // A negative offset moves inwards, since PointAt offsets grow outwards, so the tip
            // stops short of the scale line by DistanceFromScale units.
            Point tip = scale.PointAt(value, -DistanceFromScale * scale.Unit);
            // The distance from center to tip; it is used only to size the tail.
            double length = Math.Sqrt((tip.X - center.X) * (tip.X - center.X) + (tip.Y - center.Y) * (tip.Y - center.Y));
            double angle = scale.NormalAt(value) * Math.PI / 180;
            // (nx, ny) is the outward unit normal, and (-ny, nx) is perpendicular to it, giving
            // base corners half the width to each side of the center. The tail reaches 15% of the
            // length behind the center, so a needle 100 pixels long gets a 15-pixel tail.
            double nx = Math.Cos(angle), ny = Math.Sin(angle), half = IndicatorWidth * scale.Unit / 2, tail = 0.15 * length;
            // Tip, base corner, tail and the other base corner, in that order around the needle,
            // outline a kite without crossing edges.
            Surface.Children.Add(CreatePolygon(new[]
            {
                tip,
                new Point(center.X - half * ny, center.Y + half * nx),
                new Point(center.X - tail * nx, center.Y - tail * ny),
                new Point(center.X + half * ny, center.Y - half * nx)
            }, fill));

            double cap = CapWidth * scale.Unit;
            // Filled like the needle unless CapBackground is set; it is added after the needle so
            // it covers the needle's base.
            Ellipse capShape = new Ellipse { Width = cap, Height = cap, Fill = CapBackground ?? fill, Stroke = CapBorderBrush, StrokeThickness = CapBorderThickness };
            Canvas.SetLeft(capShape, center.X - cap / 2);
            Canvas.SetTop(capShape, center.Y - cap / 2);
            Surface.Children.Add(capShape);
            // From and to are equal, so an Inside label is centered on the tip and the other
            // styles place it just beyond the tip.
            DrawLabel(scale, value, -DistanceFromScale * scale.Unit, -DistanceFromScale * scale.Unit);
        }
        #endregion
    }
}
