using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Maps.MapControl;
using SilverlightBI.Library;
using SilverlightMaps.CustomControls;
using SilverlightMaps.GISMapService;
using SilverlightMaps.SlData;
using SilverlightMaps.Utils;
using static SilverlightMaps.SlData.AppCache;

namespace SilverlightMaps
{
    /// <summary>
    /// The map control: its Configuration, the shapes of one map at a time (from the portal's
    /// GISMapService, GIS mode, or from an XML map file) kept in appCache by MultiMapIndex and map
    /// name and drawn by pnlMapContainer, the data of the areas (Configuration.DataList) coloured by
    /// the legend's colour ranges, markers, the navigation wheel and zoom, and the Bing mode, where
    /// the shapes are drawn on a Bing map (bingMap) instead.
    /// </summary>
    public partial class Map : UserControl
    {
        public delegate void PathClickDelegate(PathClickArgs args);

        /// <summary>Raised with the clicked area (or point of the map) when it is clicked.</summary>
        public event PathClickDelegate Drill;

        /// <summary>Raised when another series is picked in Series.</summary>
        public event EventHandler SeriesChanged;

        internal AppCache appCache = new AppCache();
        internal ContextMenu contextMenu;
        internal Microsoft.Maps.MapControl.Map bingMap;
        internal MapLayer mapLayer;
        internal MapLayer labelLayer;

        /// <summary>The shape ReadGeometry read last, in the map's drawing units.</summary>
        internal Point[] m_points;
        internal Figure[] m_figures;
        internal GeoShape[] m_shapes;
        internal double[] m_zValues;
        internal double[] m_mValues;

        private MapConfiguration _Configuration = new MapConfiguration();
        private bool _UseBingMaps;
        private bool _IsActive;
        private bool seriesFilledHere;
        private Image snapshot;
        private string mapsLocationURL = "";

        public Map()
        {
            InitializeComponent();
            IsBingMapCustomView = true;
            pnlMapContainer._MainMap = this;
            pnlMapContainer._OptionContainer = pnlOptionContainer;
            pnlOptionContainer.MainMap = this;
            NavWheel._MapContainer = pnlMapContainer;
            NavWheel.MainMap = this;
            NavWheel.MouseEnter += pnlMapContainer.NavWheel_MouseEnter;
            NavWheel.MouseLeave += pnlMapContainer.NavWheel_MouseLeave;
            contextMenu = new ContextMenu(this);
            _Configuration.UC = this;
        }

        #region Properties

        public MapConfiguration Configuration
        {
            get { return _Configuration; }
            set
            {
                _Configuration = value;
                _Configuration.UC = this;
            }
        }

        /// <summary>Which of the maps of a page this is: the cache keeps the maps apart by it.</summary>
        public int MultiMapIndex { get; set; }

        /// <summary>Anything the map's user keeps with it between calls.</summary>
        public object UserState { get; set; }

        public string BingMapsToken { get; set; }

        /// <summary>Labels stand on the points the service worked out for them (GISPath.LabelX/LabelY), not in the middle of the shapes.</summary>
        public bool UsePreCalculatedGIS { get; set; }

        /// <summary>The map's user places the areas on the Bing map by their names (the map itself keeps the setting).</summary>
        public bool UseBingGeocoding { get; set; }

        /// <summary>The Bing map is fitted to the shapes each time they are drawn.</summary>
        public bool IsBingMapCustomView { get; set; }

        /// <summary>The Bing map is shown as a picture of itself (SetSnapshotMode) until SetBingmapMode.</summary>
        public bool IsSnapshotMode { get; private set; }

        /// <summary>The shapes are drawn on a Bing map instead of the map's own canvas.</summary>
        public bool UseBingMaps
        {
            get { return _UseBingMaps; }
            set
            {
                _UseBingMaps = value;
                if (value && bingMap == null)
                {
                    bingMap = new Microsoft.Maps.MapControl.Map();
                    mapLayer = new MapLayer();
                    labelLayer = new MapLayer();
                    bingMap.Children.Add(mapLayer);
                    bingMap.Children.Add(labelLayer);
                    pnlBingMap.Children.Add(bingMap);
                }
                pnlBingMap.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
                pnlMapContainer.Visibility = value ? Visibility.Collapsed : Visibility.Visible;
                NavWheel.Visibility = value ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        /// <summary>True while the map loads or draws; the map shows the wait cursor meanwhile.</summary>
        public bool IsActive
        {
            get { return _IsActive; }
            set
            {
                _IsActive = value;
                Cursor = value ? Cursors.Wait : null;
            }
        }

        public MapContainer MapControl
        {
            get { return pnlMapContainer; }
        }

        public NavigationWheel NavigationWheel
        {
            get { return NavWheel; }
        }

        /// <summary>The canvas over the whole map in which menus and popups open.</summary>
        public Canvas MainCanvas
        {
            get { return parentCanvas; }
        }

        /// <summary>The series (values of each area) to show; hidden while there is one.</summary>
        public ComboBox Series
        {
            get { return cbSeries; }
        }

        public TextBlock SeriesLabel
        {
            get { return txtSeriesLabel; }
        }

        #endregion

        #region GIS maps

        /// <summary>The shapes at the level that are region id or lie in it (GetMapById), data as the service takes it.</summary>
        public void SetGisData(int level, int id, string data)
        {
            SetGisData(level, id, data, null);
        }

        /// <summary>As SetGisData(level, id, data), from the service at the endpoint when one is given.</summary>
        public void SetGisData(int level, int id, string data, string endpoint)
        {
            string mapName = level + "|" + id + (string.IsNullOrEmpty(data) ? "" : "|" + data);
            LoadGis(mapName, endpoint, client => client.GetMapByIdAsync(level, id, data ?? ""), client => client.GetMapByIdCompleted += (s, e) => GisDataReceived(mapName, e.Error == null ? e.Result : null, e.Error));
        }

        /// <summary>The shapes the key names, a comma-separated list of ids (GetMapByKey).</summary>
        public void SetGisDataByKey(string key, string endpoint)
        {
            LoadGis(key, endpoint, client => client.GetMapByKeyAsync(key), client => client.GetMapByKeyCompleted += (s, e) => GisDataReceived(key, e.Error == null ? e.Result : null, e.Error));
        }

        /// <summary>
        /// The maps that can be opened at the point (GetGISList); callback gets the list of GISMap,
        /// or the exception.
        /// </summary>
        public void GetGisMapList(double longitude, double latitude, string data, Action<object> callback)
        {
            GISMapServiceSoapClient client = GisClient.Create(Configuration.GISMapServiceEndpoint);
            client.GetGISListCompleted += (s, e) =>
            {
                IsActive = false;
                if (callback != null)
                    callback(e.Error != null ? (object)e.Error : e.Result);
            };
            IsActive = true;
            client.GetGISListAsync(longitude, latitude, data ?? "");
        }

        private void LoadGis(string mapName, string endpoint, Action<GISMapServiceSoapClient> request, Action<GISMapServiceSoapClient> hook)
        {
            if (!string.IsNullOrEmpty(endpoint))
                Configuration.GISMapServiceEndpoint = endpoint;
            Configuration.UseGIS = true;
            Configuration.IsShapefile = false;
            Configuration.MapName = mapName;
            // A map the cache holds already is drawn again without asking the service.
            if (Configuration.UseCache && appCache.dbMapCache.ContainsKey(MultiMapIndex, Configuration.MapName))
            {
                Redraw();
                return;
            }
            GISMapServiceSoapClient client = GisClient.Create(Configuration.GISMapServiceEndpoint);
            hook(client);
            IsActive = true;
            request(client);
        }

        private void GisDataReceived(string mapName, List<GISPath> paths, Exception error)
        {
            IsActive = false;
            if (error != null)
            {
                TalteVo.NotifyBox(TalteVo.ToFormattedString(error));
                return;
            }
            // The service answers a failure with one shape of type Error holding the message.
            if (paths.Count > 0 && paths[0].Type == "Error")
            {
                TalteVo.NotifyBox("GIS " + TalteVo.Translate("rsError", "Error") + ": " + paths[0].LongName);
                return;
            }
            Configuration.GisData = paths;
            if (UseBingMaps)
                Configuration.GisDataBing = paths;
            SetShapes(mapName, paths, true);
        }

        /// <summary>
        /// Makes the map's areas from the shapes, keeps them in appCache under the map name and
        /// draws them. With isGIS the shapes are longitude/latitude (projected for drawing, and
        /// located on the Bing map), else in drawing units.
        /// </summary>
        internal void SetShapes(string mapName, List<GISPath> paths, bool isGIS)
        {
            Configuration.MapName = mapName;
            StringToPathGeometryConverter conv = new StringToPathGeometryConverter { isGIS = isGIS };
            List<Entity> entities = new List<Entity>();
            Rect bounds = Rect.Empty;
            foreach (GISPath path in paths)
            {
                Entity entity = new Entity();
                entity.ID = path.ID ?? "";
                entity.ParentID = path.ParentID ?? "";
                entity.ShortName = path.ShortName ?? "";
                entity.LongName = path.LongName ?? "";
                entity.GeoType = path.Type ?? "";
                entity.EntityResources = new ResContent { ID = entity.ID, ShortName = entity.ShortName, LongName = entity.LongName, GeoType = entity.GeoType };
                // X and Y hold latitude and longitude, as the Bing map places the labels.
                entity.LabelPositionSet = path.LabelPositionSet && UsePreCalculatedGIS;
                entity.X = path.LabelY;
                entity.Y = path.LabelX;
                GeometryGroup group = new GeometryGroup { FillRule = FillRule.EvenOdd };
                List<LocationCollection> rings = new List<LocationCollection>();
                if (path.Data != null && path.Data.Length > 0)
                {
                    entity.PathData = path.Data;
                    Point[] points;
                    Figure[] figures;
                    GeoShape[] shapes;
                    double[] z, m;
                    if (!GisShapeDecoder.ReadSqlGeometry(new BinaryReader(new MemoryStream(path.Data)), out points, out figures, out shapes, out z, out m))
                        continue;
                    for (int f = 0; f < figures.Length; f++)
                    {
                        int end = f + 1 < figures.Length ? figures[f + 1].pointOffset : points.Length;
                        Point[] figure = new Point[end - figures[f].pointOffset];
                        Array.Copy(points, figures[f].pointOffset, figure, 0, figure.Length);
                        group.Children.Add(FigureGeometry(figure, figures[f].figureAttribute, isGIS));
                        if (isGIS && figures[f].figureAttribute != FigureAttributes.Stroke)
                            rings.Add(Locations(figure));
                    }
                }
                else if (path.Xaml != null && path.Xaml.Count > 0)
                {
                    entity.XmlData = new List<string>(path.Xaml);
                    foreach (string pathData in path.Xaml)
                    {
                        group.Children.Add(conv.Convert(pathData));
                        if (isGIS)
                            foreach (Point[] figure in GisShapeDecoder.DecodeFigures(pathData))
                                rings.Add(Locations(figure));
                    }
                }
                if (group.Children.Count == 0 || group.Bounds.IsEmpty)
                    continue;
                entity.EntityPath.Data = group;
                entity.BingPath = isGIS ? rings : null;
                entity.LabelData = entity.LongName;
                bounds.Union(group.Bounds);
                entities.Add(entity);
            }
            MapData mapData = MapData.GetMapData(entities, bounds.IsEmpty ? new Rect() : bounds, null);
            foreach (MapIndexName key in appCache.dbMapCache.Keys.Where(k => k.MultiMapIndex == MultiMapIndex && k.MapName == Configuration.MapName).ToList())
                appCache.dbMapCache.Remove(key);
            appCache.dbMapCache.Add(new MapIndexName { MultiMapIndex = MultiMapIndex, MapName = Configuration.MapName }, mapData);
            Redraw();
        }

        private static LocationCollection Locations(Point[] figure)
        {
            LocationCollection locations = new LocationCollection();
            foreach (Point p in figure)
                locations.Add(new Location(p.Y, p.X));
            return locations;
        }

        /// <summary>A figure of a shape in SQL Server's binary form: rings closed and filled, a stroke open (a lone point as a small cross).</summary>
        private static Geometry FigureGeometry(Point[] points, FigureAttributes attribute, bool isGIS)
        {
            PathGeometry geometry = new PathGeometry();
            if (points.Length == 0)
                return geometry;
            Point[] drawn = isGIS ? points.Select(Functions.GisToPoint).ToArray() : points;
            bool ring = attribute != FigureAttributes.Stroke;
            PathFigure figure = new PathFigure { StartPoint = drawn[0], IsClosed = ring, IsFilled = ring };
            if (drawn.Length == 1)
            {
                Point p = drawn[0];
                figure.StartPoint = new Point(p.X - 1, p.Y);
                figure.Segments.Add(new LineSegment(new Point(p.X + 1, p.Y), true));
                figure.Segments.Add(new LineSegment(p, false));
                figure.Segments.Add(new LineSegment(new Point(p.X, p.Y - 1), false));
                figure.Segments.Add(new LineSegment(new Point(p.X, p.Y + 1), true));
            }
            else
                figure.Segments.Add(new PolyLineSegment(drawn.Skip(1), true));
            geometry.Figures.Add(figure);
            return geometry;
        }

        /// <summary>
        /// Reads a shape in SQL Server's binary form into m_points (drawing units: projected in GIS
        /// mode), m_figures, m_shapes and the Z and M values; false when the bytes are not one.
        /// </summary>
        internal bool ReadGeometry(BinaryReader reader)
        {
            Point[] points;
            if (!GisShapeDecoder.ReadSqlGeometry(reader, out points, out m_figures, out m_shapes, out m_zValues, out m_mValues))
                return false;
            m_points = Configuration.UseGIS ? points.Select(Functions.GisToPoint).ToArray() : points;
            return true;
        }

        #endregion

        #region XML maps

        /// <summary>
        /// Reads the list of XML maps (maps.xml beside the application, under XmlMapPath): for each
        /// map its id, name and region, and its areas' keys, ids and labels, into MapIDs and the
        /// options' region lists.
        /// </summary>
        public void LoadXmlMapsList()
        {
            Uri uri = new Uri(Application.Current.Host.Source, Configuration.XmlMapPath + "maps.xml");
            WebClient client = new WebClient();
            client.DownloadStringCompleted += (s, e) =>
            {
                if (e.Error != null)
                {
                    Configuration.ErrorMessage += Environment.NewLine + e.Error.Message;
                    return;
                }
                ReadMapsList(System.Xml.Linq.XElement.Parse(e.Result));
            };
            client.DownloadStringAsync(uri);
        }

        internal static void ReadMapsList(System.Xml.Linq.XElement maps)
        {
            if (OptionContainer.listMapLabels == null)
                OptionContainer.listMapLabels = new Dictionary<string, List<string>>();
            foreach (System.Xml.Linq.XElement map in maps.Elements("Map"))
            {
                string id = (string)map.Attribute("ID");
                string name = ((string)map.Attribute("Name") ?? "").ToLower().Replace(" ", "");
                string region = (string)map.Attribute("Region") ?? "";
                MapIDs.oParents.AddSafe(name, id);
                if (!MapIDs.oMaps.ContainsKey(id))
                    MapIDs.oMaps.Add(id, new Dictionary<string, string>());
                List<string> areas = new List<string>();
                foreach (System.Xml.Linq.XElement area in map.Elements("Area"))
                {
                    string areaId = (string)area.Attribute("ID");
                    MapIDs.oMaps[id].AddSafe(((string)area.Attribute("Key") ?? "").ToLower().Replace(" ", ""), areaId);
                    MapIDs.oLabels.AddSafe(areaId, (string)area.Attribute("Label") ?? "");
                    areas.Add(areaId);
                }
                MapIDs.oMapParents.AddSafe(id, areas);
                if (!OptionContainer.listMapLabels.ContainsKey(region))
                    OptionContainer.listMapLabels.Add(region, new List<string>());
                if (!OptionContainer.listMapLabels[region].Contains(name))
                    OptionContainer.listMapLabels[region].Add(name);
            }
        }

        /// <summary>
        /// Draws the XML map of the name: the file &lt;mapsLocationURL&gt;&lt;XmlMapPath&gt;&lt;name&gt;.xml holds its
        /// shapes as GISMapService writes them (ArrayOfGISPath), in drawing units.
        /// </summary>
        public void SetMapData(string mapsLocationURL, string mapName)
        {
            mapsLocationURL = mapsLocationURL ?? "";
            if (mapsLocationURL.Length > 0 && !mapsLocationURL.EndsWith("/"))
                mapsLocationURL += "/";
            this.mapsLocationURL = mapsLocationURL;
            Configuration.UseGIS = false;
            Configuration.IsShapefile = false;
            Configuration.MapName = mapName;
            if (Configuration.UseCache && appCache.dbMapCache.ContainsKey(MultiMapIndex, Configuration.MapName))
            {
                Redraw();
                return;
            }
            Uri uri = new Uri(mapsLocationURL + Configuration.XmlMapPath + Configuration.MapName + ".xml", UriKind.RelativeOrAbsolute);
            if (!uri.IsAbsoluteUri)
                uri = new Uri(Application.Current.Host.Source, uri);
            WebClient client = new WebClient();
            client.OpenReadCompleted += (s, e) =>
            {
                IsActive = false;
                if (e.Error != null)
                {
                    TalteVo.NotifyBox(TalteVo.ToFormattedString(e.Error));
                    return;
                }
                List<GISPath> paths;
                using (Stream stream = e.Result)
                    paths = (List<GISPath>)new DataContractSerializer(typeof(List<GISPath>)).ReadObject(stream);
                SetShapes(mapName, paths, false);
            };
            IsActive = true;
            client.OpenReadAsync(uri);
        }

        #endregion

        #region Drawing

        /// <summary>Draws the map named in Configuration from the cache again, with the current data.</summary>
        private void Redraw()
        {
            // Each area takes its values from the current DataList (a cached map keeps its shapes only).
            foreach (Entity entity in appCache.dbMapCache.GetMap(MultiMapIndex, Configuration.MapName).Entities)
                entity.EntityData = pnlMapContainer.GetDataByPathID(entity.ID, entity.ShortName, entity.LongName);
            FillSeries();
            BuildColorRanges();
            pnlMapContainer.bNeedsRedrawing = true;
            pnlMapContainer.DrawMap();
        }

        /// <summary>Loads the map that Configuration names when another one is drawn.</summary>
        public void LoadFiles()
        {
            string name = Configuration.MapName;
            if (string.IsNullOrEmpty(name))
                return;
            if (!Configuration.UseGIS)
            {
                SetMapData(mapsLocationURL, name);
                return;
            }
            string[] parts = name.Split('|');
            int level, id;
            if (parts.Length >= 2 && int.TryParse(parts[0], out level) && int.TryParse(parts[1], out id))
                SetGisData(level, id, string.Join("|", parts.Skip(2)));
            else
                SetGisDataByKey(name, null);
        }

        public string GetMapName()
        {
            return Configuration.MapName;
        }

        /// <summary>Takes the shapes, data, series and legend off the map.</summary>
        public void ClearMap()
        {
            Configuration.DataList.Clear();
            Configuration.GisData.Clear();
            Configuration.GisDataBing.Clear();
            Configuration.ColorRangeList.Clear();
            Configuration.CurretMapName = string.Empty;
            foreach (MapIndexName key in appCache.dbMapCache.Keys.Where(k => k.MultiMapIndex == MultiMapIndex).ToList())
                appCache.dbMapCache.Remove(key);
            pnlMapContainer.Remove3D();
            pnlMapContainer.pnlMap.Children.Clear();
            if (mapLayer != null)
                mapLayer.Children.Clear();
            if (labelLayer != null)
                labelLayer.Children.Clear();
            cbSeries.Items.Clear();
            cbSeries.Visibility = txtSeriesLabel.Visibility = Visibility.Collapsed;
            pnlOptionContainer.LegendDraw();
            IsActive = false;
        }

        /// <summary>Passes a click on the map on to Drill; an area's link opens when no one listens.</summary>
        public void RunDrillDown(PathClickArgs args)
        {
            IsActive = false;
            // An unknown member picked in the options is mapped to the clicked area instead.
            if (args.ID != "-1" && pnlOptionContainer.MapSelectedMember(args.LongName))
                return;
            if (Drill != null)
            {
                Drill(args);
                return;
            }
            if (!string.IsNullOrEmpty(args.Link))
                Functions.ResponseRedirect(args.Link);
            else if (!Configuration.UseGIS && Configuration.DrillDown && MapIDs.oParents.ContainsKey(args.LongName.ToLower().Replace(" ", "")))
                SetMapData(mapsLocationURL, args.LongName.ToLower().Replace(" ", ""));
        }

        /// <summary>Shows the map in 3D (back planes of the shapes, Depth3D deep) or flat, turned by RotationX/Y/Z.</summary>
        public void ChangePerspective(bool show3D)
        {
            pnlMapContainer.Remove3D();
            if (show3D && !UseBingMaps)
            {
                for (int i = 1; i <= Configuration.Depth3D; i++)
                    pnlMapContainer.CreateBackCanvas(i, i == Configuration.Depth3D);
                pnlMapContainer.Blur3DBorder(Configuration.Depth3D);
            }
            Rotation3D.Update(pnlMapContainer, Configuration.RotationX, Configuration.RotationY);
            System.Windows.Media.PlaneProjection projection = (System.Windows.Media.PlaneProjection)pnlMapContainer.Projection;
            projection.RotationZ = Configuration.RotationZ;
            pnlMapContainer.Projection = projection;
        }

        public void ShowLegend(bool show)
        {
            Configuration.ShowLegend = show;
            pnlOptionContainer.LegendDraw();
        }

        /// <summary>Works the colour ranges out from the data again, redraws the legend and colours the areas by it.</summary>
        public void UpdateLegend()
        {
            BuildColorRanges();
            pnlOptionContainer.LegendDraw();
            pnlMapContainer.UpdateEntityColor();
        }

        /// <summary>Colours the legend's ranges from the legend colours again.</summary>
        public void UpdateLegendColor()
        {
            ColorRanges(Configuration.ColorRangeList.Where(cr => cr.MaxValue > cr.MinValue).OrderBy(cr => cr.MinValue).ToList(), Configuration.LegendPositiveColor, Configuration.LegendPosEndColor);
            ColorRanges(Configuration.ColorRangeList.Where(cr => cr.MaxValue <= cr.MinValue).OrderByDescending(cr => cr.MinValue).ToList(), Configuration.LegendNegativeColor, Configuration.LegendNegEndColor);
            pnlOptionContainer.LegendDraw();
        }

        public void UpdateEntityColor()
        {
            pnlMapContainer.UpdateEntityColor();
        }

        public void UpdateEntityToolTip()
        {
            pnlMapContainer.UpdateEntityToolTip();
        }

        public void UpdateLabelText()
        {
            pnlMapContainer.UpdateLabelText();
        }

        private const int RangeCount = 5;

        /// <summary>
        /// Unless the settings give the ranges (IsXmlSetLegend): RangeCount equal bands from 0 up to
        /// the largest value of the shown series, and as many from 0 down to the smallest, coloured
        /// from the legend's end colour (nearest 0) to its colour.
        /// </summary>
        private void BuildColorRanges()
        {
            if (Configuration.IsXmlSetLegend)
                return;
            Configuration.ColorRangeList.Clear();
            List<double> values = Configuration.DataList.Select(d => d.Value).Where(v => !double.IsNaN(v)).ToList();
            if (values.Count == 0)
                return;
            double max = values.Max(), min = values.Min();
            List<ColorRange> positive = new List<ColorRange>(), negative = new List<ColorRange>();
            if (max >= 0)
                for (int i = 0; i < RangeCount; i++)
                {
                    double from = max * i / RangeCount, to = max * (i + 1) / RangeCount;
                    // The last band holds the largest value too.
                    positive.Add(NewRange(from, i == RangeCount - 1 ? double.PositiveInfinity : to, FormatRange(from, to)));
                    if (max == 0)
                        break;
                }
            if (min < 0)
                for (int i = 0; i < RangeCount; i++)
                {
                    double from = min * i / RangeCount, to = min * (i + 1) / RangeCount;
                    // Negative bands run from MinValue (nearer 0) down to MaxValue.
                    negative.Add(NewRange(from, i == RangeCount - 1 ? double.NegativeInfinity : to, FormatRange(to, from)));
                }
            ColorRanges(positive, Configuration.LegendPositiveColor, Configuration.LegendPosEndColor);
            ColorRanges(negative, Configuration.LegendNegativeColor, Configuration.LegendNegEndColor);
            Configuration.ColorRangeList.AddRange(positive.AsEnumerable().Reverse());
            Configuration.ColorRangeList.AddRange(negative);
        }

        private ColorRange NewRange(double minValue, double maxValue, string text)
        {
            return ColorRange.GetColorRange(minValue, maxValue, text, "", "", Configuration.FillColor, Configuration.LabelFontColor, Configuration.BaseFontSize, Configuration.LegendTextAlignment);
        }

        /// <summary>"from - to", each with its sign (FormatNumber writes the amount alone).</summary>
        private string FormatRange(double from, double to)
        {
            return (from < 0 ? "-" : "") + MapUtils.FormatNumber(from, Configuration.Decimals, null, null) + " - " + (to < 0 ? "-" : "") + MapUtils.FormatNumber(to, Configuration.Decimals, null, null);
        }

        /// <summary>The bands in order from 0 outwards, coloured from the end colour to the colour (or the colour alone, lighter nearer 0, without end colour).</summary>
        private void ColorRanges(List<ColorRange> ranges, Color color, Color endColor)
        {
            for (int i = 0; i < ranges.Count; i++)
            {
                double f = ranges.Count == 1 ? 1 : (double)i / (ranges.Count - 1);
                Color c = Configuration.UseLegendEndColor
                    ? Color.FromArgb(255, Mix(endColor.R, color.R, f), Mix(endColor.G, color.G, f), Mix(endColor.B, color.B, f))
                    : Color.FromArgb((byte)(255 * (0.3 + 0.7 * f)), color.R, color.G, color.B);
                ranges[i].color = Functions.SetLinearGradient(c, c);
            }
        }

        private static byte Mix(byte from, byte to, double f)
        {
            return (byte)Math.Round(from + (to - from) * f);
        }

        /// <summary>Lists the series of the data in Series (shown when there is more than one).</summary>
        private void FillSeries()
        {
            // On the Bing map the map's user lists the series (its measures) and applies them.
            if (UseBingMaps)
            {
                seriesFilledHere = false;
                return;
            }
            Data first = Configuration.DataList.FirstOrDefault(d => d.SeriesLabels != null);
            string[] labels = first == null ? new string[0] : first.SeriesLabels;
            seriesFilledHere = true;
            cbSeries.SelectionChanged -= cbSeries_SelectionChanged;
            cbSeries.Items.Clear();
            foreach (string label in labels)
                cbSeries.Items.Add(new ComboBoxItem { Content = label, Tag = label });
            cbSeries.SelectedIndex = labels.Length > 0 ? Math.Max(0, Math.Min(labels.Length - 1, Configuration.SeriesID)) : -1;
            cbSeries.SelectionChanged += cbSeries_SelectionChanged;
            cbSeries.Visibility = txtSeriesLabel.Visibility = labels.Length > 1 ? Visibility.Visible : Visibility.Collapsed;
            ApplySeries();
        }

        private void ApplySeries()
        {
            if (cbSeries.SelectedIndex < 0)
                return;
            Configuration.SeriesID = cbSeries.SelectedIndex;
            foreach (Data data in Configuration.DataList)
                if (data.ToolTips != null)
                    data.SeriesID = cbSeries.SelectedIndex;
        }

        private void cbSeries_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Series that the map's user filled (the Bing map's measures) are its own to apply.
            if (seriesFilledHere)
            {
                ApplySeries();
                UpdateLegend();
                pnlMapContainer.UpdateEntityToolTip();
                pnlMapContainer.UpdateLabelText();
            }
            if (SeriesChanged != null)
                SeriesChanged(this, EventArgs.Empty);
        }

        #endregion

        #region Markers

        /// <summary>Opens the marker editor for the marker, or for a new one at the position (map canvas).</summary>
        public void EditMarker(Marker marker, Point position)
        {
            MarkerEditor editor = new MarkerEditor(this);
            if (marker == null)
            {
                int id = Configuration.Markers.Count == 0 ? 1 : Configuration.Markers.Keys.Max() + 1;
                editor.Show(id, Configuration.MarkerRadius, Functions.HexColor(Configuration.MarkerBgColor), "", position, "");
            }
            else
                editor.Show(marker.ID, marker.Radius, marker.ShapeColor, marker.Label, position, marker.Description);
        }

        /// <summary>
        /// Adds the marker or changes it (MarkerEditor's OK). A new marker stands where it was asked
        /// for: the position on the map canvas, kept as the point of the map there (longitude/latitude
        /// in GIS mode), as the coordinates panel shows it.
        /// </summary>
        public void UpdateMarker(int id, int radius, Color color, string label, Point position, string description)
        {
            Point point = pnlMapContainer.MapPoint(position);
            Marker marker;
            if (Configuration.Markers.TryGetValue(id, out marker))
            {
                marker.Label = label;
                marker.Radius = radius;
                marker.ShapeColor = color;
                marker.Description = description;
            }
            else
                marker = new Marker(id, point.X, point.Y, label, color, radius, description);
            pnlMapContainer.MarkerDraw(marker);
        }

        #endregion

        #region Bing maps, snapshot, export

        /// <summary>Whether the Bing viewer may be opened from the toolbar, and the Bing Maps token.</summary>
        public void SetBingMapOptions(bool showBingMaps, string token)
        {
            Configuration.ShowBingMaps = showBingMaps;
            Configuration.BingToken = token;
            BingMapsToken = token;
            NavWheel.navToolbar.SetBingMapVisibility(showBingMaps);
            pnlMapContainer.ctrVEViewer.SetToken(token);
        }

        /// <summary>
        /// Puts a picture of the Bing map in its place (for pictures of the page that holds it);
        /// callback(this map, error or null, userState) when done.
        /// </summary>
        public void SetSnapshotMode(TalteVo.SetSnapshotModeDelegate callback, object userState)
        {
            Exception error = null;
            try
            {
                if (UseBingMaps && bingMap != null && !IsSnapshotMode)
                {
                    snapshot = new Image { Source = ImageExportLib.UIElementToImage.Render(bingMap, 1, 1), Stretch = Stretch.None };
                    pnlBingMap.Children.Add(snapshot);
                    bingMap.Visibility = Visibility.Collapsed;
                    IsSnapshotMode = true;
                }
            }
            catch (Exception ex)
            {
                error = ex;
            }
            if (callback != null)
                callback(this, error, userState);
        }

        /// <summary>Shows the live Bing map again after SetSnapshotMode.</summary>
        public void SetBingmapMode()
        {
            if (snapshot != null)
            {
                pnlBingMap.Children.Remove(snapshot);
                snapshot = null;
            }
            if (bingMap != null)
                bingMap.Visibility = Visibility.Visible;
            IsSnapshotMode = false;
        }

        /// <summary>Saves a picture of the map (without the navigation wheel) in a file the user picks.</summary>
        public void ExportImage()
        {
            double opacity = NavWheel.Opacity;
            NavWheel.Opacity = 0;
            try
            {
                ImageExportLib.UIElementToImage.ShowSaveUIElementDialog(this, 1, 1);
            }
            catch (Exception ex)
            {
                TalteVo.NotifyBox(ex.Message);
            }
            finally
            {
                NavWheel.Opacity = opacity;
            }
        }

        #endregion
    }
}
