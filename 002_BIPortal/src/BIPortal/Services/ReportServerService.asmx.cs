/*
 * Forwards SOAP calls to the SQL Server Reporting Services ReportService2005 endpoint named in the
 * SSRSEndpoint portal setting, passing along the caller's forms-authentication cookie. Dispatch
 * builds the envelope itself from a method name and inner XML. DispatchSoapRequest takes a full
 * envelope and a target URL whose scheme, host and port must match that setting. Both URL-decode
 * their inputs, post the XML with HttpWebRequest, drop any text ahead of the response's
 * soap:Envelope element and return the rest as a string. Caught failures yield an empty string,
 * except that DispatchSoapRequest returns the body of an error response.
 */
namespace BIPortal.Services
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Net;
    using System.Web;
    using System.Web.Security;
    using System.Web.Services;
    using System.Xml;

    /// <summary>
    /// Summary description for ReportService
    /// </summary>
    [WebService(Namespace = "http://teltatia.example/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [ToolboxItem(false)]
    public class ReporServerService : WebService
    {

        /// <summary>
        /// Posts methodName, with methodParameters as its inner XML, to the configured
        /// ReportService2005.asmx. For example, methodName ListChildren becomes both the SOAPAction
        /// suffix and the body element in the 2005 reporting namespace.
        /// </summary>
        [WebMethod]
        public string Dispatch(string methodName, string methodParameters)
        {
            try
            {
                // Parameters arrive URL-encoded and are inserted into the envelope verbatim after
                // decoding, so they must form well-formed XML or LoadXml throws and the method
                // returns an empty string.
                methodParameters = HttpUtility.UrlDecode(methodParameters);
                HttpCookie ticketCookie = HttpContext.Current.Request.Cookies[FormsAuthentication.FormsCookieName];
                // The server's address: SSRSEndpoint names its ReportService2005.asmx.
                var baseUrl = System.Text.RegularExpressions.Regex.Replace(Global.BIPortalSettings["SSRSEndpoint"], "ReportService2005\\.asmx$", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                if (!baseUrl.EndsWith("/"))
                {
                    baseUrl = baseUrl + "/";
                }
                // Copies the forms-authentication ticket from the incoming request into a client
                // cookie, registered against the base URL so the container sends it with the
                // request to the page beneath it.
                CookieContainer cookies = new CookieContainer();
                Cookie ticket = new Cookie();
                ticket.Expires = ticketCookie.Expires;
                ticket.Name = ticketCookie.Name;
                ticket.Path = ticketCookie.Path;
                ticket.Secure = ticketCookie.Secure;
                ticket.Value = ticketCookie.Value;
                cookies.Add(new Uri(baseUrl), ticket);
                // The page name is appended back, so the request targets ReportService2005.asmx
                // whether or not the setting named it.
                var reportServerUrl = baseUrl + "ReportService2005.asmx";
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(reportServerUrl);
                req.CookieContainer = cookies;
                req.Headers.Add("SOAPAction: http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/" + methodName);
                req.ContentType = "text/xml;charset=\"utf-8\"";
                req.Method = "POST";
                XmlDocument soapEnvelopeXml = new XmlDocument();
                // With no resolver, loading the composed document does not fetch external DTDs or
                // entities it references.
                soapEnvelopeXml.XmlResolver = null;
                soapEnvelopeXml.LoadXml(string.Format("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance' xmlns:xsd='http://www.w3.org/2001/XMLSchema' xmlns:soap='http://schemas.xmlsoap.org/soap/envelope/'><soap:Body><{0} xmlns='http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices'>{1}</{0}></soap:Body></soap:Envelope>", methodName, methodParameters));
                using (Stream stm = req.GetRequestStream()) 
                {
                    soapEnvelopeXml.Save(stm);
                }
                using (HttpWebResponse response = (HttpWebResponse)req.GetResponse())
                {
                    using (var reader = new StreamReader(response.GetResponseStream()))
                    {
                        var xmlResult = reader.ReadToEnd();
                        if (!string.IsNullOrEmpty(xmlResult))
                        {
                            // Only text before the envelope is removed; if the envelope starts at
                            // index 0, or is absent and IndexOf gives -1, the body is returned
                            // unchanged.
                            var start = xmlResult.IndexOf("<soap:Envelope");
                            if (start > 0)
                            {
                                xmlResult = xmlResult.Substring(start);
                            }
                        }

                        return xmlResult;
                    }
                }
            }
            catch (Exception)
            {

            }
            // Reached only when an exception was caught and ignored above.
            return string.Empty;
        }

        /// <summary>
        /// Dispatches the SOAP request.
        /// </summary>
        /// <param name="remoteUrl">The remote URL.</param>
        /// <param name="soapAction">The SOAP action.</param>
        /// <param name="soapPayload">The SOAP payload.</param>
        /// <returns></returns>
        [WebMethod]
        public string DispatchSoapRequest(string remoteUrl, string soapAction, string soapPayload)
        {
            try
            {
                remoteUrl = HttpUtility.UrlDecode(remoteUrl);
                soapAction = HttpUtility.UrlDecode(soapAction);
                soapPayload = HttpUtility.UrlDecode(soapPayload);

                var reportServerUri = new Uri(Global.BIPortalSettings["SSRSEndpoint"]);
                var remoteUri = new Uri(remoteUrl);
                // Compares only scheme, host and port, so any path on the configured server
                // passes. An http URL checked against an https setting returns an empty string
                // without sending anything.
                if (Uri.Compare(reportServerUri, remoteUri, UriComponents.SchemeAndServer, UriFormat.Unescaped, StringComparison.OrdinalIgnoreCase) != 0)
                {
                    return string.Empty;
                }

                //SSAS connection should point to the container webiste. We must stip the report service endpoint
                var ssasUrl = remoteUrl;
                // For any other remote URL, the cookie is registered against the full URL as
                // given.
                if (remoteUrl.EndsWith("ReportService2005.asmx", StringComparison.OrdinalIgnoreCase))
                {
                    ssasUrl = ssasUrl.Substring(0, ssasUrl.Length - "ReportService2005.asmx".Length);
                }
                CookieContainer cookies = new CookieContainer();

                HttpCookie ticketCookie = HttpContext.Current.Request.Cookies[FormsAuthentication.FormsCookieName];
                // When the request carries no forms cookie, the call still goes out, just without
                // the ticket.
                if (ticketCookie != null)
                {
                    Cookie ticket = new Cookie();
                    ticket.Expires = ticketCookie.Expires;
                    ticket.Name = ticketCookie.Name;
                    ticket.Path = ticketCookie.Path;
                    ticket.Secure = ticketCookie.Secure;
                    ticket.Value = ticketCookie.Value;
                    cookies.Add(new Uri(ssasUrl), ticket);
                }
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(remoteUrl);
                req.CookieContainer = cookies;
                req.Headers.Add("SOAPAction: " + soapAction);
                req.ContentType = "text/xml;charset=\"utf-8\"";
                req.Method = "POST";
                XmlDocument soapEnvelopeXml = new XmlDocument();
                soapEnvelopeXml.XmlResolver = null;
                // The payload must be a complete envelope without its own XML declaration; a
                // second declaration makes LoadXml throw, which ends in the empty-string return.
                soapEnvelopeXml.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\"?>" + soapPayload);
                using (Stream stm = req.GetRequestStream())
                {
                    soapEnvelopeXml.Save(stm);
                }
                //Did this have issues where response stream does not contain the envelope. Stripped out characters make the xml invalid for parsing
                try
                {
                    using (HttpWebResponse response = (HttpWebResponse)req.GetResponse())
                    {
                        using (var reader = new StreamReader(response.GetResponseStream()))
                        {
                            var xmlResult = reader.ReadToEnd();
                            if (!string.IsNullOrEmpty(xmlResult))
                            {
                                var start = xmlResult.IndexOf("<soap:Envelope");
                                if (start > 0)
                                {
                                    xmlResult = xmlResult.Substring(start);
                                }
                            }

                            return xmlResult;
                        }
                    }
                }
                catch (WebException ex)
                {
                    // Error statuses, such as the HTTP 500 that carries a SOAP fault, land here,
                    // and their body is returned so the caller sees the fault envelope. A
                    // WebException with no response leaves ex.Response null, which falls through
                    // to the outer catch.
                    using (var stream = ex.Response.GetResponseStream())
                    {
                        using (var reader = new StreamReader(stream))
                        {
                            var xmlResult = reader.ReadToEnd();
                            if (!string.IsNullOrEmpty(xmlResult))
                            {
                                var start = xmlResult.IndexOf("<soap:Envelope");
                                if (start > 0)
                                {
                                    xmlResult = xmlResult.Substring(start);
                                }
                            }

                            return xmlResult;
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
            return string.Empty;
        }

        /// <summary>
        /// Extract __VIEWSTATE, __VIEWSTATEENCRYPTED, etc from response stream
        /// </summary>
        /// <param name="responseData">Response Data that contains controls, UI, etc.</param>
        /// <param name="hiddenId">Name of the hidden field to extract.</param>
        /// <returns>URLEncoded version of ViewState Value</returns>
        private string ExtractViewState(string responseData, string hiddenId)
        {
            // Finds the first occurrence of hiddenId, then the first value=" after it, and returns
            // the text up to the next quote. For example, id="__VIEWSTATE" value="ab+c" yields
            // ab+c, returned URL-encoded as ab%2bc. responseData must contain hiddenId; otherwise
            // IndexOf receives -1 as its start index and throws.
            string id = hiddenId;
            string marker = "value=\"";
            int Index = responseData.IndexOf(id);
            int VSStart = responseData.IndexOf(marker, Index) + marker.Length;
            int VSEnd = responseData.IndexOf("\"", VSStart);
            return HttpUtility.UrlEncodeUnicode(responseData.Substring(VSStart, VSEnd - VSStart));
        }

    }
}
