/*
 * Writes shapefiles (.shp, .shx, .dbf) through ShapeWriter, or byte by byte with BinaryWriter, and
 * reads them back through ShapeReader, ShapeDataAdapter and FeatureCollection, checking geometry,
 * ring order, attribute types, header ranges and file layout. Each test gets its own temporary
 * folder, made by the constructor and removed with its files by Dispose. WritePolygons builds the
 * three-feature polygon file that several tests read; WritePoint builds one-record point files by
 * hand, so reading of Z and M types is checked apart from the writer. ShapeWriter is driven as
 * Open, then WriteFeature per record, then Close.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Gis.Converters;
using Gis.Data.ShapeClient;
using Gis.Geometries;
using Xunit;

namespace Gis.Tests
{
    public class ShapefileTests : IDisposable
    {
        /// <summary>
        /// The GUID gives each instance, and so each test, a folder of its own.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "gis-" + Guid.NewGuid().ToString("N"));
        private readonly Wkt _wkt = new Wkt();

        public ShapefileTests() { Directory.CreateDirectory(_dir); }

        /// <summary>
        /// Recursive, so the folder goes with every file the test left in it.
        /// </summary>
        public void Dispose() { Directory.Delete(_dir, true); }

        /// <summary>
        /// Five columns, in the order the dbf lists them and GetSchemaTable reports them back; the
        /// layout test sizes the dbf header by this count.
        /// </summary>
        private static readonly DataColumn[] Schema =
        {
            new DataColumn("NAME", typeof(string)), new DataColumn("AREA", typeof(double)),
            new DataColumn("POP", typeof(int)), new DataColumn("CAPITAL", typeof(bool)),
            new DataColumn("FOUNDED", typeof(DateTime))
        };

        /// <summary>Two squares (the second with a hole) and a triangle far away, whose AREA may be null; the first AREA is a float.</summary>
        private string WritePolygons(bool lastAreaNull = false)
        {
            string path = Path.Combine(_dir, "regions.shp");
            ShapeWriter writer = new ShapeWriter(path, ShapeType.Polygon, Schema);
            writer.Open();
            // The first square runs clockwise and the triangle counter-clockwise; in the
            // multipolygon the big shell runs counter-clockwise, its hole clockwise and the small
            // square clockwise, so reading has rings to reorder.
            string[] shapes =
            {
                "POLYGON((0 0,0 10,10 10,10 0,0 0))",
                "MULTIPOLYGON(((20 0,30 0,30 10,20 10,20 0),(22 2,22 8,28 8,28 2,22 2)),((40 0,40 1,41 1,41 0,40 0)))",
                "POLYGON((100 100,110 100,105 108,100 100))"
            };
            // Feature i gets POP 1000 * i - 1 (-1, 999, 1999), CAPITAL true for i = 1 only,
            // FOUNDED 3 February of 1900 + i, and AREA 0, 1.23456 and 2.46912 unless the last is
            // null.
            for (int i = 0; i < shapes.Length; i++)
                writer.WriteFeature(_wkt.Read(shapes[i]), new Dictionary<string, object>
                {
                    { "NAME", "région " + i }, { "AREA", lastAreaNull && i == 2 ? null : i == 0 ? 0f : (object)(i * 1.23456) }, { "POP", 1000 * i - 1 },
                    { "CAPITAL", i == 1 }, { "FOUNDED", new DateTime(1900 + i, 2, 3) }
                });
            writer.Close();
            return path;
        }

        [Fact]
        public void WrittenShapefile_ReadsBackThroughReaderAdapterAndCollection()
        {
            string path = WritePolygons();
            Assert.True(File.Exists(Path.ChangeExtension(path, "shx")));

            using (ShapeReader reader = new ShapeReader(path))
            {
                Assert.Equal(ShapeType.Polygon, reader.GetShapeType());
                Assert.Equal(3, reader.GetRecordCount());
                Assert.Equal(new[] { "NAME", "AREA", "POP", "CAPITAL", "FOUNDED" },
                    reader.GetSchemaTable().Rows.Cast<DataRow>().Select(r => (string)r["ColumnName"]));
                Assert.True(reader.Read());
                Assert.Equal("région 0", reader.GetString(reader.GetOrdinal("NAME")));
                Assert.Equal(-1L, reader.GetInt64(reader.GetOrdinal("POP")));
                Assert.Equal("POLYGON((0 0,0 10,10 10,10 0,0 0))", _wkt.Write(reader.GetGeometry()));
                Envelope extent = reader.GetExtent();
                // The extent is the whole file's, not the record's: 0 0 from the first square, 110
                // 108 from the triangle.
                Assert.Equal(new[] { 0d, 0, 110, 108 }, new[] { extent.MinX, extent.MinY, extent.MaxX, extent.MaxY });
            }

            DataSet set = new DataSet();
            Assert.Equal(3, new ShapeDataAdapter(path).Fill(set));
            // The table takes the file's name without its extension.
            DataRow row = set.Tables["regions"].Rows[1];
            Assert.Equal(1.23456, row["AREA"]);
            // POP, written as an int, comes back as Int64, here and in the collection below.
            Assert.Equal(999L, row["POP"]);
            Assert.Equal(true, row["CAPITAL"]);
            Assert.Equal(new DateTime(1901, 2, 3), row["FOUNDED"]);
            // Record 1 holds two shells, so its GeometryData is a MultiPolygon.
            Assert.IsType<MultiPolygon>(row["GeometryData"]);

            List<Feature> features = new FeatureCollection(path).ToList();
            Assert.Equal(3, features.Count);
            Assert.Equal("région 2", features[2].Attributes["NAME"]);
            Assert.Equal(1999L, features[2].Attributes["POP"]);
            // The triangle, written counter-clockwise, reads back clockwise, with its middle
            // vertices swapped.
            Assert.Equal("POLYGON((100 100,105 108,110 100,100 100))", _wkt.Write(features[2].Geometry));

            // A loop that stops at the first feature leaves the files closed, free to be written.
            Assert.NotNull(new FeatureCollection(path).First());
            // FileShare.None fails while another handle is open on the .shp, so this passes only
            // if stopping after one feature closed it.
            using (File.Open(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
        }

        [Fact]
        public void Reading_GroupsHolesIntoShells_AndOrientsRings()
        {
            // The hole is written clockwise and the shell counter-clockwise: reading puts them in the
            // shapefile order (shell clockwise, hole counter-clockwise), and a lone shell stays its own polygon.
            MultiPolygon mp = (MultiPolygon)new FeatureCollection(WritePolygons()).ElementAt(1).Geometry;
            Assert.Equal(2, mp.Geometries.Count);
            Polygon withHole = mp.Geometries.Single(p => p.InteriorRings.Count == 1);
            // A negative signed area marks a clockwise ring, a positive one counter-clockwise.
            Assert.True(withHole.ExteriorRing.GetSignedArea() < 0);
            Assert.True(withHole.InteriorRings[0].GetSignedArea() > 0);
            // (25, 5) lies in the hole; (21, 5) lies between the shell's edge at x 20 and the
            // hole's at x 22.
            Assert.False(withHole.ContainsPoint(new Coordinate(25, 5)));
            Assert.True(withHole.ContainsPoint(new Coordinate(21, 5)));
        }

        [Fact]
        public void SearchBox_KeepsOnlyFeaturesWhoseBoxMeetsIt()
        {
            string path = WritePolygons();
            List<string> names = new List<string>();
            // The search box meets only the triangle's box, 100..110 by 100..108; the squares lie
            // within x 0..41 and y 0..10, so their records are skipped.
            using (ShapeReader reader = new ShapeReader(path, new Envelope(95, 95, 200, 200)))
                while (reader.Read())
                    names.Add((string)reader["NAME"]);
            Assert.Equal(new[] { "région 2" }, names);
        }

        [Fact]
        public void BlankNumber_ReadsAsNull()
        {
            using (ShapeReader reader = new ShapeReader(WritePolygons(lastAreaNull: true), new Envelope(95, 95, 200, 200)))
            {
                Assert.True(reader.Read());
                // The null AREA reads as DBNull while POP in the same record does not.
                Assert.True(reader.IsDBNull(reader.GetOrdinal("AREA")));
                Assert.False(reader.IsDBNull(reader.GetOrdinal("POP")));
            }
        }

        [Fact]
        public void NumberPastInt32_FillsItsRow()
        {
            // POP is N(11), as DbfWriter writes an Int32; in the last record, CAPITAL and FOUNDED (9 bytes) follow it.
            string path = WritePolygons(), dbf = Path.ChangeExtension(path, "dbf");
            byte[] bytes = File.ReadAllBytes(dbf);
            // The dbf ends with the last record and no further byte, so its last 9 bytes are
            // CAPITAL and FOUNDED and the 11 before them are POP; 12345678901 is past
            // Int32.MaxValue, 2147483647.
            Encoding.ASCII.GetBytes("12345678901").CopyTo(bytes, bytes.Length - 9 - 11);
            File.WriteAllBytes(dbf, bytes);
            DataSet set = new DataSet();
            Assert.Equal(3, new ShapeDataAdapter(path).Fill(set));
            Assert.Equal(12345678901L, set.Tables["regions"].Rows[2]["POP"]);
        }

        /// <summary>A one-record file of the given point type: X 1, Y 2, then the ordinates given. A multipoint
        /// type holds that one point after its box and count, and each ordinate as a block (range, value).</summary>
        private string WritePoint(ShapeType type, params double[] ordinates)
        {
            string path = Path.Combine(_dir, type + ".shp");
            // Multipoint types are 8, 18 and 28 and point types 1, 11 and 21, so a last digit of 8
            // picks the multipoint layout.
            bool multi = (int)type % 10 == 8;
            // Content in 16-bit words: a point is a 4-byte type and 16 bytes of X and Y (10
            // words), plus 4 words an ordinate; a multipoint adds a 32-byte box and a 4-byte count
            // (28 words) and takes 12 words an ordinate for its range and value. PointZ with 3 and
            // 4 gives 18.
            int words = multi ? 28 + 12 * ordinates.Length : 10 + 4 * ordinates.Length;
            foreach (bool index in new[] { false, true })
                using (BinaryWriter w = new BinaryWriter(File.Create(index ? Path.ChangeExtension(path, "shx") : path)))
                {
                    w.Write(IPAddress.HostToNetworkOrder(9994));
                    w.Write(new byte[20]);
                    // File length in words: the 50 of the header, then the index's one 4-word
                    // entry, or the record's 4-word header and its content.
                    w.Write(IPAddress.HostToNetworkOrder(index ? 54 : 54 + words));
                    w.Write(1000);
                    w.Write((int)type);
                    // The box and the Z and M ranges, eight doubles, left at zero.
                    w.Write(new byte[64]);
                    // In the .shx this is the record's offset, 50 words, just past the header; in
                    // the .shp it is the record's number, 1.
                    w.Write(IPAddress.HostToNetworkOrder(index ? 50 : 1));
                    w.Write(IPAddress.HostToNetworkOrder(words));
                    if (index) continue;
                    w.Write((int)type);
                    // A multipoint's box, (1, 2) to (1, 2), and its count of 1.
                    if (multi) { foreach (double d in new[] { 1.0, 2, 1, 2 }) w.Write(d); w.Write(1); }
                    w.Write(1.0);
                    w.Write(2.0);
                    // A multipoint writes each ordinate as its range's minimum and maximum, then
                    // as the value.
                    foreach (double d in ordinates)
                        for (int i = 0; i < (multi ? 3 : 1); i++) w.Write(d);
                }
            return path;
        }

        [Theory]
        [InlineData(ShapeType.PointZ, ShapeType.PointM)]
        [InlineData(ShapeType.MultiPointZ, ShapeType.MultiPointM)]
        public void PointZAndPointM_ReadTheirOrdinates(ShapeType zType, ShapeType mType)
        {
            Func<ShapeType, double[], Point> read = (type, ordinates) =>
            {
                Geometry g = new FeatureCollection(WritePoint(type, ordinates)).Single().Geometry;
                return g as Point ?? ((MultiPoint)g).Geometries.Single();
            };
            // The Z types get Z 3 and M 4, the M types only an M of 9.
            Point z = read(zType, new double[] { 3, 4 }), m = read(mType, new double[] { 9 });
            Assert.Equal(new[] { 1d, 2, 3, 4 }, new[] { z.X, z.Y, z.Z, z.M });
            Assert.True(double.IsNaN(m.Z));
            Assert.Equal(9, m.M);
        }

        [Fact]
        public void PointZWriter_WritesZAndM()
        {
            string path = Path.Combine(_dir, "written.shp");
            ShapeWriter writer = new ShapeWriter(path, ShapeType.PointZ, null);
            writer.Open();
            writer.WriteFeature(new Point(new Coordinate(1, 2, 3, 4)), null);
            writer.Close();
            using (ShapeReader reader = new ShapeReader(path))
            {
                Assert.True(reader.Read());
                Point p = (Point)reader.GetGeometry();
                // The extent's MaxZ is the one point's Z, 3.
                Assert.Equal(new[] { 1d, 2, 3, 4, 3 }, new[] { p.X, p.Y, p.Z, p.M, reader.GetExtent().MaxZ });
            }
        }

        /// <summary>The header's Z and M ranges as written and read back: a Z type's M range holds its records' M, a type
        /// without Z has a Z range of 0, and the M types' range stands in the M slot.</summary>
        [Theory]
        [InlineData(ShapeType.PointZ, 3, 7, -100, 0.75)]
        [InlineData(ShapeType.PointM, 0, 0, -20, 30.5)]
        [InlineData(ShapeType.MultiPointM, 0, 0, 0.5, 4.5)]
        public void Header_HoldsTheZAndMRanges(ShapeType type, double minZ, double maxZ, double minM, double maxM)
        {
            string path = Path.Combine(_dir, type + ".shp");
            MultiPoint points = new MultiPoint();
            points.Geometries.Add(new Point(new Coordinate(1, 2, 3, minM)));
            points.Geometries.Add(new Point(new Coordinate(2, 3, 7, maxM)));
            ShapeWriter writer = new ShapeWriter(path, type, null);
            writer.Open();
            // MultiPointM takes both points in one record; the point types take one record a
            // point.
            if (type == ShapeType.MultiPointM) writer.WriteFeature(points, null);
            else foreach (Point p in points.Geometries) writer.WriteFeature(p, null);
            writer.Close();
            byte[] shp = File.ReadAllBytes(path);
            // Zmin, Zmax, Mmin and Mmax sit at 68 to 92, after 36 bytes of code, unused words,
            // length, version and type, and 32 of the X and Y box.
            Assert.Equal(new[] { minZ, maxZ, minM, maxM }, Enumerable.Range(0, 4).Select(i => BitConverter.ToDouble(shp, 68 + 8 * i)));
            using (ShapeReader reader = new ShapeReader(path))
                Assert.Equal(new[] { minM, maxM }, new[] { reader.GetExtent().MinM, reader.GetExtent().MaxM });
        }

        /// <summary>Records of the Z types follow their points with the Z range and values, and those
        /// of the Z and M types with the M range and values, so they are as long as the format says and
        /// read back whole; a Z file whose points have no M keeps 0 0 as the header's M range.</summary>
        [Theory]
        [InlineData(ShapeType.PolyLineZ, true)]
        [InlineData(ShapeType.PolygonZ, true)]
        [InlineData(ShapeType.MultiPointZ, true)]
        [InlineData(ShapeType.MultiPointM, true)]
        [InlineData(ShapeType.PolygonZ, false)]
        public void ZAndMRecords_HoldTheirValues(ShapeType type, bool withM)
        {
            string path = Path.Combine(_dir, type + ".shp");
            bool hasZ = type != ShapeType.MultiPointM;
            // Z is x + y / 2 and M is 10 - x * y: (10, 10) gives Z 15 and M -90, (0, 0) gives 0
            // and 10, the ends of both ranges.
            Func<double, double, Coordinate> at = (x, y) => new Coordinate(x, y, hasZ ? x + y / 2 : double.NaN, withM ? 10 - x * y : double.NaN);
            // The shell is clockwise and the hole counter-clockwise, already shapefile order, so
            // the coordinates read can be compared in the order written.
            CoordinateCollection ring = new CoordinateCollection { at(0, 0), at(0, 10), at(10, 10), at(10, 0), at(0, 0) };
            CoordinateCollection hole = new CoordinateCollection { at(2, 2), at(8, 2), at(8, 8), at(2, 2) };
            List<Coordinate> written = ring.Concat(hole).ToList();
            Geometry g;
            if (type == ShapeType.PolygonZ) g = new Polygon { ExteriorRing = ring, InteriorRings = { hole } };
            else if (type == ShapeType.PolyLineZ)
                g = new MultiLineString { Geometries = { new LineString { Vertices = ring }, new LineString { Vertices = hole } } };
            else g = new MultiPoint { Geometries = written.Select(c => new Point(c)).ToList() };
            ShapeWriter writer = new ShapeWriter(path, type, null);
            writer.Open();
            writer.WriteFeature(g, null);
            writer.Close();

            // Content: type, box, counts (and two part offsets), 16 bytes a point, then 16 + 8 a point per range.
            byte[] shp = File.ReadAllBytes(path);
            // Z types carry an M block even without M, hence 2 blocks. For PolygonZ, n = 9: 4 + 32
            // + 16 + 144 + 2 * (16 + 72) = 372 bytes; for MultiPointM, 4 + 32 + 4 + 144 + 88 =
            // 272.
            int n = written.Count, length = 4 + 32 + (g is MultiPoint ? 4 : 16) + 16 * n + (hasZ ? 2 : 1) * (16 + 8 * n);
            Assert.Equal(length / 2, (shp[104] << 24) | (shp[105] << 16) | (shp[106] << 8) | shp[107]);
            // The file is the 100-byte header, one 8-byte record header and the content.
            Assert.Equal(100 + 8 + length, shp.Length);
            Assert.Equal(new[] { 0d, hasZ ? 15 : 0, withM ? -90 : 0, withM ? 10 : 0 },
                Enumerable.Range(0, 4).Select(i => BitConverter.ToDouble(shp, 68 + 8 * i)));
            using (ShapeReader reader = new ShapeReader(path))
            {
                Assert.True(reader.Read());
                Geometry read = reader.GetGeometry();
                IEnumerable<Coordinate> coordinates = read is MultiPoint ? ((MultiPoint)read).Geometries.Select(p => p.Coordinate)
                    : read is Polygon ? ((Polygon)read).ExteriorRing.Concat(((Polygon)read).InteriorRings.SelectMany(r => r))
                    : ((MultiLineString)read).Geometries.SelectMany(l => l.Vertices);
                // double.Equals counts NaN equal to NaN, so a Z or M not written must read back as
                // NaN too.
                Assert.Equal(written.Select(c => new[] { c.X, c.Y, c.Z, c.M }), coordinates.Select(c => new[] { c.X, c.Y, c.Z, c.M }));
            }
        }

        [Fact]
        public void ReopenedWriter_StartsItsExtentsAnew()
        {
            string path = Path.Combine(_dir, "reopened.shp");
            ShapeWriter writer = new ShapeWriter(path, ShapeType.Point, null);
            // A point at (100, 100), then, after a second Open, one at (1, 1).
            foreach (double xy in new[] { 100d, 1 })
            {
                writer.Open();
                writer.WriteFeature(new Point(new Coordinate(xy, xy)), null);
                writer.Close();
            }
            // Only 1 1 1 1 remains; the first pass's 100 does not widen the box.
            using (ShapeReader reader = new ShapeReader(path))
                Assert.Equal(new[] { 1d, 1, 1, 1 }, new[] { reader.GetExtent().MinX, reader.GetExtent().MinY, reader.GetExtent().MaxX, reader.GetExtent().MaxY });
        }

        [Fact]
        public void Files_FollowTheShapefileAndDbaseLayouts()
        {
            string path = WritePolygons(lastAreaNull: true);
            byte[] shp = File.ReadAllBytes(path), shx = File.ReadAllBytes(Path.ChangeExtension(path, "shx"));
            byte[] dbf = File.ReadAllBytes(Path.ChangeExtension(path, "dbf"));
            Func<byte[], int, int> bigEndian = (b, at) => (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3];

            // File lengths in 16-bit words; the first record at word 50 holding type, box, counts,
            // one part offset and five points: 4 + 32 + 8 + 4 + 80 = 128 bytes, without its 8-byte header.
            Assert.Equal(shp.Length / 2, bigEndian(shp, 24));
            // The .shx entry gives offset 50 words and length 64 words, 128 bytes.
            Assert.Equal(new[] { 50, 64 }, new[] { bigEndian(shx, 100), bigEndian(shx, 104) });
            Assert.Equal(64, bigEndian(shp, 104));
            // Records are numbered from 1.
            Assert.Equal(new[] { 1, 2 }, new[] { bigEndian(shp, 100), bigEndian(shp, 100 + 8 + 128) });

            // dBASE: header of 32 + 32 per field + the 0x0D terminator, records led by a deletion flag,
            // each as wide as its fields, a null value and a non-ASCII name included.
            int headerLength = BitConverter.ToInt16(dbf, 8), recordLength = BitConverter.ToInt16(dbf, 10);
            // Five fields: 32 + 160 + 1 = 193 bytes.
            Assert.Equal(32 + 32 * Schema.Length + 1, headerLength);
            Assert.Equal(0x0D, dbf[headerLength - 1]);
            Assert.Equal((byte)' ', dbf[headerLength]);
            // The three records end the file; no end-of-file byte follows them.
            Assert.Equal(headerLength + 3 * recordLength, dbf.Length);
        }

        [Fact]
        public void OverlongText_IsCutBetweenWholeCharacters()
        {
            string path = Path.Combine(_dir, "names.shp");
            ShapeWriter writer = new ShapeWriter(path, ShapeType.Point, new[] { new DataColumn("NAME", typeof(string)) });
            writer.Open();
            // Each of the 100 emoji is two UTF-16 chars and four UTF-8 bytes, 400 bytes in all; a
            // cut at byte 255 would split the 64th.
            writer.WriteFeature(new Point(new Coordinate(1, 2)), new Dictionary<string, object> { { "NAME", string.Concat(Enumerable.Repeat("\U0001F600", 100)) } });
            writer.Close();
            // 63 characters of four UTF-8 bytes fill 252 of the field's 255 bytes.
            Assert.Equal(string.Concat(Enumerable.Repeat("\U0001F600", 63)), (string)new FeatureCollection(path).Single().Attributes["NAME"]);
        }
    }
}
