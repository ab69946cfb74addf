// Stand-in for the Bing Maps Silverlight control's Map (Microsoft.Maps.MapControl): its view (a centre
// and a zoom level on the Web Mercator projection of Bing's tile system, 256 pixels at level 0),
// SetView to a box, and the conversion of a point of the control to a location. Its children stand
// on the map as a MapLayer's do. No map imagery is drawn.
using System;
using System.Windows;

namespace Microsoft.Maps.MapControl
{
    public class Map : MapLayer
    {
        const double MaxLatitude = 85.05112878;

        public Map()
        {
            Center = new Location(0, 0);
            ZoomLevel = 1;
            SizeChanged += (s, e) => Refresh();
        }

        public Location Center { get; private set; }

        public double ZoomLevel { get; private set; }

        /// <summary>Centres the map on the box and takes the highest zoom level (1 to 21) at which it fits.</summary>
        public void SetView(LocationRect boundingRectangle)
        {
            Center = boundingRectangle.Center;
            double width = Math.Max(ActualWidth, 1), height = Math.Max(ActualHeight, 1);
            Point nw = WorldPoint(new Location(boundingRectangle.North, boundingRectangle.West), 0);
            Point se = WorldPoint(new Location(boundingRectangle.South, boundingRectangle.East), 0);
            double zoomX = se.X - nw.X > 0 ? Math.Log(width / (se.X - nw.X), 2) : 21;
            double zoomY = se.Y - nw.Y > 0 ? Math.Log(height / (se.Y - nw.Y), 2) : 21;
            ZoomLevel = Math.Max(1, Math.Min(21, Math.Floor(Math.Min(zoomX, zoomY))));
            Refresh();
        }

        public Point LocationToViewportPoint(Location location)
        {
            Point p = WorldPoint(location, ZoomLevel), c = WorldPoint(Center, ZoomLevel);
            return new Point(p.X - c.X + ActualWidth / 2, p.Y - c.Y + ActualHeight / 2);
        }

        /// <summary>False for a point above or below the projected world.</summary>
        public bool TryViewportPointToLocation(Point viewportPoint, out Location location)
        {
            double size = 256 * Math.Pow(2, ZoomLevel);
            Point c = WorldPoint(Center, ZoomLevel);
            double x = c.X + viewportPoint.X - ActualWidth / 2, y = c.Y + viewportPoint.Y - ActualHeight / 2;
            location = null;
            if (y < 0 || y > size)
                return false;
            double longitude = x / size * 360 - 180;
            longitude = ((longitude + 180) % 360 + 360) % 360 - 180;
            double latitude = 90 - 360 * Math.Atan(Math.Exp((y / size - 0.5) * 2 * Math.PI)) / Math.PI;
            location = new Location(latitude, longitude);
            return true;
        }

        /// <summary>Pixel of a location in the whole world's picture at the zoom level.</summary>
        static Point WorldPoint(Location location, double zoomLevel)
        {
            double size = 256 * Math.Pow(2, zoomLevel);
            double latitude = Math.Max(-MaxLatitude, Math.Min(MaxLatitude, location.Latitude));
            double sinLatitude = Math.Sin(latitude * Math.PI / 180);
            double x = (location.Longitude + 180) / 360;
            double y = 0.5 - Math.Log((1 + sinLatitude) / (1 - sinLatitude)) / (4 * Math.PI);
            return new Point(x * size, y * size);
        }
    }
}
