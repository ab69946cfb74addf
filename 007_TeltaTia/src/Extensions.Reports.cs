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

        public static bool EqualsX(this string value, string other, StringComparison comparison)
        {
            return string.Equals(value, other, comparison);
        }

        public static bool Contains(this string value, string part, StringComparison comparison)
        {
            return value != null && part != null && value.IndexOf(part, comparison) >= 0;
        }

        /// <summary>The string up to and including the last occurrence of end ("http://h/a/b.asmx" to "http://h/a/"); the string when it has none.</summary>
        public static string TrimEndTo(this string value, string end, StringComparison comparison)
        {
            if (value == null || string.IsNullOrEmpty(end)) return value;
            int i = value.LastIndexOf(end, comparison);
            return i < 0 ? value : value.Substring(0, i + end.Length);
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
}
