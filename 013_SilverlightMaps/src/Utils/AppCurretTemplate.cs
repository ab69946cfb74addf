/*
 * Holds a map's display settings in one serializable object: colors, opacities, shadow, label,
 * font, 3D rotation and map choice, each marked [DataMember]. Color properties swap a fully
 * transparent value (alpha 0) for a fixed fallback in both getter and setter. Opacities swap
 * values outside 0..1 for a fallback, and several strings swap null or empty text for a default,
 * so readers get a usable value. ToString and the two static factories pass the whole object to
 * the Functions helpers, pairing writing with reading back.
 */
using System.Windows.Media;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace SilverlightMaps.Utils
{
    [DataContract]
    public class AppCurretTemplate
    {
        /// <summary>
        /// DefaultValue from System.ComponentModel only records metadata; the actual starting value
        /// comes from the field initializer, so change both together.
        /// </summary>
        [DataMember, DefaultValue(false)]
        public bool Animation = false;
        [DataMember]
        public Color LegendPositiveColor
        {
            // Alpha 0 is treated as unset: a stored #00FF0000 is returned as White, so a fully
            // transparent legend color can never be read back. Every Color property below repeats
            // this rule, each with its own fallback.
            get { return _LegendPositiveColor.A == 0 ? Colors.White : _LegendPositiveColor; }
            // The setter applies the same check, so an alpha-0 value assigned here never reaches
            // the backing field.
            set { _LegendPositiveColor = value.A == 0 ? Colors.White : value; }
        }

        [DataMember]
        public Color LegendNegativeColor
        {
            get { return _LegendNegativeColor.A == 0 ? Colors.White : _LegendNegativeColor; }
            set { _LegendNegativeColor = value.A == 0 ? Colors.White : value; }
        }

        [DataMember, DefaultValue(true)]
        public bool UseLegendEndColor = true;

        [DataMember]
        public Color LegendPosEndColor
        {
            get { return _LegendPosEndColor.A == 0 ? Colors.White : _LegendPosEndColor; }
            set { _LegendPosEndColor = value.A == 0 ? Colors.White : value; }
        }

        [DataMember]
        public Color LegendNegEndColor
        {
            get { return _LegendNegEndColor.A == 0 ? Colors.White : _LegendNegEndColor; }
            set { _LegendNegEndColor = value.A == 0 ? Colors.White : value; }
        }

        [DataMember, DefaultValue(false)]
        public bool ShowShadowOnMap = false;

        [DataMember]
        public Color ShadowColor
        {
            // Shadow falls back to Gray rather than White, matching _ShadowColor's initial value.
            get { return _ShadowColor.A == 0 ? Colors.Gray : _ShadowColor; }
            set { _ShadowColor = value.A == 0 ? Colors.Gray : value; }
        }

        [DefaultValue(false), DataMember]
        public bool ShowShadowOnPath = false;

        /// <summary>
        /// ShadowDirection, ShadowDepth, BaseFontSize, the rotations and Depth3D are plain
        /// pass-throughs with no range check, so any int, negative included, is stored as given.
        /// </summary>
        private int _ShadowDirection;
        [DataMember]
        public int ShadowDirection { get { return _ShadowDirection; } set { _ShadowDirection = value; } }

        private int _ShadowDepth;
        [DataMember]
        public int ShadowDepth { get { return _ShadowDepth; } set { _ShadowDepth = value; } }

        [DataMember, DefaultValue(true)]
        public bool ShowLabels = true;
        [DefaultValue(false), DataMember]
        public bool IncludeValueInLabels = false;
        [DataMember, DefaultValue(true)]
        public bool IncludeNameInLabels = true;
        [DefaultValue(false), DataMember]
        public bool UseSNameInToolTip = false;
        [DataMember, DefaultValue(true)]
        public bool UseSNameInLabels = true;

        /// <summary>
        /// ShowMapTitle, LabelFontWeight and ShowMap3D have no initializer and start false, the C#
        /// default for bool.
        /// </summary>
        [DataMember, DefaultValue(false)]
        public bool ShowMapTitle;

        [DataMember, DefaultValue(false)]
        public bool LabelFontWeight;

        [DataMember]
        public Color LabelFontColor
        {
            get { return _LabelFontColor.A == 0 ? Colors.White : _LabelFontColor; }
            set { _LabelFontColor = value.A == 0 ? Colors.White : value; }
        }

        [DataMember]
        public string BaseFontFamily
        {
            // Null or empty names fall back to "Arial" in both directions, so the family read from
            // here is never empty.
            get { return string.IsNullOrEmpty(_BaseFontFamily) ? "Arial" : _BaseFontFamily; }
            set { _BaseFontFamily = string.IsNullOrEmpty(value) ? "Arial" : value; }
        }

        [DataMember]
        public int BaseFontSize { get { return _BaseFontSize; } set { _BaseFontSize = value; } }

        [DataMember, DefaultValue(true)]
        public bool UseHoverColor = true;

        [DataMember]
        public Color HoverColor
        {
            // A transparent value falls back to Black, yet _HoverColor starts as LightGray: a
            // fresh object reports LightGray, but assigning any alpha-0 color yields Black.
            get { return _HoverColor.A == 0 ? Colors.Black : _HoverColor; }
            set { _HoverColor = value.A == 0 ? Colors.Black : value; }
        }

        [DataMember]
        public Color HoverColorEnd
        {
            get { return _HoverColorEnd.A == 0 ? Colors.Black : _HoverColorEnd; }
            set { _HoverColorEnd = value.A == 0 ? Colors.Black : value; }
        }

        [DataMember, DefaultValue("")]
        public string OrderByHeader = "";

        [DataMember]
        public Color BGColor
        {
            get { return _BGColor.A == 0 ? Colors.White : _BGColor; }
            set { _BGColor = value.A == 0 ? Colors.White : value; }
        }

        [DataMember]
        public Color BGColorEnd
        {
            get { return _BGColorEnd.A == 0 ? Colors.White : _BGColorEnd; }
            set { _BGColorEnd = value.A == 0 ? Colors.White : value; }
        }

        [DataMember, DefaultValue("")]
        public string OrderByFooter = "";

        [DataMember]
        public Color FillColor
        {
            // The fallback is the same ARGB literal as the _FillColor initializer, so a fresh
            // object and a transparent assignment read back the same color.
            get { return _FillColor.A == 0 ? Color.FromArgb(255, 255, 183, 13) : _FillColor; }
            set { _FillColor = value.A == 0 ? Color.FromArgb(255, 255, 183, 13) : value; }
        }

        [DataMember]
        public Color FillColorEnd
        {
            get { return _FillColorEnd.A == 0 ? Color.FromArgb(255, 255, 183, 13) : _FillColorEnd; }
            set { _FillColorEnd = value.A == 0 ? Color.FromArgb(255, 255, 183, 13) : value; }
        }

        [DataMember]
        public Color BorderColor
        {
            get { return _BorderColor.A == 0 ? Colors.Black : _BorderColor; }
            set { _BorderColor = value.A == 0 ? Colors.Black : value; }
        }

        [DataMember]
        public double FillOpacity
        {
            // Valid opacities run from 0 to 1 inclusive; anything else becomes 0.7. For example,
            // 1.5 or -0.1 are stored and returned as 0.7, while 0 and 1 are kept.
            get { return _FillOpacity < 0 || _FillOpacity > 1 ? 0.7 : _FillOpacity; }
            set { _FillOpacity = value < 0 || value > 1 ? 0.7 : value; }
        }

        [DataMember]
        public double BorderOpacity
        {
            // Out-of-range values fall back to 1 here, but _BorderOpacity starts at 0.7, so a
            // fresh object reports 0.7 until a value is set.
            get { return _BorderOpacity < 0 || _BorderOpacity > 1 ? 1 : _BorderOpacity; }
            set { _BorderOpacity = value < 0 || value > 1 ? 1 : value; }
        }

        [DataMember]
        public double BGOpacity
        {
            get { return _BGOpacity < 0 || _BGOpacity > 1 ? 0.7 : _BGOpacity; }
            set { _BGOpacity = value < 0 || value > 1 ? 0.7 : value; }
        }

        [DataMember, DefaultValue(-1)]
        public int OrderByColumn = -1;

        [DataMember]
        public string Template
        {
            get { return _Template; }
            // Only the exact empty string becomes "Default"; the getter adds no fallback, so an
            // assigned null is read back as null.
            set { _Template = value == "" ? "Default" : value; }
        }

        private int _RotationX;
        private int _RotationY;
        private int _RotationZ;

        [DataMember]
        public int RotationX { get { return _RotationX; } set { _RotationX = value; } }
        [DataMember]
        public int RotationY { get { return _RotationY; } set { _RotationY = value; } }
        [DataMember]
        public int RotationZ { get { return _RotationZ; } set { _RotationZ = value; } }

        [DataMember]
        public int Depth3D { get { return _Depth3D; } set { _Depth3D = value; } }

        [DataMember]
        public string Style
        {
            get { return string.IsNullOrEmpty(_Style) ? "Twilight Blue" : _Style; }
            set { _Style = string.IsNullOrEmpty(value) ? "Twilight Blue" : value; }
        }

        [DataMember, DefaultValue(false)]
        public bool ShowMap3D;

        [DataMember]
        public bool MapShowMap = true;

        [DataMember]
        public string MapName
        {
            // _MapName starts empty, so a fresh object reports "Europe With Countries" through
            // this fallback.
            get { return string.IsNullOrEmpty(_MapName) ? "Europe With Countries" : _MapName; }
            set { _MapName = string.IsNullOrEmpty(value) ? "Europe With Countries" : value; }
        }

        /// <summary>
        /// These initializers are the starting values a parameterless construction leaves in place;
        /// where an accessor fallback differs from them, the fallback applies only to invalid
        /// input.
        /// </summary>
        private string _MapName = "";
        private Color _LegendPositiveColor = Colors.White;
        private Color _LegendNegativeColor = Colors.White;
        private Color _LegendPosEndColor = Colors.White;
        private Color _LegendNegEndColor = Colors.White;
        private Color _ShadowColor = Colors.Gray;
        private Color _LabelFontColor = Colors.White;
        private string _BaseFontFamily = "Arial";
        private int _BaseFontSize = 10;
        private Color _HoverColor = Colors.LightGray;
        private Color _HoverColorEnd = Colors.White;
        private Color _BGColor = Colors.White;
        private Color _BGColorEnd = Colors.White;
        private Color _FillColor = Color.FromArgb(255, 255, 183, 13);
        private Color _FillColorEnd = Color.FromArgb(255, 255, 183, 13);
        private Color _BorderColor = Colors.Black;
        private double _FillOpacity = 0.7;
        private double _BorderOpacity = 0.7;
        private double _BGOpacity = 0.7;
        private string _Template = "Default";
        private int _Depth3D = 3;
        private string _Style = "Twilight Blue";

        public AppCurretTemplate() { }

        public override string ToString()
        {
            // Returns whatever Functions.WriteObjectToXml produces for this instance instead of
            // the type name.
            return Functions.WriteObjectToXml(this);
        }

        public static AppCurretTemplate CreateObjectFromXml(string xml)
        {
            // Reading counterpart of ToString: the generic Functions helper builds an instance of
            // this type from the text.
            return Functions.CreateObjectFromXml<AppCurretTemplate>(xml);
        }
        public static AppCurretTemplate CreateObjectFromBytes(byte[] bytes)
        {
            return Functions.CreateObjectFromBytes<AppCurretTemplate>(bytes);
        }
    }
}
