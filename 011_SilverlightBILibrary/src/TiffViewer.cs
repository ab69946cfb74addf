/*
 * Shows a multi-page TIFF one page at a time. LoadReportFromBytes decompresses the bytes when
 * asked, decodes every frame into pages and calls ShowPage, which clamps the index and updates the
 * image, the page label and the four navigation buttons together. The raw bytes are kept for
 * GetReportDefinition, and dashboard mode only hides the toolbar. Load failures go to OnError or a
 * message box, and busy and idle notices bracket each load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SilverlightBI.Library
{
    /// <summary>
    /// A viewer of a TIFF file of the repository (a scanned or faxed document): decodes its pages and shows one
    /// at a time, with first/previous/next/last buttons; in a dashboard without them.
    /// </summary>
    public class TiffViewer : UserControl, IViewer
    {
        readonly List<BitmapSource> pages = new List<BitmapSource>();
        /// <summary>
        /// Stretch.None shows the page at its own size, and the surrounding ScrollViewer scrolls
        /// larger pages.
        /// </summary>
        readonly Image image = new Image { Stretch = Stretch.None, HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Top };
        readonly StackPanel toolbar = new StackPanel { Orientation = Orientation.Horizontal };
        readonly TextBlock pageLabel = new TextBlock { Margin = new Thickness(6, 2, 6, 2), VerticalAlignment = VerticalAlignment.Center };
        readonly Button first, previous, next, last;
        /// <summary>
        /// The decompressed file, null until a load; it is returned as the report definition.
        /// </summary>
        byte[] bytes;
        int current;
        bool inDashboardMode;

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

        public TiffViewer() : this(false)
        {
        }

        public TiffViewer(bool inDashboardMode)
        {
            NeedsReportDefinition = true;
            ShowMessages = true;
            // Button adds each button to the toolbar as it is made, so this order, with the label
            // added in between, lays out |<, <, page label, >, >|.
            first = Button("|<", () => ShowPage(0));
            previous = Button("<", () => ShowPage(current - 1));
            toolbar.Children.Add(pageLabel);
            next = Button(">", () => ShowPage(current + 1));
            last = Button(">|", () => ShowPage(pages.Count - 1));
            var layout = new Grid();
            layout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            layout.RowDefinitions.Add(new RowDefinition());
            var scroll = new ScrollViewer { HorizontalScrollBarVisibility = ScrollBarVisibility.Auto, VerticalScrollBarVisibility = ScrollBarVisibility.Auto, Content = image };
            Grid.SetRow(scroll, 1);
            layout.Children.Add(toolbar);
            layout.Children.Add(scroll);
            Content = layout;
            InDashboardMode = inDashboardMode;
            // With no pages this leaves the label empty and all four buttons disabled.
            ShowPage(0);
        }

        Button Button(string text, Action click)
        {
            var b = new Button { Content = text, Width = 24, Margin = new Thickness(2) };
            b.Click += (s, e) => click();
            toolbar.Children.Add(b);
            return b;
        }

        public ReportTreeItem ReportItem { get; set; }
        public bool NeedsReportDefinition { get; set; }
        public bool ShowMessages { get; set; }
        public ViewerOpenMode OpenMode { get; set; }

        public bool InDashboardMode
        {
            get { return inDashboardMode; }
            set
            {
                inDashboardMode = value;
                toolbar.Visibility = value ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        public void LoadReport(ReportTreeItem ReportItem, byte[] ReportDefinition)
        {
            this.ReportItem = ReportItem;
            // The definition is taken as uncompressed, and the item's display name names the busy
            // and idle notices.
            LoadReportFromBytes(ReportDefinition, false, ReportItem != null ? ReportItem.DisplayName : null, null, ReportItem);
        }

        /// <summary>The TIFF's pages from its bytes (gzip'd when isCompressed); an unreadable file is an error.</summary>
        public void LoadReportFromBytes(byte[] bytes, bool isCompressed, string reportName, string reportDescription, object state)
        {
            if (OnBusy != null)
                OnBusy(this, reportName);
            // Cleared first, so a file that fails to decode leaves none of the previous file's
            // pages.
            pages.Clear();
            try
            {
                this.bytes = isCompressed ? Unzip(bytes) : bytes;
                // BitmapCacheOption.OnLoad decodes the frames now, so they do not depend on the
                // memory stream later.
                var decoder = new TiffBitmapDecoder(new MemoryStream(this.bytes), BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                pages.AddRange(decoder.Frames);
            }
            catch (Exception ex)
            {
                // An OnError subscriber takes the message instead of the box; with neither a
                // subscriber nor ShowMessages, the message is dropped.
                if (OnError != null)
                    OnError(this, ex.Message);
                else if (ShowMessages)
                    MessageBox.Show(ex.Message);
            }
            // Runs on success and failure alike, resetting to the first page or to the empty
            // state.
            ShowPage(0);
            if (OnIdle != null)
                OnIdle(this, reportName);
        }

        static byte[] Unzip(byte[] bytes)
        {
            using (var input = new GZip.GZipInputStream(new MemoryStream(bytes)))
            using (var output = new MemoryStream())
            {
                input.CopyTo(output);
                return output.ToArray();
            }
        }

        void ShowPage(int index)
        {
            // Clamps into the pages: with 5 pages, 7 becomes 4 and -1 becomes 0; with none, Min
            // gives -1 and Max makes it 0.
            current = Math.Max(0, Math.Min(index, pages.Count - 1));
            image.Source = pages.Count > 0 ? pages[current] : null;
            // One-based, so the third of five pages reads "3 / 5".
            pageLabel.Text = pages.Count > 0 ? (current + 1) + " / " + pages.Count : "";
            first.IsEnabled = previous.IsEnabled = current > 0;
            // On a one-page file both pairs are disabled.
            next.IsEnabled = last.IsEnabled = current < pages.Count - 1;
        }

        public byte[] GetReportDefinition(bool bCompressDefinition = false)
        {
            // Hands back the stored, already decompressed bytes whatever bCompressDefinition says.
            return bytes;
        }

        public byte[] GetThumbnail(double width, double height, int compressionRation)
        {
            // Renders the Image element, so the thumbnail shows the current page;
            // compressionRation is used as the JPEG quality.
            return Thumbnail.Jpeg(image, width, height, compressionRation);
        }

        public bool HasReportChanged()
        {
            return false;
        }
    }
}
