using SilverlightBI.Library;

namespace SilverlightBI
{
    /// <summary>The header of a node of the client's tree views: the item's name and kind.</summary>
    public class TreeItem
    {
        public string DisplayName { get; set; }

        public ReportTreeItemType TypeID { get; set; }
    }
}
