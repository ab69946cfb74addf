using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Gis.Geometries
{
    public class LineString : Geometry
    {
        public LineString()
        {
            Vertices = new CoordinateCollection();
        }

        public CoordinateCollection Vertices { get; set; }

        public override Envelope GetEnvelope()
        {
            return Vertices.GetEnvelope();
        }

        /// <summary>
        /// XAML path data running out along the line and back again, so that an unfilled path
        /// draws only the line. For vertices (0,0),(2,1) the result is "M 0,0 2,1 2,1 0,0 ".
        /// </summary>
        public string ToXamlPathString()
        {
            StringBuilder pathData = new StringBuilder();

            pathData.Append("M ");
            foreach (Coordinate coordinate in Vertices)
                pathData.AppendFormat(CultureInfo.InvariantCulture, "{0},{1} ", coordinate.X, coordinate.Y);

            for (int i = Vertices.Count - 1; i >= 0; i--)
                pathData.AppendFormat(CultureInfo.InvariantCulture, "{0},{1} ", Vertices[i].X, Vertices[i].Y);

            return pathData.ToString();
        }

        /// <summary>
        /// Reads X as longitude and Y as latitude in degrees and follows each segment along its
        /// great circle, adding vertices so that no step spans more than maxAngle degrees of arc.
        /// Where the path crosses the 180th meridian it is cut, and the next part starts on the
        /// other side, so each part can be drawn on a flat map.
        /// </summary>
        public MultiLineString SphericDensify(double maxAngle)
        {
            MultiLineString result = new MultiLineString();
            result.SRID = SRID;
            if (Vertices.Count == 0)
                return result;

            CoordinateCollection part = new CoordinateCollection();
            part.Add(Vertices[0]);
            for (int i = 1; i < Vertices.Count; i++)
            {
                Coordinate a = Vertices[i - 1], b = Vertices[i];
                double[] va = ToVector(a), vb = ToVector(b);
                double angle = Angle(va, vb);
                int steps = maxAngle > 0 ? Math.Max(1, (int)Math.Ceiling(angle * 180 / Math.PI / maxAngle)) : 1;
                for (int k = 1; k <= steps; k++)
                {
                    double f = (double)k / steps;
                    Coordinate next = k == steps ? b : Slerp(va, vb, angle, f,
                        a.Z + (b.Z - a.Z) * f, a.M + (b.M - a.M) * f);
                    Coordinate last = part[part.Count - 1];
                    if (Math.Abs(next.X - last.X) > 180)
                    {
                        // Cut at the meridian: the latitude where the step meets it, on both sides
                        // (once, where a step already ends on the meridian).
                        double side = last.X > 0 ? 180 : -180;
                        double nextX = next.X + (side > 0 ? 360 : -360);
                        double t = (side - last.X) / (nextX - last.X);
                        double lat = last.Y + (next.Y - last.Y) * t;
                        if (last.X != side)
                            part.Add(new Coordinate(side, lat, last.Z, last.M));
                        result.Geometries.Add(new LineString { Vertices = part, SRID = SRID });
                        part = new CoordinateCollection();
                        if (next.X != -side)
                            part.Add(new Coordinate(-side, lat, next.Z, next.M));
                    }
                    part.Add(next);
                }
            }
            result.Geometries.Add(new LineString { Vertices = part, SRID = SRID });
            return result;
        }

        private static double[] ToVector(Coordinate c)
        {
            double lon = c.X * Math.PI / 180, lat = c.Y * Math.PI / 180;
            return new double[] { Math.Cos(lat) * Math.Cos(lon), Math.Cos(lat) * Math.Sin(lon), Math.Sin(lat) };
        }

        private static double Angle(double[] a, double[] b)
        {
            double dot = a[0] * b[0] + a[1] * b[1] + a[2] * b[2];
            return Math.Acos(Math.Max(-1, Math.Min(1, dot)));
        }

        private static Coordinate Slerp(double[] a, double[] b, double angle, double f, double z, double m)
        {
            double s = Math.Sin(angle);
            double wa = s == 0 ? 1 - f : Math.Sin((1 - f) * angle) / s;
            double wb = s == 0 ? f : Math.Sin(f * angle) / s;
            double x = wa * a[0] + wb * b[0], y = wa * a[1] + wb * b[1], w = wa * a[2] + wb * b[2];
            return new Coordinate(Math.Atan2(y, x) * 180 / Math.PI,
                Math.Atan2(w, Math.Sqrt(x * x + y * y)) * 180 / Math.PI, z, m);
        }
    }

    public class MultiLineString : GeometryCollection<LineString>
    {
        public MultiLineString() { }

        public MultiLineString(int capacity) : base(capacity) { }

        /// <summary>
        /// Densifies each member as LineString.SphericDensify does and gathers all the parts.
        /// </summary>
        public MultiLineString SphericDensify(double maxAngle)
        {
            MultiLineString result = new MultiLineString();
            result.SRID = SRID;
            foreach (LineString line in Geometries)
                result.Geometries.AddRange(line.SphericDensify(maxAngle).Geometries);
            return result;
        }
    }
}
