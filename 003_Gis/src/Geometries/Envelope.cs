/*
 * Holds a box's X and Y bounds plus optional Z and M ranges, and combines boxes.
 * CoordinateCollection.GetEnvelope builds a zero-size box for each vertex and folds them together
 * with Join. Join's NaN-aware Min and Max let boxes without Z or M merge with boxes that have
 * them. The intersection tests compare only X and Y, and are inclusive at the bounds.
 */
using System;

namespace Gis.Geometries
{
    /// <summary>
    /// An axis-aligned box. The Z and M ranges are NaN unless given.
    /// </summary>
    public class Envelope : Geometry
    {
        public Envelope(double minX, double minY, double maxX, double maxY)
            : this(minX, minY, maxX, maxY, double.NaN, double.NaN, double.NaN, double.NaN) { }

        public Envelope(double minX, double minY, double maxX, double maxY,
            double minZ, double maxZ, double minM, double maxM)
        {
            MinX = minX; MinY = minY; MaxX = maxX; MaxY = maxY;
            MinZ = minZ; MaxZ = maxZ; MinM = minM; MaxM = maxM;
        }

        public double MinX { get; set; }
        public double MinY { get; set; }
        public double MaxX { get; set; }
        public double MaxY { get; set; }
        public double MinZ { get; set; }
        public double MaxZ { get; set; }
        public double MinM { get; set; }
        public double MaxM { get; set; }

        public override Envelope GetEnvelope()
        {
            // Returns a copy, so a caller changing the result leaves this box as it was.
            return new Envelope(MinX, MinY, MaxX, MaxY, MinZ, MaxZ, MinM, MaxM);
        }

        /// <summary>
        /// Boxes that only touch at an edge or corner intersect.
        /// </summary>
        public bool Intersects(Envelope other)
        {
            // Z and M ranges play no part here, and a null box gives false.
            return other != null && other.MinX <= MaxX && other.MaxX >= MinX &&
                   other.MinY <= MaxY && other.MaxY >= MinY;
        }

        public bool Intersects(Point p)
        {
            return p != null && p.X >= MinX && p.X <= MaxX && p.Y >= MinY && p.Y <= MaxY;
        }

        /// <summary>
        /// Returns a new box covering both; a NaN range on one side takes the other's range.
        /// </summary>
        public Envelope Join(Envelope other)
        {
            if (other == null)
                return GetEnvelope();
            // Each bound is combined separately: joining X 0..2 with X 1..5 gives X 0..5.
            return new Envelope(Min(MinX, other.MinX), Min(MinY, other.MinY),
                Max(MaxX, other.MaxX), Max(MaxY, other.MaxY),
                Min(MinZ, other.MinZ), Max(MaxZ, other.MaxZ),
                Min(MinM, other.MinM), Max(MaxM, other.MaxM));
        }

        private static double Min(double a, double b)
        {
            // Min(NaN, 3) gives 3 and Min(2, 3) gives 2; the result stays NaN only when both are
            // NaN.
            return double.IsNaN(a) ? b : double.IsNaN(b) ? a : Math.Min(a, b);
        }

        private static double Max(double a, double b)
        {
            return double.IsNaN(a) ? b : double.IsNaN(b) ? a : Math.Max(a, b);
        }
    }
}
