// Stands in for the analysis server (SQL Server Analysis Services reached over HTTP, msmdpump) and for the
// local-cube engine: a plain XMLA endpoint on 127.0.0.1. The engine is not rebuilt. Discover and Execute are
// answered in XMLA form from what was sent: a rowset that echoes the request type, the restrictions, every
// property of the PropertyList (CustomData, Roles, EffectiveUserName, Catalog, ...) and the statement, so a
// run can see what reached the server. DBSCHEMA_CATALOGS and MDSCHEMA_CUBES also name the catalog and cube
// that were asked for; other commands (Alter, Create, transactions) get the empty result. BeginSession gets a
// session id. Every request is recorded; GET /_requests returns the record.
//
// Usage: mono AnalysisServicesStandIn.exe <port>
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

namespace AnalysisServicesStandIn
{
    class Program
    {
        const string Xa = "urn:schemas-microsoft-com:xml-analysis";
        const string Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        static readonly List<string> Record = new List<string>();

        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8082;
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("Analysis server stand-in on http://127.0.0.1:{0}/olap/msmdpump.dll", port);
            while (true)
            {
                var ctx = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
            }
        }

        static void Handle(HttpListenerContext ctx)
        {
            string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd().TrimStart('\uFEFF');
            string url = ctx.Request.Url.PathAndQuery;
            if (ctx.Request.HttpMethod == "GET" && ctx.Request.Url.AbsolutePath.EndsWith("/_requests"))
            {
                lock (Record) Write(ctx, 200, "<Requests>" + string.Concat(Record) + "</Requests>");
                return;
            }
            string reply;
            try
            {
                reply = Answer(body);
            }
            catch (Exception ex)
            {
                reply = "<soap:Envelope xmlns:soap=\"" + Soap + "\"><soap:Body><soap:Fault><faultcode>XMLAnalysisError.0xc10e0002</faultcode><faultstring>" +
                    Esc(ex.Message) + "</faultstring><detail><Error ErrorCode=\"3238920194\" Description=\"" + Esc(ex.Message) + "\" Source=\"Analysis server stand-in\" HelpFile=\"\" /></detail></soap:Fault></soap:Body></soap:Envelope>";
            }
            lock (Record)
            {
                Record.Add(string.Format("<Request Time=\"{0:o}\" Url=\"{1}\" SOAPAction=\"{2}\" UserAgent=\"{3}\"><Body>{4}</Body></Request>",
                    DateTime.Now, Esc(url), Esc(ctx.Request.Headers["SOAPAction"] ?? ""), Esc(ctx.Request.UserAgent ?? ""), Esc(body)));
            }
            Write(ctx, 200, reply);
        }

        static void Write(HttpListenerContext ctx, int status, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "text/xml; charset=utf-8";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        static string Answer(string body)
        {
            var doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml(body);
            var ns = new XmlNamespaceManager(doc.NameTable);
            ns.AddNamespace("soap", Soap);
            ns.AddNamespace("xa", Xa);
            var call = doc.SelectSingleNode("/soap:Envelope/soap:Body/*", ns) as XmlElement;
            if (call == null) throw new ArgumentException("The request is not a SOAP envelope.");
            if (call.LocalName != "Discover" && call.LocalName != "Execute")
                throw new ArgumentException("The XMLA method '" + call.LocalName + "' is not known.");

            var rows = new List<KeyValuePair<string, string>>();
            foreach (var p in call.SelectNodes("*[local-name()='Properties']/*[local-name()='PropertyList']/*").Cast<XmlElement>())
                rows.Add(new KeyValuePair<string, string>(p.LocalName, p.InnerText));

            string header = "";
            var sessionNode = doc.SelectSingleNode("/soap:Envelope/soap:Header/*[local-name()='BeginSession' or local-name()='Session']", ns) as XmlElement;
            if (sessionNode != null)
            {
                string id = sessionNode.LocalName == "Session" ? sessionNode.GetAttribute("SessionId") : Guid.NewGuid().ToString().ToUpperInvariant();
                header = "<soap:Header><Session xmlns=\"" + Xa + "\" SessionId=\"" + id + "\" /></soap:Header>";
            }

            string result;
            if (call.LocalName == "Discover")
            {
                var type = call.SelectSingleNode("*[local-name()='RequestType']");
                string requestType = type == null ? "" : type.InnerText;
                var restrictions = call.SelectNodes("*[local-name()='Restrictions']/*[local-name()='RestrictionList']/*").Cast<XmlElement>().ToList();
                var extra = new List<KeyValuePair<string, string>>();
                // A DBSCHEMA_CATALOGS request gets a CATALOG_NAME row only for the catalog in its
                // Catalog property, so without that property it gets none. A real analysis server
                // lists every database it holds.
                string catalog = rows.Where(r => r.Key == "Catalog").Select(r => r.Value).FirstOrDefault();
                if (requestType == "DBSCHEMA_CATALOGS" && !string.IsNullOrEmpty(catalog)) extra.Add(new KeyValuePair<string, string>("CATALOG_NAME", catalog));
                // Likewise, an MDSCHEMA_CUBES request gets a CUBE_NAME row only for a cube named
                // in a CUBE_NAME restriction, so a request restricted by catalog alone gets none.
                // A real server returns every cube of the catalog.
                var cube = restrictions.FirstOrDefault(r => r.LocalName == "CUBE_NAME");
                if (requestType == "MDSCHEMA_CUBES" && cube != null) extra.Add(new KeyValuePair<string, string>("CUBE_NAME", cube.InnerText));
                result = Rowset(new[] { new KeyValuePair<string, string>("RequestType", requestType) }
                    .Concat(restrictions.Select(r => new KeyValuePair<string, string>("Restriction." + r.LocalName, r.InnerText)))
                    .Concat(rows), extra);
            }
            else
            {
                var command = call.SelectSingleNode("*[local-name()='Command']/*") as XmlElement;
                if (command == null) throw new ArgumentException("The Execute request has no command.");
                // An MDX statement is not run here. It comes back as a row beside the properties,
                // where a real server returns the query's multidimensional result.
                if (command.LocalName == "Statement")
                    result = Rowset(new[] { new KeyValuePair<string, string>("Statement", command.InnerText) }.Concat(rows), new List<KeyValuePair<string, string>>());
                else
                    result = "<root xmlns=\"" + Xa + ":empty\" />";
            }
            return "<soap:Envelope xmlns:soap=\"" + Soap + "\">" + header + "<soap:Body><" + call.LocalName + "Response xmlns=\"" + Xa + "\"><return>" +
                result + "</return></" + call.LocalName + "Response></soap:Body></soap:Envelope>";
        }

        // A rowset of (PropertyName, Value) rows; named rows (CATALOG_NAME, CUBE_NAME) come first, alone.
        static string Rowset(IEnumerable<KeyValuePair<string, string>> rows, List<KeyValuePair<string, string>> named)
        {
            var sb = new StringBuilder("<root xmlns=\"" + Xa + ":rowset\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">");
            sb.Append("<xsd:schema targetNamespace=\"" + Xa + ":rowset\" elementFormDefault=\"qualified\"><xsd:element name=\"root\"><xsd:complexType><xsd:sequence>" +
                "<xsd:element name=\"row\" type=\"row\" minOccurs=\"0\" maxOccurs=\"unbounded\" /></xsd:sequence></xsd:complexType></xsd:element><xsd:complexType name=\"row\"><xsd:sequence>" +
                string.Concat(named.Select(n => "<xsd:element name=\"" + n.Key + "\" type=\"xsd:string\" minOccurs=\"0\" />")) +
                "<xsd:element name=\"PropertyName\" type=\"xsd:string\" minOccurs=\"0\" /><xsd:element name=\"Value\" type=\"xsd:string\" minOccurs=\"0\" /></xsd:sequence></xsd:complexType></xsd:schema>");
            foreach (var n in named) sb.Append("<row><" + n.Key + ">" + Esc(n.Value) + "</" + n.Key + "></row>");
            foreach (var r in rows) sb.Append("<row><PropertyName>" + Esc(r.Key) + "</PropertyName><Value>" + Esc(r.Value) + "</Value></row>");
            return sb.Append("</root>").ToString();
        }

        static string Esc(string s)
        {
            return (s ?? "").Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;");
        }
    }
}
