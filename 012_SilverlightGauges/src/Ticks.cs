using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

using SilverlightGauges.Commons;

namespace SilverlightGauges
{
    /// <summary>
    /// Tick marks of a scale: one Shape per value, TickLength across the scale and TickWidth along
    /// it (relative units), placed against the scale as Placement says, filled with the
    /// Background (the Foreground when none).
    /// </summary>
    public abstract class Ticks : VisualElement
    {
        #region public dependency Properties
        public static readonly DependencyProperty PlacementProperty =
            DependencyProperty.Register("Placement", typeof(PlacementTypes), typeof(Ticks), new PropertyMetadata(PlacementTypes.Inside, OnVisualPropertyChanged));

        public static readonly DependencyProperty TickLengthProperty =
            DependencyProperty.Register("TickLength", typeof(double), typeof(Ticks), new PropertyMetadata(0.1, OnVisualPropertyChanged));

        public static readonly DependencyProperty TickWidthProperty =
            DependencyProperty.Register("TickWidth", typeof(double), typeof(Ticks), new PropertyMetadata(0.02, OnVisualPropertyChanged));

        public static readonly DependencyProperty ShapeProperty =
            DependencyProperty.Register("Shape", typeof(Shapes), typeof(Ticks), new PropertyMetadata(Shapes.Line, OnVisualPropertyChanged));
        #endregion

        #region public dependency Properties
        public PlacementTypes Placement
        {
            get { return (PlacementTypes)GetValue(PlacementProperty); }
            set { SetValue(PlacementProperty, value); }
        }

        public double TickLength
        {
            get { return (double)GetValue(TickLengthProperty); }
            set { SetValue(TickLengthProperty, value); }
        }

        public double TickWidth
        {
            get { return (double)GetValue(TickWidthProperty); }
            set { SetValue(TickWidthProperty, value); }
        }

        public Shapes Shape
        {
            get { return (Shapes)GetValue(ShapeProperty); }
            set { SetValue(ShapeProperty, value); }
        }
        #endregion

        #region internal
        /// <summary>
        /// Offsets across the scale that the ticks covered in the last layout
        /// </summary>
        internal double From, To;

        internal void Render(Scale scale, List<double> values)
        {
            Surface.Children.Clear();
            Helper.GetPlacementBand(Placement, scale.HalfThickness, 0, TickLength * scale.Unit, out From, out To);
            Brush fill = Background ?? Foreground;
            foreach (double value in values)
                Surface.Children.Add(CreatePolygon(PlaceShape(scale, value, Shape, From, To, TickWidth * scale.Unit, Helper.IsInner(Placement)), fill));
        }
        #endregion
    }

    /// <summary>
    /// Ticks at the scale's interval, where the labels stand
    /// </summary>
    public class MajorTicks : Ticks
    {
    }

    /// <summary>
    /// Smaller ticks between the major ones
    /// </summary>
    public class MinorTicks : Ticks
    {
        static MinorTicks()
        {
            TickLengthProperty.OverrideMetadata(typeof(MinorTicks), new PropertyMetadata(0.05, OnVisualPropertyChanged));
            TickWidthProperty.OverrideMetadata(typeof(MinorTicks), new PropertyMetadata(0.01, OnVisualPropertyChanged));
        }
    }
}
