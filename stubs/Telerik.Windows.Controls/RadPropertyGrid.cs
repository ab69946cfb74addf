// Stand-in for Telerik's RadPropertyGrid (Telerik.Windows.Controls), read-only: a row per public property of
// Item (name and value), or, for several items (an IEnumerable) with PropertySetMode Intersection, the
// properties all of them have, with the value where all agree; Union lists the properties any of them has.
// With NestedPropertiesVisibility Visible, a property whose value is an object of several properties lists
// those under it. IsVirtualizing and SearchInNestedProperties (the grid's virtualized rows and search box)
// are kept; this grid has neither.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls.Data.PropertyGrid;

namespace Telerik.Windows.Controls.Data.PropertyGrid
{
    public enum PropertySetOperation { None, Intersection, Union }
}

namespace Telerik.Windows.Controls
{


    public class RadPropertyGrid : ContentControl
    {
        object item;

        public object Item
        {
            get { return item; }
            set { item = value; Fill(); }
        }

        public PropertySetOperation PropertySetMode { get; set; }

        public bool IsVirtualizing { get; set; }

        public bool SearchInNestedProperties { get; set; }

        public Visibility NestedPropertiesVisibility { get; set; }

        static IEnumerable<PropertyInfo> Readable(Type type)
        {
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanRead && p.GetIndexParameters().Length == 0);
        }

        void Fill()
        {
            var items = item is IEnumerable && !(item is string) && PropertySetMode != PropertySetOperation.None
                ? ((IEnumerable)item).Cast<object>().Where(i => i != null).ToList()
                : new List<object> { item }.Where(i => i != null).ToList();
            var rows = new StackPanel();
            if (items.Count > 0)
            {
                var names = items.Select(i => Readable(i.GetType()).Select(p => p.Name));
                var shown = PropertySetMode == PropertySetOperation.Union ? names.SelectMany(n => n).Distinct() : names.Aggregate((a, b) => a.Intersect(b));
                foreach (var name in shown.OrderBy(n => n))
                {
                    var values = items.Select(i => Value(i, name)).ToList();
                    object value = values.Distinct().Count() == 1 ? values[0] : null;
                    AddRow(rows, name, value, 0);
                }
            }
            Content = new ScrollViewer { Content = rows, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
        }

        static object Value(object instance, string name)
        {
            var property = instance.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            try
            {
                return property == null ? null : property.GetValue(instance, null);
            }
            catch (TargetInvocationException)
            {
                return null;
            }
        }

        void AddRow(Panel rows, string name, object value, int depth)
        {
            var row = new Grid { Margin = new Thickness(depth * 12, 1, 0, 1) };
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(150) });
            row.ColumnDefinitions.Add(new ColumnDefinition());
            row.Children.Add(new TextBlock { Text = name });
            var text = new TextBlock { Text = value == null ? "" : value.ToString(), TextTrimming = TextTrimming.CharacterEllipsis };
            Grid.SetColumn(text, 1);
            row.Children.Add(text);
            rows.Children.Add(row);
            if (NestedPropertiesVisibility != Visibility.Visible || value == null || depth > 0 || value is string || value.GetType().IsPrimitive || value is IEnumerable)
                return;
            var nested = Readable(value.GetType()).ToList();
            if (nested.Count < 2)
                return;
            foreach (var property in nested)
                AddRow(rows, property.Name, Value(value, property.Name), depth + 1);
        }
    }
}
