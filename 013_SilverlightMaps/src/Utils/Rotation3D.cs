/*
 * Tilts a Silverlight element in 3D by giving it a PlaneProjection that rotates about the
 * element's center and is pushed Distance units along Z, then sets its Canvas z-index. Distance,
 * Width and Height are static, so one setting is shared by every element updated. Distance must be
 * set before Update for the offset to take effect.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace SilverlightMaps.Utils
{
    public class Rotation3D
    {
        /// <summary>
        /// Shared by all elements and added to the projection's global Z offset in Update.
        /// </summary>
        static private int _Distance;
        static public int Distance
        {
            get
            {
                return _Distance;
            }
            set
            {
                _Distance = value;
            }
        }

        static private double _Width;
        static public double Width
        {
            get
            {
                return _Width;
            }
            set
            {
                _Width = value;
            }
        }

        static private double _Height;
        static public double Height
        {
            get
            {
                return _Height;
            }
            set
            {
                _Height = value;
            }
        }

        public static void Update(FrameworkElement element, double rotateX, double rotateY)
        {
            // Fixed parameters: no Z rotation, rotation centered on the element (0.5 is the
            // midpoint in relative coordinates), and no local offsets.
            double rotateZ = 0.0;
            double rotateMod = 0;
            double moveZ = 0.0;
            double moveMod = 90;
            double offsetX = 0.0;
            double offsetY = 0.0;
            double offsetZ = 0.0;
            double originX = 0.5;
            double originY = 0.5;
            double originZ = 0.5;
            int index = 0;
            double offsetY2 = 0;
            
                
            // A null element is ignored without error.
            if (element != null)
            {                
                // moveZ is split by the cosine and sine of the angle. With moveZ at 0 both results
                // are 0, so GlobalOffsetX is 0 and GlobalOffsetZ equals Distance.
                double moveZ2 = moveZ * Math.Cos(Math.PI * (rotateMod + moveMod) / 180.0);
                double moveY2 = moveZ * Math.Sin(Math.PI * (rotateMod + moveMod) / 180.0);
                PlaneProjection projection = new PlaneProjection
                {
                    CenterOfRotationX = originX,
                    CenterOfRotationY = originY,
                    CenterOfRotationZ = originZ,
                    RotationX = rotateX,
                    RotationY = rotateY,
                    RotationZ = rotateZ,
                    GlobalOffsetX = moveZ2,
                    GlobalOffsetY = offsetY2,
                    GlobalOffsetZ = moveY2 + Distance,
                    LocalOffsetX = offsetX,
                    LocalOffsetY = offsetY,
                    LocalOffsetZ = offsetZ
                };
                // Replaces any projection the element already had.
                element.Projection = projection;
                if (index == 0)
                {
                    //Z-Index        
                    int zIndex = (int)(moveY2 * 10);
                    // Elements tipped between 90 and 270 degrees about X face away, so their
                    // z-index sign flips. The C# remainder keeps the sign of rotateX, so a
                    // negative angle such as -180 does not pass this test.
                    if (rotateX % 360 > 90 && rotateX % 360 < 270)
                    {
                        zIndex *= -1;
                    }
                    Canvas.SetZIndex(element, zIndex);
                }
                else
                {
                    Canvas.SetZIndex(element, index);
                }
            }
        }
    }
}
