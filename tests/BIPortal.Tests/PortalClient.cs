/*
 * Builds SOAP 1.1 envelopes for the site's .asmx web methods and plain GET or form requests for
 * its pages. Every request made by one instance sends and stores cookies in the same Cookies jar,
 * so a Login made through Call signs in the later Page and Call requests of that client. Call
 * turns its arguments into elements through ToElement, posts the envelope, raises any SOAP fault
 * as an exception and wraps the one response element in a SoapResult. Page returns status,
 * Location, Set-Cookie and body in a PageResult, without following redirects and without throwing
 * on error statuses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace BIPortal.Tests
{
    /// <summary>
    /// A browser-like client of the site: SOAP 1.1 calls of the .asmx services and page requests,
    /// sharing one cookie jar.
    /// </summary>
    public class PortalClient
    {
        static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        /// <summary>
        /// Maps a service name to the XML namespace of its methods, and Call throws
        /// KeyNotFoundException for a name that is not listed. The dictionary is static and public,
        /// so an entry added by one test stays for every later client in the run. Each namespace
        /// here ends in a slash, which the SOAPAction built in Call relies on.
        /// </summary>
        public static readonly Dictionary<string, string> Namespaces = new Dictionary<string, string>
        {
            { "AuthenticationService", "http://services.example/" },
            { "MembershipService", "http://teltatia.com/" },
            { "RoleService", "http://teltatia.com/" },
            { "SqlStorageDataService", "http://teltatia.com/" },
        };

        public string BaseUrl { get; }
        public CookieContainer Cookies { get; } = new CookieContainer();

        /// <summary>
        /// BaseUrl is joined to paths with no separator added, so it must end in a slash, as
        /// SiteFixture's does.
        /// </summary>
        public PortalClient(string baseUrl) { BaseUrl = baseUrl; }

        /// <summary>Calls a web method of Services/{service}.asmx and returns its response element.</summary>
        public SoapResult Call(string service, string method, params (string Name, object Value)[] args)
        {
            XNamespace ns = Namespaces[service];
            var call = new XElement(ns + method, args.Select(a => ToElement(ns, a.Name, a.Value)));
            var envelope = new XDocument(new XElement(Soap + "Envelope", new XElement(Soap + "Body", call)));
            var request = (HttpWebRequest)WebRequest.Create(BaseUrl + "Services/" + service + ".asmx");
            request.Method = "POST";
            request.ContentType = "text/xml; charset=utf-8";
            // The action is the namespace text followed directly by the method name, wrapped in
            // double quotes; for example, a namespace ending in "/" and the method Login give that
            // namespace + "Login".
            request.Headers["SOAPAction"] = "\"" + ns.NamespaceName + method + "\"";
            request.CookieContainer = Cookies;
            byte[] body = Encoding.UTF8.GetBytes(envelope.ToString(SaveOptions.DisableFormatting));
            using (var s = request.GetRequestStream()) s.Write(body, 0, body.Length);
            // Error statuses such as 500 still yield their body here, so a fault document is
            // parsed and reported below rather than surfacing as a WebException.
            string text = ReadAll(request);
            var doc = XDocument.Parse(text);
            var fault = doc.Descendants(Soap + "Fault").FirstOrDefault();
            if (fault != null) throw new InvalidOperationException("SOAP fault: " + fault);
            // Single throws unless exactly one {method}Response element exists in the service
            // namespace, which also catches a wrong Namespaces entry.
            return new SoapResult(doc.Descendants(ns + (method + "Response")).Single(), ns);
        }

        /// <summary>
        /// Turns one argument into an element in the service namespace. Null becomes an empty
        /// element. A bool becomes lowercase "true" or "false", because bool.ToString gives "True".
        /// A string array becomes one string child per item. Any other value is formatted with the
        /// invariant culture, so 1.5 is sent as "1.5" on any locale.
        /// </summary>
        static XElement ToElement(XNamespace ns, string name, object value)
        {
            if (value == null) return new XElement(ns + name);
            // Only the children of a passed element are copied, not its attributes or text.
            // Children without a namespace are moved into the service namespace with their
            // content; namespaced children are kept as they are.
            if (value is XElement x) return new XElement(ns + name, x.Elements().Select(e => e.Name.Namespace == XNamespace.None ? new XElement(ns + e.Name.LocalName, e.Nodes()) : e));
            if (value is bool b) return new XElement(ns + name, b ? "true" : "false");
            if (value is string[] list) return new XElement(ns + name, list.Select(v => new XElement(ns + "string", v)));
            return new XElement(ns + name, Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>GET or POST (form fields) a page; redirects are not followed.</summary>
        public PageResult Page(string path, IDictionary<string, string> form = null)
        {
            var request = (HttpWebRequest)WebRequest.Create(BaseUrl + path);
            request.CookieContainer = Cookies;
            // Redirects are returned as they are, so a test can read the 302 status and its
            // Location.
            request.AllowAutoRedirect = false;
            if (form != null)
            {
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                // Keys and values are percent-encoded with EscapeDataString, and a null value is
                // sent as an empty field.
                string data = string.Join("&", form.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value ?? "")));
                byte[] body = Encoding.UTF8.GetBytes(data);
                using (var s = request.GetRequestStream()) s.Write(body, 0, body.Length);
            }
            HttpWebResponse response;
            // An HTTP error status is returned as a PageResult; only failures that bring no
            // response at all still throw.
            try { response = (HttpWebResponse)request.GetResponse(); }
            catch (WebException e) when (e.Response != null) { response = (HttpWebResponse)e.Response; }
            using (response)
            using (var reader = new StreamReader(response.GetResponseStream()))
                return new PageResult((int)response.StatusCode, response.Headers["Location"], response.Headers["Set-Cookie"], reader.ReadToEnd());
        }

        /// <summary>Posts a page back as a browser would: its hidden fields plus the given fields.</summary>
        public PageResult PostBack(string path, PageResult page, IDictionary<string, string> fields)
        {
            var form = new Dictionary<string, string>();
            // Matches only hidden inputs whose attributes appear in exactly this order with double
            // quotes. Values are HTML-decoded because the page encodes them.
            foreach (Match m in Regex.Matches(page.Body, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
                form[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value);
            // The given fields are applied after the hidden ones, so they replace a hidden field
            // of the same name.
            foreach (var f in fields) form[f.Key] = f.Value;
            return Page(path, form);
        }

        public string AuthCookie()
        {
            // Returns null while the jar holds no forms cookie for the base URL, that is, before a
            // successful Login.
            var c = Cookies.GetCookies(new Uri(BaseUrl))[".SilverlightBI_ASPXAUTH"];
            return c == null ? null : c.Value;
        }

        static string ReadAll(HttpWebRequest request)
        {
            HttpWebResponse response;
            try { response = (HttpWebResponse)request.GetResponse(); }
            catch (WebException e) when (e.Response != null) { response = (HttpWebResponse)e.Response; }
            using (response)
            using (var reader = new StreamReader(response.GetResponseStream()))
                return reader.ReadToEnd();
        }
    }

    public class SoapResult
    {
        public XElement Element { get; }
        readonly XNamespace _ns;
        public SoapResult(XElement element, XNamespace ns) { Element = element; _ns = ns; }
        public XElement Get(string name) => Element.Element(_ns + name);
        public string Text(string name) => Get(name)?.Value;
        /// <summary>
        /// A missing element counts as false; text that is present but not a boolean makes
        /// bool.Parse throw FormatException.
        /// </summary>
        public bool Bool(string name) => Get(name) != null && bool.Parse(Get(name).Value);
        /// <summary>
        /// A missing element gives an empty array rather than null.
        /// </summary>
        public string[] Strings(string name) => Get(name)?.Elements().Select(e => e.Value).ToArray() ?? new string[0];
        /// <summary>A field of a returned object, e.g. Field("GetUser2Result", "Email").</summary>
        public string Field(string name, string field) => Get(name)?.Element(_ns + field)?.Value;
        /// <summary>
        /// Exposed so callers can look up elements nested deeper than Get reaches.
        /// </summary>
        public XNamespace Ns => _ns;
    }

    public class PageResult
    {
        public int Status { get; }
        public string Location { get; }
        public string SetCookie { get; }
        public string Body { get; }
        public PageResult(int status, string location, string setCookie, string body)
        { Status = status; Location = location; SetCookie = setCookie; Body = body; }
    }
}
