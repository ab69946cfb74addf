/*
 * Holds the property-sheet classes that let a property grid edit dashboard canvas elements.
 * TextBlockProperties turns its own font and alignment enums into Silverlight values and pushes
 * them, with text, font family, size and foreground, onto its text block. RectangleProperties
 * copies a Border's background, border brush, thickness and corner radius when it is built. It
 * shows them as grid properties that raise change notifications, and writes them back on
 * ApplyPropertyValues. An edit reaches the element only when ApplyPropertyValues runs after the
 * setters.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using SLPropertyGrid;
using SilverlightBI.Library;
using System.ComponentModel;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using SilverlightOlap;
using System.ServiceModel;
using System.Xml.XPath;
using SilverlightMaps;

using System.ServiceModel.Channels;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using SilverlightBI.Library;
using Telerik.Windows.Controls;

using SilverlightBI.Library.Resources;
namespace SilverlightBI
{
    public partial class DashboardCanvasDesigner : UserControl, IOpenSave, IMainPage, INotifyPropertyChanged, IViewer
    {
        #region TextBlockProperties inner class
        public partial class TextBlockProperties : BaseObjectProperties
        {
            /// <summary>
            /// Choices shown in the grid for font style; at apply time any value other than Italic
            /// becomes Normal.
            /// </summary>
            public enum FontStyles
            {
                Normal, Italic
            }

            /// <summary>
            /// Inside this class these names hide System.Windows.FontWeights, so the apply code
            /// must write the platform type with its full namespace.
            /// </summary>
            public enum FontWeights
            {
                Black, Bold, ExtraBlack, ExtraBold, ExtraLight, Light, Medium, Normal, SemiBold, Thin
            }

            /// <summary>
            /// There is no Justify option; at apply time every value except Left and Right becomes
            /// Center.
            /// </summary>
            public enum TextAlignments
            {
                Center, Left, Right
            }

            /// <summary>
            /// Does nothing, not even the base step, without both a manager and a text block. The
            /// base step runs first, then the text settings.
            /// </summary>
            public override void ApplyPropertyValues()
            {
                if (ElementManager == null) return;
                if (TextBlockElement == null) return;
                base.ApplyPropertyValues();

                TextBlockElement.Text = _Text;
                // A new FontFamily is built from the stored name on each apply.
                TextBlockElement.FontFamily = new FontFamily(_FontName);
                TextBlockElement.FontSize = _FontSize;
                // Each enum member maps to the platform weight of the same name; for example
                // Medium gives FontWeights.Medium. Normal, and any value not listed, falls through
                // to FontWeights.Normal.
                TextBlockElement.FontWeight = _FontWeight == FontWeights.Black ? System.Windows.FontWeights.Black
                    : _FontWeight == FontWeights.Bold ? System.Windows.FontWeights.Bold
                    : _FontWeight == FontWeights.ExtraBlack ? System.Windows.FontWeights.ExtraBlack
                    : _FontWeight == FontWeights.ExtraBold ? System.Windows.FontWeights.ExtraBold
                    : _FontWeight == FontWeights.ExtraLight ? System.Windows.FontWeights.ExtraLight
                    : _FontWeight == FontWeights.Light ? System.Windows.FontWeights.Light
                    : _FontWeight == FontWeights.Medium ? System.Windows.FontWeights.Medium
                    : _FontWeight == FontWeights.SemiBold ? System.Windows.FontWeights.SemiBold
                    : _FontWeight == FontWeights.Thin ? System.Windows.FontWeights.Thin
                    : System.Windows.FontWeights.Normal;
                TextBlockElement.FontStyle = _FontStyle == FontStyles.Italic ? System.Windows.FontStyles.Italic : System.Windows.FontStyles.Normal;
                TextBlockElement.TextAlignment = _TextAlignment == TextAlignments.Left ? System.Windows.TextAlignment.Left
                    : _TextAlignment == TextAlignments.Right ? System.Windows.TextAlignment.Right
                    : System.Windows.TextAlignment.Center;
                TextBlockElement.Foreground = _Foreground;
            }

        }

        #endregion
        #region RectangleProperties inner class

        /// <summary>
        /// Property sheet for a rectangle element, which must be a Border for any of its values to
        /// be read or applied.
        /// </summary>
        public class RectangleProperties : BaseObjectProperties
        {
            private Brush _Background;
            private Brush _BorderBrush;
            /// <summary>
            /// Spelled as in the BorderTickness property and its notification string; renaming one
            /// means renaming all three.
            /// </summary>
            private Thickness _BorderTickness;
            private CornerRadius _CornerRadius;
            protected Border BorderElement;

            /// <summary>
            /// The grid edits this brush in a SolidColorBrushCustomEditor dialog, filed and
            /// labelled through the LocStrings resource keys given here.
            /// </summary>
            [CustomEditor(typeof(SolidColorBrushCustomEditor), CustomEditorEditStyle.Dialog)]
            [LocalizedCategory("Brushes", "rsBrushes", typeof(LocStrings))]
            [LocalizedDisplayName("Background", "rsBackground", typeof(LocStrings))]
            public Brush Background
            {
                get { return _Background; }
                set
                {
                    // Notifies only on a real change; setting the same brush instance again raises
                    // nothing.
                    if (!Object.Equals(_Background, value))
                    {
                        _Background = value;
                        RaisePropertyChanged("Background");
                    }
                }
            }

            [CustomEditor(typeof(SolidColorBrushCustomEditor), CustomEditorEditStyle.Dialog)]
            [LocalizedCategory("Brushes", "rsBrushes", typeof(LocStrings))]
            [LocalizedDisplayName("Border Brush", "rsBorderBrush", typeof(LocStrings))]
            public Brush BorderBrush
            {
                get { return _BorderBrush; }
                set
                {
                    if (!Object.Equals(_BorderBrush, value))
                    {
                        _BorderBrush = value;
                        RaisePropertyChanged("BorderBrush");
                    }
                }
            }

            [LocalizedCategory("Common", "rsCommon", typeof(LocStrings))]
            [LocalizedDisplayName("Border Tickness", "rsBorderTickness", typeof(LocStrings))]
            public Thickness BorderTickness
            {
                get { return _BorderTickness; }
                set
                {
                    // Thickness is a struct, so the comparison is by value: assigning equal sides
                    // raises no notification.
                    if (!Object.Equals(_BorderTickness, value))
                    {
                        _BorderTickness = value;
                        RaisePropertyChanged("BorderTickness");
                    }
                }
            }

            [LocalizedCategory("Common", "rsCommon", typeof(LocStrings))]
            [LocalizedDisplayName("Corner Radius", "rsCornerRadius", typeof(LocStrings))]
            public CornerRadius CornerRadius
            {
                get { return _CornerRadius; }
                set
                {
                    // CornerRadius is also a struct compared by value, so equal radii do not
                    // notify.
                    if (!Object.Equals(_CornerRadius, value))
                    {
                        _CornerRadius = value;
                        RaisePropertyChanged("CornerRadius");
                    }
                }
            }

            /// <summary>
            /// The fields start from the Border's current values, so an untouched grid reapplies
            /// what the element already shows. If DashboardElement is not a Border, the fields keep
            /// their defaults (null brushes, zero thickness and radius), and ApplyPropertyValues
            /// later does nothing.
            /// </summary>
            public RectangleProperties(DragResizeElementManager mngr)
                : base(mngr)
            {
                BorderElement = DashboardElement as Border;
                if (BorderElement == null) return;
                this._Background = BorderElement.Background;
                this._BorderBrush = BorderElement.BorderBrush;
                this._BorderTickness = BorderElement.BorderThickness;
                this._CornerRadius = BorderElement.CornerRadius;
            }

            /// <summary>
            /// Same guard as the text version; after the base step all four values are written,
            /// changed or not.
            /// </summary>
            public override void ApplyPropertyValues()
            {
                if (ElementManager == null) return;
                if (BorderElement == null) return;
                base.ApplyPropertyValues();

                BorderElement.Background = _Background;
                BorderElement.BorderBrush = _BorderBrush;
                BorderElement.BorderThickness = _BorderTickness;
                BorderElement.CornerRadius = _CornerRadius;
            }
        }
        #endregion

        /// <summary>
        /// Delegate for a method that receives its state as an object array.
        /// </summary>
        public delegate void ProcessXmlaResultsDelegate(object[] state);
    }
}
