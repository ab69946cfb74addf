namespace SilverlightGauges
{
    /// <summary>
    /// To define type of the image to export the Gauge
    /// Use this enumeration as input for Export method in SilverlightGauge instance
    /// </summary>
    public enum ExportType
    {
        /// <summary>
        /// Save the Gauge with .Jpeg or .Jpg format
        /// </summary>
        Jpg,
        /// <summary>
        /// Save the Gauge with .Bmp format
        /// </summary>
        Bmp
    }
}
