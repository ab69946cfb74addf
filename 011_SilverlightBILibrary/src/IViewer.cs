namespace SilverlightBI.Library
{
    /// <summary>
    /// A report viewer or designer hosted by the client's panes and explorers: the item it shows and whether it
    /// needs that item's definition to show it. Partial: the viewers' other members are declared with them.
    /// </summary>
    public partial interface IViewer
    {
        ReportTreeItem ReportItem { get; set; }

        bool NeedsReportDefinition { get; set; }
    }
}
