// Stand-in for the Bing Maps Silverlight control's Location, LocationCollection, LocationRect and
// PositionOrigin (Microsoft.Maps.MapControl): a point in degrees, a list of them, a box, and the
// point of an element that sits on its location.
using System;
using System.Collections.ObjectModel;

namespace Microsoft.Maps.MapControl
{
    public class Location
    {
        public Location() { }

        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public class LocationCollection : ObservableCollection<Location>
    {
    }

    /// <summary>A box of locations; the two corners may be given in any order.</summary>
    public class LocationRect
    {
        public LocationRect(Location corner1, Location corner2)
        {
            North = Math.Max(corner1.Latitude, corner2.Latitude);
            South = Math.Min(corner1.Latitude, corner2.Latitude);
            East = Math.Max(corner1.Longitude, corner2.Longitude);
            West = Math.Min(corner1.Longitude, corner2.Longitude);
        }

        public double North { get; private set; }
        public double South { get; private set; }
        public double East { get; private set; }
        public double West { get; private set; }

        public Location Center
        {
            get { return new Location((North + South) / 2, (East + West) / 2); }
        }
    }

    /// <summary>The point of an element, as fractions of its size, that is put on its location.</summary>
    public struct PositionOrigin
    {
        public PositionOrigin(double x, double y)
            : this()
        {
            X = x;
            Y = y;
        }

        public double X { get; private set; }
        public double Y { get; private set; }

        public static PositionOrigin TopLeft
        {
            get { return new PositionOrigin(0, 0); }
        }

        public static PositionOrigin Center
        {
            get { return new PositionOrigin(0.5, 0.5); }
        }
    }
}
