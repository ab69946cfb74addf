// The report server's ReportService2005 service (ReportService2005.asmx of SQL Server Reporting Services) as the client calls it: its client, in the form of Silverlight's generated proxies.
namespace SilverlightSSRS.ReportService {

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ReportingService2005SoapClient : System.ServiceModel.ClientBase<ReportingService2005Soap>, ReportingService2005Soap {

        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginListSecureMethodsDelegate;

        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndListSecureMethodsDelegate;

        private System.Threading.SendOrPostCallback onListSecureMethodsCompletedDelegate;

        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginLogonUserDelegate;

        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndLogonUserDelegate;

        private System.Threading.SendOrPostCallback onLogonUserCompletedDelegate;

        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginLogoffDelegate;

        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndLogoffDelegate;

        private System.Threading.SendOrPostCallback onLogoffCompletedDelegate;

        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginOpenDelegate;

        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndOpenDelegate;

        private System.Threading.SendOrPostCallback onOpenCompletedDelegate;

        private System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate onBeginCloseDelegate;

        private System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate onEndCloseDelegate;

        private System.Threading.SendOrPostCallback onCloseCompletedDelegate;

        public ReportingService2005SoapClient() {
        }

        public ReportingService2005SoapClient(string endpointConfigurationName) :
                base(endpointConfigurationName) {
        }

        public ReportingService2005SoapClient(string endpointConfigurationName, string remoteAddress) :
                base(endpointConfigurationName, remoteAddress) {
        }

        public ReportingService2005SoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) :
                base(endpointConfigurationName, remoteAddress) {
        }

        public ReportingService2005SoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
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

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> OpenCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CloseCompleted;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginListSecureMethods(ListSecureMethodsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginListSecureMethods(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginListSecureMethods(System.AsyncCallback callback, object asyncState) {
            ListSecureMethodsRequest inValue = new ListSecureMethodsRequest();
            return ((ReportingService2005Soap)(this)).BeginListSecureMethods(inValue, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ListSecureMethodsResponse ReportingService2005Soap.EndListSecureMethods(System.IAsyncResult result) {
            return base.Channel.EndListSecureMethods(result);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private string[] EndListSecureMethods(System.IAsyncResult result) {
            ListSecureMethodsResponse retVal = ((ReportingService2005Soap)(this)).EndListSecureMethods(result);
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
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.ListSecureMethodsCompleted(this, new ListSecureMethodsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void ListSecureMethodsAsync() {
            this.ListSecureMethodsAsync(null);
        }

        public void ListSecureMethodsAsync(object userState) {
            if ((this.onBeginListSecureMethodsDelegate == null)) {
                this.onBeginListSecureMethodsDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginListSecureMethods);
            }
            if ((this.onEndListSecureMethodsDelegate == null)) {
                this.onEndListSecureMethodsDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate(this.OnEndListSecureMethods);
            }
            if ((this.onListSecureMethodsCompletedDelegate == null)) {
                this.onListSecureMethodsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnListSecureMethodsCompleted);
            }
            base.InvokeAsync(this.onBeginListSecureMethodsDelegate, null, this.onEndListSecureMethodsDelegate, this.onListSecureMethodsCompletedDelegate, userState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginLogonUser(LogonUserRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLogonUser(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginLogonUser(string userName, string password, string authority, System.AsyncCallback callback, object asyncState) {
            LogonUserRequest inValue = new LogonUserRequest();
            inValue.userName = userName;
            inValue.password = password;
            inValue.authority = authority;
            return ((ReportingService2005Soap)(this)).BeginLogonUser(inValue, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        LogonUserResponse ReportingService2005Soap.EndLogonUser(System.IAsyncResult result) {
            return base.Channel.EndLogonUser(result);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private void EndLogonUser(System.IAsyncResult result) {
            LogonUserResponse retVal = ((ReportingService2005Soap)(this)).EndLogonUser(result);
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
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.LogonUserCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void LogonUserAsync(string userName, string password, string authority) {
            this.LogonUserAsync(userName, password, authority, null);
        }

        public void LogonUserAsync(string userName, string password, string authority, object userState) {
            if ((this.onBeginLogonUserDelegate == null)) {
                this.onBeginLogonUserDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginLogonUser);
            }
            if ((this.onEndLogonUserDelegate == null)) {
                this.onEndLogonUserDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate(this.OnEndLogonUser);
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
        System.IAsyncResult ReportingService2005Soap.BeginLogoff(LogoffRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLogoff(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginLogoff(System.AsyncCallback callback, object asyncState) {
            LogoffRequest inValue = new LogoffRequest();
            return ((ReportingService2005Soap)(this)).BeginLogoff(inValue, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        LogoffResponse ReportingService2005Soap.EndLogoff(System.IAsyncResult result) {
            return base.Channel.EndLogoff(result);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private void EndLogoff(System.IAsyncResult result) {
            LogoffResponse retVal = ((ReportingService2005Soap)(this)).EndLogoff(result);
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
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.LogoffCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void LogoffAsync() {
            this.LogoffAsync(null);
        }

        public void LogoffAsync(object userState) {
            if ((this.onBeginLogoffDelegate == null)) {
                this.onBeginLogoffDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginLogoff);
            }
            if ((this.onEndLogoffDelegate == null)) {
                this.onEndLogoffDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate(this.OnEndLogoff);
            }
            if ((this.onLogoffCompletedDelegate == null)) {
                this.onLogoffCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLogoffCompleted);
            }
            base.InvokeAsync(this.onBeginLogoffDelegate, null, this.onEndLogoffDelegate, this.onLogoffCompletedDelegate, userState);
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
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.OpenCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void OpenAsync() {
            this.OpenAsync(null);
        }

        public void OpenAsync(object userState) {
            if ((this.onBeginOpenDelegate == null)) {
                this.onBeginOpenDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginOpen);
            }
            if ((this.onEndOpenDelegate == null)) {
                this.onEndOpenDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate(this.OnEndOpen);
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
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.CloseCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void CloseAsync() {
            this.CloseAsync(null);
        }

        public void CloseAsync(object userState) {
            if ((this.onBeginCloseDelegate == null)) {
                this.onBeginCloseDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginClose);
            }
            if ((this.onEndCloseDelegate == null)) {
                this.onEndCloseDelegate = new System.ServiceModel.ClientBase<ReportingService2005Soap>.EndOperationDelegate(this.OnEndClose);
            }
            if ((this.onCloseCompletedDelegate == null)) {
                this.onCloseCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCloseCompleted);
            }
            base.InvokeAsync(this.onBeginCloseDelegate, null, this.onEndCloseDelegate, this.onCloseCompletedDelegate, userState);
        }

        protected override ReportingService2005Soap CreateChannel() {
            return new ReportingService2005SoapClientChannel(this);
        }

        private class ReportingService2005SoapClientChannel : System.ServiceModel.ClientBase<ReportingService2005Soap>.ChannelBase<ReportingService2005Soap>, ReportingService2005Soap {

            public ReportingService2005SoapClientChannel(System.ServiceModel.ClientBase<ReportingService2005Soap> client) :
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
        }
    }
}
