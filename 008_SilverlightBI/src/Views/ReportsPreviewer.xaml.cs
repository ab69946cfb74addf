/*
 * Shows the reports of one report-server folder as a carousel or a tile view, with a folder
 * breadcrumb, back and forward history and a name filter. Selecting an item, using the breadcrumb,
 * refreshing or moving through history all end in SetFolder. SetFolder finds the folder in
 * ReportsHelper.RootItem, rebuilds ReportItems from the folder's non-folder children and binds the
 * sequence, filtered or not, to whichever view is showing. The list reloads when the folder loses
 * a child or when ReportsHelper reports a finished child listing that affects the folder.
 * Thumbnails arrive through completions of the SSRS client, and each completion expects its user
 * state to be an object[] of the item and a target BitmapImage. Nothing is listed until the Loaded
 * handler has created that client, and Dispose detaches the static ReportsHelper event and stops
 * the hold-to-repeat timers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using SilverlightBI.Helpers;
using SilverlightBI.Library;
using System.Windows.Navigation;
using SilverlightSSRS.ReportService;
using Telerik.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using System.IO;
using TeltaTia;

namespace SilverlightBI.Views
{
    public partial class ReportsPreviewer : UserControl, System.ComponentModel.INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Raised with the item's Path when an item is double-clicked in either the carousel or the
        /// tile view.
        /// </summary>
        public GenericEventHandler<String> ItemDoubleClicked;

        #region [Properties]
        /// <summary>
        /// Backing field for SelectedItem. It is stored even when null, but a null value triggers
        /// no navigation.
        /// </summary>
        ReportTreeItem _SelectedItem;
        public ReportTreeItem SelectedItem
        {
            get { return _SelectedItem; }
            set
            {
                this._SelectedItem = value;

                // ItemName is reset first. A path with no '/' therefore returns early with
                // ItemName left empty.
                if(_SelectedItem == null) return;

                //initial values
                this.ItemName = "";

                // VirtualPath is preferred over Path so the folder lookup matches what the
                // breadcrumb shows. For a report such as "/Sales/Q1", ItemName becomes "Q1" and
                // the folder part becomes "/Sales".
                var selectedReportPath = _SelectedItem.VirtualPath ?? _SelectedItem.Path;

                if(!_SelectedItem.IsFolder)
                {
                    var index = selectedReportPath.LastIndexOf('/');
                    if (index > -1)
                    {
                        this.ItemName = selectedReportPath.Substring(index + 1);
                        selectedReportPath = selectedReportPath.Substring(0, index);
                    }
                    else
                        return;
                }

                // A folder change rebuilds the list, and SetFolder then selects the item whose
                // FullName equals ItemName. When the folder is unchanged, the list is kept and
                // only the carousel selection moves.
                if (this.FolderPath != selectedReportPath)
                {
                    this.FolderPath = selectedReportPath;
                    this.SetFolder(this.FolderPath);
                }
                else
                {
                    // This compares against FullName (FullDisplayName), not Path. It searches only
                    // the carousel's current Items, so an item hidden by the filter is not
                    // selected.
                    var ri = reportPreviewer.Items.Cast<ReportsPreviewerItem>().FirstOrDefault(x => x.FullName == this.ItemName);
                    if (ri != null)
                        reportPreviewer.SelectedItem = ri;
                }
            }
        }

        /// <summary>
        /// Unknown is the field default. The constructor sets Carousel so that the setter body runs
        /// at least once.
        /// </summary>
        public enum ViewModeEnum
        {
            Unknown = 0,
            Carousel,
            Tiles
        }

        ViewModeEnum _ViewMode;
        public ViewModeEnum ViewMode
        {
            get { return this._ViewMode; }
            set
            {
                // The equality guard is why the default must differ from Carousel. Otherwise the
                // first assignment would skip wiring up the panels.
                if (_ViewMode == value) return;
                this._ViewMode = value;

                // This is a deferred LINQ query, so it reads the filter and ReportItems again each
                // time the view enumerates it. A null Filter binds the collection itself, which
                // keeps its change notifications.
                var items = this._searchFormObject.Filter == null
                    ? ReportItems
                    : ReportItems.Where(x => x.Name.Contains(this._searchFormObject.Filter, StringComparison.OrdinalIgnoreCase));

                // Both panels are collapsed first, so exactly one becomes visible for Carousel or
                // Tiles. For Unknown, both stay collapsed.
                this.pnlCarousel.Visibility =
                    this.pnlTile.Visibility =
                    Visibility.Collapsed;

                switch(value)
                {
                    case ViewModeEnum.Carousel:
                        this.pnlCarousel.Visibility = Visibility.Visible;
                        // The button shows the mode it will switch to, not the current mode.
                        this.btnViewMode.Source = _tilesImage;
                        btnViewMode.SetValue(ToolTipService.ToolTipProperty, TalteVo.Translate("rsSwitchToTilesView", "Switch to Tiles View"));
                        this.reportPreviewer.ItemsSource = items;
                        break;

                    case ViewModeEnum.Tiles:
                        this.pnlTile.Visibility = Visibility.Visible;
                        this.btnViewMode.Source = _carouselImage;
                        btnViewMode.SetValue(ToolTipService.ToolTipProperty, TalteVo.Translate("rsSwitchToCarouselView", "Switch to Carousel View"));
                        this.tilePreviewer.ItemsSource = items;
                        break;
                }
            }
        }

        /// <summary>
        /// Holds one ReportsPreviewerItem for each visible report in the current folder. Both views
        /// bind to it or to a filtered query over it, and SetFolder clears it before each rebuild.
        /// </summary>
        ObservableCollection<ReportsPreviewerItem> ReportItems = new ObservableCollection<ReportsPreviewerItem>();
        /// <summary>
        /// The images are static, so every instance of the control shares them.
        /// </summary>
        private static ImageSource _carouselImage = new BitmapImage(new Uri("/SilverlightBI;component/Images/view_carousel.png", UriKind.RelativeOrAbsolute));
        private static ImageSource _tilesImage = new BitmapImage(new Uri("/SilverlightBI;component/Images/view_tiles.png", UriKind.RelativeOrAbsolute));

        /// <summary>
        /// Holds the search text. It becomes the search box's DataContext in the Loaded handler,
        /// and ViewMode, SetFolder and txtSearch_DoSearch read its Filter.
        /// </summary>
        SearchFormEntity _searchFormObject = new SearchFormEntity();
        #endregion

        #region [.ctor]
        public ReportsPreviewer()
        {
            InitializeComponent();
            btnRefresh.SetValue(ToolTipService.ToolTipProperty, TalteVo.Translate("rsRefresh", "Refresh"));
            btnGoBack.SetValue(ToolTipService.ToolTipProperty, TalteVo.Translate("rsGoBack", "Go Back"));
            btnGoForward.SetValue(ToolTipService.ToolTipProperty, TalteVo.Translate("rsGoForward", "Go Forward"));

            // Set before Loaded so the carousel panel and the button icon are configured before
            // first display.
            this.ViewMode = ViewModeEnum.Carousel;
            this.brdcExplorer.DataContext = ReportsHelper.RootItem;

            this.Loaded += ReportsPreviewer_Loaded;
            // This is a static event, so the control stays subscribed until Dispose removes the
            // handler.
            ReportsHelper.ListChildrenCompletedEvent += ReportsHelper_ListChildrenCompletedEvent;
            this._navigationService.CollectionChanged += brdcExplorer_NavigationService_CollectionChanged;
            this.btnGoBack.IsEnabled = this._navigationService.CanGoBack;
            this.btnGoForward.IsEnabled = this._navigationService.CanGoForward;

            // AddHandler with handledEventsToo set to true still delivers press and release even
            // when the button marks them handled. The hold-to-repeat timers depend on seeing both.
            btnPrevItem.AddHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(btnPrevItem_MouseLeftButtonDown), true);
            btnPrevItem.AddHandler(UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(btnPrevItem_MouseLeftButtonUp), true);
            btnNextItem.AddHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(btnNextItem_MouseLeftButtonDown), true);
            btnNextItem.AddHandler(UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(btnNextItem_MouseLeftButtonUp), true);
        }

        void ReportsPreviewer_Loaded(object sender, RoutedEventArgs e)
        {
            // Detaching here makes the setup run only once, even if the control is unloaded and
            // loaded again.
            this.Loaded -= ReportsPreviewer_Loaded;

            this.txtSearch.DataContext = this._searchFormObject;

            // Only report-server storage is browsed here. For any other storage the SSRS client
            // stays null, and every later SetFolder call returns after clearing the list.
            if (App.TheApp.ReportsStorage != App.ReportsStorageEnum.ReportServer)
                return;

            this.reportPreviewer.Height = this.grdReportPreviewer.ActualHeight;

            if (String.IsNullOrWhiteSpace(App.TheApp.SSRSEndpoint))
                return;

            // The client can be null, and SetFolder then shows nothing.
            this.clientSSRS = ReportsHelperSSRS.CreateServiceClient();
            if (this.clientSSRS == null)
                return;

            // Removing each handler before adding it keeps each completion from being handled
            // twice.
            this.clientSSRS.GetPropertiesCompleted -= client_GetPropertiesCompleted;
            this.clientSSRS.GetPropertiesCompleted += client_GetPropertiesCompleted;
            this.clientSSRS.GetResourceContentsCompleted -= client_GetResourceContentsCompleted;
            this.clientSSRS.GetResourceContentsCompleted += client_GetResourceContentsCompleted;

            // FolderPath is still empty unless SelectedItem was set before load. In that case
            // SetFolder only clears the list.
            this.SetFolder(this.FolderPath);
        }

        /// <summary>
        /// The folder whose Children collection this control is subscribed to. It is switched in
        /// SetFolder and unsubscribed in Dispose.
        /// </summary>
        Library.ReportTreeItem SelectedFolder = null;
        string FolderPath = "";
        string ItemName = "";

        /// <summary>
        /// Rebuilds ReportItems for folderPath, binds the active view, syncs the breadcrumb and
        /// records the path in the history. Refresh, back and forward also pass through here, so
        /// each of them adds an entry through _navigationService.Add as well.
        /// </summary>
        void SetFolder(string folderPath)
        {
            folderPath = folderPath ?? String.Empty;

            //clear
            this.ReportItems.Clear();

            // An empty path leaves the list cleared and does not change FolderPath or the history.
            if (String.IsNullOrEmpty(folderPath))
                return;

            if (this.clientSSRS == null)
                return;

            // Matches either the real Path or the VirtualPath, ignoring case, and searches the
            // tree recursively. An unknown path leaves the list empty.
            var reportFolder = ReportsHelper.RootItem.Find(x => x.Path.EqualsX(folderPath, StringComparison.OrdinalIgnoreCase) || x.VirtualPath.EqualsX(folderPath, StringComparison.OrdinalIgnoreCase), true);

            if (reportFolder == null)
                return;

            // The children subscription moves only when the folder object changes. Refreshing the
            // same folder does not stack handlers.
            if (this.SelectedFolder != reportFolder)
            {
                if (this.SelectedFolder != null)
                    this.SelectedFolder.Children.CollectionChanged -= SelectedFolder_Children_CollectionChanged;

                this.SelectedFolder = reportFolder;
                this.SelectedFolder.Children.CollectionChanged += SelectedFolder_Children_CollectionChanged;

                // The breadcrumb handler is detached while CurrentItem is set. Otherwise it would
                // call SetFolder again for the same folder.
                brdcExplorer.CurrentItemChanged -= brdcExplorer_CurrentItemChanged;
                brdcExplorer.CurrentItem = SelectedFolder;
                brdcExplorer.CurrentItemChanged += brdcExplorer_CurrentItemChanged;
            }

            var reportItems = from item in reportFolder.Children where !item.IsFolder select item;

            // Item size comes from the grid. For 1000 wide by 700 high: min is 700, times 0.9
            // gives 630, and the ratio 0.7 exceeds 0.6, so 630 × (1 − 0.1) = 567. For 500 wide by
            // 800 high: 450 × 0.6 = 270. A square grid gets 0.9 × side.
            this.reportPreviewer.Height = Math.Min(this.grdReportPreviewer.ActualHeight, this.grdReportPreviewer.ActualWidth) * 0.9;
            if (this.grdReportPreviewer.ActualHeight < this.grdReportPreviewer.ActualWidth && this.grdReportPreviewer.ActualHeight/this.grdReportPreviewer.ActualWidth > 0.6)
            {
                this.reportPreviewer.Height *= 1 - (this.grdReportPreviewer.ActualHeight / this.grdReportPreviewer.ActualWidth - 0.6);
            }
            else if (this.grdReportPreviewer.ActualHeight > this.grdReportPreviewer.ActualWidth && this.grdReportPreviewer.ActualHeight / this.grdReportPreviewer.ActualWidth > 0.6)
            {
                this.reportPreviewer.Height *= 0.6;
            }

            // All items are square, with this value as both width and height.
            double reportHeigth = this.reportPreviewer.Height;

            foreach (var reportItem in reportItems)
            {
                if (reportItem.IsHidden) continue;
                // DataSet, Image and Resource items are skipped.
                if (reportItem.Type.IsIn(ReportTreeItemType.DataSet, ReportTreeItemType.Image, ReportTreeItemType.Resource)) continue;

                // Each tree item is copied into a view item that shares the SSRS client, so
                // thumbnails can be fetched for it.
                var ri = new ReportsPreviewerItem();
                ri.Width = reportHeigth;
                ri.Height = reportHeigth;
                ri.ImageStretch = Stretch.Uniform;
                ri.SsrsClient = this.clientSSRS;
                ri.Description = reportItem.Description;
                ri.Path = reportItem.Path;
                ri.Name = reportItem.DisplayName;
                ri.FullName = reportItem.FullDisplayName;
                ri.Id = (string)reportItem.ID;
                ri.ModifiedBy = reportItem.ModifiedBy;
                ri.ModifiedDate = reportItem.ModifiedDate;
                ri.CreationDate = reportItem.CreatedDate;
                ri.CreatedBy = reportItem.CreatedBy;
                ri.Hidden = reportItem.IsHidden;
                ri.Size = reportItem.Size;
                ri.Type = reportItem.Type;
                ri.MimeType = reportItem.MimeType;
                ri.VirtualPath = reportItem.VirtualPath;

                ReportItems.Add(ri);

            }

            {
                // The same filtering as the ViewMode setter. A null Filter binds ReportItems
                // directly.
                var items = this._searchFormObject.Filter == null 
                    ? ReportItems 
                    : ReportItems.Where(x => x.Name.Contains(this._searchFormObject.Filter, StringComparison.OrdinalIgnoreCase));

                if (ViewMode == ViewModeEnum.Carousel)
                {
                    reportPreviewer.ItemsSource = items;

                    // The name, slider and description only show when the carousel has items. The
                    // slider runs over indexes from 0 to Count − 1.
                    if (reportPreviewer.Items.Count > 0)
                    {
                        tbReportName.Visibility = Visibility.Visible;
                        slReportSlider.Visibility = Visibility.Visible;
                        tbDescription.Visibility = Visibility.Visible;
                        svDescription.Visibility = Visibility.Visible;
                        slReportSlider.Maximum = reportPreviewer.Items.Count - 1;
                    }
                    else
                    {
                        tbReportName.Visibility = Visibility.Collapsed;
                        slReportSlider.Visibility = Visibility.Collapsed;
                        tbDescription.Visibility = Visibility.Collapsed;
                        svDescription.Visibility = Visibility.Collapsed;
                        slReportSlider.Maximum = 0;
                    }

                    // Reselects the report named by ItemName, for example after SelectedItem moved
                    // to another folder.
                    var ri = reportPreviewer.Items.Cast<ReportsPreviewerItem>().FirstOrDefault(x => x.FullName == this.ItemName);
                    if (ri != null)
                        base.Dispatcher.BeginInvoke(() => { reportPreviewer.SelectedItem = ri; });

                    // The height is set again and layout is invalidated, so the carousel picks up
                    // the size computed above.
                    reportPreviewer.Height = reportHeigth;
                    reportPreviewer.InvalidateMeasure();
                    reportPreviewer.InvalidateArrange();
                    

                }
                else if (ViewMode == ViewModeEnum.Tiles)
                {
                    tilePreviewer.ItemsSource = items;
                }

                // Only reached for a folder that was found. FolderPath is updated last, which the
                // SelectedItem setter compares against.
                this._navigationService.Add(folderPath);
                this.FolderPath = folderPath;
            }
        }



        /// <summary>
        /// Runs when ReportsHelper finishes listing some node's children. The current folder is
        /// found again by path because the tree may have replaced its node.
        /// </summary>
        void ReportsHelper_ListChildrenCompletedEvent(object sender, CompletedEventArgs<Library.ReportTreeItem> e)
        {
            if (this.SelectedFolder == null) return;

            var updatedReportItem = ReportsHelper.RootItem.Find(x => x.Path.EqualsX(this.SelectedFolder.Path, StringComparison.OrdinalIgnoreCase)
                || x.VirtualPath.EqualsX(this.SelectedFolder.VirtualPath, StringComparison.OrdinalIgnoreCase), true);

            // When the same node still exists, the reload happens only if the listed node is that
            // folder or one of its ancestors. Listings elsewhere in the tree are ignored.
            if(this.SelectedFolder == updatedReportItem)
                if(e.Result != this.SelectedFolder && !SelectedFolder.IsDescendantOf(e.Result)) return;

            // If the folder has disappeared, the empty path makes SetFolder clear the list.
            this.FolderPath = updatedReportItem != null ? updatedReportItem.Path : String.Empty;
            this.SetFolder(this.FolderPath);
        }

        void SelectedFolder_Children_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Only removals trigger a reload here. Additions reach the view through
            // ReportsHelper_ListChildrenCompletedEvent.
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
            {
                this.SetFolder(this.FolderPath);
            }
        }
        #endregion

        /// <summary>
        /// Replaces the thumbnail of the carousel item whose Path equals itemPath. It reuses that
        /// item's existing BitmapImage, so an item that has no Image yet is left alone.
        /// </summary>
        public void UpdateThumbnail(string itemPath, byte[] bytes)
        {
            var ri = reportPreviewer.Items.Cast<ReportsPreviewerItem>().FirstOrDefault(x => x.Path == itemPath);

            if (ri == null) return;

            if (ri.Image == null) return;

            this.SetThumbnail(ri.Image, ri, new MemoryStream(bytes));
        }

        /// <summary>
        /// Created in the Loaded handler. A null value makes SetFolder show nothing.
        /// </summary>
        SilverlightSSRS.ReportService.ReportingService2005SoapClient clientSSRS = null;

        #region [Images]
        /// <summary>
        /// Handles resource contents fetched as a thumbnail. GIFs are decoded and only their first
        /// frame is shown. Any other content is loaded into the BitmapImage directly.
        /// </summary>
        void client_GetResourceContentsCompleted(object sender, GetResourceContentsCompletedEventArgs e)
        {
            try
            {
                if (e.Error == null)
                {
                    var userState = e.UserState as object[];
                    // The user state must be an object[] holding the item first and the target
                    // BitmapImage second. Anything else is ignored.
                    if (userState == null || userState.Length < 2) return;
                    var reportItem = userState[0] as ReportsPreviewerItem;
                    var bitmapImage = userState[1] as BitmapImage;

                    // Empty or missing content leaves the item without a thumbnail.
                    if (bitmapImage == null || reportItem == null || e.Result == null || e.Result.Length == 0) return;

                    if (reportItem.FullName.ToLower().EndsWith(".gif"))
                    {
                        System.IO.MemoryStream ms1 = new System.IO.MemoryStream(e.Result);
                        ms1.Seek(0, System.IO.SeekOrigin.Begin);
                        GifImage image1 = GIFDecoder.Decode(ms1);
                        if (image1.Frames.Count > 0)
                            this.SetThumbnail(bitmapImage, reportItem, image1.Frames[0].Image.GetStream());
                    }
                    else
                        this.SetThumbnail(bitmapImage, reportItem, new System.IO.MemoryStream(e.Result));

                    var thumbnailWidth = App.ThumbnailWidth;
                    var thumbnailHeight = App.ThumbnailHeight;

                    // Pixel sizes are read after SetSource, so they are those of the decoded
                    // image.
                    reportItem.PixelWidth = bitmapImage.PixelWidth;
                    reportItem.PixelHeight = bitmapImage.PixelHeight;

                    // IsImage makes grdReportPreviewer_SizeChanged recompute the stretch for this
                    // item later.
                    reportItem.IsImage = true;

                    // A larger image is scaled down with Uniform. A smaller one is shown at its
                    // natural size with None, so it is not enlarged. For example, a 64×64 image in
                    // a 567 square gets None.
                    if (reportItem.PixelHeight > reportItem.Height
                        || reportItem.PixelWidth > reportItem.Width)
                        reportItem.ImageStretch = Stretch.Uniform;
                    else
                        reportItem.ImageStretch = Stretch.None;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Handles item properties whose value holds a base64-encoded thumbnail. The first
        /// non-empty value is decoded and applied.
        /// </summary>
        void client_GetPropertiesCompleted(object sender, GetPropertiesCompletedEventArgs e)
        {
            try
            {
                if (e.Error == null)
                {
                    var userState = e.UserState as object[];
                    if (userState == null || userState.Length < 2) return;
                    var reportItem = userState[0] as ReportsPreviewerItem;
                    var bitmapImage = userState[1] as BitmapImage;

                    if (bitmapImage == null || reportItem == null) return;

                    var p = e.Result;
                    // p[0] must already be non-empty for this block to run, so the loop takes p[0]
                    // and stops.
                    if (p != null && p.Length > 0 && !String.IsNullOrEmpty(p[0].Value))
                    {
                        for (int i = 0; i < p.Length; i++)
                        {
                            var item = p[i];
                            if (!String.IsNullOrEmpty(item.Value))
                            {
                                // Malformed base64 throws here, and the catch below swallows it.
                                var thumbnailRawBytes = Convert.FromBase64String(item.Value);
                                this.SetThumbnail(bitmapImage, reportItem, new System.IO.MemoryStream(thumbnailRawBytes));
                                break;
                            }
                        }
                    }


                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Loads the stream into the BitmapImage and attaches it to the item. Uniform is the
        /// default stretch, and callers may change it afterwards.
        /// </summary>
        void SetThumbnail(BitmapImage image, ReportsPreviewerItem reportItem, System.IO.Stream ms)
        {
            if (reportItem == null || image == null || ms == null) return;

            // Rewinds the stream, because a stream written or decoded by the caller may be
            // positioned at its end.
            ms.Position = 0;
            image.SetSource(ms);

            reportItem.Image = image;
            reportItem.PixelWidth = image.PixelWidth;
            reportItem.PixelHeight = image.PixelHeight;
            reportItem.ImageStretch = Stretch.Uniform;
        }
        #endregion

        void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var border = sender as FrameworkElement;
            if (border == null) return;
            var reportItem = border.Tag as ReportsPreviewerItem;
            // Any click on a carousel item records its FullName. SetFolder reselects it by that
            // name after a reload.
            this.ItemName = reportItem.FullName;

            if (e.ClickCount == 2)
            {
                //IsAnimating
                var item = reportPreviewer.GetItemContainerForObject(reportItem);
                // Double-clicks on an item that is still animating in the carousel are ignored.
                if (item != null && item.IsAnimating) return;

                if (reportItem != null)
                    if (ItemDoubleClicked != null)
                        ItemDoubleClicked(this, this.ItemDoubleClicked.CreateEventArgs(reportItem.Path));
            }
        }

        /// <summary>
        /// Applies the same sizing rule as SetFolder (for example 1000×700 gives 567) to every item
        /// in ReportItems, including items the filter hides.
        /// </summary>
        private void grdReportPreviewer_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.reportPreviewer.Height = Math.Min(this.grdReportPreviewer.ActualHeight, this.grdReportPreviewer.ActualWidth) * 0.9;
            if (this.grdReportPreviewer.ActualHeight < this.grdReportPreviewer.ActualWidth && this.grdReportPreviewer.ActualHeight / this.grdReportPreviewer.ActualWidth > 0.6)
            {
                this.reportPreviewer.Height *= 1 - (this.grdReportPreviewer.ActualHeight / this.grdReportPreviewer.ActualWidth - 0.6);
            }
            else if (this.grdReportPreviewer.ActualHeight > this.grdReportPreviewer.ActualWidth && this.grdReportPreviewer.ActualHeight / this.grdReportPreviewer.ActualWidth > 0.6)
            {
                this.reportPreviewer.Height *= 0.6;
            }

            double reportHeigth = this.reportPreviewer.Height;

            foreach(var reportItem in this.ReportItems)
            {
                reportItem.Height = reportItem.Width = reportHeigth;
                // The stretch is recomputed only for items that received an image through
                // client_GetResourceContentsCompleted. Other thumbnails keep Uniform.
                if(reportItem.IsImage)
                    reportItem.ImageStretch = (reportItem.PixelHeight > reportItem.Height || reportItem.PixelWidth > reportItem.Width) 
                        ? Stretch.Uniform : Stretch.None;
            }
        }

        private void brdcExplorer_CurrentItemChanged(object sender, Telerik.Windows.RadRoutedEventArgs e)
        {
            // Fired by user navigation in the breadcrumb. SetFolder detaches this handler while it
            // sets CurrentItem itself.
            var node = brdcExplorer.CurrentItem as Library.ReportTreeItem;
            if (node != null)
                this.SetFolder(node.VirtualPath ?? node.Path);
        }

        /// <summary>
        /// Keeps the back and forward buttons enabled only when the history allows that move.
        /// </summary>
        void brdcExplorer_NavigationService_CollectionChanged(object sender, EventArgs e)
        {
            this.btnGoBack.IsEnabled = this._navigationService.CanGoBack;
            this.btnGoForward.IsEnabled = this._navigationService.CanGoForward;
        }

        private void txtSearch_DoSearch(object sender, EventArgs e)
        {
            // A null filter returns without rebinding, so the current binding stays as it is.
            if (this._searchFormObject.Filter == null)
                return;

            // Filters by Name, ignoring case, from the full ReportItems. The result is a live
            // query, so later changes to the filter are also seen when the view enumerates it
            // again.
            var items = ReportItems.Where(x => x.Name.Contains(this._searchFormObject.Filter, StringComparison.OrdinalIgnoreCase));

            if (ViewMode == ViewModeEnum.Carousel)
            {
                reportPreviewer.ItemsSource = items;
            }
            else if (ViewMode == ViewModeEnum.Tiles)
            {
                tilePreviewer.ItemsSource = items;
            }
        }

        private void RadTileView_Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ReportsPreviewerItem reportItem = null;
            // A single click does nothing in the tile view. Only a double-click opens the item.
            if (e.ClickCount == 1) return;

            if (e.ClickCount == 2)
            {
                reportItem = ((Image)sender).DataContext as ReportsPreviewerItem;
                if (reportItem == null)
                    return;
                if (ItemDoubleClicked != null)
                    ItemDoubleClicked(this, this.ItemDoubleClicked.CreateEventArgs(reportItem.Path));
            }
        }

        private void ToolbarButton_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Refresh reloads the current folder, which also adds it to the history again.
            if (sender == this.btnRefresh)
                this.SetFolder(this.FolderPath);
            else if (sender == this.btnViewMode)
            {
                // Toggles between the two modes, and Unknown falls back to Carousel.
                if (ViewMode == ViewModeEnum.Carousel)
                    ViewMode = ViewModeEnum.Tiles;
                else if (ViewMode == ViewModeEnum.Tiles)
                    ViewMode = ViewModeEnum.Carousel;
                else
                    ViewMode = ViewModeEnum.Carousel;
            }
            else if (sender == this.btnGoBack)
            {
                // The path returned by GoBack or GoForward goes through SetFolder, which then adds
                // it to the history.
                if (_navigationService.CanGoBack)
                    this.SetFolder(_navigationService.GoBack());
            }
            else if (sender == this.btnGoForward)
            {
                if (_navigationService.CanGoForward)
                    this.SetFolder(_navigationService.GoForward());
            }
        }




        /// <summary>
        /// Steps the carousel back by one and wraps around. With 5 items, index 0 goes to 4.
        /// Nothing happens when there are no items or nothing is selected.
        /// </summary>
        private void btnPrevItem_Click(object sender, RoutedEventArgs e)
        {
            if (this.reportPreviewer.Items.Count == 0)
                return;

            if (this.reportPreviewer.SelectedIndex == -1)
                return;

            if(this.reportPreviewer.SelectedIndex == 0)
                this.reportPreviewer.SelectedIndex = this.reportPreviewer.Items.Count - 1;
            else
                this.reportPreviewer.SelectedIndex -= 1;

            // Stops the repeat timer. While a button is held, the timer callback starts it again
            // after this returns.
            if (_TimerPrev != null)
                _TimerPrev.Change(-1, -1);
        }

        /// <summary>
        /// Steps forward by one and wraps around. With 5 items, index 4 goes to 0.
        /// </summary>
        private void btnNextItem_Click(object sender, RoutedEventArgs e)
        {
            if (this.reportPreviewer.SelectedIndex == -1)
                return;

            if (this.reportPreviewer.SelectedIndex == this.reportPreviewer.Items.Count-1)
                this.reportPreviewer.SelectedIndex = 0;
            else
                this.reportPreviewer.SelectedIndex += 1;

            if (_TimerNext != null)
                _TimerNext.Change(-1, -1);
        }

        /// <summary>
        /// Notifies bindings that DescriptionBorderActualHeight changed. The value is read live
        /// from the border.
        /// </summary>
        private void brdDescription_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.RaisePropertyChanged("DescriptionBorderActualHeight");
        }


        public double DescriptionBorderActualHeight { get { return this.brdDescription.ActualHeight; } }

        /// <summary>
        /// The hold-to-repeat timers are created on first press and stopped with Change(-1, -1).
        /// They run on a thread-pool thread, so their work is marshalled to the UI.
        /// </summary>
        System.Threading.Timer _TimerPrev;
        System.Threading.Timer _TimerNext;
        /// <summary>
        /// Milliseconds, used both as the delay before the first repeat and as the interval between
        /// repeats.
        /// </summary>
        long _TimerDelay = 300;
        /// <summary>
        /// Set on press and cleared on release. The queued callback checks these flags on the UI
        /// thread, so a tick that arrives after release does nothing.
        /// </summary>
        bool _PrevHeld;
        bool _NextHeld;

        private void btnPrevItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Created with an infinite due time, so it does nothing until the Change below starts
            // it.
            if (_TimerPrev == null)
                _TimerPrev = new System.Threading.Timer((state) =>
                {
                    base.Dispatcher.BeginInvoke(() =>
                    {
                        if (!_PrevHeld) return;
                        // The timer is stopped while the step runs and then restarted. This keeps
                        // ticks from piling up if the UI is slow.
                        _TimerPrev.Change(-1, -1);
                        btnPrevItem_Click(btnPrevItem, new RoutedEventArgs());

                        _TimerPrev.Change(_TimerDelay, _TimerDelay);

                    });
                }, this, -1, -1);

            _PrevHeld = true;
            // While the button is held, each 300 ms step moves the carousel back by one item.
            _TimerPrev.Change(_TimerDelay, _TimerDelay);
        }

        private void btnPrevItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Clearing the flag before stopping the timer makes a tick that is already queued
            // return without stepping.
            _PrevHeld = false;
            if (_TimerPrev != null)
                _TimerPrev.Change(-1, -1);
        }

        private void btnNextItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Mirror of the Prev timer. Each tick moves the carousel forward by one while the
            // button is held.
            if (_TimerNext == null)
                _TimerNext = new System.Threading.Timer((state) =>
                {
                    base.Dispatcher.BeginInvoke(() =>
                    {
                        if (!_NextHeld) return;
                        _TimerNext.Change(-1, -1);
                        btnNextItem_Click(btnNextItem, new RoutedEventArgs());

                        _TimerNext.Change(_TimerDelay, _TimerDelay);

                    });
                }, this, -1, -1);

            _NextHeld = true;
            _TimerNext.Change(_TimerDelay, _TimerDelay);
        }

        private void btnNextItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _NextHeld = false;
            if (_TimerNext != null)
                _TimerNext.Change(-1, -1);
        }

        /// <summary>
        /// Folder-path history for back and forward. Its CollectionChanged event updates the
        /// enablement of the back and forward buttons.
        /// </summary>
        public NavigationService<String> _navigationService = new NavigationService<String>();

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(String propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Must be called to release the static ReportsHelper subscription. Otherwise the static
        /// event keeps this control alive. Timers are disposed and set to null, so a later press
        /// creates new ones.
        /// </summary>
        public void Dispose()
        {
            ReportsHelper.ListChildrenCompletedEvent -= ReportsHelper_ListChildrenCompletedEvent;
            if (this.SelectedFolder != null)
                this.SelectedFolder.Children.CollectionChanged -= SelectedFolder_Children_CollectionChanged;

            if (_TimerPrev != null)
            {
                _TimerPrev.Dispose();
                _TimerPrev = null;
            }

            if (_TimerNext != null)
            {
                _TimerNext.Dispose();
                _TimerNext = null;
            }
        }

        #region [Nested Entities]
        /// <summary>
        /// Binding source for the search box. Filter stays null until it is first set.
        /// </summary>
        public class SearchFormEntity : System.ComponentModel.INotifyPropertyChanged
        {
            string _Filter;
            public string Filter
            {
                get { return this._Filter; }
                set
                {
                    // The equality check raises PropertyChanged only when the text really changes.
                    if (!Equals(_Filter, value))
                    {
                        _Filter = value;
                        this.RaisePropertyChanged("Filter");
                    }
                }
            }

            #region [INotifyPropertyChanged Members]
            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

            protected void RaisePropertyChanged(String propertyName)
            {
                if (this.PropertyChanged != null)
                    this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
            #endregion
        }
        #endregion
    }
}
