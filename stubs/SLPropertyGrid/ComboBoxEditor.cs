// Stand-in for SLPropertyGrid's ComboBoxEditor: the editor of a property whose values are listed by its
// ValueList attribute (or are the names of its enum type): a combo box of those values, bound two way to
// the property of the edited object.
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Data;

namespace SLPropertyGrid
{
    public class ComboBoxEditor : ComboBox
    {
        public ComboBoxEditor(object instance, PropertyInfo property)
        {
            var list = (ValueListAttribute)Attribute.GetCustomAttribute(property, typeof(ValueListAttribute));
            ItemsSource = list != null ? list.Values : property.PropertyType.IsEnum ? Enum.GetValues(property.PropertyType).Cast<object>().ToArray() : new object[0];
            SetBinding(SelectedItemProperty, new Binding(property.Name) { Source = instance, Mode = property.CanWrite ? BindingMode.TwoWay : BindingMode.OneWay });
        }
    }
}
