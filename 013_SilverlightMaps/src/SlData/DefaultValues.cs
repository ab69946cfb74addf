/*
 * Holds the fallback settings for the map control as static readonly fields: global switches,
 * shadow and 3D settings, borders and fills, number formatting, fonts, markers, tooltips and
 * legend. Nested classes group the defaults for entities, color ranges, data items, marker shapes,
 * definitions, applications, connectors and styles, and these are also static readonly fields.
 * Each type sets its fields once, in the order written, when it is first used, and several fields
 * are built by calling Functions helpers. Brushes and the list are single shared objects: readonly
 * stops the field from being reassigned but does not stop the object it points to from being
 * changed.
 */
using System.Windows;
using System.Windows.Media;
using System.Collections.Generic;
using SilverlightMaps.Utils;
namespace SilverlightMaps.SlData
{
    public class DefaultValues
    {
        // Global APP Attributes
        public static readonly bool DrillDown = false;
        public static readonly bool Animation = false;
        public static readonly double AnimationSpeed = 0.5;
        public static readonly bool ShowLabels = true;
        public static readonly bool ShowMenuButton = true;
        public static readonly bool IncludeNameInLabels = true;
        public static readonly bool IncludeValueInLabels = false;
        public static readonly bool UseSNameInLabels = true; //Use Named instead of ID in Labels
        public static readonly bool UseSNameInToolTip = false; //Use Name instead of ID in ToolTip
        public static readonly bool ShowShadowOnMap = false;
        public static readonly bool ShowShadowOnPath = false;
        public static readonly bool ShowShadowControl = false;

        public static readonly bool ShowMap3D = false;
        /// <summary>
        /// ShadowDepth and ShadowBlurRadius are doubles while ShadowDirection is an int, so code
        /// that combines them must convert the direction.
        /// </summary>
        public static readonly double ShadowDepth = 5;
        public static readonly double ShadowBlurRadius = 10;
        public static readonly int ShadowDirection = 30;
        /// <summary>
        /// Color is a struct, so each read gets its own copy, unlike the brush fields further down,
        /// which hand out one shared object.
        /// </summary>
        public static readonly Color ShadowColor = Colors.Black;
        public static readonly bool ShowBevel = true;
        /// <summary>
        /// The string defaults here use string.Empty rather than null, so string methods can be
        /// called on them without a null check.
        /// </summary>
        public static readonly string ClickURL = string.Empty;
        public static readonly bool DefaultAnimation = false;
        public static readonly bool HoverOnEmpty = true;

        public static readonly bool ShowPrintMenuItem = false;
        public static readonly bool ExposeHoverEvent = true;

        public static readonly string MapTitle = string.Empty;
        public static readonly string MapSubtitle = string.Empty;
        public static readonly bool ShowMapTitle = false;
        public static readonly bool TitleOverMap = true;

        public static readonly string BackLink = string.Empty;

        public static readonly bool MapAllowDrag = false;
        public static readonly double ZoomFactorNavMenu = 0.75;
        public static readonly bool NavMenuToolbar = true;

        public static readonly int LegendTempalate = 3;

        public static readonly double RotationX = 0;
        public static readonly double RotationY = 0;
        public static readonly double RotationZ = 0;
        public static readonly int Depth3D = 3;

        public static readonly bool ShowCanvasBorder = false;

        public static readonly bool ShowBingMaps = true;
        public static readonly string BingToken = ""; //Need to set your own token here for bing map API
        public static readonly string CanvasBorderColor = "FFFFFF";
        /// <summary>
        /// new Thickness(1) sets all four sides to 1, so the default border is the same width on
        /// every side.
        /// </summary>
        public static readonly Thickness CanvasBorderThickness = new Thickness(1);
        public static readonly string CanvasBorderAlpha = "100";


        /// <summary>
        /// Built by Functions.SetLinearGradient during type initialization; if that helper throws,
        /// the first use of DefaultValues fails with TypeInitializationException, and every later
        /// use fails the same way.
        /// </summary>
        public static readonly LinearGradientBrush BGColor = Functions.SetLinearGradient(Colors.Transparent, Colors.White);
        public static readonly double BGAlpha = 1;
        public static readonly int BGRatio = 0;
        public static readonly int BGAngle = 360;
        // Global Entity Attributes
        public static readonly SolidColorBrush BorderColor = new SolidColorBrush(Functions.HexColor("FFFFFF", 100));
        /// <summary>
        /// BorderAlpha and FillAlpha are doubles, while ConnectorAlpha and the marker and legend
        /// alphas are ints, so the alpha defaults do not share one type.
        /// </summary>
        public static readonly double BorderAlpha = 1;
        public static readonly double BorderThickness = 0.5;
        /// <summary>
        /// Both gradient ends come from HexColor calls, so both must succeed when the type
        /// initializes.
        /// </summary>
        public static readonly LinearGradientBrush FillColor = Functions.SetLinearGradient(Functions.HexColor("E5D520"), Functions.HexColor("E2DB68"));
        public static readonly double FillAlpha = 0.7;
        public static readonly LinearGradientBrush ConnectorColor = Functions.SetLinearGradient(Colors.Black, Colors.Black);
        /// <summary>
        /// This field is separate from Connectors.Alpha below, which is a byte starting at 100.
        /// </summary>
        public static readonly int ConnectorAlpha = 0;

        public static readonly bool UseHoverColor = true;
        /// <summary>
        /// Color.FromArgb with 255 as the first argument gives a fully opaque stop, and
        /// Colors.Transparent gives the other stop, so the gradient runs between opaque and
        /// transparent.
        /// </summary>
        public static readonly LinearGradientBrush HoverColor = Functions.SetLinearGradient(Color.FromArgb(255, 248, 208, 104), Colors.Transparent);


        public static readonly string LabelSepChar = ":";

        public static readonly bool FormatNumber = true;
        public static readonly bool FormatNumberScale = false;
        public static readonly string DefaultNumberScale = string.Empty;
        public static readonly string NumberScaleUnit = string.Empty;
        public static readonly string NumberScaleValue = string.Empty;
        public static readonly string NumberPrefix = string.Empty;
        public static readonly string NumberSuffix = string.Empty;
        /// <summary>
        /// The output separators and the In-prefixed pair below start with identical values, so
        /// both pairs match by default and only diverge when one is changed.
        /// </summary>
        public static readonly string DecimalSeparator = ".";
        public static readonly string ThousandSeparator = ",";
        public static readonly string InDecimalSeparator = ".";
        public static readonly string InThousandSeparator = ",";
        public static readonly int Decimals = 2;

        public static readonly string BaseFont = "Verdana";
        public static readonly double BaseFontSize = 10;
        public static readonly string BaseFontColor = "000000";
        /// <summary>
        /// This is a brush object, while BaseFontColor above is a hex string, so the two font color
        /// defaults are held in different forms.
        /// </summary>
        public static readonly SolidColorBrush LabelFontColor = new SolidColorBrush(Colors.Black);
        public static readonly bool LabelFontWeight = false;

        public static readonly bool ImageSave = false;
        public static readonly string ImageSaveURL = string.Empty;
        public static readonly string ImageSaveDialogColor = "000000";
        public static readonly string ImageSaveDialogFontColor = "Verdana";

        public static readonly string MarkerFont = "Verdana";
        public static readonly double MarkerFontSize = 10;
        public static readonly string MarkerFontColor = "000000";
        public static readonly bool ShowMarkerToolTip = true;
        public static readonly bool ShowMarkerLabels = true;
        public static readonly int MarkerLabelPadding = 3;
        public static readonly string MarkerBgColor = "ffffff";
        public static readonly string MarkerBorderColor = "000000";
        public static readonly int MarkerRadius = 5;
        public static readonly Thickness MarkerConnThickness = new Thickness(1);
        public static readonly string MarkerConnColor = "000000";
        public static readonly int MarkerConnAlpha = 100;
        public static readonly bool MarkerConnDashed = false;
        /// <summary>
        /// These differ from Connectors.DashLen and DashGap (4 and 2), because the two sets of dash
        /// defaults are separate fields.
        /// </summary>
        public static readonly int MarkerConnDashLen = 1;
        public static readonly int MarkerConnDashGap = 1;

        public static readonly bool ShowToolTip = true;
        public static readonly string ToolTipBgColor = "ffffff";
        public static readonly string ToolTipBorderColor = "000000";
        
        public static readonly string ToolTipSepChar = ":";

        public static readonly int LegendPadding = 1;
        public static readonly int MapLeftMargin = 5;
        public static readonly int MapRightMargin = 5;
        public static readonly int MapTopMargin = 5;
        public static readonly int MapBottomMargin = 5;

        /// <summary>
        /// Each legend color is produced by HexColor during type initialization; as a Color struct,
        /// it is copied on every read.
        /// </summary>
        public static readonly Color LegendPositiveColor = Functions.HexColor("009300");
        public static readonly Color LegendNegativeColor = Functions.HexColor("FF0000");
        public static readonly Color LegendPosEndColor = Functions.HexColor("B0F2A2");
        public static readonly Color LegendNegEndColor = Functions.HexColor("F2ADA2");

        public static readonly bool ShowLegend = true;
        public static readonly bool ShowLegendHeader = true;
        public static readonly string LegendCaption = string.Empty;
        /// <summary>
        /// The position is stored as upper-case text, so a case-sensitive comparison must use
        /// "RIGHT" exactly.
        /// </summary>
        public static readonly string LegendPosition = "RIGHT";
        public static readonly string LegendBgColor = "ffffff";
        public static readonly int LegendBgAlpha = 100;
        public static readonly string LegendBorderColor = "000000";
        public static readonly Thickness LegendBorderThickness = new Thickness(1);
        public static readonly int LegendBorderAlpha = 100;
        public static readonly bool LegendShadow = false;
        public static readonly bool LegendAllowDrag = false;
        
        public static readonly string LegendScrollBgColor = "ffffff";
        public static readonly string LegendScrollBarColor = "ffffff";
        public static readonly string LegendScrollBtnColor = "ffffff";
        public static readonly bool UseLegendEndColor = true;
        public static readonly TextAlignment LegendTextAlignment = TextAlignment.Right;

        /// <summary>
        /// ColorRange declares only static fields, so this instance carries no values of its own
        /// and its defaults are read through the type name; DataList, MarkersList and StylesList
        /// work the same way.
        /// </summary>
        public static readonly ColorRange ColorRangeList = new ColorRange();
        public static readonly Data DataList = new Data();
        public static readonly Markers MarkersList = new Markers();
        public static readonly Styles StylesList = new Styles();

        /// <summary>
        /// Holds the defaults for a single map entity; dbData and dbColorRange are instances of
        /// classes with only static fields, so they add no per-object values.
        /// </summary>
        public class Entity
        {
            public static readonly string ID = string.Empty;
            public static readonly string Type = string.Empty;
            public static readonly string Data = string.Empty;
            public static readonly Data dbData = new Data();
            public static readonly ColorRange dbColorRange = new ColorRange();
            /// <summary>
            /// A single list is shared by every reader, so items added through it are seen by all
            /// code that reads this default, and readonly does not stop Add or Clear.
            /// </summary>
            public static readonly List<string> dbGridChild = new List<string>();
        }
        public class ColorRange
        {
            public static readonly string displayValue = string.Empty;
            /// <summary>
            /// minValue and maxValue have no initializer, so both are 0.0, giving a range whose
            /// minimum equals its maximum.
            /// </summary>
            public static readonly double minValue;
            public static readonly double maxValue;
            public static readonly Color color = Colors.White;
        }
        public class Data
        {
            public static readonly string ID = string.Empty;
            /// <summary>
            /// NaN stands in for a missing value; NaN == NaN is false, so a check must use
            /// double.IsNaN rather than compare against this field.
            /// </summary>
            public static readonly double Value = double.NaN;
            public static readonly string SeriesLabels = "Default";
            public static readonly string SeriesLocales = "en-us";
            public static readonly int SeriesID = 0;
            public static readonly string DisplayValue = string.Empty;
            public static readonly string ToolTip = string.Empty;
            public static readonly string SeriesFormatTypes = "Number";
            /// <summary>
            /// This brush default is null, unlike the other brush defaults here, so code reading it
            /// must handle a missing brush.
            /// </summary>
            public static readonly Brush Color = null;
            public static readonly int Alpha = 100;
            public static readonly string Link = string.Empty;
            public static readonly string Font = string.Empty;
            /// <summary>
            /// Copies BaseFontSize when Data is first initialized, so both start at 10; reading it
            /// also triggers initialization of DefaultValues if that has not happened yet.
            /// </summary>
            public static readonly double FontSize = BaseFontSize;
            /// <summary>
            /// This is a separate brush object from LabelFontColor, although both start black, so
            /// changing one does not affect the other.
            /// </summary>
            public static readonly Brush FontColor = new SolidColorBrush(Colors.Black);
            public static readonly bool FontBold = true;
            public static readonly bool ShowLabel = true;
            public static readonly string BGImage = string.Empty;
            public static readonly bool DrillDown = false;
        }
        /// <summary>
        /// Groups the marker defaults; each field holds an instance of a nested class whose values
        /// are static, so the instances only name the groups.
        /// </summary>
        public class Markers
        {
            public static readonly Shapes Shapes = new Shapes();
            public static readonly Definition Definitions = new Definition();
            public static readonly Application Application = new Application();
            public static readonly Connectors Connectors = new Connectors();
        }
        public class Shapes
        {
            public static readonly string ID = string.Empty;
            public static readonly string Type = string.Empty;
            public static readonly string Url = "images/plane.jpg";
            public static readonly int Alpha = 100;
            public static readonly int LabelPadding = 0;
            public static readonly string FillColor = string.Empty;
            public static readonly int FillAlpha = 100;
            public static readonly int FillRatio = 100;
            public static readonly int FillAngle = 100;
            public static readonly string FillPattern="radial";
            public static readonly bool ShowBorder = true;
            public static readonly string BorderColor = string.Empty;
            /// <summary>
            /// new Thickness() is zero on every side, unlike the Thickness(1) defaults elsewhere in
            /// this class.
            /// </summary>
            public static readonly Thickness BorderThickness = new Thickness();
            public static readonly int BorderAlpha = 100;
            public static readonly int Radius = 10;
            public static readonly int InnerRadius = 10;
            public static readonly int StartAngle = 0;
            public static readonly int EndAngle = 0;
            public static readonly double XScale = 0;
            public static readonly double YScale = 0;
            public static readonly double VAlign = 0;
        }
        public class Definition
        {
            /// <summary>
            /// Starts at -1 rather than 0, so this default is distinct from any entry numbered 0;
            /// Application.ID, ShapeID and the connector From and To use the same value.
            /// </summary>
            public static readonly int ID = -1;
            public static readonly double X = 0;
            public static readonly double Y = 0;
            public static readonly double Radius = 3;
            public static readonly string Label = string.Empty;
            public static readonly string LabelPosition = "top";
        }
        public class Application
        {
            public static readonly int ID = -1;
            public static readonly int ShapeID = -1;
            public static readonly string ToolText = string.Empty;
            /// <summary>
            /// Scale is text rather than a number, so any arithmetic use has to parse it first.
            /// </summary>
            public static readonly string Scale = "1";
        }
        public class Connectors
        {
            public static readonly int From = -1;//ID of data to start connector
            public static readonly int To = -1;//ID of data to end connector
            public static readonly string Link = string.Empty;//URL link to navigate on click.
            public static readonly string Label = string.Empty;//Text to be shown on mouse hover.
            public static readonly string ToolText = string.Empty;//Text to be shown on mouse hover (Label will also be shown in tooltip.)
            public static readonly Thickness Thickness = new Thickness(1);//Line thickness
            public static readonly Color LineColor = Colors.Black;//Color of the line
            /// <summary>
            /// A byte holds 0 to 255, so 100 fits; the other alpha defaults in this class are ints
            /// or doubles.
            /// </summary>
            public static readonly byte Alpha = 100;
            public static readonly bool Dashed = false;
            public static readonly int DashLen = 4;//when dashed, dash length
            public static readonly int DashGap = 2;//when dashed, dash Gap
        }
        /// <summary>
        /// As with Markers, these instances only name the style groups, because DefinitionStyle and
        /// ApplicationStyle declare only static fields.
        /// </summary>
        public class Styles
        {
            public static readonly DefinitionStyle Definition = new DefinitionStyle();
            public static readonly ApplicationStyle Application = new ApplicationStyle();
        }
        public class DefinitionStyle
        {
            public static readonly string Type = string.Empty;
            public static readonly string Name = string.Empty;
            public static readonly string Param = string.Empty;
            public static readonly double Start = 0;
            public static readonly double Duration = 0;
        }
        public class ApplicationStyle
        {
            public static readonly string ToObject = string.Empty;
            public static readonly string Styles = string.Empty;
        }
    }
}
