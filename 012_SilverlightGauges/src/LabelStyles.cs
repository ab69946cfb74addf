namespace SilverlightGauges
{
    /// <summary>
    /// Inside is the zero value, used for unset fields.
    /// </summary>
    public enum LabelStyles
    {
        /// <summary>
        /// Labels Placed exactly on the major ticks
        /// </summary>
        Inside,
        /// <summary>
        /// Labels Placed outside to the Major ticks
        /// </summary>
        Outside,
        /// <summary>
        /// Labels Placed outside in a box
        /// </summary>
        Browser
    }
}
