namespace Gis.Geometries
{
    /// <summary>
    /// One position. Z and M are NaN when the source has none.
    /// </summary>
    public class Coordinate
    {
        public Coordinate() : this(0, 0) { }

        public Coordinate(double x, double y) : this(x, y, double.NaN, double.NaN) { }

        public Coordinate(double x, double y, double z, double m)
        {
            X = x;
            Y = y;
            Z = z;
            M = m;
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public double M { get; set; }

        public void SetZ(double z) { Z = z; }

        public void SetMeasure(double m) { M = m; }
    }
}
