using System.Collections.Generic;
using System.Linq;
using SilverlightSSRS.ReportService;

namespace SilverlightBI
{
    /// <summary>Extension methods of the report server's types that the client's reports side calls.</summary>
    public static partial class Extensions
    {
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
