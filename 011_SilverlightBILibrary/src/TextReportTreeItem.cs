namespace SilverlightBI.Library
{
    /// <summary>
    /// An item's description shown as text beside the reports tree: the described item, and the text its
    /// Description gives (a compressed item's text is read again from the server).
    /// </summary>
    public class TextReportTreeItem : ReportTreeItem
    {
        public TextReportTreeItem(ReportTreeItem item)
        {
            this.Item = item;
            this.ID = item.ID;
            this.Path = item.Path;
            this.DisplayName = item.DisplayName;
            this.Description = item.Description;
            this.Type = item.Type;
            this.HasPermissions = false;
        }

        /// <summary>The item described.</summary>
        public ReportTreeItem Item { get; private set; }

        /// <summary>The description's text.</summary>
        public string Text
        {
            get { return this.Description ?? string.Empty; }
        }
    }
}
