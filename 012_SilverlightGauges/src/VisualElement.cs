using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Shapes;

namespace SilverlightGauges
{
    /// <summary>
    /// Base of every part of a gauge (scales, ticks, labels, ranges, indicators, tooltip). A part
    /// that draws itself does so in code on its own surface, in the gauge's coordinates; a part
    /// with a template (the tooltip) shows that instead.
    /// </summary>
    public class VisualElement : Control
    {
        #region public dependency Properties
        /// <summary>
        /// ShadowEnabled Dependency Property
        /// </summary>
        public static readonly DependencyProperty ShadowEnabledProperty =
            DependencyProperty.Register("ShadowEnabled", typeof(bool), typeof(VisualElement),
                new PropertyMetadata(true, new PropertyChangedCallback(OnShadowEnabledPropertyChanged)));
        #endregion

        #region internal
        private Canvas _surface;
        #endregion

        #region Constructors
        public VisualElement()
        {
            Effect = CreateShadow();
        }
        #endregion

        #region public Properties
        /// <summary>
        /// The gauge this element belongs to (set when the gauge lays it out)
        /// </summary>
        public Gauge Gauge
        {
            get;
            internal set;
        }

        /// <summary>
        /// To get or sets whether the element casts a shadow
        /// </summary>
        public bool ShadowEnabled
        {
            get { return (bool)GetValue(ShadowEnabledProperty); }
            set { SetValue(ShadowEnabledProperty, value); }
        }
        #endregion

        #region Overrides
        protected override int VisualChildrenCount
        {
            get { return _surface != null ? 1 : base.VisualChildrenCount; }
        }

        protected override Visual GetVisualChild(int index)
        {
            return _surface ?? base.GetVisualChild(index);
        }

        protected override Size MeasureOverride(Size constraint)
        {
            if (_surface == null)
                return base.MeasureOverride(constraint);
            _surface.Measure(constraint);
            return new Size();
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            if (_surface == null)
                return base.ArrangeOverride(arrangeBounds);
            _surface.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Values inherited from the gauge change each time the gauge lays its parts out
            // again; the gauge itself follows a change of its own.
            if ((e.Property == BackgroundProperty || e.Property == BorderBrushProperty || e.Property == BorderThicknessProperty
                || e.Property == FontSizeProperty || e.Property == ForegroundProperty) && IsOwnValue(e.Property))
                Refresh();
        }
        #endregion

        #region internal methods
        /// <summary>
        /// The canvas the element draws on, in the gauge's coordinates
        /// </summary>
        internal Canvas Surface
        {
            get
            {
                if (_surface == null)
                {
                    // Drawn in code: no template from a style.
                    Template = null;
                    _surface = new Canvas();
                    AddVisualChild(_surface);
                    InvalidateMeasure();
                }
                return _surface;
            }
        }

        /// <summary>
        /// Lays the gauge out again after a change of this element
        /// </summary>
        internal void Refresh()
        {
            if (Gauge != null)
                Gauge.Refresh();
        }

        /// <summary>
        /// Dependency property callback of the properties that change the drawing
        /// </summary>
        internal static void OnVisualPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((VisualElement)d).Refresh();
        }

        /// <summary>
        /// Polygon filled with the element's background and stroked with its border
        /// </summary>
        internal Polygon CreatePolygon(IEnumerable<Point> points, Brush fill)
        {
            return new Polygon
            {
                Points = new PointCollection(points),
                Fill = fill,
                Stroke = BorderBrush,
                StrokeThickness = BorderThickness.Left,
                StrokeLineJoin = PenLineJoin.Round
            };
        }

        /// <summary>
        /// Points of a shape (Helper.GetShapePoints) standing on the scale at a value: its length
        /// across the scale over the offsets from..to, its narrow end towards the scale.
        /// </summary>
        internal static List<Point> PlaceShape(Scale scale, double value, Shapes shape, double from, double to, double width, bool inner)
        {
            Point origin = scale.PointAt(value, 0);
            double angle = scale.NormalAt(value) * Math.PI / 180;
            double nx = Math.Cos(angle), ny = Math.Sin(angle);
            return Commons.Helper.GetShapePoints(shape, to - from, width).Select(p =>
            {
                double offset = inner ? to - p[0] : from + p[0];
                return new Point(origin.X + offset * nx - p[1] * ny, origin.Y + offset * ny + p[1] * nx);
            }).ToList();
        }

        /// <summary>
        /// Adds a child to a panel, taking it out of the panel that held it before
        /// </summary>
        internal static void Attach(Panel panel, UIElement child)
        {
            Panel old = VisualTreeHelper.GetParent(child) as Panel;
            if (old == panel)
                return;
            if (old != null)
                old.Children.Remove(child);
            panel.Children.Add(child);
        }
        #endregion

        #region private methods
        private bool IsOwnValue(DependencyProperty property)
        {
            BaseValueSource source = DependencyPropertyHelper.GetValueSource(this, property).BaseValueSource;
            return source != BaseValueSource.Default && source != BaseValueSource.Inherited;
        }

        private static Effect CreateShadow()
        {
            return new DropShadowEffect { ShadowDepth = 2, BlurRadius = 4, Opacity = 0.4 };
        }

        private static void OnShadowEnabledPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            VisualElement element = (VisualElement)d;
            element.Effect = (bool)e.NewValue ? CreateShadow() : null;
        }
        #endregion
    }
}
