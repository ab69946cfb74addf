// Client of ReportExecution2005.asmx: for each operation the Silverlight proxy pattern (XxxAsync starts the call through
// ClientBase.InvokeAsync, XxxCompleted reports it), the Begin/End pair of the contract and a channel that
// invokes the operation by name.
namespace SilverlightSSRS.ReportExecutionService {

    public partial class ReportExecutionServiceSoapClient : System.ServiceModel.ClientBase<ReportExecutionServiceSoap>, ReportExecutionServiceSoap {

        /// <summary>
        /// These three delegates are passed to ClientBase.InvokeAsync for LoadReport.
        /// LoadReportAsync creates them on its first call and reuses them afterwards. Each later
        /// triplet follows the same rule for its own operation.
        /// </summary>
        private BeginOperationDelegate onBeginLoadReportDelegate;

        /// <summary>
        /// Turns a finished LoadReport IAsyncResult into the object array that reaches the
        /// completion callback.
        /// </summary>
        private EndOperationDelegate onEndLoadReportDelegate;

        /// <summary>
        /// InvokeAsync posts this callback to the synchronization context that was captured when
        /// the call began, and the callback raises LoadReportCompleted there.
        /// </summary>
        private System.Threading.SendOrPostCallback onLoadReportCompletedDelegate;

        /// <summary>
        /// The LoadReportDefinition triplet. Its end delegate returns two results.
        /// </summary>
        private BeginOperationDelegate onBeginLoadReportDefinitionDelegate;

        private EndOperationDelegate onEndLoadReportDefinitionDelegate;

        private System.Threading.SendOrPostCallback onLoadReportDefinitionCompletedDelegate;

        /// <summary>
        /// The SetExecutionCredentials triplet, with one result, the execution info.
        /// </summary>
        private BeginOperationDelegate onBeginSetExecutionCredentialsDelegate;

        private EndOperationDelegate onEndSetExecutionCredentialsDelegate;

        private System.Threading.SendOrPostCallback onSetExecutionCredentialsCompletedDelegate;

        /// <summary>
        /// The SetExecutionParameters triplet, with one result, the execution info.
        /// </summary>
        private BeginOperationDelegate onBeginSetExecutionParametersDelegate;

        private EndOperationDelegate onEndSetExecutionParametersDelegate;

        private System.Threading.SendOrPostCallback onSetExecutionParametersCompletedDelegate;

        /// <summary>
        /// The Render triplet. Its end delegate returns six results.
        /// </summary>
        private BeginOperationDelegate onBeginRenderDelegate;

        private EndOperationDelegate onEndRenderDelegate;

        private System.Threading.SendOrPostCallback onRenderCompletedDelegate;

        /// <summary>
        /// The ListSecureMethods triplet. Its begin delegate receives no input values.
        /// </summary>
        private BeginOperationDelegate onBeginListSecureMethodsDelegate;

        private EndOperationDelegate onEndListSecureMethodsDelegate;

        private System.Threading.SendOrPostCallback onListSecureMethodsCompletedDelegate;

        /// <summary>
        /// The LogonUser triplet. Its end delegate returns no results.
        /// </summary>
        private BeginOperationDelegate onBeginLogonUserDelegate;

        private EndOperationDelegate onEndLogonUserDelegate;

        private System.Threading.SendOrPostCallback onLogonUserCompletedDelegate;

        /// <summary>
        /// The Logoff triplet. Like LogonUser, it has no input values and no results.
        /// </summary>
        private BeginOperationDelegate onBeginLogoffDelegate;

        private EndOperationDelegate onEndLogoffDelegate;

        private System.Threading.SendOrPostCallback onLogoffCompletedDelegate;

        /// <summary>
        /// Uses the endpoint in client configuration whose contract is
        /// ReportExecutionService.ReportExecutionServiceSoap, the ConfigurationName that the
        /// contract declares.
        /// </summary>
        public ReportExecutionServiceSoapClient() {
        }

        /// <summary>
        /// Picks a configured endpoint by its name attribute.
        /// </summary>
        public ReportExecutionServiceSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }

        /// <summary>
        /// Uses the given binding and address without reading any configuration.
        /// </summary>
        public ReportExecutionServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        /// <summary>
        /// The cookies of the binding's HTTP channel (the report server's session cookie after LogonUser); null when
        /// the binding keeps no cookie container.
        /// </summary>
        public System.Net.CookieContainer CookieContainer {
            get {
                // GetProperty returns null when the binding has no cookie container manager, and
                // the getter passes that null on.
                System.ServiceModel.Channels.IHttpCookieContainerManager httpCookieContainerManager = this.InnerChannel.GetProperty<System.ServiceModel.Channels.IHttpCookieContainerManager>();
                if ((httpCookieContainerManager != null)) {
                    return httpCookieContainerManager.CookieContainer;
                }
                else {
                    return null;
                }
            }
            set {
                // Setting the property replaces the container that the channel reads cookies from
                // and stores them in. Cookies kept in the previous container are no longer sent.
                System.ServiceModel.Channels.IHttpCookieContainerManager httpCookieContainerManager = this.InnerChannel.GetProperty<System.ServiceModel.Channels.IHttpCookieContainerManager>();
                if ((httpCookieContainerManager != null)) {
                    httpCookieContainerManager.CookieContainer = value;
                }
                else {
                    throw new System.InvalidOperationException("Unable to set the CookieContainer. Please make sure the binding contains an HttpCookieContainerBindingElement.");
                }
            }
        }

        /// <summary>
        /// Raised with the execution info in its event args. It is not raised at all when no
        /// handler is attached at the moment the call completes.
        /// </summary>
        public event System.EventHandler<LoadReportCompletedEventArgs> LoadReportCompleted;

        public event System.EventHandler<LoadReportDefinitionCompletedEventArgs> LoadReportDefinitionCompleted;

        public event System.EventHandler<SetExecutionCredentialsCompletedEventArgs> SetExecutionCredentialsCompleted;

        public event System.EventHandler<SetExecutionParametersCompletedEventArgs> SetExecutionParametersCompleted;

        public event System.EventHandler<RenderCompletedEventArgs> RenderCompleted;

        public event System.EventHandler<ListSecureMethodsCompletedEventArgs> ListSecureMethodsCompleted;

        /// <summary>
        /// LogonUserCompleted and LogoffCompleted carry only an error, a cancel flag and the user
        /// state, because their responses have no body members.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> LogonUserCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> LogoffCompleted;

        /// <summary>
        /// This explicit implementation forwards to base.Channel, which CreateChannel builds as the
        /// nested channel class.
        /// </summary>
        System.IAsyncResult ReportExecutionServiceSoap.BeginLoadReport(LoadReportRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadReport(request, callback, asyncState);
        }

        /// <summary>
        /// Wraps the flat arguments into a LoadReportRequest message. The cast is needed because
        /// the contract method is implemented explicitly and can't be reached through "this"
        /// otherwise.
        /// </summary>
        private System.IAsyncResult BeginLoadReport(string Report, string HistoryID, System.AsyncCallback callback, object asyncState) {
            LoadReportRequest inValue = new LoadReportRequest();
            inValue.Report = Report;
            inValue.HistoryID = HistoryID;
            return ((ReportExecutionServiceSoap)(this)).BeginLoadReport(inValue, callback, asyncState);
        }

        LoadReportResponse ReportExecutionServiceSoap.EndLoadReport(System.IAsyncResult result) {
            return base.Channel.EndLoadReport(result);
        }

        /// <summary>
        /// Reduces the response to its single body member. Any fault is thrown by the interface
        /// call before this point, and executionInfo is null when the reply lacks that element.
        /// </summary>
        private ExecutionInfo EndLoadReport(System.IAsyncResult result) {
            LoadReportResponse retVal = ((ReportExecutionServiceSoap)(this)).EndLoadReport(result);
            return retVal.executionInfo;
        }

        /// <summary>
        /// Reads the array built in LoadReportAsync by position, with index 0 as Report and index 1
        /// as HistoryID. Changing the order on either side swaps the values or makes a cast fail.
        /// </summary>
        private System.IAsyncResult OnBeginLoadReport(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Report = ((string)(inValues[0]));
            string HistoryID = ((string)(inValues[1]));
            return this.BeginLoadReport(Report, HistoryID, callback, asyncState);
        }

        /// <summary>
        /// The one-item array becomes the Results of the InvokeAsyncCompletedEventArgs that
        /// OnLoadReportCompleted receives.
        /// </summary>
        private object[] OnEndLoadReport(System.IAsyncResult result) {
            ExecutionInfo retVal = this.EndLoadReport(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// state is the InvokeAsyncCompletedEventArgs that ClientBase builds. With no subscriber,
        /// both the result and any Error are dropped.
        /// </summary>
        private void OnLoadReportCompleted(object state) {
            if ((this.LoadReportCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                // Copies the results, error, cancel flag and user state into the typed event args.
                this.LoadReportCompleted(this, new LoadReportCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Starts the call with a null user state.
        /// </summary>
        public void LoadReportAsync(string Report, string HistoryID) {
            this.LoadReportAsync(Report, HistoryID, null);
        }

        /// <summary>
        /// userState passes through unchanged to the event args, so it is what lets callers tell
        /// overlapping calls apart.
        /// </summary>
        public void LoadReportAsync(string Report, string HistoryID, object userState) {
            if ((this.onBeginLoadReportDelegate == null)) {
                this.onBeginLoadReportDelegate = new BeginOperationDelegate(this.OnBeginLoadReport);
            }
            if ((this.onEndLoadReportDelegate == null)) {
                this.onEndLoadReportDelegate = new EndOperationDelegate(this.OnEndLoadReport);
            }
            if ((this.onLoadReportCompletedDelegate == null)) {
                this.onLoadReportCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadReportCompleted);
            }
            // InvokeAsync calls the begin delegate with this array and the end delegate once the
            // reply has arrived. An exception from the end delegate becomes Error in the posted
            // completion, not a throw from this method.
            base.InvokeAsync(this.onBeginLoadReportDelegate, new object[] {
                        Report,
                        HistoryID}, this.onEndLoadReportDelegate, this.onLoadReportCompletedDelegate, userState);
        }

        /// <summary>
        /// Forwards to the nested channel, like the other explicit contract methods.
        /// </summary>
        System.IAsyncResult ReportExecutionServiceSoap.BeginLoadReportDefinition(LoadReportDefinitionRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadReportDefinition(request, callback, asyncState);
        }

        /// <summary>
        /// Wraps the definition bytes in a LoadReportDefinitionRequest message.
        /// </summary>
        private System.IAsyncResult BeginLoadReportDefinition(byte[] Definition, System.AsyncCallback callback, object asyncState) {
            LoadReportDefinitionRequest inValue = new LoadReportDefinitionRequest();
            inValue.Definition = Definition;
            return ((ReportExecutionServiceSoap)(this)).BeginLoadReportDefinition(inValue, callback, asyncState);
        }

        LoadReportDefinitionResponse ReportExecutionServiceSoap.EndLoadReportDefinition(System.IAsyncResult result) {
            return base.Channel.EndLoadReportDefinition(result);
        }

        /// <summary>
        /// Returns the execution info and hands back warnings through the out parameter, because
        /// the response has two body members.
        /// </summary>
        private ExecutionInfo EndLoadReportDefinition(System.IAsyncResult result, out Warning[] warnings) {
            LoadReportDefinitionResponse retVal = ((ReportExecutionServiceSoap)(this)).EndLoadReportDefinition(result);
            warnings = retVal.warnings;
            return retVal.executionInfo;
        }

        /// <summary>
        /// Index 0 of inValues holds the definition array put there by LoadReportDefinitionAsync.
        /// </summary>
        private System.IAsyncResult OnBeginLoadReportDefinition(object[] inValues, System.AsyncCallback callback, object asyncState) {
            byte[] Definition = ((byte[])(inValues[0]));
            return this.BeginLoadReportDefinition(Definition, callback, asyncState);
        }

        /// <summary>
        /// Results come in a fixed order, execution info and then warnings, and the event args
        /// receive the array in that order.
        /// </summary>
        private object[] OnEndLoadReportDefinition(System.IAsyncResult result) {
            Warning[] warnings = default(Warning[]);
            ExecutionInfo retVal = this.EndLoadReportDefinition(result, out warnings);
            return new object[] {
                    retVal,
                    warnings};
        }

        /// <summary>
        /// As with LoadReport, the completion is dropped when no handler is attached.
        /// </summary>
        private void OnLoadReportDefinitionCompleted(object state) {
            if ((this.LoadReportDefinitionCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.LoadReportDefinitionCompleted(this, new LoadReportDefinitionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void LoadReportDefinitionAsync(byte[] Definition) {
            this.LoadReportDefinitionAsync(Definition, null);
        }

        /// <summary>
        /// Creates the three delegates the first time and passes userState through to the event
        /// args.
        /// </summary>
        public void LoadReportDefinitionAsync(byte[] Definition, object userState) {
            if ((this.onBeginLoadReportDefinitionDelegate == null)) {
                this.onBeginLoadReportDefinitionDelegate = new BeginOperationDelegate(this.OnBeginLoadReportDefinition);
            }
            if ((this.onEndLoadReportDefinitionDelegate == null)) {
                this.onEndLoadReportDefinitionDelegate = new EndOperationDelegate(this.OnEndLoadReportDefinition);
            }
            if ((this.onLoadReportDefinitionCompletedDelegate == null)) {
                this.onLoadReportDefinitionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadReportDefinitionCompleted);
            }
            // The input array has a single element, the definition bytes.
            base.InvokeAsync(this.onBeginLoadReportDefinitionDelegate, new object[] {
                        Definition}, this.onEndLoadReportDefinitionDelegate, this.onLoadReportDefinitionCompletedDelegate, userState);
        }

        System.IAsyncResult ReportExecutionServiceSoap.BeginSetExecutionCredentials(SetExecutionCredentialsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetExecutionCredentials(request, callback, asyncState);
        }

        /// <summary>
        /// Wraps the credentials array in a SetExecutionCredentialsRequest message.
        /// </summary>
        private System.IAsyncResult BeginSetExecutionCredentials(DataSourceCredentials[] Credentials, System.AsyncCallback callback, object asyncState) {
            SetExecutionCredentialsRequest inValue = new SetExecutionCredentialsRequest();
            inValue.Credentials = Credentials;
            return ((ReportExecutionServiceSoap)(this)).BeginSetExecutionCredentials(inValue, callback, asyncState);
        }

        SetExecutionCredentialsResponse ReportExecutionServiceSoap.EndSetExecutionCredentials(System.IAsyncResult result) {
            return base.Channel.EndSetExecutionCredentials(result);
        }

        /// <summary>
        /// Returns only the execution info of the response. The value is null when the reply has no
        /// such element.
        /// </summary>
        private ExecutionInfo EndSetExecutionCredentials(System.IAsyncResult result) {
            SetExecutionCredentialsResponse retVal = ((ReportExecutionServiceSoap)(this)).EndSetExecutionCredentials(result);
            return retVal.executionInfo;
        }

        /// <summary>
        /// Index 0 of inValues holds the credentials array put there by
        /// SetExecutionCredentialsAsync.
        /// </summary>
        private System.IAsyncResult OnBeginSetExecutionCredentials(object[] inValues, System.AsyncCallback callback, object asyncState) {
            DataSourceCredentials[] Credentials = ((DataSourceCredentials[])(inValues[0]));
            return this.BeginSetExecutionCredentials(Credentials, callback, asyncState);
        }

        /// <summary>
        /// A one-item Results array holding the execution info.
        /// </summary>
        private object[] OnEndSetExecutionCredentials(System.IAsyncResult result) {
            ExecutionInfo retVal = this.EndSetExecutionCredentials(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Raises SetExecutionCredentialsCompleted only when a handler is attached.
        /// </summary>
        private void OnSetExecutionCredentialsCompleted(object state) {
            if ((this.SetExecutionCredentialsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SetExecutionCredentialsCompleted(this, new SetExecutionCredentialsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void SetExecutionCredentialsAsync(DataSourceCredentials[] Credentials) {
            this.SetExecutionCredentialsAsync(Credentials, null);
        }

        /// <summary>
        /// Creates the delegates when they are missing and then starts the call with the
        /// credentials as its single input value.
        /// </summary>
        public void SetExecutionCredentialsAsync(DataSourceCredentials[] Credentials, object userState) {
            if ((this.onBeginSetExecutionCredentialsDelegate == null)) {
                this.onBeginSetExecutionCredentialsDelegate = new BeginOperationDelegate(this.OnBeginSetExecutionCredentials);
            }
            if ((this.onEndSetExecutionCredentialsDelegate == null)) {
                this.onEndSetExecutionCredentialsDelegate = new EndOperationDelegate(this.OnEndSetExecutionCredentials);
            }
            if ((this.onSetExecutionCredentialsCompletedDelegate == null)) {
                this.onSetExecutionCredentialsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetExecutionCredentialsCompleted);
            }
            base.InvokeAsync(this.onBeginSetExecutionCredentialsDelegate, new object[] {
                        Credentials}, this.onEndSetExecutionCredentialsDelegate, this.onSetExecutionCredentialsCompletedDelegate, userState);
        }

        System.IAsyncResult ReportExecutionServiceSoap.BeginSetExecutionParameters(SetExecutionParametersRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetExecutionParameters(request, callback, asyncState);
        }

        /// <summary>
        /// Wraps the parameters and their language in a single request message.
        /// </summary>
        private System.IAsyncResult BeginSetExecutionParameters(ParameterValue[] Parameters, string ParameterLanguage, System.AsyncCallback callback, object asyncState) {
            SetExecutionParametersRequest inValue = new SetExecutionParametersRequest();
            inValue.Parameters = Parameters;
            inValue.ParameterLanguage = ParameterLanguage;
            return ((ReportExecutionServiceSoap)(this)).BeginSetExecutionParameters(inValue, callback, asyncState);
        }

        SetExecutionParametersResponse ReportExecutionServiceSoap.EndSetExecutionParameters(System.IAsyncResult result) {
            return base.Channel.EndSetExecutionParameters(result);
        }

        /// <summary>
        /// Returns the execution info that the server sends back after the parameter values are
        /// applied.
        /// </summary>
        private ExecutionInfo EndSetExecutionParameters(System.IAsyncResult result) {
            SetExecutionParametersResponse retVal = ((ReportExecutionServiceSoap)(this)).EndSetExecutionParameters(result);
            return retVal.executionInfo;
        }

        /// <summary>
        /// The input indexes are 0 for Parameters and 1 for ParameterLanguage, matching the array
        /// built in SetExecutionParametersAsync.
        /// </summary>
        private System.IAsyncResult OnBeginSetExecutionParameters(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ParameterValue[] Parameters = ((ParameterValue[])(inValues[0]));
            string ParameterLanguage = ((string)(inValues[1]));
            return this.BeginSetExecutionParameters(Parameters, ParameterLanguage, callback, asyncState);
        }

        /// <summary>
        /// A one-item Results array holding the execution info.
        /// </summary>
        private object[] OnEndSetExecutionParameters(System.IAsyncResult result) {
            ExecutionInfo retVal = this.EndSetExecutionParameters(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Raises SetExecutionParametersCompleted only when a handler is attached.
        /// </summary>
        private void OnSetExecutionParametersCompleted(object state) {
            if ((this.SetExecutionParametersCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SetExecutionParametersCompleted(this, new SetExecutionParametersCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void SetExecutionParametersAsync(ParameterValue[] Parameters, string ParameterLanguage) {
            this.SetExecutionParametersAsync(Parameters, ParameterLanguage, null);
        }

        /// <summary>
        /// userState is carried to the event args. The input array keeps the order Parameters, then
        /// ParameterLanguage.
        /// </summary>
        public void SetExecutionParametersAsync(ParameterValue[] Parameters, string ParameterLanguage, object userState) {
            if ((this.onBeginSetExecutionParametersDelegate == null)) {
                this.onBeginSetExecutionParametersDelegate = new BeginOperationDelegate(this.OnBeginSetExecutionParameters);
            }
            if ((this.onEndSetExecutionParametersDelegate == null)) {
                this.onEndSetExecutionParametersDelegate = new EndOperationDelegate(this.OnEndSetExecutionParameters);
            }
            if ((this.onSetExecutionParametersCompletedDelegate == null)) {
                this.onSetExecutionParametersCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetExecutionParametersCompleted);
            }
            base.InvokeAsync(this.onBeginSetExecutionParametersDelegate, new object[] {
                        Parameters,
                        ParameterLanguage}, this.onEndSetExecutionParametersDelegate, this.onSetExecutionParametersCompletedDelegate, userState);
        }

        System.IAsyncResult ReportExecutionServiceSoap.BeginRender(RenderRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRender(request, callback, asyncState);
        }

        /// <summary>
        /// Wraps the format and device info strings in a RenderRequest message.
        /// </summary>
        private System.IAsyncResult BeginRender(string Format, string DeviceInfo, System.AsyncCallback callback, object asyncState) {
            RenderRequest inValue = new RenderRequest();
            inValue.Format = Format;
            inValue.DeviceInfo = DeviceInfo;
            return ((ReportExecutionServiceSoap)(this)).BeginRender(inValue, callback, asyncState);
        }

        RenderResponse ReportExecutionServiceSoap.EndRender(System.IAsyncResult result) {
            return base.Channel.EndRender(result);
        }

        /// <summary>
        /// Copies the five other body members into out parameters and returns the rendered bytes as
        /// the method's result.
        /// </summary>
        private byte[] EndRender(System.IAsyncResult result, out string Extension, out string MimeType, out string Encoding, out Warning[] Warnings, out string[] StreamIds) {
            RenderResponse retVal = ((ReportExecutionServiceSoap)(this)).EndRender(result);
            Extension = retVal.Extension;
            MimeType = retVal.MimeType;
            Encoding = retVal.Encoding;
            Warnings = retVal.Warnings;
            StreamIds = retVal.StreamIds;
            return retVal.Result;
        }

        /// <summary>
        /// The input indexes are 0 for Format and 1 for DeviceInfo, as RenderAsync packs them.
        /// </summary>
        private System.IAsyncResult OnBeginRender(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Format = ((string)(inValues[0]));
            string DeviceInfo = ((string)(inValues[1]));
            return this.BeginRender(Format, DeviceInfo, callback, asyncState);
        }

        /// <summary>
        /// Results come in a fixed order of six items: bytes, Extension, MimeType, Encoding,
        /// Warnings and StreamIds.
        /// </summary>
        private object[] OnEndRender(System.IAsyncResult result) {
            string Extension = default(string);
            string MimeType = default(string);
            string Encoding = default(string);
            Warning[] Warnings = default(Warning[]);
            string[] StreamIds = default(string[]);
            byte[] retVal = this.EndRender(result, out Extension, out MimeType, out Encoding, out Warnings, out StreamIds);
            return new object[] {
                    retVal,
                    Extension,
                    MimeType,
                    Encoding,
                    Warnings,
                    StreamIds};
        }

        /// <summary>
        /// Raises RenderCompleted with all six results only when a handler is attached.
        /// </summary>
        private void OnRenderCompleted(object state) {
            if ((this.RenderCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.RenderCompleted(this, new RenderCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void RenderAsync(string Format, string DeviceInfo) {
            this.RenderAsync(Format, DeviceInfo, null);
        }

        /// <summary>
        /// The input array keeps the order Format, then DeviceInfo, to match OnBeginRender.
        /// </summary>
        public void RenderAsync(string Format, string DeviceInfo, object userState) {
            if ((this.onBeginRenderDelegate == null)) {
                this.onBeginRenderDelegate = new BeginOperationDelegate(this.OnBeginRender);
            }
            if ((this.onEndRenderDelegate == null)) {
                this.onEndRenderDelegate = new EndOperationDelegate(this.OnEndRender);
            }
            if ((this.onRenderCompletedDelegate == null)) {
                this.onRenderCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRenderCompleted);
            }
            base.InvokeAsync(this.onBeginRenderDelegate, new object[] {
                        Format,
                        DeviceInfo}, this.onEndRenderDelegate, this.onRenderCompletedDelegate, userState);
        }

        System.IAsyncResult ReportExecutionServiceSoap.BeginListSecureMethods(ListSecureMethodsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginListSecureMethods(request, callback, asyncState);
        }

        /// <summary>
        /// Takes no arguments, so the request message is empty.
        /// </summary>
        private System.IAsyncResult BeginListSecureMethods(System.AsyncCallback callback, object asyncState) {
            ListSecureMethodsRequest inValue = new ListSecureMethodsRequest();
            return ((ReportExecutionServiceSoap)(this)).BeginListSecureMethods(inValue, callback, asyncState);
        }

        ListSecureMethodsResponse ReportExecutionServiceSoap.EndListSecureMethods(System.IAsyncResult result) {
            return base.Channel.EndListSecureMethods(result);
        }

        /// <summary>
        /// Returns the string array of the response, which is null when the reply has no such
        /// element.
        /// </summary>
        private string[] EndListSecureMethods(System.IAsyncResult result) {
            ListSecureMethodsResponse retVal = ((ReportExecutionServiceSoap)(this)).EndListSecureMethods(result);
            return retVal.ListSecureMethodsResult;
        }

        /// <summary>
        /// inValues is null here, because ListSecureMethodsAsync passes null, and this method
        /// doesn't read it.
        /// </summary>
        private System.IAsyncResult OnBeginListSecureMethods(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginListSecureMethods(callback, asyncState);
        }

        /// <summary>
        /// A one-item Results array holding the string array.
        /// </summary>
        private object[] OnEndListSecureMethods(System.IAsyncResult result) {
            string[] retVal = this.EndListSecureMethods(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Raises ListSecureMethodsCompleted only when a handler is attached.
        /// </summary>
        private void OnListSecureMethodsCompleted(object state) {
            if ((this.ListSecureMethodsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.ListSecureMethodsCompleted(this, new ListSecureMethodsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void ListSecureMethodsAsync() {
            this.ListSecureMethodsAsync(null);
        }

        public void ListSecureMethodsAsync(object userState) {
            if ((this.onBeginListSecureMethodsDelegate == null)) {
                this.onBeginListSecureMethodsDelegate = new BeginOperationDelegate(this.OnBeginListSecureMethods);
            }
            if ((this.onEndListSecureMethodsDelegate == null)) {
                this.onEndListSecureMethodsDelegate = new EndOperationDelegate(this.OnEndListSecureMethods);
            }
            if ((this.onListSecureMethodsCompletedDelegate == null)) {
                this.onListSecureMethodsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnListSecureMethodsCompleted);
            }
            // Passes null as the input values, since the operation takes no arguments.
            base.InvokeAsync(this.onBeginListSecureMethodsDelegate, null, this.onEndListSecureMethodsDelegate, this.onListSecureMethodsCompletedDelegate, userState);
        }

        System.IAsyncResult ReportExecutionServiceSoap.BeginLogonUser(LogonUserRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLogonUser(request, callback, asyncState);
        }

        /// <summary>
        /// The user name, password and authority travel in the message body.
        /// </summary>
        private System.IAsyncResult BeginLogonUser(string userName, string password, string authority, System.AsyncCallback callback, object asyncState) {
            LogonUserRequest inValue = new LogonUserRequest();
            inValue.userName = userName;
            inValue.password = password;
            inValue.authority = authority;
            return ((ReportExecutionServiceSoap)(this)).BeginLogonUser(inValue, callback, asyncState);
        }

        LogonUserResponse ReportExecutionServiceSoap.EndLogonUser(System.IAsyncResult result) {
            return base.Channel.EndLogonUser(result);
        }

        /// <summary>
        /// Calls the contract's End method so that faults are thrown, and drops the empty response.
        /// </summary>
        private void EndLogonUser(System.IAsyncResult result) {
            LogonUserResponse retVal = ((ReportExecutionServiceSoap)(this)).EndLogonUser(result);
        }

        private System.IAsyncResult OnBeginLogonUser(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string userName = ((string)(inValues[0]));
            string password = ((string)(inValues[1]));
            string authority = ((string)(inValues[2]));
            // The input indexes are 0 for userName, 1 for password and 2 for authority.
            return this.BeginLogonUser(userName, password, authority, callback, asyncState);
        }

        /// <summary>
        /// Returns null, so the completed event carries no results, only an error or success.
        /// </summary>
        private object[] OnEndLogonUser(System.IAsyncResult result) {
            this.EndLogonUser(result);
            return null;
        }

        /// <summary>
        /// Uses plain AsyncCompletedEventArgs because there are no results, and e.Results is never
        /// read.
        /// </summary>
        private void OnLogonUserCompleted(object state) {
            if ((this.LogonUserCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.LogonUserCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void LogonUserAsync(string userName, string password, string authority) {
            this.LogonUserAsync(userName, password, authority, null);
        }

        public void LogonUserAsync(string userName, string password, string authority, object userState) {
            if ((this.onBeginLogonUserDelegate == null)) {
                this.onBeginLogonUserDelegate = new BeginOperationDelegate(this.OnBeginLogonUser);
            }
            if ((this.onEndLogonUserDelegate == null)) {
                this.onEndLogonUserDelegate = new EndOperationDelegate(this.OnEndLogonUser);
            }
            if ((this.onLogonUserCompletedDelegate == null)) {
                this.onLogonUserCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLogonUserCompleted);
            }
            // The input array keeps the order userName, password, authority, which matches the
            // casts in OnBeginLogonUser.
            base.InvokeAsync(this.onBeginLogonUserDelegate, new object[] {
                        userName,
                        password,
                        authority}, this.onEndLogonUserDelegate, this.onLogonUserCompletedDelegate, userState);
        }

        System.IAsyncResult ReportExecutionServiceSoap.BeginLogoff(LogoffRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLogoff(request, callback, asyncState);
        }

        /// <summary>
        /// Sends an empty LogoffRequest.
        /// </summary>
        private System.IAsyncResult BeginLogoff(System.AsyncCallback callback, object asyncState) {
            LogoffRequest inValue = new LogoffRequest();
            return ((ReportExecutionServiceSoap)(this)).BeginLogoff(inValue, callback, asyncState);
        }

        LogoffResponse ReportExecutionServiceSoap.EndLogoff(System.IAsyncResult result) {
            return base.Channel.EndLogoff(result);
        }

        /// <summary>
        /// Like EndLogonUser, this only serves to throw any fault, and it drops the empty response.
        /// </summary>
        private void EndLogoff(System.IAsyncResult result) {
            LogoffResponse retVal = ((ReportExecutionServiceSoap)(this)).EndLogoff(result);
        }

        /// <summary>
        /// Ignores inValues, which LogoffAsync sets to null.
        /// </summary>
        private System.IAsyncResult OnBeginLogoff(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginLogoff(callback, asyncState);
        }

        /// <summary>
        /// Returns null because Logoff has no results.
        /// </summary>
        private object[] OnEndLogoff(System.IAsyncResult result) {
            this.EndLogoff(result);
            return null;
        }

        /// <summary>
        /// Raises LogoffCompleted only when a handler is attached.
        /// </summary>
        private void OnLogoffCompleted(object state) {
            if ((this.LogoffCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.LogoffCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void LogoffAsync() {
            this.LogoffAsync(null);
        }

        public void LogoffAsync(object userState) {
            if ((this.onBeginLogoffDelegate == null)) {
                this.onBeginLogoffDelegate = new BeginOperationDelegate(this.OnBeginLogoff);
            }
            if ((this.onEndLogoffDelegate == null)) {
                this.onEndLogoffDelegate = new EndOperationDelegate(this.OnEndLogoff);
            }
            if ((this.onLogoffCompletedDelegate == null)) {
                this.onLogoffCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLogoffCompleted);
            }
            // Passes null as the input values, since the operation takes no arguments.
            base.InvokeAsync(this.onBeginLogoffDelegate, null, this.onEndLogoffDelegate, this.onLogoffCompletedDelegate, userState);
        }

        /// <summary>
        /// ClientBase calls this method to build base.Channel, so every explicit contract method
        /// above ends up in the nested channel class.
        /// </summary>
        protected override ReportExecutionServiceSoap CreateChannel() {
            return new ReportExecutionServiceSoapClientChannel(this);
        }

        /// <summary>
        /// Implements the contract by operation name. Each Begin method packs its request into a
        /// one-item array for ChannelBase.BeginInvoke. Each End method passes an empty array to
        /// EndInvoke and casts the reply to the response type.
        /// </summary>
        private class ReportExecutionServiceSoapClientChannel : ChannelBase<ReportExecutionServiceSoap>, ReportExecutionServiceSoap {

            public ReportExecutionServiceSoapClientChannel(System.ServiceModel.ClientBase<ReportExecutionServiceSoap> client) : 
                    base(client) {
            }

            public System.IAsyncResult BeginLoadReport(LoadReportRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                // The name must be the contract operation's name, which is the Begin method's name
                // with the Begin prefix removed.
                System.IAsyncResult _result = base.BeginInvoke("LoadReport", _args, callback, asyncState);
                return _result;
            }

            public LoadReportResponse EndLoadReport(System.IAsyncResult result) {
                // The array is empty because the operation has no out or ref parameters to fill.
                object[] _args = new object[0];
                // EndInvoke throws any fault or communication error of the call, including the
                // ReportServerError fault, before the cast happens.
                LoadReportResponse _result = ((LoadReportResponse)(base.EndInvoke("LoadReport", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginLoadReportDefinition(LoadReportDefinitionRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                // Sends the request under the operation name LoadReportDefinition.
                System.IAsyncResult _result = base.BeginInvoke("LoadReportDefinition", _args, callback, asyncState);
                return _result;
            }

            public LoadReportDefinitionResponse EndLoadReportDefinition(System.IAsyncResult result) {
                object[] _args = new object[0];
                LoadReportDefinitionResponse _result = ((LoadReportDefinitionResponse)(base.EndInvoke("LoadReportDefinition", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginSetExecutionCredentials(SetExecutionCredentialsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                // Sends the request under the operation name SetExecutionCredentials.
                System.IAsyncResult _result = base.BeginInvoke("SetExecutionCredentials", _args, callback, asyncState);
                return _result;
            }

            public SetExecutionCredentialsResponse EndSetExecutionCredentials(System.IAsyncResult result) {
                object[] _args = new object[0];
                SetExecutionCredentialsResponse _result = ((SetExecutionCredentialsResponse)(base.EndInvoke("SetExecutionCredentials", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginSetExecutionParameters(SetExecutionParametersRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                // Sends the request under the operation name SetExecutionParameters.
                System.IAsyncResult _result = base.BeginInvoke("SetExecutionParameters", _args, callback, asyncState);
                return _result;
            }

            public SetExecutionParametersResponse EndSetExecutionParameters(System.IAsyncResult result) {
                object[] _args = new object[0];
                SetExecutionParametersResponse _result = ((SetExecutionParametersResponse)(base.EndInvoke("SetExecutionParameters", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginRender(RenderRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                // Sends the request under the operation name Render.
                System.IAsyncResult _result = base.BeginInvoke("Render", _args, callback, asyncState);
                return _result;
            }

            public RenderResponse EndRender(System.IAsyncResult result) {
                object[] _args = new object[0];
                // The cast gives the whole RenderResponse, and the client splits it into its six
                // members.
                RenderResponse _result = ((RenderResponse)(base.EndInvoke("Render", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginListSecureMethods(ListSecureMethodsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                // The array holds the empty request object, and it is still needed as the single
                // message argument.
                System.IAsyncResult _result = base.BeginInvoke("ListSecureMethods", _args, callback, asyncState);
                return _result;
            }

            public ListSecureMethodsResponse EndListSecureMethods(System.IAsyncResult result) {
                object[] _args = new object[0];
                ListSecureMethodsResponse _result = ((ListSecureMethodsResponse)(base.EndInvoke("ListSecureMethods", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginLogonUser(LogonUserRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                // Sends the request under the operation name LogonUser.
                System.IAsyncResult _result = base.BeginInvoke("LogonUser", _args, callback, asyncState);
                return _result;
            }

            public LogonUserResponse EndLogonUser(System.IAsyncResult result) {
                object[] _args = new object[0];
                // The response is an empty message. Its only role is to let EndInvoke throw any
                // fault.
                LogonUserResponse _result = ((LogonUserResponse)(base.EndInvoke("LogonUser", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginLogoff(LogoffRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                // Sends the empty request under the operation name Logoff.
                System.IAsyncResult _result = base.BeginInvoke("Logoff", _args, callback, asyncState);
                return _result;
            }

            public LogoffResponse EndLogoff(System.IAsyncResult result) {
                object[] _args = new object[0];
                // The response is an empty message, as with LogonUser.
                LogoffResponse _result = ((LogoffResponse)(base.EndInvoke("Logoff", _args, result)));
                return _result;
            }
        }
    }
}
