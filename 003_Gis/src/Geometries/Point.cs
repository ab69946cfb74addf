/*
 * Geometry of a single Coordinate whose X, Y, Z and M read and write through to that coordinate.
 * The envelope has no extent, since it is built only from the point's own values.
 */
namespace Gis.Geometries
{
    public class Point : Geometry
    {
        public Point() : this(new Coordinate()) { }

        public Point(Coordinate coordinate)
        {
            Coordinate = coordinate;
        }

        public Coordinate Coordinate { get; set; }

        /// <summary>
        /// Setting a value changes the Coordinate object itself, so anyone else holding that
        /// coordinate sees the change.
        /// </summary>
        public double X { get { return Coordinate.X; } set { Coordinate.X = value; } }
        public double Y { get { return Coordinate.Y; } set { Coordinate.Y = value; } }
        public double Z { get { return Coordinate.Z; } set { Coordinate.Z = value; } }
        public double M { get { return Coordinate.M; } set { Coordinate.M = value; } }

        public override Envelope GetEnvelope()
        {
            return new Envelope(X, Y, X, Y, Z, Z, M, M);
        }
    }
}
