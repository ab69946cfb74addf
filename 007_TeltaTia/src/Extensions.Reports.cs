using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace TeltaTia
{
    /// <summary>Extension methods of strings and collections that the client's reports side calls.</summary>
    public static partial class Extensions
    {
        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        public static bool IsNullOrWhiteSpace(this string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }

        public static bool EqualsX(this string value, string other, StringComparison comparison = StringComparison.OrdinalIgnoreCase)
        {
            return string.Equals(value, other, comparison);
        }

        /// <summary>Whether the list holds the value, ignoring case.</summary>
        public static bool ContainsX(this IEnumerable<string> values, string value)
        {
            return values != null && values.Any(v => string.Equals(v, value, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The string after the last occurrence of start ("DOMAIN\\user" to "user"); the string when it has none.</summary>
        public static string TrimStartTo(this string value, string start, StringComparison comparison = StringComparison.OrdinalIgnoreCase)
        {
            if (value == null || string.IsNullOrEmpty(start)) return value;
            int i = value.LastIndexOf(start, comparison);
            return i < 0 ? value : value.Substring(i + start.Length);
        }

        /// <summary>Shows the element, or collapses it.</summary>
        public static void SetVisibility(this System.Windows.UIElement element, bool visible)
        {
            element.Visibility = visible ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
        }

        /// <summary>The first element of the given type in the visual tree below the element (any level when recursive), or null.</summary>
        public static T GetFirstVisualChild<T>(this System.Windows.DependencyObject element, bool recursive = true) where T : System.Windows.DependencyObject
        {
            return element.GetVisualChildren<T>(recursive).FirstOrDefault();
        }

        /// <summary>The elements of the given type in the visual tree below the element (all levels when recursive, else its children).</summary>
        public static List<T> GetVisualChildren<T>(this System.Windows.DependencyObject element, bool recursive = true) where T : System.Windows.DependencyObject
        {
            var found = new List<T>();
            int count = System.Windows.Media.VisualTreeHelper.GetChildrenCount(element);
            for (int i = 0; i < count; i++)
            {
                var child = System.Windows.Media.VisualTreeHelper.GetChild(element, i);
                if (child is T) found.Add((T)child);
                if (recursive) found.AddRange(child.GetVisualChildren<T>(true));
            }
            return found;
        }

        public static bool Contains(this string value, string part, StringComparison comparison)
        {
            return value != null && part != null && value.IndexOf(part, comparison) >= 0;
        }

        /// <summary>The string up to and including the last occurrence of end ("http://h/a/b.asmx" to "http://h/a/"); the string when it has none.</summary>
        public static string TrimEndTo(this string value, string end, StringComparison comparison = StringComparison.OrdinalIgnoreCase)
        {
            if (value == null || string.IsNullOrEmpty(end)) return value;
            int i = value.LastIndexOf(end, comparison);
            return i < 0 ? value : value.Substring(0, i + end.Length);
        }

        /// <summary>The boolean the text holds ("true"/"false", any case), or the default when it holds none.</summary>
        public static bool ToBoolean(this string value)
        {
            return value.ToBoolean(false);
        }

        public static string Join(this IEnumerable<string> values, string separator)
        {
            return string.Join(separator, values);
        }

        public static bool ToBoolean(this string value, bool defaultValue)
        {
            bool result;
            return bool.TryParse(value == null ? null : value.Trim(), out result) ? result : defaultValue;
        }

        /// <summary>The integer the text holds, or the default when it holds none.</summary>
        public static int ToInt32(this string value, int defaultValue)
        {
            int result;
            return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }

        /// <summary>The string with its characters in reverse order.</summary>
        public static string Reverse(this string value)
        {
            if (value == null) return null;
            var chars = value.ToCharArray();
            Array.Reverse(chars);
            return new string(chars);
        }

        public static bool IsNull(this object value)
        {
            return value == null;
        }

        public static bool IsNotNull(this object value)
        {
            return value != null;
        }

        /// <summary>Whether the value is one of the given ones.</summary>
        public static bool IsIn<T>(this T value, params T[] values)
        {
            return values.Contains(value);
        }

        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items.ToList())
                action(item);
        }

        public static void RemoveRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items.ToList())
                collection.Remove(item);
        }

        /// <summary>The items of the sequence that match none of the other's by the given equality.</summary>
        public static IEnumerable<T> Except<T>(this IEnumerable<T> items, IEnumerable<T> other, Func<T, T, bool> equals)
        {
            var others = other.ToList();
            return items.Where(x => !others.Any(y => equals(x, y)));
        }
    }

    /// <summary>Membership tests of values in a set of others.</summary>
    public static class ComparableExtensions
    {
        /// <summary>Whether the value is none of the given ones.</summary>
        public static bool IsNotIn<T>(this T value, params T[] values)
        {
            return !values.Contains(value);
        }

        /// <summary>Whether the value is one of the given ones (called by its class' name: as an extension it would clash with Extensions.IsIn).</summary>
        public static bool IsIn<T>(T value, params T[] values)
        {
            return values.Contains(value);
        }
    }
}
