
namespace SilverlightBI
{
    /// <summary>
    /// Indicates whether editor is used to edit/create system roles or role item security
    /// </summary>
    public enum SecurityTypeEnum
    {
        /// <summary>
        /// Item is the first member, so an unset value means item security.
        /// </summary>
        Item,
        System,
        /// <summary>A report's security: an item's.</summary>
        Report = Item
    }

    /// <summary>
    /// Security editor mode
    /// </summary>
    public enum SecurityEditorModeEnum
    {
        /// <summary>
        /// None is zero, the default for an unset editor mode.
        /// </summary>
        None,
        Edit,
        Create
    };
}
