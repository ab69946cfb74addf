// Stand-in for SQL Server: geometry and geography parameter values. SqlClient sends a SqlGeometry or
// SqlGeography parameter as a UDT value in SQL Server's binary spatial form; PostGIS takes EWKB (WKB
// with the SRID), which it casts from bytea to geometry or geography. The binary form is read by
// ../Microsoft.SqlServer.Types/SqlServerFormat.cs (compiled in), NetTopologySuite writes the EWKB.
using System.IO;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;

namespace SqlServerStandIn
{
	static class Spatial
	{
		/// <summary>EWKB for a value of SQL Server's geometry or geography type (udtName as sent).</summary>
		public static byte[] ToEwkb(byte[] value, string udtName)
		{
			Geometry g;
			using (var r = new BinaryReader(new MemoryStream(value)))
				g = Microsoft.SqlServer.Types.SqlServerFormat.Read(r, udtName.EndsWith("geography"));
			bool z = false, m = false;
			foreach (var c in g.Coordinates) { z |= !double.IsNaN(c.Z); m |= !double.IsNaN(c.M); }
			return new WKBWriter(ByteOrder.LittleEndian, true, z, m).Write(g);
		}
	}
}
