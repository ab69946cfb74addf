/*
 * Draws a whole gauge in code, with no style template: one Grid is the control's only visual
 * child, and each render clears it and fills it again with the frame canvas, the scales, the
 * ranges, the indicators and, last, a shared tooltip. Property callbacks, changes to the four part
 * collections and the Control properties caught in OnPropertyChanged all go through Refresh.
 * Refresh only marks the gauge dirty and invalidates arrange. ArrangeOverride then renders once
 * when the gauge is dirty or resized, so many changes in a row cost one redraw. Frame shapes and
 * the scales' default arcs come from Helper.GetFrameSector, which also decides whether
 * PrimaryScale treats the gauge as linear.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Shapes;

using SilverlightGauges.Commons;

namespace SilverlightGauges
{
    /// <summary>
    /// A gauge: a frame (circle, half or quarter circle, or rectangle, after Type and
    /// DefaultTemplate) holding its CircularScales and LinearScales, and the Ranges and Indicators
    /// drawn along its first scale. The frame's outer part (OuterBackground, OuterBorderBrush,
    /// OuterBorderThickness, OuterCornerRadius) surrounds the face (Background, BorderBrush,
    /// BorderThickness, CornerRadius) by BackFrameThickness pixels. Everything is laid out again
    /// from the values whenever the size or a property of the gauge or of one of its parts changes.
    /// </summary>
    public class Gauge : Control
    {
        #region public dependency Properties
        /// <summary>
        /// Type and DefaultTemplate together choose the frame sector. Like every property
        /// registered with OnGaugePropertyChanged, a change to either marks the gauge for a full
        /// re-render.
        /// </summary>
        public static readonly DependencyProperty TypeProperty =
            DependencyProperty.Register("Type", typeof(GaugeTypes), typeof(Gauge), new PropertyMetadata(GaugeTypes.Circular, OnGaugePropertyChanged));

        public static readonly DependencyProperty DefaultTemplateProperty =
            DependencyProperty.Register("DefaultTemplate", typeof(DefaultTemplates), typeof(Gauge), new PropertyMetadata(DefaultTemplates.None, OnGaugePropertyChanged));

        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(Gauge), new PropertyMetadata(new CornerRadius(), OnGaugePropertyChanged));

        public static readonly DependencyProperty OuterCornerRadiusProperty =
            DependencyProperty.Register("OuterCornerRadius", typeof(CornerRadius), typeof(Gauge), new PropertyMetadata(new CornerRadius(), OnGaugePropertyChanged));

        public static readonly DependencyProperty OuterBackgroundProperty =
            DependencyProperty.Register("OuterBackground", typeof(Brush), typeof(Gauge), new PropertyMetadata(null, OnGaugePropertyChanged));

        public static readonly DependencyProperty OuterBorderBrushProperty =
            DependencyProperty.Register("OuterBorderBrush", typeof(Brush), typeof(Gauge), new PropertyMetadata(null, OnGaugePropertyChanged));

        public static readonly DependencyProperty OuterBorderThicknessProperty =
            DependencyProperty.Register("OuterBorderThickness", typeof(Thickness), typeof(Gauge), new PropertyMetadata(new Thickness(), OnGaugePropertyChanged));

        /// <summary>
        /// Defaults to 5 pixels. It is added to OuterBorderThickness.Left to inset the face from
        /// the control's edge.
        /// </summary>
        public static readonly DependencyProperty BackFrameThicknessProperty =
            DependencyProperty.Register("BackFrameThickness", typeof(double), typeof(Gauge), new PropertyMetadata(5.0, OnGaugePropertyChanged));

        public static readonly DependencyProperty ShadowEnabledProperty =
            DependencyProperty.Register("ShadowEnabled", typeof(bool), typeof(Gauge), new PropertyMetadata(false, OnGaugePropertyChanged));

        /// <summary>
        /// Has no change callback, so toggling it triggers no re-render.
        /// </summary>
        public static readonly DependencyProperty AnimationEnabledProperty =
            DependencyProperty.Register("AnimationEnabled", typeof(bool), typeof(Gauge), new PropertyMetadata(false));

        /// <summary>
        /// Has no change callback either, so toggling it triggers no re-render.
        /// </summary>
        public static readonly DependencyProperty ToolTipEnabledProperty =
            DependencyProperty.Register("ToolTipEnabled", typeof(bool), typeof(Gauge), new PropertyMetadata(true));
        #endregion

        #region internal
        /// <summary>
        /// The single visual child, emptied and refilled on each Render.
        /// </summary>
        private readonly Grid _root = new Grid();
        /// <summary>
        /// Reused across renders; DrawFrame clears its children before adding the new paths.
        /// </summary>
        private readonly Canvas _frame = new Canvas();
        /// <summary>
        /// One instance serves the gauge's whole lifetime. It is re-added as the last child of
        /// _root after each clear, so it lies above every part.
        /// </summary>
        private readonly ToolTip _toolTip;
        /// <summary>
        /// Starts true so that the first arrange renders. Refresh sets it and Render clears it.
        /// </summary>
        private bool _dirty = true;
        /// <summary>
        /// Size of the last render. An arrange at a different size renders again even when nothing
        /// is dirty.
        /// </summary>
        private Size _renderedSize;
        #endregion

        #region Constructors
        public Gauge()
        {
            // Every change to these collections raises OnPartsChanged, which attaches the new
            // parts and refreshes the gauge.
            Ranges = new ObservableCollection<Range>();
            Indicators = new ObservableCollection<Indicator>();
            CircularScales = new ObservableCollection<CircularScale>();
            LinearScales = new ObservableCollection<LinearScale>();
            Ranges.CollectionChanged += OnPartsChanged;
            Indicators.CollectionChanged += OnPartsChanged;
            CircularScales.CollectionChanged += OnPartsChanged;
            LinearScales.CollectionChanged += OnPartsChanged;

            // Drawn in code: no template from a style.
            Template = null;
            // VisualChildrenCount and GetVisualChild report _root as the only visual child, so it
            // is added here, before any layout.
            AddVisualChild(_root);
            // IsHitTestVisible false lets the mouse pass through the tooltip to whatever lies
            // below it. The left/top alignment lets ShowToolTip position it with its Margin.
            _toolTip = new ToolTip
            {
                Gauge = this,
                Template = CreateToolTipTemplate(),
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Top,
                IsHitTestVisible = false,
                Background = new SolidColorBrush(Color.FromArgb(0xF0, 0xFF, 0xFF, 0xE1)),
                BorderBrush = Brushes.Gray,
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(3),
                Padding = new Thickness(4, 2, 4, 2),
                FontColor = Brushes.Black,
                FontSize = 11
            };
        }
        #endregion

        #region public Properties
        public ObservableCollection<Range> Ranges { get; private set; }

        public ObservableCollection<Indicator> Indicators { get; private set; }

        public ObservableCollection<CircularScale> CircularScales { get; private set; }

        public ObservableCollection<LinearScale> LinearScales { get; private set; }

        public GaugeTypes Type
        {
            get { return (GaugeTypes)GetValue(TypeProperty); }
            set { SetValue(TypeProperty, value); }
        }

        public DefaultTemplates DefaultTemplate
        {
            get { return (DefaultTemplates)GetValue(DefaultTemplateProperty); }
            set { SetValue(DefaultTemplateProperty, value); }
        }

        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public CornerRadius OuterCornerRadius
        {
            get { return (CornerRadius)GetValue(OuterCornerRadiusProperty); }
            set { SetValue(OuterCornerRadiusProperty, value); }
        }

        public Brush OuterBackground
        {
            get { return (Brush)GetValue(OuterBackgroundProperty); }
            set { SetValue(OuterBackgroundProperty, value); }
        }

        public Brush OuterBorderBrush
        {
            get { return (Brush)GetValue(OuterBorderBrushProperty); }
            set { SetValue(OuterBorderBrushProperty, value); }
        }

        public Thickness OuterBorderThickness
        {
            get { return (Thickness)GetValue(OuterBorderThicknessProperty); }
            set { SetValue(OuterBorderThicknessProperty, value); }
        }

        /// <summary>
        /// Pixels between the outer edge and the face
        /// </summary>
        public double BackFrameThickness
        {
            get { return (double)GetValue(BackFrameThicknessProperty); }
            set { SetValue(BackFrameThicknessProperty, value); }
        }

        /// <summary>
        /// Whether the frame casts a shadow
        /// </summary>
        public bool ShadowEnabled
        {
            get { return (bool)GetValue(ShadowEnabledProperty); }
            set { SetValue(ShadowEnabledProperty, value); }
        }

        /// <summary>
        /// Whether indicators move to a new value instead of jumping there
        /// </summary>
        public bool AnimationEnabled
        {
            get { return (bool)GetValue(AnimationEnabledProperty); }
            set { SetValue(AnimationEnabledProperty, value); }
        }

        /// <summary>
        /// Whether hovering an indicator shows its tooltip (unless the tooltip's own Enabled says)
        /// </summary>
        public bool ToolTipEnabled
        {
            get { return (bool)GetValue(ToolTipEnabledProperty); }
            set { SetValue(ToolTipEnabledProperty, value); }
        }
        #endregion

        #region Overrides
        protected override int VisualChildrenCount
        {
            get { return 1; }
        }

        /// <summary>
        /// The index is ignored because there is only ever one child.
        /// </summary>
        protected override Visual GetVisualChild(int index)
        {
            return _root;
        }

        /// <summary>
        /// An unbounded dimension becomes 200 pixels; a bounded one is taken whole, so the gauge
        /// fills whatever space it is given.
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            _root.Measure(constraint);
            return new Size(Double.IsInfinity(constraint.Width) ? 200 : constraint.Width, Double.IsInfinity(constraint.Height) ? 200 : constraint.Height);
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            // Rendering rebuilds every child, so it runs only when a change was signalled or the
            // size differs from the last render. The root is then measured again because its
            // children are new.
            if (_dirty || arrangeBounds != _renderedSize)
            {
                Render(arrangeBounds);
                _root.Measure(arrangeBounds);
            }
            _root.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // These inherited Control properties have no OnGaugePropertyChanged callback, so their
            // changes are caught here instead.
            if (e.Property == BackgroundProperty || e.Property == BorderBrushProperty || e.Property == BorderThicknessProperty
                || e.Property == FontSizeProperty || e.Property == ForegroundProperty)
                Refresh();
        }
        #endregion

        #region internal methods
        /// <summary>
        /// Lays the gauge out again at the next layout pass
        /// </summary>
        internal void Refresh()
        {
            // Only flags and invalidates; the work happens in ArrangeOverride, so calling this
            // many times before the next layout pass still renders once.
            _dirty = true;
            InvalidateArrange();
        }

        /// <summary>
        /// The scale that ranges and indicators are drawn on: the first circular scale of a
        /// circular gauge, the first linear scale of a linear one (else the first of the other kind)
        /// </summary>
        internal Scale PrimaryScale
        {
            get
            {
                // GetFrameSector returns null only for the linear gauge types. Example: a
                // Horizontal gauge with one circular and one linear scale draws on the linear one,
                // while a Circular gauge with only linear scales falls back to its first linear
                // scale. The result is null when both collections are empty.
                Scale circular = CircularScales.FirstOrDefault(), linear = LinearScales.FirstOrDefault();
                return Helper.GetFrameSector(Type, DefaultTemplate) == null ? linear ?? circular : circular ?? linear;
            }
        }

        /// <summary>
        /// Shows an indicator's tooltip text near the mouse
        /// </summary>
        internal void ShowToolTip(Indicator indicator, Point position)
        {
            // Builds the template's visual tree so that the template-bound text block exists
            // before the text is set and the tooltip is shown.
            _toolTip.ApplyTemplate();
            _toolTip.Text = indicator.ToolTipValueText;
            _toolTip.Show();
            // Show may leave the tooltip hidden, and then nothing needs placing.
            if (_toolTip.Visibility != Visibility.Visible)
                return;
            // The width is bounded by the gauge and the height is unbounded, so wrapped text
            // reports its full height.
            _toolTip.Measure(new Size(ActualWidth, Double.PositiveInfinity));
            Size size = _toolTip.DesiredSize;
            // The tooltip starts 12 pixels right of and below the mouse. Example: with a gauge 200
            // wide, the mouse at x 150 and a tooltip 80 wide, x 162 would end at 242, so x moves
            // to 120. If the tooltip would pass the bottom, it goes above the mouse with a 4 pixel
            // gap, never above 0.
            double x = position.X + 12, y = position.Y + 12;
            if (x + size.Width > ActualWidth)
                x = Math.Max(0, ActualWidth - size.Width);
            if (y + size.Height > ActualHeight)
                y = Math.Max(0, position.Y - size.Height - 4);
            // Because the tooltip is aligned left and top in the grid, this margin is its
            // position.
            _toolTip.Margin = new Thickness(x, y, 0, 0);
        }

        internal void HideToolTip()
        {
            _toolTip.Hide();
        }
        #endregion

        #region private methods
        /// <summary>
        /// Shared callback of every property registered with it.
        /// </summary>
        private static void OnGaugePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((Gauge)d).Refresh();
        }

        private void OnPartsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only added items are given this gauge; removed items are not touched. Any kind of
            // change, including a reset or a move, refreshes the gauge.
            if (e.NewItems != null)
                foreach (VisualElement element in e.NewItems)
                    element.Gauge = this;
            Refresh();
        }

        /// <summary>
        /// Draws the frame, then each scale with its ticks and labels, the ranges, the indicators
        /// and the tooltip over them
        /// </summary>
        private void Render(Size size)
        {
            // A circular gauge without scales gets one.
            new PlotDetails(this).Calculate();

            // The flag and size are recorded before the size check. A zero size therefore leaves
            // the gauge empty, and it is not retried until the size or a property changes.
            _dirty = false;
            _renderedSize = size;
            _root.Children.Clear();
            if (size.Width <= 0 || size.Height <= 0)
                return;

            // Null for linear gauges. The same sector shapes the frame and is passed to each
            // scale's Layout for its defaults.
            Helper.FrameSector sector = Helper.GetFrameSector(Type, DefaultTemplate);
            // Only the Left side of OuterBorderThickness is used, for all four sides. Example: a
            // 200x200 gauge with OuterBorderThickness 4 and BackFrameThickness 5 gets a face from
            // 9 to 191, 182 pixels wide.
            Rect face = Deflate(new Rect(size), OuterBorderThickness.Left + BackFrameThickness);
            DrawFrame(sector, size, face);
            _root.Children.Add(_frame);

            // Circular scales come before linear ones, and scales before ranges before indicators,
            // so later parts are drawn on top. Each part's Gauge is set again on every render.
            foreach (Scale scale in CircularScales.Cast<Scale>().Concat(LinearScales))
            {
                scale.Gauge = this;
                scale.Layout(this, face, sector);
                VisualElement.Attach(_root, scale);
                scale.Render();
            }

            // Read once and passed as it is, null included, to each range and indicator.
            Scale primary = PrimaryScale;
            foreach (Range range in Ranges)
            {
                range.Gauge = this;
                VisualElement.Attach(_root, range);
                range.Render(primary);
            }
            foreach (Indicator indicator in Indicators)
            {
                indicator.Gauge = this;
                VisualElement.Attach(_root, indicator);
                indicator.Render(primary);
            }
            // Added last so it lies above every part; the Clear above removed it along with the
            // other children.
            _root.Children.Add(_toolTip);
        }

        private void DrawFrame(Helper.FrameSector sector, Size size, Rect face)
        {
            _frame.Children.Clear();
            // The shadow applies to the frame canvas only, not to the scales or indicators.
            _frame.Effect = ShadowEnabled ? new DropShadowEffect { ShadowDepth = 3, BlurRadius = 6, Opacity = 0.5 } : null;

            // A stroke is centred on its geometry, so deflating by half the stroke keeps the outer
            // border inside the control's bounds. The one TopLeft radius rounds every corner.
            Path outer = new Path
            {
                Data = FrameGeometry(sector, Deflate(new Rect(size), OuterBorderThickness.Left / 2), OuterCornerRadius.TopLeft),
                Fill = OuterBackground,
                Stroke = OuterBorderBrush,
                StrokeThickness = OuterBorderThickness.Left
            };
            // Chrome supplies its gradient rim, at least 2 pixels thick, only when no
            // OuterBorderBrush is set.
            if (DefaultTemplate == DefaultTemplates.Chrome && OuterBorderBrush == null)
            {
                // A metal rim.
                outer.Stroke = new LinearGradientBrush(new GradientStopCollection
                {
                    new GradientStop { Color = Colors.White, Offset = 0 },
                    new GradientStop { Color = Color.FromArgb(255, 150, 150, 150), Offset = 0.5 },
                    new GradientStop { Color = Colors.White, Offset = 1 }
                }, 45);
                outer.StrokeThickness = Math.Max(2, OuterBorderThickness.Left);
            }
            _frame.Children.Add(outer);

            // Uses the same half-stroke inset as the outer path, so the face's border stays within
            // the face rectangle.
            Rect faceRect = Deflate(face, BorderThickness.Left / 2);
            Geometry faceGeometry = FrameGeometry(sector, faceRect, CornerRadius.TopLeft);
            _frame.Children.Add(new Path { Data = faceGeometry, Fill = Background, Stroke = BorderBrush, StrokeThickness = BorderThickness.Left });

            // The overlays reuse the face geometry, so the highlight or shade takes the face's
            // shape, whether circle, sector or rectangle.
            switch (DefaultTemplate)
            {
                case DefaultTemplates.SemiGloss:
                case DefaultTemplates.Chrome:
                case DefaultTemplates.Ball:
                    // Light falling on the upper half of the face.
                    _frame.Children.Add(Overlay(faceGeometry, new Rect(faceRect.X, faceRect.Y, faceRect.Width, faceRect.Height / 2), Color.FromArgb(0x90, 255, 255, 255), Color.FromArgb(0x10, 255, 255, 255)));
                    break;
                case DefaultTemplates.Shadow:
                    // The lower half of the face in shade.
                    _frame.Children.Add(Overlay(faceGeometry, new Rect(faceRect.X, faceRect.Y + faceRect.Height / 2, faceRect.Width, faceRect.Height / 2), Color.FromArgb(0, 0, 0, 0), Color.FromArgb(0x60, 0, 0, 0)));
                    break;
            }
        }

        /// <summary>
        /// The part of the face within a rectangle, filled with a gradient from top to bottom
        /// </summary>
        private static Path Overlay(Geometry face, Rect part, Color top, Color bottom)
        {
            // Intersecting with the rectangle clips the face to one half. The gradient at angle 90
            // runs downward from the top colour to the bottom colour. Hit testing is off, so the
            // overlay takes no mouse input.
            return new Path
            {
                Data = new CombinedGeometry(GeometryCombineMode.Intersect, face, new RectangleGeometry(part)),
                Fill = new LinearGradientBrush(top, bottom, 90),
                IsHitTestVisible = false
            };
        }

        /// <summary>
        /// Outline of the frame in a rectangle: a rounded rectangle, or the sector of the ellipse
        /// that the frame shows
        /// </summary>
        private static Geometry FrameGeometry(Helper.FrameSector sector, Rect rect, double cornerRadius)
        {
            // A null sector means a linear gauge.
            if (sector == null)
                return new RectangleGeometry(rect, cornerRadius, cornerRadius);
            if (sector.SweepAngle >= 360)
                return new EllipseGeometry(rect);

            // The sector's fractions are scaled to the rectangle. Example: a HalfCircle sector
            // (centre 0.5,1, radii 0.5,1, start 180, sweep 180) in a 200x100 rectangle has centre
            // (100,100) and radii 100 and 100. The figure runs from the centre to (0,100), arcs
            // clockwise over (100,0) to (200,100) and closes back at the centre.
            Point center = new Point(rect.X + sector.CenterX * rect.Width, rect.Y + sector.CenterY * rect.Height);
            double rx = sector.RadiusX * rect.Width, ry = sector.RadiusY * rect.Height;
            // Angles are in degrees. Because y grows downward, increasing angles turn clockwise on
            // screen, matching SweepDirection.Clockwise.
            Func<double, Point> at = degrees => new Point(center.X + rx * Math.Cos(degrees * Math.PI / 180), center.Y + ry * Math.Sin(degrees * Math.PI / 180));
            PathFigure figure = new PathFigure { StartPoint = center, IsClosed = true };
            figure.Segments.Add(new LineSegment(at(sector.StartAngle), true));
            // The large-arc flag is set above 180 degrees, where both arcs between the end points
            // are possible and the longer one is wanted.
            figure.Segments.Add(new ArcSegment(at(sector.StartAngle + sector.SweepAngle), new Size(rx, ry), 0, sector.SweepAngle > 180, SweepDirection.Clockwise, true));
            PathGeometry geometry = new PathGeometry();
            geometry.Figures.Add(figure);
            return geometry;
        }

        private static Rect Deflate(Rect rect, double by)
        {
            // Width and height are clamped at zero, so a thick border on a small gauge gives an
            // empty rectangle instead of a negative size, which Rect rejects.
            return new Rect(rect.X + by, rect.Y + by, Math.Max(0, rect.Width - 2 * by), Math.Max(0, rect.Height - 2 * by));
        }

        /// <summary>
        /// The tooltip's template: the ToolTipBorder part holding the ToolTipTextBlock part
        /// </summary>
        private static ControlTemplate CreateToolTipTemplate()
        {
            // ToolTipBorder and ToolTipTextBlock are the factory names of the template's parts.
            // The border's colours, thickness and padding bind to the Control properties set in
            // the constructor; the corner radius, text and font colour bind to
            // SilverlightGauges.ToolTip properties.
            FrameworkElementFactory border = new FrameworkElementFactory(typeof(Border), "ToolTipBorder");
            border.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(BackgroundProperty));
            border.SetValue(Border.BorderBrushProperty, new TemplateBindingExtension(BorderBrushProperty));
            border.SetValue(Border.BorderThicknessProperty, new TemplateBindingExtension(BorderThicknessProperty));
            border.SetValue(Border.CornerRadiusProperty, new TemplateBindingExtension(SilverlightGauges.ToolTip.CornerRadiusProperty));
            border.SetValue(Border.PaddingProperty, new TemplateBindingExtension(PaddingProperty));
            FrameworkElementFactory text = new FrameworkElementFactory(typeof(TextBlock), "ToolTipTextBlock");
            text.SetValue(TextBlock.TextProperty, new TemplateBindingExtension(SilverlightGauges.ToolTip.TextProperty));
            text.SetValue(TextBlock.ForegroundProperty, new TemplateBindingExtension(SilverlightGauges.ToolTip.FontColorProperty));
            // Wrapping lets ShowToolTip limit the tooltip's width to the gauge's width.
            text.SetValue(TextBlock.TextWrappingProperty, TextWrapping.Wrap);
            border.AppendChild(text);
            return new ControlTemplate(typeof(SilverlightGauges.ToolTip)) { VisualTree = border };
        }
        #endregion
    }
}
