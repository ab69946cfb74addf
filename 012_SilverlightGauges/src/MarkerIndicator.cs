/*
 * Draws a filled shape at the value. Helper.GetPlacementBand turns Placement, the scale's half
 * thickness, DistanceFromScale and IndicatorLength into the offsets across the scale between which
 * the shape lies. PlaceShape fits MarkerShape into that band, IndicatorWidth wide along the scale,
 * and the label is then placed against the same band.
 */
using System.Windows;
using System.Windows.Media;

using SilverlightGauges.Commons;

namespace SilverlightGauges
{
    /// <summary>
    /// A MarkerShape at the value, IndicatorLength across the scale and IndicatorWidth along it,
    /// placed against the scale as Placement and DistanceFromScale say, pointing at the scale.
    /// </summary>
    public class MarkerIndicator : Indicator
    {
        #region public dependency Properties
        /// <summary>
        /// Extent across the scale, in relative units scaled by Unit; default 0.1.
        /// </summary>
        public static readonly DependencyProperty IndicatorLengthProperty =
            DependencyProperty.Register("IndicatorLength", typeof(double), typeof(MarkerIndicator), new PropertyMetadata(0.1, OnVisualPropertyChanged));

        public static readonly DependencyProperty MarkerShapeProperty =
            DependencyProperty.Register("MarkerShape", typeof(Shapes), typeof(MarkerIndicator), new PropertyMetadata(Shapes.Triangle, OnVisualPropertyChanged));
        #endregion

        #region public dependency Properties
        public double IndicatorLength
        {
            get { return (double)GetValue(IndicatorLengthProperty); }
            set { SetValue(IndicatorLengthProperty, value); }
        }

        public Shapes MarkerShape
        {
            get { return (Shapes)GetValue(MarkerShapeProperty); }
            set { SetValue(MarkerShapeProperty, value); }
        }
        #endregion

        #region internal methods
        internal override void Draw(Scale scale, double value)
        {
            double from, to;
            // Every length is turned into pixels by multiplying by Unit before the band is
            // computed.
            Helper.GetPlacementBand(Placement, scale.HalfThickness, DistanceFromScale * scale.Unit, IndicatorLength * scale.Unit, out from, out to);
            // Filled with Background, or Foreground when none is set; the last argument tells
            // PlaceShape whether the placement is on the inner side.
            Surface.Children.Add(CreatePolygon(PlaceShape(scale, value, MarkerShape, from, to, IndicatorWidth * scale.Unit, Helper.IsInner(Placement)), Background ?? Foreground));
            // Sharing from and to with the shape lets Outside and Browser labels sit clear of the
            // marker.
            DrawLabel(scale, value, from, to);
        }
        #endregion
    }
}
