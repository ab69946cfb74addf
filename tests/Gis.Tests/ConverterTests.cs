/*
 * Round-trips geometries through the Gis converters: WKT text is read into Geometry objects and
 * written back, and WKB bytes are written in either byte order and read again, with Wkt output as
 * the form results are compared in. Some tests build or inspect raw WKB bytes to pin down type
 * codes, byte order, empty polygons and truncated input. The last test passes a polygon through
 * SQL Server geometry and geography and compares ring orientation.
 */
using System;
using System.Linq;
using Gis.Converters;
using Gis.Geometries;
using Xunit;

namespace Gis.Tests
{
    public class ConverterTests
    {
        [Theory]
        [InlineData("POINT(1.5 -2)")]
        [InlineData("LINESTRING(0 0,1 1,2 0)")]
        [InlineData("POLYGON((0 0,10 0,10 10,0 10,0 0),(2 2,2 4,4 4,2 2))")]
        [InlineData("MULTIPOINT(1 2,3 4)")]
        [InlineData("MULTILINESTRING((0 0,1 1),(2 2,3 3,4 2))")]
        [InlineData("MULTIPOLYGON(((0 0,1 0,1 1,0 0)),((5 5,6 5,6 6,5 5),(5.2 5.1,5.8 5.1,5.8 5.7,5.2 5.1)))")]
        [InlineData("GEOMETRYCOLLECTION(POINT(1 2),LINESTRING(0 0,1 1),MULTIPOLYGON(((0 0,1 0,1 1,0 0))))")]
        public void Wkt_WhatWriteWrites_ReadReadsBack(string wkt)
        {
            Wkt converter = new Wkt();
            Geometry g = converter.Read(wkt);
            // Write puts no space before parentheses or after commas, so each input is already in
            // that form; other spacing would still read but would fail this equality.
            Assert.Equal(wkt, converter.Write(g));
        }

        [Fact]
        public void Wkt_ZAndM_AreReadAndWrittenOnRequest()
        {
            Wkt converter = new Wkt();
            // Read accepts a space after the type name and takes four ordinates as X, Y, Z and M.
            Point p = (Point)converter.Read("POINT (1 2 3 4)");
            Assert.Equal(3, p.Z);
            Assert.Equal(4, p.M);
            // Without flags Write emits X and Y only; the two flags add Z and M.
            Assert.Equal("POINT(1 2)", converter.Write(p));
            Assert.Equal("POINT(1 2 3 4)", converter.Write(p, true, true));
            Assert.True(double.IsNaN(((Point)converter.Read("POINT(1 2)")).Z));
        }

        [Fact]
        public void Wkt_Envelope_IsWrittenAsAPolygonItReadsBack()
        {
            Wkt converter = new Wkt();
            // Envelope(1, 2, 3, 4) has corners (1 2) and (3 4); it is written as a closed ring
            // that starts and ends at (1 2).
            string wkt = converter.Write(new Envelope(1, 2, 3, 4));
            Assert.Equal("POLYGON((1 2,3 2,3 4,1 4,1 2))", converter.Write(converter.Read(wkt)));
        }

        [Theory]
        [InlineData("MULTIPOINT(1 2 3,4 5 6)", 1001u)]
        [InlineData("MULTILINESTRING((0 0 1,1 1 2),(2 2 3,3 3 4))", 1002u)]
        [InlineData("MULTIPOLYGON(((0 0 1,1 0 1,1 1 1,0 0 1)))", 1003u)]
        public void Wkb_MultiGeometryMembers_TakeTheZTypeCode(string wkt, uint memberType)
        {
            // The multi header (byte order, type, count) takes 9 bytes; the first member's type follows its byte order.
            byte[] bytes = new Wkb().Write(new Wkt().Read(wkt), true, false);
            // With Z and no M each type code gains 1000: a multipoint is 4 + 1000 = 1004, which is
            // its member's 1001 plus 3.
            Assert.Equal(memberType + 3, BitConverter.ToUInt32(bytes, 1));
            Assert.Equal(memberType, BitConverter.ToUInt32(bytes, 10));
        }

        [Theory]
        [InlineData(Wkb.WkbByteOrder.wkbNDR)]
        [InlineData(Wkb.WkbByteOrder.wkbXDR)]
        public void Wkb_RoundTrip_BothByteOrders_WithZAndM(Wkb.WkbByteOrder order)
        {
            Wkt wkt = new Wkt();
            Geometry g = wkt.Read("GEOMETRYCOLLECTION(MULTIPOLYGON(((0 0 1 7,4 0 2 8,4 4 3 9,0 0 1 7))),LINESTRING(1 2 3 4,5 6 7 8),MULTIPOINT(1 1 1 1,2 2 2 2))");
            byte[] bytes = new Wkb(order).Write(g, true, true);

            // Header: the byte-order byte, then type 7 + 1000 (Z) + 2000 (M) = 3007 in that order.
            Assert.Equal((byte)order, bytes[0]);
            // 3007 is 0x0BBF: XDR stores it high byte first, NDR low byte first.
            byte[] type = order == Wkb.WkbByteOrder.wkbXDR ? new byte[] { 0, 0, 0x0B, 0xBF } : new byte[] { 0xBF, 0x0B, 0, 0 };
            Assert.Equal(type, new[] { bytes[1], bytes[2], bytes[3], bytes[4] });

            // Reading follows the stored byte order, whatever the reader was made with.
            Geometry back = new Wkb(Wkb.WkbByteOrder.wkbNDR).Read(bytes);
            Assert.Equal(wkt.Write(g, true, true), wkt.Write(back, true, true));
            Assert.Equal(wkt.Write(g), wkt.Write(new Wkb(order).Read(new Wkb(order).Write(g))));
        }

        [Fact]
        public void Wkb_EmptyPolygons_ReadBack()
        {
            // As written: one ring of no points.
            Assert.Empty(((Polygon)new Wkb().Read(new Wkb().Write(new Polygon()))).ExteriorRing);

            // A polygon of no rings, then a point, in a collection.
            byte[] bytes = new byte[] { 1, 7, 0, 0, 0, 2, 0, 0, 0, 1, 3, 0, 0, 0, 0, 0, 0, 0, 1, 1, 0, 0, 0 }
                .Concat(BitConverter.GetBytes(5.0)).Concat(BitConverter.GetBytes(6.0)).ToArray();
            // An NDR collection (type 7) of 2 members: a polygon (type 3) of 0 rings, then a point
            // (type 1) whose doubles BitConverter stores in NDR order on a little-endian machine.
            GeometryCollection c = (GeometryCollection)new Wkb().Read(bytes);
            Assert.Empty(((Polygon)c.Geometries[0]).ExteriorRing);
            Assert.Equal("POINT(5 6)", new Wkt().Write(c.Geometries[1]));
        }

        [Fact]
        public void Wkb_RejectsBadByteOrderAndCountsPastTheData()
        {
            // Byte order 2 is neither XDR (0) nor NDR (1), and 1000 vertices would need 16000
            // bytes, far past the 9 given.
            Assert.Throws<ArgumentException>(() => new Wkb().Read(new byte[] { 2, 1, 0, 0, 0 }));
            // A line string claiming 1000 vertices in 9 bytes.
            Assert.Throws<ArgumentException>(() => new Wkb().Read(new byte[] { 1, 2, 0, 0, 0, 0xE8, 3, 0, 0 }));
        }
        [Fact]
        public void SqlServer_GeographyTakesRingsCounterClockwise_GeometryKeepsThem()
        {
            // Shapefile order (shell clockwise); geography reads the inside as lying on the left.
            Polygon shape = (Polygon)new Wkt().Read("POLYGON((0 0,0 10,10 10,10 0,0 0))");
            Polygon geometry = (Polygon)SqlServer.ToGeometry(shape.ToSqlGeometry(4326));
            Polygon geography = (Polygon)SqlServer.ToGeometry(shape.ToSqlGeography(4326));
            Assert.Equal(4326, geography.SRID);
            // Geometry keeps the clockwise shell, negative by GetSignedArea; geography reverses it
            // to counter-clockwise.
            Assert.True(geometry.ExteriorRing.GetSignedArea() < 0);
            Assert.True(geography.ExteriorRing.GetSignedArea() > 0);
            // The source polygon's ring order is left as it was.
            Assert.True(shape.ExteriorRing.GetSignedArea() < 0);
        }
    }
}
