using SilverlightBI.Library;

namespace SilverlightBI
{
    /// <summary>The header of a node of the client's tree views: the item's name and kind.</summary>
    public class TreeItem
    {
        public string DisplayName { get; set; }

        public ReportTreeItemType TypeID { get; set; }

        public string Description { get; set; }

        public System.Windows.Media.ImageSource DisplayImage { get; set; }

        /// <summary>The node's item (a report's path, ...).</summary>
        public object Tag { get; set; }
    }
}
