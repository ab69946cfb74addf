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
        Linear,
        /// <summary>
        /// Circular Gauge in a full circle
        /// </summary>
        Circle,
        /// <summary>
        /// Circular Gauge in a full circle whose scale spans three quarters
        /// </summary>
        Circular270,
        /// <summary>
        /// Circular Gauge in the upper half of a circle
        /// </summary>
        HalfCircle,
        /// <summary>
        /// Linear Gauge with a horizontal scale
        /// </summary>
        Horizontal,
        /// <summary>
        /// Circular Gauge in a quarter of a circle
        /// </summary>
        Sweep,
        /// <summary>
        /// Linear Gauge with a vertical scale
        /// </summary>
        Vertical
    }
}
