using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Media;
using System.Windows.Browser;

using SilverlightGauges.Commons;

namespace SilverlightGauges
{
    /// <summary>
    /// ScriptableType exposes the public members of this type to browser script through the HTML
    /// bridge.
    /// </summary>
    [ScriptableType]
    public class ToolTip : VisualElement
    {
        #region public dependency Properties
        /// <summary>
        /// Enabled Dependency Property
        /// </summary>
        public static readonly DependencyProperty EnabledProperty =
            DependencyProperty.Register("Enabled", typeof(Nullable<bool>), typeof(ToolTip),
                new PropertyMetadata(new PropertyChangedCallback(OnEnabledPropertyChanged)));

        /// <summary>
        /// Text Dependency Property
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(ToolTip),
                new PropertyMetadata(new PropertyChangedCallback(OnTextPropertyChanged)));

        /// <summary>
        /// CornerRadius Dependency Property
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(ToolTip), null);

        /// <summary>
        /// FontColor Dependency Property
        /// </summary>
        public static readonly DependencyProperty FontColorProperty =
            DependencyProperty.Register("FontColor", typeof(Brush), typeof(ToolTip), null);
        #endregion

        #region internal
        internal Border _borderElement;
        #endregion

        #region readonly fields
        private TextBlock _toolTipTextBlock;
        #endregion

        #region Constructors
        public ToolTip()
        {
            // Goes through the setter so even the initial value is stored in formatted form;
            // template parts are not loaded yet.
            Text = "";
            // define the default style for the control type
            DefaultStyleKey = typeof(ToolTip);
        }
        #endregion

        #region Overrides
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Either template part may be missing, so every later use checks for null.
            _borderElement = this.GetTemplateChild("ToolTipBorder") as Border;
            _toolTipTextBlock = this.GetTemplateChild("ToolTipTextBlock") as TextBlock;
            if (_toolTipTextBlock != null)
                _toolTipTextBlock.LineHeight = (int)(_toolTipTextBlock.FontSize * 1.4);
            // Starts hidden; only Show makes it visible.
            this.Visibility = Visibility.Collapsed;
        }
        #endregion

        #region public dependency Properties
        /// <summary>
        /// To gets or sets the value whether this ToolTip is shown or not. When not set, the gauge's setting is used,
        /// and without a gauge the ToolTip is enabled
        /// </summary>
        [TypeConverterAttribute(typeof(NullableBoolConverter))]
        public Nullable<bool> Enabled
        {
            // Never yields null from an unset value: it falls back to the gauge's setting, and
            // with no gauge to true.
            get { return (Nullable<bool>)GetValue(EnabledProperty) ?? (Gauge != null ? Gauge.ToolTipEnabled : true); }
            set { SetValue(EnabledProperty, value); }
        }

        /// <summary>
        /// To get or sets the text value for the ToolTip. This text is shown as the ToolTip of the gauge.
        /// To customize the appearance of the tolltip you can use ControlTemplate of gauge as Resource.
        /// </summary>
        public string Text
        {
            // Unset text reads as an empty string, so the empty check in Show also covers null.
            get { return GetValue(TextProperty) != null ? (string)GetValue(TextProperty) : ""; }
            set
            {
                // The stored value is the formatted text, so the getter does not return the raw
                // input.
                string formattedText = Helper.GetFormattedMultilineText(value);
                SetValue(TextProperty, formattedText);
            }
        }

        /// <summary>
        /// To get or sets the corner radius of the ToolTip Border  
        /// </summary>
        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        /// <summary>
        /// To get or sets font color of the ToolTip
        /// </summary>
        public Brush FontColor
        {
            get { return (Brush)GetValue(FontColorProperty); }
            set { SetValue(FontColorProperty, value); }
        }
        #endregion
        #region private methods
        private static void OnEnabledPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ToolTip ToolTip = d as ToolTip;
            // Before the template is applied there is no border, and a change here has no effect.
            if (ToolTip._borderElement != null)
            {
                // When enabled, the border takes the tooltip's own current visibility rather than
                // forcing Visible.
                if (ToolTip.Enabled == true)
                    ToolTip._borderElement.Visibility = ToolTip.Visibility;
                else
                    ToolTip._borderElement.Visibility = Visibility.Collapsed;
            }
        }

        private static void OnTextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ToolTip ToolTip = d as ToolTip;

            if (ToolTip._toolTipTextBlock != null)
                ToolTip._toolTipTextBlock.Text = (string)e.NewValue;

            if (ToolTip.Gauge != null)
            {
                // Width follows the gauge only when the text changes, not when the gauge resizes.
                ToolTip.MaxWidth = ToolTip.Gauge.ActualWidth;
                if (ToolTip._toolTipTextBlock != null)
                    ToolTip._toolTipTextBlock.MaxWidth = (ToolTip.Gauge.ActualWidth > 4) ? ToolTip.Gauge.ActualWidth - 4 : ToolTip.Gauge.ActualWidth;
            }
        }

        internal void Show()
        {
            if (Enabled.Value)
            {
                // Empty text hides the tooltip even when it is enabled.
                if (Text == string.Empty)
                {
                    Hide();
                    return;
                }
                this.Visibility = Visibility.Visible;
            }
            else
            {
                Hide();
            }
        }

        internal void Hide()
        {
            this.Visibility = Visibility.Collapsed;
        }
        #endregion
    }
}
