/*
 * Holds every setting of one analysis view as data-contract properties, grouped into connection,
 * query, layout, display and map settings. The constructor and the serializer share a single Init
 * method, because it is marked OnDeserializing. Init fills in the defaults first, and the values
 * read from a stored report then overwrite only the members it contains. Init ends with
 * InitColors, so the colour fields kept in the other part of the class are seeded along with the
 * rest. CreateObjectFromBytes is the way to rebuild an instance from stored bytes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using SilverlightCharts;

namespace SilverlightOlap
{
    /// <summary>
    /// Everything an analysis view is built from: connection, layout (items on rows, columns and
    /// filters, filtered and expanded members), the MDX made of them, and the display and map settings.
    /// A report (Report) and each dashboard element keep it as data-contract XML in the
    /// SilverlightOlap namespace. Colours are kept as ARGB numbers (see AppOptions.Colors.cs).
    /// </summary>
    [DataContract]
    public partial class AppOptions
    {
        // Connection
        [DataMember] public string XmlaServer { get; set; }
        /// <summary>
        /// When an AutoFilter's state has no server, it copies XmlaServer, DataSource and Database
        /// from these options as a group.
        /// </summary>
        [DataMember] public string DataSource { get; set; }
        [DataMember] public string Database { get; set; }
        [DataMember] public string Cube { get; set; }
        [DataMember] public string BaseCube { get; set; }
        /// <summary>
        /// AutoFilter queries Perspective instead of Cube whenever Perspective is non-empty.
        /// </summary>
        [DataMember] public string Perspective { get; set; }
        [DataMember] public string PerspectiveName { get; set; }
        [DataMember] public string PerspectiveDescription { get; set; }
        [DataMember] public string MeasureGroup { get; set; }
        /// <summary>
        /// Init does not set this, so it is 0 unless a stored report holds a value. The same
        /// applies to IsOledbConnection, NonEmptyCrossjoin, AddCalculatedMembers,
        /// ShowInnerMostLevels, HalfChartHeight, RowRows and the other members that Init skips.
        /// </summary>
        [DataMember] public int ConfigurationID { get; set; }
        [DataMember] public bool IsOledbConnection { get; set; }
        [DataMember] public string CustomData { get; set; }
        [DataMember] public string LocaleID { get; set; }
        /// <summary>
        /// Init leaves this at 0.
        /// </summary>
        [DataMember] public int XmlaTimeout { get; set; }

        // Query
        [DataMember] public string MDX { get; set; }
        [DataMember] public string MDXSelect { get; set; }
        [DataMember] public string MDXFrom { get; set; }
        [DataMember] public string MDXFilter { get; set; }
        [DataMember] public string MDXFilterNoAutoFilter { get; set; }
        [DataMember] public string MDXWhere { get; set; }
        [DataMember] public string MDXCalculations { get; set; }
        [DataMember] public string VisibleHierarchies { get; set; }
        [DataMember] public string DefaultMeasure { get; set; }
        [DataMember] public bool NonEmpty { get; set; }
        [DataMember] public bool NonEmptyCrossjoin { get; set; }
        [DataMember] public bool SymmetricExpand { get; set; }
        [DataMember] public bool AddCalculatedMembers { get; set; }
        [DataMember] public bool MeasuresOnColumns { get; set; }
        [DataMember] public bool ShowDefaultMember { get; set; }
        [DataMember] public bool ShowInnerMostLevels { get; set; }
        /// <summary>
        /// This is nullable, so code reading it must handle null. Init sets it to true, so null
        /// appears only if a stored report writes it that way.
        /// </summary>
        [DataMember] public bool? ShowParentOnTop { get; set; }
        [DataMember] public List<string> OrderByFooter { get; set; }
        [DataMember] public List<string> OrderByFooterColumn { get; set; }

        // Layout
        [DataMember] public List<PanelItem> ItemsOnRow { get; set; }
        [DataMember] public List<PanelItem> ItemsOnColumns { get; set; }
        [DataMember] public List<PanelItem> ItemsOnFilter { get; set; }
        /// <summary>
        /// Init does not create RowList, ColumnList or HierachyLevels, so they are null unless a
        /// stored report supplies them. Code that uses them must check for null first.
        /// </summary>
        [DataMember] public Dictionary<string, List<string>> RowList { get; set; }
        [DataMember] public Dictionary<string, List<string>> ColumnList { get; set; }
        [DataMember] public Dictionary<string, List<PanelItem>> HierachyLevels { get; set; }
        [DataMember] public Dictionary<string, PanelItem> Filters { get; set; }
        [DataMember] public Dictionary<string, Dictionary<string, string>> FilteredMembers { get; set; }
        [DataMember] public Dictionary<string, Dictionary<string, int>> Levels { get; set; }
        [DataMember] public Dictionary<string, Dictionary<string, ExpandedMember>> ExpandedMembers { get; set; }
        [DataMember] public Dictionary<string, string> OriginalExpandedItems { get; set; }
        [DataMember] public Dictionary<string, bool> ObjectVisibility { get; set; }
        [DataMember] public Dictionary<string, string> MeasuresFormats { get; set; }
        [DataMember] public List<AutoFilterState> AutoFiltersState { get; set; }
        /// <summary>
        /// Defaults to 5. AutoFilter raises any play interval it receives to at least 1 second.
        /// </summary>
        [DataMember] public int PlayInterval { get; set; }

        // Display
        [DataMember] public int SelectedTabIndex { get; set; }
        [DataMember] public double HalfChartHeight { get; set; }
        [DataMember] public bool ShowHeatMap { get; set; }
        [DataMember] public bool ShowDecompTree { get; set; }
        [DataMember] public Dictionary<int, int> RowColumns { get; set; }
        [DataMember] public Dictionary<int, int> ColumnColumns { get; set; }
        [DataMember] public Dictionary<int, int> ColumnRows { get; set; }
        [DataMember] public int RowRows { get; set; }
        /// <summary>
        /// ChartControl reads this to choose between columns and bars, and its type buttons write
        /// it back.
        /// </summary>
        [DataMember] public RenderAs ChartType { get; set; }

        // Map
        [DataMember] public bool MapShowMap { get; set; }
        [DataMember] public string MapName { get; set; }
        [DataMember] public string MapTitle { get; set; }
        [DataMember] public string MapSubtitle { get; set; }
        [DataMember] public bool ShowMapTitle { get; set; }
        [DataMember] public string MapsLocationURL { get; set; }
        [DataMember] public bool UseGIS { get; set; }
        [DataMember] public string GISEndpoint { get; set; }
        [DataMember] public string GeoHierarchy { get; set; }
        [DataMember] public string GeoMembers { get; set; }
        /// <summary>
        /// Defaults to -1, an index that matches no position.
        /// </summary>
        [DataMember] public int GeoMemberPos { get; set; }
        [DataMember] public bool MapDrillDown { get; set; }
        [DataMember] public string BingSelectedMeasureUname { get; set; }
        [DataMember] public string BingSelectedMeasureCaption { get; set; }
        [DataMember] public Dictionary<string, string> MapNamesMapping { get; set; }
        [DataMember] public bool MapAnimate { get; set; }
        /// <summary>
        /// The three opacities default to 1.
        /// </summary>
        [DataMember] public double MapFillOpacity { get; set; }
        [DataMember] public double MapBorderOpacity { get; set; }
        [DataMember] public double MapBGOpacity { get; set; }
        [DataMember] public bool MapShadow { get; set; }
        [DataMember] public bool ShowShadowOnMap { get; set; }
        [DataMember] public bool ShowShadowOnPath { get; set; }
        /// <summary>
        /// Defaults to -45, with ShadowDepth at 10 and ShadowBlurRadius at 5.
        /// </summary>
        [DataMember] public int ShadowDirection { get; set; }
        [DataMember] public double ShadowDepth { get; set; }
        [DataMember] public double ShadowBlurRadius { get; set; }
        [DataMember] public bool MapLegend { get; set; }
        [DataMember] public bool MapSmallLabels { get; set; }
        [DataMember] public bool MapSmallTooltips { get; set; }
        [DataMember] public bool MapNameInLabel { get; set; }
        [DataMember] public bool MapValueInLabel { get; set; }
        [DataMember] public bool MapUseHoverColor { get; set; }
        [DataMember] public string MapBaseFontFamily { get; set; }
        [DataMember] public double BaseFontSize { get; set; }
        [DataMember] public bool FontBolded { get; set; }
        [DataMember] public bool UseLegendEndColor { get; set; }
        [DataMember] public double RotationX { get; set; }
        [DataMember] public double RotationY { get; set; }
        [DataMember] public double RotationZ { get; set; }
        [DataMember] public bool ShowMap3D { get; set; }
        [DataMember] public int Depth3D { get; set; }

        /// <summary>
        /// Passes a default StreamingContext because Init ignores its argument. This makes a new
        /// instance get the same defaults as a deserialized one.
        /// </summary>
        public AppOptions()
        {
            Init(default(StreamingContext));
        }

        /// <summary>Defaults, also for members that a stored report lacks (the serializer runs no constructor).</summary>
        [OnDeserializing]
        void Init(StreamingContext context)
        {
            // String members start as "" rather than null, so code can concatenate or compare them
            // without a null check.
            XmlaServer = DataSource = Database = Cube = BaseCube = Perspective = PerspectiveName = PerspectiveDescription = MeasureGroup = "";
            CustomData = ""; LocaleID = ""; XmlaTimeout = 0;
            MDX = MDXSelect = MDXFrom = MDXFilter = MDXFilterNoAutoFilter = MDXWhere = MDXCalculations = VisibleHierarchies = DefaultMeasure = "";
            // NonEmpty, MeasuresOnColumns, ShowDefaultMember, SymmetricExpand and ShowParentOnTop
            // default to true. A stored report that omits any of them therefore reads it as true,
            // not false.
            NonEmpty = true; MeasuresOnColumns = true; ShowDefaultMember = true; SymmetricExpand = true; ShowParentOnTop = true;
            OrderByFooter = new List<string>(); OrderByFooterColumn = new List<string>();
            // All lists and dictionaries created here start empty, not null. A stored report that
            // includes one of them replaces the empty instance.
            ItemsOnRow = new List<PanelItem>(); ItemsOnColumns = new List<PanelItem>(); ItemsOnFilter = new List<PanelItem>();
            Filters = new Dictionary<string, PanelItem>();
            FilteredMembers = new Dictionary<string, Dictionary<string, string>>();
            Levels = new Dictionary<string, Dictionary<string, int>>();
            ExpandedMembers = new Dictionary<string, Dictionary<string, ExpandedMember>>();
            OriginalExpandedItems = new Dictionary<string, string>();
            ObjectVisibility = new Dictionary<string, bool>();
            MeasuresFormats = new Dictionary<string, string>();
            AutoFiltersState = new List<AutoFilterState>();
            // Only members listed in Init get a non-zero default, so adding a member means also
            // deciding its default here.
            PlayInterval = 5;
            // These three are keyed and valued by int.
            RowColumns = new Dictionary<int, int>(); ColumnColumns = new Dictionary<int, int>(); ColumnRows = new Dictionary<int, int>();
            // Column is also what ChartControl falls back to when it has no options.
            ChartType = RenderAs.Column;
            MapName = MapTitle = MapSubtitle = MapsLocationURL = GISEndpoint = GeoHierarchy = GeoMembers = "";
            BingSelectedMeasureUname = BingSelectedMeasureCaption = "";
            GeoMemberPos = -1;
            MapNamesMapping = new Dictionary<string, string>();
            MapFillOpacity = MapBorderOpacity = MapBGOpacity = 1;
            // MapLegend and ShowMapTitle default to true, and the base font is a fixed family at
            // size 11.
            MapLegend = true; ShowMapTitle = true; MapBaseFontFamily = "Portable User Interface"; BaseFontSize = 11;
            ShadowDirection = -45; ShadowDepth = 10; ShadowBlurRadius = 5;
            // InitColors must run last because it sets the colour fields and the marker and series
            // collections kept in the other part of the class.
            InitColors();
        }

        public static AppOptions CreateObjectFromBytes(byte[] bytes, bool isCompressed)
        {
            // Hands the bytes and the isCompressed flag to the generic helper, typed as
            // AppOptions. The Init hook still supplies defaults for members the bytes lack.
            return SilverlightBI.Library.TalteVo.CreateObjectFromBytes<AppOptions>(bytes, isCompressed);
        }
    }
}
