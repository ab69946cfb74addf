/*
 * Converts between degrees and radians, and between an angle and distance and an X/Y offset.
 */
using System;
using System.Windows;

namespace SilverlightBI
{
    public static class MathHelper
    {
        public static double DegreesToRadians(double degrees)
        {
            return degrees * (Math.PI / 180);
        }

        public static double RadiansToDegrees(double radians)
        {
            return radians * (180 / Math.PI);
        }

        public static Point GetOffset(double angle, double distance)
        {
            double xDist = Math.Cos(DegreesToRadians(angle)) * distance;
            // tan times x equals sin times distance here. For example, 30° and 10 give about
            // (8.66, 5).
            double yDist = Math.Tan(DegreesToRadians(angle)) * xDist;

            return new Point(xDist, yDist);
        }

        public static double GetAngleFromOffset(Point offset)
        {
            double a = Math.Abs(offset.Y);
            double b = Math.Abs(offset.X);
            if (offset.Y < 0)
            {
                a = -a;
            }

            // Atan gives -90..90 degrees. An offset of (0,0) divides 0 by 0, produces NaN, and is
            // returned as 0.
            double angle = RadiansToDegrees(Math.Atan(a / b));
            if (double.IsNaN(angle))
            {
                return 0;
            }
            if (offset.X < 0)
            {
                // Negative X mirrors the angle across 90°. For example, (-1, 1) goes from 45 to
                // 135, and (-1, -1) goes from -45 to 225. Results therefore fall between -90 and
                // 270.
                angle = 90d + (90 - angle);
            }
            return angle;
        }
    }
}
