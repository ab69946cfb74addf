namespace SilverlightGauges
{
    /// <summary>
    /// Enumeration which sets Scale Type
    /// </summary>
    public enum ScaleRepresentations
    {
        /// <summary>
        /// Circular Scale used in Circular Gauge, where ranges are shown in polar form 
        /// and also the needles are polar form
        /// </summary>
        Circular,
        /// <summary>
        /// Linear Scale used in the Linear Gauge where ranges are shown as rectangle form
        /// and also the needles are rectangle form
        /// </summary>
        Linear,
        /// <summary>
        /// Numeric Scale which fill with ranges - remarks as it is going to ramp based on ranges and needles
        /// </summary>
        Numeric
    }
}
