using System.Runtime.Serialization;
using System.Windows.Media;

namespace SilverlightOlap
{
    // The colours of AppOptions and RawCell are kept as ARGB numbers, so the options and the cells
    // load where WPF is absent (the XMLA, MDX and cell-set code runs under Mono); these are their Color views.
    public partial class AppOptions
    {
        [DataMember(Name = "MapBGColor")] uint MapBGColorArgb;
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

        void InitColors()
        {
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

        internal static Color ToColor(uint argb) { return Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb); }
        internal static uint ToArgb(Color c) { return (uint)c.A << 24 | (uint)c.R << 16 | (uint)c.G << 8 | c.B; }
    }

    public partial class RawCell
    {
        public Color cForeColor { get { return AppOptions.ToColor(ForeColorArgb); } set { ForeColorArgb = AppOptions.ToArgb(value); } }
        public Color cBackColor { get { return AppOptions.ToColor(BackColorArgb); } set { BackColorArgb = AppOptions.ToArgb(value); } }
    }
}
