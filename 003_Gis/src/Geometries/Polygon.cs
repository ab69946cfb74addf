using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Gis.Geometries
{
    /// <summary>
    /// An exterior ring with optional holes (interior rings).
    /// </summary>
    public class Polygon : Geometry
    {
        public Polygon()
        {
            ExteriorRing = new CoordinateCollection();
            InteriorRings = new List<CoordinateCollection>();
        }

        public CoordinateCollection ExteriorRing { get; set; }

        public List<CoordinateCollection> InteriorRings { get; set; }

        public override Envelope GetEnvelope()
        {
            return ExteriorRing.GetEnvelope();
        }

        /// <summary>
        /// Puts the rings in the shapefile order: the exterior ring clockwise, the holes
        /// counter-clockwise. Rings already in that order are left as they are.
        /// </summary>
        public void EnsureRingOrientation()
        {
            if (ExteriorRing.GetSignedArea() > 0)
                ExteriorRing.Reverse();
            foreach (CoordinateCollection hole in InteriorRings)
                if (hole.GetSignedArea() < 0)
                    hole.Reverse();
        }

        /// <summary>
        /// True when the point lies inside the exterior ring and outside every hole.
        /// </summary>
        public bool ContainsPoint(Coordinate p)
        {
            if (!ExteriorRing.ContainsPoint(p))
                return false;
            foreach (CoordinateCollection hole in InteriorRings)
                if (hole.ContainsPoint(p))
                    return false;
            return true;
        }

        /// <summary>
        /// XAML path data: the exterior ring is the first figure, each interior ring opens its own
        /// figure with "M", and the final "Z" closes the last one. One hole gives
        /// "M x,y ... M x,y ... Z".
        /// </summary>
        public string ToXamlPathString()
        {
            StringBuilder pathData = new StringBuilder();

            pathData.Append("M ");
            foreach (Coordinate coordinate in ExteriorRing)
                pathData.AppendFormat(CultureInfo.InvariantCulture, "{0},{1} ", coordinate.X, coordinate.Y);

            foreach (CoordinateCollection cc in InteriorRings)
            {
                pathData.Append("M ");
                foreach (Coordinate coordinate in cc)
                    pathData.AppendFormat(CultureInfo.InvariantCulture, "{0},{1} ", coordinate.X, coordinate.Y);
            }

            pathData.Append("Z");
            return pathData.ToString();
        }
    }
}
