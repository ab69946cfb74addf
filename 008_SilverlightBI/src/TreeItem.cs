using SilverlightBI.Library;

namespace SilverlightBI
{
    /// <summary>The header of a node of the client's tree views: the item's name and kind.</summary>
    public class TreeItem
    {
        public string DisplayName { get; set; }

        public ReportTreeItemType TypeID { get; set; }

        // What a dashboard grid cell keeps of the report item it shows (DashboardGridDesigner,
        // Utils/Dashboard): ids, place in the repository and the item's own content.
        public int ID { get; set; }
        public int ParentID { get; set; }
        public string RID { get; set; }
        public string Description { get; set; }
        public string Path { get; set; }
        public string FullPath { get; set; }
        public string Extension { get; set; }
        public object Content { get; set; }
        public bool IsHidden { get; set; }
        public bool IsDefault { get; set; }

        public System.Windows.Media.ImageSource DisplayImage { get; set; }

        /// <summary>The node's item (a report's path, ...).</summary>
        public object Tag { get; set; }
    }
}
