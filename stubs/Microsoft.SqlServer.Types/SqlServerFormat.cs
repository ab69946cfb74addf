// Stand-in for Microsoft.SqlServer.Types: the binary form in which SQL Server stores and sends
// geometry and geography values (the IBinarySerialize form that SqlClient sends and reads).
// Layout: SRID (int32), version (1), properties (Z 0x01, M 0x02, valid 0x04, single point 0x08,
// single line segment 0x10), then the point, the two points, or the tables: points, Z values,
// M values, figures (attribute byte, point offset), shapes (parent, figure offset, type byte).
// Geography points are stored latitude first.
using System;
using System.Collections.Generic;
using System.IO;
using NetTopologySuite.Geometries;
using NtsGeometry = NetTopologySuite.Geometries.Geometry;

namespace Microsoft.SqlServer.Types
{
    internal static class SqlServerFormat
    {
        private const byte HasZ = 0x01, HasM = 0x02, Valid = 0x04, SinglePoint = 0x08, SingleLine = 0x10;
        private const byte InteriorRing = 0, Stroke = 1, ExteriorRing = 2;

        private static readonly GeometryFactory Factory = new GeometryFactory();

        public static void Write(BinaryWriter w, NtsGeometry g, bool geography)
        {
            List<Coordinate> points = new List<Coordinate>();
            List<KeyValuePair<byte, int>> figures = new List<KeyValuePair<byte, int>>();
            List<int[]> shapes = new List<int[]>();
            AddShape(g, -1, points, figures, shapes);

            byte props = g.IsValid ? Valid : (byte)0;
            bool z = false, m = false;
            foreach (Coordinate c in points)
            {
                z |= !double.IsNaN(c.Z);
                m |= !double.IsNaN(c.M);
            }
            if (z) props |= HasZ;
            if (m) props |= HasM;
            if (g is Point && !g.IsEmpty) props |= SinglePoint;
            else if (g is LineString && points.Count == 2) props |= SingleLine;

            w.Write(g.SRID);
            w.Write((byte)1);
            w.Write(props);
            if ((props & (SinglePoint | SingleLine)) == 0)
                w.Write(points.Count);
            foreach (Coordinate c in points)
            {
                w.Write(geography ? c.Y : c.X);
                w.Write(geography ? c.X : c.Y);
            }
            if (z) foreach (Coordinate c in points) w.Write(c.Z);
            if (m) foreach (Coordinate c in points) w.Write(c.M);
            if ((props & (SinglePoint | SingleLine)) != 0)
                return;

            w.Write(figures.Count);
            foreach (KeyValuePair<byte, int> f in figures)
            {
                w.Write(f.Key);
                w.Write(f.Value);
            }
            w.Write(shapes.Count);
            foreach (int[] s in shapes)
            {
                w.Write(s[0]);
                w.Write(s[1]);
                w.Write((byte)s[2]);
            }
        }

        private static int TypeCode(NtsGeometry g)
        {
            if (g is Point) return 1;
            if (g is LineString) return 2;
            if (g is Polygon) return 3;
            if (g is MultiPoint) return 4;
            if (g is MultiLineString) return 5;
            if (g is MultiPolygon) return 6;
            return 7;
        }

        private static void AddShape(NtsGeometry g, int parent, List<Coordinate> points,
            List<KeyValuePair<byte, int>> figures, List<int[]> shapes)
        {
            int index = shapes.Count;
            shapes.Add(new[] { parent, g.IsEmpty ? -1 : figures.Count, TypeCode(g) });
            if (g is GeometryCollection)
            {
                for (int i = 0; i < g.NumGeometries; i++)
                    AddShape(g.GetGeometryN(i), index, points, figures, shapes);
                return;
            }
            if (g.IsEmpty)
                return;
            if (g is Polygon)
            {
                Polygon p = (Polygon)g;
                AddFigure(ExteriorRing, p.ExteriorRing.Coordinates, points, figures);
                foreach (LineString hole in p.InteriorRings)
                    AddFigure(InteriorRing, hole.Coordinates, points, figures);
            }
            else
                AddFigure(Stroke, g.Coordinates, points, figures);
        }

        private static void AddFigure(byte attribute, Coordinate[] cs, List<Coordinate> points,
            List<KeyValuePair<byte, int>> figures)
        {
            figures.Add(new KeyValuePair<byte, int>(attribute, points.Count));
            points.AddRange(cs);
        }

        public static NtsGeometry Read(BinaryReader r, bool geography)
        {
            int srid = r.ReadInt32();
            byte version = r.ReadByte();
            // SQL Server writes version 2 for values with arcs or the full globe, and adds a
            // segment table after the shapes and a 0x20 flag. This stub lets version 2 through but
            // reads neither of those, and it skips each figure's attribute byte.
            if (version != 1 && version != 2)
                throw new FormatException("Unknown spatial serialization version " + version);
            byte props = r.ReadByte();

            int count = (props & SinglePoint) != 0 ? 1 : (props & SingleLine) != 0 ? 2 : r.ReadInt32();
            Coordinate[] points = new Coordinate[count];
            for (int i = 0; i < count; i++)
            {
                double a = r.ReadDouble(), b = r.ReadDouble();
                points[i] = geography ? new CoordinateZM(b, a, double.NaN, double.NaN) : new CoordinateZM(a, b, double.NaN, double.NaN);
            }
            if ((props & HasZ) != 0) foreach (Coordinate c in points) c.Z = r.ReadDouble();
            if ((props & HasM) != 0) foreach (Coordinate c in points) c.M = r.ReadDouble();

            NtsGeometry g;
            if ((props & SinglePoint) != 0)
                g = Factory.CreatePoint(points[0]);
            else if ((props & SingleLine) != 0)
                g = Factory.CreateLineString(points);
            else
            {
                int[] figurePoints = new int[r.ReadInt32()];
                for (int i = 0; i < figurePoints.Length; i++)
                {
                    r.ReadByte();
                    figurePoints[i] = r.ReadInt32();
                }
                int[][] shapes = new int[r.ReadInt32()][];
                for (int i = 0; i < shapes.Length; i++)
                    shapes[i] = new[] { r.ReadInt32(), r.ReadInt32(), r.ReadByte() };
                g = Build(0, shapes, figurePoints, points);
            }
            g.SRID = srid;
            return g;
        }

        private static Coordinate[] Figure(int figure, int[] figurePoints, Coordinate[] points)
        {
            int start = figurePoints[figure];
            int end = figure + 1 < figurePoints.Length ? figurePoints[figure + 1] : points.Length;
            Coordinate[] cs = new Coordinate[end - start];
            Array.Copy(points, start, cs, 0, cs.Length);
            return cs;
        }

        private static NtsGeometry Build(int shape, int[][] shapes, int[] figurePoints, Coordinate[] points)
        {
            int first = shapes[shape][1], type = shapes[shape][2];
            // SQL Server's shape types 8 to 11 (circular string, compound curve, curve polygon,
            // full globe) also land in this branch. This stub builds each of them as a plain
            // geometry collection of the shapes that name it as parent, not as a curve or globe.
            if (type >= 4)
            {
                List<NtsGeometry> members = new List<NtsGeometry>();
                for (int i = shape + 1; i < shapes.Length; i++)
                    if (shapes[i][0] == shape)
                        members.Add(Build(i, shapes, figurePoints, points));
                if (type == 4) return Factory.CreateMultiPoint(members.ConvertAll(x => (Point)x).ToArray());
                if (type == 5) return Factory.CreateMultiLineString(members.ConvertAll(x => (LineString)x).ToArray());
                if (type == 6) return Factory.CreateMultiPolygon(members.ConvertAll(x => (Polygon)x).ToArray());
                return Factory.CreateGeometryCollection(members.ToArray());
            }
            if (first < 0)
                return type == 1 ? Factory.CreatePoint() : type == 2 ? (NtsGeometry)Factory.CreateLineString() : Factory.CreatePolygon();

            // A simple shape's figures run up to the next shape that has any.
            int last = figurePoints.Length;
            for (int i = shape + 1; i < shapes.Length; i++)
                if (shapes[i][1] >= 0) { last = shapes[i][1]; break; }
            if (type == 1)
                return Factory.CreatePoint(Figure(first, figurePoints, points)[0]);
            if (type == 2)
                return Factory.CreateLineString(Figure(first, figurePoints, points));
            LinearRing shell = Factory.CreateLinearRing(Figure(first, figurePoints, points));
            LinearRing[] holes = new LinearRing[last - first - 1];
            for (int i = 0; i < holes.Length; i++)
                holes[i] = Factory.CreateLinearRing(Figure(first + 1 + i, figurePoints, points));
            return Factory.CreatePolygon(shell, holes);
        }
    }
}
