// The ReportExecution2005.asmx contract (SOAP 2005, document/literal wrapped) with the request and response
// messages of the operations that the client calls.
namespace SilverlightSSRS.ReportExecutionService {

    /// <summary>
    /// Every operation is declared only as an AsyncPattern Begin/End pair, so callers go through
    /// the asynchronous client and no synchronous method exists. ConfigurationName is the contract
    /// name that an endpoint in client configuration must give. Namespace must match the Action
    /// prefixes and wrapper namespaces used below.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", ConfigurationName="ReportExecutionService.ReportExecutionServiceSoap")]
    public interface ReportExecutionServiceSoap {

        /// <summary>
        /// Action is sent as the SOAP action and must equal the operation URI the server dispatches
        /// on. ReplyAction "*" accepts a reply with any action. SupportFaults lets XmlSerializer
        /// read fault details. The FaultContract maps a detail element named ErrorCode in
        /// ReportServerError.Namespace to ReportServerError, so a server error comes out of
        /// EndLoadReport as a FaultException of that type.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/LoadReport", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginLoadReport(LoadReportRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Pass this method the IAsyncResult that BeginLoadReport returned. It gives back the
        /// response message, or it throws the fault or communication error of that call.
        /// </summary>
        LoadReportResponse EndLoadReport(System.IAsyncResult result);

        /// <summary>
        /// Uses the same Action, serializer and fault setup as LoadReport. The request carries the
        /// report definition as bytes, not a server path.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/LoadReportDefinition", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginLoadReportDefinition(LoadReportDefinitionRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Its response has two body members, execution info and warnings, where LoadReport's has
        /// one.
        /// </summary>
        LoadReportDefinitionResponse EndLoadReportDefinition(System.IAsyncResult result);

        /// <summary>
        /// Uses the same Action, serializer and fault setup. The request body is an array of
        /// DataSourceCredentials entries.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetExecutionCredentials", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginSetExecutionCredentials(SetExecutionCredentialsRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Returns the execution info that the server sends back after the credentials are applied.
        /// </summary>
        SetExecutionCredentialsResponse EndSetExecutionCredentials(System.IAsyncResult result);

        /// <summary>
        /// Uses the same Action, serializer and fault setup. The request carries the parameter
        /// values and the language string used to read them.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/SetExecutionParameters", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginSetExecutionParameters(SetExecutionParametersRequest request, System.AsyncCallback callback, object asyncState);

        SetExecutionParametersResponse EndSetExecutionParameters(System.IAsyncResult result);

        /// <summary>
        /// Uses the same Action, serializer and fault setup. The request carries only a format name
        /// and a device info string.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/Render", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginRender(RenderRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Its response holds the rendered bytes and five members that describe them, and the
        /// client splits these apart.
        /// </summary>
        RenderResponse EndRender(System.IAsyncResult result);

        /// <summary>
        /// Uses the same Action, serializer and fault setup. The request has no body members.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/ListSecureMethods", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginListSecureMethods(ListSecureMethodsRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Its response has a single member, an array of strings.
        /// </summary>
        ListSecureMethodsResponse EndListSecureMethods(System.IAsyncResult result);

        /// <summary>
        /// Uses the same Action, serializer and fault setup. Both the request and the response are
        /// plain wrapper messages.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/LogonUser", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginLogonUser(LogonUserRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// The response has no members, so a call succeeds exactly when this method does not throw.
        /// </summary>
        LogonUserResponse EndLogonUser(System.IAsyncResult result);

        /// <summary>
        /// Uses the same Action, serializer and fault setup. The request and the response are empty
        /// wrappers.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices/Logoff", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.FaultContractAttribute(typeof(SilverlightSSRS.ReportServerError), Name="ErrorCode", Namespace=SilverlightSSRS.ReportServerError.Namespace)]
        System.IAsyncResult BeginLogoff(LogoffRequest request, System.AsyncCallback callback, object asyncState);

        /// <summary>
        /// Like EndLogonUser, a call succeeds exactly when this method does not throw.
        /// </summary>
        LogoffResponse EndLogoff(System.IAsyncResult result);
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="LoadReport", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class LoadReportRequest {

        /// <summary>
        /// Order sets where each child element sits inside the LoadReport wrapper: Report comes
        /// first and HistoryID second. If the order changes, the XML no longer follows the sequence
        /// of the operation's message.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string Report;
        /// <summary>
        /// HistoryID is written after Report. A null value serializes according to XmlSerializer's
        /// rules for strings.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=1)]
        public string HistoryID;

        /// <summary>
        /// The client's private BeginLoadReport uses this constructor and then sets each field
        /// itself.
        /// </summary>
        public LoadReportRequest() {
        }

        /// <summary>
        /// The parameters have the same names as the fields, so "this." is what makes each
        /// assignment go to the field and not to the parameter.
        /// </summary>
        public LoadReportRequest(string Report, string HistoryID) {
            this.Report = Report;
            this.HistoryID = HistoryID;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="LoadReportResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class LoadReportResponse {

        /// <summary>
        /// The element name comes from the field name, so this lowercase spelling must stay for the
        /// response to bind. The field is null when the reply has no such element.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public ExecutionInfo executionInfo;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="LoadReportDefinition", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class LoadReportDefinitionRequest {

        /// <summary>
        /// The bytes travel as base64 text inside the Definition element and are decoded back into
        /// bytes on the other side.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] Definition;

        public LoadReportDefinitionRequest() {
        }

        /// <summary>
        /// This constructor stores the array reference it is given.
        /// </summary>
        public LoadReportDefinitionRequest(byte[] Definition) {
            this.Definition = Definition;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="LoadReportDefinitionResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class LoadReportDefinitionResponse {

        /// <summary>
        /// The element name is the lowercase field name, as in LoadReportResponse.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public ExecutionInfo executionInfo;
        /// <summary>
        /// The order puts warnings after executionInfo. The array is null when the reply has no
        /// warnings element.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=1)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public Warning[] warnings;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SetExecutionCredentials", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class SetExecutionCredentialsRequest {

        /// <summary>
        /// Each entry becomes one DataSourceCredentials child element, and IsNullable false keeps
        /// null entries from being written as nil elements.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public DataSourceCredentials[] Credentials;

        public SetExecutionCredentialsRequest() {
        }

        /// <summary>
        /// This constructor sets the single body member.
        /// </summary>
        public SetExecutionCredentialsRequest(DataSourceCredentials[] Credentials) {
            this.Credentials = Credentials;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SetExecutionCredentialsResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class SetExecutionCredentialsResponse {

        /// <summary>
        /// The reply's element is bound by this lowercase field name.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public ExecutionInfo executionInfo;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SetExecutionParameters", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class SetExecutionParametersRequest {

        /// <summary>
        /// Parameters comes first inside the wrapper, and null entries are left out under
        /// IsNullable false.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public ParameterValue[] Parameters;
        /// <summary>
        /// ParameterLanguage comes second. It is sent as a plain string and is not checked on this
        /// side.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=1)]
        public string ParameterLanguage;

        public SetExecutionParametersRequest() {
        }

        /// <summary>
        /// This constructor sets both members in the same order as their Order values.
        /// </summary>
        public SetExecutionParametersRequest(ParameterValue[] Parameters, string ParameterLanguage) {
            this.Parameters = Parameters;
            this.ParameterLanguage = ParameterLanguage;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="SetExecutionParametersResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class SetExecutionParametersResponse {

        /// <summary>
        /// The reply's element is bound by this lowercase field name.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public ExecutionInfo executionInfo;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="Render", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class RenderRequest {

        /// <summary>
        /// Format is the first child element and DeviceInfo is the second. Both are passed through
        /// as strings, with no checking here.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string Format;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=1)]
        public string DeviceInfo;

        public RenderRequest() {
        }

        /// <summary>
        /// This constructor sets Format and DeviceInfo directly.
        /// </summary>
        public RenderRequest(string Format, string DeviceInfo) {
            this.Format = Format;
            this.DeviceInfo = DeviceInfo;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="RenderResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class RenderResponse {

        /// <summary>
        /// The rendered output arrives as base64 text and is decoded into this array. The string
        /// members that follow describe the output.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] Result;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=1)]
        public string Extension;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=2)]
        public string MimeType;
        /// <summary>
        /// Encoding is a string read from the reply, not a System.Text.Encoding object.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=3)]
        public string Encoding;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=4)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public Warning[] Warnings;
        /// <summary>
        /// Items are read from elements named StreamId, not the default item name for a string
        /// array.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=5)]
        [System.Xml.Serialization.XmlArrayItemAttribute("StreamId", IsNullable=false)]
        public string[] StreamIds;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="ListSecureMethods", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class ListSecureMethodsRequest {


        /// <summary>
        /// The request has no body members, so the message holds just the empty ListSecureMethods
        /// wrapper.
        /// </summary>
        public ListSecureMethodsRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="ListSecureMethodsResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class ListSecureMethodsResponse {

        /// <summary>
        /// Each item is a string element, and the array is null when the reply has no such element.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public string[] ListSecureMethodsResult;
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="LogonUser", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class LogonUserRequest {

        /// <summary>
        /// The lowercase field names become the element names userName, password and authority, so
        /// their spelling and Order must stay as declared.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=0)]
        public string userName;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=1)]
        public string password;
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", Order=2)]
        public string authority;

        /// <summary>
        /// The client's private BeginLogonUser uses this constructor and then sets the three
        /// fields.
        /// </summary>
        public LogonUserRequest() {
        }

        /// <summary>
        /// The parameters have the same names as the fields, so "this." is needed for each
        /// assignment.
        /// </summary>
        public LogonUserRequest(string userName, string password, string authority) {
            this.userName = userName;
            this.password = password;
            this.authority = authority;
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="LogonUserResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class LogonUserResponse {
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="Logoff", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class LogoffRequest {


        /// <summary>
        /// Like ListSecureMethodsRequest, this request has no body members and sends only its
        /// wrapper.
        /// </summary>
        public LogoffRequest() {
        }
    }

    [System.ServiceModel.MessageContractAttribute(WrapperName="LogoffResponse", WrapperNamespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices", IsWrapped=true)]
    public partial class LogoffResponse {
    }
}
