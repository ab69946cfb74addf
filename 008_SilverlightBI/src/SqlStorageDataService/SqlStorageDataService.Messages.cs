// Message contracts, bodies and completed-event arguments of the SqlStorageDataService proxy, as the service
// answers them (elements in the order of its WSDL, namespace http://teltatia.com/).
namespace SilverlightBI.SqlStorageDataService {
    using System.Runtime.Serialization;
    using System.ServiceModel;

    [MessageContract(IsWrapped=false)]
    public class GetReportsRequest {
        [MessageBodyMember(Name="GetReports", Namespace="http://teltatia.com/", Order=0)]
        public GetReportsRequestBody Body;

        public GetReportsRequest() { }

        public GetReportsRequest(GetReportsRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class GetReportsRequestBody {
        [DataMember(IsRequired=true, Order=0)]
        public System.Nullable<int> startFolderId;
    }

    [MessageContract(IsWrapped=false)]
    public class GetReportsResponse {
        [MessageBodyMember(Name="GetReportsResponse", Namespace="http://teltatia.com/", Order=0)]
        public GetReportsResponseBody Body;

        public GetReportsResponse() { }

        public GetReportsResponse(GetReportsResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class GetReportsResponseBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public ReportItemEntity[] GetReportsResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    public class GetReportsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetReportsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public ReportItemEntity[] Result {
            get { this.RaiseExceptionIfNecessary(); return ((ReportItemEntity[])(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class GetReportAttributesRequest {
        [MessageBodyMember(Name="GetReportAttributes", Namespace="http://teltatia.com/", Order=0)]
        public GetReportAttributesRequestBody Body;

        public GetReportAttributesRequest() { }

        public GetReportAttributesRequest(GetReportAttributesRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class GetReportAttributesRequestBody {
        [DataMember(Order=0)]
        public int reportId;
    }

    [MessageContract(IsWrapped=false)]
    public class GetReportAttributesResponse {
        [MessageBodyMember(Name="GetReportAttributesResponse", Namespace="http://teltatia.com/", Order=0)]
        public GetReportAttributesResponseBody Body;

        public GetReportAttributesResponse() { }

        public GetReportAttributesResponse(GetReportAttributesResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class GetReportAttributesResponseBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public ReportItemEntity GetReportAttributesResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    public class GetReportAttributesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetReportAttributesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public ReportItemEntity Result {
            get { this.RaiseExceptionIfNecessary(); return ((ReportItemEntity)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class GetReportDefinitionRequest {
        [MessageBodyMember(Name="GetReportDefinition", Namespace="http://teltatia.com/", Order=0)]
        public GetReportDefinitionRequestBody Body;

        public GetReportDefinitionRequest() { }

        public GetReportDefinitionRequest(GetReportDefinitionRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class GetReportDefinitionRequestBody {
        [DataMember(Order=0)]
        public int reportId;
    }

    [MessageContract(IsWrapped=false)]
    public class GetReportDefinitionResponse {
        [MessageBodyMember(Name="GetReportDefinitionResponse", Namespace="http://teltatia.com/", Order=0)]
        public GetReportDefinitionResponseBody Body;

        public GetReportDefinitionResponse() { }

        public GetReportDefinitionResponse(GetReportDefinitionResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class GetReportDefinitionResponseBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public byte[] GetReportDefinitionResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    public class GetReportDefinitionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetReportDefinitionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public byte[] Result {
            get { this.RaiseExceptionIfNecessary(); return ((byte[])(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class GetReportDefinitionAsXmlRequest {
        [MessageBodyMember(Name="GetReportDefinitionAsXml", Namespace="http://teltatia.com/", Order=0)]
        public GetReportDefinitionAsXmlRequestBody Body;

        public GetReportDefinitionAsXmlRequest() { }

        public GetReportDefinitionAsXmlRequest(GetReportDefinitionAsXmlRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class GetReportDefinitionAsXmlRequestBody {
        [DataMember(Order=0)]
        public int reportId;
    }

    [MessageContract(IsWrapped=false)]
    public class GetReportDefinitionAsXmlResponse {
        [MessageBodyMember(Name="GetReportDefinitionAsXmlResponse", Namespace="http://teltatia.com/", Order=0)]
        public GetReportDefinitionAsXmlResponseBody Body;

        public GetReportDefinitionAsXmlResponse() { }

        public GetReportDefinitionAsXmlResponse(GetReportDefinitionAsXmlResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class GetReportDefinitionAsXmlResponseBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public System.Xml.Linq.XElement GetReportDefinitionAsXmlResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    public class GetReportDefinitionAsXmlCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetReportDefinitionAsXmlCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public System.Xml.Linq.XElement Result {
            get { this.RaiseExceptionIfNecessary(); return ((System.Xml.Linq.XElement)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class SaveFolderRequest {
        [MessageBodyMember(Name="SaveFolder", Namespace="http://teltatia.com/", Order=0)]
        public SaveFolderRequestBody Body;

        public SaveFolderRequest() { }

        public SaveFolderRequest(SaveFolderRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class SaveFolderRequestBody {
        [DataMember(Order=0)]
        public int folderId;
        [DataMember(Order=1)]
        public int parentId;
        [DataMember(Order=2)]
        public int customerId;
        [DataMember(EmitDefaultValue=false, Order=3)]
        public string folderName;
        [DataMember(EmitDefaultValue=false, Order=4)]
        public string folderDescription;
    }

    [MessageContract(IsWrapped=false)]
    public class SaveFolderResponse {
        [MessageBodyMember(Name="SaveFolderResponse", Namespace="http://teltatia.com/", Order=0)]
        public SaveFolderResponseBody Body;

        public SaveFolderResponse() { }

        public SaveFolderResponse(SaveFolderResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class SaveFolderResponseBody {
        [DataMember(Order=0)]
        public int SaveFolderResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    public class SaveFolderCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public SaveFolderCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public int Result {
            get { this.RaiseExceptionIfNecessary(); return ((int)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class DeleteFolderRequest {
        [MessageBodyMember(Name="DeleteFolder", Namespace="http://teltatia.com/", Order=0)]
        public DeleteFolderRequestBody Body;

        public DeleteFolderRequest() { }

        public DeleteFolderRequest(DeleteFolderRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class DeleteFolderRequestBody {
        [DataMember(Order=0)]
        public int folderId;
    }

    [MessageContract(IsWrapped=false)]
    public class DeleteFolderResponse {
        [MessageBodyMember(Name="DeleteFolderResponse", Namespace="http://teltatia.com/", Order=0)]
        public DeleteFolderResponseBody Body;

        public DeleteFolderResponse() { }

        public DeleteFolderResponse(DeleteFolderResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class DeleteFolderResponseBody {
        [DataMember(Order=0)]
        public bool DeleteFolderResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    public class DeleteFolderCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public DeleteFolderCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public bool Result {
            get { this.RaiseExceptionIfNecessary(); return ((bool)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class SaveReportRequest {
        [MessageBodyMember(Name="SaveReport", Namespace="http://teltatia.com/", Order=0)]
        public SaveReportRequestBody Body;

        public SaveReportRequest() { }

        public SaveReportRequest(SaveReportRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class SaveReportRequestBody {
        [DataMember(Order=0)]
        public int reportId;
        [DataMember(Order=1)]
        public int folderId;
        [DataMember(Order=2)]
        public int configurationId;
        [DataMember(EmitDefaultValue=false, Order=3)]
        public string reportName;
        [DataMember(EmitDefaultValue=false, Order=4)]
        public string reportDescription;
        [DataMember(EmitDefaultValue=false, Order=5)]
        public byte[] reportDefinition;
        [DataMember(Order=6)]
        public int typeID;
        [DataMember(Order=7)]
        public bool hidden;
        [DataMember(Order=8)]
        public bool isDefault;
        [DataMember(Order=9)]
        public bool isCompressed;
        [DataMember(EmitDefaultValue=false, Order=10)]
        public string extension;
    }

    [MessageContract(IsWrapped=false)]
    public class SaveReportResponse {
        [MessageBodyMember(Name="SaveReportResponse", Namespace="http://teltatia.com/", Order=0)]
        public SaveReportResponseBody Body;

        public SaveReportResponse() { }

        public SaveReportResponse(SaveReportResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class SaveReportResponseBody {
        [DataMember(Order=0)]
        public int SaveReportResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    public class SaveReportCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public SaveReportCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public int Result {
            get { this.RaiseExceptionIfNecessary(); return ((int)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class SaveOptionsRequest {
        [MessageBodyMember(Name="SaveOptions", Namespace="http://teltatia.com/", Order=0)]
        public SaveOptionsRequestBody Body;

        public SaveOptionsRequest() { }

        public SaveOptionsRequest(SaveOptionsRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class SaveOptionsRequestBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public byte[] reportDefinition;
    }

    [MessageContract(IsWrapped=false)]
    public class SaveOptionsResponse {
        [MessageBodyMember(Name="SaveOptionsResponse", Namespace="http://teltatia.com/", Order=0)]
        public SaveOptionsResponseBody Body;

        public SaveOptionsResponse() { }

        public SaveOptionsResponse(SaveOptionsResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class SaveOptionsResponseBody {
        [DataMember(Order=0)]
        public int SaveOptionsResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    public class SaveOptionsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public SaveOptionsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public int Result {
            get { this.RaiseExceptionIfNecessary(); return ((int)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class SelectOptionsRequest {
        [MessageBodyMember(Name="SelectOptions", Namespace="http://teltatia.com/", Order=0)]
        public SelectOptionsRequestBody Body;

        public SelectOptionsRequest() { }

        public SelectOptionsRequest(SelectOptionsRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class SelectOptionsRequestBody {
    }

    [MessageContract(IsWrapped=false)]
    public class SelectOptionsResponse {
        [MessageBodyMember(Name="SelectOptionsResponse", Namespace="http://teltatia.com/", Order=0)]
        public SelectOptionsResponseBody Body;

        public SelectOptionsResponse() { }

        public SelectOptionsResponse(SelectOptionsResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class SelectOptionsResponseBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public byte[] SelectOptionsResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    public class SelectOptionsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public SelectOptionsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public byte[] Result {
            get { this.RaiseExceptionIfNecessary(); return ((byte[])(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class DeleteReportRequest {
        [MessageBodyMember(Name="DeleteReport", Namespace="http://teltatia.com/", Order=0)]
        public DeleteReportRequestBody Body;

        public DeleteReportRequest() { }

        public DeleteReportRequest(DeleteReportRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class DeleteReportRequestBody {
        [DataMember(Order=0)]
        public int reportId;
    }

    [MessageContract(IsWrapped=false)]
    public class DeleteReportResponse {
        [MessageBodyMember(Name="DeleteReportResponse", Namespace="http://teltatia.com/", Order=0)]
        public DeleteReportResponseBody Body;

        public DeleteReportResponse() { }

        public DeleteReportResponse(DeleteReportResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class DeleteReportResponseBody {
        [DataMember(Order=0)]
        public bool DeleteReportResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    public class DeleteReportCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public DeleteReportCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public bool Result {
            get { this.RaiseExceptionIfNecessary(); return ((bool)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class DeleteReportsRequest {
        [MessageBodyMember(Name="DeleteReports", Namespace="http://teltatia.com/", Order=0)]
        public DeleteReportsRequestBody Body;

        public DeleteReportsRequest() { }

        public DeleteReportsRequest(DeleteReportsRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class DeleteReportsRequestBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public ArrayOfInt reportIds;
    }

    [MessageContract(IsWrapped=false)]
    public class DeleteReportsResponse {
        [MessageBodyMember(Name="DeleteReportsResponse", Namespace="http://teltatia.com/", Order=0)]
        public DeleteReportsResponseBody Body;

        public DeleteReportsResponse() { }

        public DeleteReportsResponse(DeleteReportsResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class DeleteReportsResponseBody {
        [DataMember(Order=0)]
        public bool DeleteReportsResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    public class DeleteReportsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public DeleteReportsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public bool Result {
            get { this.RaiseExceptionIfNecessary(); return ((bool)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class CopyReportRequest {
        [MessageBodyMember(Name="CopyReport", Namespace="http://teltatia.com/", Order=0)]
        public CopyReportRequestBody Body;

        public CopyReportRequest() { }

        public CopyReportRequest(CopyReportRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class CopyReportRequestBody {
        [DataMember(Order=0)]
        public int reportId;
        [DataMember(Order=1)]
        public int destinationFolderId;
    }

    [MessageContract(IsWrapped=false)]
    public class CopyReportResponse {
        [MessageBodyMember(Name="CopyReportResponse", Namespace="http://teltatia.com/", Order=0)]
        public CopyReportResponseBody Body;

        public CopyReportResponse() { }

        public CopyReportResponse(CopyReportResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class CopyReportResponseBody {
        [DataMember(Order=0)]
        public int CopyReportResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    public class CopyReportCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public CopyReportCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public int Result {
            get { this.RaiseExceptionIfNecessary(); return ((int)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class CopyReportsRequest {
        [MessageBodyMember(Name="CopyReports", Namespace="http://teltatia.com/", Order=0)]
        public CopyReportsRequestBody Body;

        public CopyReportsRequest() { }

        public CopyReportsRequest(CopyReportsRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class CopyReportsRequestBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public ArrayOfInt reportIds;
        [DataMember(Order=1)]
        public int destinationFolderId;
    }

    [MessageContract(IsWrapped=false)]
    public class CopyReportsResponse {
        [MessageBodyMember(Name="CopyReportsResponse", Namespace="http://teltatia.com/", Order=0)]
        public CopyReportsResponseBody Body;

        public CopyReportsResponse() { }

        public CopyReportsResponse(CopyReportsResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class CopyReportsResponseBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string CopyReportsResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    public class CopyReportsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public CopyReportsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public string Result {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class MoveReportRequest {
        [MessageBodyMember(Name="MoveReport", Namespace="http://teltatia.com/", Order=0)]
        public MoveReportRequestBody Body;

        public MoveReportRequest() { }

        public MoveReportRequest(MoveReportRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class MoveReportRequestBody {
        [DataMember(Order=0)]
        public int reportId;
        [DataMember(Order=1)]
        public int destinationFolderId;
    }

    [MessageContract(IsWrapped=false)]
    public class MoveReportResponse {
        [MessageBodyMember(Name="MoveReportResponse", Namespace="http://teltatia.com/", Order=0)]
        public MoveReportResponseBody Body;

        public MoveReportResponse() { }

        public MoveReportResponse(MoveReportResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class MoveReportResponseBody {
        [DataMember(Order=0)]
        public int MoveReportResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    public class MoveReportCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public MoveReportCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public int Result {
            get { this.RaiseExceptionIfNecessary(); return ((int)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class MoveReportsRequest {
        [MessageBodyMember(Name="MoveReports", Namespace="http://teltatia.com/", Order=0)]
        public MoveReportsRequestBody Body;

        public MoveReportsRequest() { }

        public MoveReportsRequest(MoveReportsRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class MoveReportsRequestBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public ArrayOfInt reportIds;
        [DataMember(Order=1)]
        public int destinationFolderId;
    }

    [MessageContract(IsWrapped=false)]
    public class MoveReportsResponse {
        [MessageBodyMember(Name="MoveReportsResponse", Namespace="http://teltatia.com/", Order=0)]
        public MoveReportsResponseBody Body;

        public MoveReportsResponse() { }

        public MoveReportsResponse(MoveReportsResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class MoveReportsResponseBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string MoveReportsResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    public class MoveReportsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public MoveReportsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public string Result {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class GetAllUsersRequest {
        [MessageBodyMember(Name="GetAllUsers", Namespace="http://teltatia.com/", Order=0)]
        public GetAllUsersRequestBody Body;

        public GetAllUsersRequest() { }

        public GetAllUsersRequest(GetAllUsersRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class GetAllUsersRequestBody {
    }

    [MessageContract(IsWrapped=false)]
    public class GetAllUsersResponse {
        [MessageBodyMember(Name="GetAllUsersResponse", Namespace="http://teltatia.com/", Order=0)]
        public GetAllUsersResponseBody Body;

        public GetAllUsersResponse() { }

        public GetAllUsersResponse(GetAllUsersResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class GetAllUsersResponseBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public MembershipUserWrap[] GetAllUsersResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    public class GetAllUsersCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetAllUsersCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public MembershipUserWrap[] Result {
            get { this.RaiseExceptionIfNecessary(); return ((MembershipUserWrap[])(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class PrepareUserFoldersRequest {
        [MessageBodyMember(Name="PrepareUserFolders", Namespace="http://teltatia.com/", Order=0)]
        public PrepareUserFoldersRequestBody Body;

        public PrepareUserFoldersRequest() { }

        public PrepareUserFoldersRequest(PrepareUserFoldersRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class PrepareUserFoldersRequestBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string userName;
    }

    [MessageContract(IsWrapped=false)]
    public class PrepareUserFoldersResponse {
        [MessageBodyMember(Name="PrepareUserFoldersResponse", Namespace="http://teltatia.com/", Order=0)]
        public PrepareUserFoldersResponseBody Body;

        public PrepareUserFoldersResponse() { }

        public PrepareUserFoldersResponse(PrepareUserFoldersResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class PrepareUserFoldersResponseBody {
        [DataMember(Order=0)]
        public bool PrepareUserFoldersResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    public class PrepareUserFoldersCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public PrepareUserFoldersCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public bool Result {
            get { this.RaiseExceptionIfNecessary(); return ((bool)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class GetEnabledConfigArrayKeysRequest {
        [MessageBodyMember(Name="GetEnabledConfigArrayKeys", Namespace="http://teltatia.com/", Order=0)]
        public GetEnabledConfigArrayKeysRequestBody Body;

        public GetEnabledConfigArrayKeysRequest() { }

        public GetEnabledConfigArrayKeysRequest(GetEnabledConfigArrayKeysRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class GetEnabledConfigArrayKeysRequestBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string userName;
    }

    [MessageContract(IsWrapped=false)]
    public class GetEnabledConfigArrayKeysResponse {
        [MessageBodyMember(Name="GetEnabledConfigArrayKeysResponse", Namespace="http://teltatia.com/", Order=0)]
        public GetEnabledConfigArrayKeysResponseBody Body;

        public GetEnabledConfigArrayKeysResponse() { }

        public GetEnabledConfigArrayKeysResponse(GetEnabledConfigArrayKeysResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class GetEnabledConfigArrayKeysResponseBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public ArrayOfString GetEnabledConfigArrayKeysResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    public class GetEnabledConfigArrayKeysCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetEnabledConfigArrayKeysCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public ArrayOfString Result {
            get { this.RaiseExceptionIfNecessary(); return ((ArrayOfString)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class GetDisabledConfigArrayKeysRequest {
        [MessageBodyMember(Name="GetDisabledConfigArrayKeys", Namespace="http://teltatia.com/", Order=0)]
        public GetDisabledConfigArrayKeysRequestBody Body;

        public GetDisabledConfigArrayKeysRequest() { }

        public GetDisabledConfigArrayKeysRequest(GetDisabledConfigArrayKeysRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class GetDisabledConfigArrayKeysRequestBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string userName;
    }

    [MessageContract(IsWrapped=false)]
    public class GetDisabledConfigArrayKeysResponse {
        [MessageBodyMember(Name="GetDisabledConfigArrayKeysResponse", Namespace="http://teltatia.com/", Order=0)]
        public GetDisabledConfigArrayKeysResponseBody Body;

        public GetDisabledConfigArrayKeysResponse() { }

        public GetDisabledConfigArrayKeysResponse(GetDisabledConfigArrayKeysResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class GetDisabledConfigArrayKeysResponseBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public ArrayOfString GetDisabledConfigArrayKeysResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    public class GetDisabledConfigArrayKeysCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetDisabledConfigArrayKeysCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public ArrayOfString Result {
            get { this.RaiseExceptionIfNecessary(); return ((ArrayOfString)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class GetAllCustomersRequest {
        [MessageBodyMember(Name="GetAllCustomers", Namespace="http://teltatia.com/", Order=0)]
        public GetAllCustomersRequestBody Body;

        public GetAllCustomersRequest() { }

        public GetAllCustomersRequest(GetAllCustomersRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class GetAllCustomersRequestBody {
    }

    [MessageContract(IsWrapped=false)]
    public class GetAllCustomersResponse {
        [MessageBodyMember(Name="GetAllCustomersResponse", Namespace="http://teltatia.com/", Order=0)]
        public GetAllCustomersResponseBody Body;

        public GetAllCustomersResponse() { }

        public GetAllCustomersResponse(GetAllCustomersResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class GetAllCustomersResponseBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public MembershipCustomerEx[] GetAllCustomersResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    public class GetAllCustomersCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetAllCustomersCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public MembershipCustomerEx[] Result {
            get { this.RaiseExceptionIfNecessary(); return ((MembershipCustomerEx[])(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class CreateCustomerRequest {
        [MessageBodyMember(Name="CreateCustomer", Namespace="http://teltatia.com/", Order=0)]
        public CreateCustomerRequestBody Body;

        public CreateCustomerRequest() { }

        public CreateCustomerRequest(CreateCustomerRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class CreateCustomerRequestBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string customerName;
    }

    [MessageContract(IsWrapped=false)]
    public class CreateCustomerResponse {
        [MessageBodyMember(Name="CreateCustomerResponse", Namespace="http://teltatia.com/", Order=0)]
        public CreateCustomerResponseBody Body;

        public CreateCustomerResponse() { }

        public CreateCustomerResponse(CreateCustomerResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class CreateCustomerResponseBody {
        [DataMember(Order=0)]
        public int CreateCustomerResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    public class CreateCustomerCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public CreateCustomerCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public int Result {
            get { this.RaiseExceptionIfNecessary(); return ((int)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class SaveCustomerRequest {
        [MessageBodyMember(Name="SaveCustomer", Namespace="http://teltatia.com/", Order=0)]
        public SaveCustomerRequestBody Body;

        public SaveCustomerRequest() { }

        public SaveCustomerRequest(SaveCustomerRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class SaveCustomerRequestBody {
        [DataMember(Order=0)]
        public int customerId;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string customerName;
    }

    [MessageContract(IsWrapped=false)]
    public class SaveCustomerResponse {
        [MessageBodyMember(Name="SaveCustomerResponse", Namespace="http://teltatia.com/", Order=0)]
        public SaveCustomerResponseBody Body;

        public SaveCustomerResponse() { }

        public SaveCustomerResponse(SaveCustomerResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class SaveCustomerResponseBody {
        [DataMember(Order=0)]
        public int SaveCustomerResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    public class SaveCustomerCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public SaveCustomerCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public int Result {
            get { this.RaiseExceptionIfNecessary(); return ((int)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class DeleteCustomerRequest {
        [MessageBodyMember(Name="DeleteCustomer", Namespace="http://teltatia.com/", Order=0)]
        public DeleteCustomerRequestBody Body;

        public DeleteCustomerRequest() { }

        public DeleteCustomerRequest(DeleteCustomerRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class DeleteCustomerRequestBody {
        [DataMember(Order=0)]
        public int customerId;
    }

    [MessageContract(IsWrapped=false)]
    public class DeleteCustomerResponse {
        [MessageBodyMember(Name="DeleteCustomerResponse", Namespace="http://teltatia.com/", Order=0)]
        public DeleteCustomerResponseBody Body;

        public DeleteCustomerResponse() { }

        public DeleteCustomerResponse(DeleteCustomerResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class DeleteCustomerResponseBody {
        [DataMember(Order=0)]
        public bool DeleteCustomerResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    public class DeleteCustomerCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public DeleteCustomerCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public bool Result {
            get { this.RaiseExceptionIfNecessary(); return ((bool)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class GetUserCustomerRequest {
        [MessageBodyMember(Name="GetUserCustomer", Namespace="http://teltatia.com/", Order=0)]
        public GetUserCustomerRequestBody Body;

        public GetUserCustomerRequest() { }

        public GetUserCustomerRequest(GetUserCustomerRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class GetUserCustomerRequestBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string userName;
        [DataMember(Order=1)]
        public bool bSetDefaultIfMissing;
    }

    [MessageContract(IsWrapped=false)]
    public class GetUserCustomerResponse {
        [MessageBodyMember(Name="GetUserCustomerResponse", Namespace="http://teltatia.com/", Order=0)]
        public GetUserCustomerResponseBody Body;

        public GetUserCustomerResponse() { }

        public GetUserCustomerResponse(GetUserCustomerResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class GetUserCustomerResponseBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public MembershipCustomerEx GetUserCustomerResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    public class GetUserCustomerCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetUserCustomerCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public MembershipCustomerEx Result {
            get { this.RaiseExceptionIfNecessary(); return ((MembershipCustomerEx)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class SetUserCustomerRequest {
        [MessageBodyMember(Name="SetUserCustomer", Namespace="http://teltatia.com/", Order=0)]
        public SetUserCustomerRequestBody Body;

        public SetUserCustomerRequest() { }

        public SetUserCustomerRequest(SetUserCustomerRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class SetUserCustomerRequestBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string userName;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string customerName;
    }

    [MessageContract(IsWrapped=false)]
    public class SetUserCustomerResponse {
        [MessageBodyMember(Name="SetUserCustomerResponse", Namespace="http://teltatia.com/", Order=0)]
        public SetUserCustomerResponseBody Body;

        public SetUserCustomerResponse() { }

        public SetUserCustomerResponse(SetUserCustomerResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class SetUserCustomerResponseBody {
        [DataMember(Order=0)]
        public bool SetUserCustomerResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    public class SetUserCustomerCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public SetUserCustomerCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public bool Result {
            get { this.RaiseExceptionIfNecessary(); return ((bool)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class SetUserDefaultCustomerRequest {
        [MessageBodyMember(Name="SetUserDefaultCustomer", Namespace="http://teltatia.com/", Order=0)]
        public SetUserDefaultCustomerRequestBody Body;

        public SetUserDefaultCustomerRequest() { }

        public SetUserDefaultCustomerRequest(SetUserDefaultCustomerRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class SetUserDefaultCustomerRequestBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string userName;
    }

    [MessageContract(IsWrapped=false)]
    public class SetUserDefaultCustomerResponse {
        [MessageBodyMember(Name="SetUserDefaultCustomerResponse", Namespace="http://teltatia.com/", Order=0)]
        public SetUserDefaultCustomerResponseBody Body;

        public SetUserDefaultCustomerResponse() { }

        public SetUserDefaultCustomerResponse(SetUserDefaultCustomerResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class SetUserDefaultCustomerResponseBody {
        [DataMember(Order=0)]
        public bool SetUserDefaultCustomerResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    public class SetUserDefaultCustomerCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public SetUserDefaultCustomerCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public bool Result {
            get { this.RaiseExceptionIfNecessary(); return ((bool)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class GetCustomerUsersNamesRequest {
        [MessageBodyMember(Name="GetCustomerUsersNames", Namespace="http://teltatia.com/", Order=0)]
        public GetCustomerUsersNamesRequestBody Body;

        public GetCustomerUsersNamesRequest() { }

        public GetCustomerUsersNamesRequest(GetCustomerUsersNamesRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class GetCustomerUsersNamesRequestBody {
        [DataMember(Order=0)]
        public int customerId;
    }

    [MessageContract(IsWrapped=false)]
    public class GetCustomerUsersNamesResponse {
        [MessageBodyMember(Name="GetCustomerUsersNamesResponse", Namespace="http://teltatia.com/", Order=0)]
        public GetCustomerUsersNamesResponseBody Body;

        public GetCustomerUsersNamesResponse() { }

        public GetCustomerUsersNamesResponse(GetCustomerUsersNamesResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class GetCustomerUsersNamesResponseBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public ArrayOfString GetCustomerUsersNamesResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    public class GetCustomerUsersNamesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetCustomerUsersNamesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public ArrayOfString Result {
            get { this.RaiseExceptionIfNecessary(); return ((ArrayOfString)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class DecompressReportDefinitionRequest {
        [MessageBodyMember(Name="DecompressReportDefinition", Namespace="http://teltatia.com/", Order=0)]
        public DecompressReportDefinitionRequestBody Body;

        public DecompressReportDefinitionRequest() { }

        public DecompressReportDefinitionRequest(DecompressReportDefinitionRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class DecompressReportDefinitionRequestBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public byte[] reportDefinition;
    }

    [MessageContract(IsWrapped=false)]
    public class DecompressReportDefinitionResponse {
        [MessageBodyMember(Name="DecompressReportDefinitionResponse", Namespace="http://teltatia.com/", Order=0)]
        public DecompressReportDefinitionResponseBody Body;

        public DecompressReportDefinitionResponse() { }

        public DecompressReportDefinitionResponse(DecompressReportDefinitionResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class DecompressReportDefinitionResponseBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public System.Xml.Linq.XElement DecompressReportDefinitionResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    public class DecompressReportDefinitionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public DecompressReportDefinitionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public System.Xml.Linq.XElement Result {
            get { this.RaiseExceptionIfNecessary(); return ((System.Xml.Linq.XElement)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class GetMapDefinitionRequest {
        [MessageBodyMember(Name="GetMapDefinition", Namespace="http://teltatia.com/", Order=0)]
        public GetMapDefinitionRequestBody Body;

        public GetMapDefinitionRequest() { }

        public GetMapDefinitionRequest(GetMapDefinitionRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class GetMapDefinitionRequestBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string fileUrl;
    }

    [MessageContract(IsWrapped=false)]
    public class GetMapDefinitionResponse {
        [MessageBodyMember(Name="GetMapDefinitionResponse", Namespace="http://teltatia.com/", Order=0)]
        public GetMapDefinitionResponseBody Body;

        public GetMapDefinitionResponse() { }

        public GetMapDefinitionResponse(GetMapDefinitionResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class GetMapDefinitionResponseBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public System.Xml.Linq.XElement GetMapDefinitionResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    public class GetMapDefinitionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetMapDefinitionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public System.Xml.Linq.XElement Result {
            get { this.RaiseExceptionIfNecessary(); return ((System.Xml.Linq.XElement)(this.results[1])); }
        }
    }

}
