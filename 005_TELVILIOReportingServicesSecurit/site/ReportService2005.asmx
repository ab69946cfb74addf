<%@ WebService Language="C#" Class="ReportingService2005" %>
// The report server's management web service, as far as the example site answers it: LogonUser issues the forms cookie.
using System.Web.Services;
using System.Web.Security;

[WebService(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
public class ReportingService2005 : WebService
{
    [WebMethod]
    public void LogonUser(string userName, string password, string authority)
    {
        FormsAuthentication.SetAuthCookie(userName, false);
    }
}
