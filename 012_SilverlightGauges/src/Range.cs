/*
 * Draws one filled polygon along the scale. BandEdges samples the scale between StartValue and
 * EndValue at Steps plus one points and interpolates the width linearly from StartWidth to
 * EndWidth. It gives an outer and an inner edge, placed by Placement and DistanceFromScale.
 * Scale.Outline joins the outer edge forwards with the inner edge backwards into a closed outline.
 */
using System.Windows;
using System.Windows.Media;

namespace SilverlightGauges
{
    /// <summary>
    /// A colored band along the gauge's scale from StartValue to EndValue, StartWidth wide at its
    /// start and EndWidth at its end (relative units), placed against the scale as Placement and
    /// DistanceFromScale say, filled with its Background.
    /// </summary>
    public class Range : VisualElement
    {
        #region public dependency Properties
        /// <summary>
        /// With both values at their default of 0, the band has no length along the scale until
        /// they are set.
        /// </summary>
        public static readonly DependencyProperty StartValueProperty =
            DependencyProperty.Register("StartValue", typeof(double), typeof(Range), new PropertyMetadata(0.0, OnVisualPropertyChanged));

        public static readonly DependencyProperty EndValueProperty =
            DependencyProperty.Register("EndValue", typeof(double), typeof(Range), new PropertyMetadata(0.0, OnVisualPropertyChanged));

        /// <summary>
        /// Widths are relative units, scaled by the scale's Unit in BandEdges; the width at each
        /// sample point is interpolated between StartWidth and EndWidth.
        /// </summary>
        public static readonly DependencyProperty StartWidthProperty =
            DependencyProperty.Register("StartWidth", typeof(double), typeof(Range), new PropertyMetadata(0.1, OnVisualPropertyChanged));

        public static readonly DependencyProperty EndWidthProperty =
            DependencyProperty.Register("EndWidth", typeof(double), typeof(Range), new PropertyMetadata(0.1, OnVisualPropertyChanged));

        public static readonly DependencyProperty DistanceFromScaleProperty =
            DependencyProperty.Register("DistanceFromScale", typeof(double), typeof(Range), new PropertyMetadata(0.0, OnVisualPropertyChanged));

        public static readonly DependencyProperty PlacementProperty =
            DependencyProperty.Register("Placement", typeof(PlacementTypes), typeof(Range), new PropertyMetadata(PlacementTypes.Inside, OnVisualPropertyChanged));
        #endregion

        #region public dependency Properties
        public double StartValue
        {
            get { return (double)GetValue(StartValueProperty); }
            set { SetValue(StartValueProperty, value); }
        }

        public double EndValue
        {
            get { return (double)GetValue(EndValueProperty); }
            set { SetValue(EndValueProperty, value); }
        }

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

        public double DistanceFromScale
        {
            get { return (double)GetValue(DistanceFromScaleProperty); }
            set { SetValue(DistanceFromScaleProperty, value); }
        }

        public PlacementTypes Placement
        {
            get { return (PlacementTypes)GetValue(PlacementProperty); }
            set { SetValue(PlacementProperty, value); }
        }
        #endregion

        #region internal methods
        /// <summary>
        /// Rebuilds the band from scratch. With a null scale it only clears the previous drawing.
        /// </summary>
        internal void Render(Scale scale)
        {
            Surface.Children.Clear();
            if (scale == null)
                return;
            // Filled with Background, or gray when none is set.
            Surface.Children.Add(CreatePolygon(Scale.Outline(scale.BandEdges(StartValue, EndValue, Placement, DistanceFromScale, StartWidth, EndWidth)), Background ?? Brushes.Gray));
        }
        #endregion
    }
}
