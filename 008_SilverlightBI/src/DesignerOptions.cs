/*
 * Collects connection and data source choices, layout sizes, metadata dictionaries, report text,
 * font, size and margin settings, and chart settings into one data contract object. Most members
 * are public fields whose initializers give their starting values. The few properties keep lists
 * and text from ending up null or empty. The [DefaultValue] attributes only describe values and
 * never assign them. Whole objects pass to and from strings and byte arrays through static TalteVo
 * helpers, and PropertyChanged fires only when RaisePropertyChanged is called.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;

using System.Runtime.Serialization;
using SilverlightBI.Library;
using System.ComponentModel.DataAnnotations;

namespace SilverlightBI
{
    /// <summary>
    /// Only members marked [DataMember] belong to the contract, so the backing fields
    /// _TreeLastWidth, _Aliases and _ReportDescription travel through their properties, and the
    /// public field _ReportName is not part of the contract at all.
    /// </summary>
    [DataContract]
    public class DesignerOptions : System.ComponentModel.INotifyPropertyChanged
    {

        #region INotify Events
        /// <summary>
        /// Assigning a field or property of this class never raises this event on its own; it fires
        /// only through RaisePropertyChanged.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a handler removed on another thread
            // between the null check and the call cannot leave a null delegate to invoke.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region Main Properties
        /// <summary>
        /// The property below has no checks, so any int, including zero or a negative value, is
        /// stored as given; 240 applies only to instances built with new.
        /// </summary>
        int _TreeLastWidth = 240;
        [DataMember]
        public int TreeLastWidth
        {
            get { return _TreeLastWidth; }
            set { _TreeLastWidth = value; }
        }

        /// <summary>
        /// The attributes on this and the fields below are descriptive metadata; the value a new
        /// instance actually starts with comes from the field initializer.
        /// </summary>
        [DefaultValue(false)]
        [DataMember]
        public bool IsAzure = false;

        [DefaultValue(true)]
        [DataMember]
        public Boolean IsSql = true;
        [DataMember]
        [DefaultValue(10)]
        public int SSRSVersion = 10;

        [DefaultValue(false)]
        [DataMember]
        public bool HideTree = false;

        /// <summary>
        /// Backing list for Aliases; it starts empty rather than null.
        /// </summary>
        List<string> _Aliases = new List<string>();

        [DataMember]
        [DefaultValue("")]
        public string LastAlias = "";

        [DataMember]
        public List<string> Aliases { get { return _Aliases; }
            set 
            { 
                // A null assignment keeps a usable list: a missing backing list is replaced by a
                // new one, otherwise the existing list is emptied in place, so Aliases never reads
                // as null after any set.
                if(value==null)
                {
                    if (_Aliases == null) _Aliases = new List<string>();
                    else _Aliases.Clear();
                }
                else
                {
                    // A non-null list is stored by reference, so later changes the caller makes to
                    // that list also show up here.
                    _Aliases = value;
                }
            }
        }

        [DataMember]
        public bool RebuildMDX = true;

        [DataMember]
        public string MDXCaculations = "";

        /// <summary>
        /// Each instance created with new gets a fresh GUID in its 36-character hyphenated text
        /// form, so two new objects start with different ReportID values.
        /// </summary>
        [DataMember]
        public string ReportID = Guid.NewGuid().ToString();

        [DataMember]
        public bool IsProcedure = false;

        [DataMember]
        public string DS = null;

        [DataMember]
        public string DBName = null;

        [DataMember]
        public string WhereClause = null;

        [DataMember]
        public string OleDbDataSourceProductName = null;

        [DataMember]
        public string OleDbDataSourceProductVersion = null;

        [DataMember]
        public string OleDbDataSourceParameterMarker = null;

        [DataMember]
        public double PanelLastHeight = 0;

        /// <summary>
        /// Has no initializer, so it is null until assigned.
        /// </summary>
        [DataMember]
        public string[] NodeData;

        /// <summary>
        /// Two-level lookup: each outer key maps to its own dictionary from string keys to
        /// ColumnInfo.
        /// </summary>
        [DataMember]
        public Dictionary<string, Dictionary<string, ColumnInfo>> Columns = new Dictionary<string, Dictionary<string, ColumnInfo>>();

        [DataMember]
        public Dictionary<string, string> Objects = new Dictionary<string, string>();

        [DataMember]
        public Dictionary<string, string> Hierarchies = new Dictionary<string, string>();

        [DataMember]
        public Dictionary<string, string> Captions = new Dictionary<string, string>();

        [DataMember]
        public Dictionary<string, string> Measures = new Dictionary<string, string>();

        [DataMember]
        public Dictionary<string, ParameterInfo> Parameters = new Dictionary<string, ParameterInfo>();

        [DataMember]
        public List<ColumnOptions> ColumnsOptions = new List<ColumnOptions>();

        [DataMember]
        [DefaultValue("")]
        public string SSRSEndpoint = "";

        #endregion

        #region Report Properties
        [DataMember]
        public string DataSourceID = null;

        [DataMember]
        public string DataSource = null;

        [DataMember]
        public string DataSourceType = null;

        /// <summary>
        /// Public and writable directly, but assigning here skips the empty-to-"Report" rule in
        /// ReportName below.
        /// </summary>
        public string _ReportName = "Report";

        [DataMember]
        [DefaultValue("")]
        public string ReportName
        {
            get { return _ReportName; }
            set
            {
                // Null and the empty string both become "Report", so reading ReportName after
                // setting "" returns "Report", not the "" named in its DefaultValue attribute.
                if (string.IsNullOrEmpty(value)) _ReportName = "Report";
                else _ReportName = value;
            }
        }

        string _ReportDescription = "";

        [DataMember]
        [DefaultValue("")]
        public string ReportDescription
        {
            get { return _ReportDescription; }
            set
            {
                // Null is turned into "", so the getter returns "" instead of null; any other
                // text, including whitespace, is kept as given.
                if (string.IsNullOrEmpty(value)) _ReportDescription = "";
                else _ReportDescription = value;
            }
        }

        [DataMember]
        [DefaultValue("")]
        public string ReportCommandText = "";

        [DataMember]
        [DefaultValue(100)]
        public int SelectTop = 100;

        [DataMember]
        [DefaultValue("Solid")]
        public string ReportBorderStyle = "Solid";

        /// <summary>
        /// In the verbatim literal each doubled quote stands for one quote, so the stored text
        /// begins with = and joins the quoted words "Page " and " of " to Globals!PageNumber and
        /// Globals!TotalPages with &amp;.
        /// </summary>
        [DataMember]
        [DefaultValue(@"=""Page "" & Globals!PageNumber & "" of "" & Globals!TotalPages")]
        public string ReportFooter = @"=""Page "" & Globals!PageNumber & "" of "" & Globals!TotalPages";

        [DataMember]
        [DefaultValue("Default")]
        public string ReportSkin = "Default";

        [DataMember]
        [DefaultValue("Arial")]
        public string ReportHeaderFont = "Arial";

        [DataMember]
        [DefaultValue("Arial")]
        public string ReportGroupFont = "Arial";

        [DataMember]
        [DefaultValue("Arial")]
        public string ReportDetailsFont = "Arial";

        [DataMember]
        [DefaultValue("Arial")]
        public string ReportFooterFont = "Arial";

        [DataMember]
        [DefaultValue("Arial")]
        public string ReportTitleFont = "Arial";

        [DataMember]
        [DefaultValue("Arial")]
        public string ReportSubTitleFont = "Arial";

        [DataMember]
        [DefaultValue("Bold")]
        public string ReportHeaderFontWeight = "Bold";

        [DataMember]
        [DefaultValue("Bold")]
        public string ReportGroupFontWeight = "Bold";

        [DataMember]
        [DefaultValue("Normal")]
        public string ReportDetailsFontWeight = "Normal";

        [DataMember]
        [DefaultValue("Bold")]
        public string ReportFooterFontWeight = "Bold";

        [DataMember]
        [DefaultValue("Bold")]
        public string ReportTitleFontWeight = "Bold";

        [DataMember]
        [DefaultValue("Bold")]
        public string ReportSubTitleFontWeight = "Bold";

        [DataMember]
        [DefaultValue("Normal")]
        public string ReportHeaderFontStyle = "Normal";

        [DataMember]
        [DefaultValue("Normal")]
        public string ReportGroupFontStyle = "Normal";

        [DataMember]
        [DefaultValue("Normal")]
        public string ReportDetailsFontStyle = "Normal";

        [DataMember]
        [DefaultValue("Normal")]
        public string ReportFooterFontStyle = "Normal";

        [DataMember]
        [DefaultValue("Normal")]
        public string ReportTitleFontStyle = "Normal";

        [DataMember]
        [DefaultValue("Normal")]
        public string ReportSubTitleFontStyle = "Normal";

        [DataMember]
        [DefaultValue("")]
        public string ReportLogo = "";

        [DataMember]
        [DefaultValue("External")]
        public string ReportLogoSource = "External";

        [DataMember]
        [DefaultValue("")]
        public string ReportLogoContents = "";

        [DataMember]
        [DefaultValue("")]
        public string ReportLogoMimeType = "";

        [DataMember]
        [DefaultValue("Fit Proportional")]
        public string ReportLogoSizing = "Fit Proportional";

        /// <summary>
        /// The default sizes fit together: 6.5 plus the 1 and 1 left and right margins gives the
        /// 8.5 of ReportInteractiveWidth, and 9 plus the 1 and 1 top and bottom margins gives the
        /// 11 of ReportInteractiveHeight, but nothing here keeps these values in step when one of
        /// them changes.
        /// </summary>
        [DataMember]
        [DefaultValue(6.5)]
        public double ReportWidth = 6.5;

        /// <summary>
        /// The d suffix makes the attribute hold a double to match the field type; 6.5 above is
        /// already a double literal.
        /// </summary>
        [DataMember]
        [DefaultValue(9d)]
        public double ReportHeight = 9;

        [DataMember]
        [DefaultValue(8.5)]
        public double ReportInteractiveWidth = 8.5;

        [DataMember]
        [DefaultValue(11d)]
        public double ReportInteractiveHeight = 11;

        [DataMember]
        [DefaultValue(1d)]
        public double ReportLeftMargin = 1;

        [DataMember]
        [DefaultValue(1d)]
        public double ReportTopMargin = 1;

        [DataMember]
        [DefaultValue(1d)]
        public double ReportRightMargin = 1;

        [DataMember]
        [DefaultValue(1d)]
        public double ReportBottomMargin = 1;

        /// <summary>
        /// Starts equal to the ReportWidth default of 6.5.
        /// </summary>
        [DataMember]
        [DefaultValue(6.5)]
        public double ReportLogoWidth = 6.5;

        [DataMember]
        [DefaultValue(0.5)]
        public double ReportLogoHeight = 0.5;

        [DataMember]
        [DefaultValue(1)]
        public int ReportBorderWidth = 1;

        [DataMember]
        [DefaultValue(9)]
        public int ReportHeaderFontSize = 9;

        [DataMember]
        [DefaultValue(9)]
        public int ReportGroupFontSize = 9;

        [DataMember]
        [DefaultValue(8)]
        public int ReportDetailsFontSize = 8;

        [DataMember]
        [DefaultValue(9)]
        public int ReportFooterFontSize = 9;

        [DataMember]
        [DefaultValue(16)]
        public int ReportTitleFontSize = 16;

        [DataMember]
        [DefaultValue(12)]
        public int ReportSubTitleFontSize = 12;

        [DataMember]
        [DefaultValue(true)]
        public bool ReportCollapsedGroups = true;

        /// <summary>
        /// Colors are kept as a Color value, with a separate string member next to each one.
        /// </summary>
        [DataMember]
        public System.Windows.Media.Color ReportBorderColor = System.Windows.Media.Colors.LightGray;

        [DataMember]
        [DefaultValue("")]
        public string ReportBorderColorExpr = "";

        #endregion

        #region Chart Properties

        [DataMember]
        [DefaultValue("")]
        public string ChartName = "";

        [DataMember]
        [DefaultValue("Semi Transparent")]
        public string ChartPalette = "Semi Transparent";

        [DataMember]
        [DefaultValue("Bar")]
        public string ChartType = "Bar";

        [DataMember]
        [DefaultValue("")]
        public string ChartSubType = "";

        [DataMember]
        [DefaultValue("None")]
        public string ChartAreaGradient = "None";

        [DataMember]
        [DefaultValue("Solid")]
        public string ChartBorderStyle = "Solid";

        /// <summary>
        /// Starts equal to the ReportWidth default of 6.5.
        /// </summary>
        [DataMember]
        [DefaultValue(6.5)]
        public double ChartWidth = 6.5;

        [DataMember]
        [DefaultValue(4d)]
        public double ChartHeight = 4;

        [DataMember]
        [DefaultValue(15)]
        public int ChartWallThickness = 15;

        [DataMember]
        [DefaultValue(30)]
        public int ChartRotation = 30;

        [DataMember]
        [DefaultValue(30)]
        public int ChartInclination = 30;

        [DataMember]
        [DefaultValue(0d)]
        public double ChartLeftOffset = 0;

        [DataMember]
        [DefaultValue(0)]
        public int ChartPerspective = 0;

        [DataMember]
        [DefaultValue(1)]
        public int ChartBorderWidth = 1;

        [DataMember]
        [DefaultValue(true)]
        public bool Chart3D = true;

        [DataMember]
        [DefaultValue(true)]
        public bool ChartClustered = true;

        [DataMember]
        public System.Windows.Media.Color ChartBackgroundColor = System.Windows.Media.Colors.White;

        [DataMember]
        public string ChartBackgroundColorExpr = "";

        [DataMember]
        public System.Windows.Media.Color ChartGradientEndColor = System.Windows.Media.Colors.White;

        [DataMember]
        public string ChartGradientEndColorExpr = "";

        [DataMember]
        public System.Windows.Media.Color ChartBorderColor = System.Windows.Media.Colors.White;

        [DataMember]
        public string ChartBorderColorExpr = "";

        [DataMember]
        [DefaultValue("")]
        public string ChartXAxisName = "";

        [DataMember]

        [DefaultValue("")]
        public string ChartYAxisName = "";

        [DataMember]
        [DefaultValue(false)]
        public bool ChartShowMajorGridLines = false;

        #endregion

        #region Constructors
        /// <summary>
        /// Every starting value comes from the field initializers, which C# runs before this empty
        /// constructor body.
        /// </summary>
        public DesignerOptions()
        {

        }
        #endregion

        #region Serizalization
        /// <summary>
        /// Because this overrides ToString, any string conversion of the object, such as
        /// concatenation, yields the whole output of TalteVo.WriteObjectToXml rather than the type
        /// name.
        /// </summary>
        public override string ToString()
        {
            return TalteVo.WriteObjectToXml<DesignerOptions>(this);
        }

        /// <summary>
        /// The isCompressed flag is passed through unchanged; CreateObjectFromBytes takes the same
        /// flag for the reverse step.
        /// </summary>
        public Byte[] ToBytes(Boolean isCompressed)
        {
            return TalteVo.WriteObjectToBytes<DesignerOptions>(this, isCompressed);
        }

        /// <summary>
        /// This creates a new instance from XML produced by ToString. The work is done by TalteVo.
        /// </summary>
        public static DesignerOptions CreateObjectFromXml(string xml)
        {
            // Passes xml through unchanged and returns whatever TalteVo builds from it.
            return TalteVo.CreateObjectFromXml<DesignerOptions>(xml);
        }

        /// <summary>
        /// Both arguments go unchanged to TalteVo, and its result is returned as is.
        /// </summary>
        public static DesignerOptions CreateObjectFromBytes(byte[] bytes, Boolean isCompressed)
        {
            return TalteVo.CreateObjectFromBytes<DesignerOptions>(bytes, isCompressed);
        }

        #endregion
    }
}
