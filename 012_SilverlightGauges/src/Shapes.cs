namespace SilverlightGauges
{
    /// <summary>
    /// Gives Shapes available in silverlight
    /// </summary>
    public enum Shapes
    {
        /// <summary>
        /// Simple Line Shape
        /// </summary>
        Line,
        /// <summary>
        /// Circle Shape
        /// </summary>
        Circle,
        /// <summary>
        /// Triangle shape
        /// </summary>
        Triangle,
        /// <summary>
        /// Diamond shape
        /// </summary>
        Diamond,
        /// <summary>
        /// Cross shape - x 
        /// </summary>
        Cross,
        /// <summary>
        /// Arrow shape
        /// </summary>
        Arrow,
        /// <summary>
        /// Hexagon shape
        /// </summary>
        Hexagon,
        /// <summary>
        /// Four-sided shape narrower towards the scale
        /// </summary>
        Tetragon
    }
}
