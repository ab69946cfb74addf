// The report server's ReportService2005 service (ReportService2005.asmx of SQL Server Reporting Services) as the client calls it: its messages and completed-event arguments.
namespace SilverlightSSRS.ReportService {
    using System.ServiceModel;

    [MessageContract(WrapperName="ListSecureMethods", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public class ListSecureMethodsRequest {

        public ListSecureMethodsRequest() { }
    }

    [MessageContract(WrapperName="ListSecureMethodsResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public class ListSecureMethodsResponse {

        [MessageBodyMember(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string[] ListSecureMethodsResult;

        public ListSecureMethodsResponse() { }
    }

    public class ListSecureMethodsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public ListSecureMethodsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string[] Result {
            get { this.RaiseExceptionIfNecessary(); return ((string[])(this.results[0])); }
        }
    }

    [MessageContract(WrapperName="LogonUser", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public class LogonUserRequest {

        [MessageBodyMember(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string userName;

        [MessageBodyMember(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=1)]
        public string password;

        [MessageBodyMember(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=2)]
        public string authority;

        public LogonUserRequest() { }
    }

    [MessageContract(WrapperName="LogonUserResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public class LogonUserResponse {

        public LogonUserResponse() { }
    }

    [MessageContract(WrapperName="Logoff", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public class LogoffRequest {

        public LogoffRequest() { }
    }

    [MessageContract(WrapperName="LogoffResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public class LogoffResponse {

        public LogoffResponse() { }
    }

}
