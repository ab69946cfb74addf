// Stand-in for Microsoft.SqlServer.Types.SqlGeography (shapes on the earth, X = longitude,
// Y = latitude in degrees), the members the product calls; NetTopologySuite holds the shapes.
using System;
using System.Data.SqlTypes;
using System.IO;
using Microsoft.SqlServer.Server;
using NetTopologySuite.Geometries;
using NtsGeometry = NetTopologySuite.Geometries.Geometry;

namespace Microsoft.SqlServer.Types
{
    [Serializable]
    [SqlUserDefinedType(Format.UserDefined, IsByteOrdered = false, MaxByteSize = -1, IsFixedLength = false)]
    public sealed class SqlGeography : INullable, IBinarySerialize
    {
        private NtsGeometry _g;

        public SqlGeography() { }

        internal SqlGeography(NtsGeometry g)
        {
            _g = g;
        }

        public static SqlGeography Null
        {
            get { return new SqlGeography(); }
        }

        public bool IsNull
        {
            get { return _g == null; }
        }

        private static SqlGeography Wrap(NtsGeometry g)
        {
            return g == null ? Null : new SqlGeography(g);
        }

        /// <summary>Latitudes outside -90..90 throw FormatException.</summary>
        public static SqlGeography STGeomFromWKB(SqlBytes wkbGeography, int srid)
        {
            NtsGeometry g = Shapes.FromWkb(wkbGeography, srid);
            foreach (Coordinate c in g.Coordinates)
                if (c.Y < -90 || c.Y > 90)
                    throw new FormatException("Latitude values must be between -90 and 90 degrees.");
            return new SqlGeography(g);
        }

        public SqlBytes STAsBinary()
        {
            return IsNull ? SqlBytes.Null : Shapes.ToWkb(_g);
        }

        public SqlInt32 STSrid
        {
            get { return IsNull ? SqlInt32.Null : new SqlInt32(_g.SRID); }
        }

        public SqlDouble Lat
        {
            get { return _g is Point && !_g.IsEmpty ? new SqlDouble(((Point)_g).Y) : SqlDouble.Null; }
        }

        public SqlDouble Long
        {
            get { return _g is Point && !_g.IsEmpty ? new SqlDouble(((Point)_g).X) : SqlDouble.Null; }
        }

        public SqlInt32 STNumGeometries()
        {
            return IsNull ? SqlInt32.Null : new SqlInt32(Shapes.NumGeometries(_g));
        }

        public SqlGeography STGeometryN(int n)
        {
            return IsNull ? Null : Wrap(Shapes.GeometryN(_g, n));
        }

        /// <summary>Rings of a polygon, the exterior ring included; Null for other shapes.</summary>
        public SqlInt32 NumRings()
        {
            return _g is Polygon ? new SqlInt32(((Polygon)_g).NumInteriorRings + 1) : SqlInt32.Null;
        }

        /// <summary>Ring 1 is the exterior ring.</summary>
        public SqlGeography RingN(int n)
        {
            return IsNull || n < 1 ? Null : Wrap(Shapes.Ring(_g, n - 1));
        }

        /// <summary>
        /// The direction of the mean of the vertices taken as unit vectors from the earth's centre,
        /// as a point (the closing vertex of a ring is counted once).
        /// </summary>
        public SqlGeography EnvelopeCenter()
        {
            if (IsNull || _g.IsEmpty)
                return Null;
            Coordinate[] cs = _g.Coordinates;
            int n = cs.Length;
            if (n > 1 && cs[0].Equals2D(cs[n - 1]))
                n--;
            double x = 0, y = 0, z = 0;
            for (int i = 0; i < n; i++)
            {
                double lon = cs[i].X * Math.PI / 180, lat = cs[i].Y * Math.PI / 180;
                x += Math.Cos(lat) * Math.Cos(lon);
                y += Math.Cos(lat) * Math.Sin(lon);
                z += Math.Sin(lat);
            }
            Point p = _g.Factory.CreatePoint(new Coordinate(
                Math.Atan2(y, x) * 180 / Math.PI,
                Math.Atan2(z, Math.Sqrt(x * x + y * y)) * 180 / Math.PI));
            p.SRID = _g.SRID;
            return new SqlGeography(p);
        }

        public SqlBoolean STIsClosed()
        {
            return IsNull ? SqlBoolean.Null : new SqlBoolean(Shapes.IsClosed(_g));
        }

        public SqlInt32 STNumPoints()
        {
            return IsNull ? SqlInt32.Null : new SqlInt32(_g.NumPoints);
        }

        public SqlGeography STPointN(int n)
        {
            return IsNull ? Null : Wrap(Shapes.PointN(_g, n));
        }

        /// <summary>Reads the value in SQL Server's binary form (as SqlClient does for a column).</summary>
        public void Read(BinaryReader r)
        {
            _g = SqlServerFormat.Read(r, true);
        }

        /// <summary>Writes the value in SQL Server's binary form (as SqlClient does for a parameter).</summary>
        public void Write(BinaryWriter w)
        {
            SqlServerFormat.Write(w, _g, true);
        }
    }
}
