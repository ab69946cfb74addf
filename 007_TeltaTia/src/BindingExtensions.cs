/*
 * Finds the data bindings on a WPF element and everything below it, and the CLR property that a
 * binding expression reads. GetBindings walks logical and visual children together with an
 * explicit stack, collecting each locally set property that has a binding expression.
 * GetPropertyInfo resolves one such expression to the property on its source.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace TeltaTia
{
    /// <summary>A binding of an element: the element, its bound property and the binding's expression.</summary>
    public class BindingInfo
    {
        public FrameworkElement Element { get; set; }
        public DependencyProperty Property { get; set; }
        public BindingExpression BindingExpression { get; set; }
    }

    public static partial class Extensions
    {
        /// <summary>The bindings of the element and of the elements inside it (logical and visual children).</summary>
        public static List<BindingInfo> GetBindings(this FrameworkElement root)
        {
            var result = new List<BindingInfo>();
            // An object can be both a logical and a visual child, so Add returning false skips one
            // that was already visited. Null children are skipped too.
            var seen = new HashSet<DependencyObject>();
            var pending = new Stack<DependencyObject>();
            pending.Push(root);
            while (pending.Count > 0)
            {
                var current = pending.Pop();
                if (current == null || !seen.Add(current))
                {
                    continue;
                }
                var element = current as FrameworkElement;
                if (element != null)
                {
                    // Only properties with a local value are enumerated and checked for a binding
                    // expression.
                    var values = element.GetLocalValueEnumerator();
                    while (values.MoveNext())
                    {
                        var expression = BindingOperations.GetBindingExpression(element, values.Current.Property);
                        if (expression != null)
                        {
                            result.Add(new BindingInfo { Element = element, Property = values.Current.Property, BindingExpression = expression });
                        }
                    }
                }
                // OfType drops logical children that are not DependencyObjects, such as plain
                // string content.
                foreach (var child in LogicalTreeHelper.GetChildren(current).OfType<DependencyObject>())
                {
                    pending.Push(child);
                }
                // VisualTreeHelper is asked for children only on Visual objects.
                if (current is Visual)
                {
                    for (int i = 0; i < VisualTreeHelper.GetChildrenCount(current); i++)
                    {
                        pending.Push(VisualTreeHelper.GetChild(current, i));
                    }
                }
            }
            return result;
        }

        /// <summary>The source property the expression binds to (the last step of its path, on its resolved source).</summary>
        public static PropertyInfo GetPropertyInfo(this BindingExpression expression)
        {
            var source = expression.ResolvedSource ?? expression.DataItem;
            var name = expression.ResolvedSourcePropertyName;
            // Without a resolved property name, the last step of the path is used, so
            // "Order.Customer.Name" gives "Name".
            if (name == null && expression.ParentBinding.Path != null)
            {
                name = expression.ParentBinding.Path.Path.Split('.').Last();
            }
            // Null when the source or the name is missing, or when the source type has no public
            // property of that name.
            return source == null || name == null ? null : source.GetType().GetProperty(name);
        }
    }
}
