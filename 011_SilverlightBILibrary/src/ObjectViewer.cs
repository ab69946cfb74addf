using System;
using System.Windows.Controls;

namespace SilverlightBI.Library
{
    /// <summary>
    /// A viewer of a repository item that the host shows itself (an image, a media file, a data-mining report):
    /// LoadReport hands the item and its bytes to the host's loader, which sets the viewer's Content and reports
    /// through RaiseEvent. GetReportDefinition gives the host's bytes for the item (its getDefinition), or the
    /// bytes loaded.
    /// </summary>
    public class ObjectViewer : UserControl, IViewer
    {
        readonly Action<ObjectViewer, ReportTreeItem, byte[]> load;
        readonly Func<ObjectViewer, byte[]> getDefinition;
        byte[] definition;

        public event MessageEventHandler OnError;
        public event MessageEventHandler OnMessage;
        public event MessageEventHandler OnBusy;
        public event MessageEventHandler OnIdle;
        public event EventHandler OnOpenReport;
        public event EventHandler OnSaveReport;
        public event EventHandler OnSaveAsReport;
        public event EventHandler OnSaveSnapshot;
        public event EventHandler OnLoadOptions;
        public event EventHandler OnSaveOptions;

        public ObjectViewer(Action<ObjectViewer, ReportTreeItem, byte[]> load, Func<ObjectViewer, byte[]> getDefinition)
        {
            this.load = load;
            this.getDefinition = getDefinition;
            NeedsReportDefinition = true;
            ShowMessages = true;
        }

        public ReportTreeItem ReportItem { get; set; }
        public bool NeedsReportDefinition { get; set; }
        public bool ShowMessages { get; set; }
        public ViewerOpenMode OpenMode { get; set; }

        public void LoadReport(ReportTreeItem ReportItem, byte[] ReportDefinition)
        {
            this.ReportItem = ReportItem;
            definition = ReportDefinition;
            load(this, ReportItem, ReportDefinition);
        }

        public byte[] GetReportDefinition(bool bCompressDefinition = false)
        {
            return getDefinition != null ? getDefinition(this) : definition;
        }

        public byte[] GetThumbnail(double width, double height, int compressionRation)
        {
            return Content is System.Windows.FrameworkElement ? Thumbnail.Jpeg((System.Windows.FrameworkElement)Content, width, height, compressionRation) : null;
        }

        public bool HasReportChanged()
        {
            return false;
        }

        /// <summary>The loader's notice to the host: busy, idle, or an error (shown when nobody handles it).</summary>
        public void RaiseEvent(ViewerEventsEnum e, string message = null)
        {
            switch (e)
            {
                case ViewerEventsEnum.StartBusy:
                    if (OnBusy != null) OnBusy(this, message);
                    break;
                case ViewerEventsEnum.EndBusy:
                    if (OnIdle != null) OnIdle(this, message);
                    break;
                case ViewerEventsEnum.ErrorOccurred:
                    if (OnError != null) OnError(this, message);
                    else if (ShowMessages) System.Windows.MessageBox.Show(message);
                    break;
            }
        }
    }
}
