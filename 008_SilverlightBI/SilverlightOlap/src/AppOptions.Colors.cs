/*
 * Gives AppOptions and RawCell WPF-style Color properties over colours stored as 32-bit ARGB
 * numbers, and does the same for the chart's per-series colours and the map markers. Each public
 * Color property reads and writes a private uint through the shared ToColor and ToArgb helpers,
 * which RawCell also uses. The series colours and the markers are rebuilt as new collections on
 * every read and flattened back on every write. InitColors seeds all of these fields and is called
 * from AppOptions' Init, so constructed and deserialized options both start with them set.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Media;
using SilverlightMaps.SlData;

namespace SilverlightOlap
{
    // The colours of AppOptions and RawCell are kept as ARGB numbers, so the options and the cells
    // load where WPF is absent (the XMLA, MDX and cell-set code runs under Mono); these are their Color views,
    // and so are the series colours and the map markers (SilverlightMaps' Marker) kept.
    public partial class AppOptions
    {
        /// <summary>
        /// The DataMember name is the Color property's name, so a stored report uses that element
        /// name for the colour even though the element holds a number.
        /// </summary>
        [DataMember(Name = "MapBGColor")] uint MapBGColorArgb;
        /// <summary>
        /// Nothing but the number is kept: each read builds a Color with ToColor, and each write
        /// packs one with ToArgb.
        /// </summary>
        public Color MapBGColor { get { return ToColor(MapBGColorArgb); } set { MapBGColorArgb = ToArgb(value); } }
        [DataMember(Name = "MapBGColorEnd")] uint MapBGColorEndArgb;
        public Color MapBGColorEnd { get { return ToColor(MapBGColorEndArgb); } set { MapBGColorEndArgb = ToArgb(value); } }
        [DataMember(Name = "MapHoverColor")] uint MapHoverColorArgb;
        public Color MapHoverColor { get { return ToColor(MapHoverColorArgb); } set { MapHoverColorArgb = ToArgb(value); } }
        [DataMember(Name = "MapHoverColorEnd")] uint MapHoverColorEndArgb;
        public Color MapHoverColorEnd { get { return ToColor(MapHoverColorEndArgb); } set { MapHoverColorEndArgb = ToArgb(value); } }
        [DataMember(Name = "MapFillColor")] uint MapFillColorArgb;
        public Color MapFillColor { get { return ToColor(MapFillColorArgb); } set { MapFillColorArgb = ToArgb(value); } }
        [DataMember(Name = "MapFillColorEnd")] uint MapFillColorEndArgb;
        public Color MapFillColorEnd { get { return ToColor(MapFillColorEndArgb); } set { MapFillColorEndArgb = ToArgb(value); } }
        [DataMember(Name = "MapBorderColor")] uint MapBorderColorArgb;
        public Color MapBorderColor { get { return ToColor(MapBorderColorArgb); } set { MapBorderColorArgb = ToArgb(value); } }
        [DataMember(Name = "LegendPositiveColor")] uint LegendPositiveColorArgb;
        public Color LegendPositiveColor { get { return ToColor(LegendPositiveColorArgb); } set { LegendPositiveColorArgb = ToArgb(value); } }
        [DataMember(Name = "LegendNegativeColor")] uint LegendNegativeColorArgb;
        public Color LegendNegativeColor { get { return ToColor(LegendNegativeColorArgb); } set { LegendNegativeColorArgb = ToArgb(value); } }
        [DataMember(Name = "LegendPosEndColor")] uint LegendPosEndColorArgb;
        public Color LegendPosEndColor { get { return ToColor(LegendPosEndColorArgb); } set { LegendPosEndColorArgb = ToArgb(value); } }
        [DataMember(Name = "LegendNegEndColor")] uint LegendNegEndColorArgb;
        public Color LegendNegEndColor { get { return ToColor(LegendNegEndColorArgb); } set { LegendNegEndColorArgb = ToArgb(value); } }
        [DataMember(Name = "BaseFontColor")] uint BaseFontColorArgb;
        public Color BaseFontColor { get { return ToColor(BaseFontColorArgb); } set { BaseFontColorArgb = ToArgb(value); } }

        /// <summary>The chart's colour of a series (by its key), as a stored report gives it.</summary>
        [DataMember(Name = "MembersColors")] Dictionary<string, uint> MembersColorsArgb;
        public Dictionary<string, Color> MembersColors
        {
            // Each read builds a new dictionary, so adding to the one you get changes nothing
            // stored; assign a whole dictionary to change colours. The read needs
            // MembersColorsArgb to be non-null, which InitColors ensures.
            get { return MembersColorsArgb.ToDictionary(c => c.Key, c => ToColor(c.Value)); }
            // Assigning null stores an empty map.
            set { MembersColorsArgb = value == null ? new Dictionary<string, uint>() : value.ToDictionary(c => c.Key, c => ToArgb(c.Value)); }
        }

        /// <summary>The markers the user placed on the map, by map name and marker ID.</summary>
        [DataMember(Name = "MapMarkers")] List<MapMarkerState> MapMarkersState;
        public Dictionary<string, Dictionary<int, Marker>> MapMarkers
        {
            get
            {
                // Markers are grouped by map name, and a null name is grouped under "". The IDs
                // must be unique within one map, because ToDictionary throws on a duplicate. Each
                // read creates new Marker objects, so editing them does not change the stored
                // state.
                return MapMarkersState.GroupBy(m => m.MapName ?? "").ToDictionary(g => g.Key,
                    g => g.ToDictionary(m => m.ID, m => new Marker(m.ID, m.X, m.Y, m.Label, ToColor(m.ShapeColor), m.Radius, m.Description)));
            }
            set
            {
                // Flattens the nested maps into one list. The outer key becomes MapName on every
                // entry, so markers read under "" are written back with an empty name. Assigning
                // null stores an empty list.
                MapMarkersState = value == null ? new List<MapMarkerState>() : value.SelectMany(map => map.Value.Values.Select(m => new MapMarkerState
                {
                    MapName = map.Key, ID = m.ID, X = m.X, Y = m.Y, Label = m.Label, Description = m.Description, ShapeColor = ToArgb(m.ShapeColor), Radius = m.Radius
                })).ToList();
            }
        }

        /// <summary>
        /// These are the defaults for new options and for stored reports that lack these members.
        /// Every default has 0xFF as its top byte, so ToColor gives it A = 255.
        /// </summary>
        void InitColors()
        {
            MembersColorsArgb = new Dictionary<string, uint>();
            MapMarkersState = new List<MapMarkerState>();
            MapBGColorArgb = 0xFFE6F0FA;
            MapBGColorEndArgb = 0xFFFFFFFF;
            MapHoverColorArgb = 0xFFFFD700;
            MapHoverColorEndArgb = 0xFFFFA500;
            MapFillColorArgb = 0xFF87CEEB;
            MapFillColorEndArgb = 0xFF4682B4;
            MapBorderColorArgb = 0xFF808080;
            LegendPositiveColorArgb = 0xFF008000;
            LegendNegativeColorArgb = 0xFFFF0000;
            LegendPosEndColorArgb = 0xFF90EE90;
            LegendNegEndColorArgb = 0xFFFFC0CB;
            BaseFontColorArgb = 0xFF000000;
        }

        /// <summary>
        /// Splits the number from the top byte down into A, R, G and B. For example, 0x80FF0000
        /// gives A=128, R=255, G=0, B=0.
        /// </summary>
        internal static Color ToColor(uint argb) { return Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb); }
        /// <summary>
        /// Each byte is cast to uint before the shift, so an alpha of 255 shifted by 24 stays a
        /// positive uint instead of overflowing an int. A=128, R=255, G=0, B=0 packs back to
        /// 0x80FF0000.
        /// </summary>
        internal static uint ToArgb(Color c) { return (uint)c.A << 24 | (uint)c.R << 16 | (uint)c.G << 8 | c.B; }
    }

    /// <summary>A map marker as AppOptions keeps it.</summary>
    [DataContract]
    public class MapMarkerState
    {
        [DataMember] public string MapName { get; set; }
        [DataMember] public int ID { get; set; }
        [DataMember] public double X { get; set; }
        [DataMember] public double Y { get; set; }
        [DataMember] public string Label { get; set; }
        [DataMember] public string Description { get; set; }
        /// <summary>
        /// Holds the same packed ARGB layout that ToColor and ToArgb use.
        /// </summary>
        [DataMember] public uint ShapeColor { get; set; }
        [DataMember] public int Radius { get; set; }
    }

    public partial class RawCell
    {
        /// <summary>
        /// The cell's colours go through the same conversion as AppOptions'. Like the options'
        /// properties, they store only the number.
        /// </summary>
        public Color cForeColor { get { return AppOptions.ToColor(ForeColorArgb); } set { ForeColorArgb = AppOptions.ToArgb(value); } }
        public Color cBackColor { get { return AppOptions.ToColor(BackColorArgb); } set { BackColorArgb = AppOptions.ToArgb(value); } }
    }
}
