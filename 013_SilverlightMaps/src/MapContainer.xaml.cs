/*
 * Draws one map from cached data and handles all mouse interaction with it. InternalDrawMap reads
 * the MapData for the current map name, fits it into the scroll viewer, adds each entity's path
 * and label to pnlMap (or adds MapPolygons to a Bing Maps layer), then draws markers, shadows and
 * the legend. The zoom lives in scaleTransform. A rubber-band selection sets it directly, the
 * mouse wheel steps it through timerZoom, and both paths end in AdjustPropsOnZooom, which divides
 * border, font and shadow sizes by the scale. Many visuals are bound to MainMap.Configuration, so
 * methods here change configuration properties rather than each element. GIS and shapefile maps
 * are mirrored vertically with a negative ScaleY, so many steps negate Y in that mode. Drawing is
 * deferred through bNeedsRedrawing until the Loaded handler has set bMapLoaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using SilverlightMaps.SlData;
using System.Xml.Linq;
using System.Windows.Threading;
using static SilverlightMaps.SlData.AppCache;
using System.Windows.Media.Effects;
using System.Windows.Data;
using System.Windows.Controls.Primitives;
using Microsoft.Maps.MapControl;
using Microsoft.Maps.MapControl.Core;
using static SilverlightMaps.Utils.Converters;
using SilverlightMaps.Utils;
using AnimationUtils = SilverlightMaps.Utils.Animation;
using System.Windows.Browser;
using SilverlightBI.Library;

namespace SilverlightMaps
{
    public partial class MapContainer : UserControl
    {
        /// <summary>
        /// One Grid per marker, keyed by marker ID. A marker present in both this dictionary and
        /// Configuration.Markers is updated in place by MarkerDraw instead of being created again.
        /// The delete menu removes an entry from both.
        /// </summary>
        private Dictionary<int, Grid> markerObjects = new Dictionary<int, Grid>();
        private GeometryGroup geometryGroup;
        /// <summary>
        /// Where inside the marker grid the left button was pressed, so a dragged grid keeps the
        /// same grab point under the pointer. In GIS and shapefile mode the Y value is negated
        /// because the grid is drawn with ScaleY -1.
        /// </summary>
        private double deltaX, deltaY;
        /// <summary>
        /// Set on a successful capture. grid_MouseMove uses it because that handler is attached to
        /// pnlMap, so its sender is not the grid being dragged.
        /// </summary>
        private Grid lastMarkerGridClicked;
        /// <summary>
        /// True from a captured left press on a marker until button up or capture loss.
        /// grid_MouseMove only moves a grid while this is set.
        /// </summary>
        bool bIsMarkerMoved;
        public Point offsetMap;
        public bool captureMap = false;
        /// <summary>
        /// Last pointer position passed through generalTransform, written by the wheel and
        /// selection-move handlers.
        /// </summary>
        internal Point currentPoint;

        internal Map _MainMap;
        internal OptionContainer _OptionContainer;
        /// <summary>
        /// Blocks re-entrant full redraws. InternalDrawMap sets it inside its try block and clears
        /// it in finally, so a thrown exception still releases it.
        /// </summary>
        internal bool isDrawing;
        /// <summary>
        /// Set only by the Loaded handler. InternalDrawMap refuses to draw a non-Bing map before
        /// this is true.
        /// </summary>
        private bool bMapLoaded;
        /// <summary>
        /// Set whenever drawing is deferred or the map came back with no entities. The Loaded
        /// handler and InternalDrawMap read it to draw later.
        /// </summary>
        internal bool bNeedsRedrawing;
        /// <summary>
        /// Fit scale captured at draw time: a map coordinate times zoomFactor, after the map origin
        /// is subtracted, gives a pnlMap pixel. For example, with OriginalX 100 and zoomFactor 2,
        /// map X 150 lands at pixel 100. MarkerDraw, MapPoint and the click handlers use this
        /// value, not the live ZoomScale.
        /// </summary>
        internal double zoomFactor = 1;

        public Map MainMap
        {
            get { return _MainMap; }
        }

        public OptionContainer OptionContainer
        {
            get { return _OptionContainer; }
        }

        /// <summary>
        /// Backed by the static field zoom, so every MapContainer instance shares one value.
        /// </summary>
        public static double Zoom
        {
            get { return zoom; }
            set { zoom = value; }
        }

        #region MapContainer

        /// <summary>
        /// InitializeComponent must run first because it assigns the named fields, such as pnlMap,
        /// that the following lines use. A transparent background, unlike a null one, lets pnlMap
        /// receive mouse events where no entity is drawn.
        /// </summary>
        public MapContainer()
        {
            InitializeComponent();
            this.IsTabStop = true;
            this.Loaded += new RoutedEventHandler(MapContainer_Loaded);
            this.LayoutUpdated += new EventHandler(MapContainer_LayoutUpdated);
            this.pnlMap.Background = new SolidColorBrush(Colors.Transparent);
        }

        /// <summary>
        /// MapContainer_LayoutUpdated: Binds the map effects and the titles.
        /// </summary>
        /// <param name="sender">The sender Object</param>
        /// <param name="e">Event Arguments</param>
        private void MapContainer_LayoutUpdated(object sender, EventArgs e)
        {
            // Runs on every layout pass until MainMap and its Configuration exist. It then
            // unsubscribes itself so these bindings are made only once.
            if ((MainMap == null) || (MainMap.Configuration == null))
            {
                return;
            }
            this.LayoutUpdated -= new EventHandler(MapContainer_LayoutUpdated);
            // MapEffects holds the map-wide drop shadow chosen by SetShadow, so binding it here
            // applies that shadow to the whole pnlMap.
            this.pnlMap.SetBinding(UIElement.EffectProperty, MainMap.Configuration, "MapEffects");
            this.pnlHeader.SetBinding(UIElement.VisibilityProperty, MainMap.Configuration, "ShowMapTitle", new BoolToVisibilityConverter());
            this.txtTitle.SetBinding(TextBlock.TextProperty, MainMap.Configuration, "MapTitle");
            this.txtSubTitle.SetBinding(TextBlock.TextProperty, MainMap.Configuration, "MapSubtitle");
        }

        /// <summary>
        /// MapContainer_Loaded: Wires the map events and draws the map if needed.
        /// </summary>
        /// <param name="sender">The sender Object</param>
        /// <param name="e">Event Arguments</param>
        private void MapContainer_Loaded(object sender, RoutedEventArgs e)
        {
            // In Bing mode none of the canvas zoom and mouse handlers are wired and bMapLoaded is
            // never set. InternalDrawMap still draws in that mode because its guard excludes
            // UseBingMaps.
            if (MainMap.UseBingMaps)
            {
                return;
            }
            ToolTipService.SetToolTip(pnlVEViewer, TalteVo.Translate("rsSelectRegion", "Clck and hold the left mouse button to drag the map\nClick and release the right mouse button to select zoom level and map type"));
            lbLatitude.Text = TalteVo.Translate("rsLatitude", "Latitude") + ":";
            lbLongitude.Text = TalteVo.Translate("rsLongitude", "Longitude") + ":";
            // The clip confines zoomed content to the container. MapContainer_SizeChanged resizes
            // the same geometry object later.
            pnlMapContainer.Clip = clipRectangleGeometry;
            this.SizeChanged += new SizeChangedEventHandler(MapContainer_SizeChanged);
            pnlZoomTransform.SizeChanged += new SizeChangedEventHandler(pnlZoomTransform_SizeChanged);
            timerZoom.Tick += new EventHandler(timer_Tick);
            // Each handler is removed before it is added, so a repeated Loaded event does not
            // attach it twice. Removing a delegate that was never attached is a no-op for C#
            // events.
            pnlZoomTransform.MouseWheel -= new MouseWheelEventHandler(pnlMap_MouseWheel);
            pnlMapContainer.MouseMove -= new MouseEventHandler(pnlMapContainer_MouseMove);
            pnlZoomTransform.MouseWheel += new MouseWheelEventHandler(pnlMap_MouseWheel);
            pnlMapContainer.MouseMove += new MouseEventHandler(pnlMapContainer_MouseMove);
            pnlZoomTransform.MouseRightButtonDown -= new MouseButtonEventHandler(pnlMap_MouseRightButtonDown);
            pnlZoomTransform.MouseRightButtonDown += new MouseButtonEventHandler(pnlMap_MouseRightButtonDown);
            pnlZoomTransform.MouseRightButtonUp -= new MouseButtonEventHandler(pnlMap_MouseRightButtonUp);
            pnlZoomTransform.MouseRightButtonUp += new MouseButtonEventHandler(pnlMap_MouseRightButtonUp);
            // The navigation wheel fades out three seconds after the last mouse movement over the
            // container. pnlMapContainer_MouseMove restarts this countdown.
            dtNavWheelHider.Interval = new TimeSpan(0, 0, 0, 3, 0);
            dtNavWheelHider.Tick -= new EventHandler(dtNavWheelHider_Tick);
            dtNavWheelHider.Tick += new EventHandler(dtNavWheelHider_Tick);
            bMapLoaded = true;
            // GIS and shapefile maps draw only once GisData holds items, while other maps draw
            // whenever a redraw is pending. The Loaded handler unsubscribes only when it actually
            // draws, so a later Loaded event retries.
            if (MainMap.Configuration.UseGIS || MainMap.Configuration.IsShapefile)
            {
                if (bNeedsRedrawing && MainMap.Configuration.GisData != null && MainMap.Configuration.GisData.Count > 0)
                {
                    this.Loaded -= new RoutedEventHandler(MapContainer_Loaded);
                    DrawMap();
                }
            }
            else if (bNeedsRedrawing)
            {
                this.Loaded -= new RoutedEventHandler(MapContainer_Loaded);
                DrawMap();
            }
            // The viewer popup takes the bottom-right quarter of the container. For a 800×600
            // container it becomes 400×300 at offset (400, 300).
            pnlVEViewer.Width = pnlMapContainer.ActualWidth / 2;
            pnlVEViewer.Height = pnlMapContainer.ActualHeight / 2;
            pnlVEViewer.OffsetX = pnlMapContainer.ActualWidth / 2;
            pnlVEViewer.OffsetY = pnlMapContainer.ActualHeight / 2;
            // While the pointer is over the popup, pnlMap stops hit testing so clicks in the popup
            // do not reach entities underneath. Leaving the popup restores hit testing.
            pnlVEViewer.MouseEnter -= new MouseEventHandler(pnlVEViewer_MouseEnter);
            pnlVEViewer.MouseLeave -= new MouseEventHandler(pnlVEViewer_MouseLeave);
            pnlVEViewer.MouseEnter += new MouseEventHandler(pnlVEViewer_MouseEnter);
            pnlVEViewer.MouseLeave += new MouseEventHandler(pnlVEViewer_MouseLeave);
        }

        private void pnlVEViewer_MouseLeave(object sender, MouseEventArgs e)
        {
            pnlMap.IsHitTestVisible = true;
        }

        private void pnlVEViewer_MouseEnter(object sender, MouseEventArgs e)
        {
            pnlMap.IsHitTestVisible = false;
        }

        #endregion

        #region MapPathAndLabel

        /// <summary>
        /// Static and shared by every instance. It fills back-plane paths, the zoom canvas
        /// background and the wholeMap rectangle so these surfaces take mouse input without hiding
        /// anything.
        /// </summary>
        private static System.Windows.Media.Brush transparentBrush = new SolidColorBrush(Colors.Transparent);

        /// <summary>
        /// SetToolTip: Set the tooltip.
        /// </summary>
        /// <param name="entity">The map entity</param>
        internal void SetToolTip(SlData.AppCache.Entity entity)
        {
            ToolTip tt = null;
            if (MainMap.Configuration.ShowToolTip)
            {
                if (entity.EntityData != null && !double.IsNaN(entity.EntityData.Value))
                {
                    tt = MakeToolTip(entity, String.Empty);
                    // MakeToolTip never leaves Content null, so ToString is safe to call here. An
                    // empty string means there was nothing to show.
                    if (!String.IsNullOrEmpty(tt.Content.ToString()))
                    {
                        entity.EntityPath.SetValue(ToolTipService.ToolTipProperty, tt);
                    }
                }
                else if (!String.IsNullOrWhiteSpace(entity.ToolTip))
                {
                    ToolTipService.SetToolTip(entity.EntityPath, entity.ToolTip);
                }
                else
                {
                    ToolTipService.SetToolTip(entity.EntityPath, null);
                    if (MainMap.Configuration.HoverOnEmpty)
                    {
                        tt = MakeToolTip(entity, String.Empty);
                        if (!String.IsNullOrEmpty(tt.Content.ToString()))
                        {
                            entity.EntityPath.SetValue(ToolTipService.ToolTipProperty, tt);
                        }
                    }
                }
                // Bing polygons get the same ToolTip object only when a styled one was built with
                // content. The plain-string branch leaves tt null, so its text is not copied to
                // polygons.
                if (MainMap.UseBingMaps && !(entity.BingPath == null) && !(tt == null) && !String.IsNullOrEmpty(tt.Content.ToString()))
                {
                    foreach (MapPolygon p in entity.EntityBingPath)
                    {
                        p.SetValue(ToolTipService.ToolTipProperty, tt);
                    }
                }
            }
        }

        /// <summary>
        /// MakeToolTip: Builds the tooltip of an entity.
        /// </summary>
        /// <param name="entity">The map entity</param>
        /// <param name="markerText">The text to show instead of the entity content</param>
        private ToolTip MakeToolTip(Entity entity, string markerText)
        {
            // The tooltip colours, font and size come from the configuration each time, so a
            // rebuilt tooltip reflects the current settings.
            ToolTip tt = new ToolTip();
            tt.Background = new SolidColorBrush(Functions.HexColor(this.MainMap.Configuration.ToolTipBgColor, 100));
            tt.BorderBrush = new SolidColorBrush(Functions.HexColor(this.MainMap.Configuration.ToolTipBorderColor, 100));
            tt.FontFamily = MainMap.Configuration.BaseFont;
            tt.FontSize = MainMap.Configuration.BaseFontSize;
            tt.Foreground = MainMap.Configuration.LabelFontColor;
            if (!string.IsNullOrEmpty(markerText))
            {
                tt.Content = markerText;
            }
            else
            {
                // The content starts as the entity's name, then gets a separator and the value.
                // For example, name "Texas", ToolTipSepChar ":" and value 42 give "Texas: 42". The
                // data's own ToolTip text, when present, replaces the number.
                tt.Content = this.SetToolTipContent(entity, true);
                if (tt.Content != null)
                {
                    // The separator is added only when there is a name and the value is not NaN,
                    // so a name-only tooltip has no trailing separator.
                    if ((tt.Content.ToString() != String.Empty) && !double.IsNaN(entity.EntityData.Value))
                    {
                        tt.Content = tt.Content + this.MainMap.Configuration.ToolTipSepChar + " ";
                    }
                    if (String.IsNullOrEmpty(entity.EntityData.ToolTip))
                    {
                        tt.Content = tt.Content + (entity.EntityData == null || double.IsNaN(entity.EntityData.Value) ? String.Empty : entity.EntityData.Value.ToString());
                    }
                    else
                    {
                        tt.Content = tt.Content + (entity.EntityData == null || entity.EntityData.ToolTip == null ? String.Empty : entity.EntityData.ToolTip);
                    }
                }
            }
            // Guarantees a non-null Content, which the ToString checks in SetToolTip rely on.
            if (tt.Content == null)
            {
                tt.Content = "";
            }
            return tt;
        }

        /// <summary>
        /// Returns LongName unless the configuration asks for ShortName. The toolTip flag chooses
        /// which setting applies: UseSNameInToolTip for tooltips, UseSNameInLabels for labels.
        /// Without EntityResources the result is the empty string.
        /// </summary>
        private string SetToolTipContent(Entity entity, bool toolTip)
        {
            string toolTipContent = String.Empty;
            if (entity.EntityResources != null)
            {
                toolTipContent = entity.EntityResources.LongName;
                if (toolTip)
                {
                    if (this.MainMap.Configuration.UseSNameInToolTip)
                    {
                        toolTipContent = entity.EntityResources.ShortName;
                    }
                }
                else
                {
                    if (this.MainMap.Configuration.UseSNameInLabels)
                    {
                        toolTipContent = entity.EntityResources.ShortName;
                    }
                }
            }
            return toolTipContent;
        }

        /// <summary>
        /// SetLabelContent: Set the label text of an entity.
        /// </summary>
        /// <param name="entity">The map entity</param>
        internal void SetLabelContent(Entity entity)
        {
            // The three steps run in this order because the later steps test whether the builder
            // is still empty. With name "Ohio", LabelSepChar "|" and value 12, the label becomes
            // "Ohio | 12".
            StringBuilder txtLabel = new StringBuilder();

            IncludeNameInLabels(txtLabel, entity);

            IncludeValueInLabels(txtLabel, entity);

            IncludeDisplayValue(txtLabel, entity);

            entity.EntityLabel.Text = txtLabel.ToString();
        }

        private void IncludeNameInLabels(System.Text.StringBuilder txtLabel, Entity entity)
        {
            if (this.MainMap.Configuration.IncludeNameInLabels)
            {
                txtLabel.Append(SetToolTipContent(entity, false));
            }
        }

        /// <summary>
        /// Adds the value only when IncludeValueInLabels is set and the value is not NaN. After a
        /// name it is joined with the separator padded by spaces; alone it is appended as-is. The
        /// data's ToolTip text, when present, replaces the formatted number.
        /// </summary>
        private void IncludeValueInLabels(System.Text.StringBuilder txtLabel, Entity entity)
        {
            if (this.MainMap.Configuration.IncludeValueInLabels && !double.IsNaN(entity.EntityData.Value))
            {
                if (!string.IsNullOrEmpty(txtLabel.ToString()))
                {
                    txtLabel.Append(" " + this.MainMap.Configuration.LabelSepChar + " " + (String.IsNullOrEmpty(entity.EntityData.ToolTip) ? MapUtils.FormatNumber(entity.EntityData.Value, 0, entity.EntityData.SeriesFormatType, entity.EntityData.SeriesLocale) : entity.EntityData.ToolTip));
                }
                else
                {
                    if (MainMap.Configuration.IncludeNameInLabels)
                    {
                        txtLabel.Append(String.IsNullOrEmpty(entity.EntityData.ToolTip) ? MapUtils.FormatNumber(entity.EntityData.Value, 0, entity.EntityData.SeriesFormatType, entity.EntityData.SeriesLocale) : entity.EntityData.ToolTip);
                    }
                    else
                    {
                        txtLabel.Append(String.IsNullOrEmpty(entity.EntityData.ToolTip) ? MapUtils.FormatNumber(entity.EntityData.Value, 0, entity.EntityData.SeriesFormatType, entity.EntityData.SeriesLocale) : entity.EntityData.ToolTip);
                    }
                }
            }
        }

        /// <summary>
        /// Falls back to the converted DisplayValue only when names are wanted but nothing has been
        /// written yet, for example when the entity has no resources and no value.
        /// </summary>
        private void IncludeDisplayValue(System.Text.StringBuilder txtLabel, Entity entity)
        {
            if (!string.IsNullOrEmpty(entity.EntityData.DisplayValue) & this.MainMap.Configuration.IncludeNameInLabels && txtLabel.ToString() == string.Empty)
            {
                txtLabel.Append(entity.EntityData.DisplayValue.VisualConvert(MainMap.Configuration));
            }
        }

        /// <summary>
        /// SetEntityLabelFontSize: Sets the label font size for the current zoom.
        /// </summary>
        /// <param name="isZoom">True to scale by the current zoom</param>
        private void SetEntityLabelFontSize(bool isZoom)
        {
            if (double.IsNaN(MainMap.Configuration.ZoomScale))
            {
                MainMap.Configuration.ZoomScale = 1;
            }
            if (isZoom)
            {
                MainMap.Configuration.BaseFontSizeProperty = MainMap.Configuration.BaseFontSize / scaleTransform.ScaleX;
            }
            else
            {
                MainMap.Configuration.BaseFontSizeProperty = MainMap.Configuration.BaseFontSize;
            }
        }

        /// <summary>
        /// Same scheme for borders: BorderThicknessProperty is bound to canvas paths and the
        /// selection rectangle, so a thickness of 1 at ScaleX 4 becomes 0.25 and still draws one
        /// pixel wide.
        /// </summary>
        private void SetEntityBorderThickness(bool isZoom)
        {
            if (double.IsNaN(MainMap.Configuration.ZoomScale))
            {
                MainMap.Configuration.ZoomScale = 1;
            }
            if (isZoom)
            {
                MainMap.Configuration.BorderThicknessProperty = MainMap.Configuration.BorderThickness / scaleTransform.ScaleX;
            }
            else
            {
                MainMap.Configuration.BorderThicknessProperty = MainMap.Configuration.BorderThickness;
            }
        }

        /// <summary>
        /// Works out the label anchor into EntityData.X and Y. By default the anchor is the centre
        /// of the path's box. When the resources give an optimal point and the label has not been
        /// placed by hand, that point scaled by ZoomScale is used instead. On the canvas the anchor
        /// is offset by the path's position: a path at (50, 20) with optimal point (10, 5) and
        /// ZoomScale 2 gives (70, 30).
        /// </summary>
        internal void SetLabelPosition(Entity entity)
        {
            Point entityMeasure = new Point(entity.EntityPath.ActualWidth / 2, entity.EntityPath.ActualHeight / 2);
            if (entity.EntityResources != null)
            {
                // An optimal point counts as given when either coordinate is positive, so (0, 0)
                // means none.
                if (entity.EntityResources.OptimalPointX > 0 | entity.EntityResources.OptimalPointY > 0)
                {
                    if (!entity.LabelPositionSet)
                    {
                        entityMeasure.X = entity.LabelPositionSet ? entity.X : entity.EntityResources.OptimalPointX * MainMap.Configuration.ZoomScale;
                        entityMeasure.Y = entity.LabelPositionSet ? entity.Y : entity.EntityResources.OptimalPointY * MainMap.Configuration.ZoomScale;
                    }
                }
            }

            // In Bing mode the anchor is copied from the entity's own X and Y only when a label
            // position was set. Otherwise EntityData keeps its previous values.
            if (MainMap.UseBingMaps)
            {
                if (entity.LabelPositionSet)
                {
                    entity.EntityData.X = entity.X;
                    entity.EntityData.Y = entity.Y;
                }
            }
            else
            {
                entity.EntityData.X = Canvas.GetLeft(entity.EntityPath) + entityMeasure.X;
                entity.EntityData.Y = Canvas.GetTop(entity.EntityPath) + entityMeasure.Y;
            }
        }

        /// <summary>
        /// Centres the label inside a rectangle given in unscaled units. The rectangle's origin is
        /// scaled by ZoomScale, and half the free space is added on each axis.
        /// </summary>
        private void SetLabelPosition(Entity entity, Rect pathMeasure)
        {
            Point labelMeasure = new Point((pathMeasure.Width - entity.EntityLabel.ActualWidth) / 2, (pathMeasure.Height - entity.EntityLabel.ActualHeight) / 2);
            entity.EntityData.X = (pathMeasure.X * MainMap.Configuration.ZoomScale) + labelMeasure.X;
            entity.EntityData.Y = (pathMeasure.Y * MainMap.Configuration.ZoomScale) + labelMeasure.Y;
        }

        /// <summary>
        /// Depth and blur are divided by ScaleX when zoomed, so the shadow keeps its screen size: a
        /// depth of 4 at ScaleX 2 becomes 2.
        /// </summary>
        private DropShadowEffect DropShadow(bool isZoom)
        {
            DropShadowEffect dropShadow = new DropShadowEffect();
            if (isZoom)
            {
                dropShadow.ShadowDepth = MainMap.Configuration.ShadowDepth / scaleTransform.ScaleX;
                dropShadow.BlurRadius = MainMap.Configuration.ShadowBlurRadius / scaleTransform.ScaleX;
            }
            else
            {
                dropShadow.ShadowDepth = MainMap.Configuration.ShadowDepth;
                dropShadow.BlurRadius = MainMap.Configuration.ShadowBlurRadius;
            }

            dropShadow.Direction = MainMap.Configuration.ShadowDirection;
            dropShadow.Color = MainMap.Configuration.ShadowColor;
            return dropShadow;
        }

        /// <summary>
        /// SetPathColor: Set the Path color.
        /// </summary>
        internal void SetPathColor(SlData.AppCache.Entity entity)
        {
            SetEntityColor(entity);
        }

        /// <summary>
        /// MapScaleCalculate: Calculates the map scale factor.
        /// </summary>
        private void MapScaleCalculate()
        {
            if ((mapData != null) && (svMainMap != null))
            {
                if ((svMainMap.ActualHeight > 0) && (svMainMap.ActualWidth > 0))
                {
                    double scaleFactor = 1;
                    Rect mapSize = mapData.BoundingRect;
                    if (mapSize.Width / svMainMap.ViewportWidth < mapData.BoundingRect.Height / svMainMap.ViewportHeight && svMainMap.ViewportHeight > 0)
                    {
                        scaleFactor = svMainMap.ViewportHeight / mapData.BoundingRect.Height;
                    }
                    else
                    {
                        scaleFactor = svMainMap.ViewportWidth / mapData.BoundingRect.Width;
                    }
                    // The result goes into ZoomScale, and the zoom canvas is shifted right by half
                    // the unused viewport width, which centres the map horizontally.
                    MainMap.Configuration.ZoomScale = scaleFactor;
                    pnlZoomTransform.SetValue(Canvas.LeftProperty, (svMainMap.ViewportWidth - pnlMap.ActualWidth * MainMap.Configuration.ZoomScale) / 2);
                }
            }
        }

        /// <summary>
        /// Back planes are the canvases CreateBackCanvas adds to pnlZoomTransform, named
        /// "backPlane" followed by the layer number.
        /// </summary>
        internal List<UIElement> GetBackPanelList()
        {
            List<UIElement> list = this.pnlZoomTransform.Children.Where(child => child is Canvas && (child as Canvas).Name.Contains("backPlane")).ToList();
            return list;
        }

        /// <summary>
        /// UpdateEntityColor: Updates the Entity color.
        /// </summary>
        internal void UpdateEntityColor()
        {
            if (MainMap.appCache.dbMapCache.ContainsKey(MainMap.MultiMapIndex, MainMap.Configuration.MapName))
            {
                // The call goes through MainMap.pnlMapContainer rather than this, so it reaches
                // whichever container MainMap holds.
                Array.ForEach<Entity>(MainMap.appCache.dbMapCache.GetMap(MainMap.MultiMapIndex, MainMap.Configuration.MapName).Entities.ToArray(), entity => MainMap.pnlMapContainer.SetEntityColor(entity));
            }
        }

        /// <summary>
        /// UpdateEntityBorder: Updates the Entity Border.
        /// </summary>
        internal void UpdateEntityBorder()
        {
            if (MainMap.appCache.dbMapCache.ContainsKey(MainMap.MultiMapIndex, MainMap.Configuration.MapName))
            {
                Array.ForEach<Entity>(MainMap.appCache.dbMapCache.GetMap(MainMap.MultiMapIndex, MainMap.Configuration.MapName).Entities.ToArray(), entity => MainMap.pnlMapContainer.SetEntityBorder(entity));
            }
        }

        /// <summary>
        /// UpdateEntityToolTip: Updates the Entity ToolTip.
        /// </summary>
        internal void UpdateEntityToolTip()
        {
            if (MainMap.appCache.dbMapCache.ContainsKey(MainMap.MultiMapIndex, MainMap.Configuration.MapName))
            {
                Array.ForEach<Entity>(MainMap.appCache.dbMapCache.GetMap(MainMap.MultiMapIndex, MainMap.Configuration.MapName).Entities.ToArray(), entity =>
                {
                    this.SetToolTip(entity);
                });
            }
        }

        /// <summary>
        /// UpdateLabelText: Updates the label texts.
        /// </summary>
        internal void UpdateLabelText()
        {
            if (MainMap.appCache.dbMapCache.ContainsKey(MainMap.MultiMapIndex, MainMap.Configuration.MapName))
            {
                // Text is rebuilt first and positions after, because centring uses each label's
                // actual width and height.
                Array.ForEach<Entity>(MainMap.appCache.dbMapCache.GetMap(MainMap.MultiMapIndex, MainMap.Configuration.MapName).Entities.ToArray(), entity => SetLabelContent(entity));
            }
            UpdateLabelPosition();
        }

        /// <summary>
        /// UpdateLabelFontSize: Updates the label font size.
        /// </summary>
        internal void UpdateLabelFontSize()
        {
            // Font size is one bound configuration value, so it is set once rather than per
            // entity. Labels are repositioned afterwards.
            if (MainMap.appCache.dbMapCache.ContainsKey(MainMap.MultiMapIndex, MainMap.Configuration.MapName))
            {
                SetEntityLabelFontSize(true);
            }
            UpdateLabelPosition();
        }

        /// <summary>
        /// UpdateLabelPosition: Updates the Label position.
        /// </summary>
        internal void UpdateLabelPosition()
        {
            if (MainMap.appCache.dbMapCache.ContainsKey(MainMap.MultiMapIndex, MainMap.Configuration.MapName))
            {
                Array.ForEach<Entity>(MainMap.appCache.dbMapCache.GetMap(MainMap.MultiMapIndex, MainMap.Configuration.MapName).Entities.ToArray(), entity =>
                {
                    // A Bing label is positioned by Location(entity.X, entity.Y) with a centred
                    // origin. The return inside the lambda skips only this entity's canvas
                    // positioning, not the remaining entities.
                    if (MainMap.UseBingMaps)
                    {
                        entity.EntityLabel.SetValue(MapLayer.PositionProperty, new Microsoft.Maps.MapControl.Location(entity.X, entity.Y));
                        entity.EntityLabel.SetValue(MapLayer.PositionOriginProperty, Microsoft.Maps.MapControl.PositionOrigin.Center);
                        Canvas.SetZIndex(entity.EntityLabel, 2);
                        return;
                    }
                    // Canvas labels move only when both anchor coordinates are positive. For
                    // anchor (200, 100) and a 60×20 label, Left is 170 and Top is 90.
                    if (entity.EntityData.Y > 0 && entity.EntityData.X > 0)
                    {
                        // In GIS and shapefile mode the label is flipped with ScaleY -1 around its
                        // top edge, so it draws upward. Adding half its height, for example Top
                        // 110 in the example above, centres it on the anchor.
                        if (MainMap.Configuration.UseGIS || MainMap.Configuration.IsShapefile)
                        {
                            entity.EntityLabel.SetValue(Canvas.TopProperty, entity.EntityData.Y + (entity.EntityLabel.ActualHeight / 2));
                        }
                        else
                        {
                            entity.EntityLabel.SetValue(Canvas.TopProperty, entity.EntityData.Y - (entity.EntityLabel.ActualHeight / 2));
                        }
                        entity.EntityLabel.SetValue(Canvas.LeftProperty, entity.EntityData.X - (entity.EntityLabel.ActualWidth / 2));
                    }
                });
            }
        }

        /// <summary>
        /// Only Bing polygons are handled here. Canvas paths receive border colour and thickness
        /// through their bindings.
        /// </summary>
        internal void SetEntityBorder(SlData.AppCache.Entity entity)
        {
            if (MainMap.UseBingMaps && !(entity.BingPath == null))
            {
                foreach (MapPolygon p in entity.EntityBingPath)
                {
                    p.Stroke = MainMap.Configuration.BorderColor;
                    p.StrokeThickness = MainMap.Configuration.BorderThickness;

                }
            }
        }

        /// <summary>
        /// SetEntityColor: Set the entity color.
        /// </summary>
        /// <param name="entity">The map entity</param>
        internal void SetEntityColor(SlData.AppCache.Entity entity)
        {
            entity.EntityPath.Fill = GetEntityColor(entity).CheckReverse(MainMap.Configuration.UseGIS || MainMap.Configuration.IsShapefile);
            if (MainMap.UseBingMaps && !(entity.BingPath == null))
            {
                foreach (MapPolygon p in entity.EntityBingPath)
                {
                    p.Fill = entity.EntityPath.Fill;
                    p.Fill.Opacity = MainMap.Configuration.FillAlpha;
                }
            }
        }

        /// <summary>
        /// Fill colour, in order of priority: a GeoType containing "water" gets a blue-to-white
        /// gradient, then a matching colour range, then the data's own colour with Alpha divided by
        /// 100, then the configured fill with FillAlpha. An entity without data gets the water
        /// gradient or an empty default brush.
        /// </summary>
        internal LinearGradientBrush GetEntityColor(Entity entity)
        {
            LinearGradientBrush entityColor = new LinearGradientBrush();
            String entityGeoType = entity.GeoType.ToLower();
            if (entity.EntityData != null)
            {
                ColorRange cr = GetColorRangeByValue(entity.EntityData);
                if (entityGeoType.Contains("water"))
                {
                    entityColor = Functions.SetLinearGradient(Functions.HexColor("0000FF"), Functions.HexColor("ffffff"));
                }
                else if (cr != null)
                {
                    // A matching range with a null colour keeps the new empty gradient brush
                    // created above.
                    if (cr.color != null)
                    {
                        entityColor = cr.color;
                    }
                }
                else if (entity.EntityData.Color != null)
                {
                    entityColor = entity.EntityData.Color as LinearGradientBrush;
                    entityColor.Opacity = entity.EntityData.Alpha / 100;
                }
                else
                {
                    entityColor = MainMap.Configuration.FillColor;
                    entityColor.Opacity = MainMap.Configuration.FillAlpha;
                }
            }
            else if (entityGeoType.Contains("water"))
            {
                entityColor = Functions.SetLinearGradient(Functions.HexColor("0000FF"), Functions.HexColor("ffffff"));
            }
            return entityColor;
        }

        /// <summary>
        /// SetShadow: Set the shadow.
        /// </summary>
        internal void SetShadow(bool isZoom)
        {
            if (MainMap.Configuration.ShowShadowOnMap)
            {
                MainMap.Configuration.ShowShadowOnPath = false;
                MainMap.Configuration.MapEffects = DropShadow(isZoom);
                MainMap.Configuration.PathEffects = null;
            }
            else if (MainMap.Configuration.ShowShadowOnPath)
            {
                MainMap.Configuration.ShowShadowOnMap = false;
                MainMap.Configuration.PathEffects = DropShadow(isZoom);
                MainMap.Configuration.MapEffects = null;
            }
            else
            {
                MainMap.Configuration.ShowShadowOnMap = false;
                MainMap.Configuration.ShowShadowOnPath = false;
                MainMap.Configuration.MapEffects = null;
                MainMap.Configuration.PathEffects = null;
            }
        }

        /// <summary>
        /// Runs after every scale change. It returns until a map has been drawn, because
        /// selectionObject is created only by InternalDrawMap.
        /// </summary>
        internal void AdjustPropsOnZooom(bool isZoom)
        {
            if ((selectionObject == null) || (mapData == null) || (mapData.Entities == null))
            {
                return; //No map entities!
            }

            // GIS and shapefile content is mirrored vertically, so pnlMap and each back plane are
            // moved down by their height times ScaleX to land in view. Other maps stay at top 0.
            if (MainMap.Configuration.UseGIS || MainMap.Configuration.IsShapefile)
            {
                pnlMap.SetValue(Canvas.TopProperty, pnlMap.ActualHeight * scaleTransform.ScaleX);
                foreach (Canvas c in GetBackPanelList())
                {
                    c.SetValue(Canvas.TopProperty, c.ActualHeight * scaleTransform.ScaleX);
                }
            }
            else
            {
                pnlMap.SetValue(Canvas.TopProperty, 0.0);
                foreach (Canvas c in GetBackPanelList())
                {
                    c.SetValue(Canvas.TopProperty, 0.0);
                }
            }
            // The zoom canvas takes the scaled size so the scroll viewer gets the right extent: a
            // 500×300 map at ScaleX 2 gives 1000×600.
            pnlZoomTransform.Width = pnlMap.ActualWidth * scaleTransform.ScaleX;
            pnlZoomTransform.Height = pnlMap.ActualHeight * scaleTransform.ScaleX;
            selectionObject.StrokeThickness = MainMap.Configuration.BorderThickness / scaleTransform.ScaleX;
            // Scrolls to the fraction of the map recorded by the last wheel event. With
            // realCenterX 0.25 and a scrollable width of 400, the offset is 100. Each axis scrolls
            // only when the content overflows the viewport on that axis.
            if (svMainMap.ViewportWidth < pnlZoomTransform.Width)
            {
                svMainMap.ScrollToHorizontalOffset(svMainMap.ScrollableWidth * realCenterX);
            }
            if (svMainMap.ViewportHeight < pnlZoomTransform.Height)
            {
                svMainMap.ScrollToVerticalOffset(svMainMap.ScrollableHeight * realCenterY);
            }
            // Shadow, border and font sizes are redivided by the new scale, then labels are
            // recentred because their size changed.
            SetShadow(isZoom);
            SetEntityBorderThickness(isZoom);
            SetEntityLabelFontSize(isZoom);
            UpdateLabelPosition();
        }

        /// <summary>
        /// Pointer position as a fraction of pnlMap's size, written by the wheel handler. Both stay
        /// 0 until the wheel is used, so zooms from other sources scroll to the start.
        /// </summary>
        private double realCenterX;
        private double realCenterY;
        private static double zoom = 0.0;

        /// <summary>
        /// The matches are copied into a list first because removing children while enumerating
        /// pnlZoomTransform.Children would fail.
        /// </summary>
        internal void Remove3D()
        {
            List<UIElement> list = this.pnlZoomTransform.Children.Where(child => child is Canvas && (child as Canvas).Name.Contains("backPlane")).ToList();
            if (list != null)
            {
                if (list.Count > 0)
                {
                    foreach (UIElement obj in list)
                    {
                        this.pnlZoomTransform.Children.Remove(obj);
                    }
                }
            }
        }

        /// <summary>
        /// ResetZoom: Resets the zoom.
        /// </summary>
        public void ResetZoom(bool resetRotation)
        {
            scaleTransform.ScaleY = scaleTransform.ScaleX = 1;
            translateTransform.Y = translateTransform.X = 0;
            if (MainMap.Configuration.UseGIS || MainMap.Configuration.IsShapefile)
            {
                scaleTransform.ScaleY = -scaleTransform.ScaleX;
            }
            MapScaleCalculate();
            scaleTransform.ScaleY = scaleTransform.ScaleX = MainMap.Configuration.ZoomScale;
            if (MainMap.Configuration.UseGIS || MainMap.Configuration.IsShapefile)
            {
                scaleTransform.ScaleY = -scaleTransform.ScaleX;
            }
            // Rotation sliders are reset only on request, so a plain resize keeps the 3D angle.
            if (resetRotation)
            {
                MainMap.pnlOptionContainer.slXRotate.Value = 0;
                MainMap.pnlOptionContainer.slYRotate.Value = 0;
                MainMap.pnlOptionContainer.slZRotate.Value = 0;
            }
            // Horizontal centring comes from MapScaleCalculate moving pnlZoomTransform, so pnlMap
            // and the back planes go back to left 0.
            pnlMap.SetValue(Canvas.LeftProperty, 0.0);
            foreach (Canvas c in GetBackPanelList())
            {
                c.SetValue(Canvas.LeftProperty, 0.0);
            }
            AdjustPropsOnZooom(true);
        }

        /// <summary>
        /// ReturnFromHoverColor: Returns from the hover color.
        /// </summary>
        /// <param name="entity">The map entity</param>
        private void ReturnFromHoverColor(SlData.AppCache.Entity entity)
        {
            entity.EntityPath.Fill = MainMap.Configuration.FillColor;
            entity.EntityPath.Opacity = MainMap.Configuration.FillAlpha;

            if (string.IsNullOrEmpty(entity.EntityPath.Name) || entity.EntityPath.Name.Length < 4)
            {
                return;
            }

            Data dbData = entity.EntityData;

            if (dbData == null)
            {
                return;
            }
            SlData.ColorRange cr = GetColorRange(dbData);

            if (cr != null)
            {
                entity.EntityPath.Fill = cr.color;
            }
            else
            {
                if (dbData.Color != null)
                {
                    entity.EntityPath.Fill = dbData.Color;
                    entity.EntityPath.Opacity = dbData.Alpha / 100;
                }
            }
            if (dbData.BGImage != string.Empty)
            {
                ImageBrush iBrush = new ImageBrush();

                iBrush.ImageSource = new BitmapImage(new Uri(dbData.BGImage, UriKind.Absolute));
                entity.EntityPath.Fill = iBrush;
            }
        }

        /// <summary>
        /// Matches data rows case-insensitively. A row's ID may equal the path ID, or its
        /// DisplayValue may equal the ID, short name or long name; the first matching row wins.
        /// Null arguments count as empty strings. The result is never null: with no match, an empty
        /// Data is returned.
        /// </summary>
        public Data GetDataByPathID(string ID, string shortname, string longname)
        {
            if (ID == null)
            {
                ID = "";
            }
            if (shortname == null)
            {
                shortname = "";
            }
            if (longname == null)
            {
                longname = "";
            }
            ID = ID.ToUpper();
            shortname = shortname.ToUpper();
            longname = longname.ToUpper();
            Data GetDataByPathID = MainMap.Configuration.DataList.Where(dataList => dataList.ID.ToUpper() == ID || dataList.DisplayValue.ToUpper() == ID || dataList.DisplayValue.ToUpper() == shortname || dataList.DisplayValue.ToUpper() == longname).FirstOrDefault();
            // As a fallback, a row whose DisplayValue is mapped in NamesMapping to this path's
            // long name is adopted. That row's ID is overwritten with the path ID, so later
            // lookups by ID find it directly.
            if (GetDataByPathID == null)
            {
                if (this.MainMap.Configuration.NamesMapping.Count > 0)
                {
                    foreach (Data dbData in this.MainMap.Configuration.DataList)
                    {
                        if ((this.MainMap.Configuration.NamesMapping.ContainsKey(dbData.DisplayValue)) && this.MainMap.Configuration.NamesMapping[dbData.DisplayValue].ToUpper() == longname.ToUpper())
                        {
                            dbData.ID = ID;
                            return dbData;
                        }
                    }
                }
                return new Data();
            }
            else
            {
                return GetDataByPathID;
            }
        }

        /// <summary>
        /// Never returns null. Without a matching range it builds one from the configured fill and
        /// sets FillAlpha as the Opacity of that configured brush itself.
        /// </summary>
        public ColorRange GetColorRange(Data dbData)
        {
            SlData.ColorRange cr = GetColorRangeByValue(dbData);
            if (cr == null)
            {
                cr = new SlData.ColorRange();
                cr.color = MainMap.Configuration.FillColor;
                cr.color.Opacity = MainMap.Configuration.FillAlpha;
            }
            return cr;
        }

        /// <summary>
        /// A non-negative value matches the first range with Min &lt;= value &lt; Max. Negative
        /// ranges are stored with Min above Max, so -5 matches a range with Min 0 and Max -10. A
        /// NaN value, or no match, gives null.
        /// </summary>
        internal ColorRange GetColorRangeByValue(Data dbData)
        {
            ColorRange cr = null;
            if (!Double.IsNaN(dbData.Value))
            {
                if (dbData.Value >= 0)
                {
                    cr = this.MainMap.Configuration.ColorRangeList.Where(colorRangeList => colorRangeList.MinValue <= dbData.Value & colorRangeList.MaxValue > dbData.Value).FirstOrDefault();
                }
                else
                {
                    cr = this.MainMap.Configuration.ColorRangeList.Where(colorRangeList => colorRangeList.MinValue > dbData.Value & colorRangeList.MaxValue <= dbData.Value).FirstOrDefault();
                }
            }
            return cr;
        }

        /// <summary>
        /// MarkersDraw: Draws all the markers.
        /// </summary>
        public void MarkersDraw()
        {
            markerObjects.Clear();

            foreach (Marker marker in MainMap.Configuration.Markers.Values)
            {
                MarkerDraw(marker);
            }
        }

        /// <summary>
        /// MarkerDraw: Draws a Marker.
        /// </summary>
        public void MarkerDraw(Marker marker)
        {
            if (marker != null)
            {
                if (MainMap.Configuration.Markers.ContainsKey(marker.ID) && markerObjects.ContainsKey(marker.ID))
                {
                    // Object exists
                    MainMap.Configuration.Markers[marker.ID].Label = marker.Label;
                    MainMap.Configuration.Markers[marker.ID].Description = marker.Description;
                    MainMap.Configuration.Markers[marker.ID].Radius = marker.Radius;
                    MainMap.Configuration.Markers[marker.ID].ShapeColor = marker.ShapeColor;
                    if (markerObjects.ContainsKey(marker.ID) && (markerObjects[marker.ID].Children.Count > 1))
                    {
                        // Update existing object
                        Grid markerGrid = markerObjects[marker.ID];
                        if (markerGrid == null) return;
                        // The update relies on the layout MarkerDraw creates: child 0 is the label
                        // TextBlock and child 1 is the Ellipse bullet.
                        TextBlock txtBlock = markerObjects[marker.ID].Children[0] as TextBlock;
                        if (txtBlock != null)
                        {
                            // Set text
                            txtBlock.Text = marker.Label;
                            // Set tooltip
                            Ellipse elli = markerObjects[marker.ID].Children[1] as Ellipse;
                            if (elli != null)
                            {
                                if (MainMap.Configuration.ShowMarkerToolTip && !String.IsNullOrWhiteSpace(marker.Description))
                                {
                                    ToolTipService.SetToolTip(elli, marker.Description);
                                }
                                // Set color            
                                elli.Fill = GetGradient(marker.ShapeColor);
                                // Set size
                                if (elli.Width != 2 * marker.Radius)
                                    elli.Width = elli.Height = 2 * marker.Radius;
                            }
                        }
                    }
                    return;
                }
                // This local zoom hides the static field of the same name and is always 1, so the
                // top offset is half the bullet height plus the label height.
                int zoom = 1;
                TextBlock txtMarkerLabel = new TextBlock();

                txtMarkerLabel.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                txtMarkerLabel.Text = marker.Label;
                txtMarkerLabel.Margin = new Thickness(MainMap.Configuration.MarkerLabelPadding);
                txtMarkerLabel.IsHitTestVisible = false;
                txtMarkerLabel.SetBinding(TextBlock.FontFamilyProperty, MainMap.Configuration, "BaseFont");
                // Marker labels share the bound label font settings, so zoom-adjusted font sizes
                // apply to them as well.
                txtMarkerLabel.SetBinding(TextBlock.FontSizeProperty, MainMap.Configuration, "BaseFontSizeProperty");
                txtMarkerLabel.SetBinding(TextBlock.FontWeightProperty, MainMap.Configuration, "LabelFontWeight", new BoolToFontWeightConverter());
                txtMarkerLabel.SetBinding(TextBlock.ForegroundProperty, MainMap.Configuration, "LabelFontColor");

                Ellipse markerBullet = new Ellipse();
                if (MainMap.Configuration.ShowMarkerToolTip && !String.IsNullOrWhiteSpace(marker.Description))
                {
                    ToolTipService.SetToolTip(markerBullet, marker.Description);
                }
                markerBullet.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                markerBullet.Width = 2 * marker.Radius;
                markerBullet.Height = 2 * marker.Radius;
                markerBullet.Fill = GetGradient(marker.ShapeColor);
                markerBullet.StrokeThickness = 0;
                // Both the bullet and the grid carry the marker ID in Tag. The drag, menu and
                // delete handlers use it to look the marker up.
                markerBullet.Tag = marker.ID;
                markerBullet.MouseRightButtonDown += new MouseButtonEventHandler(markerBullet_MouseRightButtonDown);
                markerBullet.MouseRightButtonUp += new MouseButtonEventHandler(markerBullet_MouseRightButtonUp);

                Grid grid = new Grid();
                // The grid is mirrored in GIS and shapefile mode so its text reads upright inside
                // the vertically mirrored map.
                if (MainMap.Configuration.UseGIS || MainMap.Configuration.IsShapefile)
                {
                    grid.RenderTransform = new ScaleTransform { ScaleY = -1 };
                }
                grid.Tag = marker.ID;
                grid.RowDefinitions.Add(new RowDefinition());
                grid.RowDefinitions.Add(new RowDefinition());
                grid.MouseLeftButtonDown += new MouseButtonEventHandler(grid_MouseLeftButtonDown);
                // The move handler goes on pnlMap so a drag continues while the pointer leaves the
                // small grid. It moves whichever grid was pressed last.
                pnlMap.MouseMove += new MouseEventHandler(grid_MouseMove);
                grid.MouseLeftButtonUp += new MouseButtonEventHandler(grid_MouseLeftButtonUp);
                grid.LostMouseCapture += new MouseEventHandler(grid_LostMouseCapture);

                grid.Children.Add(txtMarkerLabel);
                Grid.SetRow(txtMarkerLabel, 0);
                grid.Children.Add(markerBullet);
                Grid.SetRow(markerBullet, 1);
                Point mkPoint = new Point(marker.X, marker.Y);

                // A marker passed in from outside, such as a newly edited one, becomes part of the
                // configuration here.
                if (!MainMap.Configuration.Markers.ContainsKey(marker.ID))
                {
                    MainMap.Configuration.Markers.Add(marker.ID, marker);
                }

                pnlMap.Children.Add(grid);
                // Z index 100 keeps markers above entity paths (10) and below labels (1e6).
                Canvas.SetZIndex(grid, 100);

                if (markerObjects.ContainsKey(marker.ID))
                {
                    markerObjects[marker.ID] = grid;
                }
                else
                {
                    markerObjects.Add(marker.ID, grid);
                }

                // On a canvas GIS map the marker's coordinates first go through GisToPoint. The
                // Bing and non-GIS paths use them as given.
                if (!MainMap.UseBingMaps)
                {
                    if (MainMap.Configuration.UseGIS)
                    {
                        mkPoint = Functions.GisToPoint(mkPoint);
                    }
                }

                // Map units become pixels: (X - OriginalX) * zoomFactor, shifted left by half the
                // label width. With X 150, OriginalX 100 and zoomFactor 2, the grid sits at 100
                // minus that half width. With radius 5 and a 16-pixel label, the top is lifted by
                // 5 + 16 so the bullet's centre sits on the point.
                Canvas.SetLeft(grid, (mkPoint.X - mapData.OriginalX) * zoomFactor - txtMarkerLabel.ActualWidth / 2);
                Canvas.SetTop(grid, (mkPoint.Y - mapData.OriginalY) * zoomFactor - (zoom * markerBullet.Height / 2) - (zoom * txtMarkerLabel.ActualHeight));
            }
        }

        // Handler for MouseDown event
        private void grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Grid grid = sender as Grid;
            if (grid == null) return;
            // The drag starts only when capture succeeds. Marking the event handled keeps the
            // rubber-band selection on pnlZoomTransform from starting too.
            if (grid.CaptureMouse())
            {
                Point p = e.GetPosition(grid);
                deltaX = p.X;
                deltaY = p.Y;
                if (MainMap.Configuration.UseGIS || MainMap.Configuration.IsShapefile)
                {
                    deltaY *= -1;
                }
                bIsMarkerMoved = true;
                lastMarkerGridClicked = grid;
                e.Handled = true;
            }
        }

        // Handler for LostMouseCapture event
        private void grid_LostMouseCapture(object sender, MouseEventArgs e)
        {
            bIsMarkerMoved = false;
            Grid grid = sender as Grid;
            if (grid == null) return;
            Point p = e.GetPosition(pnlMap);
            if ((p.X < 0) || (p.Y < 0))
            {
                if (grid.Tag is int)
                {
                    int id = (int)grid.Tag;
                    if (MainMap.Configuration.Markers.ContainsKey(id))
                    {
                        TextBlock text = (TextBlock)grid.Children[0];
                        Ellipse ellipse = (Ellipse)grid.Children[1];
                        Marker m = MainMap.Configuration.Markers[id];
                        if (p.X < 0)
                        {
                            m.X = 0 + text.ActualWidth / 2;
                            Canvas.SetLeft(grid, 0);
                        }
                        if (p.Y < 0)
                        {
                            m.Y = 0 + ellipse.Height / 2 + text.ActualHeight;
                            Canvas.SetTop(grid, 0);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the grab offset: grabbed at (12, 8) with the pointer at (300, 200), the grid moves
        /// to (288, 192).
        /// </summary>
        private void grid_MouseMove(object sender, MouseEventArgs e)
        {
            if (bIsMarkerMoved)
            {
                Grid grid = lastMarkerGridClicked;
                if (grid == null) return;
                Point p = e.GetPosition(pnlMap);
                Canvas.SetLeft(grid, p.X - deltaX);
                Canvas.SetTop(grid, p.Y - deltaY);
            }
        }

        // Handler for MouseUp event
        private void grid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            bIsMarkerMoved = false;
            Grid grid = sender as Grid;
            if (grid == null) return;
            grid.ReleaseMouseCapture();
            Point p = e.GetPosition(pnlMap);
            if (grid.Tag is int)
            {
                int id = (int)grid.Tag;
                if (MainMap.Configuration.Markers.ContainsKey(id))
                {
                    TextBlock text = (TextBlock)grid.Children[0];
                    Ellipse ellipse = (Ellipse)grid.Children[1];
                    if ((p.X < 0) || (p.Y < 0))
                    {
                        if (grid.Tag is int)
                        {
                            Marker m = MainMap.Configuration.Markers[id];
                            if (p.X < 0)
                            {
                                m.X = 0 + text.ActualWidth / 2;
                                Canvas.SetLeft(grid, 0);
                            }
                            if (p.Y < 0)
                            {
                                m.Y = 0 + ellipse.Height / 2 + text.ActualHeight;
                                Canvas.SetTop(grid, 0);
                            }
                            e.Handled = true;
                            return;
                        }
                    }
                    // With a drop at (300, 200), grab offset (12, 8), a 40×16 label and a bullet
                    // of height 10, the grid's corner is (288, 192) and the bullet centre is (308,
                    // 213). With zoomFactor 2 and origin (100, 50), that centre is stored as map
                    // point (254, 156.5).
                    Marker marker = MainMap.Configuration.Markers[id];
                    // The bullet's centre on the canvas is stored as the point of the map there
                    // (MapPoint), and the grid is placed again from it as MarkerDraw places it.
                    Point centre = new Point(p.X - deltaX + text.ActualWidth / 2, p.Y - deltaY + text.ActualHeight + ellipse.Height / 2);
                    Point point = MapPoint(centre);
                    marker.X = point.X;
                    marker.Y = point.Y;
                    Canvas.SetLeft(grid, centre.X - text.ActualWidth / 2);
                    Canvas.SetTop(grid, centre.Y - ellipse.Height / 2 - text.ActualHeight);
                }
            }
            e.Handled = true;
        }

        /// <summary>
        /// The menu opens only for a marker present in both the configuration and markerObjects,
        /// and only when MainMap has a context menu. The menu is hidden and emptied first so items
        /// from an earlier menu do not remain.
        /// </summary>
        private void markerBullet_MouseRightButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Ellipse markerBullet = sender as Ellipse;
            if (markerBullet == null) return;
            if (!(markerBullet.Tag is int)) return;
            int markerID = (int)markerBullet.Tag;
            if (!MainMap.Configuration.Markers.ContainsKey(markerID)) return;
            if (!markerObjects.ContainsKey(markerID)) return;
            if (MainMap.contextMenu == null) return;
            e.Handled = true;
            ContextMenu contextMenu = MainMap.contextMenu;
            contextMenu.Hide();
            contextMenu.Items.Clear();
            contextMenu.Position = e.GetPosition(MainMap);

            MenuItem mi = new MenuItem(TalteVo.Translate("rsEditMarker", "Edit Marker"), "member.png", MainMap);
            // The lambda captures the right-click event arguments, so Edit Marker receives the
            // pnlMap position of the original click.
            mi.Click += (s2, e2) => MainMap.EditMarker(MainMap.Configuration.Markers[markerID], e.GetPosition(pnlMap));
            contextMenu.Items.Add(mi);
            mi = new MenuItem(TalteVo.Translate("rsDeleteMarker", "Delete Marker"), "delete.png", MainMap);
            // Delete removes the grid from pnlMap, the marker from the configuration and the entry
            // from markerObjects, which keeps all three in step.
            mi.Click += (s2, e2) =>
            {
                pnlMap.Children.Remove(markerObjects[markerID]);
                MainMap.Configuration.Markers.Remove(markerID);
                markerObjects.Remove(markerID);
            };
            contextMenu.Items.Add(mi);
            if (contextMenu.Items.Count > 0) contextMenu.ShowContextMenu();
            e.Handled = true;
        }

        /// <summary>
        /// In Silverlight the right-button-down event must be handled for MouseRightButtonUp to
        /// arrive instead of the built-in context menu.
        /// </summary>
        private void markerBullet_MouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// A radial gradient with a white highlight at (0.35, 0.35) fading to the fill colour at
        /// offset 0.8 gives the bullet a lit, spherical look.
        /// </summary>
        public static RadialGradientBrush GetGradient(Color fillColor)
        {
            RadialGradientBrush gradient = new RadialGradientBrush();
            gradient.GradientOrigin = new Point(0.35, 0.35);
            gradient.Center = new Point(0.35, 0.35);
            gradient.RadiusX = 0.8;
            gradient.RadiusY = 0.8;

            gradient.GradientStops.Add(new GradientStop { Color = Colors.White, Offset = 0.0 });
            gradient.GradientStops.Add(new GradientStop { Color = fillColor, Offset = 0.8 });
            return gradient;
        }

        /// <summary>
        /// MapAnimation: Animates the map.
        /// </summary>
        public void MapAnimation()
        {
            // GIS and shapefile maps recompute the fit scale and zoom pnlMap from 0 to it. Other
            // maps animate from 0 to 1, because their pnlMap is already sized at the fit scale.
            // With Animation off, the default animation runs only when DefaultAnimation is set.
            if (MainMap.Configuration.Animation)
            {
                if (MainMap.Configuration.UseGIS || MainMap.Configuration.IsShapefile)
                {
                    MapScaleCalculate();
                    AnimationUtils.ZoomAnimation(this.pnlMap, 0, MainMap.Configuration.ZoomScale, 2, true, this);
                }
                else
                {
                    AnimationUtils.ZoomAnimation(this.pnlMap, 0, 1, 2, false, this);
                }
            }
            else
            {
                if (MainMap.Configuration.DefaultAnimation)
                {
                    AnimationUtils.DefaultAnimation(this.pnlMap, this);
                }
            }
        }

        /// <summary>
        /// Gives the enlargement that adds 10 screen pixels to each dimension: 10 / ScaleX in local
        /// units, multiplied out as an area ratio. A 100×50 element at ScaleX 1 gives 110 × 60 /
        /// 5000 = 1.32.
        /// </summary>
        internal double CalculateZoomTo(FrameworkElement entityPath)
        {
            return (entityPath.ActualWidth + 10.0 / scaleTransform.ScaleX) * (entityPath.ActualHeight + 10.0 / scaleTransform.ScaleX) / (entityPath.ActualWidth * entityPath.ActualHeight);
        }

        /// <summary>
        /// The hand cursor appears only when the entity's data has a link. The path is raised to Z
        /// 99 and animated to the hover colour or its own colour, scaled up by CalculateZoomTo. Its
        /// stroke is divided by the same factor so the border keeps its width.
        /// </summary>
        internal void geoPath_MouseEnter(object sender, MouseEventArgs e)
        {
            Path p = sender as Path;
            if (p != null)
            {
                if (!String.IsNullOrEmpty((p.Tag as Entity).EntityData.Link))
                {
                    this.Cursor = Cursors.Hand;
                }
                else
                {
                    this.Cursor = Cursors.Arrow;
                }
                // Speed is set before every call because the animation helper holds it as a single
                // shared value.
                AnimationUtils.Speed = MainMap.Configuration.AnimationSpeed;
                p.SetValue(Canvas.ZIndexProperty, 99);
                //set entity border.
                if (MainMap.Configuration.UseHoverColor && MainMap.Configuration.HoverColor != null)
                {
                    AnimationUtils.ColorAnimation(p, MainMap.Configuration.HoverColor, CalculateZoomTo(p), p.StrokeThickness / MainMap.pnlMapContainer.CalculateZoomTo(p), -1, this);
                }
                else
                {
                    AnimationUtils.ColorAnimation(p, GetEntityColor(p.Tag as Entity), CalculateZoomTo(p), p.StrokeThickness / MainMap.pnlMapContainer.CalculateZoomTo(p), -1, this);
                }
                MouseEnter3D(p.Tag as Entity, true);
            }
        }

        /// <summary>
        /// Returns the path to its data colour, scale 1 and the bound border thickness. The
        /// back-plane copies of the entity are reset as well.
        /// </summary>
        internal void geoPath_MouseLeave(object sender, MouseEventArgs e)
        {
            this.Cursor = Cursors.Arrow;
            Path p = sender as Path;
            if (p != null)
            {
                AnimationUtils.Speed = MainMap.Configuration.AnimationSpeed;
                AnimationUtils.ColorAnimation(p, GetEntityColor(p.Tag as Entity), 1.0, MainMap.Configuration.BorderThicknessProperty, 10, this);
                MouseEnter3D(p.Tag as Entity, false);
            }
        }

        /// <summary>
        /// Back-plane paths are named entity ID, underscore, layer number. Splitting at the first
        /// '_' finds every copy of this entity in every plane, and each copy is raised and scaled,
        /// or scaled back to 1, along with the front path.
        /// </summary>
        internal void MouseEnter3D(Entity entity, bool zoomIn)
        {
            List<UIElement> backPanels = GetBackPanelList();
            if (backPanels != null)
            {
                if (backPanels.Count > 0)
                {
                    foreach (Canvas c in backPanels)
                    {
                        List<UIElement> list = c.Children.Where(p => p is Path && (p as Path).Name.Split(new char[] { '_' })[0].Equals(entity.ID)).ToList();
                        if (list != null)
                        {
                            if (list.Count > 0)
                            {
                                foreach (Path path in list)
                                {
                                    if (zoomIn)
                                    {
                                        path.SetValue(Canvas.ZIndexProperty, 99);
                                        AnimationUtils.ZoomScale(path, CalculateZoomTo(path), -1, this);
                                    }
                                    else
                                    {
                                        AnimationUtils.ZoomScale(path, 1, 10, this);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Label drag state. pos is the last pointer position relative to the dragged label's
        /// entity path, and EntityLabel_MouseLeftButtonUp stores it as the optimal point.
        /// </summary>
        private bool isDragDropInEffect = false;
        private Point pos = new Point();

        /// <summary>
        /// Attached to right-button events of paths and polygons, it sends a drill-down with entity
        /// details. The hover look is reset first, and the event is marked handled so pnlMap's own
        /// right-click handler does not also run.
        /// </summary>
        internal void geoPath_MouseButtonUp(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement p = sender as FrameworkElement;
            if (p == null)
            {
                return;
            }
            Entity entity = p.Tag as Entity;
            if (entity == null)
            {
                return;
            }
            geoPath_MouseLeave(sender, null);
            // Outside GIS and shapefile mode, Data is the entity's LabelData when there is no link
            // and the data ID otherwise. No coordinates are sent.
            if (!MainMap.Configuration.UseGIS && !MainMap.Configuration.IsShapefile)
            {
                if (entity.EntityData != null)
                {
                    MainMap.RunDrillDown(new PathClickArgs()
                    {
                        MouseArgs = e,
                        Link = entity.EntityData.Link,
                        Data = String.IsNullOrEmpty(entity.EntityData.Link) ? entity.LabelData : entity.EntityData.ID,
                        ID = entity.ID,
                        ParentID = entity.ParentID,
                        LongName = entity.LongName,
                        ShortName = entity.ShortName
                    });
                }
            }
            else
            {
                if (MainMap.UseBingMaps && MainMap.bingMap != null)
                {
                    Point mousePoint = e.GetPosition(MainMap.bingMap);
                    Microsoft.Maps.MapControl.Location mouseLoc;
                    // In Bing mode the drill-down is sent only when the click point converts to a
                    // map location.
                    if (MainMap.bingMap.TryViewportPointToLocation(mousePoint, out mouseLoc))
                    {
                        MainMap.IsActive = true;
                        MainMap.RunDrillDown(new PathClickArgs()
                        {
                            MouseArgs = e,
                            Link = entity.EntityData.Link,
                            Data = entity.EntityData.ID,
                            Longitude = mouseLoc.Longitude,
                            Latitude = mouseLoc.Latitude,
                            ID = entity.ID,
                            ParentID = entity.ParentID,
                            LongName = entity.LongName,
                            ShortName = entity.ShortName
                        });
                    }
                }
                else
                {
                    if ((sender == null) || !(sender is Path))
                    {
                        return;
                    }
                    MainMap.IsActive = true;
                    Path path = (Path)sender;
                    Point point = e.GetPosition(path);
                    // On a canvas GIS map the click position inside the path is divided by
                    // zoomFactor and added to the geometry's origin. For example, (40, 30) at
                    // zoomFactor 2 with bounds origin (500, 200) gives map point (520, 215). That
                    // point is converted to GIS coordinates and sent to the viewer popup when it
                    // is visible.
                    point = new Point((point.X / zoomFactor) + path.Data.Bounds.X, (point.Y / zoomFactor) + path.Data.Bounds.Y);
                    if (!MainMap.UseBingMaps && MainMap.Configuration.UseGIS)
                    {
                        point = Functions.PointToGis(point);
                    }
                    if (pnlVEViewer.Visibility == Visibility.Visible)
                    {
                        ctrVEViewer.SetCoordinates(point.X, point.Y);
                    }
                    MainMap.RunDrillDown(new PathClickArgs()
                    {
                        MouseArgs = e,
                        Link = entity.EntityData.Link,
                        Data = entity.EntityData.ID,
                        Longitude = point.X,
                        Latitude = point.Y,
                        ID = entity.ID,
                        ParentID = entity.ParentID,
                        LongName = entity.LongName,
                        ShortName = entity.ShortName
                    });
                }
            }
            bIsMouseDown = false;
            e.Handled = true;
        }

        /// <summary>
        /// Offers "Delete Mapping" when a NamesMapping entry links a data row to this entity's long
        /// name (first case-insensitive match), and always offers "Add Marker". When the position
        /// relative to MainMap comes back as (0, 0), the menu is placed from the path's canvas
        /// position instead.
        /// </summary>
        private void EntityPath_MouseRightButtonUp2(object sender, MouseButtonEventArgs e)
        {
            if (MainMap.contextMenu == null) return;
            e.Handled = true;
            ContextMenu contextMenu = MainMap.contextMenu;
            contextMenu.Hide();
            contextMenu.Items.Clear();
            FrameworkElement path = sender as FrameworkElement;
            if (path == null) return;
            Entity entity = path.Tag as Entity;
            if (entity == null) return;

            String geoID = entity.EntityResources.ID;

            Data uData = null;
            foreach (String key in MainMap.Configuration.NamesMapping.Keys)
            {
                foreach (Data data in MainMap.Configuration.DataList)
                {
                    if (data.DisplayValue.ToUpper() == key.ToUpper() && MainMap.Configuration.NamesMapping[key].ToUpper() == entity.EntityResources.LongName.ToUpper())
                    {
                        uData = data;
                        break;
                    }
                }
                if (uData != null)
                {
                    break;
                }
            }
            Point p = e.GetPosition(MainMap);
            if ((p.X == 0) && (p.Y == 0))
            {
                p = e.GetPosition(path);
                p = new Point(Canvas.GetLeft(path) + p.X, Canvas.GetTop(path) + p.Y);
            }
            contextMenu.Position = p;
            if (uData != null)
            {
                if (MainMap.Configuration.NamesMapping.ContainsKey(uData.DisplayValue))
                {
                    MenuItem mi = new MenuItem(TalteVo.Translate("rsDeleteMapping", "Delete Mapping"), "delete.png", MainMap);
                    mi.Click += (s2, e2) =>
                    {
                        // Deleting a mapping gives the entity empty data and clears the row's ID.
                        // The row is added to the option panel's unknown-member list and the
                        // mapping is removed. Tooltip and colour are then refreshed from the
                        // now-empty data.
                        entity.EntityData = new Data();
                        uData.ID = "";
                        SilverlightMaps.OptionContainer.UnknownMemberData item = new SilverlightMaps.OptionContainer.UnknownMemberData();
                        item.ID = uData.ID;
                        item.Color = ColorRange.GetColorRange(uData, MainMap.Configuration).color;
                        item.DisplayValue = uData.DisplayValue;
                        item.DisplayValue2 = uData.ToolTip;
                        item.FontSize = uData.FontSize;
                        item.FontFamily = MainMap.Configuration.BaseFont;
                        this.OptionContainer.UnknownMemberDataList.Add(item);
                        MainMap.Configuration.NamesMapping.Remove(uData.DisplayValue);
                        this.SetToolTip(entity);
                        this.SetPathColor(entity);
                    };
                    contextMenu.Items.Add(mi);
                }
            }
            // p is reassigned here and the Add Marker lambda captures the variable, so the marker
            // editor receives this pnlMap position while the menu itself used the position
            // computed earlier.
            p = e.GetPosition(pnlMap);
            MenuItem mi2 = new MenuItem(TalteVo.Translate("rsAddMarker", "Add Marker"), "marker.png", MainMap);
            mi2.Click += (s2, e2) => MainMap.EditMarker(null, p);
            contextMenu.Items.Add(mi2);
            if (contextMenu.Items.Count > 0)
            {
                contextMenu.ShowContextMenu();
            }
        }

        /// <summary>
        /// Handling right-button-down lets MouseRightButtonUp fire, and any open menu is hidden
        /// before a new one is built.
        /// </summary>
        private void EntityPath_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            if (MainMap.contextMenu != null)
            {
                MainMap.contextMenu.Hide();
            }
        }

        internal void EntityLabel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (isDragDropInEffect)
            {
                // On release, the label's last position relative to its path becomes the entity's
                // optimal point. SetLabelPosition scales that point by ZoomScale on the next draw.
                TextBlock eachLabel = sender as TextBlock;
                (eachLabel.Tag as Entity).EntityResources.OptimalPointX = pos.X;
                (eachLabel.Tag as Entity).EntityResources.OptimalPointY = pos.Y;

                isDragDropInEffect = false;
                eachLabel.ReleaseMouseCapture();
            }
        }

        /// <summary>
        /// Captures the mouse so the label keeps receiving moves while the pointer runs ahead of
        /// it, and records the start position relative to the entity path.
        /// </summary>
        internal void EntityLabel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TextBlock eachLabel = sender as TextBlock;
            isDragDropInEffect = true;
            pos = e.GetPosition((eachLabel.Tag as Entity).EntityPath);
            eachLabel.CaptureMouse();
            eachLabel.Cursor = Cursors.Hand;
        }

        internal void EntityLabel_MouseMove(object sender, MouseEventArgs e)
        {
            if (isDragDropInEffect)
            {
                TextBlock eachLabel = sender as TextBlock;

                // The label moves by the pointer's change since the last event, and pos then takes
                // the new position so each step adds only the new difference.
                double posxDiff = (e.GetPosition((eachLabel.Tag as Entity).EntityPath).X - pos.X);
                double posyDiff = (e.GetPosition((eachLabel.Tag as Entity).EntityPath).Y - pos.Y);

                // During a drag the title and subtitle show the pointer's X and Y relative to the
                // path.
                txtTitle.Text = e.GetPosition((eachLabel.Tag as Entity).EntityPath).X.ToString();
                txtSubTitle.Text = e.GetPosition((eachLabel.Tag as Entity).EntityPath).Y.ToString();

                eachLabel.SetValue(Canvas.TopProperty, posyDiff + (double)eachLabel.GetValue(Canvas.TopProperty));
                eachLabel.SetValue(Canvas.LeftProperty, posxDiff + (double)eachLabel.GetValue(Canvas.LeftProperty));
                pos = e.GetPosition((eachLabel.Tag as Entity).EntityPath);
            }
        }

        /// <summary>
        /// Setting these local values replaces the FontWeight and Foreground bindings that
        /// InternalDrawMap put on the label.
        /// </summary>
        internal void EntityLabel_MouseLeave(object sender, MouseEventArgs e)
        {
            TextBlock eachLabel = sender as TextBlock;
            eachLabel.FontWeight = System.Windows.FontWeights.Normal;
            eachLabel.Foreground = new SolidColorBrush(Colors.Black);
        }

        internal void EntityLabel_MouseEnter(object sender, MouseEventArgs e)
        {
            TextBlock eachLabel = sender as TextBlock;
            eachLabel.FontWeight = System.Windows.FontWeights.Bold;
            eachLabel.Foreground = new SolidColorBrush(Colors.Red);
        }

        #endregion

        #region MapMouseActions

        /// <summary>
        /// Bing counterpart of geoPath_MouseLeave. The fill is recomputed from the data before the
        /// animation; GetEntityColor always returns a LinearGradientBrush, so the cast holds.
        /// </summary>
        private void p_MouseLeave(object sender, MouseEventArgs e)
        {
            MapPolygon p = sender as MapPolygon;
            if (p != null)
            {
                p.Fill = GetEntityColor(p.Tag as Entity);
                AnimationUtils.Speed = MainMap.Configuration.AnimationSpeed;
                AnimationUtils.ColorAnimation(p, (LinearGradientBrush)p.Fill, 1.0, MainMap.Configuration.BorderThicknessProperty, 10, this);
                MouseEnter3D(p.Tag as Entity, false);
            }
        }

        /// <summary>
        /// Bing counterpart of geoPath_MouseEnter. The polygon is filled with the hover colour at
        /// once, before the animation starts.
        /// </summary>
        private void p_MouseEnter(object sender, MouseEventArgs e)
        {
            MapPolygon p = sender as MapPolygon;
            if (p != null)
            {
                p.Fill = MainMap.Configuration.HoverColor;
                AnimationUtils.Speed = MainMap.Configuration.AnimationSpeed;
                p.SetValue(Canvas.ZIndexProperty, 99);
                //set entity border.
                if (MainMap.Configuration.UseHoverColor && MainMap.Configuration.HoverColor != null)
                {
                    AnimationUtils.ColorAnimation(p, MainMap.Configuration.HoverColor, CalculateZoomTo(p), p.StrokeThickness / MainMap.pnlMapContainer.CalculateZoomTo(p), -1, this);
                }
                else
                {
                    AnimationUtils.ColorAnimation(p, GetEntityColor(p.Tag as Entity), CalculateZoomTo(p), p.StrokeThickness / MainMap.pnlMapContainer.CalculateZoomTo(p), -1, this);
                }
                MouseEnter3D(p.Tag as Entity, true);
            }
        }

        private void p_MouseRigthButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        #endregion

        #region MapMap

        /// <summary>
        /// True from a selection press until release, capture loss or a move seen without it. The
        /// selection handlers read it.
        /// </summary>
        bool bIsMouseDown;
        Point selectionPoint;
        /// <summary>
        /// Recreated on each full draw and added to pnlMap. While it is null, before the first
        /// draw, zooming and selection handlers return early.
        /// </summary>
        Rectangle selectionObject = null;
        /// <summary>
        /// Transparent rectangle behind pnlMap that catches presses outside entities.
        /// wholeMapSizeChange keeps it covering the whole visible area.
        /// </summary>
        private Rectangle wholeMap = new Rectangle();
        /// <summary>
        /// Transform from the selection rectangle to pnlMap, computed on first use. If computing it
        /// throws, it stays null and the handler returns.
        /// </summary>
        GeneralTransform generalTransform;

        /// <summary>
        /// Builds back-plane number i for the 3D look. Each entity gets an outline with a
        /// transparent fill and the bound border colour, offset one pixel down and right and named
        /// after the entity ID and i. Geometry comes from binary PathData decoded by
        /// MainMap.ReadGeometry into MainMap's shared shape, figure and point arrays, or from
        /// XmlData strings through conv.
        /// </summary>
        public void CreateBackCanvas(int i, bool isBlurred)
        {
            Canvas backCanvas = new Canvas();
            conv.isGIS = MainMap.Configuration.UseGIS || MainMap.Configuration.IsShapefile;

            Array.ForEach<Entity>(mapData.Entities.ToArray(), entity =>
            {
                if (entity.PathData != null && entity.PathData.Length > 0)
                {
                    System.IO.BinaryReader reader = null;
                    reader = new System.IO.BinaryReader(new System.IO.MemoryStream(entity.PathData));

                    if (MainMap.ReadGeometry(reader))
                    {
                        PathGeometry pathGeometry = new PathGeometry();
                        foreach (var item in MainMap.m_shapes)
                        {
                            if (item.type != OpenGisType.GeometryCollection &&
                                item.type != OpenGisType.MultiLineString &&
                                item.type != OpenGisType.MultiPoint &&
                                item.type != OpenGisType.MultiPolygon &&
                                item.type != OpenGisType.Unknown)
                            {
                                // A figure's points run from its pointOffset to the next figure's
                                // pointOffset. For the last figure the end is the last index of
                                // the point array.
                                Figure figure = MainMap.m_figures[item.figureOffset];
                                int startIndexFigure = figure.pointOffset;
                                int endIndexFigure = figure.pointOffset;
                                if (item.figureOffset == MainMap.m_figures.Length - 1)
                                {
                                    endIndexFigure = MainMap.m_points.Length - 1;
                                }
                                else
                                {
                                    endIndexFigure = MainMap.m_figures[item.figureOffset + 1].pointOffset;
                                }
                                if (startIndexFigure < endIndexFigure)
                                {
                                    switch (item.type)
                                    {
                                        // A point becomes a small closed figure reaching one unit
                                        // either side of it, so it still shows as a stroked mark.
                                        case OpenGisType.GeoPoint:
                                            {
                                                double r = 1;
                                                Point p = MainMap.m_points[startIndexFigure];
                                                PathFigure pf = new PathFigure();
                                                pf.IsFilled = true;
                                                pf.IsClosed = false;
                                                pf.StartPoint = new Point(p.X - r, p.Y);
                                                System.Windows.Media.LineSegment ls0 = new System.Windows.Media.LineSegment();
                                                ls0.Point = new Point(p.X + r, p.Y);
                                                pf.Segments.Add(ls0);
                                                System.Windows.Media.LineSegment ls1 = new System.Windows.Media.LineSegment();
                                                ls1.Point = new Point(p.X, p.Y - r);
                                                pf.Segments.Add(ls1);
                                                System.Windows.Media.LineSegment ls2 = new System.Windows.Media.LineSegment();
                                                ls2.Point = new Point(p.X, p.Y + r);
                                                pf.Segments.Add(ls2);
                                                pf.IsClosed = true;
                                                pathGeometry.Figures.Add(pf);
                                            }
                                            break;
                                        case OpenGisType.LineString:
                                            {
                                                PathFigure pf = new PathFigure();
                                                pf.IsFilled = true;
                                                pf.IsClosed = false;
                                                bool first = true;
                                                // The line is walked forward and then back, and the
                                                // figure is closed. A, B, C becomes A-B-C-C-B-A, a
                                                // zero-area outline whose stroke draws the line.
                                                for (int pointIndex = startIndexFigure; pointIndex < endIndexFigure; pointIndex++)
                                                {
                                                    if (first)
                                                    {
                                                        first = false;
                                                        pf.StartPoint = MainMap.m_points[pointIndex];
                                                    }
                                                    else
                                                    {
                                                        System.Windows.Media.LineSegment ls = new System.Windows.Media.LineSegment();
                                                        ls.Point = MainMap.m_points[pointIndex];
                                                        pf.Segments.Add(ls);
                                                    }
                                                }
                                                for (int pointIndex = endIndexFigure - 1; pointIndex >= startIndexFigure; pointIndex--)
                                                {
                                                    if (first)
                                                    {
                                                        first = false;
                                                        pf.StartPoint = MainMap.m_points[pointIndex];
                                                    }
                                                    else
                                                    {
                                                        System.Windows.Media.LineSegment ls = new System.Windows.Media.LineSegment();
                                                        ls.Point = MainMap.m_points[pointIndex];
                                                        pf.Segments.Add(ls);
                                                    }
                                                }
                                                if (!first)
                                                {
                                                    pf.IsClosed = true;
                                                    pathGeometry.Figures.Add(pf);
                                                }
                                            }
                                            break;
                                        case OpenGisType.Polygon:
                                            {
                                                PathFigure pf = new PathFigure();
                                                pf.IsFilled = true;
                                                pf.IsClosed = false;
                                                bool first = true;
                                                for (int pointIndex = startIndexFigure; pointIndex < endIndexFigure; pointIndex++)
                                                {
                                                    if (first)
                                                    {
                                                        first = false;
                                                        pf.StartPoint = MainMap.m_points[pointIndex];
                                                    }
                                                    else
                                                    {
                                                        System.Windows.Media.LineSegment ls = new System.Windows.Media.LineSegment();
                                                        ls.Point = MainMap.m_points[pointIndex];
                                                        pf.Segments.Add(ls);
                                                    }
                                                }
                                                // Each polygon figure is added only when it had at
                                                // least one point.
                                                if (!first)
                                                {
                                                    pf.IsClosed = true;
                                                    pathGeometry.Figures.Add(pf);
                                                }
                                            }
                                            break;
                                    }
                                }
                            }
                        }
                        GeometryGroup gtGroup = new GeometryGroup();
                        gtGroup.Children.Add(pathGeometry);
                        Path pth = new System.Windows.Shapes.Path();
                        pth.Data = gtGroup;
                        pth.Name = entity.ID + "_" + i;
                        pth.Fill = transparentBrush;
                        pth.SetBinding(Shape.StrokeProperty, MainMap.Configuration, "BorderColor");
                        // Uniform stretch into the entity path's width and height scales the copy
                        // into the same box as the front path.
                        pth.Stretch = Stretch.Uniform;
                        pth.Width = entity.EntityPath.Width;
                        pth.Height = entity.EntityPath.Height;
                        pth.SetValue(Canvas.TopProperty, Canvas.GetTop(entity.EntityPath) + 1d);
                        pth.SetValue(Canvas.LeftProperty, Canvas.GetLeft(entity.EntityPath) + 1d);
                        backCanvas.Children.Add(pth);
                    }
                }
                else if (entity.XmlData != null && entity.XmlData.Count > 0)
                {
                    GeometryGroup gtGroup = new GeometryGroup();
                    Path pth = new System.Windows.Shapes.Path();
                    foreach (String xmlData in entity.XmlData)
                    {
                        gtGroup.Children.Add(conv.Convert(xmlData));
                    }
                    pth.Data = gtGroup;
                    pth.Name = entity.ID + "_" + i;
                    pth.Fill = transparentBrush;
                    pth.SetBinding(Shape.StrokeProperty, MainMap.Configuration, "BorderColor");
                    pth.Stretch = Stretch.Uniform;
                    pth.Width = entity.EntityPath.Width;
                    pth.Height = entity.EntityPath.Height;
                    pth.SetValue(Canvas.TopProperty, Canvas.GetTop(entity.EntityPath) + 1d);
                    pth.SetValue(Canvas.LeftProperty, Canvas.GetLeft(entity.EntityPath) + 1d);
                    backCanvas.Children.Add(pth);
                }
            });
            // The shared decoding arrays are released once every entity has been read.
            MainMap.m_points = null;
            MainMap.m_shapes = null;
            MainMap.m_figures = null;
            MainMap.m_mValues = null;
            MainMap.m_zValues = null;
            // A plane is added only if none with this number exists. Z index -i puts deeper layers
            // further back, and the plane fades in from opacity 0 with the current zoom copied to
            // it.
            if (pnlZoomTransform.FindName("backPlane" + i) == null)
            {
                backCanvas.Name = "backPlane" + i;
                backCanvas.Width = mapData.BoundingRect.Width;
                backCanvas.Height = mapData.BoundingRect.Height;
                backCanvas.SetValue(Canvas.TopProperty, pnlMap.GetValue(Canvas.TopProperty));
                backCanvas.SetValue(Canvas.LeftProperty, pnlMap.GetValue(Canvas.LeftProperty));
                backCanvas.Opacity = 0;
                ChangeBackZoomScale(backCanvas, scaleTransform);
                pnlZoomTransform.Children.Add(backCanvas);
                Canvas.SetZIndex(backCanvas, -1 * i);
                BackPanelAnimation(backCanvas, 1, 2);
            }
        }

        public void RemoveBackCanvas(int i)
        {
            Object obj = pnlZoomTransform.FindName("backPlane" + i);
            if (obj != null && obj is Canvas)
            {
                pnlZoomTransform.Children.Remove(obj as Canvas);
            }
        }

        /// <summary>
        /// Blurs plane i with radius 3 when it exists. A missing plane is ignored.
        /// </summary>
        public void Blur3DBorder(int i)
        {
            BlurEffect blurLevel = new BlurEffect();
            blurLevel.Radius = 3;

            Object obj = pnlZoomTransform.FindName("backPlane" + i);
            if (obj != null && obj is Canvas)
            {
                (obj as Canvas).Effect = blurLevel;
            }
        }

        /// <summary>
        /// Animates the canvas's Opacity to 1 over sec seconds. The storyboard is kept in the
        /// container's resources under "anim", replacing the previous one.
        /// </summary>
        private void BackPanelAnimation(Canvas focusCanvas, double to, double sec)
        {
            pnlMapContainer.Resources.Remove("anim");
            Duration duration = new Duration(TimeSpan.FromSeconds(sec));
            DoubleAnimation doubleAnimation = new DoubleAnimation();
            doubleAnimation.Duration = duration;

            Storyboard storyboard = new Storyboard();
            storyboard.Duration = duration;
            storyboard.Children.Add(doubleAnimation);

            Storyboard.SetTarget(doubleAnimation, focusCanvas);
            Storyboard.SetTargetProperty(doubleAnimation, new PropertyPath("Opacity"));
            doubleAnimation.To = 1;

            pnlMapContainer.Resources.Add("anim", storyboard);
            storyboard.Begin();
        }

        /// <summary>
        /// Turns XmlData strings into geometry. isGIS is set on it before each use in
        /// CreateBackCanvas.
        /// </summary>
        private StringToPathGeometryConverter conv = new StringToPathGeometryConverter();

        /// <summary>
        /// Data of the map on screen, taken from the cache. InternalDrawMap sets it to null at the
        /// start of a full redraw and replaces it with the cached map or an empty MapData.
        /// </summary>
        internal MapData mapData = new MapData();
        internal String sLastMapName = String.Empty;
        /// <summary>
        /// Set by a rubber-band zoom. The next pnlZoomTransform size change then scrolls to the
        /// selected area and clears it.
        /// </summary>
        bool bNeedsAdjustment = true;
        RectangleGeometry clipRectangleGeometry = new RectangleGeometry();

        ScaleTransform mapScale = new ScaleTransform();

        /// <summary>
        /// True until the first full draw. While it is true, a GIS or shapefile map whose GisData
        /// is empty defers drawing.
        /// </summary>
        internal bool InitialLoad = true;

        /// <summary>
        /// IsActive is set at once, but drawing is queued on the dispatcher, so it runs after the
        /// current event or layout pass.
        /// </summary>
        internal void DrawMap()
        {
            MainMap.IsActive = true;
            this.Dispatcher.BeginInvoke(new System.Action(InternalDrawMap));
        }

        internal void InternalDrawMap()
        {
            // Drawing is deferred when the cache is empty, when a non-Bing map has not been loaded
            // yet, or on the first load of a GIS or shapefile map without GIS data.
            // bNeedsRedrawing records that a draw is owed.
            if (MainMap.appCache.dbMapCache.Count == 0 || ((!bMapLoaded && !MainMap.UseBingMaps)
                || ((bMapLoaded && InitialLoad && (MainMap.Configuration.UseGIS && !MainMap.UseBingMaps || MainMap.Configuration.IsShapefile)) && (MainMap.Configuration.GisData != null && MainMap.Configuration.GisData.Count == 0))))
            {
                MainMap.IsActive = false;
                bNeedsRedrawing = true;
                return;
            }
            // A full redraw happens when the map name changed (ignoring case), when a redraw is
            // owed and none is running, or for shapefiles when none is running. Otherwise only the
            // legend, colours, tooltips and labels are refreshed.
            if (MainMap.Configuration.CurretMapName.ToLower() != MainMap.Configuration.MapName.ToLower() || ((bNeedsRedrawing && !isDrawing) || (MainMap.Configuration.IsShapefile && !isDrawing)))
            {
                try
                {
                    isDrawing = true;
                    // For non-GIS maps, the label group whose entries match the map name, ignoring
                    // case and spaces, is selected as region and sub-region in the option panel.
                    // isLoaded is cleared around the selection and set back afterwards.
                    if (!MainMap.Configuration.UseGIS && !MainMap.Configuration.IsShapefile && SilverlightMaps.OptionContainer.listMapLabels != null)
                    {
                        String mapName = MainMap.Configuration.MapName.ToLower().Replace(" ", "");
                        {
                            Boolean found = false;
                            if (SilverlightMaps.OptionContainer.listMapLabels != null)
                            {
                                foreach (String labelKey in SilverlightMaps.OptionContainer.listMapLabels.Keys)
                                {
                                    foreach (String value in SilverlightMaps.OptionContainer.listMapLabels[labelKey])
                                    {
                                        if (value.ToLower().Replace(" ", "") == mapName)
                                        {
                                            mapName = value;
                                            found = true;
                                            break;
                                        }
                                    }
                                    if (found)
                                    {
                                        MainMap.pnlOptionContainer.isLoaded = false;
                                        MainMap.pnlOptionContainer.cbRegion.SelectedItem = labelKey;
                                        MainMap.pnlOptionContainer.cbSubRegion.SelectedItem = mapName;
                                        MainMap.pnlOptionContainer.isLoaded = true;
                                        break;
                                    }

                                }
                            }
                        }
                    }
                    // In Bing mode names are left out of labels. Either the whole Bing map or its
                    // map and label layers are emptied before new polygons are added.
                    if (MainMap.UseBingMaps)
                    {
                        if (MainMap.bingMap != null)
                        {
                            MainMap.Configuration.IncludeNameInLabels = false;
                            if (MainMap.mapLayer == null)
                            {
                                MainMap.bingMap.Children.Clear();
                            }
                            else
                            {
                                if (MainMap.labelLayer != null)
                                {
                                    MainMap.labelLayer.Children.Clear();
                                }
                                MainMap.mapLayer.Children.Clear();
                            }
                        }
                    }
                    mapData = null;
                    pnlMap.Children.Clear();
                    //Deactivate the handler that was left behind.
                    pnlMap.MouseRightButtonUp -= new MouseButtonEventHandler(pnlMap_MouseButtonUp);
                    pnlMap.MouseMove -= new MouseEventHandler(pnlMap_MouseMove);
                    if (MainMap.Configuration.UseGIS && !MainMap.UseBingMaps)
                    {
                        pnlMap.MouseMove += new MouseEventHandler(pnlMap_MouseMove);
                        pnlMap.MouseRightButtonUp += new MouseButtonEventHandler(pnlMap_MouseButtonUp);
                        pnlCoordinates.Visibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        pnlCoordinates.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    // Old 3D planes go, the nav wheel takes its configured scale, and the header
                    // moves to row 1 when the title should sit over the map. ZoomScale is reset to
                    // 1 before the new fit is measured.
                    Remove3D();
                    ScaleTransform t = new ScaleTransform();
                    t.ScaleX = t.ScaleY = MainMap.Configuration.ZoomFactorNavMenu;
                    MainMap.NavWheel.RenderTransform = t;
                    pnlHeader.SetValue(Grid.RowProperty,
                        MainMap.Configuration.TitleOverMap ? 1 : 0);
                    MainMap.Configuration.ZoomScale = 1;
                    InitialLoad = false;
                    MainMap.IsActive = true;
                    if (MainMap.appCache.dbMapCache.ContainsKey(MainMap.MultiMapIndex, MainMap.Configuration.MapName) && MainMap.appCache.dbMapCache.GetMap(MainMap.MultiMapIndex, MainMap.Configuration.MapName) != null)
                    {
                        mapData = MainMap.appCache.dbMapCache.GetMap(MainMap.MultiMapIndex, MainMap.Configuration.MapName);
                    }
                    else
                    {
                        mapData = new MapData();
                    }
                    MainMap.pnlOptionContainer.LegendDraw();
                    if (MainMap.Configuration.ShowCanvasBorder)
                    {
                        // The border colour is the first comma-separated part of
                        // CanvasBorderColor. int.Parse throws when CanvasBorderAlpha is not an
                        // integer.
                        MainMap.borderMap.BorderBrush = new SolidColorBrush(Functions.HexColor(MainMap.Configuration.CanvasBorderColor.Split(new char[] { ',' })[0], int.Parse(MainMap.Configuration.CanvasBorderAlpha)));
                        MainMap.borderMap.BorderThickness = MainMap.Configuration.CanvasBorderThickness;
                    }
                    else
                    {
                        MainMap.borderMap.BorderBrush = null;
                        MainMap.borderMap.BorderThickness = new Thickness(0);
                    }
                    svMainMap.Background = transparentBrush;
                    // Two steps: the unscaled rectangle feeds MapScaleCalculate, then everything
                    // is scaled by the result, which also becomes zoomFactor. A 400×200 map at
                    // (100, 50) in an 800×800 viewport gets ZoomScale 2, a bounding rectangle of
                    // 800×400 at (200, 100), and a pnlMap of that size.
                    if (!MainMap.UseBingMaps)
                    {
                        mapData.BoundingRect = new Rect()
                        {
                            Width = mapData.OriginalWidth * 1,
                            Height = mapData.OriginalHeight * 1,
                            X = mapData.OriginalX * 1,
                            Y = mapData.OriginalY * 1
                        };
                        MapScaleCalculate();
                        zoomFactor = MainMap.Configuration.ZoomScale;
                        mapData.BoundingRect = new Rect()
                        {
                            Width = mapData.OriginalWidth * MainMap.Configuration.ZoomScale,
                            Height = mapData.OriginalHeight * MainMap.Configuration.ZoomScale,
                            X = mapData.OriginalX * MainMap.Configuration.ZoomScale,
                            Y = mapData.OriginalY * MainMap.Configuration.ZoomScale
                        };
                        pnlMap.Width = mapData.BoundingRect.Width;
                        pnlMap.Height = mapData.BoundingRect.Height;
                        if (MainMap.Configuration.UseGIS || MainMap.Configuration.IsShapefile)
                        {
                            // Mirrored maps leave room below by moving pnlMap down by its height.
                            pnlMap.SetValue(Canvas.TopProperty, pnlMap.ActualHeight);
                        }
                    }

                    // The selection rectangle is recreated after pnlMap was cleared. It is hidden,
                    // above entities, and its stroke is bound to the zoom-adjusted border
                    // thickness.
                    selectionObject = new Rectangle();
                    selectionObject.Fill = BrushSelectionFill;
                    selectionObject.Stroke = new SolidColorBrush(Colors.Black);
                    selectionObject.Visibility = Visibility.Collapsed;
                    selectionObject.SetBinding(Shape.StrokeThicknessProperty, MainMap.Configuration, "BorderThicknessProperty");
                    selectionObject.SetValue(Canvas.ZIndexProperty, 100);
                    pnlMap.Children.Add(selectionObject);
                    // A fresh draw starts unzoomed, so border and font take their base values.
                    SetEntityBorderThickness(false);
                    SetEntityLabelFontSize(false);
                    // An empty map leaves a redraw owed, so a later Loaded event or call draws it
                    // once data arrives.
                    if (mapData.Entities.Count == 0)
                    {
                        bNeedsRedrawing = true;
                    }
                    // Latitude and longitude extents of all Bing polygons, used after the loop to
                    // fit the Bing view. inited makes the first collection set all four values.
                    double minLat = 0;
                    double maxLat = 0;
                    double minLng = 0;
                    double maxLng = 0;
                    double minLat2 = 0;
                    double maxLat2 = 0;
                    double minLng2 = 0;
                    double maxLng2 = 0;
                    Boolean inited = false;
                    Array.ForEach<Entity>(mapData.Entities.ToArray(), (entity) =>
                    {
                        if (MainMap.UseBingMaps && entity.BingPath != null && this.MainMap.bingMap != null)
                        {
                            MapPolygon p;
                            entity.EntityBingPath.Clear();

                            foreach (LocationCollection eachLCollection in entity.BingPath)
                            {
                                minLat2 = eachLCollection.Min(x => x.Latitude);
                                maxLat2 = eachLCollection.Max(x => x.Latitude);
                                minLng2 = eachLCollection.Min(x => x.Longitude);
                                maxLng2 = eachLCollection.Max(x => x.Longitude);
                                if (inited)
                                {
                                    if (minLat > minLat2)
                                    {
                                        minLat = minLat2;
                                    }
                                    if (maxLat < maxLat2)
                                    {
                                        maxLat = maxLat2;
                                    }
                                    if (minLng > minLng2)
                                    {
                                        minLng = minLng2;
                                    }
                                    if (maxLng < maxLng2)
                                    {
                                        maxLng = maxLng2;
                                    }
                                }
                                else
                                {
                                    minLat = minLat2;
                                    maxLat = maxLat2;
                                    minLng = minLng2;
                                    maxLng = maxLng2;
                                    inited = true;
                                }
                                if (eachLCollection.Count > 0)
                                {
                                    p = new MapPolygon();
                                    entity.EntityBingPath.Add(p);
                                    p.Tag = entity;
                                    p.Locations = eachLCollection;
                                    p.StrokeLineJoin = PenLineJoin.Round;
                                    // Removing before adding keeps handlers single if a polygon
                                    // were reused. Right-button events lead to the drill-down
                                    // handler, and right-button-down also keeps the built-in menu
                                    // away.
                                    p.MouseEnter -= new MouseEventHandler(p_MouseEnter);
                                    p.MouseLeave -= new MouseEventHandler(p_MouseLeave);
                                    p.MouseRightButtonDown -= new MouseButtonEventHandler(geoPath_MouseButtonUp);
                                    p.MouseRightButtonUp -= new MouseButtonEventHandler(geoPath_MouseButtonUp);
                                    p.MouseRightButtonDown -= new MouseButtonEventHandler(EntityPath_MouseRightButtonDown);
                                    p.MouseRightButtonUp -= new MouseButtonEventHandler(geoPath_MouseButtonUp);
                                    p.MouseEnter += new MouseEventHandler(p_MouseEnter);
                                    p.MouseLeave += new MouseEventHandler(p_MouseLeave);
                                    p.MouseRightButtonDown += new MouseButtonEventHandler(geoPath_MouseButtonUp);
                                    p.MouseRightButtonUp += new MouseButtonEventHandler(geoPath_MouseButtonUp);
                                    p.MouseRightButtonDown += new MouseButtonEventHandler(EntityPath_MouseRightButtonDown);
                                    p.MouseRightButtonUp += new MouseButtonEventHandler(geoPath_MouseButtonUp);
                                    p.SetBinding(UIElement.EffectProperty, MainMap.Configuration, "PathEffects");

                                    p.Stroke = MainMap.Configuration.BorderColor;
                                    p.StrokeThickness = MainMap.Configuration.BorderThicknessProperty;
                                    if (MainMap.mapLayer == null)
                                    {
                                        this.MainMap.bingMap.Children.Add(p);
                                    }
                                    else
                                    {
                                        this.MainMap.mapLayer.Children.Add(p);
                                    }
                                }
                            }
                        }
                        // Canvas paths sit at Z 10, are sized to their geometry bounds times
                        // ZoomScale, and stretch to fill that box.
                        entity.EntityPath.SetValue(Canvas.ZIndexProperty, 10);
                        if (!MainMap.UseBingMaps)
                        {
                            entity.EntityPath.Width = entity.EntityPath.Data.Bounds.Width * MainMap.Configuration.ZoomScale;
                            entity.EntityPath.Height = entity.EntityPath.Data.Bounds.Height * MainMap.Configuration.ZoomScale;
                            entity.EntityPath.SetBinding(UIElement.EffectProperty, MainMap.Configuration, "PathEffects");
                            entity.EntityPath.SetBinding(Shape.StrokeProperty, MainMap.Configuration, "BorderColor");
                            entity.EntityPath.SetBinding(Shape.StrokeThicknessProperty, MainMap.Configuration, "BorderThicknessProperty", BindingMode.OneWay);
                            entity.EntityPath.Tag = entity;
                            entity.EntityPath.Stretch = Stretch.UniformToFill;
                            entity.EntityPath.MouseEnter -= new MouseEventHandler(geoPath_MouseEnter);
                            entity.EntityPath.MouseLeave -= new MouseEventHandler(geoPath_MouseLeave);
                            entity.EntityPath.MouseRightButtonDown -= new MouseButtonEventHandler(EntityPath_MouseRightButtonDown);
                            entity.EntityPath.MouseRightButtonUp -= new MouseButtonEventHandler(geoPath_MouseButtonUp);
                            entity.EntityPath.MouseEnter += new MouseEventHandler(geoPath_MouseEnter);
                            entity.EntityPath.MouseLeave += new MouseEventHandler(geoPath_MouseLeave);
                            entity.EntityPath.MouseRightButtonDown += new MouseButtonEventHandler(EntityPath_MouseRightButtonDown);
                            entity.EntityPath.MouseRightButtonUp += new MouseButtonEventHandler(geoPath_MouseButtonUp);

                            // A stored canvas position, used when either coordinate is positive,
                            // is scaled by ZoomScale. Otherwise the scaled geometry origin minus
                            // the bounding-rectangle origin is used: bounds left 150 at ZoomScale
                            // 2 with BoundingRect.X 200 gives 100.
                            if (entity.CanvasTop > 0 | entity.CanvasLeft > 0)
                            {
                                entity.EntityPath.SetValue(Canvas.TopProperty, entity.CanvasTop * MainMap.Configuration.ZoomScale);
                                entity.EntityPath.SetValue(Canvas.LeftProperty, entity.CanvasLeft * MainMap.Configuration.ZoomScale);
                            }
                            else
                            {
                                entity.EntityPath.SetValue(Canvas.TopProperty, (entity.EntityPath.Data.Bounds.Top * MainMap.Configuration.ZoomScale) - mapData.BoundingRect.Y);
                                entity.EntityPath.SetValue(Canvas.LeftProperty, (entity.EntityPath.Data.Bounds.Left * MainMap.Configuration.ZoomScale) - mapData.BoundingRect.X);
                            }
                            pnlMap.Children.AddSafe(entity.EntityPath);
                        }
                        // Tooltip and colour are applied in both modes; the Bing polygons receive
                        // them through the entity's polygon list.
                        this.SetToolTip(entity);
                        SetPathColor(entity);

                        entity.EntityLabel.IsHitTestVisible = false;
                        entity.EntityLabel.SetBinding(UIElement.VisibilityProperty, MainMap.Configuration, "ShowLabels", new BoolToVisibilityConverter());
                        entity.EntityLabel.SetBinding(TextBlock.FontFamilyProperty, MainMap.Configuration, "BaseFont");
                        entity.EntityLabel.SetBinding(TextBlock.FontSizeProperty, MainMap.Configuration, "BaseFontSizeProperty");
                        entity.EntityLabel.SetBinding(TextBlock.FontWeightProperty, MainMap.Configuration, "LabelFontWeight", new BoolToFontWeightConverter());
                        entity.EntityLabel.SetBinding(TextBlock.ForegroundProperty, MainMap.Configuration, "LabelFontColor");
                        // The label shows the entity ID until SetLabelContent replaces it. Z index
                        // 1e6 keeps labels above paths, markers and the selection rectangle.
                        entity.EntityLabel.Text = entity.ID;
                        SetLabelContent(entity);
                        entity.EntityLabel.SetValue(Canvas.ZIndexProperty, (int)1e6);
                        entity.EntityLabel.Tag = entity;
                        SetLabelPosition(entity);

                        if (MainMap.Configuration.UseGIS && !MainMap.UseBingMaps || MainMap.Configuration.IsShapefile)
                        {
                            entity.EntityLabel.RenderTransform = (Transform)new ScaleTransform() { ScaleY = -1d };
                        }
                        // A Bing label is added only when a position was set by hand and neither
                        // coordinate is NaN. It goes to the label layer when there is one,
                        // otherwise straight onto the Bing map.
                        if (!(MainMap.bingMap == null) && MainMap.UseBingMaps)
                        {
                            if (entity.LabelPositionSet && !Double.IsNaN(entity.X) && !Double.IsNaN(entity.Y))
                            {
                                entity.EntityLabel.SetValue(MapLayer.PositionProperty, new Microsoft.Maps.MapControl.Location(entity.X, entity.Y));
                                entity.EntityLabel.SetValue(MapLayer.PositionOriginProperty, Microsoft.Maps.MapControl.PositionOrigin.Center);
                                Canvas.SetZIndex(entity.EntityLabel, 100000);
                                if (MainMap.labelLayer == null)
                                {
                                    MainMap.bingMap.Children.Add(entity.EntityLabel);
                                }
                                else
                                {
                                    MainMap.labelLayer.Children.Add(entity.EntityLabel);
                                }
                            }
                        }
                        else
                        {
                            pnlMap.Children.AddSafe(entity.EntityLabel);
                        }
                    });
                    // With a custom view, the Bing map is fitted to the extents gathered from all
                    // polygons.
                    if (MainMap.IsBingMapCustomView && MainMap.UseBingMaps)
                    {
                        Microsoft.Maps.MapControl.Location loc = new Microsoft.Maps.MapControl.Location(maxLat, maxLng);
                        Microsoft.Maps.MapControl.Location loc2 = new Microsoft.Maps.MapControl.Location(minLat, minLng);
                        this.MainMap.bingMap.SetView(new LocationRect(loc, loc2));
                    }
                    // Labels, the background catch rectangle and markers follow the entities
                    // because they depend on the paths' positions and on mapData.
                    UpdateLabelPosition();
                    WholeMapFill();
                    MarkersDraw();

                    // For mirrored maps the shadow direction is negated before the shadow effect
                    // is built.
                    if (MainMap.Configuration.UseGIS || MainMap.Configuration.IsShapefile)
                    {
                        MainMap.Configuration.ShadowDirection = -(MainMap.Configuration.ShadowDirection);
                    }
                    SetShadow(false);
                    // Recording the name sends the next call for the same map down the light
                    // refresh path.
                    MainMap.Configuration.CurretMapName = MainMap.Configuration.MapName;
                    MainMap.UpdateLegend();
                    if (MainMap.Configuration.ShowMap3D)
                    {
                        MainMap.ChangePerspective(true);
                    }
                    // Cleared only after a complete draw, so an exception leaves the redraw owed.
                    bNeedsRedrawing = false;
                }
                finally
                {
                    isDrawing = false;
                }
            }
            else
            {
                MainMap.pnlOptionContainer.LegendDraw();
                MainMap.UpdateLegendColor();
                MainMap.UpdateEntityColor();
                MainMap.UpdateEntityToolTip();
                MainMap.UpdateLabelText();
                MainMap.UpdateLegend();
            }
            // Canvas maps always finish with a zoom reset to the fit scale.
            if (!MainMap.UseBingMaps)
            {
                ResetZoom(false);
            }
            MainMap.IsActive = false;
        }

        /// <summary>
        /// The transparent background of pnlZoomTransform and the wholeMap rectangle, placed below
        /// pnlMap (Z 1 against 2), let a press anywhere start a selection. The rectangle is added
        /// only once.
        /// </summary>
        private void WholeMapFill()
        {
            wholeMap.Fill = transparentBrush;
            pnlZoomTransform.Background = transparentBrush;
            pnlZoomTransform.MouseLeftButtonDown -= new MouseButtonEventHandler(wholeMap_MouseLeftButtonDown);
            pnlZoomTransform.MouseLeftButtonDown += new MouseButtonEventHandler(wholeMap_MouseLeftButtonDown);
            wholeMap.SetValue(Canvas.ZIndexProperty, 1);
            pnlMap.SetValue(Canvas.ZIndexProperty, 2);
            if (!pnlZoomTransform.Children.Contains(wholeMap))
            {
                pnlZoomTransform.Children.Add(wholeMap);
            }
        }

        /// <summary>
        /// Light blue fill at alpha 51 of 255, about 20 % opacity, so the map stays visible under
        /// the selection.
        /// </summary>
        private static SolidColorBrush BrushSelectionFill =
                new SolidColorBrush(Color.FromArgb(51, 202, 221, 236));

        /// <summary>
        /// wholeMap_MouseLeftButtonDown: Event triggered when mouse is left clicked on map.
        /// </summary>
        /// <param name="sender">The sender Object</param>
        /// <param name="e">Event Arguments</param>
        public void wholeMap_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (selectionObject == null)
            {
                return;
            }
            if (generalTransform == null)
            {
                try
                {
                    generalTransform = selectionObject.TransformToVisual(pnlMap);
                }
                catch
                {
                    generalTransform = null;
                    return;
                }
            }

            if (pnlZoomTransform.CaptureMouse())
            {
                pnlZoomTransform.MouseLeftButtonUp -= new MouseButtonEventHandler(wholeMap_MouseLeftButtonUp);
                pnlZoomTransform.MouseLeftButtonUp += new MouseButtonEventHandler(wholeMap_MouseLeftButtonUp);
                pnlZoomTransform.MouseMove -= new MouseEventHandler(wholeMap_MouseMove);
                pnlZoomTransform.MouseMove += new MouseEventHandler(wholeMap_MouseMove);
                pnlZoomTransform.LostMouseCapture += new MouseEventHandler(pnlZoomTransform_LostMouseCapture);

                bIsMouseDown = true;

                selectionPoint = e.GetPosition(pnlMap);
                selectionObject.Width = 0;
                selectionObject.Height = 0;
                selectionObject.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// pnlZoomTransform_LostMouseCapture: Ends the selection when the mouse capture is lost.
        /// </summary>
        private void pnlZoomTransform_LostMouseCapture(object sender, MouseEventArgs e)
        {
            // Losing capture cancels the selection: the move and release handlers are removed and
            // the rectangle is hidden.
            bIsMouseDown = false;
            pnlZoomTransform.MouseLeftButtonUp -= new MouseButtonEventHandler(wholeMap_MouseLeftButtonUp);
            pnlZoomTransform.MouseMove -= new MouseEventHandler(wholeMap_MouseMove);
            selectionObject.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// wholeMap_MouseMove - event handler to display selection box
        /// </summary>
        /// <param name="sender">The sender Object</param>
        /// <param name="e">Event Arguments</param>
        internal void wholeMap_MouseMove(object sender, MouseEventArgs e)
        {
            if (generalTransform == null)
            {
                try
                {
                    generalTransform = selectionObject.TransformToVisual(pnlMap);
                }
                catch
                {
                    generalTransform = null;
                    return;
                }
            }
            currentPoint = generalTransform.Transform(e.GetPosition(pnlMap));
            if (bIsMouseDown)
            {
                Point origin = generalTransform.Transform(selectionPoint);

                Rect boundingRect = new Rect(origin, currentPoint);
                selectionObject.Width = boundingRect.Width;
                selectionObject.Height = boundingRect.Height;
                Canvas.SetLeft(selectionObject, Math.Min(currentPoint.X, origin.X));
                Canvas.SetTop(selectionObject, Math.Min(currentPoint.Y, origin.Y));
            }
            else
            {
                // A move that arrives without a press detaches the handlers and hides the
                // rectangle.
                bIsMouseDown = false;
                pnlZoomTransform.MouseLeftButtonUp -= new MouseButtonEventHandler(wholeMap_MouseLeftButtonUp);
                pnlZoomTransform.MouseMove -= new MouseEventHandler(wholeMap_MouseMove);
                selectionObject.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Handlers are detached and capture released first. A selection under 10 pixels in both
        /// width and height counts as a plain click: it is not marked handled and nothing zooms.
        /// </summary>
        private void wholeMap_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            pnlZoomTransform.MouseLeftButtonUp -= new MouseButtonEventHandler(wholeMap_MouseLeftButtonUp);
            pnlZoomTransform.MouseMove -= new MouseEventHandler(wholeMap_MouseMove);
            pnlZoomTransform.ReleaseMouseCapture();
            if (bIsMouseDown)
            {
                bIsMouseDown = false;
                if (!(selectionObject.ActualWidth < 10 && selectionObject.ActualHeight < 10))
                {
                    // There is a minimum size selection
                    // Stop any bubbling
                    e.Handled = true;
                    selectionObject.Visibility = System.Windows.Visibility.Collapsed;
                    //Get the scaleFactor to zoom into map
                    double scaleFactor = 1;
                    // The rectangle lives in pnlMap, so its size is in unscaled units and the
                    // result is an absolute scale. A 200×100 selection in an 800×600 viewport
                    // gives 0.25 against 0.167, so the width decides and the scale is 800/200 = 4.
                    if ((selectionObject.ActualWidth / svMainMap.ViewportWidth) < (selectionObject.ActualHeight / svMainMap.ViewportHeight))
                    {
                        scaleFactor = svMainMap.ViewportHeight / selectionObject.ActualHeight;
                    }
                    else
                    {
                        scaleFactor = svMainMap.ViewportWidth / selectionObject.ActualWidth;
                    }
                    // Both axes take the scale, with ScaleY negated for mirrored maps. Translation
                    // is cleared, and bNeedsAdjustment lets the coming size change scroll to the
                    // selection.
                    scaleTransform.ScaleY = scaleTransform.ScaleX = scaleFactor;
                    if (MainMap.Configuration.UseGIS || MainMap.Configuration.IsShapefile)
                    {
                        scaleTransform.ScaleY = -scaleTransform.ScaleY;
                    }
                    MainMap.Configuration.ZoomScale = scaleFactor;
                    translateTransform.X = 0;
                    translateTransform.Y = 0;
                    AdjustPropsOnZooom(true);
                    bNeedsAdjustment = true;
                }
            }
        }

        /// <summary>
        /// pnlMap_MouseWheel: Event triggered when mouse wheel is used to zoom.
        /// </summary>
        /// <param name="sender">The sender Object</param>
        /// <param name="e">Event Arguments</param>
        internal void pnlMap_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (generalTransform == null)
            {
                try
                {
                    generalTransform = selectionObject.TransformToVisual(pnlMap);
                }
                catch
                {
                    generalTransform = null;
                    return;
                }
            }
            currentPoint = generalTransform.Transform(e.GetPosition(pnlMap));
            if (pnlMap.ActualWidth > 0)
            {
                realCenterX = Math.Abs(currentPoint.X / pnlMap.ActualWidth);
            }
            if (this.pnlMap.ActualHeight > 0)
            {
                realCenterY = Math.Abs(currentPoint.Y / pnlMap.ActualHeight);
            }
            delta = e.Delta;
            bIsWheeledZoomed = true;
            lastZoomedPoint = currentPoint;

            // Zooming in counts zoomBy up from 0 to 0.2; zooming out counts it down from 0.2 to 0.
            // At 0.02 per 20 ms tick, one notch takes about ten ticks, roughly 200 ms.
            if (delta > 0)
            {
                zoomByTarget = 0.2;
                zoomBy = 0;
            }
            else
            {
                zoomByTarget = 0;
                zoomBy = 0.2;
            }

            timerZoom.Stop();
            timerZoom.Start();

            e.Handled = true;
        }

        /// <summary>
        /// Drives the wheel zoom. Each tick changes the scale by zoomIncrement.
        /// </summary>
        internal DispatcherTimer timerZoom = new DispatcherTimer() { Interval = TimeSpan.FromMilliseconds(20) };
        double zoomIncrement = .02;

        /// <summary>
        /// pnlMap_MouseRightButtonUp: Event triggered when mouse is right clicked on map.
        /// </summary>
        /// <param name="sender">The sender Object</param>
        /// <param name="e">Event Arguments</param>
        private void pnlMap_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            Point mousePos = e.GetPosition(pnlMap);
            MainMap.EditMarker(null, mousePos);
        }

        /// <summary>
        /// Handled so the right-button-up event arrives instead of the built-in context menu.
        /// </summary>
        private void pnlMap_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        internal double zoomByTarget = 1;
        internal double zoomBy = 0;
        internal double delta = 0;
        internal System.Windows.Point lastZoomedPoint = new System.Windows.Point();
        internal bool bIsWheeledZoomed = false;

        /// <summary>
        /// timer_Tick: Animate the mouse wheel zoom.
        /// </summary>
        /// <param name="sender">The timer Object</param>
        /// <param name="e">Event Arguments</param>
        private void timer_Tick(object sender, EventArgs e)
        {
            if (delta > 0)
            {
                if (zoomBy < zoomByTarget)
                {
                    zoomBy += zoomIncrement;
                    scaleTransform.ScaleX += zoomIncrement;

                    if (MainMap.Configuration.UseGIS || MainMap.Configuration.IsShapefile)
                    {
                        scaleTransform.ScaleY -= zoomIncrement;
                    }
                    else
                    {
                        scaleTransform.ScaleY += zoomIncrement;
                    }
                }
                else
                {
                    zoomByTarget = 0;
                    zoomBy = 0;
                    timerZoom.Stop();
                    return;
                }
            }
            else if (delta < 0)
            {
                if (zoomBy > zoomByTarget)
                {
                    zoomBy -= zoomIncrement;
                    // Shrinking stops once ScaleX falls below 0.11. From 0.12 one more step
                    // reaches 0.10 and later ticks only count down. The remaining steps still run,
                    // so the timer ends on schedule.
                    if (scaleTransform.ScaleX >= 0.11)
                    {
                        scaleTransform.ScaleX -= zoomIncrement;
                        if (MainMap.Configuration.UseGIS || MainMap.Configuration.IsShapefile)
                        {
                            scaleTransform.ScaleY += zoomIncrement;
                        }
                        else
                        {
                            scaleTransform.ScaleY -= zoomIncrement;
                        }
                    }
                }
                else
                {
                    zoomByTarget = 0;
                    zoomBy = 0;
                    timerZoom.Stop();
                    return;
                }
            }
            // Back planes take the new scale, then sizes, scrolling, shadows and labels follow it.
            foreach (Canvas c in GetBackPanelList())
            {
                ChangeBackZoomScale(c, this.scaleTransform);
            }
            AdjustPropsOnZooom(true);
        }

        /// <summary>
        /// Gives the canvas a TransformGroup. Any ScaleTransform already in it takes the given
        /// scale values; if there is none, the given instance itself is added, so the plane shares
        /// that object.
        /// </summary>
        private void ChangeBackZoomScale(Canvas obj, ScaleTransform scaleTransform)
        {
            bool hasScaleTransform = false;
            if (!(obj.RenderTransform is TransformGroup))
            {
                obj.RenderTransform = new TransformGroup();
            }
            TransformGroup tg = obj.RenderTransform as TransformGroup;
            for (int i = 0; i <= tg.Children.Count - 1; i++)
            {
                if (((Transform)tg.Children[i]) is ScaleTransform)
                {
                    ((tg.Children[i]) as ScaleTransform).ScaleX = scaleTransform.ScaleX;
                    ((tg.Children[i]) as ScaleTransform).ScaleY = scaleTransform.ScaleY;
                    hasScaleTransform = true;
                }
            }
            if (!hasScaleTransform)
            {
                ScaleTransform t = scaleTransform;
                tg.Children.Add(t);
            }
        }

        /// <summary>
        /// Any movement over the container shows the nav wheel and restarts the three-second
        /// countdown that hides it.
        /// </summary>
        private void pnlMapContainer_MouseMove(object sender, MouseEventArgs e)
        {
            dtNavWheelHider.Stop();
            dtNavWheelHider.Start();
            AnimationUtils.AnimationOpacity(MainMap.NavWheel, true, this);
        }

        DispatcherTimer dtNavWheelHider = new DispatcherTimer();

        /// <summary>
        /// One-shot: the timer stops itself and fades the wheel out.
        /// </summary>
        private void dtNavWheelHider_Tick(object sender, EventArgs e)
        {
            dtNavWheelHider.Stop();
            AnimationUtils.AnimationOpacity(MainMap.NavWheel, false, this);
        }

        /// <summary>
        /// Redirects to ClickURL only when one is set, the map is not data-direct and the
        /// application runs in the browser.
        /// </summary>
        private void svMainMap_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (MainMap.Configuration.ClickURL != string.Empty && !MainMap.Configuration.IsDataDirect && !Application.Current.IsRunningOutOfBrowser)
            {
                Functions.ResponseRedirect(MainMap.Configuration.ClickURL);
            }
        }

        /// <summary>
        /// Hovering the wheel stops the countdown so it stays visible; leaving it restarts the
        /// countdown.
        /// </summary>
        internal void NavWheel_MouseEnter(object sender, MouseEventArgs e)
        {
            dtNavWheelHider.Stop();
            AnimationUtils.AnimationOpacity(MainMap.NavWheel, true, this);
        }

        internal void NavWheel_MouseLeave(object sender, MouseEventArgs e)
        {
            dtNavWheelHider.Start();
        }

        /// <summary>
        /// The point of the map at a position on pnlMap: in map units (divided by zoomFactor, the
        /// map origin added), as longitude/latitude in GIS mode; what the coordinates panel shows.
        /// </summary>
        internal Point MapPoint(Point position)
        {
            // With position (308, 213), zoomFactor 2 and origin (100, 50), the map point is (254,
            // 156.5) before any GIS conversion.
            Point p = new Point((position.X / zoomFactor) + mapData.OriginalX, (position.Y / zoomFactor) + mapData.OriginalY);
            return MainMap.Configuration.UseGIS && !MainMap.UseBingMaps ? Functions.PointToGis(p) : p;
        }

        /// <summary>
        /// Attached by InternalDrawMap only for canvas GIS maps. The N4 format uses the current
        /// culture.
        /// </summary>
        private void pnlMap_MouseMove(object sender, MouseEventArgs e)
        {
            if (MainMap.Configuration.UseGIS)
            {
                // The pointer's point of the map, shown with 4 decimals.
                Point p = MapPoint(e.GetPosition(pnlMap));
                tbLongitude.Text = (p.X).ToString("N4");
                tbLatitude.Text = (p.Y).ToString("N4");

            }
        }

        /// <summary>
        /// A right click on empty map area sends a drill-down with "-1" IDs and the pointer's map
        /// coordinates. Entity paths mark their own right clicks handled, so this runs only where
        /// no entity was hit.
        /// </summary>
        private void pnlMap_MouseButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            MainMap.IsActive = true;
            Point p = MapPoint(e.GetPosition(pnlMap));
            MainMap.RunDrillDown(new PathClickArgs()
            {
                MouseArgs = e,
                Link = "",
                Data = "-1",
                Longitude = p.X,
                Latitude = p.Y,
                ID = "-1",
                ParentID = "-1",
                LongName = "",
                ShortName = ""
            });
        }
        #endregion

        /// <summary>
        /// MapContainer_SizeChanged: Event triggered when the map container is resized.
        /// </summary>
        /// <param name="sender">The sender Object</param>
        /// <param name="e">Event Arguments</param>
        private void MapContainer_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            pnlMapContainer.Width = e.NewSize.Width;
            pnlMapContainer.Height = e.NewSize.Height;
            isMapSizeChange = true;
            if (string.IsNullOrEmpty(MainMap.Configuration.MapName.ToLower()) || string.IsNullOrEmpty(MainMap.Configuration.CurretMapName.ToLower()))
            {
                return;
            }
            if (MainMap.Configuration.CurretMapName.ToLower() == MainMap.Configuration.MapName.ToLower())
            {
                if (MainMap.Configuration.UseGIS || MainMap.Configuration.IsShapefile)
                {
                    pnlMap.Dispatcher.BeginInvoke(new System.Action(() =>
                    {
                        ResetZoom(false);
                        MainMap.IsActive = false;
                    }));
                }
                else
                {
                    pnlMap.Dispatcher.BeginInvoke(new System.Action(() =>
                    {
                        ResetZoom(false);
                        MainMap.IsActive = false;
                    }));
                }
            }
            else
            {
                if (!MainMap.IsActive)
                {
                    MainMap.LoadFiles();
                }
            }
            //This prevents the map from going over
            clipRectangleGeometry.Rect = new Rect(0, 0, e.NewSize.Width, e.NewSize.Height);
            pnlMapContainer.Clip = clipRectangleGeometry;
        }

        /// <summary>
        /// After a rubber-band zoom, scrolls so the selection's position, as a fraction of the map,
        /// maps into the enlarged canvas. A selection left of 100 in a 500-wide map with a
        /// 2000-wide zoom canvas scrolls to 400. Mirrored maps measure vertically from the bottom.
        /// </summary>
        private void pnlZoomTransform_SizeChanged(Object sender, SizeChangedEventArgs e)
        {
            if (bNeedsAdjustment)
            {
                if (mapData != null)
                {
                    if (selectionObject != null && selectionObject.ActualHeight > 0)
                    {
                        if (mapData.BoundingRect.Height > 0)
                        {
                            if (mapData.BoundingRect.Width > 0 && this.pnlZoomTransform.ActualWidth > 0)
                            {
                                if (MainMap.Configuration.UseGIS || MainMap.Configuration.IsShapefile)
                                {
                                    //Scroll to the middle of the orginal selection
                                    svMainMap.ScrollToHorizontalOffset((Math.Abs(Canvas.GetLeft(selectionObject) / mapData.BoundingRect.Width)) * pnlZoomTransform.ActualWidth);
                                    svMainMap.ScrollToVerticalOffset(((mapData.BoundingRect.Height - Math.Abs(Canvas.GetTop(selectionObject) + selectionObject.Height)) / mapData.BoundingRect.Height) * pnlZoomTransform.ActualHeight);
                                }
                                else
                                {
                                    //Scroll to the middle of the orginal selection
                                    svMainMap.ScrollToHorizontalOffset((Math.Abs(Canvas.GetLeft(selectionObject)) / pnlMap.ActualWidth) * pnlZoomTransform.ActualWidth);
                                    svMainMap.ScrollToVerticalOffset((Math.Abs(Canvas.GetTop(selectionObject)) / pnlMap.ActualHeight) * pnlZoomTransform.ActualHeight);
                                }
                                // The flag and the rectangle's size are cleared so later size
                                // changes do not scroll again.
                                bNeedsAdjustment = false;
                                selectionObject.Width = 0;
                                selectionObject.Height = 0;
                            }
                        }
                    }
                }
            }
            wholeMapSizeChange();
        }

        /// <summary>
        /// Makes wholeMap cover the larger of the zoom canvas and the container, plus the canvas
        /// offset, and places it at the negative offset so it starts at the container's corner.
        /// With a canvas left of 50, an 800-wide container and a 600-wide canvas, it becomes 850
        /// wide at left -50.
        /// </summary>
        private void wholeMapSizeChange()
        {
            if (pnlZoomTransform.ActualHeight > pnlMapContainer.Height)
            {
                wholeMap.Height = pnlZoomTransform.ActualHeight + Canvas.GetTop(pnlZoomTransform);
            }
            else
            {
                wholeMap.Height = pnlMapContainer.Height + Canvas.GetTop(pnlZoomTransform);
            }
            if (pnlZoomTransform.ActualWidth > pnlMapContainer.Width)
            {
                wholeMap.Width = pnlZoomTransform.ActualWidth + Canvas.GetLeft(pnlZoomTransform);
            }
            else
            {
                wholeMap.Width = pnlMapContainer.Width + Canvas.GetLeft(pnlZoomTransform);
            }
            wholeMap.SetValue(Canvas.TopProperty, -1 * Canvas.GetTop(pnlZoomTransform));
            wholeMap.SetValue(Canvas.LeftProperty, -1 * Canvas.GetLeft(pnlZoomTransform));
        }

        /// <summary>
        /// Closing the viewer popup unchecks the toolbar's btnBingMap toggle so the button matches
        /// the popup's state.
        /// </summary>
        private void pnlVEViewer_PopupClosed(object sender, EventArgs e)
        {
            MainMap.NavWheel.navToolbar.btnBingMap.IsChecked = false;
        }

        /// <summary>
        /// Set to true on every container resize.
        /// </summary>
        internal bool isMapSizeChange = false;
    }
}
