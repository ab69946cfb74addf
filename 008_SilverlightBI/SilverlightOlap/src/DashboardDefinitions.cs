using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Media;
using SilverlightBI.Library;

namespace SilverlightOlap
{
    /// <summary>
    /// What a dashboard element keeps in its Tag to be saved again: its kind and what it was made
    /// from (the report's bytes, a path, XAML text, options).
    /// </summary>
    public class DashboardElementTag
    {
        public ReportTreeItemType TypeID { get; set; }
        public object Content { get; set; }
    }

    /// <summary>
    /// What a dashboard designer's moved or resized element snaps to (SnapCalculator), within the
    /// snapping distance: Grid, to multiples of the distance; Objects, to the edges of the other
    /// elements; AvailableSpace, to the grid and kept inside the canvas; ObjectOrAvailableSpace, to the
    /// other elements' edges or the canvas' edges, and kept inside the canvas.
    /// </summary>
    public enum SnapType
    {
        None,
        Grid,
        Objects,
        AvailableSpace,
        ObjectOrAvailableSpace,
    }

    /// <summary>A dashboard's rectangle element as the dashboard keeps it.</summary>
    [DataContract]
    public class RectangleDefinition
    {
        [DataMember] public Color BackgroundColor { get; set; }
        [DataMember] public Color BorderBrushColor { get; set; }
        [DataMember] public Thickness BorderTickness { get; set; }
        [DataMember] public CornerRadius CornerRadius { get; set; }
    }

    /// <summary>A dashboard's text element as the dashboard keeps it.</summary>
    [DataContract]
    public class TextBlockDefinition
    {
        [DataMember] public string Text { get; set; }
        [DataMember] public string Font { get; set; }
        [DataMember] public double FontSize { get; set; }
        [DataMember] public bool Bold { get; set; }
        [DataMember] public bool Italic { get; set; }
        [DataMember] public Color TextColor { get; set; }
        [DataMember] public TextAlignment Alignment { get; set; }
    }
}
