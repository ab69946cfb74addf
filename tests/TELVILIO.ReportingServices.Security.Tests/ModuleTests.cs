/*
 * Runs the example report-server site in an ASP.NET application domain made by ApplicationHost and
 * pushes hand-built requests through HttpRuntime, reading back the status, the X-Report-User
 * header and any Set-Cookie. SiteHost.Create copies the site folder and the DLLs beside the test
 * assembly into a fresh temp folder, then hosts it there. SiteHost is a MarshalByRefObject, so the
 * tests call it through a proxy and every call runs inside the hosted domain. The xUnit class
 * fixture builds one host per test class, so all tests share that domain and any static state set
 * in it, such as the users given persistent cookies.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Web;
using System.Web.Hosting;
using System.Web.Security;
using Xunit;

namespace TELVILIO.ReportingServices.Security.Tests
{
    /// <summary>The example report-server site (site/: web.config with the module, Global.asax, the web service) in System.Web's hosting.</summary>
    public class SiteHost : MarshalByRefObject
    {
        /// <summary>
        /// Feeds a fixed verb, path, cookie, SOAPAction and UTF-8 body to the pipeline and records
        /// the status and response headers in fields that Send reads once ProcessRequest returns.
        /// </summary>
        class Request : SimpleWorkerRequest
        {
            readonly string m_path, m_verb, m_cookie, m_soapAction;
            readonly byte[] m_body;
            /// <summary>
            /// Case-insensitive, so a lookup of "Set-Cookie" matches whatever casing the runtime
            /// sends.
            /// </summary>
            public readonly Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            /// <summary>
            /// Stays 0 if the runtime never sends a status.
            /// </summary>
            public int Status;

            public readonly StringWriter Output;

            /// <summary>
            /// The base constructor wants a page relative to the application root, so the leading
            /// slash is trimmed there; GetUriPath and GetFilePath still report the full path.
            /// </summary>
            public Request(string path, string query, string verb, string cookie, string soapAction, string body, StringWriter output)
                : base(path.TrimStart('/'), query, output)
            {
                Output = output;
                m_path = path; m_verb = verb; m_cookie = cookie; m_soapAction = soapAction;
                // A null body becomes an empty array, so GetKnownRequestHeader can test Length and
                // send no content type or length for a GET.
                m_body = body == null ? new byte[0] : Encoding.UTF8.GetBytes(body);
            }

            public override string GetUriPath() { return m_path; }
            public override string GetFilePath() { return m_path; }
            public override string GetPathInfo() { return ""; }
            public override string GetHttpVerbName() { return m_verb; }
            /// <summary>
            /// With the whole body preloaded, the runtime has no need to read more of the entity
            /// from the request.
            /// </summary>
            public override byte[] GetPreloadedEntityBody() { return m_body; }
            public override bool IsEntireEntityBodyIsPreloaded() { return true; }
            public override void SendStatus(int statusCode, string statusDescription) { Status = statusCode; }
            /// <summary>
            /// Converts the runtime's header index to its name through the base class helper so
            /// tests can look headers up by name.
            /// </summary>
            public override void SendKnownResponseHeader(int index, string value) { Headers[GetKnownResponseHeaderName(index)] = value; }
            public override void SendUnknownResponseHeader(string name, string value)
            {
                string prior;
                // Repeats are joined rather than overwritten: two Set-Cookie values "a" and "b"
                // are stored as "a\nb", so checks such as Contains("expires=") see every cookie
                // sent.
                Headers[name] = Headers.TryGetValue(name, out prior) ? prior + "\n" + value : value;
            }
            public override string GetUnknownRequestHeader(string name)
            {
                // SOAPAction is the only unknown header answered; all others read as absent.
                return string.Equals(name, "SOAPAction", StringComparison.OrdinalIgnoreCase) ? m_soapAction : null;
            }

            public override string[][] GetUnknownRequestHeaders()
            {
                return m_soapAction == null ? new string[0][] : new[] { new[] { "SOAPAction", m_soapAction } };
            }

            public override string GetKnownRequestHeader(int index)
            {
                switch (index)
                {
                    case HeaderCookie: return m_cookie;
                    // Content type and length are sent only with a body, so a GET carries neither
                    // header.
                    case HeaderContentType: return m_body.Length > 0 ? "text/xml; charset=utf-8" : null;
                    case HeaderContentLength: return m_body.Length > 0 ? m_body.Length.ToString() : null;
                    default: return null;
                }
            }
        }

        /// <summary>
        /// A new GUID-named folder for each host keeps hosts from sharing files. The DLLs copied
        /// into bin are what the hosted site loads its code from.
        /// </summary>
        public static SiteHost Create()
        {
            string site = Path.Combine(Path.GetTempPath(), "rs-forms-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(site, "bin"));
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            foreach (string f in Directory.GetFiles(Path.Combine(bin, "site")))
                File.Copy(f, Path.Combine(site, Path.GetFileName(f)));
            foreach (string f in Directory.GetFiles(bin, "*.dll"))
                File.Copy(f, Path.Combine(site, "bin", Path.GetFileName(f)));
            // Returns a proxy to a SiteHost created inside the new application domain, whose
            // virtual root "/" maps to the temp folder.
            return (SiteHost)ApplicationHost.CreateApplicationHost(typeof(SiteHost), "/", site);
        }

        /// <summary>Sends a request through the pipeline; returns the status, the user the site saw and the forms cookie set.</summary>
        public string[] Send(string path, string query, string verb = "GET", string cookie = null, string soapAction = null, string body = null)
        {
            var request = new Request(path, query, verb, cookie, soapAction, body, new StringWriter());
            HttpRuntime.ProcessRequest(request);
            string user, setCookie;
            request.Headers.TryGetValue("X-Report-User", out user);
            request.Headers.TryGetValue("Set-Cookie", out setCookie);
            // Index 0 is the status as text, 1 the user header or null, 2 the Set-Cookie value or
            // null.
            return new[] { request.Status.ToString(), user, setCookie };
        }

        public string FormsCookie(string userName)
        {
            // Runs in the hosted domain, so the cookie is named and encrypted with the site's
            // forms settings; false makes it a session cookie.
            HttpCookie cookie = FormsAuthentication.GetAuthCookie(userName, false);
            return cookie.Name + "=" + cookie.Value;
        }

        public void PersistCookieOf(string userName)
        {
            // Changes static state in the hosted domain. The entry stays for the life of the
            // fixture, so later tests in this class still see the user listed.
            AuthenticationUtilities.UserNamesWithPersistantCookie.Add(userName);
        }
    }

    public class ModuleTests : IClassFixture<ModuleTests.Site>
    {
        public class Site { public readonly SiteHost Host = SiteHost.Create(); }

        const string Ns = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices";
        readonly SiteHost m_site;

        public ModuleTests(Site site)
        {
            m_site = site.Host;
        }

        [Fact]
        public void FormsCookieMakesTheRequestRunAsItsUser()
        {
            // Both requests go to the same page; only the forms cookie differs.
            Assert.Equal("alice", m_site.Send("/ReportServer/Pages/Folder.aspx", "", cookie: m_site.FormsCookie("alice"))[1]);
            Assert.Equal("(anonymous)", m_site.Send("/ReportServer/Pages/Folder.aspx", "")[1]);
        }

        [Fact]
        public void UnreadableFormsCookieLeavesTheRequestAnonymous()
        {
            // The value can't be decrypted as a forms ticket, so no user is attached.
            Assert.Equal("(anonymous)", m_site.Send("/ReportServer/Pages/Folder.aspx", "", cookie: "sqlAuthCookie=stale")[1]);
        }

        [Fact]
        public void RenderAddressWithASessionRunsAsGuest()
        {
            // The render with rs:SessionID and the ReportBuilder application path run as guest;
            // the same render without a session stays anonymous.
            Assert.Equal("guest", m_site.Send("/ReportServer", "%2fSales%2fSummary&rs:Command=Render&rs:SessionID=s1")[1]);
            Assert.Equal("guest", m_site.Send("/ReportServer/ReportBuilder/ReportBuilder.application", "")[1]);
            Assert.Equal("(anonymous)", m_site.Send("/ReportServer", "%2fSales%2fSummary&rs:Command=Render")[1]);
        }

        [Fact]
        public void WsdlRequestRunsAsGuestButSoapCallsDoNot()
        {
            string[] wsdl = m_site.Send("/ReportService2005.asmx", "wsdl");
            Assert.Equal("200", wsdl[0]);
            Assert.Equal("guest", wsdl[1]);
            // A SOAP call without a cookie gets no guest identity, unlike the wsdl request above.
            Assert.Equal("(anonymous)", m_site.Send("/ReportService2005.asmx", "", "POST", soapAction: "\"" + Ns + "/ListChildren\"", body: "<x/>")[1]);
        }

        /// <summary>
        /// The arguments are pasted into the envelope as they are, so tests pass plain values that
        /// need no XML escaping.
        /// </summary>
        string[] LogonUser(string userName, string password)
        {
            return m_site.Send("/ReportService2005.asmx", "", "POST", soapAction: "\"" + Ns + "/LogonUser\"", body:
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
                "<LogonUser xmlns=\"" + Ns + "\"><userName>" + userName + "</userName><password>" + password + "</password><authority /></LogonUser></soap:Body></soap:Envelope>");
        }

        [Fact]
        public void LogonUserMakesTheCookiePersistentForListedUsers()
        {
            // Must come before the logon, because the site consults the list when it writes the
            // cookie.
            m_site.PersistCookieOf("alice");
            string persistent = LogonUser("alice", "Example-Passw0rd")[2];
            string session = LogonUser("bob", "Example-Passw0rd")[2];
            Assert.StartsWith("sqlAuthCookie=", persistent);
            // Only the listed user's cookie carries an expiry; the other is a session cookie.
            Assert.Contains("expires=", persistent);
            Assert.StartsWith("sqlAuthCookie=", session);
            Assert.DoesNotContain("expires=", session);
        }

        [Fact]
        public void LogonUserRefusesAWrongPasswordAndAnEmptyName()
        {
            foreach (string[] refused in new[] { LogonUser("alice", "p"), LogonUser("", "") })
            {
                // A refusal comes back as status 500. Any Set-Cookie may at most clear
                // sqlAuthCookie: "sqlAuthCookie=;" does not match the pattern, but a non-empty
                // value does. A missing header counts as an empty string.
                Assert.Equal("500", refused[0]);
                Assert.DoesNotMatch("sqlAuthCookie=[^;]", refused[2] ?? "");
            }
        }
    }
}
