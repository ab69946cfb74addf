// Stand-in for SLPropertyGrid (Silverlight property grid): the value editors of a grid row: text
// (through the property type's TypeConverter), check box, ComboBoxEditor (enum values or the
// property's ValueList) and SolidColorBrushCustomEditor (colour text, in place or in a pop-up).
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace SLPropertyGrid
{
    public abstract class PropertyEditor : ContentControl
    {
        private object _Value;
        private bool showing;

        public PropertyInfo Property { get; internal set; }

        public event EventHandler ValueChanged;

        public object Value
        {
            get { return _Value; }
            set { Show(value); }
        }

        /// <summary>
        /// Shows a value without raising ValueChanged.
        /// </summary>
        internal void Show(object value)
        {
            _Value = value;
            showing = true;
            try
            {
                Display(value);
            }
            finally
            {
                showing = false;
            }
        }

        protected abstract void Display(object value);

        /// <summary>
        /// Called by an editor when the user has changed the value.
        /// </summary>
        protected void Commit(object value)
        {
            if (showing || Equals(value, _Value))
                return;
            _Value = value;
            var handler = ValueChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        internal static PropertyEditor Create(PropertyInfo property)
        {
            var custom = PropertyTools.GetAttribute<CustomEditorAttribute>(property);
            var editorAttribute = PropertyTools.GetAttribute<EditorAttribute>(property);
            PropertyEditor editor;
            if (custom != null)
                editor = (PropertyEditor)Activator.CreateInstance(custom.EditorType);
            else if (editorAttribute != null)
                editor = (PropertyEditor)Activator.CreateInstance(editorAttribute.EditorType);
            else if (property.PropertyType == typeof(bool))
                editor = new CheckBoxEditor();
            else if (property.PropertyType.IsEnum)
                editor = new ComboBoxEditor();
            else
                editor = new TextBoxEditor();
            editor.Property = property;
            if (custom != null && editor is SolidColorBrushCustomEditor)
                ((SolidColorBrushCustomEditor)editor).EditStyle = custom.EditStyle;
            editor.Initialize();
            return editor;
        }

        protected virtual void Initialize()
        {
        }
    }

    internal class TextBoxEditor : PropertyEditor
    {
        private readonly TextBox box = new TextBox();

        public TextBoxEditor()
        {
            Content = box;
            box.LostFocus += (s, e) => Parse();
            box.KeyDown += (s, e) => { if (e.Key == System.Windows.Input.Key.Enter) Parse(); };
        }

        private void Parse()
        {
            var converter = TypeDescriptor.GetConverter(Property.PropertyType);
            try
            {
                Commit(converter.ConvertFromString(null, CultureInfo.CurrentCulture, box.Text));
            }
            catch (Exception)
            {
                // Text the type cannot read is put back to the current value.
                Show(Value);
            }
        }

        protected override void Display(object value)
        {
            box.Text = value == null ? "" : TypeDescriptor.GetConverter(Property.PropertyType).ConvertToString(null, CultureInfo.CurrentCulture, value);
        }
    }

    internal class CheckBoxEditor : PropertyEditor
    {
        private readonly CheckBox box = new CheckBox();

        public CheckBoxEditor()
        {
            Content = box;
            box.Click += (s, e) => Commit(box.IsChecked == true);
        }

        protected override void Display(object value)
        {
            box.IsChecked = value is bool && (bool)value;
        }
    }

    /// <summary>
    /// Drop-down of the property's ValueList, or of its enum's values.
    /// </summary>
    public class ComboBoxEditor : PropertyEditor
    {
        private readonly ComboBox box = new ComboBox();

        public ComboBoxEditor()
        {
            Content = box;
            box.SelectionChanged += (s, e) => { if (box.SelectedItem != null) Commit(box.SelectedItem); };
        }

        protected override void Initialize()
        {
            var list = PropertyTools.GetAttribute<ValueListAttribute>(Property);
            if (list != null)
                box.ItemsSource = list.Values;
            else if (Property.PropertyType.IsEnum)
                box.ItemsSource = Enum.GetValues(Property.PropertyType).Cast<object>().ToArray();
            else if (Property.PropertyType == typeof(bool))
                box.ItemsSource = new object[] { false, true };
        }

        protected override void Display(object value)
        {
            box.SelectedItem = value;
        }
    }

    /// <summary>
    /// Colour of a SolidColorBrush as text ("#AARRGGBB" or a colour name), typed in place or, with
    /// the Dialog style, in a pop-up opened from a swatch.
    /// </summary>
    public class SolidColorBrushCustomEditor : PropertyEditor
    {
        private readonly Button swatch = new Button { MinHeight = 18 };
        private readonly TextBox text = new TextBox();
        private readonly Popup popup = new Popup { StaysOpen = false };

        internal CustomEditorEditStyle EditStyle { get; set; }

        protected override void Initialize()
        {
            text.KeyDown += (s, e) => { if (e.Key == System.Windows.Input.Key.Enter) Apply(); };
            if (EditStyle == CustomEditorEditStyle.Dialog)
            {
                var ok = new Button { Content = "OK", Margin = new Thickness(4, 0, 0, 0) };
                ok.Click += (s, e) => Apply();
                var panel = new StackPanel { Orientation = Orientation.Horizontal, Background = Brushes.White };
                text.MinWidth = 90;
                panel.Children.Add(text);
                panel.Children.Add(ok);
                popup.Child = new Border { Child = panel, BorderBrush = Brushes.Gray, BorderThickness = new Thickness(1), Padding = new Thickness(4) };
                popup.PlacementTarget = swatch;
                swatch.Click += (s, e) => popup.IsOpen = true;
                var host = new Grid();
                host.Children.Add(swatch);
                host.Children.Add(popup);
                Content = host;
            }
            else
            {
                text.LostFocus += (s, e) => Apply();
                Content = text;
            }
        }

        private void Apply()
        {
            try
            {
                var color = (Color)ColorConverter.ConvertFromString(text.Text);
                popup.IsOpen = false;
                Commit(new SolidColorBrush(color));
            }
            catch (FormatException)
            {
                text.Text = ColorText(Value);
            }
        }

        private static string ColorText(object value)
        {
            var brush = value as SolidColorBrush;
            return brush == null ? "" : brush.Color.ToString();
        }

        protected override void Display(object value)
        {
            text.Text = ColorText(value);
            swatch.Background = value as Brush;
        }
    }
}
