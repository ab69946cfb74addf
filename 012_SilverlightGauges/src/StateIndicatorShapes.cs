namespace SilverlightGauges
{
    /// <summary>
    /// To define Shape of the state indicator
    /// </summary>
    public enum StateIndicatorShapes
    {
        /// <summary>
        /// Circle as State Indicator
        /// </summary>
        Circular,
        /// <summary>
        /// Rectangular as State Indicator
        /// </summary>
        Rectangular,
        /// <summary>
        /// Text as a State Indicator 
        /// Used as State indicator text
        /// </summary>
        Text
    }
}
