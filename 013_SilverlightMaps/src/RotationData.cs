/*
 * Plain data holder grouping three angles, a property name, a PlaneProjection and a Duration, with
 * no logic or checks.
 */
using System.Windows.Media;
using System.Windows;

namespace SilverlightMaps
{
    public  class RotationData
    {        
        public double FromDegrees { get; set; }
        public double MidDegrees { get; set; }
        public double ToDegrees { get; set; }

        public string RotationProperty { get; set; }
        public PlaneProjection PlaneProjection { get; set; }
        public Duration AnimationDuration { get; set; }
    }
}
