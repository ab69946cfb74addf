// The report server's ReportService2005 service (ReportService2005.asmx of SQL Server Reporting Services) as the client calls it: its contract.
namespace SilverlightSSRS.ReportService {

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", ConfigurationName="ReportingService2005.ReportingService2005Soap")]
    [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
    public interface ReportingService2005Soap {

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ListSecureMethods", ReplyAction="*")]
        System.IAsyncResult BeginListSecureMethods(ListSecureMethodsRequest request, System.AsyncCallback callback, object asyncState);

        ListSecureMethodsResponse EndListSecureMethods(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/LogonUser", ReplyAction="*")]
        System.IAsyncResult BeginLogonUser(LogonUserRequest request, System.AsyncCallback callback, object asyncState);

        LogonUserResponse EndLogonUser(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/Logoff", ReplyAction="*")]
        System.IAsyncResult BeginLogoff(LogoffRequest request, System.AsyncCallback callback, object asyncState);

        LogoffResponse EndLogoff(System.IAsyncResult result);
    }
}
