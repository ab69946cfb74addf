/*
 * A templated control that shows one scale label, keeping its text and its ScaleLabels owner in
 * dependency properties registered once in the static constructor. After the template is applied,
 * the constructor's style key and OnApplyTemplate locate the named TextBlock part.
 */
namespace SilverlightGauges {
    using System;
    using System.Windows;
    using System.Windows.Controls;

    [TemplatePart(Name = ScaleLabelTextBlockName, Type = typeof(TextBlock))]
    public class ScaleLabel : Control {
        /// <summary>
        /// Must match the x:Name of the TextBlock in the control template.
        /// </summary>
        private const string ScaleLabelTextBlockName = "ScaleLabelTextBlock";
        /// <summary>
        /// Stays null until OnApplyTemplate runs.
        /// </summary>
        private TextBlock _scaleLabelTextBlock;

        static ScaleLabel () {
            // This registers the Text dependecy property to system.
            TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(ScaleLabel), null);
            // Passing null metadata gives both properties a null default and no change callback.
            ParentProperty = DependencyProperty.Register("Parent", typeof(ScaleLabels), typeof(ScaleLabel), null);
        }

        public ScaleLabel () {
            this.DefaultStyleKey = typeof(ScaleLabel);
        }

        public static readonly DependencyProperty TextProperty;

        public static readonly DependencyProperty ParentProperty;

        public string Text {
            get { return (String)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public ScaleLabels Parent {
            get { return (ScaleLabels)GetValue(ParentProperty); }
            set { SetValue(ParentProperty, value); }
        }

        public override void OnApplyTemplate () {
            base.OnApplyTemplate();

            // The as cast yields null rather than throwing when the part is missing or not a
            // TextBlock.
            _scaleLabelTextBlock = GetTemplateChild(ScaleLabelTextBlockName) as TextBlock;
        }
    }
}
