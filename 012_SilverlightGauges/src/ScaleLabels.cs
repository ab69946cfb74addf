/*
 * Draws the scale's major values as text labels. Render clears the surface and, for each value in
 * scale.MajorValues, builds a ScaleLabel from the shared template. It measures the label and
 * centers it on the point scale.PointAt gives for that value at an offset across the scale. The
 * offset depends on Placement: the label's near side sits a small gap inside the inner edge,
 * outside the outer edge, or the label stays centered on the scale line.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using SilverlightGauges.Commons;

namespace SilverlightGauges
{
    /// <summary>
    /// The values of a scale's major ticks, each a ScaleLabel beside the scale (inside, outside or
    /// centered on it as Placement says), formatted with the scale's ValueFormatString and
    /// ScalingSet, in FontColor (the Foreground when none) and FontSize.
    /// </summary>
    public class ScaleLabels : VisualElement
    {
        #region public dependency Properties
        /// <summary>
        /// Placement defaults to Inside, and any change lays the gauge out again through
        /// OnVisualPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty PlacementProperty =
            DependencyProperty.Register("Placement", typeof(PlacementTypes), typeof(ScaleLabels), new PropertyMetadata(PlacementTypes.Inside, OnVisualPropertyChanged));

        /// <summary>
        /// Defaults to null, in which case Render colors labels with Foreground instead.
        /// </summary>
        public static readonly DependencyProperty FontColorProperty =
            DependencyProperty.Register("FontColor", typeof(Brush), typeof(ScaleLabels), new PropertyMetadata(null, OnVisualPropertyChanged));
        #endregion

        #region internal
        /// <summary>
        /// A single template cached statically and shared by the labels of every ScaleLabels
        /// instance.
        /// </summary>
        private static ControlTemplate _labelTemplate;
        #endregion

        #region Constructors
        public ScaleLabels()
        {
            // Labels cast no shadow unless asked to.
            ShadowEnabled = false;
        }
        #endregion

        #region public dependency Properties
        public PlacementTypes Placement
        {
            get { return (PlacementTypes)GetValue(PlacementProperty); }
            set { SetValue(PlacementProperty, value); }
        }

        public Brush FontColor
        {
            get { return (Brush)GetValue(FontColorProperty); }
            set { SetValue(FontColorProperty, value); }
        }
        #endregion

        #region internal methods
        internal void Render(Scale scale)
        {
            Surface.Children.Clear();
            // Spacing between scale edge and label, 3% of the scale's unit: a Unit of 200 gives a
            // gap of 6.
            double gap = 0.03 * scale.Unit;
            foreach (double value in scale.MajorValues)
            {
                ScaleLabel label = new ScaleLabel
                {
                    Text = Helper.FormatValue(value, scale.ValueFormatString, scale.ScalingSet),
                    Parent = this,
                    Template = LabelTemplate,
                    Foreground = FontColor ?? Foreground,
                    FontSize = FontSize,
                    FontFamily = FontFamily,
                    FontWeight = FontWeight
                };
                Surface.Children.Add(label);
                // Unbounded measuring yields the label's natural size, which both the offset and
                // the centering below depend on.
                label.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
                Size size = label.DesiredSize;

                // Half the label's extent across the scale at this value.
                double angle = scale.NormalAt(value) * Math.PI / 180;
                // Half the label's box projected onto the normal: a 40 by 20 label gives 20 at 0°
                // and 10 at 90°, so wide labels sit farther out where the normal runs
                // horizontally.
                double extent = Math.Abs(size.Width / 2 * Math.Cos(angle)) + Math.Abs(size.Height / 2 * Math.Sin(angle));
                double offset = 0;
                // Inner placements put the center at InnerEdge - gap - extent (80 - 6 - 20 = 54),
                // leaving the near side exactly gap from the edge. Outside and Far mirror this
                // beyond OuterEdge, and any other placement keeps offset 0, centered on the scale
                // line.
                if (Helper.IsInner(Placement))
                    offset = scale.InnerEdge - gap - extent;
                else if (Placement == PlacementTypes.Outside || Placement == PlacementTypes.Far)
                    offset = scale.OuterEdge + gap + extent;

                Point at = scale.PointAt(value, offset);
                // Subtracting half the size puts the label's center, not its top-left corner, on
                // the computed point.
                Canvas.SetLeft(label, at.X - size.Width / 2);
                Canvas.SetTop(label, at.Y - size.Height / 2);
            }
        }

        /// <summary>
        /// A ScaleLabel's template: the TextBlock part showing its Text
        /// </summary>
        private static ControlTemplate LabelTemplate
        {
            get
            {
                // Built on first use only, then reused by every label.
                if (_labelTemplate == null)
                {
                    FrameworkElementFactory text = new FrameworkElementFactory(typeof(TextBlock), "ScaleLabelTextBlock");
                    // The template binding makes the TextBlock show whatever Text the templated
                    // ScaleLabel holds.
                    text.SetValue(TextBlock.TextProperty, new TemplateBindingExtension(ScaleLabel.TextProperty));
                    _labelTemplate = new ControlTemplate(typeof(ScaleLabel)) { VisualTree = text };
                }
                return _labelTemplate;
            }
        }
        #endregion
    }
}
