// Stand-in for Microsoft.SqlServer.Types.SqlGeometry (planar shapes), the members the product
// calls; NetTopologySuite does the geometry work.
using System;
using System.Data.SqlTypes;
using System.IO;
using Microsoft.SqlServer.Server;
using NetTopologySuite.Geometries;
using NetTopologySuite.Geometries.Utilities;
using NtsGeometry = NetTopologySuite.Geometries.Geometry;

namespace Microsoft.SqlServer.Types
{
    [Serializable]
    [SqlUserDefinedType(Format.UserDefined, IsByteOrdered = false, MaxByteSize = -1, IsFixedLength = false)]
    public sealed class SqlGeometry : INullable, IBinarySerialize
    {
        private NtsGeometry _g;

        public SqlGeometry() { }

        internal SqlGeometry(NtsGeometry g)
        {
            _g = g;
        }

        public static SqlGeometry Null
        {
            get { return new SqlGeometry(); }
        }

        public bool IsNull
        {
            get { return _g == null; }
        }

        private static SqlGeometry Wrap(NtsGeometry g)
        {
            return g == null ? Null : new SqlGeometry(g);
        }

        public static SqlGeometry STGeomFromWKB(SqlBytes wkbGeometry, int srid)
        {
            return new SqlGeometry(Shapes.FromWkb(wkbGeometry, srid));
        }

        public SqlBytes STAsBinary()
        {
            return IsNull ? SqlBytes.Null : Shapes.ToWkb(_g);
        }

        public SqlInt32 STSrid
        {
            get { return IsNull ? SqlInt32.Null : new SqlInt32(_g.SRID); }
        }

        public SqlBoolean STIsValid()
        {
            return IsNull ? SqlBoolean.Null : new SqlBoolean(_g.IsValid);
        }

        public SqlGeometry MakeValid()
        {
            if (IsNull || _g.IsValid)
                return this;
            NtsGeometry fixedGeometry = GeometryFixer.Fix(_g);
            fixedGeometry.SRID = _g.SRID;
            return new SqlGeometry(fixedGeometry);
        }

        public SqlDouble STX
        {
            get { return _g is Point && !_g.IsEmpty ? new SqlDouble(((Point)_g).X) : SqlDouble.Null; }
        }

        public SqlDouble STY
        {
            get { return _g is Point && !_g.IsEmpty ? new SqlDouble(((Point)_g).Y) : SqlDouble.Null; }
        }

        public SqlInt32 STNumGeometries()
        {
            return IsNull ? SqlInt32.Null : new SqlInt32(Shapes.NumGeometries(_g));
        }

        public SqlGeometry STGeometryN(int n)
        {
            return IsNull ? Null : Wrap(Shapes.GeometryN(_g, n));
        }

        public SqlGeometry STExteriorRing()
        {
            return IsNull ? Null : Wrap(Shapes.Ring(_g, 0));
        }

        public SqlInt32 STNumInteriorRing()
        {
            return _g is Polygon ? new SqlInt32(((Polygon)_g).NumInteriorRings) : SqlInt32.Null;
        }

        public SqlGeometry STInteriorRingN(int n)
        {
            return IsNull || n < 1 ? Null : Wrap(Shapes.Ring(_g, n));
        }

        /// <summary>Only polygons and multipolygons have a centroid here; other shapes give Null.</summary>
        public SqlGeometry STCentroid()
        {
            if (!(_g is Polygon || _g is MultiPolygon) || _g.IsEmpty)
                return Null;
            NtsGeometry c = _g.Centroid;
            c.SRID = _g.SRID;
            return new SqlGeometry(c);
        }

        public SqlBoolean STIsClosed()
        {
            return IsNull ? SqlBoolean.Null : new SqlBoolean(Shapes.IsClosed(_g));
        }

        public SqlInt32 STNumPoints()
        {
            return IsNull ? SqlInt32.Null : new SqlInt32(_g.NumPoints);
        }

        public SqlGeometry STPointN(int n)
        {
            return IsNull ? Null : Wrap(Shapes.PointN(_g, n));
        }

        /// <summary>Reads the value in SQL Server's binary form (as SqlClient does for a column).</summary>
        public void Read(BinaryReader r)
        {
            _g = SqlServerFormat.Read(r, false);
        }

        /// <summary>Writes the value in SQL Server's binary form (as SqlClient does for a parameter).</summary>
        public void Write(BinaryWriter w)
        {
            SqlServerFormat.Write(w, _g, false);
        }
    }
}
