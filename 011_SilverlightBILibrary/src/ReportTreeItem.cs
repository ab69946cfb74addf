using System.Collections.Generic;

namespace SilverlightBI.Library
{
    /// <summary>An item of the report repository's tree (folder or report), as the applications keep it.</summary>
    public partial class ReportTreeItem
    {
        public ReportTreeItem()
        {
            Children = new List<ReportTreeItem>();
        }

        public int ID { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public string Path { get; set; }
        public string Extension { get; set; }
        public bool IsFolder { get; set; }
        public bool IsCompressed { get; set; }
        public ReportTreeItem Parent { get; set; }
        public List<ReportTreeItem> Children { get; set; }
    }
}
