using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SilverlightOlap
{
    /// <summary>
    /// Kind of a metadata node (tree) or of an item placed on rows, columns or filters
    /// (PanelItem.NodeType holds it as int).
    /// </summary>
    public enum TreeNodeType
    {
        Cube = 0,
        Dimension = 1,
        Hierarchy = 2,
        Level = 3,
        MeasureGroup = 4,
        Measure = 5,
        SSASMember = 6,
        TabularAttribute = 7,
        TabularLevel = 8,
        TabularHierarchy = 9,
        TabularMeasure = 10,
        TabularKPI = 11,
        TabularMember = 12,
    }

    /// <summary>One member of a tuple of an MDX result axis (mddataset Member element).</summary>
    public class Member
    {
        public string strHierarchy = "";
        public string strUName = "";
        public string strCaption = "";
        public string strLName = "";
        public int nLNum;
        public int nDisplayInfo;
        public string strParentMemberUName = "";
        public string strParentLNum = "";
        public string strMemberValue = "";
    }

    /// <summary>One tuple of a result axis.</summary>
    public class Tuple
    {
        public List<Member> Members = new List<Member>();
    }

    /// <summary>One cell of a cell set with its cell properties. Colours are kept as ARGB values.</summary>
    public partial class RawCell
    {
        public int nCellOrdinal;
        public double Value;
        public string strValue = "";
        public string strValueType = "null";
        public string strFmtValue = "";
        public string strFormatString = "";
        public string strLocale = "";
        public string strFontName = "";
        public int nFontSize;
        public int nFontFlags;
        public long nActionType;
        public long nUpdateable;
        internal uint ForeColorArgb = 0xFF000000;
        internal uint BackColorArgb = 0xFFFFFFFF;
    }

    /// <summary>
    /// A drilled-down member. The key it is stored under is Before + UName + After; Before and After
    /// hold the other members of a cross-joined tuple ("{[A].[x]}*{" and "}"), empty for a single hierarchy.
    /// </summary>
    [DataContract]
    public class ExpandedMember
    {
        [DataMember] public string UName { get; set; }
        [DataMember] public string LName { get; set; }
        [DataMember] public string Before { get; set; }
        [DataMember] public string After { get; set; }
        [DataMember] public string Caption { get; set; }
    }

    /// <summary>An item on rows, columns or filters as the report keeps it.</summary>
    [DataContract]
    public class PanelItem
    {
        [DataMember] public string UniqueName { get; set; }
        [DataMember] public string DisplayName { get; set; }
        [DataMember] public int NodeType { get; set; }
        [DataMember] public int CurrentLevel { get; set; }
        [DataMember] public int HighestLevel { get; set; }
        [DataMember] public string DefaultLevel { get; set; }
        [DataMember] public string LevelUniqueName { get; set; }
        [DataMember] public bool IsInverseSelection { get; set; }
        /// <summary>A filter written as MDX by hand, and one holding a set taken from a result: 008's OLAP
        /// report designer reads both from a report (this view makes neither).</summary>
        [DataMember] public bool IsDirectMDX { get; set; }
        [DataMember] public bool IsExtractedSet { get; set; }

        /// <summary>The hierarchy of a level, member or hierarchy unique name: its first two parts.</summary>
        public string Hierarchy
        {
            get { return HierarchyOf(UniqueName); }
        }

        public static string HierarchyOf(string uniqueName)
        {
            if (string.IsNullOrEmpty(uniqueName)) return "";
            if (uniqueName.StartsWith("[Measures]", StringComparison.OrdinalIgnoreCase)) return "[Measures]";
            int i = uniqueName.IndexOf("].", StringComparison.Ordinal);
            if (i == -1) return uniqueName;
            int j = uniqueName.IndexOf("].", i + 2, StringComparison.Ordinal);
            return j == -1 ? uniqueName : uniqueName.Substring(0, j + 1);
        }
    }

    /// <summary>A filter on a hierarchy: the picked members (unique name to caption) and their levels.</summary>
    public class Filter
    {
        public PanelItem Item;
        public Dictionary<string, string> FilteredMembers = new Dictionary<string, string>();
        public Dictionary<string, int> Levels = new Dictionary<string, int>();
    }

    /// <summary>A member of a hierarchy as a filter list shows it.</summary>
    public class Item
    {
        public string UName { get; set; }
        public string Caption { get; set; }
        public int LevelNumber { get; set; }
        public bool HasChildren { get; set; }
        public bool IsSelected { get; set; }
    }

    /// <summary>The state of a dashboard's auto filter, saved with the dashboard.</summary>
    [DataContract]
    public class AutoFilterState
    {
        [DataMember] public string Hierarchy { get; set; }
        [DataMember] public string XmlaServer { get; set; }
        [DataMember] public string DataSource { get; set; }
        [DataMember] public string Database { get; set; }
        [DataMember] public byte[] OptionsBytes { get; set; }
        [DataMember] public string filterSubspace { get; set; }
        /// <summary>The hierarchy's members listed, by unique name.</summary>
        [DataMember] public Dictionary<string, Item> DictionaryCollection { get; set; }
        [DataMember] public string Caption { get; set; }
        [DataMember] public int SelectedIndex { get; set; }
        /// <summary>The picked members' places in the list.</summary>
        [DataMember] public List<int> SelectedIndexes { get; set; }
        [DataMember] public int LevelCount { get; set; }

        public AutoFilterState()
        {
            Init(default(StreamingContext));
        }

        /// <summary>Defaults, also for members that a stored dashboard lacks (the serializer runs no constructor).</summary>
        [OnDeserializing]
        void Init(StreamingContext context)
        {
            DictionaryCollection = new Dictionary<string, Item>();
            SelectedIndexes = new List<int>();
            SelectedIndex = -1;
        }
    }
}
