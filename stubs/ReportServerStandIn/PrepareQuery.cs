// Part of the report-server stand-in (Program): ReportService2005's PrepareQuery as the report designers send it
// (a shared data source by reference and a query): the query's fields, the columns of its result through
// SqlClient (its rows are not read; its @parameters are given no value), and the names of its @parameters.
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace ReportServerStandIn
{
    partial class Program
    {
        static string PrepareQuery(XmlElement call)
        {
            var reference = call.SelectSingleNode("*[local-name()='DataSource']/*[local-name()='DataSourceReference']/*[local-name()='Reference']");
            var query = call.SelectSingleNode("*[local-name()='DataSet']/*[local-name()='Query']/*[local-name()='CommandText']");
            if (reference == null || query == null)
                throw new SoapFault("rsInvalidParameter", "PrepareQuery needs a shared data source (DataSourceReference) and a query.");
            // When a connection string was given on the command line, this stub uses it in place
            // of the shared data source's ConnectString, while the real report server always takes
            // the connection from the referenced data source item.
            string connection = connectionOverride;
            if (connection == null)
            {
                var def = new XmlDocument();
                def.LoadXml(Encoding.UTF8.GetString(Find(reference.InnerText, "DataSource").Content).TrimStart('\uFEFF'));
                connection = def.SelectSingleNode("//*[local-name()='ConnectString']").InnerText;
            }
            var names = Regex.Matches(query.InnerText, @"@(\w+)").Cast<Match>().Select(m => m.Groups[1].Value).Distinct().ToList();
            var fields = new List<string>();
            try
            {
                using (var conn = new SqlConnection(connection))
                using (var cmd = new SqlCommand(query.InnerText, conn))
                {
                    foreach (var name in names)
                        cmd.Parameters.AddWithValue("@" + name, System.DBNull.Value);
                    conn.Open();
                    using (var reader = cmd.ExecuteReader())
                        for (int i = 0; i < reader.FieldCount; i++)
                            fields.Add(reader.GetName(i));
                }
            }
            catch (SqlException ex)
            {
                throw new SoapFault("rsErrorExecutingCommand", "Query execution failed for the query. " + ex.Message);
            }
            return "<DataSettings><Fields>" + string.Concat(fields.Select(f => "<Field><Alias>" + Esc(f) + "</Alias><Name>" + Esc(f) + "</Name></Field>")) +
                "</Fields><Query><CommandType>Text</CommandType><CommandText>" + Esc(query.InnerText) + "</CommandText></Query></DataSettings><Changed>false</Changed>" +
                "<ParameterNames>" + string.Concat(names.Select(n => "<String>" + Esc(n) + "</String>")) + "</ParameterNames>";
        }
    }
}
