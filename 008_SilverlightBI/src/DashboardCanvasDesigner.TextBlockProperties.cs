/*
 * Keeps a copy of a dashboard text block's text, font, alignment and foreground for a property
 * grid. The constructor reads these from the element once, and each setter stores a new value and
 * raises PropertyChanged only when it differs. The setters themselves don't write to the element.
 * Weight, style and alignment are mapped from the element's values into this code's own enums, so
 * a value with no counterpart becomes Normal or Center.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media;
using SilverlightBI.Library.Resources;
using SilverlightOlap;
using SLPropertyGrid;

namespace SilverlightBI
{
    public partial class DashboardCanvasDesigner
    {
        /// <summary>
        /// Property object for text block elements: text, font, weight, style, alignment and
        /// colour, read from the element when created and written back by ApplyPropertyValues
        /// (DashboardCanvasDesigner.ElementProperties.cs).
        /// </summary>
        public partial class TextBlockProperties
        {
            private string _Text;
            private string _FontName;
            private double _FontSize;
            private FontWeights _FontWeight;
            private FontStyles _FontStyle;
            private TextAlignments _TextAlignment;
            private Brush _Foreground;
            /// <summary>
            /// Null when the managed element is not a TextBlock; the constructor then leaves every
            /// field at its default, with null text and brush and a size of 0.
            /// </summary>
            protected TextBlock TextBlockElement;

            public TextBlockProperties(DragResizeElementManager mngr)
                : base(mngr)
            {
                TextBlockElement = DashboardElement as TextBlock;
                if (TextBlockElement == null) return;
                _Text = TextBlockElement.Text;
                _FontName = TextBlockElement.FontFamily.Source;
                _FontSize = TextBlockElement.FontSize;
                // The element's weight and style are matched by name to the grid's choices.
                FontWeights weight;
                // Falls back to Normal when the element's weight has no name among the members of
                // FontWeights.
                _FontWeight = Enum.TryParse(TextBlockElement.FontWeight.ToString(), out weight) ? weight : FontWeights.Normal;
                // Every style other than Italic is read as Normal.
                _FontStyle = TextBlockElement.FontStyle == System.Windows.FontStyles.Italic ? FontStyles.Italic : FontStyles.Normal;
                // Left and Right keep their side; every other alignment becomes Center.
                _TextAlignment = TextBlockElement.TextAlignment == System.Windows.TextAlignment.Left ? TextAlignments.Left
                    : TextBlockElement.TextAlignment == System.Windows.TextAlignment.Right ? TextAlignments.Right : TextAlignments.Center;
                _Foreground = TextBlockElement.Foreground;
            }

            [LocalizedCategory("Common", "rsCommon", typeof(LocStrings))]
            [LocalizedDisplayName("Text", "rsText", typeof(LocStrings))]
            public string Text
            {
                get { return _Text; }
                // Each setter works the same way: compare, store, then raise PropertyChanged with
                // the property's name, so assigning an unchanged value raises nothing.
                set { if (_Text != value) { _Text = value; RaisePropertyChanged("Text"); } }
            }

            [LocalizedCategory("Font", "rsFont", typeof(LocStrings))]
            [LocalizedDisplayName("Font Name", "rsFontName", typeof(LocStrings))]
            public string FontName
            {
                get { return _FontName; }
                set { if (_FontName != value) { _FontName = value; RaisePropertyChanged("FontName"); } }
            }

            [LocalizedCategory("Font", "rsFont", typeof(LocStrings))]
            [LocalizedDisplayName("Font Size", "rsFontSize", typeof(LocStrings))]
            public double FontSize
            {
                get { return _FontSize; }
                // A size of zero or less is dropped without notice, and the previous size stays.
                set { if (_FontSize != value && value > 0) { _FontSize = value; RaisePropertyChanged("FontSize"); } }
            }

            [LocalizedCategory("Font", "rsFont", typeof(LocStrings))]
            [LocalizedDisplayName("Font Weight", "rsFontWeight", typeof(LocStrings))]
            public FontWeights FontWeight
            {
                get { return _FontWeight; }
                set { if (_FontWeight != value) { _FontWeight = value; RaisePropertyChanged("FontWeight"); } }
            }

            [LocalizedCategory("Font", "rsFont", typeof(LocStrings))]
            [LocalizedDisplayName("Font Style", "rsFontStyle", typeof(LocStrings))]
            public FontStyles FontStyle
            {
                get { return _FontStyle; }
                set { if (_FontStyle != value) { _FontStyle = value; RaisePropertyChanged("FontStyle"); } }
            }

            [LocalizedCategory("Common", "rsCommon", typeof(LocStrings))]
            [LocalizedDisplayName("Text Alignment", "rsTextAlignment", typeof(LocStrings))]
            public TextAlignments TextAlignment
            {
                get { return _TextAlignment; }
                set { if (_TextAlignment != value) { _TextAlignment = value; RaisePropertyChanged("TextAlignment"); } }
            }

            [CustomEditor(typeof(SolidColorBrushCustomEditor), CustomEditorEditStyle.Dialog)]
            [LocalizedCategory("Brushes", "rsBrushes", typeof(LocStrings))]
            [LocalizedDisplayName("Foreground", "rsForeground", typeof(LocStrings))]
            public Brush Foreground
            {
                get { return _Foreground; }
                // Edited in the solid-colour-brush dialog. The static Equals treats two nulls as
                // equal and a null against a brush as a change, so a null on either side needs no
                // check.
                set { if (!Equals(_Foreground, value)) { _Foreground = value; RaisePropertyChanged("Foreground"); } }
            }
        }
    }
}
