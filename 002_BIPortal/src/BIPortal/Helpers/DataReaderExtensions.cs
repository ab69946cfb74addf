using System;
using System.Data;

namespace BIPortal.Helpers
{
    public static class DataReaderExtensions
    {
        /// <summary>
        /// The named column's value as T, or defaultValue when the column is missing or DBNull.
        /// </summary>
        public static T GetValue<T>(this IDataReader reader, string name, T defaultValue)
        {
            int ordinal;
            try { ordinal = reader.GetOrdinal(name); }
            catch (IndexOutOfRangeException) { return defaultValue; }
            object value = reader.GetValue(ordinal);
            if (value == null || value is DBNull) return defaultValue;
            if (value is T) return (T)value;
            Type target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (target == typeof(string)) return (T)(object)Convert.ToString(value);
            return (T)Convert.ChangeType(value, target);
        }
    }
}
