// Stand-in for the report server's MDX query generator object model
// (Microsoft.ReportingServices.MDXQueryGenerator): the query parameter definitions.
using System.Collections.Generic;

namespace Microsoft.ReportingServices.MDXQueryGenerator.ObjectModel
{
    public class Parameter
    {
        public string Name { get; set; }
    }

    public class Parameters : List<Parameter>
    {
    }
}

namespace Microsoft.ReportingServices.MDXQueryGenerator.Statements
{
    internal static class StatementsNamespace
    {
    }
}
