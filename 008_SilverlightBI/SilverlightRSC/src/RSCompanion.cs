using System.Collections.Generic;
using System.Reflection;
using System.Xml.Linq;

namespace SilverlightRSC
{
    /// <summary>
    /// The report-server companion's shared settings and report templates. The host sets InBIPMode
    /// (running inside the BI portal) and UseContextFilter (the portal's setting of that name) at
    /// its start. TemplatesXML holds the report definitions the client fills with a data source and
    /// a query to read metadata through the report server (rendered as CSV): a table of the query's
    /// fields c1 to c3 (1 in the 2005 report definition language, 2 in the 2008 one), or c1 to c12
    /// (7 and 8: the quick procedures' query). Callers edit the documents in place, so each access
    /// hands out fresh copies.
    /// </summary>
    public static class RSCompanion
    {
        public static bool InBIPMode;
        public static bool UseContextFilter;

        public static Dictionary<int, XDocument> TemplatesXML
        {
            get
            {
                var templates = new Dictionary<int, XDocument>();
                var assembly = typeof(RSCompanion).Assembly;
                foreach (int id in new[] { 1, 2, 7, 8 })
                {
                    using (var stream = assembly.GetManifestResourceStream("SilverlightRSC.Templates.m" + id + ".xml"))
                        templates.Add(id, XDocument.Load(stream));
                }
                return templates;
            }
        }
    }
}
