namespace SilverlightGauges
{
    /// <summary>
    /// Represents the type of Gauge - Circular or Linear
    /// </summary>
    public enum GaugeTypes
    {
        /// <summary>
        /// To defile Gauge as Circular Gauge
        /// </summary>
        Circular,
        /// <summary>
        /// To defile Gauge as Linear Gauge
        /// </summary>
        Linear
    }
}
