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
        Center
    }
}
