/*
 * Sets the request user from a forms authentication cookie, and after a LogonUser SOAP call can
 * reissue that cookie as persistent. Init attaches one handler to AuthenticateRequest, which runs
 * before the request handler, and one to PostRequestHandlerExecute, which runs after it. The first
 * handler falls back to a "guest" principal for some report server URLs. The second reads the
 * cookie that logon wrote to the response and checks the user name against
 * AuthenticationUtilities.UserNamesWithPersistantCookie.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Security.Principal;

namespace TELVILIO.ReportingServices.Security
{
    public class FormsHttpModule : IHttpModule
    {
        public void Dispose()
        {
        }

        public void Init(HttpApplication context)
        {
            context.AuthenticateRequest += Application_AuthenticateRequest;
            context.PostRequestHandlerExecute += Application_PostRequestHandlerExecute;
        }

        /// <summary>
        /// Called when the HttpApplication instance is authenticating a 
        /// user (typically, when authentication is not suppressed for the 
        /// path). You can typically handle the event in application code 
        /// when you need to extend authentication, such as when you use 
        /// a third-party form-based authentication scheme and don't have 
        /// the corresponding authenticate module available.
        /// </summary>
        private void Application_AuthenticateRequest(object sender, EventArgs e)
        {
            // Only fills in a user when none is set yet, so a principal already attached to the
            // request is left as it is.
            if (HttpContext.Current != null && HttpContext.Current.Request != null && HttpContext.Current.User == null)
            {
                for (int i = 0; i < HttpContext.Current.Request.Cookies.Count; i++)
                {
                    HttpCookie cookie = HttpContext.Current.Request.Cookies[i];
                    // The cookie name is compared ignoring case, and a cookie with an empty value
                    // is skipped.
                    if (cookie != null 
                        && string.Equals(cookie.Name, FormsAuthentication.FormsCookieName, StringComparison.OrdinalIgnoreCase)
                        && !string.IsNullOrEmpty(cookie.Value))
                    {
                        FormsAuthenticationTicket ticket = null;
                        try
                        {
                            // A value that fails to decrypt counts as no ticket, and the loop
                            // moves on to the next cookie.
                            ticket = FormsAuthentication.Decrypt(cookie.Value);
                        }
                        catch (Exception)
                        {
                            ticket = null;
                        }
                        if (ticket != null && !ticket.Expired)
                        {
                            // The principal has no roles. Returning here skips the guest checks
                            // below.
                            HttpContext.Current.User = new GenericPrincipal(
                                new GenericIdentity(ticket.Name), null);
                            return;
                        }
                    }
                }

                var req = HttpContext.Current.Request;
                string instanceName = ConfigurationManager.AppSettings["ReportServerInstance"];
                // For instance "RS_MSSQLSERVER" the path is "/ReportServer". For "RS_X" it is
                // "/ReportServer_RS_X", because the whole setting, prefix included, is appended.
                string reportServerPath = string.Equals(instanceName, 
                    "RS_MSSQLSERVER", StringComparison.OrdinalIgnoreCase)
                           ? "/ReportServer"
                           : "/ReportServer_" + ConfigurationManager.AppSettings["ReportServerInstance"];
                string reportBuilderPath = reportServerPath + "/ReportBuilder"; 


                // Since && binds tighter than ||, this reads as (exact report server path,
                // rs:command Render and a non-empty rs:SessionID) or (any path starting with the
                // ReportBuilder path).
                if ((req.Url.LocalPath.Equals(reportServerPath, StringComparison.OrdinalIgnoreCase)
                      && String.Equals(HttpContext.Current.Request.QueryString["rs:command"], "Render", StringComparison.OrdinalIgnoreCase)
                      && !String.IsNullOrEmpty(HttpContext.Current.Request.QueryString["rs:SessionID"]) ||
                      req.Url.LocalPath.StartsWith(reportBuilderPath, StringComparison.OrdinalIgnoreCase)))
                {
                    HttpContext.Current.User = new GenericPrincipal(new GenericIdentity("guest"), null);

                }
                else
                {
                    // If http module is running in reportserver.asmx and it is virgin.
                    if (AuthenticationExtension.IsReportServerAsmx(HttpContext.Current))
                    {
                        string soapAction = HttpContext.Current.Request.Headers["SOAPAction"];
                        string query = HttpContext.Current.Request.QueryString.ToString();
                        // Guest is granted only when there is no SOAPAction header and the query
                        // string is either empty or exactly "wsdl" (any case). Any other request
                        // to the endpoint stays without a user.
                        if (soapAction == null && (string.IsNullOrEmpty(query) || string.Equals(query, "wsdl", StringComparison.OrdinalIgnoreCase)))
                        {
                            HttpContext.Current.User = new GenericPrincipal(new GenericIdentity("guest"), null);
                        }
                    }
                }

            }
        }

        private void Application_PostRequestHandlerExecute(Object sender, EventArgs e)
        {
            // Returns without doing anything when there is no current request.
            if (HttpContext.Current == null || HttpContext.Current.Request == null)
            {
                return;
            }

            var soapAction = HttpContext.Current.Request.Headers["SOAPAction"];
            // The header must contain "LogonUser" with exact case, and the request must be a POST
            // to the report server endpoint.
            if (soapAction != null && soapAction.IndexOf("LogonUser", StringComparison.Ordinal) != -1 && 
                AuthenticationExtension.IsReportServerAsmx(HttpContext.Current) &&
                HttpContext.Current.Request.HttpMethod == "POST")
            {
                // Reads the response cookies, so the value seen here is the one written while the
                // logon was handled.
                var cookie = HttpContext.Current.Response.Cookies[FormsAuthentication.FormsCookieName];
                if (cookie != null && !string.IsNullOrEmpty(cookie.Value))
                {
                    var formTicket = FormsAuthentication.Decrypt(cookie.Value);
                    if (formTicket != null)
                    {
                        // The user name is matched against the list ignoring case. A name not in
                        // the list leaves the cookie unchanged.
                        var foundPersistantCookie = AuthenticationUtilities.UserNamesWithPersistantCookie.Find(
                            x => x.Equals(formTicket.Name, StringComparison.OrdinalIgnoreCase));
                        if (foundPersistantCookie != null)
                        {
                            // Builds a copy of the ticket with isPersistent set to true. All other
                            // fields are kept, and the cookie path comes from the forms
                            // configuration.
                            formTicket = new FormsAuthenticationTicket(formTicket.Version, formTicket.Name,
                                formTicket.IssueDate, formTicket.Expiration, true, formTicket.UserData,
                                FormsAuthentication.FormsCookiePath);
                            var x = FormsAuthentication.Encrypt(formTicket);                             
                            // Setting Expires to the ticket's expiration makes the browser keep
                            // the cookie after it closes, and the value is replaced with the
                            // encrypted persistent ticket.
                            HttpContext.Current.Response.Cookies[FormsAuthentication.FormsCookieName].Expires = formTicket.Expiration;
                            HttpContext.Current.Response.Cookies[FormsAuthentication.FormsCookieName].Value = x;
                            
                        }
                    }
                }
            }
        }

    }
}
