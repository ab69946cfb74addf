/*
 * Sends XMLA Discover and Execute requests as SOAP posts over HTTP and hands each answer to a
 * caller's delegate, and declares the page interface that this code depends on. Static helpers
 * build the envelopes and their PropertyList and RestrictionList contents as strings. Send posts
 * asynchronously, records the request in a shared pending list so Abort can cancel it, and parses
 * the reply, turning a SOAP fault or XMLA exception into an error. Done then runs on the caller's
 * synchronization context: it marks the page's request completed, reports any error to the page,
 * and invokes the callback. Local-cube instances with a page route both calls to the page instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace SilverlightOlap
{
    /// <summary>
    /// What the analysis view and the dashboards need from their host page.
    /// </summary>
    public interface IMainPage
    {
        AppOptions appOptions { get; set; }
        bool OptionsInited { get; set; }
        bool CannotPlay { get; set; }
        bool Sessionless { get; set; }
        bool LastRequestCompleted { get; set; }
        /// <summary>
        /// Done calls this with index 0 for every failed HTTP request.
        /// </summary>
        void ErrorOccurred(string error, int index);
        void BuildAndExecuteMdx();
        void Log(string message);
        void LocalCubeDiscover(object xmlaRequest, string strRequestType, string strRestrictions, string strProperties, string strHeader, object sender, Delegate callBack);
        void LocalCubeExecute(object request, string strCommand, object sender, Delegate callBack);
        void SetAllFilterTooltip();
        void AdjustAutoFilter(object sender);
        string EncodeXml(string s);
        string DecodeXml(string s);
    }

    /// <summary>
    /// XMLA over HTTP: Discover and Execute as SOAP posts to the XMLA endpoint (the portal's gateway
    /// XmlaWebService/XmlaWebService.aspx, or an analysis server's msmdpump), answered through a
    /// ProcessXmlaResultsDelegate with state { this, XDocument of the answer (null on error), sender }.
    /// A local cube's requests go to the page (IMainPage.LocalCubeDiscover/LocalCubeExecute) instead.
    /// </summary>
    public class Xmla
    {
        /// <summary>
        /// Callbacks take a single object[] argument.
        /// </summary>
        public delegate void ProcessXmlaResultsDelegate(object[] state);

        public const string XmlaNamespace = "urn:schemas-microsoft-com:xml-analysis";
        public static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        /// <summary>
        /// Rows matches row elements in this namespace, which is the XMLA namespace with ":rowset"
        /// appended.
        /// </summary>
        public static readonly XNamespace Rowset = XmlaNamespace + ":rowset";
        public static readonly XNamespace MdDataSet = XmlaNamespace + ":mddataset";
        /// <summary>
        /// Fault looks up Error elements in this namespace.
        /// </summary>
        static readonly XNamespace Exception = XmlaNamespace + ":exception";

        /// <summary>Locale sent as LocaleIdentifier ("" or "0": the server's).</summary>
        public static string LocaleID = "";
        /// <summary>CustomData sent with each request ("": the gateway puts in the signed-in user).</summary>
        public static string CustomData = "";
        /// <summary>The cookies of the host's session (the portal's sign-in), used by the client HTTP stack.</summary>
        public static CookieContainer CookieContainer;
        /// <summary>
        /// When true, Send leaves cookies to the browser; when false, it attaches CookieContainer
        /// if one is set.
        /// </summary>
        public static bool UseBrowserHttpStack = true;
        /// <summary>
        /// Shared by all instances and touched from response threads, so every access locks the
        /// list itself.
        /// </summary>
        static readonly List<HttpWebRequest> Pending = new List<HttpWebRequest>();

        readonly string url;
        readonly IMainPage page;
        readonly bool isLocalCube;
        /// <summary>
        /// When false, a failed request is still reported to the page but the callback is skipped.
        /// </summary>
        public bool CallBackOnError = true;
        /// <summary>
        /// Set before the request is created, so it holds the envelope even when creation fails;
        /// local-cube calls do not change it.
        /// </summary>
        public string LastRequest { get; private set; }

        public Xmla(string url, IMainPage page, bool isLocalCube)
        {
            this.url = url;
            this.page = page;
            this.isLocalCube = isLocalCube;
        }

        /// <summary>Cancels every request still waiting for its answer.</summary>
        public static void Abort()
        {
            HttpWebRequest[] all;
            lock (Pending) { all = Pending.ToArray(); Pending.Clear(); }
            // Aborts outside the lock. An aborted request's EndGetResponse throws, so its callback
            // still runs, carrying that error.
            foreach (var r in all) r.Abort();
        }

        public void Discover(string requestType, string restrictions, string properties, string header, object sender, Delegate callBack)
        {
            // Both conditions must hold; a local-cube instance without a page falls through to
            // HTTP.
            if (isLocalCube && page != null)
                page.LocalCubeDiscover(this, requestType, restrictions, properties, header, sender, callBack);
            else
                Send(DiscoverEnvelope(requestType, restrictions, properties, header), "Discover", sender, callBack);
        }

        /// <summary>statement is XML-encoded already (EncodeXml).</summary>
        public void Execute(string statement, string properties, string header, object sender, Delegate callBack)
        {
            if (isLocalCube && page != null)
                page.LocalCubeExecute(this, statement, sender, callBack);
            else
                Send(ExecuteEnvelope(statement, properties, header), "Execute", sender, callBack);
        }

        public static string DiscoverEnvelope(string requestType, string restrictions, string properties, string header)
        {
            // Restrictions and properties are inserted as raw XML, so callers pass the output of
            // Restrictions and Properties or text that is already encoded.
            return "<soap:Envelope xmlns:soap=\"" + Soap.NamespaceName + "\">" + Header(header) + "<soap:Body><Discover xmlns=\"" + XmlaNamespace + "\">" +
                "<RequestType>" + requestType + "</RequestType><Restrictions><RestrictionList>" + restrictions + "</RestrictionList></Restrictions>" +
                "<Properties><PropertyList>" + properties + "</PropertyList></Properties></Discover></soap:Body></soap:Envelope>";
        }

        public static string ExecuteEnvelope(string statement, string properties, string header)
        {
            return "<soap:Envelope xmlns:soap=\"" + Soap.NamespaceName + "\">" + Header(header) + "<soap:Body><Execute xmlns=\"" + XmlaNamespace + "\">" +
                "<Command><Statement>" + statement + "</Statement></Command>" +
                "<Properties><PropertyList>" + properties + "</PropertyList></Properties></Execute></soap:Body></soap:Envelope>";
        }

        static string Header(string header)
        {
            return string.IsNullOrEmpty(header) ? "" : "<soap:Header>" + header + "</soap:Header>";
        }

        /// <summary>The PropertyList of a request on a catalog: Catalog, the locale, CustomData and, for
        /// Execute, the multidimensional format.</summary>
        public static string Properties(string catalog, bool execute, int timeout = 0)
        {
            var sb = new StringBuilder();
            if (!string.IsNullOrEmpty(catalog)) sb.Append("<Catalog>").Append(EncodeXml(catalog)).Append("</Catalog>");
            // "0" counts as unset, like the empty string, so no LocaleIdentifier is sent.
            if (!string.IsNullOrEmpty(LocaleID) && LocaleID != "0") sb.Append("<LocaleIdentifier>").Append(LocaleID).Append("</LocaleIdentifier>");
            if (!string.IsNullOrEmpty(CustomData)) sb.Append("<CustomData>").Append(EncodeXml(CustomData)).Append("</CustomData>");
            // Execute asks for a multidimensional dataset with tuple-format axes; Discover asks
            // for tabular rows.
            if (execute) sb.Append("<Content>Data</Content><Format>Multidimensional</Format><AxisFormat>TupleFormat</AxisFormat>");
            else sb.Append("<Format>Tabular</Format>");
            if (timeout > 0) sb.Append("<Timeout>").Append(timeout).Append("</Timeout>");
            return sb.ToString();
        }

        /// <summary>A RestrictionList's content from name/value pairs; empty values are left out.</summary>
        public static string Restrictions(params string[] nameValues)
        {
            var sb = new StringBuilder();
            // Reads pairs two at a time, ignoring an odd trailing name; e.g. ("CATALOG_NAME",
            // "Sales", "CUBE_NAME", "") yields only <CATALOG_NAME>Sales</CATALOG_NAME>. Names are
            // not encoded.
            for (int i = 0; i + 1 < nameValues.Length; i += 2)
                if (!string.IsNullOrEmpty(nameValues[i + 1]))
                    sb.Append('<').Append(nameValues[i]).Append('>').Append(EncodeXml(nameValues[i + 1])).Append("</").Append(nameValues[i]).Append('>');
            return sb.ToString();
        }

        /// <summary>The rows of a Discover answer (rowset), each as column name to value.</summary>
        public static List<Dictionary<string, string>> Rows(XDocument answer)
        {
            // Rows are matched anywhere in the document; when a row repeats a column name, the
            // first element's value is kept.
            return answer.Descendants(Rowset + "row")
                .Select(r => r.Elements().GroupBy(e => e.Name.LocalName).ToDictionary(g => g.Key, g => g.First().Value))
                .ToList();
        }

        /// <summary>The error an answer carries (SOAP fault or XMLA exception), or null.</summary>
        public static string Fault(XDocument answer)
        {
            var fault = answer.Descendants(Soap + "Fault").FirstOrDefault();
            if (fault != null)
            {
                var text = fault.Descendants().FirstOrDefault(e => e.Name.LocalName == "faultstring");
                // A nested Error with a non-empty Description wins over the faultstring, and the
                // fault's whole XML is the last resort.
                var error = fault.Descendants().FirstOrDefault(e => e.Name.LocalName == "Error" && e.Attribute("Description") != null && e.Attribute("Description").Value != "");
                return error != null ? error.Attribute("Description").Value : text != null ? text.Value : fault.ToString();
            }
            var ex = answer.Descendants(Exception + "Error").FirstOrDefault();
            if (ex != null) return ex.Attribute("Description") != null ? ex.Attribute("Description").Value : ex.ToString();
            return null;
        }

        public static string EncodeXml(string s)
        {
            if (string.IsNullOrEmpty(s)) return s;
            // "&" is replaced first so the entities added afterwards are not escaped again.
            return s.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("'", "&apos;").Replace("\"", "&quot;");
        }

        public static string DecodeXml(string s)
        {
            if (string.IsNullOrEmpty(s)) return s;
            // "&amp;" is replaced last so that "&amp;lt;" decodes to "&lt;" rather than "<".
            return s.Replace("&lt;", "<").Replace("&gt;", ">").Replace("&apos;", "'").Replace("&quot;", "\"").Replace("&amp;", "&");
        }

        void Send(string envelope, string method, object sender, Delegate callBack)
        {
            LastRequest = envelope;
            // Captured on the calling thread so Done can post back to it; when it is null, the
            // callback runs on the response thread.
            var context = SynchronizationContext.Current;
            HttpWebRequest request;
            try
            {
                request = (HttpWebRequest)WebRequest.Create(new Uri(url, UriKind.RelativeOrAbsolute));
                if (!UseBrowserHttpStack && CookieContainer != null) request.CookieContainer = CookieContainer;
                request.Method = "POST";
                request.ContentType = "text/xml; charset=utf-8";
                request.Headers["SOAPAction"] = XmlaNamespace + ":" + method;
            }
            catch (System.Exception ex)
            {
                // A bad URL or failed request setup goes through the same Done path without ever
                // entering Pending.
                Done(context, null, sender, callBack, ex);
                return;
            }
            lock (Pending) Pending.Add(request);
            // Done sets this back to true, whether or not the request succeeded.
            if (page != null) page.LastRequestCompleted = false;
            byte[] body = Encoding.UTF8.GetBytes(envelope);
            request.BeginGetRequestStream(ar =>
            {
                try
                {
                    // The body must be fully written and the stream closed before the response is
                    // requested.
                    using (var s = request.EndGetRequestStream(ar)) s.Write(body, 0, body.Length);
                    request.BeginGetResponse(ar2 =>
                    {
                        XDocument answer = null;
                        System.Exception error = null;
                        try
                        {
                            using (var response = request.EndGetResponse(ar2))
                            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                                answer = XDocument.Parse(reader.ReadToEnd().TrimStart('\uFEFF'));
                            string fault = Fault(answer);
                            // A fault becomes the error and the document is dropped, so a callback
                            // never gets both.
                            if (fault != null) { error = new InvalidOperationException(fault); answer = null; }
                        }
                        catch (System.Exception ex) { error = ex; }
                        // The request is removed before Done runs, so Abort no longer sees a
                        // finished request.
                        lock (Pending) Pending.Remove(request);
                        Done(context, answer, sender, callBack, error);
                    }, null);
                }
                catch (System.Exception ex)
                {
                    lock (Pending) Pending.Remove(request);
                    Done(context, null, sender, callBack, ex);
                }
            }, null);
        }

        void Done(SynchronizationContext context, XDocument answer, object sender, Delegate callBack, System.Exception error)
        {
            SendOrPostCallback run = _ =>
            {
                if (page != null) page.LastRequestCompleted = true;
                if (error != null && page != null) page.ErrorOccurred(error.Message, 0);
                // DynamicInvoke takes an argument list, so the state array { this, answer, sender,
                // error } is wrapped as its single argument.
                if (callBack != null && (error == null || CallBackOnError))
                    callBack.DynamicInvoke(new object[] { new object[] { this, answer, sender, error } });
            };
            // Posting keeps page and UI updates on the thread that called Send.
            if (context != null) context.Post(run, null); else run(null);
        }
    }
}
