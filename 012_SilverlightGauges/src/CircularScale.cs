using System;
using System.Windows;

using SilverlightGauges.Commons;

namespace SilverlightGauges
{
    /// <summary>
    /// Scale along an arc: from StartAngle (degrees clockwise from the right) over SweepAngle
    /// around Center (fractions of the gauge's face) at Radius (relative units). What is not set
    /// comes from the gauge's type: a full dial's three-quarter arc, a half or quarter gauge's own
    /// half or quarter.
    /// </summary>
    public class CircularScale : Scale
    {
        #region public dependency Properties
        public static readonly DependencyProperty RadiusProperty =
            DependencyProperty.Register("Radius", typeof(double?), typeof(CircularScale), new PropertyMetadata(null, OnVisualPropertyChanged));

        public static readonly DependencyProperty StartAngleProperty =
            DependencyProperty.Register("StartAngle", typeof(double?), typeof(CircularScale), new PropertyMetadata(null, OnVisualPropertyChanged));

        public static readonly DependencyProperty SweepAngleProperty =
            DependencyProperty.Register("SweepAngle", typeof(double?), typeof(CircularScale), new PropertyMetadata(null, OnVisualPropertyChanged));

        public static readonly DependencyProperty CenterProperty =
            DependencyProperty.Register("Center", typeof(Point?), typeof(CircularScale), new PropertyMetadata(null, OnVisualPropertyChanged));
        #endregion

        #region internal
        private Point _center;
        private double _radius, _startAngle, _sweepAngle;
        #endregion

        #region public dependency Properties
        public double? Radius
        {
            get { return (double?)GetValue(RadiusProperty); }
            set { SetValue(RadiusProperty, value); }
        }

        public double? StartAngle
        {
            get { return (double?)GetValue(StartAngleProperty); }
            set { SetValue(StartAngleProperty, value); }
        }

        public double? SweepAngle
        {
            get { return (double?)GetValue(SweepAngleProperty); }
            set { SetValue(SweepAngleProperty, value); }
        }

        public Point? Center
        {
            get { return (Point?)GetValue(CenterProperty); }
            set { SetValue(CenterProperty, value); }
        }
        #endregion

        #region internal layout
        /// <summary>
        /// Center of the arc in the gauge's pixels
        /// </summary>
        internal Point CenterPoint
        {
            get { return _center; }
        }

        /// <summary>
        /// Radius of the arc in pixels
        /// </summary>
        internal double RadiusInPixel
        {
            get { return _radius; }
        }

        internal override void Layout(Gauge gauge, Rect face, Helper.FrameSector sector)
        {
            // On a linear gauge a circular scale takes a full dial's defaults.
            if (sector == null)
                sector = Helper.GetFrameSector(GaugeTypes.Circle, DefaultTemplates.None);
            Unit = Math.Min(face.Width, face.Height) / 2;
            Point center = Center ?? new Point(sector.ScaleCenterX, sector.ScaleCenterY);
            _center = new Point(face.X + center.X * face.Width, face.Y + center.Y * face.Height);
            _radius = (Radius ?? sector.ScaleRadius) * Unit;
            _startAngle = StartAngle ?? sector.ScaleStartAngle;
            _sweepAngle = SweepAngle ?? sector.ScaleSweepAngle;
        }

        internal override Point PointAtRatio(double ratio, double offset)
        {
            double angle = NormalAtRatio(ratio) * Math.PI / 180;
            double radius = Math.Max(0, _radius + offset);
            return new Point(_center.X + radius * Math.Cos(angle), _center.Y + radius * Math.Sin(angle));
        }

        internal override double NormalAtRatio(double ratio)
        {
            return _startAngle + _sweepAngle * ratio;
        }

        internal override int Steps(double fromRatio, double toRatio)
        {
            // A straight piece every two degrees.
            return Math.Max(1, (int)Math.Ceiling(Math.Abs((toRatio - fromRatio) * _sweepAngle) / 2));
        }
        #endregion
    }
}
