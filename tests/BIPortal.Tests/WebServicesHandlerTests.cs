/*
 * Posts raw requests to the site's .asmx services and checks the status and body they return. Post
 * sends a UTF-8 body with an optional SOAPAction header. It reads error-status responses out of
 * the WebException, so a failing status can be asserted instead of being thrown. The JSON fact
 * reuses one cookie container, so the login's cookie carries the calls that follow. The SOAP fact
 * posts an unknown method and expects a fault sent with status 200.
 */
using System.IO;
using System.Net;
using System.Text;
using Xunit;

namespace BIPortal.Tests
{
    /// <summary>Services/WebServicesHandler: .asmx calls in JSON, and SOAP faults sent with status 200.</summary>
    [Collection("BIPortal site")]
    public class WebServicesHandlerTests
    {
        readonly SiteFixture _site;
        public WebServicesHandlerTests(SiteFixture site) { _site = site; }

        /// <summary>
        /// Returns the status and body of any HTTP answer. A WebException that carries no response,
        /// such as a failed connection, still propagates.
        /// </summary>
        static (HttpStatusCode Status, string Body) Post(string url, string contentType, string body, CookieContainer cookies, string soapAction = null)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = contentType;
            request.CookieContainer = cookies;
            if (soapAction != null) request.Headers["SOAPAction"] = soapAction;
            byte[] data = Encoding.UTF8.GetBytes(body);
            using (var s = request.GetRequestStream()) s.Write(data, 0, data.Length);
            HttpWebResponse response;
            // A 4xx or 5xx answer arrives as a WebException. Its Response is taken so the caller
            // still gets its status and body.
            try { response = (HttpWebResponse)request.GetResponse(); }
            catch (WebException e) when (e.Response != null) { response = (HttpWebResponse)e.Response; }
            using (response)
            using (var reader = new StreamReader(response.GetResponseStream()))
                return (response.StatusCode, reader.ReadToEnd());
        }

        [Fact]
        public void Json_log_in_and_roles_of_the_current_user()
        {
            var cookies = new CookieContainer();
            // This content type is what makes the service answer in JSON rather than SOAP.
            string json = "application/json; charset=utf-8";
            var login = Post(_site.BaseUrl + "Services/AuthenticationService.asmx/Login", json,
                "{\"username\":\"" + SiteFixture.AdminUser + "\",\"password\":\"" + SiteFixture.AdminPassword + "\",\"customCredential\":\"\",\"isPersistent\":false}", cookies);
            // Comparing the tuple checks both the status and the exact body, true wrapped in a d
            // property.
            Assert.Equal((HttpStatusCode.OK, "{\"d\":true}"), login);
            // The same container sends the login cookie, so this call runs as the admin user.
            var roles = Post(_site.BaseUrl + "Services/RoleService.asmx/GetRolesForCurrentUser", json, "{}", cookies);
            Assert.Equal(HttpStatusCode.OK, roles.Status);
            // The list is inside d, so the body must begin with an array under that property.
            Assert.StartsWith("{\"d\":[", roles.Body);
            Assert.Contains("\"BI Portal Administrators\"", roles.Body);
            Assert.Equal("{\"d\":true}", Post(_site.BaseUrl + "Services/RoleService.asmx/IsCurrentUserInRole", json, "{\"role\":\"BI Portal Administrators\"}", cookies).Body);
        }

        [Fact]
        public void Soap_fault_comes_with_status_200()
        {
            string envelope = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><NoSuchMethod xmlns=\"http://teltatia.com/\" /></soap:Body></soap:Envelope>";
            // A fresh container means no sign-in. The SOAPAction value is quoted, as SOAP 1.1
            // sends it.
            var r = Post(_site.BaseUrl + "Services/RoleService.asmx", "text/xml; charset=utf-8", envelope, new CookieContainer(), "\"http://teltatia.com/NoSuchMethod\"");
            // The status is OK even though the body holds a fault.
            Assert.Equal(HttpStatusCode.OK, r.Status);
            Assert.Contains("<soap:Fault>", r.Body);
        }
    }
}
