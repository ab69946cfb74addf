using System.Data.SqlTypes;
using Microsoft.SqlServer.Types;
using Gis.Geometries;

namespace Gis.Converters
{
    /// <summary>
    /// Converts between Gis geometries and the SQL Server spatial types through Well-known Binary
    /// (X and Y only, as SQL Server's STAsBinary gives them). For geography, X is the longitude
    /// and Y the latitude.
    /// </summary>
    public static class SqlServer
    {
        public static SqlGeometry ToSqlGeometry(this Geometry geometry, int srid)
        {
            return SqlGeometry.STGeomFromWKB(new SqlBytes(new Wkb().Write(geometry)), srid);
        }

        /// <summary>
        /// Polygon rings are put counter-clockwise for the exterior and clockwise for holes, the
        /// order geography reads as "the inside is on the left". The geometry passed in is not
        /// changed.
        /// </summary>
        public static SqlGeography ToSqlGeography(this Geometry geometry, int srid)
        {
            Wkb wkb = new Wkb();
            byte[] bytes = wkb.Write(geometry);
            if (geometry is Polygon || geometry is MultiPolygon || geometry is GeometryCollection)
            {
                Geometry copy = wkb.Read(bytes);
                ReverseRings(copy);
                bytes = wkb.Write(copy);
            }
            return SqlGeography.STGeomFromWKB(new SqlBytes(bytes), srid);
        }

        private static void ReverseRings(Geometry g)
        {
            if (g is Polygon)
            {
                Polygon p = (Polygon)g;
                p.EnsureRingOrientation();
                p.ExteriorRing.Reverse();
                foreach (CoordinateCollection hole in p.InteriorRings)
                    hole.Reverse();
            }
            else if (g is MultiPolygon)
                foreach (Polygon p in ((MultiPolygon)g).Geometries)
                    ReverseRings(p);
            else if (g is GeometryCollection)
                foreach (Geometry member in ((GeometryCollection)g).Geometries)
                    ReverseRings(member);
        }

        public static Geometry ToGeometry(SqlGeometry geometry)
        {
            if (geometry == null || geometry.IsNull)
                return null;
            Geometry g = new Wkb().Read(geometry.STAsBinary().Value);
            g.SRID = geometry.STSrid.Value;
            return g;
        }

        public static Geometry ToGeometry(SqlGeography geography)
        {
            if (geography == null || geography.IsNull)
                return null;
            Geometry g = new Wkb().Read(geography.STAsBinary().Value);
            g.SRID = geography.STSrid.Value;
            return g;
        }
    }
}
