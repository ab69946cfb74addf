using System.Windows;
using System.Windows.Media;
using SilverlightMaps.Utils;

namespace SilverlightMaps
{
    /// <summary>
    /// Turns one entry of a shape's GISPath.Xaml (an encoded ring or XAML path data, see
    /// GisShapeDecoder) into a geometry: with isGIS the points are longitude/latitude and are
    /// projected to the map's drawing units (Functions.GisToPoint), else they are drawn as given.
    /// Every figure is closed and filled; holes cut out (even-odd).
    /// </summary>
    public class StringToPathGeometryConverter
    {
        public bool isGIS;

        public Geometry Convert(string pathData)
        {
            PathGeometry geometry = new PathGeometry();
            geometry.FillRule = FillRule.EvenOdd;
            foreach (Point[] points in GisShapeDecoder.DecodeFigures(pathData))
            {
                PathFigure figure = new PathFigure();
                figure.IsClosed = true;
                figure.IsFilled = true;
                figure.StartPoint = Project(points[0]);
                PolyLineSegment segment = new PolyLineSegment();
                for (int i = 1; i < points.Length; i++)
                    segment.Points.Add(Project(points[i]));
                figure.Segments.Add(segment);
                geometry.Figures.Add(figure);
            }
            return geometry;
        }

        private Point Project(Point point)
        {
            return isGIS ? Functions.GisToPoint(point) : point;
        }
    }
}
