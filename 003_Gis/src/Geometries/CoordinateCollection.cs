using System.Collections.Generic;

namespace Gis.Geometries
{
    /// <summary>
    /// A list of coordinates: the vertices of a line or one ring of a polygon.
    /// </summary>
    public class CoordinateCollection : List<Coordinate>
    {
        public CoordinateCollection() { }

        public CoordinateCollection(int capacity) : base(capacity) { }

        public Envelope GetEnvelope()
        {
            Envelope e = null;
            foreach (Coordinate c in this)
            {
                Envelope point = new Envelope(c.X, c.Y, c.X, c.Y, c.Z, c.Z, c.M, c.M);
                e = e == null ? point : e.Join(point);
            }
            return e;
        }

        /// <summary>
        /// Signed area of the collection read as a ring (shoelace formula): positive when the
        /// vertices run counter-clockwise, negative when clockwise.
        /// </summary>
        public double GetSignedArea()
        {
            double sum = 0;
            for (int i = 0; i < Count; i++)
            {
                Coordinate a = this[i], b = this[(i + 1) % Count];
                sum += a.X * b.Y - b.X * a.Y;
            }
            return sum / 2;
        }

        /// <summary>
        /// Tests whether the point lies inside the collection read as a ring (even-odd ray casting).
        /// </summary>
        public bool ContainsPoint(Coordinate p)
        {
            bool inside = false;
            for (int i = 0, j = Count - 1; i < Count; j = i++)
            {
                Coordinate a = this[i], b = this[j];
                if ((a.Y > p.Y) != (b.Y > p.Y) &&
                    p.X < (b.X - a.X) * (p.Y - a.Y) / (b.Y - a.Y) + a.X)
                    inside = !inside;
            }
            return inside;
        }
    }
}
