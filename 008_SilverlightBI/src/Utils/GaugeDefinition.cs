using System.Collections.Generic;
using System.Runtime.Serialization;
using SilverlightOlap;

namespace SilverlightBI.Utils
{
    /// <summary>
    /// Settings of a dashboard gauge, kept in the gauge's Tag and saved with the dashboard: its
    /// template, query options, scale bounds, value and marker (each typed in or taken from a
    /// row/column cell of the query result), formats, tooltips and colour bands. The last query
    /// result (tuples, captions, cell values and formats) and the edit/request state are not saved.
    /// </summary>
    [DataContract]
    public class GaugeDefinition
    {
        [DataMember] public int TemplateID;
        [DataMember] public bool IsLinear;
        [DataMember] public AppOptions Options;

        [DataMember] public double Min;
        [DataMember] public double Max = 100;
        [DataMember] public bool MinManual;
        [DataMember] public bool MaxManual;
        [DataMember] public string MinRowUname = "";
        [DataMember] public string MinColumnUname = "";
        [DataMember] public string MaxRowUname = "";
        [DataMember] public string MaxColumnUname = "";

        [DataMember] public double Value;
        [DataMember] public bool ValueManual;
        [DataMember] public string ValueRowUname = "";
        [DataMember] public string ValueColumnUname = "";
        [DataMember] public string ValueFormatString = "N0";
        [DataMember] public string ValueTooltip;

        [DataMember] public double MarkerValue;
        [DataMember] public bool MarkerManual;
        [DataMember] public string MarkerRowUname = "";
        [DataMember] public string MarkerColumnUname = "";
        [DataMember] public string MarkerFormatString = "N0";
        [DataMember] public string MarkerTooltip;

        [DataMember] public double FontSize = 10;
        /// <summary>
        /// Gradient offsets (0-1) where the lower and upper colour bands start; 0 hides a band.
        /// </summary>
        [DataMember] public double RangeStart;
        [DataMember] public double RangeEnd;
        [DataMember] public double RangeStartWidth;
        [DataMember] public double RangeEndWidth;
        [DataMember] public bool SwitchRangeColors;

        /// <summary>
        /// Set once the gauge has been set up (loaded from a dashboard or edited); before that a
        /// query result opens the gauge editor.
        /// </summary>
        public bool IsInited;
        public bool IsEdited;
        public bool IsRequested;

        /// <summary>
        /// Row member unique name (and "Min", "Avg", "Max") to row ordinal.
        /// </summary>
        public Dictionary<string, int> rowTuples;
        public Dictionary<string, int> columnTuples;
        /// <summary>
        /// Row caption to unique name.
        /// </summary>
        public Dictionary<string, string> rowCaptions;
        public Dictionary<string, string> columnCaptions;
        public Dictionary<string, string> rowUNameToCaptions;
        public Dictionary<string, string> columnUNameToCaptions;
        public int rowHierarchyCount;
        public int colHierarchyCount;
        /// <summary>
        /// Cell value by ordinal (row * column count + column).
        /// </summary>
        public Dictionary<int, double> cellValues;
        public Dictionary<int, string> cellFormats;
    }
}
