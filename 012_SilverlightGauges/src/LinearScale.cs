using System;
using System.Windows;
using System.Windows.Controls;

using SilverlightGauges.Commons;

namespace SilverlightGauges
{
    /// <summary>
    /// Scale along a straight line: vertical from the bottom up, horizontal from left to right,
    /// leaving StartMargin and EndMargin (fractions of the face's length) at its ends. Position
    /// places the line across the face (its X for a vertical scale, its Y for a horizontal one,
    /// fractions of the face). A thermometer bar starts from a bulb ThermometerBulbOffset before
    /// the scale's start, ThermometerBulbSize in radius.
    /// </summary>
    public class LinearScale : Scale
    {
        #region public dependency Properties
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register("Orientation", typeof(Orientation?), typeof(LinearScale), new PropertyMetadata(null, OnVisualPropertyChanged));

        public static readonly DependencyProperty PositionProperty =
            DependencyProperty.Register("Position", typeof(Point?), typeof(LinearScale), new PropertyMetadata(null, OnVisualPropertyChanged));

        public static readonly DependencyProperty StartMarginProperty =
            DependencyProperty.Register("StartMargin", typeof(double), typeof(LinearScale), new PropertyMetadata(0.05, OnVisualPropertyChanged));

        public static readonly DependencyProperty EndMarginProperty =
            DependencyProperty.Register("EndMargin", typeof(double), typeof(LinearScale), new PropertyMetadata(0.05, OnVisualPropertyChanged));

        public static readonly DependencyProperty ThermometerBulbOffsetProperty =
            DependencyProperty.Register("ThermometerBulbOffset", typeof(double), typeof(LinearScale), new PropertyMetadata(0.05, OnVisualPropertyChanged));

        public static readonly DependencyProperty ThermometerBulbSizeProperty =
            DependencyProperty.Register("ThermometerBulbSize", typeof(double), typeof(LinearScale), new PropertyMetadata(0.1, OnVisualPropertyChanged));
        #endregion

        #region internal
        private double _axis, _start, _end;
        private bool _vertical;
        #endregion

        #region public dependency Properties
        /// <summary>
        /// Direction of the scale; when not set, horizontal on a Horizontal gauge, else vertical
        /// </summary>
        public Orientation? Orientation
        {
            get { return (Orientation?)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        public Point? Position
        {
            get { return (Point?)GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }

        public double StartMargin
        {
            get { return (double)GetValue(StartMarginProperty); }
            set { SetValue(StartMarginProperty, value); }
        }

        public double EndMargin
        {
            get { return (double)GetValue(EndMarginProperty); }
            set { SetValue(EndMarginProperty, value); }
        }

        public double ThermometerBulbOffset
        {
            get { return (double)GetValue(ThermometerBulbOffsetProperty); }
            set { SetValue(ThermometerBulbOffsetProperty, value); }
        }

        public double ThermometerBulbSize
        {
            get { return (double)GetValue(ThermometerBulbSizeProperty); }
            set { SetValue(ThermometerBulbSizeProperty, value); }
        }
        #endregion

        #region internal layout
        internal bool IsVertical
        {
            get { return _vertical; }
        }

        internal override void Layout(Gauge gauge, Rect face, Helper.FrameSector sector)
        {
            _vertical = (Orientation ?? (gauge.Type == GaugeTypes.Horizontal ? System.Windows.Controls.Orientation.Horizontal : System.Windows.Controls.Orientation.Vertical)) == System.Windows.Controls.Orientation.Vertical;
            Unit = Math.Min(face.Width, face.Height) / 2;
            Point position = Position ?? new Point(0.5, 0.5);
            if (_vertical)
            {
                _axis = face.X + position.X * face.Width;
                _start = face.Bottom - StartMargin * face.Height;
                _end = face.Top + EndMargin * face.Height;
            }
            else
            {
                _axis = face.Y + position.Y * face.Height;
                _start = face.Left + StartMargin * face.Width;
                _end = face.Right - EndMargin * face.Width;
            }
        }

        internal override Point PointAtRatio(double ratio, double offset)
        {
            double along = _start + (_end - _start) * ratio;
            return _vertical ? new Point(_axis + offset, along) : new Point(along, _axis + offset);
        }

        internal override double NormalAtRatio(double ratio)
        {
            // Offsets grow to the right of a vertical scale and downwards of a horizontal one.
            return _vertical ? 0 : 90;
        }

        internal override int Steps(double fromRatio, double toRatio)
        {
            return 1;
        }
        #endregion
    }
}
