/*
 * Signs in as the administrator and calls the site's Dispatch and DispatchSoapRequest relay
 * methods, parsing the XML text each one returns. After each call it reads the report server's
 * recorded requests to check the method, path and forms cookie that arrived there. LastReceived
 * takes only the newest record, so each check must come directly after its own relay call.
 */
using System;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using Xunit;

namespace BIPortal.Tests
{
    /// <summary>
    /// Services/ReportServerService.asmx relays SOAP calls to the report server at SSRSEndpoint with the caller's
    /// forms cookie; read back from what the report-server stand-in received (GET /_requests on 127.0.0.1:8081).
    /// </summary>
    [Collection("BIPortal site")]
    public class ReportServerRelayTests
    {
        /// <summary>
        /// The port comes from BIPORTAL_RS_PORT and defaults to 8081; the trailing slash lets paths
        /// be appended directly.
        /// </summary>
        static readonly string ReportServer = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("BIPORTAL_RS_PORT") ?? "8081") + "/ReportServer/";
        /// <summary>
        /// The namespace of the CatalogItem and Property elements read from the replies, and the
        /// prefix of the SOAPAction sent for GetProperties.
        /// </summary>
        static readonly XNamespace Rs = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices";
        readonly SiteFixture _site;
        public ReportServerRelayTests(SiteFixture site) { _site = site; }

        /// <summary>
        /// Last throws InvalidOperationException when no Request element has been recorded yet.
        /// </summary>
        static XElement LastReceived()
        {
            using (var web = new WebClient())
                return XDocument.Parse(web.DownloadString(ReportServer + "_requests")).Root.Elements("Request").Last();
        }

        [Fact]
        public void Dispatch_and_DispatchSoapRequest_forward_the_call_and_the_forms_cookie()
        {
            // Call needs a namespace for this service, which Namespaces does not list, and the
            // entry stays in the static dictionary for later tests.
            PortalClient.Namespaces["ReportServerService"] = "http://teltatia.example/";
            var admin = _site.LoggedIn(SiteFixture.AdminUser, SiteFixture.AdminPassword);
            // The name=value form in which the cookie is expected inside the forwarded Cookie
            // header.
            string cookie = ".SilverlightBI_ASPXAUTH=" + admin.AuthCookie();

            // The method body is passed as percent-escaped XML text, and the result is itself XML
            // text, which is parsed again below.
            string list = admin.Call("ReportServerService", "Dispatch", ("methodName", "ListChildren"),
                ("methodParameters", Uri.EscapeDataString("<Item>/Sales</Item><Recursive>false</Recursive>"))).Text("DispatchResult");
            var items = XDocument.Parse(list).Descendants(Rs + "CatalogItem").ToList();
            Assert.Contains(items, i => i.Element(Rs + "Path").Value == "/Sales/Customers" && i.Element(Rs + "Type").Value == "Report");
            var received = LastReceived();
            Assert.Equal("ListChildren", received.Attribute("Method").Value);
            // Only the path is compared, so the form of host the relay uses does not matter.
            Assert.Equal(new Uri(ReportServer + "ReportService2005.asmx").AbsolutePath, received.Attribute("Path").Value);
            Assert.Contains(cookie, received.Element("Cookie").Value);

            // A complete envelope that DispatchSoapRequest receives as soapPayload, with all three
            // arguments percent-escaped.
            string envelope = "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><GetProperties xmlns=\"" + Rs.NamespaceName +
                "\"><Item>/Sales/Customers</Item><Properties><Property><Name>Type</Name></Property></Properties></GetProperties></soap:Body></soap:Envelope>";
            string props = admin.Call("ReportServerService", "DispatchSoapRequest", ("remoteUrl", Uri.EscapeDataString(ReportServer + "ReportService2005.asmx")),
                ("soapAction", Uri.EscapeDataString(Rs.NamespaceName + "/GetProperties")), ("soapPayload", Uri.EscapeDataString(envelope))).Text("DispatchSoapRequestResult");
            var property = XDocument.Parse(props).Descendants(Rs + "Property").Single();
            Assert.Equal("Report", property.Element(Rs + "Value").Value);
            received = LastReceived();
            Assert.Equal("GetProperties", received.Attribute("Method").Value);
            Assert.Contains(cookie, received.Element("Cookie").Value);

            // Another server than SSRSEndpoint's is not called.
            Assert.Equal("", admin.Call("ReportServerService", "DispatchSoapRequest", ("remoteUrl", "http://127.0.0.2:8081/ReportServer/ReportService2005.asmx"),
                ("soapAction", "x"), ("soapPayload", Uri.EscapeDataString(envelope))).Text("DispatchSoapRequestResult"));
        }
    }
}
