/*
 * A generic shape holds member geometries of one element type, and non-generic subclasses fix that
 * type to any geometry, to points or to polygons. Its bounding box is built by joining the
 * envelopes of the members.
 */
using System.Collections.Generic;

namespace Gis.Geometries
{
    /// <summary>
    /// A shape made of member shapes of one kind.
    /// </summary>
    public class GeometryCollection<T> : Geometry where T : Geometry
    {
        public GeometryCollection() : this(0) { }

        public GeometryCollection(int capacity)
        {
            Geometries = new List<T>(capacity);
        }

        public List<T> Geometries { get; set; }

        public override Envelope GetEnvelope()
        {
            // Starting at null takes the first member's envelope as it is and joins each later
            // one, so an empty collection returns null.
            Envelope e = null;
            foreach (T g in Geometries)
                e = e == null ? g.GetEnvelope() : e.Join(g.GetEnvelope());
            return e;
        }
    }

    /// <summary>
    /// A shape made of member shapes of any kind.
    /// </summary>
    public class GeometryCollection : GeometryCollection<Geometry>
    {
        public GeometryCollection() { }

        public GeometryCollection(int capacity) : base(capacity) { }
    }

    public class MultiPoint : GeometryCollection<Point>
    {
        public MultiPoint() { }

        public MultiPoint(int capacity) : base(capacity) { }
    }

    public class MultiPolygon : GeometryCollection<Polygon>
    {
        public MultiPolygon() { }

        public MultiPolygon(int capacity) : base(capacity) { }
    }
}
