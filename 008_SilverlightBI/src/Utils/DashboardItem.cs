using System.Runtime.Serialization;
using SilverlightBI.Library;

namespace SilverlightBI.Utils
{
    /// <summary>
    /// One element of a saved dashboard. Free-form elements keep their place on the canvas (Left,
    /// Top, Width, Height, ZIndex); grid-layout cells their row, column and spans, the report item
    /// they show and the size of the grid they were in. RawBytes/Content hold the element's own
    /// definition (query options, gauge, text, image, nested dashboard, ...), compressed when
    /// IsCompressed. Tag is the element being loaded, not saved.
    /// </summary>
    [DataContract]
    public class DashboardItem
    {
        [DataMember] public ReportTreeItemType TypeID;
        [DataMember] public byte[] RawBytes;
        [DataMember] public string Content;
        [DataMember] public bool IsCompressed;

        [DataMember] public double Left;
        [DataMember] public double Top;
        [DataMember] public double Width;
        [DataMember] public double Height;
        [DataMember] public int ZIndex;

        [DataMember] public int Row;
        [DataMember] public int Column;
        [DataMember] public int RowSpan = 1;
        [DataMember] public int ColumnSpan = 1;
        [DataMember] public double ParentWidth;
        [DataMember] public double ParentHeight;
        [DataMember] public int SelectedTabIndex;

        /// <summary>
        /// ID of the report item shown (-1 none; -2 marks a grid splitter).
        /// </summary>
        [DataMember] public int ReportID = -1;
        [DataMember] public string RID;
        [DataMember] public int ParentID;
        [DataMember] public string DisplayName;
        [DataMember] public string Description;
        [DataMember] public string Path;
        [DataMember] public string FullPath;
        [DataMember] public string Extension;
        [DataMember] public bool IsHidden;
        [DataMember] public bool IsDefault;

        public object Tag;
    }
}
