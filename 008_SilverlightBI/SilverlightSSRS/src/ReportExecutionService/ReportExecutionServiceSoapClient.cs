// The report server's ReportExecution2005 service (ReportExecution2005.asmx of SQL Server Reporting Services) as the client calls it: its client, in the form of Silverlight's generated proxies.
namespace SilverlightSSRS.ReportExecutionService {

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ReportExecutionServiceSoapClient : System.ServiceModel.ClientBase<ReportExecutionServiceSoap>, ReportExecutionServiceSoap {

        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate onBeginListSecureMethodsDelegate;

        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate onEndListSecureMethodsDelegate;

        private System.Threading.SendOrPostCallback onListSecureMethodsCompletedDelegate;

        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate onBeginLogonUserDelegate;

        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate onEndLogonUserDelegate;

        private System.Threading.SendOrPostCallback onLogonUserCompletedDelegate;

        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate onBeginLogoffDelegate;

        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate onEndLogoffDelegate;

        private System.Threading.SendOrPostCallback onLogoffCompletedDelegate;

        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate onBeginLoadReportDefinitionDelegate;

        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate onEndLoadReportDefinitionDelegate;

        private System.Threading.SendOrPostCallback onLoadReportDefinitionCompletedDelegate;

        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate onBeginRenderDelegate;

        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate onEndRenderDelegate;

        private System.Threading.SendOrPostCallback onRenderCompletedDelegate;

        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate onBeginOpenDelegate;

        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate onEndOpenDelegate;

        private System.Threading.SendOrPostCallback onOpenCompletedDelegate;

        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate onBeginCloseDelegate;

        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate onEndCloseDelegate;

        private System.Threading.SendOrPostCallback onCloseCompletedDelegate;

        public ReportExecutionServiceSoapClient() {
        }

        public ReportExecutionServiceSoapClient(string endpointConfigurationName) :
                base(endpointConfigurationName) {
        }

        public ReportExecutionServiceSoapClient(string endpointConfigurationName, string remoteAddress) :
                base(endpointConfigurationName, remoteAddress) {
        }

        public ReportExecutionServiceSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) :
                base(endpointConfigurationName, remoteAddress) {
        }

        public ReportExecutionServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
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
                    throw new System.InvalidOperationException("Unable to set the CookieContainer. Please make sure the binding contains an" +
                            " HttpCookieContainerBindingElement.");
                }
            }
        }

        public event System.EventHandler<ListSecureMethodsCompletedEventArgs> ListSecureMethodsCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> LogonUserCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> LogoffCompleted;

        public event System.EventHandler<LoadReportDefinitionCompletedEventArgs> LoadReportDefinitionCompleted;

        public event System.EventHandler<RenderCompletedEventArgs> RenderCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> OpenCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CloseCompleted;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportExecutionServiceSoap.BeginListSecureMethods(ListSecureMethodsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginListSecureMethods(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginListSecureMethods(System.AsyncCallback callback, object asyncState) {
            ListSecureMethodsRequest inValue = new ListSecureMethodsRequest();
            return ((ReportExecutionServiceSoap)(this)).BeginListSecureMethods(inValue, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ListSecureMethodsResponse ReportExecutionServiceSoap.EndListSecureMethods(System.IAsyncResult result) {
            return base.Channel.EndListSecureMethods(result);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private string[] EndListSecureMethods(System.IAsyncResult result) {
            ListSecureMethodsResponse retVal = ((ReportExecutionServiceSoap)(this)).EndListSecureMethods(result);
            return retVal.ListSecureMethodsResult;
        }

        private System.IAsyncResult OnBeginListSecureMethods(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginListSecureMethods(callback, asyncState);
        }

        private object[] OnEndListSecureMethods(System.IAsyncResult result) {
            string[] retVal = this.EndListSecureMethods(result);
            return new object[] {
                    retVal};
        }

        private void OnListSecureMethodsCompleted(object state) {
            if ((this.ListSecureMethodsCompleted != null)) {
                System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ListSecureMethodsCompleted(this, new ListSecureMethodsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void ListSecureMethodsAsync() {
            this.ListSecureMethodsAsync(null);
        }

        public void ListSecureMethodsAsync(object userState) {
            if ((this.onBeginListSecureMethodsDelegate == null)) {
                this.onBeginListSecureMethodsDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate(this.OnBeginListSecureMethods);
            }
            if ((this.onEndListSecureMethodsDelegate == null)) {
                this.onEndListSecureMethodsDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate(this.OnEndListSecureMethods);
            }
            if ((this.onListSecureMethodsCompletedDelegate == null)) {
                this.onListSecureMethodsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnListSecureMethodsCompleted);
            }
            base.InvokeAsync(this.onBeginListSecureMethodsDelegate, null, this.onEndListSecureMethodsDelegate, this.onListSecureMethodsCompletedDelegate, userState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportExecutionServiceSoap.BeginLogonUser(LogonUserRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLogonUser(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginLogonUser(string userName, string password, string authority, System.AsyncCallback callback, object asyncState) {
            LogonUserRequest inValue = new LogonUserRequest();
            inValue.userName = userName;
            inValue.password = password;
            inValue.authority = authority;
            return ((ReportExecutionServiceSoap)(this)).BeginLogonUser(inValue, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        LogonUserResponse ReportExecutionServiceSoap.EndLogonUser(System.IAsyncResult result) {
            return base.Channel.EndLogonUser(result);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private void EndLogonUser(System.IAsyncResult result) {
            LogonUserResponse retVal = ((ReportExecutionServiceSoap)(this)).EndLogonUser(result);
        }

        private System.IAsyncResult OnBeginLogonUser(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string userName = ((string)(inValues[0]));
            string password = ((string)(inValues[1]));
            string authority = ((string)(inValues[2]));
            return this.BeginLogonUser(userName, password, authority, callback, asyncState);
        }

        private object[] OnEndLogonUser(System.IAsyncResult result) {
            this.EndLogonUser(result);
            return null;
        }

        private void OnLogonUserCompleted(object state) {
            if ((this.LogonUserCompleted != null)) {
                System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.LogonUserCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void LogonUserAsync(string userName, string password, string authority) {
            this.LogonUserAsync(userName, password, authority, null);
        }

        public void LogonUserAsync(string userName, string password, string authority, object userState) {
            if ((this.onBeginLogonUserDelegate == null)) {
                this.onBeginLogonUserDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate(this.OnBeginLogonUser);
            }
            if ((this.onEndLogonUserDelegate == null)) {
                this.onEndLogonUserDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate(this.OnEndLogonUser);
            }
            if ((this.onLogonUserCompletedDelegate == null)) {
                this.onLogonUserCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLogonUserCompleted);
            }
            base.InvokeAsync(this.onBeginLogonUserDelegate, new object[] {
                        userName,
                        password,
                        authority}, this.onEndLogonUserDelegate, this.onLogonUserCompletedDelegate, userState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportExecutionServiceSoap.BeginLogoff(LogoffRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLogoff(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginLogoff(System.AsyncCallback callback, object asyncState) {
            LogoffRequest inValue = new LogoffRequest();
            return ((ReportExecutionServiceSoap)(this)).BeginLogoff(inValue, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        LogoffResponse ReportExecutionServiceSoap.EndLogoff(System.IAsyncResult result) {
            return base.Channel.EndLogoff(result);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private void EndLogoff(System.IAsyncResult result) {
            LogoffResponse retVal = ((ReportExecutionServiceSoap)(this)).EndLogoff(result);
        }

        private System.IAsyncResult OnBeginLogoff(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginLogoff(callback, asyncState);
        }

        private object[] OnEndLogoff(System.IAsyncResult result) {
            this.EndLogoff(result);
            return null;
        }

        private void OnLogoffCompleted(object state) {
            if ((this.LogoffCompleted != null)) {
                System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.LogoffCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void LogoffAsync() {
            this.LogoffAsync(null);
        }

        public void LogoffAsync(object userState) {
            if ((this.onBeginLogoffDelegate == null)) {
                this.onBeginLogoffDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate(this.OnBeginLogoff);
            }
            if ((this.onEndLogoffDelegate == null)) {
                this.onEndLogoffDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate(this.OnEndLogoff);
            }
            if ((this.onLogoffCompletedDelegate == null)) {
                this.onLogoffCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLogoffCompleted);
            }
            base.InvokeAsync(this.onBeginLogoffDelegate, null, this.onEndLogoffDelegate, this.onLogoffCompletedDelegate, userState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportExecutionServiceSoap.BeginLoadReportDefinition(LoadReportDefinitionRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadReportDefinition(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginLoadReportDefinition(byte[] Definition, System.AsyncCallback callback, object asyncState) {
            LoadReportDefinitionRequest inValue = new LoadReportDefinitionRequest();
            inValue.Definition = Definition;
            return ((ReportExecutionServiceSoap)(this)).BeginLoadReportDefinition(inValue, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        LoadReportDefinitionResponse ReportExecutionServiceSoap.EndLoadReportDefinition(System.IAsyncResult result) {
            return base.Channel.EndLoadReportDefinition(result);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private ExecutionInfo EndLoadReportDefinition(System.IAsyncResult result, out Warning[] warnings) {
            LoadReportDefinitionResponse retVal = ((ReportExecutionServiceSoap)(this)).EndLoadReportDefinition(result);
            warnings = retVal.warnings;
            return retVal.executionInfo;
        }

        private System.IAsyncResult OnBeginLoadReportDefinition(object[] inValues, System.AsyncCallback callback, object asyncState) {
            byte[] Definition = ((byte[])(inValues[0]));
            return this.BeginLoadReportDefinition(Definition, callback, asyncState);
        }

        private object[] OnEndLoadReportDefinition(System.IAsyncResult result) {
            Warning[] warnings = base.GetDefaultValueForInitialization<Warning[]>();
            ExecutionInfo retVal = this.EndLoadReportDefinition(result, out warnings);
            return new object[] {
                    warnings,
                    retVal};
        }

        private void OnLoadReportDefinitionCompleted(object state) {
            if ((this.LoadReportDefinitionCompleted != null)) {
                System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadReportDefinitionCompleted(this, new LoadReportDefinitionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void LoadReportDefinitionAsync(byte[] Definition) {
            this.LoadReportDefinitionAsync(Definition, null);
        }

        public void LoadReportDefinitionAsync(byte[] Definition, object userState) {
            if ((this.onBeginLoadReportDefinitionDelegate == null)) {
                this.onBeginLoadReportDefinitionDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate(this.OnBeginLoadReportDefinition);
            }
            if ((this.onEndLoadReportDefinitionDelegate == null)) {
                this.onEndLoadReportDefinitionDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate(this.OnEndLoadReportDefinition);
            }
            if ((this.onLoadReportDefinitionCompletedDelegate == null)) {
                this.onLoadReportDefinitionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadReportDefinitionCompleted);
            }
            base.InvokeAsync(this.onBeginLoadReportDefinitionDelegate, new object[] {
                        Definition}, this.onEndLoadReportDefinitionDelegate, this.onLoadReportDefinitionCompletedDelegate, userState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportExecutionServiceSoap.BeginRender(RenderRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRender(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginRender(string Format, string DeviceInfo, System.AsyncCallback callback, object asyncState) {
            RenderRequest inValue = new RenderRequest();
            inValue.Format = Format;
            inValue.DeviceInfo = DeviceInfo;
            return ((ReportExecutionServiceSoap)(this)).BeginRender(inValue, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RenderResponse ReportExecutionServiceSoap.EndRender(System.IAsyncResult result) {
            return base.Channel.EndRender(result);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private byte[] EndRender(System.IAsyncResult result, out string Extension, out string MimeType, out string Encoding, out Warning[] Warnings, out string[] StreamIds) {
            RenderResponse retVal = ((ReportExecutionServiceSoap)(this)).EndRender(result);
            Extension = retVal.Extension;
            MimeType = retVal.MimeType;
            Encoding = retVal.Encoding;
            Warnings = retVal.Warnings;
            StreamIds = retVal.StreamIds;
            return retVal.Result;
        }

        private System.IAsyncResult OnBeginRender(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Format = ((string)(inValues[0]));
            string DeviceInfo = ((string)(inValues[1]));
            return this.BeginRender(Format, DeviceInfo, callback, asyncState);
        }

        private object[] OnEndRender(System.IAsyncResult result) {
            string Extension = base.GetDefaultValueForInitialization<string>();
            string MimeType = base.GetDefaultValueForInitialization<string>();
            string Encoding = base.GetDefaultValueForInitialization<string>();
            Warning[] Warnings = base.GetDefaultValueForInitialization<Warning[]>();
            string[] StreamIds = base.GetDefaultValueForInitialization<string[]>();
            byte[] retVal = this.EndRender(result, out Extension, out MimeType, out Encoding, out Warnings, out StreamIds);
            return new object[] {
                    Extension,
                    MimeType,
                    Encoding,
                    Warnings,
                    StreamIds,
                    retVal};
        }

        private void OnRenderCompleted(object state) {
            if ((this.RenderCompleted != null)) {
                System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.RenderCompleted(this, new RenderCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void RenderAsync(string Format, string DeviceInfo) {
            this.RenderAsync(Format, DeviceInfo, null);
        }

        public void RenderAsync(string Format, string DeviceInfo, object userState) {
            if ((this.onBeginRenderDelegate == null)) {
                this.onBeginRenderDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate(this.OnBeginRender);
            }
            if ((this.onEndRenderDelegate == null)) {
                this.onEndRenderDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate(this.OnEndRender);
            }
            if ((this.onRenderCompletedDelegate == null)) {
                this.onRenderCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRenderCompleted);
            }
            base.InvokeAsync(this.onBeginRenderDelegate, new object[] {
                        Format,
                        DeviceInfo}, this.onEndRenderDelegate, this.onRenderCompletedDelegate, userState);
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
                System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.OpenCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void OpenAsync() {
            this.OpenAsync(null);
        }

        public void OpenAsync(object userState) {
            if ((this.onBeginOpenDelegate == null)) {
                this.onBeginOpenDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate(this.OnBeginOpen);
            }
            if ((this.onEndOpenDelegate == null)) {
                this.onEndOpenDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate(this.OnEndOpen);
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
                System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.CloseCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void CloseAsync() {
            this.CloseAsync(null);
        }

        public void CloseAsync(object userState) {
            if ((this.onBeginCloseDelegate == null)) {
                this.onBeginCloseDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate(this.OnBeginClose);
            }
            if ((this.onEndCloseDelegate == null)) {
                this.onEndCloseDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate(this.OnEndClose);
            }
            if ((this.onCloseCompletedDelegate == null)) {
                this.onCloseCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCloseCompleted);
            }
            base.InvokeAsync(this.onBeginCloseDelegate, null, this.onEndCloseDelegate, this.onCloseCompletedDelegate, userState);
        }

        protected override ReportExecutionServiceSoap CreateChannel() {
            return new ReportExecutionServiceSoapClientChannel(this);
        }

        private class ReportExecutionServiceSoapClientChannel : System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.ChannelBase<ReportExecutionServiceSoap>, ReportExecutionServiceSoap {

            public ReportExecutionServiceSoapClientChannel(System.ServiceModel.ClientBase<ReportExecutionServiceSoap> client) :
                    base(client) {
            }

            public System.IAsyncResult BeginListSecureMethods(ListSecureMethodsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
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
                System.IAsyncResult _result = base.BeginInvoke("LogonUser", _args, callback, asyncState);
                return _result;
            }

            public LogonUserResponse EndLogonUser(System.IAsyncResult result) {
                object[] _args = new object[0];
                LogonUserResponse _result = ((LogonUserResponse)(base.EndInvoke("LogonUser", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginLogoff(LogoffRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("Logoff", _args, callback, asyncState);
                return _result;
            }

            public LogoffResponse EndLogoff(System.IAsyncResult result) {
                object[] _args = new object[0];
                LogoffResponse _result = ((LogoffResponse)(base.EndInvoke("Logoff", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginLoadReportDefinition(LoadReportDefinitionRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("LoadReportDefinition", _args, callback, asyncState);
                return _result;
            }

            public LoadReportDefinitionResponse EndLoadReportDefinition(System.IAsyncResult result) {
                object[] _args = new object[0];
                LoadReportDefinitionResponse _result = ((LoadReportDefinitionResponse)(base.EndInvoke("LoadReportDefinition", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginRender(RenderRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("Render", _args, callback, asyncState);
                return _result;
            }

            public RenderResponse EndRender(System.IAsyncResult result) {
                object[] _args = new object[0];
                RenderResponse _result = ((RenderResponse)(base.EndInvoke("Render", _args, result)));
                return _result;
            }
        }
    }
}
