// Stand-in for Microsoft.SqlServer.Types: the shape queries shared by SqlGeometry and
// SqlGeography, done by NetTopologySuite.
using System.Data.SqlTypes;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;
using NtsGeometry = NetTopologySuite.Geometries.Geometry;

namespace Microsoft.SqlServer.Types
{
    internal static class Shapes
    {
        public static NtsGeometry FromWkb(SqlBytes wkb, int srid)
        {
            NtsGeometry g = new WKBReader().Read(wkb.Value);
            g.SRID = srid;
            return g;
        }

        public static SqlBytes ToWkb(NtsGeometry g)
        {
            return new SqlBytes(new WKBWriter().Write(g));
        }

        public static int NumGeometries(NtsGeometry g)
        {
            return g.IsEmpty ? 0 : g is GeometryCollection ? g.NumGeometries : 1;
        }

        /// <summary>1-based; null past the end.</summary>
        public static NtsGeometry GeometryN(NtsGeometry g, int n)
        {
            if (n < 1 || n > NumGeometries(g))
                return null;
            return g is GeometryCollection ? g.GetGeometryN(n - 1) : g;
        }

        /// <summary>Start and end points equal; for collections every member closed.</summary>
        public static bool IsClosed(NtsGeometry g)
        {
            if (g.IsEmpty || g is Point || g is MultiPoint)
                return false;
            if (g is LineString)
                return ((LineString)g).IsClosed;
            if (g is Polygon)
                return true;
            for (int i = 0; i < g.NumGeometries; i++)
                if (!IsClosed(g.GetGeometryN(i)))
                    return false;
            return true;
        }

        /// <summary>1-based point in coordinate order; null past the end.</summary>
        public static NtsGeometry PointN(NtsGeometry g, int n)
        {
            Coordinate[] cs = g.Coordinates;
            if (n < 1 || n > cs.Length)
                return null;
            Point p = g.Factory.CreatePoint(cs[n - 1]);
            p.SRID = g.SRID;
            return p;
        }

        /// <summary>Ring 0 is the exterior ring, ring i the i-th hole; null when not a polygon.</summary>
        public static NtsGeometry Ring(NtsGeometry g, int n)
        {
            Polygon p = g as Polygon;
            if (p == null || n < 0 || n > p.NumInteriorRings)
                return null;
            LineString ring = n == 0 ? p.ExteriorRing : p.GetInteriorRingN(n - 1);
            ring.SRID = g.SRID;
            return ring;
        }
    }
}
