// Stands in for AMO's (Microsoft.AnalysisServices) connection to the analysis server: XMLA posted over HTTP
// to the connection string's Data Source (an http address, as for msmdpump.dll). There are no server
// sessions here: the connection string's session properties (Catalog, CustomData, Roles, EffectiveUserName,
// ...) are put into the PropertyList of each request that does not carry them already.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace Microsoft.AnalysisServices
{
    internal class XmlaTransport
    {
        internal const string Xa = "urn:schemas-microsoft-com:xml-analysis";

        static readonly string[] NotSent = { "data source", "provider", "integrated security", "impersonation level", "application name",
            "persist security info", "user id", "password", "useexistingfile", "connect timeout", "encryption password", "location" };

        internal readonly Uri Address;
        internal readonly List<KeyValuePair<string, string>> Properties = new List<KeyValuePair<string, string>>();

        internal XmlaTransport(string connectionString)
        {
            string source = null;
            // name=value pairs; a value may be quoted ("..." or '...', the quote doubled inside) to hold a ';'.
            foreach (Match part in Regex.Matches(connectionString, "([^=;]+)=\\s*(\"(?:[^\"]|\"\")*\"|'(?:[^']|'')*'|[^;]*)"))
            {
                string name = part.Groups[1].Value.Trim(), value = part.Groups[2].Value.Trim();
                if (value.Length > 1 && (value[0] == '"' || value[0] == '\'') && value[value.Length - 1] == value[0])
                    value = value.Substring(1, value.Length - 2).Replace(new string(value[0], 2), value.Substring(0, 1));
                string key = name.ToLowerInvariant();
                if (key == "data source" || key == "location") source = value;
                if (NotSent.Contains(key)) continue;
                if (key == "initial catalog" || key == "database") name = "Catalog";
                Properties.RemoveAll(p => p.Key.Equals(name, StringComparison.OrdinalIgnoreCase));
                Properties.Add(new KeyValuePair<string, string>(name.Replace(" ", ""), value));
            }
            if (string.IsNullOrEmpty(source))
                throw new ArgumentException("The connection string names no Data Source.");
            // Only http or https addresses are accepted here, unlike AMO, which also reaches a
            // server by name over TCP.
            if (!source.StartsWith("http://", StringComparison.OrdinalIgnoreCase) && !source.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                throw new NotSupportedException("Data Source '" + source + "' is not an http address; only the analysis server's XMLA over HTTP is reachable here.");
            Address = new Uri(source);
        }

        internal string PropertyXml(string already)
        {
            var sb = new StringBuilder();
            foreach (var p in Properties)
                if (already.IndexOf("<" + p.Key + ">", StringComparison.OrdinalIgnoreCase) < 0)
                    sb.Append("<" + p.Key + ">" + Escape(p.Value) + "</" + p.Key + ">");
            return sb.ToString();
        }

        // Adds the session properties to the request's PropertyList and posts it.
        internal string Send(string soapAction, string request)
        {
            int i = request.IndexOf("</PropertyList>", StringComparison.OrdinalIgnoreCase);
            if (i > -1)
            {
                int start = request.IndexOf("<PropertyList", StringComparison.OrdinalIgnoreCase);
                request = request.Substring(0, i) + PropertyXml(request.Substring(start, i - start)) + request.Substring(i);
            }
            var web = (HttpWebRequest)WebRequest.Create(Address);
            web.Method = "POST";
            web.ContentType = "text/xml; charset=utf-8";
            web.UserAgent = "Microsoft.AnalysisServices";
            if (soapAction != null) web.Headers.Add("SOAPAction", soapAction);
            byte[] bytes = Encoding.UTF8.GetBytes(request);
            using (var s = web.GetRequestStream()) s.Write(bytes, 0, bytes.Length);
            try
            {
                using (var response = web.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                    return reader.ReadToEnd();
            }
            catch (WebException ex)
            {
                if (ex.Response == null) throw;
                using (var reader = new StreamReader(ex.Response.GetResponseStream(), Encoding.UTF8))
                    return reader.ReadToEnd();
            }
        }

        internal string Execute(string command, string properties)
        {
            return Send(Xa + ":Execute", "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><Execute xmlns=\"" + Xa + "\"><Command>" +
                command + "</Command><Properties><PropertyList>" + properties + "</PropertyList></Properties></Execute></soap:Body></soap:Envelope>");
        }

        internal string Discover(string requestType, string restrictions)
        {
            return Send(Xa + ":Discover", "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><Discover xmlns=\"" + Xa + "\"><RequestType>" +
                requestType + "</RequestType><Restrictions><RestrictionList>" + restrictions + "</RestrictionList></Restrictions><Properties><PropertyList></PropertyList></Properties></Discover></soap:Body></soap:Envelope>");
        }

        // Raises the server's SOAP fault as an exception, as AMO does for its own calls.
        internal static XmlDocument Check(string response)
        {
            var doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml(response.TrimStart('\uFEFF'));
            var fault = doc.SelectSingleNode("//*[local-name()='Fault']/*[local-name()='faultstring']");
            if (fault != null) throw new InvalidOperationException(fault.InnerText);
            var error = doc.SelectSingleNode("//*[local-name()='Exception']/following-sibling::*[local-name()='Messages']/*[local-name()='Error']") as XmlElement;
            if (error != null) throw new InvalidOperationException(error.GetAttribute("Description"));
            return doc;
        }

        internal static string Escape(string s)
        {
            return (s ?? "").Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;");
        }
    }
}
