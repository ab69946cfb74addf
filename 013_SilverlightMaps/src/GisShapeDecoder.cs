using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows;

namespace SilverlightMaps
{
    /// <summary>
    /// Reads the shapes that GISMapService sends back into points, as the map draws them: each
    /// entry of GISPath.Xaml is either one ring encoded by GetMapById/GetMapByKey (the coordinates
    /// times 100000 as integers, X then Y, each point as the difference to the one before, written
    /// in 5-bit chunks as the characters 63 to 126) or XAML path data of GetMapById2/GetMapByKey2
    /// ("M x,y x,y ... M ... Z"); GISPath.Data is a shape in SQL Server's binary form. Uses no WPF
    /// type beyond WindowsBase's Point.
    /// </summary>
    public static class GisShapeDecoder
    {
        const double Scale = 100000d;

        /// <summary>The figures of one entry of GISPath.Xaml, in the entry's own coordinates.</summary>
        public static List<Point[]> DecodeFigures(string pathData)
        {
            var figures = new List<Point[]>();
            if (string.IsNullOrEmpty(pathData))
                return figures;
            if (IsEncodedRing(pathData))
            {
                figures.Add(DecodeRing(pathData));
                return figures;
            }
            return ParsePathData(pathData);
        }

        /// <summary>An encoded ring holds only the characters 63 to 126; path data has digits, commas and spaces.</summary>
        public static bool IsEncodedRing(string pathData)
        {
            foreach (char c in pathData)
                if (c < 63 || c > 126)
                    return false;
            return true;
        }

        /// <summary>The points of one encoded ring, in degrees (X, Y as the service wrote them).</summary>
        public static Point[] DecodeRing(string encoded)
        {
            var points = new List<Point>();
            int index = 0, x = 0, y = 0;
            while (index < encoded.Length)
            {
                x += DecodeSignedNumber(encoded, ref index);
                if (index >= encoded.Length)
                    throw new FormatException("An encoded ring ends inside a point: " + encoded);
                y += DecodeSignedNumber(encoded, ref index);
                points.Add(new Point(x / Scale, y / Scale));
            }
            return points.ToArray();
        }

        static int DecodeSignedNumber(string encoded, ref int index)
        {
            int result = 0, shift = 0, chunk;
            do
            {
                if (index >= encoded.Length)
                    throw new FormatException("An encoded number is cut off: " + encoded);
                chunk = encoded[index++] - 63;
                result |= (chunk & 0x1f) << shift;
                shift += 5;
            }
            while (chunk >= 0x20);
            // The lowest bit holds the sign: 6 is 3, 5 is -3.
            return (result & 1) != 0 ? ~(result >> 1) : result >> 1;
        }

        /// <summary>
        /// The figures of XAML path data made of move (M), line (L) and close (Z) commands; a
        /// number pair after M without a command goes on as a line.
        /// </summary>
        public static List<Point[]> ParsePathData(string pathData)
        {
            var figures = new List<Point[]>();
            List<Point> figure = null;
            var numbers = new List<double>();
            int i = 0;
            while (i < pathData.Length)
            {
                char c = pathData[i];
                if (char.IsWhiteSpace(c) || c == ',')
                {
                    i++;
                    continue;
                }
                if (char.IsLetter(c) && c != 'e' && c != 'E')
                {
                    AddPairs(figure, numbers);
                    switch (char.ToUpperInvariant(c))
                    {
                        case 'M':
                            if (figure != null && figure.Count > 0)
                                figures.Add(figure.ToArray());
                            figure = new List<Point>();
                            break;
                        case 'L':
                            break;
                        case 'Z':
                            if (figure != null && figure.Count > 0)
                                figures.Add(figure.ToArray());
                            figure = null;
                            break;
                        default:
                            throw new FormatException("Path data command '" + c + "' is not read: " + pathData);
                    }
                    i++;
                    continue;
                }
                int start = i;
                while (i < pathData.Length && !char.IsWhiteSpace(pathData[i]) && pathData[i] != ',' && !(char.IsLetter(pathData[i]) && pathData[i] != 'e' && pathData[i] != 'E'))
                    i++;
                numbers.Add(double.Parse(pathData.Substring(start, i - start), NumberStyles.Float, CultureInfo.InvariantCulture));
            }
            AddPairs(figure, numbers);
            if (figure != null && figure.Count > 0)
                figures.Add(figure.ToArray());
            return figures;
        }

        static void AddPairs(List<Point> figure, List<double> numbers)
        {
            if (numbers.Count % 2 != 0)
                throw new FormatException("Path data holds an odd count of numbers");
            if (numbers.Count > 0 && figure == null)
                throw new FormatException("Path data has points before its first M");
            for (int n = 0; n < numbers.Count; n += 2)
                figure.Add(new Point(numbers[n], numbers[n + 1]));
            numbers.Clear();
        }

        /// <summary>
        /// Reads a shape in SQL Server's binary form (version 1: SRID, version, properties, then
        /// the points, Z and M values, figures and shapes, or a lone point or line segment).
        /// False when the bytes are not of that form.
        /// </summary>
        internal static bool ReadSqlGeometry(BinaryReader reader, out Point[] points, out Figure[] figures, out GeoShape[] shapes, out double[] zValues, out double[] mValues)
        {
            points = null;
            figures = null;
            shapes = null;
            zValues = null;
            mValues = null;
            try
            {
                reader.ReadInt32();
                byte version = reader.ReadByte();
                if (version != 1 && version != 2)
                    return false;
                byte properties = reader.ReadByte();
                bool hasZ = (properties & 0x01) != 0, hasM = (properties & 0x02) != 0;
                bool singlePoint = (properties & 0x08) != 0, singleSegment = (properties & 0x10) != 0;
                int numPoints = singlePoint ? 1 : singleSegment ? 2 : reader.ReadInt32();
                points = new Point[numPoints];
                for (int i = 0; i < numPoints; i++)
                    points[i] = new Point(reader.ReadDouble(), reader.ReadDouble());
                zValues = hasZ ? ReadDoubles(reader, numPoints) : null;
                mValues = hasM ? ReadDoubles(reader, numPoints) : null;
                if (singlePoint || singleSegment)
                {
                    figures = new[] { new Figure(0, FigureAttributes.Stroke) };
                    shapes = new[] { new GeoShape(0, -1, singlePoint ? OpenGisType.GeoPoint : OpenGisType.LineString) };
                    return true;
                }
                figures = new Figure[reader.ReadInt32()];
                for (int i = 0; i < figures.Length; i++)
                {
                    var attribute = (FigureAttributes)reader.ReadByte();
                    figures[i] = new Figure(reader.ReadInt32(), attribute);
                }
                shapes = new GeoShape[reader.ReadInt32()];
                for (int i = 0; i < shapes.Length; i++)
                {
                    int parent = reader.ReadInt32();
                    int figure = reader.ReadInt32();
                    shapes[i] = new GeoShape(figure, parent, (OpenGisType)reader.ReadByte());
                }
                return true;
            }
            catch (EndOfStreamException)
            {
                return false;
            }
        }

        static double[] ReadDoubles(BinaryReader reader, int count)
        {
            var values = new double[count];
            for (int i = 0; i < count; i++)
                values[i] = reader.ReadDouble();
            return values;
        }
    }
}
