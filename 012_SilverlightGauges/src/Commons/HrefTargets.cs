namespace SilverlightGauges.Commons
{
    /// <summary>
    /// TO define target for the Href. Using this you can also refer these HREF as SELF
    /// Using this target attribute same window frame can only be overwritten.
    /// </summary>
    public enum HrefTargets
    {
        /// <summary>
        /// Target as _self
        /// </summary>
        _self,
        /// <summary>
        /// Target as _blank
        /// It Opens the page in one window after another one
        /// </summary>
        _blank,
        /// <summary>
        /// Target as _media
        /// </summary>
        _media,
        /// <summary>
        /// Target as _parent
        /// </summary>
        _parent,
        /// <summary>
        /// Target as _search
        /// </summary>
        _search,
        /// <summary>
        /// Target as _top
        /// It Opens the page and overwrites all frames
        /// </summary>
        _top
    }
}
