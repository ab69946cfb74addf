<%@ WebService Language="C#" Class="ReportingService2005" %>
// The report server's management web service, as far as the example site answers it: LogonUser issues the forms cookie
// to a membership user whose password is right, and fails otherwise.
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Web.Security;

[WebService(Namespace = "http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
public class ReportingService2005 : WebService
{
    [WebMethod]
    public void LogonUser(string userName, string password, string authority)
    {
        if (string.IsNullOrEmpty(userName) || !Membership.ValidateUser(userName, password))
            throw new SoapException("Logon failed. (rsLogonFailed)", SoapException.ClientFaultCode);
        FormsAuthentication.SetAuthCookie(userName, false);
    }
}
