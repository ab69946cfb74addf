namespace SilverlightBI.RoleService {
    using System;

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class RoleServiceSoapClient : System.ServiceModel.ClientBase<RoleServiceSoap>, RoleServiceSoap {
        
        private System.ServiceModel.ClientBase<RoleServiceSoap>.BeginOperationDelegate onBeginGetRolesForCurrentUserDelegate;
        
        private System.ServiceModel.ClientBase<RoleServiceSoap>.EndOperationDelegate onEndGetRolesForCurrentUserDelegate;
        
        private System.Threading.SendOrPostCallback onGetRolesForCurrentUserCompletedDelegate;
        
        private System.ServiceModel.ClientBase<RoleServiceSoap>.BeginOperationDelegate onBeginIsCurrentUserInRoleDelegate;
        
        private System.ServiceModel.ClientBase<RoleServiceSoap>.EndOperationDelegate onEndIsCurrentUserInRoleDelegate;
        
        private System.Threading.SendOrPostCallback onIsCurrentUserInRoleCompletedDelegate;
        
        private System.ServiceModel.ClientBase<RoleServiceSoap>.BeginOperationDelegate onBeginOpenDelegate;
        
        private System.ServiceModel.ClientBase<RoleServiceSoap>.EndOperationDelegate onEndOpenDelegate;
        
        private System.Threading.SendOrPostCallback onOpenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<RoleServiceSoap>.BeginOperationDelegate onBeginCloseDelegate;
        
        private System.ServiceModel.ClientBase<RoleServiceSoap>.EndOperationDelegate onEndCloseDelegate;
        
        private System.Threading.SendOrPostCallback onCloseCompletedDelegate;
        
        public RoleServiceSoapClient() {
        }
        
        public RoleServiceSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public RoleServiceSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public RoleServiceSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public RoleServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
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
        
        public event System.EventHandler<GetRolesForCurrentUserCompletedEventArgs> GetRolesForCurrentUserCompleted;
        
        public event System.EventHandler<IsCurrentUserInRoleCompletedEventArgs> IsCurrentUserInRoleCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> OpenCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CloseCompleted;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult RoleServiceSoap.BeginGetRolesForCurrentUser(GetRolesForCurrentUserRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetRolesForCurrentUser(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetRolesForCurrentUser(System.AsyncCallback callback, object asyncState) {
            GetRolesForCurrentUserRequest inValue = new GetRolesForCurrentUserRequest();
            inValue.Body = new GetRolesForCurrentUserRequestBody();
            return ((RoleServiceSoap)(this)).BeginGetRolesForCurrentUser(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetRolesForCurrentUserResponse RoleServiceSoap.EndGetRolesForCurrentUser(System.IAsyncResult result) {
            return base.Channel.EndGetRolesForCurrentUser(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private ArrayOfString EndGetRolesForCurrentUser(System.IAsyncResult result, out string Message) {
            GetRolesForCurrentUserResponse retVal = ((RoleServiceSoap)(this)).EndGetRolesForCurrentUser(result);
            Message = retVal.Body.Message;
            return retVal.Body.GetRolesForCurrentUserResult;
        }
        
        private System.IAsyncResult OnBeginGetRolesForCurrentUser(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetRolesForCurrentUser(callback, asyncState);
        }
        
        private object[] OnEndGetRolesForCurrentUser(System.IAsyncResult result) {
            string message = base.GetDefaultValueForInitialization<string>();
            ArrayOfString retVal = this.EndGetRolesForCurrentUser(result, out message);
            return new object[] {
                    message,
                    retVal};
        }
        
        private void OnGetRolesForCurrentUserCompleted(object state) {
            if ((this.GetRolesForCurrentUserCompleted != null)) {
                System.ServiceModel.ClientBase<RoleServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RoleServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetRolesForCurrentUserCompleted(this, new GetRolesForCurrentUserCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetRolesForCurrentUserAsync() {
            this.GetRolesForCurrentUserAsync(null);
        }
        
        public void GetRolesForCurrentUserAsync(object userState) {
            if ((this.onBeginGetRolesForCurrentUserDelegate == null)) {
                this.onBeginGetRolesForCurrentUserDelegate = new System.ServiceModel.ClientBase<RoleServiceSoap>.BeginOperationDelegate(this.OnBeginGetRolesForCurrentUser);
            }
            if ((this.onEndGetRolesForCurrentUserDelegate == null)) {
                this.onEndGetRolesForCurrentUserDelegate = new System.ServiceModel.ClientBase<RoleServiceSoap>.EndOperationDelegate(this.OnEndGetRolesForCurrentUser);
            }
            if ((this.onGetRolesForCurrentUserCompletedDelegate == null)) {
                this.onGetRolesForCurrentUserCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetRolesForCurrentUserCompleted);
            }
            base.InvokeAsync(this.onBeginGetRolesForCurrentUserDelegate, null, this.onEndGetRolesForCurrentUserDelegate, this.onGetRolesForCurrentUserCompletedDelegate, userState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult RoleServiceSoap.BeginIsCurrentUserInRole(IsCurrentUserInRoleRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginIsCurrentUserInRole(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginIsCurrentUserInRole(string role, System.AsyncCallback callback, object asyncState) {
            IsCurrentUserInRoleRequest inValue = new IsCurrentUserInRoleRequest();
            inValue.Body = new IsCurrentUserInRoleRequestBody();
            inValue.Body.role = role;
            return ((RoleServiceSoap)(this)).BeginIsCurrentUserInRole(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        IsCurrentUserInRoleResponse RoleServiceSoap.EndIsCurrentUserInRole(System.IAsyncResult result) {
            return base.Channel.EndIsCurrentUserInRole(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool EndIsCurrentUserInRole(System.IAsyncResult result, out string Message) {
            IsCurrentUserInRoleResponse retVal = ((RoleServiceSoap)(this)).EndIsCurrentUserInRole(result);
            Message = retVal.Body.Message;
            return retVal.Body.IsCurrentUserInRoleResult;
        }
        
        private System.IAsyncResult OnBeginIsCurrentUserInRole(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string role = ((string)(inValues[0]));
            return this.BeginIsCurrentUserInRole(role, callback, asyncState);
        }
        
        private object[] OnEndIsCurrentUserInRole(System.IAsyncResult result) {
            string message = base.GetDefaultValueForInitialization<string>();
            bool retVal = this.EndIsCurrentUserInRole(result, out message);
            return new object[] {
                    message,
                    retVal};
        }
        
        private void OnIsCurrentUserInRoleCompleted(object state) {
            if ((this.IsCurrentUserInRoleCompleted != null)) {
                System.ServiceModel.ClientBase<RoleServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RoleServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.IsCurrentUserInRoleCompleted(this, new IsCurrentUserInRoleCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void IsCurrentUserInRoleAsync(string role) {
            this.IsCurrentUserInRoleAsync(role, null);
        }
        
        public void IsCurrentUserInRoleAsync(string role, object userState) {
            if ((this.onBeginIsCurrentUserInRoleDelegate == null)) {
                this.onBeginIsCurrentUserInRoleDelegate = new System.ServiceModel.ClientBase<RoleServiceSoap>.BeginOperationDelegate(this.OnBeginIsCurrentUserInRole);
            }
            if ((this.onEndIsCurrentUserInRoleDelegate == null)) {
                this.onEndIsCurrentUserInRoleDelegate = new System.ServiceModel.ClientBase<RoleServiceSoap>.EndOperationDelegate(this.OnEndIsCurrentUserInRole);
            }
            if ((this.onIsCurrentUserInRoleCompletedDelegate == null)) {
                this.onIsCurrentUserInRoleCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnIsCurrentUserInRoleCompleted);
            }
            base.InvokeAsync(this.onBeginIsCurrentUserInRoleDelegate, new object[] {
                        role}, this.onEndIsCurrentUserInRoleDelegate, this.onIsCurrentUserInRoleCompletedDelegate, userState);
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
                System.ServiceModel.ClientBase<RoleServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RoleServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.OpenCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void OpenAsync() {
            this.OpenAsync(null);
        }
        
        public void OpenAsync(object userState) {
            if ((this.onBeginOpenDelegate == null)) {
                this.onBeginOpenDelegate = new System.ServiceModel.ClientBase<RoleServiceSoap>.BeginOperationDelegate(this.OnBeginOpen);
            }
            if ((this.onEndOpenDelegate == null)) {
                this.onEndOpenDelegate = new System.ServiceModel.ClientBase<RoleServiceSoap>.EndOperationDelegate(this.OnEndOpen);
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
                System.ServiceModel.ClientBase<RoleServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<RoleServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.CloseCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CloseAsync() {
            this.CloseAsync(null);
        }
        
        public void CloseAsync(object userState) {
            if ((this.onBeginCloseDelegate == null)) {
                this.onBeginCloseDelegate = new System.ServiceModel.ClientBase<RoleServiceSoap>.BeginOperationDelegate(this.OnBeginClose);
            }
            if ((this.onEndCloseDelegate == null)) {
                this.onEndCloseDelegate = new System.ServiceModel.ClientBase<RoleServiceSoap>.EndOperationDelegate(this.OnEndClose);
            }
            if ((this.onCloseCompletedDelegate == null)) {
                this.onCloseCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCloseCompleted);
            }
            base.InvokeAsync(this.onBeginCloseDelegate, null, this.onEndCloseDelegate, this.onCloseCompletedDelegate, userState);
        }
        
        protected override RoleServiceSoap CreateChannel() {
            return new RoleServiceSoapClientChannel(this);
        }
        
        private class RoleServiceSoapClientChannel : System.ServiceModel.ClientBase<RoleServiceSoap>.ChannelBase<RoleServiceSoap>, RoleServiceSoap {
            
            public RoleServiceSoapClientChannel(System.ServiceModel.ClientBase<RoleServiceSoap> client) : 
                    base(client) {
            }
            
            public System.IAsyncResult BeginGetRolesForCurrentUser(GetRolesForCurrentUserRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetRolesForCurrentUser", _args, callback, asyncState);
                return _result;
            }
            
            public GetRolesForCurrentUserResponse EndGetRolesForCurrentUser(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetRolesForCurrentUserResponse _result = ((GetRolesForCurrentUserResponse)(base.EndInvoke("GetRolesForCurrentUser", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginIsCurrentUserInRole(IsCurrentUserInRoleRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("IsCurrentUserInRole", _args, callback, asyncState);
                return _result;
            }
            
            public IsCurrentUserInRoleResponse EndIsCurrentUserInRole(System.IAsyncResult result) {
                object[] _args = new object[0];
                IsCurrentUserInRoleResponse _result = ((IsCurrentUserInRoleResponse)(base.EndInvoke("IsCurrentUserInRole", _args, result)));
                return _result;
            }
        }
    }
}
