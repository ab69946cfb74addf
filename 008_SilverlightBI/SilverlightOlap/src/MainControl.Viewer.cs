using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SilverlightBI.Library;

namespace SilverlightOlap
{
    /// <summary>
    /// The analysis view as one of the client's viewers (IViewer): it opens the repository's report
    /// item from its bytes, hands its definition back, tells its host when it is busy, idle or
    /// failing, when the user asks to save, save as, open or keep options, and draws a thumbnail.
    /// </summary>
    public partial class MainControl : IViewer
    {
        EventHandler onSaveAsReport, onLoadOptions, onSaveOptions;

        public ReportTreeItem ReportItem { get; set; }
        public bool NeedsReportDefinition { get; set; }
        public bool ShowMessages { get; set; }
        public ViewerOpenMode OpenMode { get; set; }

        public event MessageEventHandler OnError;
        public event MessageEventHandler OnMessage;
        public event MessageEventHandler OnBusy;
        public event MessageEventHandler OnIdle;

        /// <summary>Save As; without a listener, Save As asks for a save (OnSaveReport).</summary>
        public event EventHandler OnSaveAsReport
        {
            add { onSaveAsReport += value; }
            remove { onSaveAsReport -= value; }
        }

        /// <summary>The toolbar's Load Options shows while someone listens.</summary>
        public event EventHandler OnLoadOptions
        {
            add { onLoadOptions += value; Toolbar.menuLoadOptions.Visibility = Visibility.Visible; }
            remove { onLoadOptions -= value; if (onLoadOptions == null) Toolbar.menuLoadOptions.Visibility = Visibility.Collapsed; }
        }

        public event EventHandler OnSaveOptions
        {
            add { onSaveOptions += value; Toolbar.menuSaveOptions.Visibility = Visibility.Visible; }
            remove { onSaveOptions -= value; if (onSaveOptions == null) Toolbar.menuSaveOptions.Visibility = Visibility.Collapsed; }
        }

        void InitViewer()
        {
            NeedsReportDefinition = true;
            ShowMessages = true;
            InitMap();
            Toolbar.menuSaveAs.Click += (s, e) =>
            {
                if (onSaveAsReport != null) onSaveAsReport(this, EventArgs.Empty);
                else if (OnSaveReport != null) OnSaveReport(this, EventArgs.Empty);
            };
            Toolbar.menuLoadOptions.Click += (s, e) => { if (onLoadOptions != null) onLoadOptions(this, EventArgs.Empty); };
            Toolbar.menuSaveOptions.Click += (s, e) => { if (onSaveOptions != null) onSaveOptions(this, EventArgs.Empty); };
        }

        /// <summary>Opens the item's report from its bytes (the item tells whether they are compressed).</summary>
        public void LoadReport(ReportTreeItem reportItem, byte[] reportDefinition)
        {
            ReportItem = reportItem;
            if (reportDefinition == null || reportDefinition.Length == 0) return;
            LoadReportFromBytes(reportDefinition, reportItem != null && reportItem.IsCompressed,
                reportItem == null ? "" : reportItem.DisplayName, reportItem == null ? "" : reportItem.Description);
            UpdateReportHash();
        }

        public byte[] GetReportDefinition(bool bCompressDefinition = false)
        {
            return SaveReportToBytes(bCompressDefinition);
        }

        /// <summary>Whether the view has changed since it was opened or last saved.</summary>
        public bool HasReportChanged()
        {
            return savedHash == null ? AppOptions.ItemsOnRow.Count + AppOptions.ItemsOnColumns.Count > 0 : savedHash != ReportHash();
        }

        /// <summary>The results tab drawn at the size as a JPEG of the quality (1-100).</summary>
        public byte[] GetThumbnail(double width, double height, int compressionRation)
        {
            var content = (FrameworkElement)((TabItem)tabResults.SelectedItem).Content;
            double w = Math.Max(1, content.ActualWidth), h = Math.Max(1, content.ActualHeight);
            var bitmap = new RenderTargetBitmap((int)w, (int)h, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(content);
            var scaled = new TransformedBitmap(bitmap, new ScaleTransform(Math.Max(1, width) / w, Math.Max(1, height) / h));
            var encoder = new JpegBitmapEncoder { QualityLevel = Math.Max(1, Math.Min(100, compressionRation)) };
            encoder.Frames.Add(BitmapFrame.Create(scaled));
            using (var stream = new MemoryStream())
            {
                encoder.Save(stream);
                return stream.ToArray();
            }
        }

        void RaiseBusy(bool busy)
        {
            var handler = busy ? OnBusy : OnIdle;
            if (handler != null) handler(this, busy ? TalteVo.Translate("rsWorking", "Working...") : "");
        }

        /// <summary>A notice to the host, shown here when no one listens and ShowMessages.</summary>
        public void RaiseMessageEvent(string message)
        {
            if (OnMessage != null) OnMessage(this, message);
            else if (ShowMessages) SilverlightBI.Library.TalteVo.NotifyBox(message);
        }
    }
}
