/*
 * Turns a serialized dashboard definition into live controls and turns a free-form designer back
 * into bytes. LoadDashboardFromBytes deserializes a Dashboard and branches on DashboardType:
 * FreeForm fills a DashboardCanvasDesigner with one control per DashboardItem, GridLayout builds a
 * DashboardGridDesigner of rows, columns, splitters and cells, and any other type yields an empty
 * Canvas. Each free-form control keeps its persisted state in Tag (AppOptions, GaugeDefinition,
 * raw bytes or a DashboardElementTag), and SaveDashboardToBytes reads those same Tags back, so
 * both methods must agree on the Tag type used for each item type. Report viewers and report loads
 * drive one app-wide progress indicator through SetProgress.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows;
using System.Windows.Media.Imaging;
using System.IO;
using System.Linq;
using SilverlightBI.Library;
using TalteVo = SilverlightBI.Library.TalteVo;
using SilverlightSSRS;
using SilverlightBI.Views;
using SilverlightOlap;
using SilverlightMaps;
using SilverlightBI.Helpers;
using SilverlightBI.Controls;
using SilverlightGauges;

namespace SilverlightBI.Utils
{
    /// <summary>
    /// Only fields marked DataMember are serialized; every field of this class is marked, so the
    /// whole layout round-trips through TalteVo.
    /// </summary>
    [DataContract]
    public class Dashboard
    {
        /// <summary>
        /// Chooses the loading branch: FreeForm or GridLayout. Any other value makes
        /// LoadDashboardFromBytes return an empty Canvas. SaveDashboardToBytes always writes
        /// FreeForm.
        /// </summary>
        [DataMember]
        public DashboardTypes DashboardType;

        /// <summary>
        /// First gradient stop, at offset 0. When the designer background is a solid brush, saving
        /// stores the same color here and in Background2.
        /// </summary>
        [DataMember]
        public Color Background = Colors.Transparent;
        /// <summary>
        /// Second gradient stop, at offset 1. With the defaults the background fades from
        /// transparent to white.
        /// </summary>
        [DataMember]
        public Color Background2 = Colors.White;
        /// <summary>
        /// Gradient direction in relative coordinates. The defaults (0.5,0) to (0.5,1) give a
        /// top-to-bottom gradient.
        /// </summary>
        [DataMember]
        public Point StartPoint = new Point(0.5, 0);

        [DataMember]
        public Point EndPoint = new Point(0.5, 1);

        /// <summary>
        /// Auto-play interval shared by every auto filter. It is saved from the numeric up-down as
        /// an int, so any fractional part is dropped.
        /// </summary>
        [DataMember]
        public int PlayInterval = 0;
        /// <summary>
        /// Read only by the GridLayout branch. Each value is a size, and a value of exactly 1.0 has
        /// a special meaning there; the save path never fills this field.
        /// </summary>
        [DataMember]
        public double[] RowDefinitions;
        /// <summary>
        /// Column counterpart of RowDefinitions, with the same 1.0 rule.
        /// </summary>
        [DataMember]
        public double[] ColumnDefinitions;
        /// <summary>
        /// Free-form: mirrored to the designer's AutoSize menu check. Grid layout: copied to the
        /// grid designer's AutoSize.
        /// </summary>
        [DataMember]
        public bool AutoSize;
        /// <summary>
        /// One state per AutoFilter in the designer's filter panel. A null list on load hides the
        /// play-interval panel.
        /// </summary>
        [DataMember]
        public List<AutoFilterState> AutoFiltersState = new List<AutoFilterState>();

        /// <summary>
        /// One entry per dashboard element. The meaning of TypeID, RawBytes and Content depends on
        /// the type of the element.
        /// </summary>
        [DataMember]
        public List<DashboardItem> Items = new List<DashboardItem>();

        /// <summary>
        /// Rebuilds a dashboard from bytes. For FreeForm it fills canvasReceiver, or a new designer
        /// when that is null, and returns it. For GridLayout it returns a new grid designer.
        /// Otherwise it returns an empty Canvas. isInShowMode turns off dropping, and source
        /// becomes the root Tag. The bytes parameter is reused later as a scratch buffer for
        /// decoded media.
        /// </summary>
        public static FrameworkElement LoadDashboardFromBytes(DashboardCanvasDesigner canvasReceiver, ReportTreeItem source, byte[] bytes, bool IsCompressed, bool isInShowMode)
        {
            Dashboard dbDefinition = TalteVo.CreateObjectFromBytes<Dashboard>(bytes, IsCompressed); ;
            // The free-form branch ends in its own return, so the grid check below runs only for
            // other dashboard types.
            if (dbDefinition.DashboardType == DashboardTypes.FreeForm)
            {
                // A null receiver happens when nested dashboards are loaded, because the SubRS
                // branch calls this method with no designer.
                if(canvasReceiver == null)
                    canvasReceiver = new DashboardCanvasDesigner();

                // The save path reads this check box back through IsChecked.Value, so the flag
                // round-trips through the menu.
                canvasReceiver.menuAutoSize.IsChecked = dbDefinition.AutoSize;

                // Two stops at offsets 0 and 1 rebuild the saved gradient. Saving reads the first
                // two stops and the points back from this brush.
                LinearGradientBrush oLinearGradientBrush = new LinearGradientBrush();
                oLinearGradientBrush.GradientStops.Add(new GradientStop() { Color = dbDefinition.Background });
                oLinearGradientBrush.GradientStops.Add(new GradientStop() { Color = dbDefinition.Background2, Offset = 1 });
                oLinearGradientBrush.StartPoint = dbDefinition.StartPoint;
                oLinearGradientBrush.EndPoint = dbDefinition.EndPoint;

                canvasReceiver.grdMain.Background = oLinearGradientBrush;

                // In show mode dropping is disabled, so nothing new can be placed on the canvas.
                canvasReceiver.IsInShowMode = isInShowMode;
                canvasReceiver.AllowDrop = !isInShowMode;
                canvasReceiver.Tag = source;
                // A null filter list is replaced so later code never sees null, and the
                // play-interval panel stays hidden because there are no filters.
                if (dbDefinition.AutoFiltersState == null)
                {
                    dbDefinition.AutoFiltersState = new List<AutoFilterState>();
                    canvasReceiver.spPlayInterval.Visibility = Visibility.Collapsed;
                }
                else
                {
                    foreach (var s in dbDefinition.AutoFiltersState)
                    {
                        // Filter options are always read as compressed, matching the save path,
                        // which always writes them with compression on whatever isCompressed is.
                        // Empty or missing bytes give null options.
                        var options = s.OptionsBytes != null && s.OptionsBytes.Length > 0 ? TalteVo.CreateObjectFromBytes<AppOptions>(s.OptionsBytes, true) : null;

                        // Each filter gets the designer, its options, its saved state, its
                        // subspace and the shared play interval. The State object becomes the
                        // filter's live state, which saving writes back.
                        var autoFilter = new AutoFilter(canvasReceiver, options, s, s.filterSubspace, dbDefinition.PlayInterval);
                        // Every filter's selection change goes to one designer handler, so the
                        // dashboard reacts to any filter.
                        autoFilter.SelectionChanged += new System.EventHandler(canvasReceiver.AutoFilter_SelectionChanged);
                        autoFilter.chkShowScrollbar.Visibility = Visibility.Visible;
                        autoFilter.chkUseForFiltering.IsChecked = true;
                        canvasReceiver.spAutoFilter.Children.Add(autoFilter);

                        // While filters are being added, any non-visible panel state is set to
                        // Collapsed. The panel is shown only after the loop, once at least one
                        // filter exists.
                        if (canvasReceiver.spPlayInterval.Visibility != Visibility.Visible)
                        {
                            canvasReceiver.spPlayInterval.Visibility = Visibility.Collapsed;
                        }

                        // Each filter subscribes to the shared interval control, so one change of
                        // the interval reaches all filters.
                        canvasReceiver.nudAutoPlayInterval.ValueChanged += autoFilter.AutoPlayIntervalChanged;

                        // An empty member dictionary means no members were saved for this filter,
                        // so it requests its hierarchy members. A filter saved with members skips
                        // that request.
                        if (s.DictionaryCollection.Count == 0)
                        {
                            autoFilter.GetHierarchyMembers();
                        }
                    }

                    // The tooltip and the MDX query are built only after all filters are in the
                    // panel, so the query can take every filter into account. With no filters, no
                    // query is sent here.
                    if (canvasReceiver.spAutoFilter.Children.Count > 0)
                    {
                        canvasReceiver.spPlayInterval.Visibility = Visibility.Visible;
                        canvasReceiver.SetAllFilterTooltip();
                        canvasReceiver.BuildAndExecuteMdx();
                    }
                }
                // The saved interval is set after every filter has subscribed to ValueChanged, so
                // a change in value here reaches them.
                canvasReceiver.nudAutoPlayInterval.Value = dbDefinition.PlayInterval;
                // Each item yields at most one element. Branches that continue skip the item
                // entirely. Branches that leave element null still reach AddDashboardElement with
                // null.
                foreach (DashboardItem di in dbDefinition.Items)
                {
                    FrameworkElement element = null;

                    // Server items are OLAP grids. Their AppOptions go into Tag, where saving
                    // expects them.
                    if (di.TypeID == ReportTreeItemType.Server) // OLAP Grid
                    {
                        GridEx gridEx = new GridEx();
                        if (di.RawBytes != null && di.RawBytes.Length > 0)
                        {
                            AppOptions options = TalteVo.CreateObjectFromBytes<AppOptions>(di.RawBytes, di.IsCompressed);
                            // The first AppOptions loaded by a grid, chart or map becomes the
                            // designer-wide default. Later items never overwrite it.
                            if (canvasReceiver.appOptions == null)
                            {
                                canvasReceiver.appOptions = options;
                            }
                            gridEx.Tag = options;
                        }
                        
                        // The XMLA request is sent even when there were no option bytes, in which
                        // case the grid's Tag is null.
                        canvasReceiver.MakeXmlaRequest(gridEx);
                        element = gridEx;
                    }
                    else if (di.TypeID == ReportTreeItemType.Report) // Gauge
                    {
                        // Report items are gauges. Both the definition and the created gauge must
                        // be non-null, or the item is skipped.
                        Gauge gauge = null;
                        GaugeDefinition gde = null;

                        if (di.RawBytes != null && di.RawBytes.Length > 0)
                        {
                            gde = TalteVo.CreateObjectFromBytes<GaugeDefinition>(di.RawBytes, di.IsCompressed);

                            if (gde == null)
                                continue;

                            // The definition is marked initialized before the gauge is created
                            // from its template.
                            gde.IsInited = true;
                            // IsLinear picks a linear or a circular gauge, built from the saved
                            // template ID at the item's size.
                            if (gde.IsLinear)
                            {
                                gauge = canvasReceiver.CreateNewLinearGauge(gde.TemplateID, di.Width, di.Height);
                            }
                            else
                            {
                                gauge = canvasReceiver.CreateNewCircularGauge(gde.TemplateID, di.Width, di.Height);
                            }
                        }
                        if (gauge == null || gde == null)
                            continue;

                        // Saving casts the gauge's Tag back to GaugeDefinition, so the definition
                        // must be stored here.
                        gauge.Tag = gde;
                        gauge.Width = di.Width;
                        gauge.Height = di.Height;
                        // Values are initialized before the XMLA request is sent for the gauge.
                        canvasReceiver.InitGaugeValues(gauge);
                        canvasReceiver.MakeXmlaRequest(gauge);
                        element = gauge;
                    }
                    else if (di.TypeID == ReportTreeItemType.Chart)  // Multi Chart
                    {
                        // A chart without option bytes, or whose options fail to deserialize to
                        // non-null, is skipped.
                        if (di.RawBytes == null || di.RawBytes.Length == 0)
                            continue;

                        var options = TalteVo.CreateObjectFromBytes<SilverlightOlap.AppOptions>(di.RawBytes, di.IsCompressed);
                        if (options == null)
                            continue;

                        if (canvasReceiver.appOptions == null)
                        {
                            canvasReceiver.appOptions = options;
                        }

                        // The designer is passed as the IMainPage the chart works against. Saving
                        // later reads ChartOptions from the control, not its Tag.
                        ChartControl chartControl = new ChartControl((SilverlightOlap.IMainPage)canvasReceiver, false);
                        // Clearing the backgrounds of the chart, its chart area and its splitter
                        // lets the dashboard gradient show through.
                        chartControl.Background = null;
                        chartControl.ChartBackground.Background = null;
                        chartControl.Splitter.Background = null;

                        chartControl.SetMultiChartVisibility(Visibility.Visible);
                        // The chart is refreshed from the saved options before its XMLA request is
                        // sent.
                        chartControl.RefreshChart(options);
                        canvasReceiver.MakeXmlaRequest(chartControl);
                        element = chartControl;
                    }
                    else if (di.TypeID == ReportTreeItemType.Map) // Map
                    {
                        // A map without option bytes, or whose options fail to deserialize to
                        // non-null, is skipped.
                        if (di.RawBytes == null || di.RawBytes.Length == 0)
                            continue;                        

                        var options = TalteVo.CreateObjectFromBytes<SilverlightOlap.AppOptions>(di.RawBytes, di.IsCompressed);

                        if (options == null)
                            continue;

                        if (canvasReceiver.appOptions == null)
                        {
                            canvasReceiver.appOptions = options;
                        }
                        var mapControl = new Map();
                        // Bing usage, caching, visibility and token come from current application
                        // settings, not from the saved options.
                        mapControl.UseBingMaps = App.TheApp.UseBingMaps;
                        mapControl.Configuration.UseCache = App.TheApp.UseMapCaching;
                        mapControl.SetBingMapOptions(App.TheApp.BingMapsVisibility, App.TheApp.BingMapsToken);
                        // The XML map list is loaded only for non-GIS maps.
                        if (!options.UseGIS)
                            mapControl.LoadXmlMapsList();
                        // Saved name mappings and markers replace the defaults only when present.
                        if (options.MapNamesMapping != null)
                            mapControl.Configuration.NamesMapping = options.MapNamesMapping;
                        if (options.MapMarkers != null)
                            mapControl.Configuration.MapMarkers = options.MapMarkers;
                        // The maps location always comes from the application, so any value stored
                        // in the options is overwritten.
                        options.MapsLocationURL = App.TheApp.MapsLocationURL;

                        // Tag must hold the AppOptions, because saving reads them back from Tag to
                        // store names, markers and map state.
                        mapControl.Tag = options;
                        // State is restored after Tag and configuration are set and before the
                        // data request is sent.
                        DashboardCanvasDesigner.RestoreMapStateFromOptions(mapControl, options);
                        canvasReceiver.MakeXmlaRequest(mapControl);
                        element = mapControl;
                    }
                    // This if starts a second chain, separate from the one above.
                    if (di.TypeID == ReportTreeItemType.TextBlock) // Text Block
                    {
                        // Defaults are wrapping and left alignment. A saved definition overrides
                        // them.
                        var txtResult = new TextBlock() { TextWrapping = TextWrapping.Wrap, TextAlignment = TextAlignment.Left };
                        if (di.RawBytes != null && di.RawBytes.Length > 0)
                        {
                            TextBlockDefinition tb = TalteVo.CreateObjectFromBytes<TextBlockDefinition>(di.RawBytes, di.IsCompressed);
                            txtResult.Text = tb.Text;
                            // Bold is stored as ExtraBold. Saving treats any weight other than
                            // Normal as bold, so the flag survives a round trip.
                            txtResult.FontWeight = tb.Bold ? FontWeights.ExtraBold : FontWeights.Normal;
                            txtResult.FontStyle = tb.Italic ? FontStyles.Italic : FontStyles.Normal;
                            // A null font keeps the default family, and a size of zero or less
                            // keeps the default size.
                            if (tb.Font != null)
                                txtResult.FontFamily = new FontFamily(tb.Font);
                            if(tb.FontSize > 0)
                                txtResult.FontSize = tb.FontSize;
                            // The foreground is always a SolidColorBrush, which saving casts back
                            // to read its color.
                            txtResult.Foreground = new SolidColorBrush(tb.TextColor);
                            txtResult.TextAlignment = tb.Alignment;
                        }

                        element = txtResult;
                    }
                    else if (di.TypeID == ReportTreeItemType.Rectangle) // Rectangle
                    {
                        // Rectangle definitions that fail to deserialize are ignored, and a
                        // default RectangleDefinition is used, so a rectangle is always produced.
                        RectangleDefinition oRectangleDefinition = null;
                        try
                        {
                            if (di.RawBytes != null && di.RawBytes.Length > 0)
                            {
                                oRectangleDefinition = TalteVo.CreateObjectFromBytes<RectangleDefinition>(di.RawBytes, di.IsCompressed);
                            }
                        }
                        catch  { }
                        if(oRectangleDefinition == null)
                            oRectangleDefinition = new RectangleDefinition();

                        // The rectangle is itself a Border. Saving recognizes it when a Border is
                        // the child of the element's wrapper Border.
                        element = new Border()
                            {
                                Background = new SolidColorBrush(oRectangleDefinition.BackgroundColor),
                                BorderThickness = oRectangleDefinition.BorderTickness,
                                BorderBrush = new SolidColorBrush(oRectangleDefinition.BorderBrushColor),
                                CornerRadius = oRectangleDefinition.CornerRadius
                            };
                    }
                    else if (di.TypeID == ReportTreeItemType.File) // Image
                    {
                        // Images need raw bytes. GetImage decodes them without decompression,
                        // matching the uncompressed bytes that saving writes.
                        if (di.RawBytes == null || di.RawBytes.Length == 0)
                            continue;
                        var image = DashboardCanvasDesigner.GetImage(di.RawBytes);
                        if (image != null)
                        {
                            // The original bytes are kept in Tag, because saving writes the image
                            // back from Tag instead of re-encoding it.
                            image.Tag = di.RawBytes;
                            element = image;
                        }
                    }
                    else if (di.TypeID == ReportTreeItemType.xaml) // XAML-изображение
                    {
                        // Missing content is passed to XamlReader as an empty string. Only a
                        // FrameworkElement result is tagged and stretched.
                        string xaml = (di.Content == null ? "" : di.Content);
                        var obj = XamlReader.Load(xaml) as FrameworkElement;
                        if (obj != null)
                        {
                            // The XAML text is stored in a DashboardElementTag, and saving casts
                            // its Content back to string.
                            obj.Tag = new DashboardElementTag()
                            {
                                TypeID = di.TypeID,
                                Content = xaml
                            };
                            // Stretching lets the loaded XAML fill whatever size its host gives
                            // it.
                            obj.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                            obj.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
                        }

                        element = obj;
                    }
                    else if (di.TypeID == ReportTreeItemType.Tiff) // Image TIFF
                    {
                        // TIFF items need raw bytes. Busy, idle, error and message events go to
                        // the static handlers below, and the viewer's own messages are turned off.
                        if (di.RawBytes == null || di.RawBytes.Length == 0)
                            continue;
                        var reportViewer = new TiffViewer(false);
                        reportViewer.Background = new SolidColorBrush(Colors.White);
                        reportViewer.OnBusy += new MessageEventHandler(reportViewer_ControlIsBusyEvent);
                        reportViewer.OnIdle += new MessageEventHandler(reportViewer_ControlIsIdleEvent);
                        reportViewer.ShowMessages = false;
                        reportViewer.OnError += new MessageEventHandler(reportViewer_ErrorEvent);
                        reportViewer.OnMessage += new MessageEventHandler(reportViewer_MessageEvent);
                        // The display name and description come from the dashboard source when
                        // there is one, otherwise from the item's own display name with no
                        // description.
                        reportViewer.LoadReportFromBytes(di.RawBytes, false, source != null ? source.DisplayName : di.DisplayName, source != null ? source.Description : null, source);

                        // The TIFF bytes are kept in Tag. Saving writes them back uncompressed.
                        reportViewer.Tag = new DashboardElementTag()
                        {
                            TypeID = di.TypeID,
                            Content = di.RawBytes
                        };

                        // Dashboard mode follows the designer's show mode.
                        reportViewer.InDashboardMode = canvasReceiver.IsInShowMode;
                        element = reportViewer;
                    }
                    else if (di.TypeID == ReportTreeItemType.SubRS) // Nested dashboard
                    {
                        // A nested dashboard needs raw bytes. The recursive call returns its own
                        // designer, which becomes this item's element.
                        if(di.RawBytes == null || di.RawBytes.Length == 0)
                            continue;

                        // Nested dashboards are always rebuilt in show mode on a fresh designer
                        // with no source.
                        FrameworkElement control = LoadDashboardFromBytes(null, null, di.RawBytes, di.IsCompressed, true);
                        if (control != null)
                        {
                            // The Tag keeps the nested dashboard's raw bytes, which saving writes
                            // back flagged as compressed.
                            control.Tag = new DashboardElementTag()
                            {
                                TypeID = di.TypeID,
                                Content = di.RawBytes
                            };
                            element = control;
                        }
                    }                   
                    else if (di.TypeID == ReportTreeItemType.RS || di.TypeID == ReportTreeItemType.RSM) // ReportServer (SSRS-2005) report
                    {
                        // RSM items, and any item with extension "rsr", carry a serialized report
                        // definition in RawBytes. Plain RS items use Content as the report path.
                        RSReportDefinition rd = null; ;

                        if (di.TypeID == ReportTreeItemType.RSM || di.Extension == "rsr")
                        {
                            if(di.RawBytes == null || di.RawBytes.Length == 0)
                                continue;
                            rd = RSReportDefinition.CreateObjectFromBytes(di.RawBytes, di.IsCompressed);
                        }
                        

                        // Without a definition, the endpoint is the application's SSRS endpoint,
                        // lowercased, with "reportservice2005.asmx" removed. An endpoint ending in
                        // ReportService2005.asmx is reduced to its lowercased base path, and a
                        // null endpoint becomes an empty string.
                        var reportViewer = new ReportViewer(rd != null ? rd.SSRSEndpoint: (App.TheApp.SSRSEndpoint ?? "").ToLower().Replace("ReportService2005.asmx".ToLower(), ""), true);
                        reportViewer.Background = new SolidColorBrush(Colors.White);
                        reportViewer.OnBusy += new MessageEventHandler(reportViewer_ControlIsBusyEvent);
                        reportViewer.OnIdle += new MessageEventHandler(reportViewer_ControlIsIdleEvent);
                        reportViewer.ShowMessages = false;
                        reportViewer.OnError += new MessageEventHandler(reportViewer_ErrorEvent);
                        reportViewer.OnMessage += new MessageEventHandler(reportViewer_MessageEvent);

                        if (rd != null)
                        {
                            // Zoom, report URL with parameters and the current page are restored
                            // from the definition. The page is set after LoadReport is called.
                            reportViewer.SSRSEndpoint = rd.SSRSEndpoint;
                            reportViewer.SetZoomLevel(rd.ZoomFactor);
                            reportViewer.LoadReport(rd.ReportURL, rd.Parameters);
                            reportViewer.CurrentPage = rd.CurrentPage;
                            // The Tag holds the raw definition bytes, so it is typed RSM and
                            // saving chooses the RSM branch (raw bytes).
                            reportViewer.Tag = new DashboardElementTag()
                            {
                                TypeID = ReportTreeItemType.RSM,
                                Content = di.RawBytes
                            };
                        }
                        else
                        {
                            // A plain RS item is skipped when it has no report path or the
                            // application has no SSRS endpoint.
                            if (string.IsNullOrWhiteSpace(di.Content) || string.IsNullOrWhiteSpace(App.TheApp.SSRSEndpoint))
                                continue;
                            reportViewer.SSRSEndpoint = App.TheApp.SSRSEndpoint.ToLower().Replace("ReportService2005.asmx".ToLower(), "");
                            reportViewer.SetZoomLevel(1);
                            // Tag is set before the report loads. Content is the report path
                            // string, which saving writes back as an RS item.
                            reportViewer.Tag = new DashboardElementTag()
                            {
                                TypeID = di.TypeID,
                                Content = di.Content
                            };
                            reportViewer.LoadReport(di.Content);
                        }

                        // Every SSRS viewer in a dashboard hides its parameter panel and save
                        // button, and gets zero-height toolbar and parameter rows. Its size comes
                        // from the item.
                        reportViewer.InDashboardMode = true;
                        reportViewer.pnlParameters.Visibility = System.Windows.Visibility.Collapsed;
                        reportViewer.SaveButtonVisibility = System.Windows.Visibility.Collapsed;
                        reportViewer.Toolbar.Height = new GridLength(0);
                        reportViewer.Parameters.Height = new GridLength(0);
                        reportViewer.Width = di.Width;
                        reportViewer.Height = di.Height;
                        element = reportViewer;
                    }
                    else if (di.TypeID == ReportTreeItemType.DM) // DataMining report
                    {
                        // Data mining items need raw bytes. OpenReport may return null, in which
                        // case element stays null.
                        if(di.RawBytes == null || di.RawBytes.Length == 0)
                            continue;

                        SilverlightDM.AppOptions dmAppOptions = SilverlightDM.AppOptions.CreateObjectFromBytes(di.RawBytes, di.IsCompressed);
                        FrameworkElement obj = SilverlightDM.MainControl.OpenReport(canvasReceiver, dmAppOptions);
                        if (obj != null)
                        {
                            // The options object itself is the Tag content. Saving calls
                            // SaveReportToBytes on it with the current compression flag.
                            obj.Tag = new DashboardElementTag()
                            {
                                TypeID = di.TypeID,
                                Content = dmAppOptions
                            }; ;
                            element = obj;
                        }
                    }
                    else if (di.TypeID == ReportTreeItemType.Video || di.TypeID == ReportTreeItemType.Audio)
                    {
                        // Media content is base64 text. Any decoding or media failure is
                        // swallowed, and element stays null.
                        if (!string.IsNullOrEmpty(di.Content))
                        {
                            try
                            {
                                // This overwrites the method's bytes parameter. The dashboard has
                                // already been deserialized from it, and this branch is the only
                                // later reader.
                                bytes = Convert.FromBase64String(di.Content);
                                if (bytes.Length > 0)
                                {
                                    MediaElement mEl = new MediaElement();
                                    // When playback ends the element is stopped and played again,
                                    // so the media loops.
                                    mEl.MediaEnded += delegate(object s1, RoutedEventArgs e1)
                                    {
                                        if (s1 == null || !(s1 is MediaElement))
                                            return;

                                        ((MediaElement)s1).Stop();
                                        ((MediaElement)s1).Play();
                                    };
                                    mEl.SetSource(new MemoryStream(bytes));
                                    // The decoded bytes go into Tag, and saving re-encodes them to
                                    // base64.
                                    mEl.Tag = new DashboardElementTag()
                                    {
                                        TypeID = di.TypeID,
                                        Content = bytes
                                    };
                                    element = mEl;
                                }
                            }
                            catch { }
                        }
                    }
                    else if (di.ReportID > -1 && source != null && App.TheApp.ReportTreeRootItem != null)
                    {
                        var dashboardHelper = ReportsHelper.CreateInstance();
                        var reportItem = App.TheApp.ReportTreeRootItem.Find(x => x.ID == di.ReportID, true);
                        // Progress is shown before the request. The completion handler hides it
                        // before checking for errors.
                        SetProgress(true);
                        // The dashboard type is captured once, for use in the completion handler.
                        var isFreeFormLoad = dbDefinition.DashboardType == DashboardTypes.FreeForm;
                        dashboardHelper.GetReportDefinitionCompleted += delegate(object s1, CompletedEventArgs e1)
                        {
                            SetProgress(false);
                            if (e1.Error != null)
                            {
                                MessageWindow.ShowError(e1.Error, "Load Dashboard");
                                return;
                            }
                            if (e1.Result == null)
                            {
                                MessageWindow.ShowInformation(TalteVo.Translate("rsReportIsEmpty", "The Report is empty"), TalteVo.Translate("rsInformation", "Information"));
                                return;
                            }
                            // The dashboard type was captured when the handler was registered.
                            if (isFreeFormLoad)
                            {
                                // In free-form results are loaded only when the item's Tag is a
                                // PopupWindow. This branch does not set that Tag itself.
                                if (di.Tag is PopupWindow)
                                    LoadReportResults(canvasReceiver.DashboardCanvas, source, di, (byte[])e1.Result, isInShowMode);
                            }
                            else
                            {
                                if (di.Tag is GridItem)
                                    LoadReportResults(source, di, (byte[])e1.Result, isInShowMode);
                            }
                        };
                        // The request is sent only when the tree contains the report ID.
                        if (reportItem != null)
                            dashboardHelper.GetReportDefinition(reportItem, null);
                    }

                    // Every item not skipped by continue is placed at its saved position, size and
                    // z-index.
                    canvasReceiver.AddDashboardElement(element, new Point(di.Left, di.Top), di.Width, di.Height, di.ZIndex, false);
                }

                // Z-indexes are normalized after all items are added. Saving normalizes again
                // before it reads them.
                DragResizeManager.NormalizeZIndexes(canvasReceiver.DashboardCanvas);

                return canvasReceiver;
            }
            if (dbDefinition.DashboardType == DashboardTypes.GridLayout)
            {
                // The grid designer gets the same gradient as the free-form designer, applied
                // directly to its Background.
                var dashboard = new DashboardGridDesigner();
                dashboard.AutoSize = dbDefinition.AutoSize;

                LinearGradientBrush oLinearGradientBrush = new LinearGradientBrush();
                oLinearGradientBrush.GradientStops.Add(new GradientStop() { Color = dbDefinition.Background});
                oLinearGradientBrush.GradientStops.Add(new GradientStop() { Color = dbDefinition.Background2, Offset = 1 });
                oLinearGradientBrush.StartPoint = dbDefinition.StartPoint;
                oLinearGradientBrush.EndPoint = dbDefinition.EndPoint;

                dashboard.Background = oLinearGradientBrush;

                dashboard.Tag = source;
                // A value of exactly 1.0 means Auto, except at index 1, where it means one star.
                // Any other value is a star weight. Example: [1.0, 1.0, 2.0] gives Auto, 1*, 2*.
                for (int i = 0; i < dbDefinition.RowDefinitions.Length; i++)
                {
                    dashboard.RowDefinitions.Add(new System.Windows.Controls.RowDefinition()
                    {
                        Height = new System.Windows.GridLength(dbDefinition.RowDefinitions[i], 
                        dbDefinition.RowDefinitions[i] == 1.0 ? (i == 1 ? GridUnitType.Star: GridUnitType.Auto): GridUnitType.Star)
                    });
                }
                // Columns follow the same rule as rows: [1.0, 1.0, 0.5] gives Auto, 1*, 0.5*.
                for (int i = 0; i < dbDefinition.ColumnDefinitions.Length; i++)
                {
                    dashboard.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition()
                    {
                        Width = new System.Windows.GridLength(dbDefinition.ColumnDefinitions[i], 
                        dbDefinition.ColumnDefinitions[i] == 1.0 ? (i == 1 ? GridUnitType.Star : GridUnitType.Auto) : GridUnitType.Star)
                    });
                }
                foreach (DashboardItem di in dbDefinition.Items)
                {
                    // ReportID -2 marks a splitter. Server-typed splitters stretch vertically and
                    // center horizontally. All other types stretch horizontally and center
                    // vertically.
                    if (di.ReportID == -2)
                    {
                        ExtendedGridSplitter gridSplitter = new ExtendedGridSplitter()
                            {
                                SplitterType = di.TypeID,
                                VerticalAlignment = di.TypeID == ReportTreeItemType.Server ? VerticalAlignment.Stretch : VerticalAlignment.Center,
                                HorizontalAlignment = di.TypeID == ReportTreeItemType.Server ? HorizontalAlignment.Center : HorizontalAlignment.Stretch,
                                ShowsPreview = true
                            };
                        // The splitter is added first and then given its row, column and spans.
                        dashboard.Children.Add(gridSplitter);
                        Grid.SetRow(gridSplitter, di.Row);
                        Grid.SetColumn(gridSplitter, di.Column);
                        Grid.SetRowSpan(gridSplitter, di.RowSpan);
                        Grid.SetColumnSpan(gridSplitter, di.ColumnSpan);
                    }
                    else
                    {
                        // Every non-splitter item becomes a GridItem cell that stretches over its
                        // grid area. In show mode dropping is disabled again after construction.
                        GridItem gridItem = new GridItem(isInShowMode) { VerticalAlignment = VerticalAlignment.Stretch, HorizontalAlignment = HorizontalAlignment.Stretch };
                        if (isInShowMode)
                            gridItem.AllowDrop = false;
                        if (di.TypeID == ReportTreeItemType.Report)
                        {
                            // Setting di.Tag to the cell is what makes the GridItem check below
                            // succeed, so the results load right away with no bytes.
                            di.Tag = gridItem;
                            // The cell's Tag is a TreeItem copying the item's identity and path
                            // fields.
                            gridItem.Tag = new TreeItem()
                            {
                                TypeID = di.TypeID,
                                Content = di.Content,
                                DisplayName = di.DisplayName,
                                RID = di.RID,
                                Path = di.Path,
                                FullPath = di.FullPath,
                                Extension = di.Extension
                            };
                            if (di.Tag is GridItem)
                                LoadReportResults(source, di, null, isInShowMode);
                        }
                        else if (di.TypeID == ReportTreeItemType.File)
                        {
                            var gridControl = gridItem;
                            gridControl.Tag = new TreeItem()
                            {
                                Extension = di.Extension,
                                Path = di.Path,
                                FullPath = di.FullPath,
                                RID = di.RID,
                                TypeID = di.TypeID,
                                Content = di.Content,
                                DisplayName = di.DisplayName
                            };
                            // Image content is base64. Decoding or bitmap errors are swallowed, so
                            // the cell can stay empty.
                            if (!string.IsNullOrEmpty(di.Content))
                            {
                                try
                                {
                                    // The method's bytes parameter is reused as a decode buffer,
                                    // as in the free-form media branch.
                                    bytes = Convert.FromBase64String(di.Content);
                                    if (bytes.Length > 0)
                                    {
                                        Image img = new Image();
                                        BitmapImage bmSrs = new BitmapImage();
                                        bmSrs.SetSource(new MemoryStream(bytes));
                                        img.Source = bmSrs;
                                        gridControl.Children.Add(img);
                                    }
                                }
                                catch { }
                            }
                        }
                        else if (di.TypeID == ReportTreeItemType.xaml)
                        {
                            var gridControl = gridItem;
                            gridControl.Tag = new TreeItem()
                            {
                                Extension = di.Extension,
                                Path = di.Path,
                                FullPath = di.FullPath,
                                RID = di.RID,
                                TypeID = di.TypeID,
                                Content = di.Content,
                                DisplayName = di.DisplayName
                            };
                            if (!string.IsNullOrEmpty(di.Content))
                            {
                                try
                                {
                                    // Only results that are FrameworkElements are added to the
                                    // cell. Parse errors are swallowed.
                                    object obj = XamlReader.Load(di.Content);
                                    if (obj is FrameworkElement)
                                    {
                                        gridControl.Children.Add(obj as UIElement);
                                    }
                                }
                                catch { }
                            }
                        }
                        else if (di.TypeID == ReportTreeItemType.Video || di.TypeID == ReportTreeItemType.Audio)
                        {
                            // Without content the cell gets no TreeItem Tag and stays empty.
                            if (!string.IsNullOrEmpty(di.Content))
                            {
                                var gridControl = gridItem;
                                gridControl.Tag = new TreeItem()
                                {
                                    Extension = di.Extension,
                                    Path = di.Path,
                                    FullPath = di.FullPath,
                                    RID = di.RID,
                                    TypeID = di.TypeID,
                                    Content = di.Content,
                                    DisplayName = di.DisplayName
                                };
                                try
                                {
                                    bytes = Convert.FromBase64String(di.Content);
                                    if (bytes.Length > 0)
                                    {
                                        MediaElement mEl = new MediaElement();
                                        // As in free-form, ending playback restarts it, so the
                                        // media loops.
                                        mEl.MediaEnded += delegate(object s1, RoutedEventArgs e1)
                                        {
                                            if (s1 == null || !(s1 is MediaElement))
                                                return;

                                            ((MediaElement)s1).Stop();
                                            ((MediaElement)s1).Play();
                                        };
                                        mEl.SetSource(new MemoryStream(bytes));
                                        gridControl.Children.Add(mEl);
                                    }
                                }
                                catch { }
                            }
                        }
                        else if (di.ReportID > -1 && !(source == null) && App.TheApp.ReportTreeRootItem != null)
                        {
                            // The cell is stored in di.Tag before the request, so the completion
                            // handler's GridItem check succeeds.
                            di.Tag = gridItem;
                            gridItem.Tag = new TreeItem()
                            {
                                TypeID = di.TypeID,
                                Content = di.Content,
                                DisplayName = di.DisplayName,
                                RID = di.RID,
                                Path = di.Path,
                                FullPath = di.FullPath,
                                Extension = di.Extension
                            };
                            
                            var dashboardHelper = ReportsHelper.CreateInstance();
                            var reportItem = App.TheApp.ReportTreeRootItem.Find(x => x.ID == di.ReportID, true);
                            // Progress stays visible until the completion handler runs.
                            SetProgress(true);
                            var isFreeFormLoad = dbDefinition.DashboardType == DashboardTypes.FreeForm;
                            // Same completion logic as the free-form path. Here di.Tag was set to
                            // the cell above, so the GridItem branch applies.
                            dashboardHelper.GetReportDefinitionCompleted += delegate(object s1, CompletedEventArgs e1)
                            {
                                SetProgress(false);
                                if (e1.Error != null)
                                {
                                    MessageWindow.ShowError(e1.Error, "Load Dashboard");
                                    return;
                                }
                                if (e1.Result == null)
                                {
                                    MessageWindow.ShowInformation(TalteVo.Translate("rsReportIsEmpty", "The Report is empty"), TalteVo.Translate("rsInformation", "Information"));
                                    return;
                                }
                                if (isFreeFormLoad)
                                {
                                    if (di.Tag is PopupWindow)
                                        LoadReportResults(null, source, di, (byte[])e1.Result, isInShowMode);
                                }
                                else
                                {
                                    if (di.Tag is GridItem)
                                        LoadReportResults(source, di, (byte[])e1.Result, isInShowMode);
                                }
                            };

                            // The report definition request is sent whether or not the lookup
                            // found the report ID.
                            dashboardHelper.GetReportDefinition(reportItem, null);
                        }

                        else
                        {
                            var txtResult = new TextBlock() { Text = " ", VerticalAlignment = VerticalAlignment.Stretch, HorizontalAlignment = HorizontalAlignment.Stretch };
                        }
                        // Every non-splitter item gets a cell, even when the cell ends up empty.
                        dashboard.Children.Add(gridItem);
                        Grid.SetRow(gridItem, di.Row);
                        Grid.SetColumn(gridItem, di.Column);
                        Grid.SetRowSpan(gridItem, di.RowSpan);
                        Grid.SetColumnSpan(gridItem, di.ColumnSpan);
                    }
                }
                return dashboard;
            }
            
            // Only reached when DashboardType is neither FreeForm nor GridLayout.
            return new Canvas();
        }

        /// <summary>
        /// Serializes a free-form designer into a Dashboard. Any exception is shown to the user and
        /// null is returned. isCompressed applies to most item payloads and to the outer object,
        /// and it must match the IsCompressed flag given to the loader.
        /// </summary>
        public static byte[] SaveDashboardToBytes(DashboardCanvasDesigner canvasReceiver, bool isCompressed)
        {
            byte[] bytes = null;
            try
            {
                Dashboard dashboard = new Dashboard();

                // IsChecked is a nullable bool, so Value needs a checked or unchecked state.
                dashboard.AutoSize = canvasReceiver.menuAutoSize.IsChecked.Value;
                // A null background keeps the defaults, transparent and white. Brush types other
                // than solid and linear gradient also keep them.
                if (canvasReceiver.grdMain.Background != null)
                {
                    if (canvasReceiver.grdMain.Background is SolidColorBrush)
                    {
                        dashboard.Background = dashboard.Background2 = (canvasReceiver.grdMain.Background as SolidColorBrush).Color;
                    }
                    else if (canvasReceiver.grdMain.Background is LinearGradientBrush)
                    {
                        dashboard.Background = (canvasReceiver.grdMain.Background as LinearGradientBrush).GradientStops[0].Color;
                        // With a single stop, both colors take its color. Example: a gradient with
                        // stops red and blue stores red and blue; one with only red stores red
                        // twice.
                        dashboard.Background2 = (canvasReceiver.grdMain.Background as LinearGradientBrush).GradientStops.Count > 1 ? (canvasReceiver.grdMain.Background as LinearGradientBrush).GradientStops[1].Color : (canvasReceiver.grdMain.Background as LinearGradientBrush).GradientStops[0].Color;
                        dashboard.StartPoint = (canvasReceiver.grdMain.Background as LinearGradientBrush).StartPoint;
                        dashboard.EndPoint = (canvasReceiver.grdMain.Background as LinearGradientBrush).EndPoint;
                    }
                }
                
                dashboard.DashboardType = DashboardTypes.FreeForm;

                // A new Dashboard starts with an empty list from its initializer, so the Clear
                // branch normally runs.
                if (dashboard.AutoFiltersState == null)
                {
                    dashboard.AutoFiltersState = new List<AutoFilterState>();
                }
                else
                {
                    dashboard.AutoFiltersState.Clear();
                }
                // Only AutoFilter children are saved, in panel order, which is the order the
                // loader recreates them in.
                foreach (var ch in canvasReceiver.spAutoFilter.Children)
                {

                    var autoFilter = ch as AutoFilter;

                    if (autoFilter != null)
                    {
                        // Options are always written compressed, matching the loader, which always
                        // reads them as compressed.
                        autoFilter.State.OptionsBytes = autoFilter.appOptions == null ? null : TalteVo.WriteObjectToBytes<AppOptions>(autoFilter.appOptions, true);
                        // The member dictionary is rebuilt from the live data, keyed by UName.
                        // Blank names are skipped, and for duplicate names the last item wins. A
                        // non-empty dictionary stops the loader from requesting members again.
                        autoFilter.State.DictionaryCollection.Clear();
                        foreach (Item i in autoFilter.DataCollection)
                        {
                            if (!string.IsNullOrWhiteSpace(i.UName))
                            {
                                if (autoFilter.State.DictionaryCollection.ContainsKey(i.UName))
                                    autoFilter.State.DictionaryCollection[i.UName] = i;
                                else
                                    autoFilter.State.DictionaryCollection.Add(i.UName, i);
                            }
                        }
                        // With nothing selected, the previously stored SelectedIndex is kept.
                        if (autoFilter.listBox.SelectedIndex > -1)
                            autoFilter.State.SelectedIndex = autoFilter.listBox.SelectedIndex;
                        // Selected positions are rebuilt in list order without repeats. Example:
                        // items A, B, C with A and C selected give [0, 2].
                        autoFilter.State.SelectedIndexes.Clear();
                        for (int i = 0; i < autoFilter.listBox.Items.Count; i++)
                            if (autoFilter.listBox.SelectedItems.Contains(autoFilter.listBox.Items[i]) && !autoFilter.State.SelectedIndexes.Contains(i))
                                autoFilter.State.SelectedIndexes.Add(i);
                        // The filter's live State object is itself the saved record.
                        dashboard.AutoFiltersState.Add(autoFilter.State);
                    }
                }

                dashboard.PlayInterval = (int)canvasReceiver.nudAutoPlayInterval.Value;
                // Normalizing first makes the z-indexes read below come out in order.
                DragResizeManager.NormalizeZIndexes(canvasReceiver.DashboardCanvas);
                // A canvas child is either a DropTarget whose content is a Border, or a Border
                // itself. Any other child is skipped.
                foreach (UIElement control in canvasReceiver.DashboardCanvas.Children)
                {
                    Border element = null;
                    DropTarget dropTarget = control as DropTarget;
                    if (dropTarget != null)
                    {
                        if (dropTarget.Content == null || !(dropTarget.Content is Border))
                            continue;
                        element = (dropTarget.Content as Border);
                    }
                    else
                        element = control as Border;
                    if (element != null)
                    {
                        DashboardItem di = new DashboardItem();
                        di.IsCompressed = isCompressed;
                        if (dropTarget == null)
                        {
                            // For a plain Border, position comes from the Canvas attached
                            // properties and size from its actual rendered size.
                            di.Left = Canvas.GetLeft(element);
                            di.Top = Canvas.GetTop(element);
                            di.Width = element.ActualWidth;
                            di.Height = element.ActualHeight;
                            di.ZIndex = Canvas.GetZIndex(element);
                        }
                        else
                        {
                            // For a DropTarget, position, size and z-index come from its own
                            // properties.
                            di.Left = dropTarget.Left;
                            di.Top = dropTarget.Top;
                            di.Width = dropTarget.Width;
                            di.Height = dropTarget.Height;
                            di.ZIndex = dropTarget.ZIndex;
                        }
                        
                        // The item type is found from the runtime type of the Border's child,
                        // mirroring the TypeID branches of the loader.
                        UIElement item = element.Child;

                        if (item is GridEx)
                        {
                            di.TypeID = ReportTreeItemType.Server;
                            GridEx gridEx = (GridEx)item;
                            // A grid with no Tag is saved with no RawBytes, and the loader then
                            // sends its request without options.
                            di.RawBytes = gridEx.Tag == null ? null : TalteVo.WriteObjectToBytes<AppOptions>((AppOptions)gridEx.Tag, isCompressed);

                            dashboard.Items.Add(di);
                        }
                        else if (item is ChartControl)
                        {
                            di.TypeID = ReportTreeItemType.Chart;

                            ChartControl chartControl = (ChartControl)item;
                            // Charts are saved from ChartOptions, not from Tag.
                            di.RawBytes = TalteVo.WriteObjectToBytes<AppOptions>(chartControl.ChartOptions, isCompressed);

                            dashboard.Items.Add(di);
                        }
                        else if (item is Map)
                        {
                            di.TypeID = ReportTreeItemType.Map;
                            Map mapControl = (Map)item;
                            // If the map's Tag is not AppOptions, the item is saved with no
                            // RawBytes, and the loader skips it.
                            var options = mapControl.Tag as AppOptions;
                            if (options != null)
                            {
                                options.MapNamesMapping = mapControl.Configuration.NamesMapping;
                                if (!options.UseGIS)
                                    options.MapName = mapControl.GetMapName();
                                // Marker keys are copied to a list first, so markers with empty
                                // lists can be removed while looping.
                                foreach (var name in mapControl.Configuration.MapMarkers.Keys.ToList())
                                {
                                    if (mapControl.Configuration.MapMarkers[name].Count == 0)
                                        mapControl.Configuration.MapMarkers.Remove(name);
                                }
                                options.MapMarkers = mapControl.Configuration.MapMarkers;
                                // A missing map name falls back to the application default,
                                // lowercased with spaces removed ("North America" becomes
                                // "northamerica"), or to "usa".
                                if (string.IsNullOrEmpty(options.MapName))
                                {
                                    if (!string.IsNullOrWhiteSpace(App.TheApp.DefaultMap))
                                        options.MapName = App.TheApp.DefaultMap.ToLower().Replace(" ", "");
                                    else
                                        options.MapName = "usa";
                                }
                                // Map state is written into the options before they are
                                // serialized.
                                DashboardCanvasDesigner.SaveMapStateToOptions(mapControl, options);
                                di.RawBytes = TalteVo.WriteObjectToBytes<AppOptions>(options, isCompressed);
                            }

                            dashboard.Items.Add(di);
                        }
                        else if (item is Gauge)
                        {
                            Gauge gaugeControl = (Gauge)item;

                            di.TypeID = ReportTreeItemType.Report;
                            // The gauge's Tag must be a GaugeDefinition, the type the loader
                            // stores there.
                            di.RawBytes = gaugeControl.Tag == null ? null : TalteVo.WriteObjectToBytes<GaugeDefinition>((GaugeDefinition)gaugeControl.Tag, isCompressed);
                            dashboard.Items.Add(di);
                        }
                        else if (item is TextBlock)
                        {
                            TextBlock txt = (TextBlock)item;
                            di.TypeID = ReportTreeItemType.TextBlock;
                            // Any weight other than Normal is saved as bold. The foreground must
                            // be a SolidColorBrush for its color to be read.
                            TextBlockDefinition tb = new TextBlockDefinition()
                            {
                                Alignment = txt.TextAlignment,
                                Text = txt.Text,
                                Bold = txt.FontWeight != FontWeights.Normal,
                                Italic = txt.FontStyle == FontStyles.Italic,
                                Font = txt.FontFamily.ToString(),
                                FontSize = txt.FontSize,
                                TextColor = (txt.Foreground as SolidColorBrush).Color
                            };
                            di.RawBytes = TalteVo.WriteObjectToBytes<TextBlockDefinition>(tb, isCompressed);
                            dashboard.Items.Add(di);
                        }
                        else if (item is Border)
                        {
                            Border txt = item as Border;
                            di.TypeID = ReportTreeItemType.Rectangle;
                            // Both brushes must be SolidColorBrushes, as the loader creates them.
                            RectangleDefinition oRectangleDefinition = new RectangleDefinition()
                            {
                                BackgroundColor = (txt.Background as SolidColorBrush).Color,
                                BorderBrushColor = (txt.BorderBrush as SolidColorBrush).Color,
                                BorderTickness = txt.BorderThickness,
                                CornerRadius = txt.CornerRadius
                            };
                            di.RawBytes = TalteVo.WriteObjectToBytes<RectangleDefinition>(oRectangleDefinition, isCompressed);
                            dashboard.Items.Add(di);
                        }
                        else if (item is Image)
                        {
                            Image img = item as Image;
                            di.TypeID = ReportTreeItemType.File;
                            // Images are always saved uncompressed, because the loader hands
                            // RawBytes straight to GetImage.
                            di.IsCompressed = false;

                            di.RawBytes = img.Tag as byte[];
                            dashboard.Items.Add(di);
                        }
                        else
                        {
                            // Remaining items need a DashboardElementTag. Without one the type
                            // stays folder, which no branch below handles, so the item is not
                            // saved.
                            var tag = ReportTreeItemType.folder;
                            object dbTag = null;
                            if (((FrameworkElement)item).Tag is DashboardElementTag)
                            {
                                tag = (((FrameworkElement)item).Tag as DashboardElementTag).TypeID;
                                dbTag = (((FrameworkElement)item).Tag as DashboardElementTag).Content;
                            }
                            // Alias types are folded into one stored type: Xaml becomes xaml,
                            // SSRSReport becomes RS, ImageTIFF becomes Tiff.
                            if (tag == ReportTreeItemType.xaml || tag == ReportTreeItemType.Xaml)
                            {
                                di.TypeID = ReportTreeItemType.xaml;
                                di.Content = (string)dbTag;
                                dashboard.Items.Add(di);
                            }
                            else if (tag == ReportTreeItemType.RS || tag == ReportTreeItemType.SSRSReport)
                            {
                                // RS items store the report path string in Content, not in
                                // RawBytes.
                                di.TypeID = ReportTreeItemType.RS;
                                di.IsCompressed = false;
                                di.Content = (string)dbTag;
                                dashboard.Items.Add(di);
                            }
                            else if (tag == ReportTreeItemType.RSM)
                            {
                                // RSM items store their definition bytes exactly as they were
                                // loaded.
                                di.TypeID = tag;
                                di.IsCompressed = false;
                                di.RawBytes = dbTag as byte[];
                                dashboard.Items.Add(di);
                            }
                            else if (tag == ReportTreeItemType.SubRS)
                            {
                                di.TypeID = tag;
                                // Nested dashboards are always flagged as compressed, whatever
                                // isCompressed is.
                                di.IsCompressed = true;
                                di.RawBytes = dbTag as byte[];
                                dashboard.Items.Add(di);
                            }
                            else if (tag == ReportTreeItemType.Tiff || tag == ReportTreeItemType.ImageTIFF)
                            {
                                di.TypeID = ReportTreeItemType.Tiff;
                                di.IsCompressed = false;
                                di.RawBytes = dbTag as byte[];
                                dashboard.Items.Add(di);
                            }
                            else if (tag == ReportTreeItemType.Video || tag == ReportTreeItemType.Audio)
                            {
                                di.TypeID = tag;
                                di.IsCompressed = false;
                                // Media bytes are stored as base64 text, which the loader decodes
                                // again.
                                di.Content = dbTag is byte[] ? Convert.ToBase64String((byte[])dbTag) : null;
                                dashboard.Items.Add(di);
                            }
                            else if (tag == ReportTreeItemType.DM)
                            {
                                di.TypeID = tag;
                                // Data mining options serialize themselves with the current
                                // compression flag.
                                di.RawBytes = dbTag is SilverlightDM.AppOptions ? ((SilverlightDM.AppOptions)dbTag).SaveReportToBytes(isCompressed) : null;
                                dashboard.Items.Add(di);
                            }
                        }                       
                    }
                }
                // The whole dashboard is serialized with isCompressed, so the loader must be
                // called with the same flag.
                bytes = TalteVo.WriteObjectToBytes<Dashboard>(dashboard, isCompressed);
            }
            catch (Exception exc)
            {
                // On failure the error is shown, and bytes stays null for the caller.
                MessageWindow.ShowError(exc, "Save Dashboard");
            }
            
            return bytes;
        }
        
        /// <summary>
        /// Grid-layout overload. It is called for Report cells with null bytes, and from completion
        /// handlers with the fetched definition.
        /// </summary>
        private static void LoadReportResults(ReportTreeItem source, DashboardItem di2, byte[] bytes, bool inDashboardMode)
        {
        }

        /// <summary>
        /// Canvas overload. It is called with the designer's canvas, or with null from the
        /// grid-path handler.
        /// </summary>
        private static void LoadReportResults(Canvas dashboardCanvas, ReportTreeItem source, DashboardItem di2, byte[] bytes, bool inDashboardMode)
        {
        }

        /// <summary>
        /// Blank viewer messages are ignored, and the rest are shown as information.
        /// </summary>
        private static void reportViewer_MessageEvent(object sender, string message)
        {
            if (string.IsNullOrWhiteSpace(message))
                return;

            MessageWindow.ShowInformation(message, null);
        }

        /// <summary>
        /// Blank error messages are ignored, and the rest are shown as errors with no caption.
        /// </summary>
        private static void reportViewer_ErrorEvent(object sender, string message)
        {
            if (string.IsNullOrWhiteSpace(message))
                return;

            MessageWindow.ShowError(message, (string)null);
        }

        /// <summary>
        /// Viewer idle hides the shared progress indicator.
        /// </summary>
        private static void reportViewer_ControlIsIdleEvent(object sender, string message)
        {
            SetProgress(false);
        }


        /// <summary>
        /// Viewer busy shows the shared progress indicator.
        /// </summary>
        private static void reportViewer_ControlIsBusyEvent(object sender, string message)
        {
            SetProgress(true);
        }
        /// <summary>
        /// The progress indicator is one flag for the whole application, so the last call decides
        /// whether it shows. Nothing happens when the application has no progress bar control.
        /// </summary>
        public static void SetProgress(bool bShow)
        {
            if (App.TheApp.ProgressBarControl != null)
                App.TheApp.ProgressBarControl.IsActive = bShow;
        }

    }
}
