// The report server's ReportExecution2005 service (ReportExecution2005.asmx of SQL Server Reporting Services) as the client calls it: its messages, completed-event arguments and data types.
namespace SilverlightSSRS.ReportExecutionService {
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

    [MessageContract(WrapperName="LoadReportDefinition", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public class LoadReportDefinitionRequest {

        [MessageBodyMember(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public byte[] Definition;

        public LoadReportDefinitionRequest() { }
    }

    [MessageContract(WrapperName="LoadReportDefinitionResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public class LoadReportDefinitionResponse {

        [MessageBodyMember(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public ExecutionInfo executionInfo;

        [MessageBodyMember(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=1)]
        public Warning[] warnings;

        public LoadReportDefinitionResponse() { }
    }

    public class LoadReportDefinitionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public LoadReportDefinitionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Warning[] warnings {
            get { this.RaiseExceptionIfNecessary(); return ((Warning[])(this.results[0])); }
        }

        public ExecutionInfo Result {
            get { this.RaiseExceptionIfNecessary(); return ((ExecutionInfo)(this.results[1])); }
        }
    }

    [MessageContract(WrapperName="Render", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public class RenderRequest {

        [MessageBodyMember(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string Format;

        [MessageBodyMember(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=1)]
        public string DeviceInfo;

        public RenderRequest() { }
    }

    [MessageContract(WrapperName="RenderResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public class RenderResponse {

        [MessageBodyMember(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public byte[] Result;

        [MessageBodyMember(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=1)]
        public string Extension;

        [MessageBodyMember(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=2)]
        public string MimeType;

        [MessageBodyMember(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=3)]
        public string Encoding;

        [MessageBodyMember(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=4)]
        public Warning[] Warnings;

        [MessageBodyMember(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=5)]
        public string[] StreamIds;

        public RenderResponse() { }
    }

    public class RenderCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public RenderCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Extension {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public string MimeType {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[1])); }
        }

        public string Encoding {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[2])); }
        }

        public Warning[] Warnings {
            get { this.RaiseExceptionIfNecessary(); return ((Warning[])(this.results[3])); }
        }

        public string[] StreamIds {
            get { this.RaiseExceptionIfNecessary(); return ((string[])(this.results[4])); }
        }

        public byte[] Result {
            get { this.RaiseExceptionIfNecessary(); return ((byte[])(this.results[5])); }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public class Warning {
        public string Code { get; set; }
        public string Severity { get; set; }
        public string ObjectName { get; set; }
        public string ObjectType { get; set; }
        public string Message { get; set; }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public class ExecutionInfo {
        public bool HasSnapshot { get; set; }
        public bool NeedsProcessing { get; set; }
        public int NumPages { get; set; }
        public string ExecutionID { get; set; }
        public string ReportPath { get; set; }
    }
}
