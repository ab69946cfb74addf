using System;
using System.Collections.Generic;
using System.Linq;
using SilverlightSSRS.ReportService;

namespace SilverlightBI
{
    /// <summary>Extension methods of the report server's types that the client's reports side calls.</summary>
    public static partial class Extensions
    {
        /// <summary>The value of the named parameter value; empty when it is missing.</summary>
        public static string GetValue(this ParameterValueOrFieldReference[] values, string name)
        {
            var parameter = values == null ? null : values.OfType<ParameterValue>().FirstOrDefault(p => p.Name == name);
            return parameter == null || parameter.Value == null ? string.Empty : parameter.Value;
        }

        /// <summary>Moves the named parameter value to the end of the array (the others keep their order); false when missing.</summary>
        public static bool RemoveParameter(this ParameterValueOrFieldReference[] values, string name)
        {
            int i = Array.FindIndex(values, p => p is ParameterValue && ((ParameterValue)p).Name == name);
            if (i < 0) return false;
            var removed = values[i];
            Array.Copy(values, i + 1, values, i, values.Length - i - 1);
            values[values.Length - 1] = removed;
            return true;
        }

        /// <summary>Sets the value of the named parameter value of the array (when it is there).</summary>
        public static void SetValue(this ParameterValueOrFieldReference[] values, string name, string value)
        {
            var parameter = values.OfType<ParameterValue>().FirstOrDefault(p => p.Name == name);
            if (parameter != null)
                parameter.Value = value;
        }

        /// <summary>The value of the (first) named parameter value of the list; null when it is missing.</summary>
        public static string GetValue(this List<ParameterValueOrFieldReference> values, string name)
        {
            var parameter = values.OfType<ParameterValue>().FirstOrDefault(p => p.Name == name);
            return parameter == null ? null : parameter.Value;
        }

        /// <summary>The values of every parameter value of the name (a multi-value parameter), in order.</summary>
        public static string[] GetValues(this List<ParameterValueOrFieldReference> values, string name)
        {
            return values.OfType<ParameterValue>().Where(p => p.Name == name).Select(p => p.Value).ToArray();
        }

        public static bool ParamExists(this List<ParameterValueOrFieldReference> values, string name)
        {
            return values.OfType<ParameterValue>().Any(p => p.Name == name);
        }

        public static void AddParameter(this List<ParameterValueOrFieldReference> values, string name, string value)
        {
            values.Add(new ParameterValue { Name = name, Value = value });
        }

        /// <summary>The named parameter's values replaced by the given ones (one parameter value each).</summary>
        public static void SetValues(this List<ParameterValueOrFieldReference> values, string name, IEnumerable<string> newValues)
        {
            values.RemoveAll(p => p is ParameterValue && ((ParameterValue)p).Name == name);
            values.AddRange(newValues.Select(v => (ParameterValueOrFieldReference)new ParameterValue { Name = name, Value = v }));
        }

        /// <summary>Sets the value of the named parameter value of the list (adding it when missing).</summary>
        public static void SetValue(this List<ParameterValueOrFieldReference> values, string name, string value)
        {
            var parameter = values.OfType<ParameterValue>().FirstOrDefault(p => p.Name == name);
            if (parameter == null)
                values.Add(new ParameterValue { Name = name, Value = value });
            else
                parameter.Value = value;
        }
    }
}
