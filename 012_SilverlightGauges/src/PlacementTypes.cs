namespace SilverlightGauges
{
    /// <summary>
    /// Defines Placement of the any Visual element in side the Scale
    /// Example: Ticks, Label, Needle tail
    /// </summary>
    public enum PlacementTypes
    {
        /// <summary>
        /// Placed exactly inside (overlap) one of the edge 
        /// </summary>
        Inside,
        /// <summary>
        /// Placed exactly outside (overlap) on one of the edge 
        /// </summary>
        Outside,
        /// <summary>
        /// Placed exactly center (overlap) on the original element position 
        /// </summary>
        Center,
        /// <summary>
        /// Placed on the far side: right of a vertical scale, below a horizontal one, outside a circular one
        /// </summary>
        Far,
        /// <summary>
        /// Placed over the scale's own band
        /// </summary>
        Linked,
        /// <summary>
        /// Placed on the near side: left of a vertical scale, above a horizontal one, inside a circular one
        /// </summary>
        Near,
        /// <summary>
        /// Placed from the scale's line at the element's distance from the scale
        /// </summary>
        Real
    }
}
