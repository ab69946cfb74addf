namespace SilverlightBI.SqlStorageDataService {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class SqlStorageDataServiceSoapClient : System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>, SqlStorageDataServiceSoap {
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.BeginOperationDelegate onBeginGetReportsDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.EndOperationDelegate onEndGetReportsDelegate;
        
        private System.Threading.SendOrPostCallback onGetReportsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.BeginOperationDelegate onBeginGetReportAttributesDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.EndOperationDelegate onEndGetReportAttributesDelegate;
        
        private System.Threading.SendOrPostCallback onGetReportAttributesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.BeginOperationDelegate onBeginGetReportDefinitionDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.EndOperationDelegate onEndGetReportDefinitionDelegate;
        
        private System.Threading.SendOrPostCallback onGetReportDefinitionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.BeginOperationDelegate onBeginGetReportDefinitionAsXmlDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.EndOperationDelegate onEndGetReportDefinitionAsXmlDelegate;
        
        private System.Threading.SendOrPostCallback onGetReportDefinitionAsXmlCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.BeginOperationDelegate onBeginSaveFolderDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.EndOperationDelegate onEndSaveFolderDelegate;
        
        private System.Threading.SendOrPostCallback onSaveFolderCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.BeginOperationDelegate onBeginDeleteFolderDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.EndOperationDelegate onEndDeleteFolderDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteFolderCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.BeginOperationDelegate onBeginSaveReportDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.EndOperationDelegate onEndSaveReportDelegate;
        
        private System.Threading.SendOrPostCallback onSaveReportCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.BeginOperationDelegate onBeginSaveOptionsDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.EndOperationDelegate onEndSaveOptionsDelegate;
        
        private System.Threading.SendOrPostCallback onSaveOptionsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.BeginOperationDelegate onBeginSelectOptionsDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.EndOperationDelegate onEndSelectOptionsDelegate;
        
        private System.Threading.SendOrPostCallback onSelectOptionsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.BeginOperationDelegate onBeginDeleteReportDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.EndOperationDelegate onEndDeleteReportDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteReportCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.BeginOperationDelegate onBeginDeleteReportsDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.EndOperationDelegate onEndDeleteReportsDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteReportsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.BeginOperationDelegate onBeginCopyReportDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.EndOperationDelegate onEndCopyReportDelegate;
        
        private System.Threading.SendOrPostCallback onCopyReportCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.BeginOperationDelegate onBeginCopyReportsDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.EndOperationDelegate onEndCopyReportsDelegate;
        
        private System.Threading.SendOrPostCallback onCopyReportsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.BeginOperationDelegate onBeginMoveReportDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.EndOperationDelegate onEndMoveReportDelegate;
        
        private System.Threading.SendOrPostCallback onMoveReportCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.BeginOperationDelegate onBeginMoveReportsDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.EndOperationDelegate onEndMoveReportsDelegate;
        
        private System.Threading.SendOrPostCallback onMoveReportsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.BeginOperationDelegate onBeginGetAllUsersDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.EndOperationDelegate onEndGetAllUsersDelegate;
        
        private System.Threading.SendOrPostCallback onGetAllUsersCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.BeginOperationDelegate onBeginPrepareUserFoldersDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.EndOperationDelegate onEndPrepareUserFoldersDelegate;
        
        private System.Threading.SendOrPostCallback onPrepareUserFoldersCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.BeginOperationDelegate onBeginGetEnabledConfigArrayKeysDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.EndOperationDelegate onEndGetEnabledConfigArrayKeysDelegate;
        
        private System.Threading.SendOrPostCallback onGetEnabledConfigArrayKeysCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.BeginOperationDelegate onBeginGetDisabledConfigArrayKeysDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.EndOperationDelegate onEndGetDisabledConfigArrayKeysDelegate;
        
        private System.Threading.SendOrPostCallback onGetDisabledConfigArrayKeysCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.BeginOperationDelegate onBeginGetAllCustomersDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.EndOperationDelegate onEndGetAllCustomersDelegate;
        
        private System.Threading.SendOrPostCallback onGetAllCustomersCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.BeginOperationDelegate onBeginCreateCustomerDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.EndOperationDelegate onEndCreateCustomerDelegate;
        
        private System.Threading.SendOrPostCallback onCreateCustomerCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.BeginOperationDelegate onBeginSaveCustomerDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.EndOperationDelegate onEndSaveCustomerDelegate;
        
        private System.Threading.SendOrPostCallback onSaveCustomerCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.BeginOperationDelegate onBeginDeleteCustomerDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.EndOperationDelegate onEndDeleteCustomerDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteCustomerCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.BeginOperationDelegate onBeginGetUserCustomerDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.EndOperationDelegate onEndGetUserCustomerDelegate;
        
        private System.Threading.SendOrPostCallback onGetUserCustomerCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.BeginOperationDelegate onBeginSetUserCustomerDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.EndOperationDelegate onEndSetUserCustomerDelegate;
        
        private System.Threading.SendOrPostCallback onSetUserCustomerCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.BeginOperationDelegate onBeginSetUserDefaultCustomerDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.EndOperationDelegate onEndSetUserDefaultCustomerDelegate;
        
        private System.Threading.SendOrPostCallback onSetUserDefaultCustomerCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.BeginOperationDelegate onBeginGetCustomerUsersNamesDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.EndOperationDelegate onEndGetCustomerUsersNamesDelegate;
        
        private System.Threading.SendOrPostCallback onGetCustomerUsersNamesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.BeginOperationDelegate onBeginDecompressReportDefinitionDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.EndOperationDelegate onEndDecompressReportDefinitionDelegate;
        
        private System.Threading.SendOrPostCallback onDecompressReportDefinitionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.BeginOperationDelegate onBeginGetMapDefinitionDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.EndOperationDelegate onEndGetMapDefinitionDelegate;
        
        private System.Threading.SendOrPostCallback onGetMapDefinitionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.BeginOperationDelegate onBeginOpenDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.EndOperationDelegate onEndOpenDelegate;
        
        private System.Threading.SendOrPostCallback onOpenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.BeginOperationDelegate onBeginCloseDelegate;
        
        private System.ServiceModel.ClientBase<SqlStorageDataServiceSoap>.EndOperationDelegate onEndCloseDelegate;
        
        private System.Threading.SendOrPostCallback onCloseCompletedDelegate;
        
        public SqlStorageDataServiceSoapClient() {
        }
        
        public SqlStorageDataServiceSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public SqlStorageDataServiceSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SqlStorageDataServiceSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SqlStorageDataServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public System.Net.CookieContainer CookieContainer {
            get {
                System.ServiceModel.Channels.IHttpCookieContainerManager httpCookieContainerManager = this.InnerChannel.GetProperty<System.ServiceModel.Channels.IHttpCookieContainerManager>();
                if ((httpCookieContainerManager != null)) {
                    return httpCookieContainerManager.CookieContainer;
                }
                else {
                    return null;
                }
            }
            set {
                System.ServiceModel.Channels.IHttpCookieContainerManager httpCookieContainerManager = this.InnerChannel.GetProperty<System.ServiceModel.Channels.IHttpCookieContainerManager>();
                if ((httpCookieContainerManager != null)) {
                    httpCookieContainerManager.CookieContainer = value;
                }
                else {
                    throw new System.InvalidOperationException("Unable to set the CookieContainer. Please make sure the binding contains an " +
                            "HttpCookieContainerBindingElement.");
                }
            }
        }
        
        public event System.EventHandler<GetReportsCompletedEventArgs> GetReportsCompleted;
        
        public event System.EventHandler<GetReportAttributesCompletedEventArgs> GetReportAttributesCompleted;
        
        public event System.EventHandler<GetReportDefinitionCompletedEventArgs> GetReportDefinitionCompleted;
        
        public event System.EventHandler<GetReportDefinitionAsXmlCompletedEventArgs> GetReportDefinitionAsXmlCompleted;
        
        public event System.EventHandler<SaveFolderCompletedEventArgs> SaveFolderCompleted;
        
        public event System.EventHandler<DeleteFolderCompletedEventArgs> DeleteFolderCompleted;
        
        public event System.EventHandler<SaveReportCompletedEventArgs> SaveReportCompleted;
        
        public event System.EventHandler<SaveOptionsCompletedEventArgs> SaveOptionsCompleted;
        
        public event System.EventHandler<SelectOptionsCompletedEventArgs> SelectOptionsCompleted;
        
        public event System.EventHandler<DeleteReportCompletedEventArgs> DeleteReportCompleted;
        
        public event System.EventHandler<DeleteReportsCompletedEventArgs> DeleteReportsCompleted;
        
        public event System.EventHandler<CopyReportCompletedEventArgs> CopyReportCompleted;
        
        public event System.EventHandler<CopyReportsCompletedEventArgs> CopyReportsCompleted;
        
        public event System.EventHandler<MoveReportCompletedEventArgs> MoveReportCompleted;
        
        public event System.EventHandler<MoveReportsCompletedEventArgs> MoveReportsCompleted;
        
        public event System.EventHandler<GetAllUsersCompletedEventArgs> GetAllUsersCompleted;
        
        public event System.EventHandler<PrepareUserFoldersCompletedEventArgs> PrepareUserFoldersCompleted;
        
        public event System.EventHandler<GetEnabledConfigArrayKeysCompletedEventArgs> GetEnabledConfigArrayKeysCompleted;
        
        public event System.EventHandler<GetDisabledConfigArrayKeysCompletedEventArgs> GetDisabledConfigArrayKeysCompleted;
        
        public event System.EventHandler<GetAllCustomersCompletedEventArgs> GetAllCustomersCompleted;
        
        public event System.EventHandler<CreateCustomerCompletedEventArgs> CreateCustomerCompleted;
        
        public event System.EventHandler<SaveCustomerCompletedEventArgs> SaveCustomerCompleted;
        
        public event System.EventHandler<DeleteCustomerCompletedEventArgs> DeleteCustomerCompleted;
        
        public event System.EventHandler<GetUserCustomerCompletedEventArgs> GetUserCustomerCompleted;
        
        public event System.EventHandler<SetUserCustomerCompletedEventArgs> SetUserCustomerCompleted;
        
        public event System.EventHandler<SetUserDefaultCustomerCompletedEventArgs> SetUserDefaultCustomerCompleted;
        
        public event System.EventHandler<GetCustomerUsersNamesCompletedEventArgs> GetCustomerUsersNamesCompleted;
        
        public event System.EventHandler<DecompressReportDefinitionCompletedEventArgs> DecompressReportDefinitionCompleted;
        
        public event System.EventHandler<GetMapDefinitionCompletedEventArgs> GetMapDefinitionCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> OpenCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CloseCompleted;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SqlStorageDataServiceSoap.BeginGetReports(GetReportsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetReports(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetReports(System.Nullable<int> startFolderId, System.AsyncCallback callback, object asyncState) {
            GetReportsRequest inValue = new GetReportsRequest();
            inValue.Body = new GetReportsRequestBody();
            inValue.Body.startFolderId = startFolderId;
            return ((SqlStorageDataServiceSoap)(this)).BeginGetReports(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetReportsResponse SqlStorageDataServiceSoap.EndGetReports(System.IAsyncResult result) {
            return base.Channel.EndGetReports(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private ReportItemEntity[] EndGetReports(System.IAsyncResult result, out string Message) {
            GetReportsResponse retVal = ((SqlStorageDataServiceSoap)(this)).EndGetReports(result);
            Message = retVal.Body.Message;
            return retVal.Body.GetReportsResult;
        }
        
        private System.IAsyncResult OnBeginGetReports(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Nullable<int> startFolderId = ((System.Nullable<int>)(inValues[0]));
            return this.BeginGetReports(startFolderId, callback, asyncState);
        }
        
        private object[] OnEndGetReports(System.IAsyncResult result) {
            string Message;
            ReportItemEntity[] bodyResult = this.EndGetReports(result, out Message);
            return new object[] {
                    Message,
                    bodyResult};
        }
        
        private void OnGetReportsCompleted(object state) {
            if ((this.GetReportsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetReportsCompleted(this, new GetReportsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetReportsAsync(System.Nullable<int> startFolderId) {
            this.GetReportsAsync(startFolderId, null);
        }
        
        public void GetReportsAsync(System.Nullable<int> startFolderId, object userState) {
            if ((this.onBeginGetReportsDelegate == null)) {
                this.onBeginGetReportsDelegate = new BeginOperationDelegate(this.OnBeginGetReports);
            }
            if ((this.onEndGetReportsDelegate == null)) {
                this.onEndGetReportsDelegate = new EndOperationDelegate(this.OnEndGetReports);
            }
            if ((this.onGetReportsCompletedDelegate == null)) {
                this.onGetReportsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetReportsCompleted);
            }
            base.InvokeAsync(this.onBeginGetReportsDelegate, new object[] {
                        startFolderId}, this.onEndGetReportsDelegate, this.onGetReportsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SqlStorageDataServiceSoap.BeginGetReportAttributes(GetReportAttributesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetReportAttributes(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetReportAttributes(int reportId, System.AsyncCallback callback, object asyncState) {
            GetReportAttributesRequest inValue = new GetReportAttributesRequest();
            inValue.Body = new GetReportAttributesRequestBody();
            inValue.Body.reportId = reportId;
            return ((SqlStorageDataServiceSoap)(this)).BeginGetReportAttributes(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetReportAttributesResponse SqlStorageDataServiceSoap.EndGetReportAttributes(System.IAsyncResult result) {
            return base.Channel.EndGetReportAttributes(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private ReportItemEntity EndGetReportAttributes(System.IAsyncResult result, out string Message) {
            GetReportAttributesResponse retVal = ((SqlStorageDataServiceSoap)(this)).EndGetReportAttributes(result);
            Message = retVal.Body.Message;
            return retVal.Body.GetReportAttributesResult;
        }
        
        private System.IAsyncResult OnBeginGetReportAttributes(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int reportId = ((int)(inValues[0]));
            return this.BeginGetReportAttributes(reportId, callback, asyncState);
        }
        
        private object[] OnEndGetReportAttributes(System.IAsyncResult result) {
            string Message;
            ReportItemEntity bodyResult = this.EndGetReportAttributes(result, out Message);
            return new object[] {
                    Message,
                    bodyResult};
        }
        
        private void OnGetReportAttributesCompleted(object state) {
            if ((this.GetReportAttributesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetReportAttributesCompleted(this, new GetReportAttributesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetReportAttributesAsync(int reportId) {
            this.GetReportAttributesAsync(reportId, null);
        }
        
        public void GetReportAttributesAsync(int reportId, object userState) {
            if ((this.onBeginGetReportAttributesDelegate == null)) {
                this.onBeginGetReportAttributesDelegate = new BeginOperationDelegate(this.OnBeginGetReportAttributes);
            }
            if ((this.onEndGetReportAttributesDelegate == null)) {
                this.onEndGetReportAttributesDelegate = new EndOperationDelegate(this.OnEndGetReportAttributes);
            }
            if ((this.onGetReportAttributesCompletedDelegate == null)) {
                this.onGetReportAttributesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetReportAttributesCompleted);
            }
            base.InvokeAsync(this.onBeginGetReportAttributesDelegate, new object[] {
                        reportId}, this.onEndGetReportAttributesDelegate, this.onGetReportAttributesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SqlStorageDataServiceSoap.BeginGetReportDefinition(GetReportDefinitionRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetReportDefinition(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetReportDefinition(int reportId, System.AsyncCallback callback, object asyncState) {
            GetReportDefinitionRequest inValue = new GetReportDefinitionRequest();
            inValue.Body = new GetReportDefinitionRequestBody();
            inValue.Body.reportId = reportId;
            return ((SqlStorageDataServiceSoap)(this)).BeginGetReportDefinition(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetReportDefinitionResponse SqlStorageDataServiceSoap.EndGetReportDefinition(System.IAsyncResult result) {
            return base.Channel.EndGetReportDefinition(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private byte[] EndGetReportDefinition(System.IAsyncResult result, out string Message) {
            GetReportDefinitionResponse retVal = ((SqlStorageDataServiceSoap)(this)).EndGetReportDefinition(result);
            Message = retVal.Body.Message;
            return retVal.Body.GetReportDefinitionResult;
        }
        
        private System.IAsyncResult OnBeginGetReportDefinition(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int reportId = ((int)(inValues[0]));
            return this.BeginGetReportDefinition(reportId, callback, asyncState);
        }
        
        private object[] OnEndGetReportDefinition(System.IAsyncResult result) {
            string Message;
            byte[] bodyResult = this.EndGetReportDefinition(result, out Message);
            return new object[] {
                    Message,
                    bodyResult};
        }
        
        private void OnGetReportDefinitionCompleted(object state) {
            if ((this.GetReportDefinitionCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetReportDefinitionCompleted(this, new GetReportDefinitionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetReportDefinitionAsync(int reportId) {
            this.GetReportDefinitionAsync(reportId, null);
        }
        
        public void GetReportDefinitionAsync(int reportId, object userState) {
            if ((this.onBeginGetReportDefinitionDelegate == null)) {
                this.onBeginGetReportDefinitionDelegate = new BeginOperationDelegate(this.OnBeginGetReportDefinition);
            }
            if ((this.onEndGetReportDefinitionDelegate == null)) {
                this.onEndGetReportDefinitionDelegate = new EndOperationDelegate(this.OnEndGetReportDefinition);
            }
            if ((this.onGetReportDefinitionCompletedDelegate == null)) {
                this.onGetReportDefinitionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetReportDefinitionCompleted);
            }
            base.InvokeAsync(this.onBeginGetReportDefinitionDelegate, new object[] {
                        reportId}, this.onEndGetReportDefinitionDelegate, this.onGetReportDefinitionCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SqlStorageDataServiceSoap.BeginGetReportDefinitionAsXml(GetReportDefinitionAsXmlRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetReportDefinitionAsXml(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetReportDefinitionAsXml(int reportId, System.AsyncCallback callback, object asyncState) {
            GetReportDefinitionAsXmlRequest inValue = new GetReportDefinitionAsXmlRequest();
            inValue.Body = new GetReportDefinitionAsXmlRequestBody();
            inValue.Body.reportId = reportId;
            return ((SqlStorageDataServiceSoap)(this)).BeginGetReportDefinitionAsXml(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetReportDefinitionAsXmlResponse SqlStorageDataServiceSoap.EndGetReportDefinitionAsXml(System.IAsyncResult result) {
            return base.Channel.EndGetReportDefinitionAsXml(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.Xml.Linq.XElement EndGetReportDefinitionAsXml(System.IAsyncResult result, out string Message) {
            GetReportDefinitionAsXmlResponse retVal = ((SqlStorageDataServiceSoap)(this)).EndGetReportDefinitionAsXml(result);
            Message = retVal.Body.Message;
            return retVal.Body.GetReportDefinitionAsXmlResult;
        }
        
        private System.IAsyncResult OnBeginGetReportDefinitionAsXml(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int reportId = ((int)(inValues[0]));
            return this.BeginGetReportDefinitionAsXml(reportId, callback, asyncState);
        }
        
        private object[] OnEndGetReportDefinitionAsXml(System.IAsyncResult result) {
            string Message;
            System.Xml.Linq.XElement bodyResult = this.EndGetReportDefinitionAsXml(result, out Message);
            return new object[] {
                    Message,
                    bodyResult};
        }
        
        private void OnGetReportDefinitionAsXmlCompleted(object state) {
            if ((this.GetReportDefinitionAsXmlCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetReportDefinitionAsXmlCompleted(this, new GetReportDefinitionAsXmlCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetReportDefinitionAsXmlAsync(int reportId) {
            this.GetReportDefinitionAsXmlAsync(reportId, null);
        }
        
        public void GetReportDefinitionAsXmlAsync(int reportId, object userState) {
            if ((this.onBeginGetReportDefinitionAsXmlDelegate == null)) {
                this.onBeginGetReportDefinitionAsXmlDelegate = new BeginOperationDelegate(this.OnBeginGetReportDefinitionAsXml);
            }
            if ((this.onEndGetReportDefinitionAsXmlDelegate == null)) {
                this.onEndGetReportDefinitionAsXmlDelegate = new EndOperationDelegate(this.OnEndGetReportDefinitionAsXml);
            }
            if ((this.onGetReportDefinitionAsXmlCompletedDelegate == null)) {
                this.onGetReportDefinitionAsXmlCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetReportDefinitionAsXmlCompleted);
            }
            base.InvokeAsync(this.onBeginGetReportDefinitionAsXmlDelegate, new object[] {
                        reportId}, this.onEndGetReportDefinitionAsXmlDelegate, this.onGetReportDefinitionAsXmlCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SqlStorageDataServiceSoap.BeginSaveFolder(SaveFolderRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveFolder(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginSaveFolder(int folderId, int parentId, int customerId, string folderName, string folderDescription, System.AsyncCallback callback, object asyncState) {
            SaveFolderRequest inValue = new SaveFolderRequest();
            inValue.Body = new SaveFolderRequestBody();
            inValue.Body.folderId = folderId;
            inValue.Body.parentId = parentId;
            inValue.Body.customerId = customerId;
            inValue.Body.folderName = folderName;
            inValue.Body.folderDescription = folderDescription;
            return ((SqlStorageDataServiceSoap)(this)).BeginSaveFolder(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SaveFolderResponse SqlStorageDataServiceSoap.EndSaveFolder(System.IAsyncResult result) {
            return base.Channel.EndSaveFolder(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private int EndSaveFolder(System.IAsyncResult result, out string Message) {
            SaveFolderResponse retVal = ((SqlStorageDataServiceSoap)(this)).EndSaveFolder(result);
            Message = retVal.Body.Message;
            return retVal.Body.SaveFolderResult;
        }
        
        private System.IAsyncResult OnBeginSaveFolder(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int folderId = ((int)(inValues[0]));
            int parentId = ((int)(inValues[1]));
            int customerId = ((int)(inValues[2]));
            string folderName = ((string)(inValues[3]));
            string folderDescription = ((string)(inValues[4]));
            return this.BeginSaveFolder(folderId, parentId, customerId, folderName, folderDescription, callback, asyncState);
        }
        
        private object[] OnEndSaveFolder(System.IAsyncResult result) {
            string Message;
            int bodyResult = this.EndSaveFolder(result, out Message);
            return new object[] {
                    Message,
                    bodyResult};
        }
        
        private void OnSaveFolderCompleted(object state) {
            if ((this.SaveFolderCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SaveFolderCompleted(this, new SaveFolderCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SaveFolderAsync(int folderId, int parentId, int customerId, string folderName, string folderDescription) {
            this.SaveFolderAsync(folderId, parentId, customerId, folderName, folderDescription, null);
        }
        
        public void SaveFolderAsync(int folderId, int parentId, int customerId, string folderName, string folderDescription, object userState) {
            if ((this.onBeginSaveFolderDelegate == null)) {
                this.onBeginSaveFolderDelegate = new BeginOperationDelegate(this.OnBeginSaveFolder);
            }
            if ((this.onEndSaveFolderDelegate == null)) {
                this.onEndSaveFolderDelegate = new EndOperationDelegate(this.OnEndSaveFolder);
            }
            if ((this.onSaveFolderCompletedDelegate == null)) {
                this.onSaveFolderCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveFolderCompleted);
            }
            base.InvokeAsync(this.onBeginSaveFolderDelegate, new object[] {
                        folderId,
                        parentId,
                        customerId,
                        folderName,
                        folderDescription}, this.onEndSaveFolderDelegate, this.onSaveFolderCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SqlStorageDataServiceSoap.BeginDeleteFolder(DeleteFolderRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteFolder(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginDeleteFolder(int folderId, System.AsyncCallback callback, object asyncState) {
            DeleteFolderRequest inValue = new DeleteFolderRequest();
            inValue.Body = new DeleteFolderRequestBody();
            inValue.Body.folderId = folderId;
            return ((SqlStorageDataServiceSoap)(this)).BeginDeleteFolder(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DeleteFolderResponse SqlStorageDataServiceSoap.EndDeleteFolder(System.IAsyncResult result) {
            return base.Channel.EndDeleteFolder(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool EndDeleteFolder(System.IAsyncResult result, out string Message) {
            DeleteFolderResponse retVal = ((SqlStorageDataServiceSoap)(this)).EndDeleteFolder(result);
            Message = retVal.Body.Message;
            return retVal.Body.DeleteFolderResult;
        }
        
        private System.IAsyncResult OnBeginDeleteFolder(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int folderId = ((int)(inValues[0]));
            return this.BeginDeleteFolder(folderId, callback, asyncState);
        }
        
        private object[] OnEndDeleteFolder(System.IAsyncResult result) {
            string Message;
            bool bodyResult = this.EndDeleteFolder(result, out Message);
            return new object[] {
                    Message,
                    bodyResult};
        }
        
        private void OnDeleteFolderCompleted(object state) {
            if ((this.DeleteFolderCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.DeleteFolderCompleted(this, new DeleteFolderCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void DeleteFolderAsync(int folderId) {
            this.DeleteFolderAsync(folderId, null);
        }
        
        public void DeleteFolderAsync(int folderId, object userState) {
            if ((this.onBeginDeleteFolderDelegate == null)) {
                this.onBeginDeleteFolderDelegate = new BeginOperationDelegate(this.OnBeginDeleteFolder);
            }
            if ((this.onEndDeleteFolderDelegate == null)) {
                this.onEndDeleteFolderDelegate = new EndOperationDelegate(this.OnEndDeleteFolder);
            }
            if ((this.onDeleteFolderCompletedDelegate == null)) {
                this.onDeleteFolderCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteFolderCompleted);
            }
            base.InvokeAsync(this.onBeginDeleteFolderDelegate, new object[] {
                        folderId}, this.onEndDeleteFolderDelegate, this.onDeleteFolderCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SqlStorageDataServiceSoap.BeginSaveReport(SaveReportRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveReport(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginSaveReport(int reportId, int folderId, int configurationId, string reportName, string reportDescription, byte[] reportDefinition, int typeID, bool hidden, bool isDefault, bool isCompressed, string extension, System.AsyncCallback callback, object asyncState) {
            SaveReportRequest inValue = new SaveReportRequest();
            inValue.Body = new SaveReportRequestBody();
            inValue.Body.reportId = reportId;
            inValue.Body.folderId = folderId;
            inValue.Body.configurationId = configurationId;
            inValue.Body.reportName = reportName;
            inValue.Body.reportDescription = reportDescription;
            inValue.Body.reportDefinition = reportDefinition;
            inValue.Body.typeID = typeID;
            inValue.Body.hidden = hidden;
            inValue.Body.isDefault = isDefault;
            inValue.Body.isCompressed = isCompressed;
            inValue.Body.extension = extension;
            return ((SqlStorageDataServiceSoap)(this)).BeginSaveReport(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SaveReportResponse SqlStorageDataServiceSoap.EndSaveReport(System.IAsyncResult result) {
            return base.Channel.EndSaveReport(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private int EndSaveReport(System.IAsyncResult result, out string Message) {
            SaveReportResponse retVal = ((SqlStorageDataServiceSoap)(this)).EndSaveReport(result);
            Message = retVal.Body.Message;
            return retVal.Body.SaveReportResult;
        }
        
        private System.IAsyncResult OnBeginSaveReport(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int reportId = ((int)(inValues[0]));
            int folderId = ((int)(inValues[1]));
            int configurationId = ((int)(inValues[2]));
            string reportName = ((string)(inValues[3]));
            string reportDescription = ((string)(inValues[4]));
            byte[] reportDefinition = ((byte[])(inValues[5]));
            int typeID = ((int)(inValues[6]));
            bool hidden = ((bool)(inValues[7]));
            bool isDefault = ((bool)(inValues[8]));
            bool isCompressed = ((bool)(inValues[9]));
            string extension = ((string)(inValues[10]));
            return this.BeginSaveReport(reportId, folderId, configurationId, reportName, reportDescription, reportDefinition, typeID, hidden, isDefault, isCompressed, extension, callback, asyncState);
        }
        
        private object[] OnEndSaveReport(System.IAsyncResult result) {
            string Message;
            int bodyResult = this.EndSaveReport(result, out Message);
            return new object[] {
                    Message,
                    bodyResult};
        }
        
        private void OnSaveReportCompleted(object state) {
            if ((this.SaveReportCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SaveReportCompleted(this, new SaveReportCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SaveReportAsync(int reportId, int folderId, int configurationId, string reportName, string reportDescription, byte[] reportDefinition, int typeID, bool hidden, bool isDefault, bool isCompressed, string extension) {
            this.SaveReportAsync(reportId, folderId, configurationId, reportName, reportDescription, reportDefinition, typeID, hidden, isDefault, isCompressed, extension, null);
        }
        
        public void SaveReportAsync(int reportId, int folderId, int configurationId, string reportName, string reportDescription, byte[] reportDefinition, int typeID, bool hidden, bool isDefault, bool isCompressed, string extension, object userState) {
            if ((this.onBeginSaveReportDelegate == null)) {
                this.onBeginSaveReportDelegate = new BeginOperationDelegate(this.OnBeginSaveReport);
            }
            if ((this.onEndSaveReportDelegate == null)) {
                this.onEndSaveReportDelegate = new EndOperationDelegate(this.OnEndSaveReport);
            }
            if ((this.onSaveReportCompletedDelegate == null)) {
                this.onSaveReportCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveReportCompleted);
            }
            base.InvokeAsync(this.onBeginSaveReportDelegate, new object[] {
                        reportId,
                        folderId,
                        configurationId,
                        reportName,
                        reportDescription,
                        reportDefinition,
                        typeID,
                        hidden,
                        isDefault,
                        isCompressed,
                        extension}, this.onEndSaveReportDelegate, this.onSaveReportCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SqlStorageDataServiceSoap.BeginSaveOptions(SaveOptionsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveOptions(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginSaveOptions(byte[] reportDefinition, System.AsyncCallback callback, object asyncState) {
            SaveOptionsRequest inValue = new SaveOptionsRequest();
            inValue.Body = new SaveOptionsRequestBody();
            inValue.Body.reportDefinition = reportDefinition;
            return ((SqlStorageDataServiceSoap)(this)).BeginSaveOptions(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SaveOptionsResponse SqlStorageDataServiceSoap.EndSaveOptions(System.IAsyncResult result) {
            return base.Channel.EndSaveOptions(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private int EndSaveOptions(System.IAsyncResult result, out string Message) {
            SaveOptionsResponse retVal = ((SqlStorageDataServiceSoap)(this)).EndSaveOptions(result);
            Message = retVal.Body.Message;
            return retVal.Body.SaveOptionsResult;
        }
        
        private System.IAsyncResult OnBeginSaveOptions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            byte[] reportDefinition = ((byte[])(inValues[0]));
            return this.BeginSaveOptions(reportDefinition, callback, asyncState);
        }
        
        private object[] OnEndSaveOptions(System.IAsyncResult result) {
            string Message;
            int bodyResult = this.EndSaveOptions(result, out Message);
            return new object[] {
                    Message,
                    bodyResult};
        }
        
        private void OnSaveOptionsCompleted(object state) {
            if ((this.SaveOptionsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SaveOptionsCompleted(this, new SaveOptionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SaveOptionsAsync(byte[] reportDefinition) {
            this.SaveOptionsAsync(reportDefinition, null);
        }
        
        public void SaveOptionsAsync(byte[] reportDefinition, object userState) {
            if ((this.onBeginSaveOptionsDelegate == null)) {
                this.onBeginSaveOptionsDelegate = new BeginOperationDelegate(this.OnBeginSaveOptions);
            }
            if ((this.onEndSaveOptionsDelegate == null)) {
                this.onEndSaveOptionsDelegate = new EndOperationDelegate(this.OnEndSaveOptions);
            }
            if ((this.onSaveOptionsCompletedDelegate == null)) {
                this.onSaveOptionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveOptionsCompleted);
            }
            base.InvokeAsync(this.onBeginSaveOptionsDelegate, new object[] {
                        reportDefinition}, this.onEndSaveOptionsDelegate, this.onSaveOptionsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SqlStorageDataServiceSoap.BeginSelectOptions(SelectOptionsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSelectOptions(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginSelectOptions(System.AsyncCallback callback, object asyncState) {
            SelectOptionsRequest inValue = new SelectOptionsRequest();
            inValue.Body = new SelectOptionsRequestBody();
            return ((SqlStorageDataServiceSoap)(this)).BeginSelectOptions(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SelectOptionsResponse SqlStorageDataServiceSoap.EndSelectOptions(System.IAsyncResult result) {
            return base.Channel.EndSelectOptions(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private byte[] EndSelectOptions(System.IAsyncResult result, out string Message) {
            SelectOptionsResponse retVal = ((SqlStorageDataServiceSoap)(this)).EndSelectOptions(result);
            Message = retVal.Body.Message;
            return retVal.Body.SelectOptionsResult;
        }
        
        private System.IAsyncResult OnBeginSelectOptions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginSelectOptions(callback, asyncState);
        }
        
        private object[] OnEndSelectOptions(System.IAsyncResult result) {
            string Message;
            byte[] bodyResult = this.EndSelectOptions(result, out Message);
            return new object[] {
                    Message,
                    bodyResult};
        }
        
        private void OnSelectOptionsCompleted(object state) {
            if ((this.SelectOptionsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SelectOptionsCompleted(this, new SelectOptionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SelectOptionsAsync() {
            this.SelectOptionsAsync(null);
        }
        
        public void SelectOptionsAsync(object userState) {
            if ((this.onBeginSelectOptionsDelegate == null)) {
                this.onBeginSelectOptionsDelegate = new BeginOperationDelegate(this.OnBeginSelectOptions);
            }
            if ((this.onEndSelectOptionsDelegate == null)) {
                this.onEndSelectOptionsDelegate = new EndOperationDelegate(this.OnEndSelectOptions);
            }
            if ((this.onSelectOptionsCompletedDelegate == null)) {
                this.onSelectOptionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSelectOptionsCompleted);
            }
            base.InvokeAsync(this.onBeginSelectOptionsDelegate, null, this.onEndSelectOptionsDelegate, this.onSelectOptionsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SqlStorageDataServiceSoap.BeginDeleteReport(DeleteReportRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteReport(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginDeleteReport(int reportId, System.AsyncCallback callback, object asyncState) {
            DeleteReportRequest inValue = new DeleteReportRequest();
            inValue.Body = new DeleteReportRequestBody();
            inValue.Body.reportId = reportId;
            return ((SqlStorageDataServiceSoap)(this)).BeginDeleteReport(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DeleteReportResponse SqlStorageDataServiceSoap.EndDeleteReport(System.IAsyncResult result) {
            return base.Channel.EndDeleteReport(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool EndDeleteReport(System.IAsyncResult result, out string Message) {
            DeleteReportResponse retVal = ((SqlStorageDataServiceSoap)(this)).EndDeleteReport(result);
            Message = retVal.Body.Message;
            return retVal.Body.DeleteReportResult;
        }
        
        private System.IAsyncResult OnBeginDeleteReport(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int reportId = ((int)(inValues[0]));
            return this.BeginDeleteReport(reportId, callback, asyncState);
        }
        
        private object[] OnEndDeleteReport(System.IAsyncResult result) {
            string Message;
            bool bodyResult = this.EndDeleteReport(result, out Message);
            return new object[] {
                    Message,
                    bodyResult};
        }
        
        private void OnDeleteReportCompleted(object state) {
            if ((this.DeleteReportCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.DeleteReportCompleted(this, new DeleteReportCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void DeleteReportAsync(int reportId) {
            this.DeleteReportAsync(reportId, null);
        }
        
        public void DeleteReportAsync(int reportId, object userState) {
            if ((this.onBeginDeleteReportDelegate == null)) {
                this.onBeginDeleteReportDelegate = new BeginOperationDelegate(this.OnBeginDeleteReport);
            }
            if ((this.onEndDeleteReportDelegate == null)) {
                this.onEndDeleteReportDelegate = new EndOperationDelegate(this.OnEndDeleteReport);
            }
            if ((this.onDeleteReportCompletedDelegate == null)) {
                this.onDeleteReportCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteReportCompleted);
            }
            base.InvokeAsync(this.onBeginDeleteReportDelegate, new object[] {
                        reportId}, this.onEndDeleteReportDelegate, this.onDeleteReportCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SqlStorageDataServiceSoap.BeginDeleteReports(DeleteReportsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteReports(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginDeleteReports(ArrayOfInt reportIds, System.AsyncCallback callback, object asyncState) {
            DeleteReportsRequest inValue = new DeleteReportsRequest();
            inValue.Body = new DeleteReportsRequestBody();
            inValue.Body.reportIds = reportIds;
            return ((SqlStorageDataServiceSoap)(this)).BeginDeleteReports(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DeleteReportsResponse SqlStorageDataServiceSoap.EndDeleteReports(System.IAsyncResult result) {
            return base.Channel.EndDeleteReports(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool EndDeleteReports(System.IAsyncResult result, out string Message) {
            DeleteReportsResponse retVal = ((SqlStorageDataServiceSoap)(this)).EndDeleteReports(result);
            Message = retVal.Body.Message;
            return retVal.Body.DeleteReportsResult;
        }
        
        private System.IAsyncResult OnBeginDeleteReports(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ArrayOfInt reportIds = ((ArrayOfInt)(inValues[0]));
            return this.BeginDeleteReports(reportIds, callback, asyncState);
        }
        
        private object[] OnEndDeleteReports(System.IAsyncResult result) {
            string Message;
            bool bodyResult = this.EndDeleteReports(result, out Message);
            return new object[] {
                    Message,
                    bodyResult};
        }
        
        private void OnDeleteReportsCompleted(object state) {
            if ((this.DeleteReportsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.DeleteReportsCompleted(this, new DeleteReportsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void DeleteReportsAsync(ArrayOfInt reportIds) {
            this.DeleteReportsAsync(reportIds, null);
        }
        
        public void DeleteReportsAsync(ArrayOfInt reportIds, object userState) {
            if ((this.onBeginDeleteReportsDelegate == null)) {
                this.onBeginDeleteReportsDelegate = new BeginOperationDelegate(this.OnBeginDeleteReports);
            }
            if ((this.onEndDeleteReportsDelegate == null)) {
                this.onEndDeleteReportsDelegate = new EndOperationDelegate(this.OnEndDeleteReports);
            }
            if ((this.onDeleteReportsCompletedDelegate == null)) {
                this.onDeleteReportsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteReportsCompleted);
            }
            base.InvokeAsync(this.onBeginDeleteReportsDelegate, new object[] {
                        reportIds}, this.onEndDeleteReportsDelegate, this.onDeleteReportsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SqlStorageDataServiceSoap.BeginCopyReport(CopyReportRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCopyReport(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginCopyReport(int reportId, int destinationFolderId, System.AsyncCallback callback, object asyncState) {
            CopyReportRequest inValue = new CopyReportRequest();
            inValue.Body = new CopyReportRequestBody();
            inValue.Body.reportId = reportId;
            inValue.Body.destinationFolderId = destinationFolderId;
            return ((SqlStorageDataServiceSoap)(this)).BeginCopyReport(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CopyReportResponse SqlStorageDataServiceSoap.EndCopyReport(System.IAsyncResult result) {
            return base.Channel.EndCopyReport(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private int EndCopyReport(System.IAsyncResult result, out string Message) {
            CopyReportResponse retVal = ((SqlStorageDataServiceSoap)(this)).EndCopyReport(result);
            Message = retVal.Body.Message;
            return retVal.Body.CopyReportResult;
        }
        
        private System.IAsyncResult OnBeginCopyReport(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int reportId = ((int)(inValues[0]));
            int destinationFolderId = ((int)(inValues[1]));
            return this.BeginCopyReport(reportId, destinationFolderId, callback, asyncState);
        }
        
        private object[] OnEndCopyReport(System.IAsyncResult result) {
            string Message;
            int bodyResult = this.EndCopyReport(result, out Message);
            return new object[] {
                    Message,
                    bodyResult};
        }
        
        private void OnCopyReportCompleted(object state) {
            if ((this.CopyReportCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.CopyReportCompleted(this, new CopyReportCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CopyReportAsync(int reportId, int destinationFolderId) {
            this.CopyReportAsync(reportId, destinationFolderId, null);
        }
        
        public void CopyReportAsync(int reportId, int destinationFolderId, object userState) {
            if ((this.onBeginCopyReportDelegate == null)) {
                this.onBeginCopyReportDelegate = new BeginOperationDelegate(this.OnBeginCopyReport);
            }
            if ((this.onEndCopyReportDelegate == null)) {
                this.onEndCopyReportDelegate = new EndOperationDelegate(this.OnEndCopyReport);
            }
            if ((this.onCopyReportCompletedDelegate == null)) {
                this.onCopyReportCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCopyReportCompleted);
            }
            base.InvokeAsync(this.onBeginCopyReportDelegate, new object[] {
                        reportId,
                        destinationFolderId}, this.onEndCopyReportDelegate, this.onCopyReportCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SqlStorageDataServiceSoap.BeginCopyReports(CopyReportsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCopyReports(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginCopyReports(ArrayOfInt reportIds, int destinationFolderId, System.AsyncCallback callback, object asyncState) {
            CopyReportsRequest inValue = new CopyReportsRequest();
            inValue.Body = new CopyReportsRequestBody();
            inValue.Body.reportIds = reportIds;
            inValue.Body.destinationFolderId = destinationFolderId;
            return ((SqlStorageDataServiceSoap)(this)).BeginCopyReports(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CopyReportsResponse SqlStorageDataServiceSoap.EndCopyReports(System.IAsyncResult result) {
            return base.Channel.EndCopyReports(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private string EndCopyReports(System.IAsyncResult result, out string Message) {
            CopyReportsResponse retVal = ((SqlStorageDataServiceSoap)(this)).EndCopyReports(result);
            Message = retVal.Body.Message;
            return retVal.Body.CopyReportsResult;
        }
        
        private System.IAsyncResult OnBeginCopyReports(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ArrayOfInt reportIds = ((ArrayOfInt)(inValues[0]));
            int destinationFolderId = ((int)(inValues[1]));
            return this.BeginCopyReports(reportIds, destinationFolderId, callback, asyncState);
        }
        
        private object[] OnEndCopyReports(System.IAsyncResult result) {
            string Message;
            string bodyResult = this.EndCopyReports(result, out Message);
            return new object[] {
                    Message,
                    bodyResult};
        }
        
        private void OnCopyReportsCompleted(object state) {
            if ((this.CopyReportsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.CopyReportsCompleted(this, new CopyReportsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CopyReportsAsync(ArrayOfInt reportIds, int destinationFolderId) {
            this.CopyReportsAsync(reportIds, destinationFolderId, null);
        }
        
        public void CopyReportsAsync(ArrayOfInt reportIds, int destinationFolderId, object userState) {
            if ((this.onBeginCopyReportsDelegate == null)) {
                this.onBeginCopyReportsDelegate = new BeginOperationDelegate(this.OnBeginCopyReports);
            }
            if ((this.onEndCopyReportsDelegate == null)) {
                this.onEndCopyReportsDelegate = new EndOperationDelegate(this.OnEndCopyReports);
            }
            if ((this.onCopyReportsCompletedDelegate == null)) {
                this.onCopyReportsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCopyReportsCompleted);
            }
            base.InvokeAsync(this.onBeginCopyReportsDelegate, new object[] {
                        reportIds,
                        destinationFolderId}, this.onEndCopyReportsDelegate, this.onCopyReportsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SqlStorageDataServiceSoap.BeginMoveReport(MoveReportRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginMoveReport(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginMoveReport(int reportId, int destinationFolderId, System.AsyncCallback callback, object asyncState) {
            MoveReportRequest inValue = new MoveReportRequest();
            inValue.Body = new MoveReportRequestBody();
            inValue.Body.reportId = reportId;
            inValue.Body.destinationFolderId = destinationFolderId;
            return ((SqlStorageDataServiceSoap)(this)).BeginMoveReport(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MoveReportResponse SqlStorageDataServiceSoap.EndMoveReport(System.IAsyncResult result) {
            return base.Channel.EndMoveReport(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private int EndMoveReport(System.IAsyncResult result, out string Message) {
            MoveReportResponse retVal = ((SqlStorageDataServiceSoap)(this)).EndMoveReport(result);
            Message = retVal.Body.Message;
            return retVal.Body.MoveReportResult;
        }
        
        private System.IAsyncResult OnBeginMoveReport(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int reportId = ((int)(inValues[0]));
            int destinationFolderId = ((int)(inValues[1]));
            return this.BeginMoveReport(reportId, destinationFolderId, callback, asyncState);
        }
        
        private object[] OnEndMoveReport(System.IAsyncResult result) {
            string Message;
            int bodyResult = this.EndMoveReport(result, out Message);
            return new object[] {
                    Message,
                    bodyResult};
        }
        
        private void OnMoveReportCompleted(object state) {
            if ((this.MoveReportCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.MoveReportCompleted(this, new MoveReportCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void MoveReportAsync(int reportId, int destinationFolderId) {
            this.MoveReportAsync(reportId, destinationFolderId, null);
        }
        
        public void MoveReportAsync(int reportId, int destinationFolderId, object userState) {
            if ((this.onBeginMoveReportDelegate == null)) {
                this.onBeginMoveReportDelegate = new BeginOperationDelegate(this.OnBeginMoveReport);
            }
            if ((this.onEndMoveReportDelegate == null)) {
                this.onEndMoveReportDelegate = new EndOperationDelegate(this.OnEndMoveReport);
            }
            if ((this.onMoveReportCompletedDelegate == null)) {
                this.onMoveReportCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnMoveReportCompleted);
            }
            base.InvokeAsync(this.onBeginMoveReportDelegate, new object[] {
                        reportId,
                        destinationFolderId}, this.onEndMoveReportDelegate, this.onMoveReportCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SqlStorageDataServiceSoap.BeginMoveReports(MoveReportsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginMoveReports(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginMoveReports(ArrayOfInt reportIds, int destinationFolderId, System.AsyncCallback callback, object asyncState) {
            MoveReportsRequest inValue = new MoveReportsRequest();
            inValue.Body = new MoveReportsRequestBody();
            inValue.Body.reportIds = reportIds;
            inValue.Body.destinationFolderId = destinationFolderId;
            return ((SqlStorageDataServiceSoap)(this)).BeginMoveReports(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MoveReportsResponse SqlStorageDataServiceSoap.EndMoveReports(System.IAsyncResult result) {
            return base.Channel.EndMoveReports(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private string EndMoveReports(System.IAsyncResult result, out string Message) {
            MoveReportsResponse retVal = ((SqlStorageDataServiceSoap)(this)).EndMoveReports(result);
            Message = retVal.Body.Message;
            return retVal.Body.MoveReportsResult;
        }
        
        private System.IAsyncResult OnBeginMoveReports(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ArrayOfInt reportIds = ((ArrayOfInt)(inValues[0]));
            int destinationFolderId = ((int)(inValues[1]));
            return this.BeginMoveReports(reportIds, destinationFolderId, callback, asyncState);
        }
        
        private object[] OnEndMoveReports(System.IAsyncResult result) {
            string Message;
            string bodyResult = this.EndMoveReports(result, out Message);
            return new object[] {
                    Message,
                    bodyResult};
        }
        
        private void OnMoveReportsCompleted(object state) {
            if ((this.MoveReportsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.MoveReportsCompleted(this, new MoveReportsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void MoveReportsAsync(ArrayOfInt reportIds, int destinationFolderId) {
            this.MoveReportsAsync(reportIds, destinationFolderId, null);
        }
        
        public void MoveReportsAsync(ArrayOfInt reportIds, int destinationFolderId, object userState) {
            if ((this.onBeginMoveReportsDelegate == null)) {
                this.onBeginMoveReportsDelegate = new BeginOperationDelegate(this.OnBeginMoveReports);
            }
            if ((this.onEndMoveReportsDelegate == null)) {
                this.onEndMoveReportsDelegate = new EndOperationDelegate(this.OnEndMoveReports);
            }
            if ((this.onMoveReportsCompletedDelegate == null)) {
                this.onMoveReportsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnMoveReportsCompleted);
            }
            base.InvokeAsync(this.onBeginMoveReportsDelegate, new object[] {
                        reportIds,
                        destinationFolderId}, this.onEndMoveReportsDelegate, this.onMoveReportsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SqlStorageDataServiceSoap.BeginGetAllUsers(GetAllUsersRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAllUsers(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetAllUsers(System.AsyncCallback callback, object asyncState) {
            GetAllUsersRequest inValue = new GetAllUsersRequest();
            inValue.Body = new GetAllUsersRequestBody();
            return ((SqlStorageDataServiceSoap)(this)).BeginGetAllUsers(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetAllUsersResponse SqlStorageDataServiceSoap.EndGetAllUsers(System.IAsyncResult result) {
            return base.Channel.EndGetAllUsers(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private MembershipUserWrap[] EndGetAllUsers(System.IAsyncResult result, out string Message) {
            GetAllUsersResponse retVal = ((SqlStorageDataServiceSoap)(this)).EndGetAllUsers(result);
            Message = retVal.Body.Message;
            return retVal.Body.GetAllUsersResult;
        }
        
        private System.IAsyncResult OnBeginGetAllUsers(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetAllUsers(callback, asyncState);
        }
        
        private object[] OnEndGetAllUsers(System.IAsyncResult result) {
            string Message;
            MembershipUserWrap[] bodyResult = this.EndGetAllUsers(result, out Message);
            return new object[] {
                    Message,
                    bodyResult};
        }
        
        private void OnGetAllUsersCompleted(object state) {
            if ((this.GetAllUsersCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetAllUsersCompleted(this, new GetAllUsersCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetAllUsersAsync() {
            this.GetAllUsersAsync(null);
        }
        
        public void GetAllUsersAsync(object userState) {
            if ((this.onBeginGetAllUsersDelegate == null)) {
                this.onBeginGetAllUsersDelegate = new BeginOperationDelegate(this.OnBeginGetAllUsers);
            }
            if ((this.onEndGetAllUsersDelegate == null)) {
                this.onEndGetAllUsersDelegate = new EndOperationDelegate(this.OnEndGetAllUsers);
            }
            if ((this.onGetAllUsersCompletedDelegate == null)) {
                this.onGetAllUsersCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAllUsersCompleted);
            }
            base.InvokeAsync(this.onBeginGetAllUsersDelegate, null, this.onEndGetAllUsersDelegate, this.onGetAllUsersCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SqlStorageDataServiceSoap.BeginPrepareUserFolders(PrepareUserFoldersRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginPrepareUserFolders(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginPrepareUserFolders(string userName, System.AsyncCallback callback, object asyncState) {
            PrepareUserFoldersRequest inValue = new PrepareUserFoldersRequest();
            inValue.Body = new PrepareUserFoldersRequestBody();
            inValue.Body.userName = userName;
            return ((SqlStorageDataServiceSoap)(this)).BeginPrepareUserFolders(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        PrepareUserFoldersResponse SqlStorageDataServiceSoap.EndPrepareUserFolders(System.IAsyncResult result) {
            return base.Channel.EndPrepareUserFolders(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool EndPrepareUserFolders(System.IAsyncResult result, out string Message) {
            PrepareUserFoldersResponse retVal = ((SqlStorageDataServiceSoap)(this)).EndPrepareUserFolders(result);
            Message = retVal.Body.Message;
            return retVal.Body.PrepareUserFoldersResult;
        }
        
        private System.IAsyncResult OnBeginPrepareUserFolders(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string userName = ((string)(inValues[0]));
            return this.BeginPrepareUserFolders(userName, callback, asyncState);
        }
        
        private object[] OnEndPrepareUserFolders(System.IAsyncResult result) {
            string Message;
            bool bodyResult = this.EndPrepareUserFolders(result, out Message);
            return new object[] {
                    Message,
                    bodyResult};
        }
        
        private void OnPrepareUserFoldersCompleted(object state) {
            if ((this.PrepareUserFoldersCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.PrepareUserFoldersCompleted(this, new PrepareUserFoldersCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void PrepareUserFoldersAsync(string userName) {
            this.PrepareUserFoldersAsync(userName, null);
        }
        
        public void PrepareUserFoldersAsync(string userName, object userState) {
            if ((this.onBeginPrepareUserFoldersDelegate == null)) {
                this.onBeginPrepareUserFoldersDelegate = new BeginOperationDelegate(this.OnBeginPrepareUserFolders);
            }
            if ((this.onEndPrepareUserFoldersDelegate == null)) {
                this.onEndPrepareUserFoldersDelegate = new EndOperationDelegate(this.OnEndPrepareUserFolders);
            }
            if ((this.onPrepareUserFoldersCompletedDelegate == null)) {
                this.onPrepareUserFoldersCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnPrepareUserFoldersCompleted);
            }
            base.InvokeAsync(this.onBeginPrepareUserFoldersDelegate, new object[] {
                        userName}, this.onEndPrepareUserFoldersDelegate, this.onPrepareUserFoldersCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SqlStorageDataServiceSoap.BeginGetEnabledConfigArrayKeys(GetEnabledConfigArrayKeysRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetEnabledConfigArrayKeys(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetEnabledConfigArrayKeys(string userName, System.AsyncCallback callback, object asyncState) {
            GetEnabledConfigArrayKeysRequest inValue = new GetEnabledConfigArrayKeysRequest();
            inValue.Body = new GetEnabledConfigArrayKeysRequestBody();
            inValue.Body.userName = userName;
            return ((SqlStorageDataServiceSoap)(this)).BeginGetEnabledConfigArrayKeys(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetEnabledConfigArrayKeysResponse SqlStorageDataServiceSoap.EndGetEnabledConfigArrayKeys(System.IAsyncResult result) {
            return base.Channel.EndGetEnabledConfigArrayKeys(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private ArrayOfString EndGetEnabledConfigArrayKeys(System.IAsyncResult result, out string Message) {
            GetEnabledConfigArrayKeysResponse retVal = ((SqlStorageDataServiceSoap)(this)).EndGetEnabledConfigArrayKeys(result);
            Message = retVal.Body.Message;
            return retVal.Body.GetEnabledConfigArrayKeysResult;
        }
        
        private System.IAsyncResult OnBeginGetEnabledConfigArrayKeys(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string userName = ((string)(inValues[0]));
            return this.BeginGetEnabledConfigArrayKeys(userName, callback, asyncState);
        }
        
        private object[] OnEndGetEnabledConfigArrayKeys(System.IAsyncResult result) {
            string Message;
            ArrayOfString bodyResult = this.EndGetEnabledConfigArrayKeys(result, out Message);
            return new object[] {
                    Message,
                    bodyResult};
        }
        
        private void OnGetEnabledConfigArrayKeysCompleted(object state) {
            if ((this.GetEnabledConfigArrayKeysCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetEnabledConfigArrayKeysCompleted(this, new GetEnabledConfigArrayKeysCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetEnabledConfigArrayKeysAsync(string userName) {
            this.GetEnabledConfigArrayKeysAsync(userName, null);
        }
        
        public void GetEnabledConfigArrayKeysAsync(string userName, object userState) {
            if ((this.onBeginGetEnabledConfigArrayKeysDelegate == null)) {
                this.onBeginGetEnabledConfigArrayKeysDelegate = new BeginOperationDelegate(this.OnBeginGetEnabledConfigArrayKeys);
            }
            if ((this.onEndGetEnabledConfigArrayKeysDelegate == null)) {
                this.onEndGetEnabledConfigArrayKeysDelegate = new EndOperationDelegate(this.OnEndGetEnabledConfigArrayKeys);
            }
            if ((this.onGetEnabledConfigArrayKeysCompletedDelegate == null)) {
                this.onGetEnabledConfigArrayKeysCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetEnabledConfigArrayKeysCompleted);
            }
            base.InvokeAsync(this.onBeginGetEnabledConfigArrayKeysDelegate, new object[] {
                        userName}, this.onEndGetEnabledConfigArrayKeysDelegate, this.onGetEnabledConfigArrayKeysCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SqlStorageDataServiceSoap.BeginGetDisabledConfigArrayKeys(GetDisabledConfigArrayKeysRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDisabledConfigArrayKeys(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetDisabledConfigArrayKeys(string userName, System.AsyncCallback callback, object asyncState) {
            GetDisabledConfigArrayKeysRequest inValue = new GetDisabledConfigArrayKeysRequest();
            inValue.Body = new GetDisabledConfigArrayKeysRequestBody();
            inValue.Body.userName = userName;
            return ((SqlStorageDataServiceSoap)(this)).BeginGetDisabledConfigArrayKeys(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetDisabledConfigArrayKeysResponse SqlStorageDataServiceSoap.EndGetDisabledConfigArrayKeys(System.IAsyncResult result) {
            return base.Channel.EndGetDisabledConfigArrayKeys(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private ArrayOfString EndGetDisabledConfigArrayKeys(System.IAsyncResult result, out string Message) {
            GetDisabledConfigArrayKeysResponse retVal = ((SqlStorageDataServiceSoap)(this)).EndGetDisabledConfigArrayKeys(result);
            Message = retVal.Body.Message;
            return retVal.Body.GetDisabledConfigArrayKeysResult;
        }
        
        private System.IAsyncResult OnBeginGetDisabledConfigArrayKeys(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string userName = ((string)(inValues[0]));
            return this.BeginGetDisabledConfigArrayKeys(userName, callback, asyncState);
        }
        
        private object[] OnEndGetDisabledConfigArrayKeys(System.IAsyncResult result) {
            string Message;
            ArrayOfString bodyResult = this.EndGetDisabledConfigArrayKeys(result, out Message);
            return new object[] {
                    Message,
                    bodyResult};
        }
        
        private void OnGetDisabledConfigArrayKeysCompleted(object state) {
            if ((this.GetDisabledConfigArrayKeysCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetDisabledConfigArrayKeysCompleted(this, new GetDisabledConfigArrayKeysCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetDisabledConfigArrayKeysAsync(string userName) {
            this.GetDisabledConfigArrayKeysAsync(userName, null);
        }
        
        public void GetDisabledConfigArrayKeysAsync(string userName, object userState) {
            if ((this.onBeginGetDisabledConfigArrayKeysDelegate == null)) {
                this.onBeginGetDisabledConfigArrayKeysDelegate = new BeginOperationDelegate(this.OnBeginGetDisabledConfigArrayKeys);
            }
            if ((this.onEndGetDisabledConfigArrayKeysDelegate == null)) {
                this.onEndGetDisabledConfigArrayKeysDelegate = new EndOperationDelegate(this.OnEndGetDisabledConfigArrayKeys);
            }
            if ((this.onGetDisabledConfigArrayKeysCompletedDelegate == null)) {
                this.onGetDisabledConfigArrayKeysCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDisabledConfigArrayKeysCompleted);
            }
            base.InvokeAsync(this.onBeginGetDisabledConfigArrayKeysDelegate, new object[] {
                        userName}, this.onEndGetDisabledConfigArrayKeysDelegate, this.onGetDisabledConfigArrayKeysCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SqlStorageDataServiceSoap.BeginGetAllCustomers(GetAllCustomersRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAllCustomers(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetAllCustomers(System.AsyncCallback callback, object asyncState) {
            GetAllCustomersRequest inValue = new GetAllCustomersRequest();
            inValue.Body = new GetAllCustomersRequestBody();
            return ((SqlStorageDataServiceSoap)(this)).BeginGetAllCustomers(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetAllCustomersResponse SqlStorageDataServiceSoap.EndGetAllCustomers(System.IAsyncResult result) {
            return base.Channel.EndGetAllCustomers(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private MembershipCustomerEx[] EndGetAllCustomers(System.IAsyncResult result, out string Message) {
            GetAllCustomersResponse retVal = ((SqlStorageDataServiceSoap)(this)).EndGetAllCustomers(result);
            Message = retVal.Body.Message;
            return retVal.Body.GetAllCustomersResult;
        }
        
        private System.IAsyncResult OnBeginGetAllCustomers(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetAllCustomers(callback, asyncState);
        }
        
        private object[] OnEndGetAllCustomers(System.IAsyncResult result) {
            string Message;
            MembershipCustomerEx[] bodyResult = this.EndGetAllCustomers(result, out Message);
            return new object[] {
                    Message,
                    bodyResult};
        }
        
        private void OnGetAllCustomersCompleted(object state) {
            if ((this.GetAllCustomersCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetAllCustomersCompleted(this, new GetAllCustomersCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetAllCustomersAsync() {
            this.GetAllCustomersAsync(null);
        }
        
        public void GetAllCustomersAsync(object userState) {
            if ((this.onBeginGetAllCustomersDelegate == null)) {
                this.onBeginGetAllCustomersDelegate = new BeginOperationDelegate(this.OnBeginGetAllCustomers);
            }
            if ((this.onEndGetAllCustomersDelegate == null)) {
                this.onEndGetAllCustomersDelegate = new EndOperationDelegate(this.OnEndGetAllCustomers);
            }
            if ((this.onGetAllCustomersCompletedDelegate == null)) {
                this.onGetAllCustomersCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAllCustomersCompleted);
            }
            base.InvokeAsync(this.onBeginGetAllCustomersDelegate, null, this.onEndGetAllCustomersDelegate, this.onGetAllCustomersCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SqlStorageDataServiceSoap.BeginCreateCustomer(CreateCustomerRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateCustomer(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginCreateCustomer(string customerName, System.AsyncCallback callback, object asyncState) {
            CreateCustomerRequest inValue = new CreateCustomerRequest();
            inValue.Body = new CreateCustomerRequestBody();
            inValue.Body.customerName = customerName;
            return ((SqlStorageDataServiceSoap)(this)).BeginCreateCustomer(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CreateCustomerResponse SqlStorageDataServiceSoap.EndCreateCustomer(System.IAsyncResult result) {
            return base.Channel.EndCreateCustomer(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private int EndCreateCustomer(System.IAsyncResult result, out string Message) {
            CreateCustomerResponse retVal = ((SqlStorageDataServiceSoap)(this)).EndCreateCustomer(result);
            Message = retVal.Body.Message;
            return retVal.Body.CreateCustomerResult;
        }
        
        private System.IAsyncResult OnBeginCreateCustomer(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string customerName = ((string)(inValues[0]));
            return this.BeginCreateCustomer(customerName, callback, asyncState);
        }
        
        private object[] OnEndCreateCustomer(System.IAsyncResult result) {
            string Message;
            int bodyResult = this.EndCreateCustomer(result, out Message);
            return new object[] {
                    Message,
                    bodyResult};
        }
        
        private void OnCreateCustomerCompleted(object state) {
            if ((this.CreateCustomerCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.CreateCustomerCompleted(this, new CreateCustomerCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CreateCustomerAsync(string customerName) {
            this.CreateCustomerAsync(customerName, null);
        }
        
        public void CreateCustomerAsync(string customerName, object userState) {
            if ((this.onBeginCreateCustomerDelegate == null)) {
                this.onBeginCreateCustomerDelegate = new BeginOperationDelegate(this.OnBeginCreateCustomer);
            }
            if ((this.onEndCreateCustomerDelegate == null)) {
                this.onEndCreateCustomerDelegate = new EndOperationDelegate(this.OnEndCreateCustomer);
            }
            if ((this.onCreateCustomerCompletedDelegate == null)) {
                this.onCreateCustomerCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateCustomerCompleted);
            }
            base.InvokeAsync(this.onBeginCreateCustomerDelegate, new object[] {
                        customerName}, this.onEndCreateCustomerDelegate, this.onCreateCustomerCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SqlStorageDataServiceSoap.BeginSaveCustomer(SaveCustomerRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveCustomer(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginSaveCustomer(int customerId, string customerName, System.AsyncCallback callback, object asyncState) {
            SaveCustomerRequest inValue = new SaveCustomerRequest();
            inValue.Body = new SaveCustomerRequestBody();
            inValue.Body.customerId = customerId;
            inValue.Body.customerName = customerName;
            return ((SqlStorageDataServiceSoap)(this)).BeginSaveCustomer(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SaveCustomerResponse SqlStorageDataServiceSoap.EndSaveCustomer(System.IAsyncResult result) {
            return base.Channel.EndSaveCustomer(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private int EndSaveCustomer(System.IAsyncResult result, out string Message) {
            SaveCustomerResponse retVal = ((SqlStorageDataServiceSoap)(this)).EndSaveCustomer(result);
            Message = retVal.Body.Message;
            return retVal.Body.SaveCustomerResult;
        }
        
        private System.IAsyncResult OnBeginSaveCustomer(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int customerId = ((int)(inValues[0]));
            string customerName = ((string)(inValues[1]));
            return this.BeginSaveCustomer(customerId, customerName, callback, asyncState);
        }
        
        private object[] OnEndSaveCustomer(System.IAsyncResult result) {
            string Message;
            int bodyResult = this.EndSaveCustomer(result, out Message);
            return new object[] {
                    Message,
                    bodyResult};
        }
        
        private void OnSaveCustomerCompleted(object state) {
            if ((this.SaveCustomerCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SaveCustomerCompleted(this, new SaveCustomerCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SaveCustomerAsync(int customerId, string customerName) {
            this.SaveCustomerAsync(customerId, customerName, null);
        }
        
        public void SaveCustomerAsync(int customerId, string customerName, object userState) {
            if ((this.onBeginSaveCustomerDelegate == null)) {
                this.onBeginSaveCustomerDelegate = new BeginOperationDelegate(this.OnBeginSaveCustomer);
            }
            if ((this.onEndSaveCustomerDelegate == null)) {
                this.onEndSaveCustomerDelegate = new EndOperationDelegate(this.OnEndSaveCustomer);
            }
            if ((this.onSaveCustomerCompletedDelegate == null)) {
                this.onSaveCustomerCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveCustomerCompleted);
            }
            base.InvokeAsync(this.onBeginSaveCustomerDelegate, new object[] {
                        customerId,
                        customerName}, this.onEndSaveCustomerDelegate, this.onSaveCustomerCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SqlStorageDataServiceSoap.BeginDeleteCustomer(DeleteCustomerRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteCustomer(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginDeleteCustomer(int customerId, System.AsyncCallback callback, object asyncState) {
            DeleteCustomerRequest inValue = new DeleteCustomerRequest();
            inValue.Body = new DeleteCustomerRequestBody();
            inValue.Body.customerId = customerId;
            return ((SqlStorageDataServiceSoap)(this)).BeginDeleteCustomer(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DeleteCustomerResponse SqlStorageDataServiceSoap.EndDeleteCustomer(System.IAsyncResult result) {
            return base.Channel.EndDeleteCustomer(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool EndDeleteCustomer(System.IAsyncResult result, out string Message) {
            DeleteCustomerResponse retVal = ((SqlStorageDataServiceSoap)(this)).EndDeleteCustomer(result);
            Message = retVal.Body.Message;
            return retVal.Body.DeleteCustomerResult;
        }
        
        private System.IAsyncResult OnBeginDeleteCustomer(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int customerId = ((int)(inValues[0]));
            return this.BeginDeleteCustomer(customerId, callback, asyncState);
        }
        
        private object[] OnEndDeleteCustomer(System.IAsyncResult result) {
            string Message;
            bool bodyResult = this.EndDeleteCustomer(result, out Message);
            return new object[] {
                    Message,
                    bodyResult};
        }
        
        private void OnDeleteCustomerCompleted(object state) {
            if ((this.DeleteCustomerCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.DeleteCustomerCompleted(this, new DeleteCustomerCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void DeleteCustomerAsync(int customerId) {
            this.DeleteCustomerAsync(customerId, null);
        }
        
        public void DeleteCustomerAsync(int customerId, object userState) {
            if ((this.onBeginDeleteCustomerDelegate == null)) {
                this.onBeginDeleteCustomerDelegate = new BeginOperationDelegate(this.OnBeginDeleteCustomer);
            }
            if ((this.onEndDeleteCustomerDelegate == null)) {
                this.onEndDeleteCustomerDelegate = new EndOperationDelegate(this.OnEndDeleteCustomer);
            }
            if ((this.onDeleteCustomerCompletedDelegate == null)) {
                this.onDeleteCustomerCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteCustomerCompleted);
            }
            base.InvokeAsync(this.onBeginDeleteCustomerDelegate, new object[] {
                        customerId}, this.onEndDeleteCustomerDelegate, this.onDeleteCustomerCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SqlStorageDataServiceSoap.BeginGetUserCustomer(GetUserCustomerRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetUserCustomer(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetUserCustomer(string userName, bool bSetDefaultIfMissing, System.AsyncCallback callback, object asyncState) {
            GetUserCustomerRequest inValue = new GetUserCustomerRequest();
            inValue.Body = new GetUserCustomerRequestBody();
            inValue.Body.userName = userName;
            inValue.Body.bSetDefaultIfMissing = bSetDefaultIfMissing;
            return ((SqlStorageDataServiceSoap)(this)).BeginGetUserCustomer(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetUserCustomerResponse SqlStorageDataServiceSoap.EndGetUserCustomer(System.IAsyncResult result) {
            return base.Channel.EndGetUserCustomer(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private MembershipCustomerEx EndGetUserCustomer(System.IAsyncResult result, out string Message) {
            GetUserCustomerResponse retVal = ((SqlStorageDataServiceSoap)(this)).EndGetUserCustomer(result);
            Message = retVal.Body.Message;
            return retVal.Body.GetUserCustomerResult;
        }
        
        private System.IAsyncResult OnBeginGetUserCustomer(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string userName = ((string)(inValues[0]));
            bool bSetDefaultIfMissing = ((bool)(inValues[1]));
            return this.BeginGetUserCustomer(userName, bSetDefaultIfMissing, callback, asyncState);
        }
        
        private object[] OnEndGetUserCustomer(System.IAsyncResult result) {
            string Message;
            MembershipCustomerEx bodyResult = this.EndGetUserCustomer(result, out Message);
            return new object[] {
                    Message,
                    bodyResult};
        }
        
        private void OnGetUserCustomerCompleted(object state) {
            if ((this.GetUserCustomerCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetUserCustomerCompleted(this, new GetUserCustomerCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetUserCustomerAsync(string userName, bool bSetDefaultIfMissing) {
            this.GetUserCustomerAsync(userName, bSetDefaultIfMissing, null);
        }
        
        public void GetUserCustomerAsync(string userName, bool bSetDefaultIfMissing, object userState) {
            if ((this.onBeginGetUserCustomerDelegate == null)) {
                this.onBeginGetUserCustomerDelegate = new BeginOperationDelegate(this.OnBeginGetUserCustomer);
            }
            if ((this.onEndGetUserCustomerDelegate == null)) {
                this.onEndGetUserCustomerDelegate = new EndOperationDelegate(this.OnEndGetUserCustomer);
            }
            if ((this.onGetUserCustomerCompletedDelegate == null)) {
                this.onGetUserCustomerCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetUserCustomerCompleted);
            }
            base.InvokeAsync(this.onBeginGetUserCustomerDelegate, new object[] {
                        userName,
                        bSetDefaultIfMissing}, this.onEndGetUserCustomerDelegate, this.onGetUserCustomerCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SqlStorageDataServiceSoap.BeginSetUserCustomer(SetUserCustomerRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetUserCustomer(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginSetUserCustomer(string userName, string customerName, System.AsyncCallback callback, object asyncState) {
            SetUserCustomerRequest inValue = new SetUserCustomerRequest();
            inValue.Body = new SetUserCustomerRequestBody();
            inValue.Body.userName = userName;
            inValue.Body.customerName = customerName;
            return ((SqlStorageDataServiceSoap)(this)).BeginSetUserCustomer(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetUserCustomerResponse SqlStorageDataServiceSoap.EndSetUserCustomer(System.IAsyncResult result) {
            return base.Channel.EndSetUserCustomer(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool EndSetUserCustomer(System.IAsyncResult result, out string Message) {
            SetUserCustomerResponse retVal = ((SqlStorageDataServiceSoap)(this)).EndSetUserCustomer(result);
            Message = retVal.Body.Message;
            return retVal.Body.SetUserCustomerResult;
        }
        
        private System.IAsyncResult OnBeginSetUserCustomer(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string userName = ((string)(inValues[0]));
            string customerName = ((string)(inValues[1]));
            return this.BeginSetUserCustomer(userName, customerName, callback, asyncState);
        }
        
        private object[] OnEndSetUserCustomer(System.IAsyncResult result) {
            string Message;
            bool bodyResult = this.EndSetUserCustomer(result, out Message);
            return new object[] {
                    Message,
                    bodyResult};
        }
        
        private void OnSetUserCustomerCompleted(object state) {
            if ((this.SetUserCustomerCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SetUserCustomerCompleted(this, new SetUserCustomerCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetUserCustomerAsync(string userName, string customerName) {
            this.SetUserCustomerAsync(userName, customerName, null);
        }
        
        public void SetUserCustomerAsync(string userName, string customerName, object userState) {
            if ((this.onBeginSetUserCustomerDelegate == null)) {
                this.onBeginSetUserCustomerDelegate = new BeginOperationDelegate(this.OnBeginSetUserCustomer);
            }
            if ((this.onEndSetUserCustomerDelegate == null)) {
                this.onEndSetUserCustomerDelegate = new EndOperationDelegate(this.OnEndSetUserCustomer);
            }
            if ((this.onSetUserCustomerCompletedDelegate == null)) {
                this.onSetUserCustomerCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetUserCustomerCompleted);
            }
            base.InvokeAsync(this.onBeginSetUserCustomerDelegate, new object[] {
                        userName,
                        customerName}, this.onEndSetUserCustomerDelegate, this.onSetUserCustomerCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SqlStorageDataServiceSoap.BeginSetUserDefaultCustomer(SetUserDefaultCustomerRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetUserDefaultCustomer(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginSetUserDefaultCustomer(string userName, System.AsyncCallback callback, object asyncState) {
            SetUserDefaultCustomerRequest inValue = new SetUserDefaultCustomerRequest();
            inValue.Body = new SetUserDefaultCustomerRequestBody();
            inValue.Body.userName = userName;
            return ((SqlStorageDataServiceSoap)(this)).BeginSetUserDefaultCustomer(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetUserDefaultCustomerResponse SqlStorageDataServiceSoap.EndSetUserDefaultCustomer(System.IAsyncResult result) {
            return base.Channel.EndSetUserDefaultCustomer(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool EndSetUserDefaultCustomer(System.IAsyncResult result, out string Message) {
            SetUserDefaultCustomerResponse retVal = ((SqlStorageDataServiceSoap)(this)).EndSetUserDefaultCustomer(result);
            Message = retVal.Body.Message;
            return retVal.Body.SetUserDefaultCustomerResult;
        }
        
        private System.IAsyncResult OnBeginSetUserDefaultCustomer(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string userName = ((string)(inValues[0]));
            return this.BeginSetUserDefaultCustomer(userName, callback, asyncState);
        }
        
        private object[] OnEndSetUserDefaultCustomer(System.IAsyncResult result) {
            string Message;
            bool bodyResult = this.EndSetUserDefaultCustomer(result, out Message);
            return new object[] {
                    Message,
                    bodyResult};
        }
        
        private void OnSetUserDefaultCustomerCompleted(object state) {
            if ((this.SetUserDefaultCustomerCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SetUserDefaultCustomerCompleted(this, new SetUserDefaultCustomerCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetUserDefaultCustomerAsync(string userName) {
            this.SetUserDefaultCustomerAsync(userName, null);
        }
        
        public void SetUserDefaultCustomerAsync(string userName, object userState) {
            if ((this.onBeginSetUserDefaultCustomerDelegate == null)) {
                this.onBeginSetUserDefaultCustomerDelegate = new BeginOperationDelegate(this.OnBeginSetUserDefaultCustomer);
            }
            if ((this.onEndSetUserDefaultCustomerDelegate == null)) {
                this.onEndSetUserDefaultCustomerDelegate = new EndOperationDelegate(this.OnEndSetUserDefaultCustomer);
            }
            if ((this.onSetUserDefaultCustomerCompletedDelegate == null)) {
                this.onSetUserDefaultCustomerCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetUserDefaultCustomerCompleted);
            }
            base.InvokeAsync(this.onBeginSetUserDefaultCustomerDelegate, new object[] {
                        userName}, this.onEndSetUserDefaultCustomerDelegate, this.onSetUserDefaultCustomerCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SqlStorageDataServiceSoap.BeginGetCustomerUsersNames(GetCustomerUsersNamesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCustomerUsersNames(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetCustomerUsersNames(int customerId, System.AsyncCallback callback, object asyncState) {
            GetCustomerUsersNamesRequest inValue = new GetCustomerUsersNamesRequest();
            inValue.Body = new GetCustomerUsersNamesRequestBody();
            inValue.Body.customerId = customerId;
            return ((SqlStorageDataServiceSoap)(this)).BeginGetCustomerUsersNames(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetCustomerUsersNamesResponse SqlStorageDataServiceSoap.EndGetCustomerUsersNames(System.IAsyncResult result) {
            return base.Channel.EndGetCustomerUsersNames(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private ArrayOfString EndGetCustomerUsersNames(System.IAsyncResult result, out string Message) {
            GetCustomerUsersNamesResponse retVal = ((SqlStorageDataServiceSoap)(this)).EndGetCustomerUsersNames(result);
            Message = retVal.Body.Message;
            return retVal.Body.GetCustomerUsersNamesResult;
        }
        
        private System.IAsyncResult OnBeginGetCustomerUsersNames(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int customerId = ((int)(inValues[0]));
            return this.BeginGetCustomerUsersNames(customerId, callback, asyncState);
        }
        
        private object[] OnEndGetCustomerUsersNames(System.IAsyncResult result) {
            string Message;
            ArrayOfString bodyResult = this.EndGetCustomerUsersNames(result, out Message);
            return new object[] {
                    Message,
                    bodyResult};
        }
        
        private void OnGetCustomerUsersNamesCompleted(object state) {
            if ((this.GetCustomerUsersNamesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetCustomerUsersNamesCompleted(this, new GetCustomerUsersNamesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetCustomerUsersNamesAsync(int customerId) {
            this.GetCustomerUsersNamesAsync(customerId, null);
        }
        
        public void GetCustomerUsersNamesAsync(int customerId, object userState) {
            if ((this.onBeginGetCustomerUsersNamesDelegate == null)) {
                this.onBeginGetCustomerUsersNamesDelegate = new BeginOperationDelegate(this.OnBeginGetCustomerUsersNames);
            }
            if ((this.onEndGetCustomerUsersNamesDelegate == null)) {
                this.onEndGetCustomerUsersNamesDelegate = new EndOperationDelegate(this.OnEndGetCustomerUsersNames);
            }
            if ((this.onGetCustomerUsersNamesCompletedDelegate == null)) {
                this.onGetCustomerUsersNamesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCustomerUsersNamesCompleted);
            }
            base.InvokeAsync(this.onBeginGetCustomerUsersNamesDelegate, new object[] {
                        customerId}, this.onEndGetCustomerUsersNamesDelegate, this.onGetCustomerUsersNamesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SqlStorageDataServiceSoap.BeginDecompressReportDefinition(DecompressReportDefinitionRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDecompressReportDefinition(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginDecompressReportDefinition(byte[] reportDefinition, System.AsyncCallback callback, object asyncState) {
            DecompressReportDefinitionRequest inValue = new DecompressReportDefinitionRequest();
            inValue.Body = new DecompressReportDefinitionRequestBody();
            inValue.Body.reportDefinition = reportDefinition;
            return ((SqlStorageDataServiceSoap)(this)).BeginDecompressReportDefinition(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DecompressReportDefinitionResponse SqlStorageDataServiceSoap.EndDecompressReportDefinition(System.IAsyncResult result) {
            return base.Channel.EndDecompressReportDefinition(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.Xml.Linq.XElement EndDecompressReportDefinition(System.IAsyncResult result, out string Message) {
            DecompressReportDefinitionResponse retVal = ((SqlStorageDataServiceSoap)(this)).EndDecompressReportDefinition(result);
            Message = retVal.Body.Message;
            return retVal.Body.DecompressReportDefinitionResult;
        }
        
        private System.IAsyncResult OnBeginDecompressReportDefinition(object[] inValues, System.AsyncCallback callback, object asyncState) {
            byte[] reportDefinition = ((byte[])(inValues[0]));
            return this.BeginDecompressReportDefinition(reportDefinition, callback, asyncState);
        }
        
        private object[] OnEndDecompressReportDefinition(System.IAsyncResult result) {
            string Message;
            System.Xml.Linq.XElement bodyResult = this.EndDecompressReportDefinition(result, out Message);
            return new object[] {
                    Message,
                    bodyResult};
        }
        
        private void OnDecompressReportDefinitionCompleted(object state) {
            if ((this.DecompressReportDefinitionCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.DecompressReportDefinitionCompleted(this, new DecompressReportDefinitionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void DecompressReportDefinitionAsync(byte[] reportDefinition) {
            this.DecompressReportDefinitionAsync(reportDefinition, null);
        }
        
        public void DecompressReportDefinitionAsync(byte[] reportDefinition, object userState) {
            if ((this.onBeginDecompressReportDefinitionDelegate == null)) {
                this.onBeginDecompressReportDefinitionDelegate = new BeginOperationDelegate(this.OnBeginDecompressReportDefinition);
            }
            if ((this.onEndDecompressReportDefinitionDelegate == null)) {
                this.onEndDecompressReportDefinitionDelegate = new EndOperationDelegate(this.OnEndDecompressReportDefinition);
            }
            if ((this.onDecompressReportDefinitionCompletedDelegate == null)) {
                this.onDecompressReportDefinitionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDecompressReportDefinitionCompleted);
            }
            base.InvokeAsync(this.onBeginDecompressReportDefinitionDelegate, new object[] {
                        reportDefinition}, this.onEndDecompressReportDefinitionDelegate, this.onDecompressReportDefinitionCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SqlStorageDataServiceSoap.BeginGetMapDefinition(GetMapDefinitionRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetMapDefinition(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetMapDefinition(string fileUrl, System.AsyncCallback callback, object asyncState) {
            GetMapDefinitionRequest inValue = new GetMapDefinitionRequest();
            inValue.Body = new GetMapDefinitionRequestBody();
            inValue.Body.fileUrl = fileUrl;
            return ((SqlStorageDataServiceSoap)(this)).BeginGetMapDefinition(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetMapDefinitionResponse SqlStorageDataServiceSoap.EndGetMapDefinition(System.IAsyncResult result) {
            return base.Channel.EndGetMapDefinition(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.Xml.Linq.XElement EndGetMapDefinition(System.IAsyncResult result, out string Message) {
            GetMapDefinitionResponse retVal = ((SqlStorageDataServiceSoap)(this)).EndGetMapDefinition(result);
            Message = retVal.Body.Message;
            return retVal.Body.GetMapDefinitionResult;
        }
        
        private System.IAsyncResult OnBeginGetMapDefinition(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string fileUrl = ((string)(inValues[0]));
            return this.BeginGetMapDefinition(fileUrl, callback, asyncState);
        }
        
        private object[] OnEndGetMapDefinition(System.IAsyncResult result) {
            string Message;
            System.Xml.Linq.XElement bodyResult = this.EndGetMapDefinition(result, out Message);
            return new object[] {
                    Message,
                    bodyResult};
        }
        
        private void OnGetMapDefinitionCompleted(object state) {
            if ((this.GetMapDefinitionCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetMapDefinitionCompleted(this, new GetMapDefinitionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetMapDefinitionAsync(string fileUrl) {
            this.GetMapDefinitionAsync(fileUrl, null);
        }
        
        public void GetMapDefinitionAsync(string fileUrl, object userState) {
            if ((this.onBeginGetMapDefinitionDelegate == null)) {
                this.onBeginGetMapDefinitionDelegate = new BeginOperationDelegate(this.OnBeginGetMapDefinition);
            }
            if ((this.onEndGetMapDefinitionDelegate == null)) {
                this.onEndGetMapDefinitionDelegate = new EndOperationDelegate(this.OnEndGetMapDefinition);
            }
            if ((this.onGetMapDefinitionCompletedDelegate == null)) {
                this.onGetMapDefinitionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetMapDefinitionCompleted);
            }
            base.InvokeAsync(this.onBeginGetMapDefinitionDelegate, new object[] {
                        fileUrl}, this.onEndGetMapDefinitionDelegate, this.onGetMapDefinitionCompletedDelegate, userState);
        }
        
        private System.IAsyncResult OnBeginOpen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((System.ServiceModel.ICommunicationObject)(this)).BeginOpen(callback, asyncState);
        }
        
        private object[] OnEndOpen(System.IAsyncResult result) {
            ((System.ServiceModel.ICommunicationObject)(this)).EndOpen(result);
            return null;
        }
        
        private void OnOpenCompleted(object state) {
            if ((this.OpenCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.OpenCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void OpenAsync() {
            this.OpenAsync(null);
        }
        
        public void OpenAsync(object userState) {
            if ((this.onBeginOpenDelegate == null)) {
                this.onBeginOpenDelegate = new BeginOperationDelegate(this.OnBeginOpen);
            }
            if ((this.onEndOpenDelegate == null)) {
                this.onEndOpenDelegate = new EndOperationDelegate(this.OnEndOpen);
            }
            if ((this.onOpenCompletedDelegate == null)) {
                this.onOpenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnOpenCompleted);
            }
            base.InvokeAsync(this.onBeginOpenDelegate, null, this.onEndOpenDelegate, this.onOpenCompletedDelegate, userState);
        }
        
        private System.IAsyncResult OnBeginClose(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((System.ServiceModel.ICommunicationObject)(this)).BeginClose(callback, asyncState);
        }
        
        private object[] OnEndClose(System.IAsyncResult result) {
            ((System.ServiceModel.ICommunicationObject)(this)).EndClose(result);
            return null;
        }
        
        private void OnCloseCompleted(object state) {
            if ((this.CloseCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.CloseCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CloseAsync() {
            this.CloseAsync(null);
        }
        
        public void CloseAsync(object userState) {
            if ((this.onBeginCloseDelegate == null)) {
                this.onBeginCloseDelegate = new BeginOperationDelegate(this.OnBeginClose);
            }
            if ((this.onEndCloseDelegate == null)) {
                this.onEndCloseDelegate = new EndOperationDelegate(this.OnEndClose);
            }
            if ((this.onCloseCompletedDelegate == null)) {
                this.onCloseCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCloseCompleted);
            }
            base.InvokeAsync(this.onBeginCloseDelegate, null, this.onEndCloseDelegate, this.onCloseCompletedDelegate, userState);
        }
        
        protected override SqlStorageDataServiceSoap CreateChannel() {
            return new SqlStorageDataServiceSoapClientChannel(this);
        }
        
        private class SqlStorageDataServiceSoapClientChannel : ChannelBase<SqlStorageDataServiceSoap>, SqlStorageDataServiceSoap {
            
            public SqlStorageDataServiceSoapClientChannel(System.ServiceModel.ClientBase<SqlStorageDataServiceSoap> client) : 
                    base(client) {
            }
            
            public System.IAsyncResult BeginGetReports(GetReportsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetReports", _args, callback, asyncState);
                return _result;
            }
            
            public GetReportsResponse EndGetReports(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetReportsResponse _result = ((GetReportsResponse)(base.EndInvoke("GetReports", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetReportAttributes(GetReportAttributesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetReportAttributes", _args, callback, asyncState);
                return _result;
            }
            
            public GetReportAttributesResponse EndGetReportAttributes(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetReportAttributesResponse _result = ((GetReportAttributesResponse)(base.EndInvoke("GetReportAttributes", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetReportDefinition(GetReportDefinitionRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetReportDefinition", _args, callback, asyncState);
                return _result;
            }
            
            public GetReportDefinitionResponse EndGetReportDefinition(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetReportDefinitionResponse _result = ((GetReportDefinitionResponse)(base.EndInvoke("GetReportDefinition", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetReportDefinitionAsXml(GetReportDefinitionAsXmlRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetReportDefinitionAsXml", _args, callback, asyncState);
                return _result;
            }
            
            public GetReportDefinitionAsXmlResponse EndGetReportDefinitionAsXml(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetReportDefinitionAsXmlResponse _result = ((GetReportDefinitionAsXmlResponse)(base.EndInvoke("GetReportDefinitionAsXml", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginSaveFolder(SaveFolderRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("SaveFolder", _args, callback, asyncState);
                return _result;
            }
            
            public SaveFolderResponse EndSaveFolder(System.IAsyncResult result) {
                object[] _args = new object[0];
                SaveFolderResponse _result = ((SaveFolderResponse)(base.EndInvoke("SaveFolder", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginDeleteFolder(DeleteFolderRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("DeleteFolder", _args, callback, asyncState);
                return _result;
            }
            
            public DeleteFolderResponse EndDeleteFolder(System.IAsyncResult result) {
                object[] _args = new object[0];
                DeleteFolderResponse _result = ((DeleteFolderResponse)(base.EndInvoke("DeleteFolder", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginSaveReport(SaveReportRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("SaveReport", _args, callback, asyncState);
                return _result;
            }
            
            public SaveReportResponse EndSaveReport(System.IAsyncResult result) {
                object[] _args = new object[0];
                SaveReportResponse _result = ((SaveReportResponse)(base.EndInvoke("SaveReport", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginSaveOptions(SaveOptionsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("SaveOptions", _args, callback, asyncState);
                return _result;
            }
            
            public SaveOptionsResponse EndSaveOptions(System.IAsyncResult result) {
                object[] _args = new object[0];
                SaveOptionsResponse _result = ((SaveOptionsResponse)(base.EndInvoke("SaveOptions", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginSelectOptions(SelectOptionsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("SelectOptions", _args, callback, asyncState);
                return _result;
            }
            
            public SelectOptionsResponse EndSelectOptions(System.IAsyncResult result) {
                object[] _args = new object[0];
                SelectOptionsResponse _result = ((SelectOptionsResponse)(base.EndInvoke("SelectOptions", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginDeleteReport(DeleteReportRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("DeleteReport", _args, callback, asyncState);
                return _result;
            }
            
            public DeleteReportResponse EndDeleteReport(System.IAsyncResult result) {
                object[] _args = new object[0];
                DeleteReportResponse _result = ((DeleteReportResponse)(base.EndInvoke("DeleteReport", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginDeleteReports(DeleteReportsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("DeleteReports", _args, callback, asyncState);
                return _result;
            }
            
            public DeleteReportsResponse EndDeleteReports(System.IAsyncResult result) {
                object[] _args = new object[0];
                DeleteReportsResponse _result = ((DeleteReportsResponse)(base.EndInvoke("DeleteReports", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginCopyReport(CopyReportRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("CopyReport", _args, callback, asyncState);
                return _result;
            }
            
            public CopyReportResponse EndCopyReport(System.IAsyncResult result) {
                object[] _args = new object[0];
                CopyReportResponse _result = ((CopyReportResponse)(base.EndInvoke("CopyReport", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginCopyReports(CopyReportsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("CopyReports", _args, callback, asyncState);
                return _result;
            }
            
            public CopyReportsResponse EndCopyReports(System.IAsyncResult result) {
                object[] _args = new object[0];
                CopyReportsResponse _result = ((CopyReportsResponse)(base.EndInvoke("CopyReports", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginMoveReport(MoveReportRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("MoveReport", _args, callback, asyncState);
                return _result;
            }
            
            public MoveReportResponse EndMoveReport(System.IAsyncResult result) {
                object[] _args = new object[0];
                MoveReportResponse _result = ((MoveReportResponse)(base.EndInvoke("MoveReport", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginMoveReports(MoveReportsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("MoveReports", _args, callback, asyncState);
                return _result;
            }
            
            public MoveReportsResponse EndMoveReports(System.IAsyncResult result) {
                object[] _args = new object[0];
                MoveReportsResponse _result = ((MoveReportsResponse)(base.EndInvoke("MoveReports", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetAllUsers(GetAllUsersRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetAllUsers", _args, callback, asyncState);
                return _result;
            }
            
            public GetAllUsersResponse EndGetAllUsers(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetAllUsersResponse _result = ((GetAllUsersResponse)(base.EndInvoke("GetAllUsers", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginPrepareUserFolders(PrepareUserFoldersRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("PrepareUserFolders", _args, callback, asyncState);
                return _result;
            }
            
            public PrepareUserFoldersResponse EndPrepareUserFolders(System.IAsyncResult result) {
                object[] _args = new object[0];
                PrepareUserFoldersResponse _result = ((PrepareUserFoldersResponse)(base.EndInvoke("PrepareUserFolders", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetEnabledConfigArrayKeys(GetEnabledConfigArrayKeysRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetEnabledConfigArrayKeys", _args, callback, asyncState);
                return _result;
            }
            
            public GetEnabledConfigArrayKeysResponse EndGetEnabledConfigArrayKeys(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetEnabledConfigArrayKeysResponse _result = ((GetEnabledConfigArrayKeysResponse)(base.EndInvoke("GetEnabledConfigArrayKeys", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetDisabledConfigArrayKeys(GetDisabledConfigArrayKeysRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetDisabledConfigArrayKeys", _args, callback, asyncState);
                return _result;
            }
            
            public GetDisabledConfigArrayKeysResponse EndGetDisabledConfigArrayKeys(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetDisabledConfigArrayKeysResponse _result = ((GetDisabledConfigArrayKeysResponse)(base.EndInvoke("GetDisabledConfigArrayKeys", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetAllCustomers(GetAllCustomersRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetAllCustomers", _args, callback, asyncState);
                return _result;
            }
            
            public GetAllCustomersResponse EndGetAllCustomers(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetAllCustomersResponse _result = ((GetAllCustomersResponse)(base.EndInvoke("GetAllCustomers", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginCreateCustomer(CreateCustomerRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("CreateCustomer", _args, callback, asyncState);
                return _result;
            }
            
            public CreateCustomerResponse EndCreateCustomer(System.IAsyncResult result) {
                object[] _args = new object[0];
                CreateCustomerResponse _result = ((CreateCustomerResponse)(base.EndInvoke("CreateCustomer", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginSaveCustomer(SaveCustomerRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("SaveCustomer", _args, callback, asyncState);
                return _result;
            }
            
            public SaveCustomerResponse EndSaveCustomer(System.IAsyncResult result) {
                object[] _args = new object[0];
                SaveCustomerResponse _result = ((SaveCustomerResponse)(base.EndInvoke("SaveCustomer", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginDeleteCustomer(DeleteCustomerRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("DeleteCustomer", _args, callback, asyncState);
                return _result;
            }
            
            public DeleteCustomerResponse EndDeleteCustomer(System.IAsyncResult result) {
                object[] _args = new object[0];
                DeleteCustomerResponse _result = ((DeleteCustomerResponse)(base.EndInvoke("DeleteCustomer", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetUserCustomer(GetUserCustomerRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetUserCustomer", _args, callback, asyncState);
                return _result;
            }
            
            public GetUserCustomerResponse EndGetUserCustomer(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetUserCustomerResponse _result = ((GetUserCustomerResponse)(base.EndInvoke("GetUserCustomer", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginSetUserCustomer(SetUserCustomerRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("SetUserCustomer", _args, callback, asyncState);
                return _result;
            }
            
            public SetUserCustomerResponse EndSetUserCustomer(System.IAsyncResult result) {
                object[] _args = new object[0];
                SetUserCustomerResponse _result = ((SetUserCustomerResponse)(base.EndInvoke("SetUserCustomer", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginSetUserDefaultCustomer(SetUserDefaultCustomerRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("SetUserDefaultCustomer", _args, callback, asyncState);
                return _result;
            }
            
            public SetUserDefaultCustomerResponse EndSetUserDefaultCustomer(System.IAsyncResult result) {
                object[] _args = new object[0];
                SetUserDefaultCustomerResponse _result = ((SetUserDefaultCustomerResponse)(base.EndInvoke("SetUserDefaultCustomer", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetCustomerUsersNames(GetCustomerUsersNamesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetCustomerUsersNames", _args, callback, asyncState);
                return _result;
            }
            
            public GetCustomerUsersNamesResponse EndGetCustomerUsersNames(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetCustomerUsersNamesResponse _result = ((GetCustomerUsersNamesResponse)(base.EndInvoke("GetCustomerUsersNames", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginDecompressReportDefinition(DecompressReportDefinitionRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("DecompressReportDefinition", _args, callback, asyncState);
                return _result;
            }
            
            public DecompressReportDefinitionResponse EndDecompressReportDefinition(System.IAsyncResult result) {
                object[] _args = new object[0];
                DecompressReportDefinitionResponse _result = ((DecompressReportDefinitionResponse)(base.EndInvoke("DecompressReportDefinition", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetMapDefinition(GetMapDefinitionRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetMapDefinition", _args, callback, asyncState);
                return _result;
            }
            
            public GetMapDefinitionResponse EndGetMapDefinition(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetMapDefinitionResponse _result = ((GetMapDefinitionResponse)(base.EndInvoke("GetMapDefinition", _args, result)));
                return _result;
            }
        }
    }
}
