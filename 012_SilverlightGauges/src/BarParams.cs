/*
 * Holds geometry for drawing a bar. It stores radial values (radii, start and end angles in
 * radians, center) and linear values (pixel range, edge position, thermometer thickness), plus
 * lists of points keyed by integer. The class has no logic of its own: callers fill in the
 * properties and read them back.
 */
using System.Collections.Generic;
using System.Windows;

namespace SilverlightGauges
{
    class BarParams
    {
        public BarParams()
        {
            // Only the current points dictionary is created here, so it starts empty rather than
            // null; DictionaryOfOldPointsCollection stays null until a caller assigns it.
            DictionaryOfPointsCollection = new Dictionary<int, List<PointInfo>>();
        }

        public double ActualRadius
        {
            get;
            set;
        }

        public double OuterRadius
        {
            get;
            set;
        }

        public double InnerRadius
        {
            get;
            set;
        }

        public double StartAngleInRadian
        {
            get;
            set;
        }

        public double EndAngleInRadian
        {
            get;
            set;
        }

        public Point Center
        {
            get;
            set;
        }

        public double MinPixelValue4LinearBar
        {
            get;
            set;
        }

        public double MaxPixelValue4LinearBar
        {
            get;
            set;
        }

        public double LeftPosition4VerticalBar
        {
            get;
            set;
        }

        public double TopPosition4HorizontalBar
        {
            get;
            set;
        }

        public double ThermometerWidthInPixel4VerticalBar
        {
            get;
            set;
        }

        public double ThermometerHeightInPixel4HorizontalBar
        {
            get;
            set;
        }

        public Dictionary<int, List<PointInfo>> DictionaryOfPointsCollection
        {
            get;
            set;
        }

        public Dictionary<int, List<PointInfo>> DictionaryOfOldPointsCollection
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Because PointInfo is a struct, reading an element from a List yields a copy. To change a
    /// stored point, replace the list element rather than setting its properties through the
    /// indexer.
    /// </summary>
    struct PointInfo
    {
        public Point Point
        {
            get;
            set;
        }

        public double Angle
        {
            get;
            set;
        }
    }
}
