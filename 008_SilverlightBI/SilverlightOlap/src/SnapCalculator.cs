using System;
using System.Collections.Generic;

namespace SilverlightOlap
{
    /// <summary>
    /// The snapping of a dashboard element being moved or resized (DragResizeElementManager), one axis
    /// at a time: positions in the canvas' units, the other elements' edges on that axis, and the
    /// canvas' extent on it (0 when unknown). Uses no WPF type.
    /// </summary>
    public static class SnapCalculator
    {
        /// <summary>The edge (a left, right, top or bottom) where it snaps to.</summary>
        public static double SnapEdge(double edge, SnapType snapTo, double distance, IEnumerable<double> otherEdges, double hostSize)
        {
            if (distance <= 0 || snapTo == SnapType.None)
                return edge;
            double snapped = edge;
            switch (snapTo)
            {
                case SnapType.Grid:
                    return Math.Round(edge / distance) * distance;
                case SnapType.AvailableSpace:
                    snapped = Math.Round(edge / distance) * distance;
                    break;
                case SnapType.Objects:
                    return Nearest(edge, distance, otherEdges);
                case SnapType.ObjectOrAvailableSpace:
                    List<double> edges = new List<double>(otherEdges) { 0 };
                    if (hostSize > 0)
                        edges.Add(hostSize);
                    snapped = Nearest(edge, distance, edges);
                    break;
            }
            return Clamp(snapped, 0, hostSize);
        }

        /// <summary>
        /// The start (left or top) of an element of the size moved to start: on the grid by its near
        /// edge; to the edge nearest to its near or far edge; inside the canvas for the AvailableSpace kinds.
        /// </summary>
        public static double SnapMove(double start, double size, SnapType snapTo, double distance, IEnumerable<double> otherEdges, double hostSize)
        {
            if (distance <= 0 || snapTo == SnapType.None)
                return start;
            double moved;
            if (snapTo == SnapType.Grid || snapTo == SnapType.AvailableSpace)
                moved = Math.Round(start / distance) * distance;
            else
            {
                List<double> edges = new List<double>(otherEdges);
                if (snapTo == SnapType.ObjectOrAvailableSpace)
                {
                    edges.Add(0);
                    if (hostSize > 0)
                        edges.Add(hostSize);
                }
                double near = Nearest(start, distance, edges) - start;
                double far = Nearest(start + size, distance, edges) - (start + size);
                moved = start + (far != 0 && (near == 0 && !edges.Contains(start) || Math.Abs(far) < Math.Abs(near)) ? far : near);
            }
            if (snapTo == SnapType.AvailableSpace || snapTo == SnapType.ObjectOrAvailableSpace)
                moved = Clamp(moved, 0, hostSize > 0 ? hostSize - size : 0);
            return moved;
        }

        private static double Nearest(double edge, double distance, IEnumerable<double> edges)
        {
            double best = edge, bestGap = double.MaxValue;
            foreach (double other in edges)
            {
                double gap = Math.Abs(other - edge);
                if (gap <= distance && gap < bestGap)
                {
                    best = other;
                    bestGap = gap;
                }
            }
            return best;
        }

        /// <summary>Not below min; not above max when max is positive.</summary>
        private static double Clamp(double value, double min, double max)
        {
            if (max > 0 && value > max)
                value = max;
            return value < min ? min : value;
        }
    }
}
