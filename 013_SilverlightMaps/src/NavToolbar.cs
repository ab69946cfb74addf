/*
 * A toolbar control, derived from CheckBox, that finds named buttons in its template when the
 * template is applied and wires their clicks. Most clicks are re-raised as the toolbar's own
 * events for the host to handle. Print is handled here: it snapshots MainMap as a JPG scaled to
 * the page and prints it as a single page. MainMap must be set before printing, and the label
 * toggle's checked state follows the IsHideLabels dependency property.
 */
using System;
using System.IO;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SilverlightMaps.Utils;

namespace SilverlightMaps.CustomControls
{
    public class NavToolbar : CheckBox
    {
        #region Fileds
        /// <summary>
        /// Set by the owner; while it is null, the print button does nothing.
        /// </summary>
        internal Map MainMap;

        internal ToggleButton btnBingMap;
        private ToggleButton btnSwithToOptions;
        private Button btnPrint;
        private Button btnExport;
        private ToggleButton btnShowHideLabel;
        private Grid gridMain ;

        #endregion

        #region Properties
        /// <summary>
        /// Defaults to true and is changed only through SetBingMapVisibility.
        /// </summary>
        private bool BingMapVisibility = true;

        public static readonly DependencyProperty IsHideLabelsProperty =
            DependencyProperty.Register("IsHideLabels", typeof(bool), typeof(NavToolbar), null);
        public bool IsHideLabels
        {
            get { return (bool)GetValue(IsHideLabelsProperty); }
            set { SetValue(IsHideLabelsProperty, value); }
        }
        #endregion

        #region Events

        public event EventHandler<RoutedEventArgs> BingMap;
        public event EventHandler<RoutedEventArgs> ExportImage;
        public event EventHandler<RoutedEventArgs> ShowHideLabels;
        public event EventHandler<RoutedEventArgs> SwithToOptions;

        #endregion
       
        public NavToolbar()
            : base()
        {
            // Points the control at its own default style, whose template supplies the named parts
            // that OnApplyTemplate looks up.
            this.DefaultStyleKey = typeof(NavToolbar);
        }

        public override void OnApplyTemplate()
        {
            
            base.OnApplyTemplate();

            // Every part is optional: a missing child, or one of a different type, comes back null
            // from the cast and its wiring is skipped.
            btnPrint = GetTemplateChild("ButtonPrint") as Button;
            if (btnPrint != null)
            {
                btnPrint.Visibility = Visibility.Visible;
                btnPrint.Click += new RoutedEventHandler(btnPrint_Click);
            }

            btnBingMap = GetTemplateChild("ToggleBtnBingMap") as ToggleButton;
            if (btnBingMap != null)
            {
                btnBingMap.Click += new RoutedEventHandler(btnBingMap_Click);
            }

            btnSwithToOptions = GetTemplateChild("ToggleBtnProperties") as ToggleButton;
            if (btnSwithToOptions != null)
            {
                btnSwithToOptions.Click += new RoutedEventHandler(btnSwithToOptions_Click);
            }

            btnExport = GetTemplateChild("ButtonExport") as Button;
            if (btnExport != null)
            {
                btnExport.Click += new RoutedEventHandler(btnExport_Click);
            }

            btnShowHideLabel = GetTemplateChild("ToggleBtnLable") as ToggleButton;
            if (btnShowHideLabel != null)
            {
                // Uses the SetBinding helper with this control as source and the path
                // IsHideLabels, so the toggle shows and updates the label state.
                btnShowHideLabel.SetBinding(ToggleButton.IsCheckedProperty, this, "IsHideLabels");
                btnShowHideLabel.Click += new RoutedEventHandler(btnShowHideLabel_Click);
            }

            gridMain = GetTemplateChild("grid") as Grid;
        }

        public void SetBingMapVisibility(bool isVisible)
        {
            this.BingMapVisibility = isVisible;
        }

        #region Events Triggers

        /// <summary>
        /// Each forwarding handler passes the inner button as sender, not the toolbar, and does
        /// nothing when there are no subscribers.
        /// </summary>
        void btnBingMap_Click(object sender, RoutedEventArgs e)
        {
            if (BingMap != null)
                BingMap(sender, e);
        }

        void btnSwithToOptions_Click(object sender, RoutedEventArgs e)
        {
            if (SwithToOptions != null)
                SwithToOptions(sender, e);
        }

        void btnExport_Click(object sender, RoutedEventArgs e)
        {
            if (ExportImage != null)
                ExportImage(sender, e);
        }

        void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            if (MainMap != null)
            {
                System.Windows.Printing.PrintDocument doc = new System.Windows.Printing.PrintDocument();

                doc.PrintPage += new EventHandler<System.Windows.Printing.PrintPageEventArgs>(doc_PrintPage);
                doc.EndPrint += new EventHandler<System.Windows.Printing.EndPrintEventArgs>(doc_EndPrint);
                doc.BeginPrint += new EventHandler<System.Windows.Printing.BeginPrintEventArgs>(doc_BeginPrint);

                // The job is named after the map container's title text, or "Map" when there is no
                // container.
                doc.Print(MainMap.pnlMapContainer != null ? MainMap.pnlMapContainer.txtTitle.Text : "Map");
            }
        }

        private void doc_BeginPrint(object sender, System.Windows.Printing.BeginPrintEventArgs e)
        {
            // IsActive stays true from the start of the print job until EndPrint clears it.
            this.MainMap.IsActive  = true ;
        }

        private void doc_EndPrint(object sender, System.Windows.Printing.EndPrintEventArgs e)
        {
            this.MainMap.IsActive = false;
        }

        private void doc_PrintPage(object sender, System.Windows.Printing.PrintPageEventArgs e)
        {            
            // NaN means the wheel opacity has not been read yet, so finally only restores a value
            // that was actually captured.
            double wheelOpacity = double.NaN;
            try
            {
                double zoomX = 1;
                double zoomY = 1;

                wheelOpacity = this.MainMap.NavigationWheel.Opacity;
                // Hides the navigation wheel so it does not appear in the snapshot.
                this.MainMap.NavigationWheel.Opacity = 0 ;

                // Usable size is the printable area minus margins; for example, width 800 with
                // margins of 50 and 50 gives 700, and a map 1400 wide gives zoomX 0.5.
                Size sizeAreaPrint = new Size(e.PrintableArea.Width - e.PageMargins.Left - e.PageMargins.Right, e.PrintableArea.Height - e.PageMargins.Top - e.PageMargins.Bottom);
                if (MainMap.ActualWidth > 0 && sizeAreaPrint.Width > 0 && sizeAreaPrint.Width != MainMap.ActualWidth)
                {
                    zoomX = sizeAreaPrint.Width / MainMap.ActualWidth;
                }

                if (MainMap.ActualHeight > 0 && sizeAreaPrint.Height > 0 && sizeAreaPrint.Height != MainMap.ActualHeight)
                {
                    zoomY = sizeAreaPrint.Height / MainMap.ActualHeight;
                }

                // 300000 is only the starting capacity, and the stream grows as needed.
                MemoryStream stream = new MemoryStream(300000);
                ImageExportLib.UIElementToImage.SaveAsJPG(stream, this.MainMap, zoomX, zoomY);
                // Rewinds the stream so that the bitmap reads the JPG from its first byte.
                stream.Position = 0;

                Image img = new Image();
                BitmapImage bitmap = new BitmapImage();
                bitmap.SetSource(stream);

                img.Source = bitmap;
                img.HorizontalAlignment = HorizontalAlignment.Stretch;
                img.VerticalAlignment = VerticalAlignment.Stretch;
                img.Stretch = Stretch.None;
                //if the screenshot is wider then the margin, you have to resize the image in order to fit the page 

                Grid gridTmp = new Grid() ;
                gridTmp.Children.Add(img);

                // The image keeps its pixel size unless it is larger than the printable area. For
                // example, a bitmap 900 wide on a page 800 wide is shrunk uniformly to 800.
                if (bitmap.PixelWidth > e.PrintableArea.Width)
                {
                    img.Stretch = Stretch.Uniform;
                    img.Width = e.PrintableArea.Width;
                }
                if (bitmap.PixelHeight > e.PrintableArea.Height)
                {
                    img.Stretch = Stretch.Uniform;
                    img.Height = e.PrintableArea.Height;
                }
                e.PageVisual = gridTmp;
                // Only one page is printed.
                e.HasMorePages = false;
            }
            catch (Exception ex)
            {

                // Errors are shown through NotifyBox rather than thrown; in that case no page
                // visual is set.
                SilverlightBI.Library.TalteVo.NotifyBox(ex.Message);
            }
            finally
            {
                if (!double.IsNaN(wheelOpacity))
                    this.MainMap.NavigationWheel.Opacity = wheelOpacity;
            }
        }

        void btnShowHideLabel_Click(object sender, RoutedEventArgs e)
        {
            if (ShowHideLabels != null)
                ShowHideLabels(sender, e);
        }

        #endregion
    }
}
