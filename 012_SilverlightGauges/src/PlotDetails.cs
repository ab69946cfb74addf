using System;
using System.Linq;

namespace SilverlightGauges
{
    /// <summary>
    ///   This class contains the data sets and calculated data managed for the gauge to display
    /// </summary>
    internal class PlotDetails
    {
        public PlotDetails(Gauge gauge)
        {
            Gauge = gauge;
        }

        internal Gauge Gauge { get; private set; }

        /// <summary>
        /// Call before drawing.
        /// </summary>
        public void Calculate()
        {
            CreateMissingScales();
        }

        private void CreateMissingScales()
        {
            // create scale
            if (Gauge.Type == GaugeTypes.Circular)
            {
                var scales = (from cs in Gauge.CircularScales
                              select
                                  cs).ToList();

                if (scales.Count == 0)
                {
                    var scale = new CircularScale();
                    // Runs only for a circular gauge with no circular scales, so the gauge always
                    // has at least one scale to draw; scales already set up are never replaced.
                    Gauge.CircularScales.Add(scale);
                }
            }
        }
    }
}
