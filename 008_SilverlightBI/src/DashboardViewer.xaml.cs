/*
 * Shows a dashboard built from a stored definition and exposes it through IViewer. LoadReport
 * builds the visual from bytes with Dashboard.LoadDashboardFromBytes, keeps it in contentMain,
 * puts it into grdMainContent and raises busy and idle around the work. The definition, map and
 * snapshot members act only when contentMain is a DashboardCanvasDesigner, and all except
 * GetReportDefinition also require it to have a canvas. The flags isBusy and isLoaded are set by
 * the Raise methods and by loading, and GetThumbnail reads them to decide whether to render.
 * Errors and messages go to subscribers first and fall back to message windows when ShowMessages
 * is true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SilverlightBI.Library;
using TeltaTia;
using SilverlightBI.Utils;
using Telerik.Windows.Controls;
using System.Collections.Generic;
using SilverlightMaps;
using System.Linq;
using System.IO;
using static SilverlightBI.Library.TalteVo;

namespace SilverlightBI
{
    public partial class DashboardViewer : UserControl,IViewer
    {      
        /// <summary>
        /// LoadReport's parameter of the same name shadows this and does not set it.
        /// GetReportDefinition reads this property, so the caller must set it before saving.
        /// </summary>
        public ReportTreeItem ReportItem { get; set; }
        #region IViewer Implementation

        internal FrameworkElement ContentMain { get { return contentMain; } }        

        /// <summary>
        /// Defaults to true.
        /// </summary>
        public bool NeedsReportDefinition { get { return _NeedsReportDefinition; } set { _NeedsReportDefinition = value; } }
        bool _NeedsReportDefinition = true;
        public bool ShowMessages { get { return _ShowMessages; } set { _ShowMessages = value; } }
        bool _ShowMessages = true;
        public ViewerOpenMode OpenMode { get; set; }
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
        FrameworkElement contentMain;
        bool isBusy = false;
        bool isLoaded = false;

        /// <summary>
        /// An array's GetHashCode depends on the array instance, so this identifies the byte array
        /// that was loaded, not its contents.
        /// </summary>
        int reportHashCode = -1;
        public DashboardViewer()
        {
            InitializeComponent();
            // isLoaded becomes true the first time the control loads, which lets GetThumbnail
            // render.
            this.Loaded += new RoutedEventHandler(DashboardViewer_Loaded);
        }

        void DashboardViewer_Loaded(object sender, RoutedEventArgs e)
        {
            // Removing a new delegate instance still detaches the handler, because delegates
            // compare equal when they share target and method; the handler therefore runs only
            // once.
            this.Loaded -= new RoutedEventHandler(DashboardViewer_Loaded);
            isLoaded = true;
        }

        public void LoadReport(ReportTreeItem ReportItem, byte[] ReportDefinition)
        {
            // Cleared first so GetThumbnail returns null while the content is being replaced. A
            // null ReportItem returns here and leaves the viewer marked not loaded.
            isLoaded = false ;
            if (ReportItem == null) return;

            RaiseBusyEvent("Loading dashboard");
            contentMain = Dashboard.LoadDashboardFromBytes(null, ReportItem, ReportDefinition, ReportItem.IsCompressed, true);
            this.reportHashCode = ReportDefinition.GetHashCode();

            // Clearing first ensures the grid holds only the newly built dashboard.
            this.grdMainContent.Children.Clear();
            this.grdMainContent.Children.Add(contentMain);

            // Idle clears isBusy. If loading throws before this line, isBusy stays true and
            // isLoaded stays false, so thumbnails return null.
            RaiseIdleEvent(null);
            isLoaded = true;

        }
        public byte[] GetReportDefinition(bool bCompressDefinition = false)
        {
            // Only a designer can serialize itself; for any other content, or none, the result is
            // null.
            if (!(contentMain is DashboardCanvasDesigner)) return null;
            try
            {
                // Whether the bytes are compressed is decided by ReportItem.IsCompressed.
                return ((DashboardCanvasDesigner)contentMain).SaveReportToBytes(this.ReportItem.IsCompressed);
            }
            catch (Exception)
            {
                // Any failure, including a null ReportItem, gives null instead of an exception.
                return null;
            }
        }
        public bool HasReportChanged()
        {
            // Returns false unconditionally, so callers never see unsaved changes from this
            // viewer.
            return false;
        }


        public void RaiseErrorEvent(string message)
        {
            // A subscriber takes precedence; the message window appears only when there is no
            // handler and ShowMessages is true. Both error and message clear the busy flag.
            if (OnError != null) OnError(this, message);
            else if (ShowMessages) MessageWindow.ShowError(message);
            isBusy = false;
        }
        public void RaiseMessageEvent(string message)
        {
            if (OnMessage != null) OnMessage(this, message);
            else if (ShowMessages) MessageWindow.ShowInformation(message);
            isBusy = false;
        }
        public void RaiseBusyEvent(string message = null)
        {
            // Handlers receive an empty string instead of null.
            if (OnBusy != null) OnBusy(this, message ?? string.Empty);
            isBusy = true;
        }
        public void RaiseIdleEvent(string message = null)
        {
            if (OnIdle != null) OnIdle(this, message ?? string.Empty);
            isBusy = false;
        }

        public List<Map> GetBingMaps()
        {
            // Returns an empty list rather than null when there is no designer or canvas.
            if (!(contentMain is DashboardCanvasDesigner)) return new List<Map>();
            if (((DashboardCanvasDesigner)contentMain).DashboardCanvas == null) return new List<Map>();
            return ((DashboardCanvasDesigner)contentMain).GetBingMaps();
        }
        public void SetSnapshotMode(List<Map> bingMaps, SetSnapshotModeDelegate callback, object userState)
        {
            // With no designer or canvas this returns without invoking the callback.
            if (!(contentMain is DashboardCanvasDesigner)) return;
            if (((DashboardCanvasDesigner)contentMain).DashboardCanvas == null) return;

            ((DashboardCanvasDesigner)contentMain).SetSnapshotMode(bingMaps, callback, userState);            
        }
        public void SetBingmapMode()
        {
            if (!(contentMain is DashboardCanvasDesigner)) return;
            if (((DashboardCanvasDesigner)contentMain).DashboardCanvas == null) return;

            ((DashboardCanvasDesigner)contentMain).SetBingmapMode();
        }
        public byte[] GetThumbnail(double width, double height, Int32 compressionRation)
        {
            try
            {
                // Returns null while busy or before loading has finished, so the caller gets no
                // picture rather than a partial one.
                if (isBusy == true || isLoaded == false) return null;
                // A zero-size layout, for example one not yet arranged, falls through to the
                // built-in placeholder image.
                if (LayoutRoot.ActualWidth > 0 && LayoutRoot.ActualHeight > 0)
                {
                    // Matches the target's orientation to a landscape layout. Example: a 1200x600
                    // layout with a 200x300 request becomes 300x200.
                    if (LayoutRoot.ActualWidth > LayoutRoot.ActualHeight && width < height)
                    {
                        var swap = width;
                        width = height;
                        height = swap;
                    }
                    MemoryStream ms = new MemoryStream();

                    //Render the image to a stream with the same ratio as the the original image
                    double ratio = width / LayoutRoot.ActualWidth;
                    double ratio2 = height / LayoutRoot.ActualHeight;
                    // Continuing the example: ratio = 300/1200 = 0.25 and ratio2 = 200/600 ≈ 0.33,
                    // so finalRatio is 0.25. Because ratio is not greater, height becomes 600*0.25
                    // = 150 and the output is 300x150.
                    double finalRatio = Math.Min(ratio, ratio2);

                    //Set correct width or height so it has correct ratio
                    if (ratio > ratio2) width = LayoutRoot.ActualWidth * finalRatio;
                    else height = LayoutRoot.ActualHeight * finalRatio;



                    // The element is scaled by finalRatio on both axes, with compressionRation
                    // passed through to the encoder.
                    JpegEncoder.RenderElementToStream(ms, LayoutRoot, compressionRation, finalRatio, finalRatio, width, height);
                    return ms.ToArray();
                }
                //No thumbnail available, = empty dashboard so return empty dashboard image
                return Application.GetResourceStream(new Uri("/SilverlightBI.Library;component/Images/reportdashboardwithmap.png", UriKind.Relative)).Stream.CloneToMemoryStream().ToArray();
            }
            catch
            {
                // Any exception during rendering gives the same placeholder; an exception while
                // reading the resource here is not caught.
                return Application.GetResourceStream(new Uri("/SilverlightBI.Library;component/Images/reportdashboardwithmap.png", UriKind.Relative)).Stream.CloneToMemoryStream().ToArray();
            }
        }
        #endregion


    }
}
