using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SilverlightOlap
{
    /// <summary>
    /// A saved analysis view: the options and the layout. Its data-contract XML (gzip'd when the
    /// host compresses reports) is what the report repository stores for an .asr item.
    /// </summary>
    [DataContract]
    public class Report
    {
        [DataMember] public string ReportName { get; set; }
        [DataMember] public string ReportDescription { get; set; }
        [DataMember] public AppOptions Options { get; set; }
        [DataMember] public List<PanelItem> ItemsOnRow { get; set; }
        [DataMember] public List<PanelItem> ItemsOnColumns { get; set; }
        [DataMember] public List<PanelItem> ItemsOnFilter { get; set; }
        [DataMember] public Dictionary<string, Dictionary<string, string>> FilteredItems { get; set; }
        [DataMember] public Dictionary<string, Dictionary<string, int>> Levels { get; set; }
        [DataMember] public Dictionary<string, Dictionary<string, ExpandedMember>> ExpandedMembers { get; set; }

        public Report()
        {
            ReportName = ReportDescription = "";
            Options = new AppOptions();
        }

        /// <summary>A report of the options: the layout lists are the options' own.</summary>
        public static Report FromOptions(AppOptions options, string name, string description)
        {
            return new Report
            {
                ReportName = name ?? "",
                ReportDescription = description ?? "",
                Options = options,
                ItemsOnRow = options.ItemsOnRow,
                ItemsOnColumns = options.ItemsOnColumns,
                ItemsOnFilter = options.ItemsOnFilter,
                FilteredItems = options.FilteredMembers,
                Levels = options.Levels,
                ExpandedMembers = options.ExpandedMembers,
            };
        }

        /// <summary>Puts the report's layout into its options (a report's own lists win over the options' copies).</summary>
        public AppOptions ApplyLayout()
        {
            if (Options == null) Options = new AppOptions();
            if (ItemsOnRow != null) Options.ItemsOnRow = ItemsOnRow;
            if (ItemsOnColumns != null) Options.ItemsOnColumns = ItemsOnColumns;
            if (ItemsOnFilter != null) Options.ItemsOnFilter = ItemsOnFilter;
            if (FilteredItems != null) Options.FilteredMembers = FilteredItems;
            if (Levels != null) Options.Levels = Levels;
            if (ExpandedMembers != null) Options.ExpandedMembers = ExpandedMembers;
            return Options;
        }

        public static Report CreateObjectFromBytes(byte[] bytes, bool isCompressed)
        {
            return SilverlightBI.Library.TalteVo.CreateObjectFromBytes<Report>(bytes, isCompressed);
        }

        public static Report CreateObjectFromXml(string xml)
        {
            return SilverlightBI.Library.TalteVo.CreateObjectFromXml<Report>(xml);
        }

        public byte[] SaveToBytes(bool isCompressed)
        {
            return SilverlightBI.Library.TalteVo.WriteObjectToBytes<Report>(this, isCompressed);
        }
    }
}
