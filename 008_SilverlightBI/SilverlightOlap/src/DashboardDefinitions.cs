using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Media;

namespace SilverlightOlap
{
    /// <summary>What a dashboard designer's moved or resized element snaps to.</summary>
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
