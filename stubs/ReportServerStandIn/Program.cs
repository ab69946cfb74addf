// Stands in for the report server (SQL Server Reporting Services, native mode): a plain SOAP endpoint on
// 127.0.0.1 answering the ReportService2005.asmx calls that the portal relays and the client sends (the catalogue's
// items here; PrepareQuery; LogonUser, Logoff; the rest of the catalogue's store in Catalog.cs) and the
// ReportExecution2005.asmx calls of the e-mail delivery extension and the client's report viewer (LoadReport,
// LoadReportDefinition, SetExecutionParameters, Render). The catalogue is a folder (sub-folders, *.rdl reports,
// *.rsds data sources, other files as resources; its ReportServer.xml the server's own rows) read into memory at
// start. No renderer is rebuilt: Render runs the first data set's query through System.Data.SqlClient, with the
// report's parameter values (ReportParameters.cs), and returns its fields' values as delimited text, XML, or plain
// XAML pages. Every request is recorded with its cookies; GET /_requests returns the record.
//
// Usage: mono ReportServerStandIn.exe <port> [catalogFolder] [connectionString for every data source and the
//        membership] [web.config whose membership settings LogonUser checks passwords with]
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

namespace ReportServerStandIn
{
    class CatalogItem
    {
        public string Path, Type, CreatedBy = "", ModifiedBy = "", Description = "", MimeType;
        public byte[] Content;
        public bool Hidden;
        public DateTime Created = DateTime.Now, Modified = DateTime.Now;
        public DateTime? ExecutionDate;
        public CatalogItem Link;
        /// <summary>What the client set on the item, by operation (policies, data sources, options), as it sent it.</summary>
        public readonly Dictionary<string, string> Slots = new Dictionary<string, string>();
        public readonly Dictionary<string, string> Properties = new Dictionary<string, string>();
        public readonly List<KeyValuePair<string, DateTime>> History = new List<KeyValuePair<string, DateTime>>();
        public string Id = Guid.NewGuid().ToString();
        public string Name { get { return Path == "/" ? "" : Path.Substring(Path.LastIndexOf('/') + 1); } }
        public string Parent { get { int i = Path.LastIndexOf('/'); return i <= 0 ? "/" : Path.Substring(0, i); } }
    }

    class SoapFault : Exception
    {
        public string Code;
        public SoapFault(string code, string message) : base(message) { Code = code; }
    }

    partial class Program
    {
        const string Ns = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices";
        static readonly Dictionary<string, CatalogItem> Catalog = new Dictionary<string, CatalogItem>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, byte[]> Executions = new Dictionary<string, byte[]>();
        static readonly List<string> Record = new List<string>();
        static string lastExecution;
        static string connectionOverride;

        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8081;
            string folder = args.Length > 1 ? args[1] : System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "catalog");
            connectionOverride = args.Length > 2 ? args[2] : null;
            membershipConfig = args.Length > 3 ? args[3] : null;
            Catalog["/"] = new CatalogItem { Path = "/", Type = "Folder" };
            if (Directory.Exists(folder)) Load(folder, "");
            LoadServer(System.IO.Path.Combine(folder, "ReportServer.xml"));
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("Report server stand-in on http://127.0.0.1:{0}/ReportServer/ ({1} catalogue items)", port, Catalog.Count);
            while (true)
            {
                var ctx = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
            }
        }

        static void Load(string dir, string path)
        {
            foreach (var d in Directory.GetDirectories(dir))
            {
                string p = path + "/" + System.IO.Path.GetFileName(d);
                Catalog[p] = new CatalogItem { Path = p, Type = "Folder" };
                Load(d, p);
            }
            foreach (var f in Directory.GetFiles(dir).Where(f => path != "" || System.IO.Path.GetFileName(f) != "ReportServer.xml"))
            {
                string ext = System.IO.Path.GetExtension(f).ToLowerInvariant();
                string type = ext == ".rdl" ? "Report" : ext == ".rsds" ? "DataSource" : "Resource";
                string p = path + "/" + (type == "Resource" ? System.IO.Path.GetFileName(f) : System.IO.Path.GetFileNameWithoutExtension(f));
                Catalog[p] = new CatalogItem { Path = p, Type = type, Content = File.ReadAllBytes(f) };
            }
        }

        static void Handle(HttpListenerContext ctx)
        {
            string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
            string reply;
            int status = 200;
            string path = ctx.Request.Url.AbsolutePath;
            if (ctx.Request.HttpMethod == "GET" && path.EndsWith("/_requests"))
            {
                // The real report server has no /_requests address. This stub answers it with
                // every request recorded so far.
                lock (Record) reply = "<Requests>" + string.Concat(Record) + "</Requests>";
                Write(ctx, 200, "text/xml", reply);
                return;
            }
            string action = ctx.Request.Headers["SOAPAction"] ?? "";
            string method = "";
            try
            {
                var doc = new XmlDocument { XmlResolver = null };
                doc.LoadXml(body);
                var ns = new XmlNamespaceManager(doc.NameTable);
                ns.AddNamespace("soap", "http://schemas.xmlsoap.org/soap/envelope/");
                var call = doc.SelectSingleNode("/soap:Envelope/soap:Body/*", ns) as XmlElement;
                if (call == null) throw new SoapFault("soap:Client", "The request is not a SOAP envelope.");
                method = call.LocalName;
                var header = doc.SelectSingleNode("/soap:Envelope/soap:Header/*[local-name()='ExecutionHeader']/*[local-name()='ExecutionID']", ns);
                string headers;
                string result = Call(method, call, header != null ? header.InnerText : null, ctx, out headers);
                reply = Envelope(headers, "<" + method + "Response xmlns=\"" + Ns + "\">" + result + "</" + method + "Response>");
            }
            catch (Exception ex)
            {
                status = 500;
                var f = ex as SoapFault;
                reply = Envelope("", "<soap:Fault><faultcode>soap:" + (f != null ? "Client" : "Server") + "</faultcode><faultstring>" + Esc(ex.Message) +
                    "</faultstring><detail><ErrorCode xmlns=\"http://www.microsoft.com/sql/reportingservices\">" + (f != null ? f.Code : "rsInternalError") +
                    "</ErrorCode></detail></soap:Fault>");
            }
            lock (Record)
            {
                Record.Add(string.Format("<Request Time=\"{0:o}\" Path=\"{1}\" SOAPAction=\"{2}\" Method=\"{3}\" Status=\"{4}\"><Cookie>{5}</Cookie><Body>{6}</Body></Request>",
                    DateTime.Now, Esc(path), Esc(action), Esc(method), status, Esc(ctx.Request.Headers["Cookie"] ?? ""), Esc(body)));
            }
            Write(ctx, status, "text/xml; charset=utf-8", reply);
        }

        static void Write(HttpListenerContext ctx, int status, string type, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = type;
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        static string Envelope(string header, string body)
        {
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">" +
                (header.Length > 0 ? "<soap:Header>" + header + "</soap:Header>" : "") + "<soap:Body>" + body + "</soap:Body></soap:Envelope>";
        }

        static string Arg(XmlElement call, string name)
        {
            foreach (XmlNode n in call.ChildNodes)
                if (n.LocalName.Equals(name, StringComparison.OrdinalIgnoreCase)) return n.InnerText;
            return null;
        }

        static CatalogItem Find(string path, string type = null)
        {
            CatalogItem item;
            if (path == null || !Catalog.TryGetValue(path.Length > 1 ? path.TrimEnd('/') : path, out item) || (type != null && item.Type != type))
                throw new SoapFault("rsItemNotFound", "The item '" + path + "' cannot be found.");
            return item;
        }

        static string Call(string method, XmlElement call, string executionId, HttpListenerContext ctx, out string headers)
        {
            headers = "";
            // This stub requires no session. A call without the sqlAuthCookie runs with an empty
            // user name, and a cookie that is not valid Base64 is ignored the same way. A report
            // server using forms authentication refuses such calls instead.
            var session = ctx.Request.Cookies["sqlAuthCookie"];
            string user = "";
            try { if (session != null) user = Encoding.UTF8.GetString(Convert.FromBase64String(session.Value)).Split('|')[0]; } catch (FormatException) { }
            switch (method)
            {
                case "ListChildren":
                {
                    var parent = Find(Arg(call, "Item") ?? Arg(call, "ItemPath"), "Folder");
                    bool recursive = string.Equals(Arg(call, "Recursive"), "true", StringComparison.OrdinalIgnoreCase);
                    var items = Catalog.Values.Where(i => i.Path != "/" && (recursive ? (parent.Path == "/" || i.Path.StartsWith(parent.Path + "/")) : i.Parent.Equals(parent.Path, StringComparison.OrdinalIgnoreCase)))
                        .OrderBy(i => i.Path);
                    return "<CatalogItems>" + string.Concat(items.Select(ItemXml)) + "</CatalogItems>";
                }
                case "GetItemType":
                {
                    CatalogItem item;
                    return "<Type>" + (Catalog.TryGetValue(Arg(call, "Item") ?? "", out item) ? item.Type : "Unknown") + "</Type>";
                }
                case "GetProperties":
                {
                    var item = Find(Arg(call, "Item"));
                    var all = new Dictionary<string, string>
                    {
                        { "ID", item.Id }, { "Name", item.Name }, { "Path", item.Path }, { "Type", item.Type }, { "Description", item.Description },
                        { "CreationDate", item.Created.ToString("o") }, { "ModifiedDate", item.Modified.ToString("o") }, { "CreatedBy", item.CreatedBy },
                        { "ModifiedBy", item.ModifiedBy }, { "Size", (item.Content == null ? 0 : item.Content.Length).ToString() }, { "Hidden", item.Hidden ? "True" : "False" }
                    };
                    if (item.MimeType != null) all["MimeType"] = item.MimeType;
                    foreach (var p in item.Properties) all[p.Key] = p.Value;
                    var asked = call.SelectNodes("*[local-name()='Properties']/*[local-name()='Property']/*[local-name()='Name']").Cast<XmlNode>().Select(n => n.InnerText).ToList();
                    var names = asked.Count > 0 ? asked.Where(all.ContainsKey) : all.Keys;
                    return "<Values>" + string.Concat(names.Select(n => "<Property><Name>" + n + "</Name><Value>" + Esc(all[n]) + "</Value></Property>")) + "</Values>";
                }
                case "GetReportDefinition":
                    return "<Definition>" + Convert.ToBase64String(Find(Arg(call, "Report"), "Report").Content) + "</Definition>";
                case "GetDataSourceContents":
                {
                    var d = new XmlDocument();
                    d.LoadXml(Encoding.UTF8.GetString(Find(Arg(call, "DataSource"), "DataSource").Content).TrimStart('\uFEFF'));
                    var sb = new StringBuilder("<Definition>");
                    foreach (XmlNode n in d.DocumentElement.ChildNodes)
                        if (n is XmlElement) sb.Append("<" + n.LocalName + ">" + Esc(n.InnerText == "True" || n.InnerText == "False" ? n.InnerText.ToLowerInvariant() : n.InnerText) + "</" + n.LocalName + ">");
                    return sb.Append("</Definition>").ToString();
                }
                case "CreateFolder":
                case "CreateReport":
                {
                    bool folder = method == "CreateFolder";
                    Create(call, ChildPath(call, folder ? "Folder" : "Report"), folder ? "Folder" : "Report", folder ? null : Convert.FromBase64String(Arg(call, "Definition") ?? ""), user);
                    return folder ? "" : "<Warnings />";
                }
                case "DeleteItem":
                {
                    var item = Find(Arg(call, "Item"));
                    lock (Catalog)
                    {
                        foreach (var key in Catalog.Keys.Where(k => k.Equals(item.Path, StringComparison.OrdinalIgnoreCase) || k.StartsWith(item.Path + "/", StringComparison.OrdinalIgnoreCase)).ToList())
                            Catalog.Remove(key);
                        Subscriptions.RemoveAll(x => !Catalog.ContainsValue(x.Report));
                    }
                    return "";
                }
                case "LogonUser":
                {
                    // The report server hands the credentials to its security extension, which checks them against the
                    // portal's membership (Catalog.cs); its session cookie names the user.
                    string name = Arg(call, "userName");
                    if (string.IsNullOrEmpty(name) || !ValidUser(name, Arg(call, "password") ?? ""))
                        throw new SoapFault("rsLogonFailed", "Logon failed.");
                    ctx.Response.AppendHeader("Set-Cookie", "sqlAuthCookie=" + Convert.ToBase64String(Encoding.UTF8.GetBytes(name + "|" + Guid.NewGuid())) + "; path=/; HttpOnly");
                    return "";
                }
                case "Logoff":
                    ctx.Response.AppendHeader("Set-Cookie", "sqlAuthCookie=; path=/; expires=Thu, 01 Jan 1970 00:00:00 GMT");
                    return "";
                case "LoadReport":
                case "LoadReportDefinition":
                {
                    var report = method == "LoadReport" ? Report(Arg(call, "Report")) : null;   // a linked report runs its link's definition
                    byte[] rdl = report != null ? (report.Link ?? report).Content : Convert.FromBase64String(Arg(call, "Definition") ?? "");
                    string id = Guid.NewGuid().ToString("N");
                    lock (Executions) { Executions[id] = rdl; lastExecution = id; }
                    headers = "<ExecutionHeader xmlns=\"" + Ns + "\"><ExecutionID>" + id + "</ExecutionID></ExecutionHeader>";
                    return ExecutionInfoXml(id, method == "LoadReport" ? Arg(call, "Report") : "") + (method == "LoadReportDefinition" ? "<warnings />" : "");
                }
                case "PrepareQuery":
                    return PrepareQuery(call);
                case "SetExecutionParameters":
                    // The real ReportExecution2005 service takes the execution from the
                    // ExecutionHeader. This stub falls back to the most recently loaded execution
                    // when the header is absent, so interleaved clients can act on each other's
                    // executions.
                    return SetExecutionParameters(call, executionId ?? lastExecution ?? "");
                case "Render":
                {
                    byte[] rdl;
                    lock (Executions)
                        if (!Executions.TryGetValue(executionId ?? lastExecution ?? "", out rdl))
                            throw new SoapFault("rsExecutionNotFound", "Execution '" + executionId + "' cannot be found.");
                    string format = (Arg(call, "Format") ?? "").ToUpperInvariant();
                    // The real server also renders through its other rendering extensions, such as
                    // PDF, Excel, Word, image and HTML. This stub refuses every format except CSV,
                    // XML and XAML, and its output is the first data set's raw field values, not
                    // the report's layout.
                    if (format != "CSV" && format != "XML" && format != "XAML")
                        throw new SoapFault("rsRenderingExtensionNotFound", "The rendering extension '" + format + "' is not available in this stand-in (CSV, XML and XAML are).");
                    string delimiter = ",";
                    var device = Arg(call, "DeviceInfo");
                    if (!string.IsNullOrEmpty(device))
                    {
                        var d = new XmlDocument { PreserveWhitespace = true }; // a tab as FieldDelimiter is whitespace
                        d.LoadXml(device);
                        var fd = d.SelectSingleNode("//FieldDelimiter");
                        if (fd != null && fd.InnerText.Length > 0) delimiter = fd.InnerText;
                    }
                    string id = executionId ?? lastExecution;
                    string text = format == "XAML" ? Xaml(RenderData(rdl, "CSV", "\t", id)) : RenderData(rdl, format, delimiter, id);
                    return "<Result>" + Convert.ToBase64String(Encoding.UTF8.GetBytes(text)) + "</Result><Extension>" + format.ToLowerInvariant() +
                        "</Extension><MimeType>" + (format == "CSV" ? "text/csv" : format == "XAML" ? "application/xaml+xml" : "text/xml") + "</MimeType><Encoding>utf-8</Encoding><Warnings /><StreamIds />";
                }
                default:
                    // Any operation not handled here or in Manage ends in an
                    // rsOperationNotSupported fault, even where the real ReportService2005
                    // endpoint implements it.
                    return Manage(method, call, user) ?? throw new SoapFault("rsOperationNotSupported", "The operation '" + method + "' is not supported by this report server stand-in.");
            }
        }

        static string ItemXml(CatalogItem i)
        {
            return "<CatalogItem><ID>" + i.Id + "</ID><Name>" + Esc(i.Name) + "</Name><Path>" + Esc(i.Path) + "</Path><Type>" + i.Type + "</Type>" +
                "<Size>" + (i.Content == null ? 0 : i.Content.Length) + "</Size><Description>" + Esc(i.Description) + "</Description><Hidden>" + Bool(i.Hidden) + "</Hidden><CreationDate>" +
                i.Created.ToString("o") + "</CreationDate><ModifiedDate>" + i.Modified.ToString("o") + "</ModifiedDate><CreatedBy>" + Esc(i.CreatedBy) + "</CreatedBy><ModifiedBy>" +
                Esc(i.ModifiedBy) + "</ModifiedBy>" + (i.MimeType != null ? "<MimeType>" + Esc(i.MimeType) + "</MimeType>" : "") +
                (i.ExecutionDate != null ? "<ExecutionDate>" + i.ExecutionDate.Value.ToString("o") + "</ExecutionDate>" : "") + "</CatalogItem>";
        }

        // Runs the report's first data set and writes its fields, one row a line.
        static string RenderData(byte[] rdlBytes, string format, string delimiter, string executionId)
        {
            var rdl = new XmlDocument { XmlResolver = null };
            rdl.LoadXml(Encoding.UTF8.GetString(rdlBytes).TrimStart('\uFEFF'));
            var dataSet = rdl.SelectSingleNode("//*[local-name()='DataSets']/*[local-name()='DataSet']");
            // A report without a data set renders as empty output in this stub. The real server
            // would still render the report's layout.
            if (dataSet == null) return "";
            string command = dataSet.SelectSingleNode("*[local-name()='Query']/*[local-name()='CommandText']").InnerText;
            string sourceName = dataSet.SelectSingleNode("*[local-name()='Query']/*[local-name()='DataSourceName']").InnerText;
            var source = rdl.SelectSingleNode("//*[local-name()='DataSources']/*[local-name()='DataSource'][@Name='" + sourceName.Replace("'", "") + "']");
            if (source == null) throw new SoapFault("rsDataSourceNotFound", "The data source '" + sourceName + "' cannot be found.");
            string connection = connectionOverride;
            var reference = source.SelectSingleNode("*[local-name()='DataSourceReference']");
            if (reference != null)
            {
                string p = reference.InnerText.StartsWith("/") ? reference.InnerText : "/" + reference.InnerText;
                var def = new XmlDocument();
                def.LoadXml(Encoding.UTF8.GetString(Find(p, "DataSource").Content).TrimStart('\uFEFF'));
                if (string.Equals(Text(def.DocumentElement, "Enabled"), "False", StringComparison.OrdinalIgnoreCase))
                    throw new SoapFault("rsDataSourceDisabled", "The data source '" + p + "' is disabled.");
                if (connection == null) connection = def.SelectSingleNode("//*[local-name()='ConnectString']").InnerText;
            }
            else if (connection == null)
            {
                connection = source.SelectSingleNode(".//*[local-name()='ConnectString']").InnerText;
            }
            var fields = dataSet.SelectNodes("*[local-name()='Fields']/*[local-name()='Field']").Cast<XmlElement>()
                .Select(f => new { Name = f.GetAttribute("Name"), Column = f.SelectSingleNode("*[local-name()='DataField']").InnerText }).ToList();
            var sb = new StringBuilder();
            try
            {
                using (var conn = new SqlConnection(connection))
                using (var cmd = new SqlCommand(command, conn))
                {
                    AddParameters(cmd, rdl, dataSet, executionId);
                    conn.Open();
                    using (var reader = cmd.ExecuteReader())
                    {
                        if (format == "CSV") sb.Append(string.Join(delimiter, fields.Select(f => f.Name))).Append("\r\n");
                        else sb.Append("<Report><" + dataSet.Attributes["Name"].Value + ">");
                        while (reader.Read())
                        {
                            var values = fields.Select(f => Convert.ToString(reader[f.Column], System.Globalization.CultureInfo.InvariantCulture)).ToList();
                            if (format == "CSV") sb.Append(string.Join(delimiter, values.Select(v => v.Contains(delimiter) || v.Contains("\"") ? "\"" + v.Replace("\"", "\"\"") + "\"" : v))).Append("\r\n");
                            else sb.Append("<Row" + string.Concat(fields.Select((f, i) => " " + XmlConvert.EncodeLocalName(f.Name) + "=\"" + Esc(values[i]) + "\"")) + " />");
                        }
                        if (format != "CSV") sb.Append("</" + dataSet.Attributes["Name"].Value + "></Report>");
                    }
                }
            }
            catch (SqlException ex)
            {
                throw new SoapFault("rsErrorExecutingCommand", "Query execution failed for dataset '" + dataSet.Attributes["Name"].Value + "'. " + ex.Message);
            }
            return sb.ToString();
        }

        static string Esc(string s)
        {
            return (s ?? "").Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;");
        }
    }
}
