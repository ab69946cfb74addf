/*
 * Abstract base for anything drawn at a value on a scale. A change to Value goes through
 * OnValuePropertyChanged into the private DisplayValue, either set at once or animated over 0.5 s.
 * Each change of DisplayValue calls Redraw, which clears the Surface and calls the subclass's Draw
 * with the displayed value. Render must run first, since nothing is drawn or animated while Scale
 * is null. Subclasses call DrawLabel from Draw to add the label, and pointer events over the
 * indicator show or hide the gauge's tooltip.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

using SilverlightGauges.Commons;

namespace SilverlightGauges
{
    /// <summary>
    /// Shows a Value on the gauge's scale (needle, bar or marker). Hovering it shows ToolTipText in
    /// the gauge's tooltip and LabelEnabled shows LabelText beside it, "#Value" in both replaced by
    /// the value in ValueFormatString. With the gauge's AnimationEnabled a new value moves there.
    /// </summary>
    public abstract class Indicator : VisualElement
    {
        #region public dependency Properties
        /// <summary>
        /// Default 0. Its callback never draws directly; it only sets or animates DisplayValue,
        /// which does the redraw.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(double), typeof(Indicator), new PropertyMetadata(0.0, OnValuePropertyChanged));

        public static readonly DependencyProperty ValueFormatStringProperty =
            DependencyProperty.Register("ValueFormatString", typeof(string), typeof(Indicator), new PropertyMetadata(null, OnVisualPropertyChanged));

        /// <summary>
        /// Registered with no metadata, so changing it triggers no redraw; the text is read each
        /// time the tooltip is shown, through ToolTipValueText.
        /// </summary>
        public static readonly DependencyProperty ToolTipTextProperty =
            DependencyProperty.Register("ToolTipText", typeof(string), typeof(Indicator), null);

        public static readonly DependencyProperty PlacementProperty =
            DependencyProperty.Register("Placement", typeof(PlacementTypes), typeof(Indicator), new PropertyMetadata(PlacementTypes.Inside, OnVisualPropertyChanged));

        public static readonly DependencyProperty DistanceFromScaleProperty =
            DependencyProperty.Register("DistanceFromScale", typeof(double), typeof(Indicator), new PropertyMetadata(0.0, OnVisualPropertyChanged));

        /// <summary>
        /// Relative units, multiplied by the scale's Unit when drawn; NeedleIndicator overrides
        /// this default to 0.05.
        /// </summary>
        public static readonly DependencyProperty IndicatorWidthProperty =
            DependencyProperty.Register("IndicatorWidth", typeof(double), typeof(Indicator), new PropertyMetadata(0.1, OnVisualPropertyChanged));

        public static readonly DependencyProperty LabelEnabledProperty =
            DependencyProperty.Register("LabelEnabled", typeof(bool), typeof(Indicator), new PropertyMetadata(false, OnVisualPropertyChanged));

        /// <summary>
        /// The default is the placeholder alone, so an enabled label shows just the formatted
        /// value.
        /// </summary>
        public static readonly DependencyProperty LabelTextProperty =
            DependencyProperty.Register("LabelText", typeof(string), typeof(Indicator), new PropertyMetadata(Helper.ValuePlaceholder, OnVisualPropertyChanged));

        public static readonly DependencyProperty LabelStyleProperty =
            DependencyProperty.Register("LabelStyle", typeof(LabelStyles), typeof(Indicator), new PropertyMetadata(LabelStyles.Inside, OnVisualPropertyChanged));

        public static readonly DependencyProperty LabelFontSizeProperty =
            DependencyProperty.Register("LabelFontSize", typeof(double), typeof(Indicator), new PropertyMetadata(10.0, OnVisualPropertyChanged));

        /// <summary>
        /// When null, DrawLabel falls back to the indicator's Foreground.
        /// </summary>
        public static readonly DependencyProperty LabelFontColorProperty =
            DependencyProperty.Register("LabelFontColor", typeof(Brush), typeof(Indicator), new PropertyMetadata(null, OnVisualPropertyChanged));

        /// <summary>
        /// The value drawn: Value, or on its way there while animated
        /// </summary>
        private static readonly DependencyProperty DisplayValueProperty =
            DependencyProperty.Register("DisplayValue", typeof(double), typeof(Indicator), new PropertyMetadata(0.0, OnDisplayValuePropertyChanged));
        #endregion

        #region public dependency Properties
        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public string ValueFormatString
        {
            get { return (string)GetValue(ValueFormatStringProperty); }
            set { SetValue(ValueFormatStringProperty, value); }
        }

        public string ToolTipText
        {
            get { return (string)GetValue(ToolTipTextProperty); }
            set { SetValue(ToolTipTextProperty, value); }
        }

        public PlacementTypes Placement
        {
            get { return (PlacementTypes)GetValue(PlacementProperty); }
            set { SetValue(PlacementProperty, value); }
        }

        public double DistanceFromScale
        {
            get { return (double)GetValue(DistanceFromScaleProperty); }
            set { SetValue(DistanceFromScaleProperty, value); }
        }

        /// <summary>
        /// Width of a needle at its base or of a marker along the scale
        /// </summary>
        public double IndicatorWidth
        {
            get { return (double)GetValue(IndicatorWidthProperty); }
            set { SetValue(IndicatorWidthProperty, value); }
        }

        public bool LabelEnabled
        {
            get { return (bool)GetValue(LabelEnabledProperty); }
            set { SetValue(LabelEnabledProperty, value); }
        }

        public string LabelText
        {
            get { return (string)GetValue(LabelTextProperty); }
            set { SetValue(LabelTextProperty, value); }
        }

        /// <summary>
        /// Inside: the label on the indicator; Outside: beyond it; Browser: beyond it in a box
        /// </summary>
        public LabelStyles LabelStyle
        {
            get { return (LabelStyles)GetValue(LabelStyleProperty); }
            set { SetValue(LabelStyleProperty, value); }
        }

        public double LabelFontSize
        {
            get { return (double)GetValue(LabelFontSizeProperty); }
            set { SetValue(LabelFontSizeProperty, value); }
        }

        public Brush LabelFontColor
        {
            get { return (Brush)GetValue(LabelFontColorProperty); }
            set { SetValue(LabelFontColorProperty, value); }
        }
        #endregion

        #region internal
        /// <summary>
        /// The scale the indicator was last drawn on
        /// </summary>
        internal Scale Scale { get; private set; }

        /// <summary>
        /// ToolTipText with its value (just the value when no text is set)
        /// </summary>
        internal string ToolTipValueText
        {
            // Before the first Render, Scale is null and the text is formatted with no scaling
            // set.
            get { return Helper.GetValueText(ToolTipText, Value, ValueFormatString, Scale != null ? Scale.ScalingSet : null); }
        }

        internal void Render(Scale scale)
        {
            // Scale is stored before Redraw because Redraw draws nothing while it is null; it also
            // lets later value changes animate.
            Scale = scale;
            Redraw();
        }

        /// <summary>
        /// Draws the indicator at a value of the scale
        /// </summary>
        internal abstract void Draw(Scale scale, double value);

        /// <summary>
        /// The label at a value, for an indicator covering the offsets from..to across the scale
        /// </summary>
        internal void DrawLabel(Scale scale, double value, double from, double to)
        {
            // A disabled label adds nothing to the Surface.
            if (!LabelEnabled)
                return;
            // The text uses Value rather than the drawn value, so during an animation it already
            // shows the target while its position follows the moving indicator.
            TextBlock text = new TextBlock
            {
                Text = Helper.GetValueText(LabelText, Value, ValueFormatString, scale.ScalingSet),
                FontSize = LabelFontSize,
                Foreground = LabelFontColor ?? Foreground
            };
            FrameworkElement label = text;
            if (LabelStyle == LabelStyles.Browser)
                label = new Border { Child = text, Background = Brushes.White, BorderBrush = Brushes.Gray, BorderThickness = new Thickness(1), CornerRadius = new CornerRadius(2), Padding = new Thickness(3, 1, 3, 1) };
            Surface.Children.Add(label);
            // Measuring with unbounded space gives the label's natural size, needed before it is
            // placed because it has not been laid out yet.
            label.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
            Size size = label.DesiredSize;

            // NormalAt gives degrees clockwise from the right; Cos and Sin need radians.
            double angle = scale.NormalAt(value) * Math.PI / 180;
            // Half the label's size along the normal: its half-width and half-height projected
            // onto that direction. A 40 by 10 label at 0 degrees gives 20, and at 90 degrees gives
            // 5.
            double extent = Math.Abs(size.Width / 2 * Math.Cos(angle)) + Math.Abs(size.Height / 2 * Math.Sin(angle));
            double gap = 0.02 * scale.Unit;
            // Inside centers the label on the middle of the band. Otherwise it goes beyond the
            // inner edge (from) or the outer edge (to) by gap plus extent, so its near side clears
            // the indicator. For example, with to 30, gap 2 and extent 20, an outer label is
            // centered at offset 52.
            double offset = LabelStyle == LabelStyles.Inside ? (from + to) / 2
                : Helper.IsInner(Placement) ? from - gap - extent : to + gap + extent;
            Point at = scale.PointAt(value, offset);
            // PointAt gives the label's center, so half its size is subtracted to get its top-left
            // corner on the canvas.
            Canvas.SetLeft(label, at.X - size.Width / 2);
            Canvas.SetTop(label, at.Y - size.Height / 2);
        }
        #endregion

        #region Overrides
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            if (Gauge != null)
                Gauge.ShowToolTip(this, e.GetPosition(Gauge));
        }

        /// <summary>
        /// Updating on every move keeps the tooltip following the pointer.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (Gauge != null)
                Gauge.ShowToolTip(this, e.GetPosition(Gauge));
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            if (Gauge != null)
                Gauge.HideToolTip();
        }
        #endregion

        #region private methods
        private void Redraw()
        {
            // Everything is cleared, the label included, so each redraw builds the whole drawing
            // again.
            Surface.Children.Clear();
            if (Scale != null)
                Draw(Scale, (double)GetValue(DisplayValueProperty));
        }

        private static void OnValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Indicator indicator = (Indicator)d;
            double value = (double)e.NewValue;
            // Animates only when the indicator has been rendered on a scale and its gauge has
            // animation enabled; the first value set before Render jumps straight there.
            if (indicator.Scale != null && indicator.Gauge != null && indicator.Gauge.AnimationEnabled)
            {
                // From where it is drawn now to the new value.
                indicator.BeginAnimation(DisplayValueProperty, new DoubleAnimation(value, new Duration(TimeSpan.FromSeconds(0.5))) { EasingFunction = new QuadraticEase() });
            }
            else
            {
                // Stops any running animation first so it cannot keep moving DisplayValue away
                // from the value set next.
                indicator.BeginAnimation(DisplayValueProperty, null);
                indicator.SetValue(DisplayValueProperty, value);
            }
        }

        /// <summary>
        /// Fires for each change of DisplayValue, every animation step included, and each time
        /// redraws the indicator completely.
        /// </summary>
        private static void OnDisplayValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((Indicator)d).Redraw();
        }
        #endregion
    }
}
