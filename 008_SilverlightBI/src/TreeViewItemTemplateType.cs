namespace SilverlightBI
{
    /// <summary>
    /// Defines the use of RadTreeViewItemTemplate or RadDragSourceItemTemplate
    /// </summary>
    public enum TreeViewItemTemplateType
    {
        /// <summary>
        /// First member, so it is the default when no template type is set.
        /// </summary>
        RadTreeViewItemTemplate,
        RadDragSourceItemTemplate
    }
}
