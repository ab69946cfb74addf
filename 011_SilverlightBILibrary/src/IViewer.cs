using System;

namespace SilverlightBI.Library
{
    /// <summary>
    /// A view of one report of the repository (report server viewer, analysis view, dashboard, Office file,
    /// image, ...), as the client's pages open it: the item and its definition in, notices and save requests
    /// out, and a thumbnail of what it shows.
    /// </summary>
    public partial interface IViewer
    {
        ReportTreeItem ReportItem { get; set; }
        /// <summary>Whether the host must read the item's definition (bytes) before LoadReport.</summary>
        bool NeedsReportDefinition { get; set; }
        /// <summary>Whether the viewer shows its notices itself when no one handles them.</summary>
        bool ShowMessages { get; set; }
        ViewerOpenMode OpenMode { get; set; }

        event MessageEventHandler OnError;
        event MessageEventHandler OnMessage;
        event MessageEventHandler OnBusy;
        event MessageEventHandler OnIdle;
        event EventHandler OnOpenReport;
        event EventHandler OnSaveReport;
        event EventHandler OnSaveAsReport;
        event EventHandler OnSaveSnapshot;
        event EventHandler OnLoadOptions;
        event EventHandler OnSaveOptions;

        void LoadReport(ReportTreeItem ReportItem, byte[] ReportDefinition);
        byte[] GetReportDefinition(bool bCompressDefinition = false);
        byte[] GetThumbnail(double width, double height, int compressionRation);
        bool HasReportChanged();
    }
}
