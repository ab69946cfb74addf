// The AuthenticationService client of the portal's Services/AuthenticationService.asmx, in the form of
// the other generated proxies of this folder (the interface is AuthenticationServiceSoap.cs).
namespace SilverlightBI.AuthenticationService {

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class AuthenticationServiceSoapClient : System.ServiceModel.ClientBase<AuthenticationServiceSoap>, AuthenticationServiceSoap {

        private System.ServiceModel.ClientBase<AuthenticationServiceSoap>.BeginOperationDelegate onBeginLoginDelegate;

        private System.ServiceModel.ClientBase<AuthenticationServiceSoap>.EndOperationDelegate onEndLoginDelegate;

        private System.Threading.SendOrPostCallback onLoginCompletedDelegate;

        private System.ServiceModel.ClientBase<AuthenticationServiceSoap>.BeginOperationDelegate onBeginLogoutDelegate;

        private System.ServiceModel.ClientBase<AuthenticationServiceSoap>.EndOperationDelegate onEndLogoutDelegate;

        private System.Threading.SendOrPostCallback onLogoutCompletedDelegate;

        private System.ServiceModel.ClientBase<AuthenticationServiceSoap>.BeginOperationDelegate onBeginIsLoggedInDelegate;

        private System.ServiceModel.ClientBase<AuthenticationServiceSoap>.EndOperationDelegate onEndIsLoggedInDelegate;

        private System.Threading.SendOrPostCallback onIsLoggedInCompletedDelegate;

        private System.ServiceModel.ClientBase<AuthenticationServiceSoap>.BeginOperationDelegate onBeginValidateUserDelegate;

        private System.ServiceModel.ClientBase<AuthenticationServiceSoap>.EndOperationDelegate onEndValidateUserDelegate;

        private System.Threading.SendOrPostCallback onValidateUserCompletedDelegate;

        private System.ServiceModel.ClientBase<AuthenticationServiceSoap>.BeginOperationDelegate onBeginOpenDelegate;

        private System.ServiceModel.ClientBase<AuthenticationServiceSoap>.EndOperationDelegate onEndOpenDelegate;

        private System.Threading.SendOrPostCallback onOpenCompletedDelegate;

        private System.ServiceModel.ClientBase<AuthenticationServiceSoap>.BeginOperationDelegate onBeginCloseDelegate;

        private System.ServiceModel.ClientBase<AuthenticationServiceSoap>.EndOperationDelegate onEndCloseDelegate;

        private System.Threading.SendOrPostCallback onCloseCompletedDelegate;

        public AuthenticationServiceSoapClient() {
        }

        public AuthenticationServiceSoapClient(string endpointConfigurationName) :
                base(endpointConfigurationName) {
        }

        public AuthenticationServiceSoapClient(string endpointConfigurationName, string remoteAddress) :
                base(endpointConfigurationName, remoteAddress) {
        }

        public AuthenticationServiceSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) :
                base(endpointConfigurationName, remoteAddress) {
        }

        public AuthenticationServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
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

        public event System.EventHandler<LoginCompletedEventArgs> LoginCompleted;

        public event System.EventHandler<LogoutCompletedEventArgs> LogoutCompleted;

        public event System.EventHandler<IsLoggedInCompletedEventArgs> IsLoggedInCompleted;

        public event System.EventHandler<ValidateUserCompletedEventArgs> ValidateUserCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> OpenCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CloseCompleted;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult AuthenticationServiceSoap.BeginLogin(LoginRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLogin(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginLogin(string username, string password, string customCredential, bool isPersistent, System.AsyncCallback callback, object asyncState) {
            LoginRequest inValue = new LoginRequest();
            inValue.Body = new LoginRequestBody();
            inValue.Body.username = username;
            inValue.Body.password = password;
            inValue.Body.customCredential = customCredential;
            inValue.Body.isPersistent = isPersistent;
            return ((AuthenticationServiceSoap)(this)).BeginLogin(inValue, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        LoginResponse AuthenticationServiceSoap.EndLogin(System.IAsyncResult result) {
            return base.Channel.EndLogin(result);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool EndLogin(System.IAsyncResult result, out string Message) {
            LoginResponse retVal = ((AuthenticationServiceSoap)(this)).EndLogin(result);
            Message = retVal.Body.Message;
            return retVal.Body.LoginResult;
        }

        private System.IAsyncResult OnBeginLogin(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string username = ((string)(inValues[0]));
            string password = ((string)(inValues[1]));
            string customCredential = ((string)(inValues[2]));
            bool isPersistent = ((bool)(inValues[3]));
            return this.BeginLogin(username, password, customCredential, isPersistent, callback, asyncState);
        }

        private object[] OnEndLogin(System.IAsyncResult result) {
            string Message = base.GetDefaultValueForInitialization<string>();
            bool retVal = this.EndLogin(result, out Message);
            return new object[] {
                    Message,
                    retVal};
        }

        private void OnLoginCompleted(object state) {
            if ((this.LoginCompleted != null)) {
                System.ServiceModel.ClientBase<AuthenticationServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<AuthenticationServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.LoginCompleted(this, new LoginCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void LoginAsync(string username, string password, string customCredential, bool isPersistent) {
            this.LoginAsync(username, password, customCredential, isPersistent, null);
        }

        public void LoginAsync(string username, string password, string customCredential, bool isPersistent, object userState) {
            if ((this.onBeginLoginDelegate == null)) {
                this.onBeginLoginDelegate = new System.ServiceModel.ClientBase<AuthenticationServiceSoap>.BeginOperationDelegate(this.OnBeginLogin);
            }
            if ((this.onEndLoginDelegate == null)) {
                this.onEndLoginDelegate = new System.ServiceModel.ClientBase<AuthenticationServiceSoap>.EndOperationDelegate(this.OnEndLogin);
            }
            if ((this.onLoginCompletedDelegate == null)) {
                this.onLoginCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoginCompleted);
            }
            base.InvokeAsync(this.onBeginLoginDelegate, new object[] {
                        username,
                        password,
                        customCredential,
                        isPersistent}, this.onEndLoginDelegate, this.onLoginCompletedDelegate, userState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult AuthenticationServiceSoap.BeginLogout(LogoutRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLogout(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginLogout(System.AsyncCallback callback, object asyncState) {
            LogoutRequest inValue = new LogoutRequest();
            inValue.Body = new LogoutRequestBody();
            return ((AuthenticationServiceSoap)(this)).BeginLogout(inValue, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        LogoutResponse AuthenticationServiceSoap.EndLogout(System.IAsyncResult result) {
            return base.Channel.EndLogout(result);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool EndLogout(System.IAsyncResult result, out string Message) {
            LogoutResponse retVal = ((AuthenticationServiceSoap)(this)).EndLogout(result);
            Message = retVal.Body.Message;
            return retVal.Body.LogoutResult;
        }

        private System.IAsyncResult OnBeginLogout(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginLogout(callback, asyncState);
        }

        private object[] OnEndLogout(System.IAsyncResult result) {
            string Message = base.GetDefaultValueForInitialization<string>();
            bool retVal = this.EndLogout(result, out Message);
            return new object[] {
                    Message,
                    retVal};
        }

        private void OnLogoutCompleted(object state) {
            if ((this.LogoutCompleted != null)) {
                System.ServiceModel.ClientBase<AuthenticationServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<AuthenticationServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.LogoutCompleted(this, new LogoutCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void LogoutAsync() {
            this.LogoutAsync(null);
        }

        public void LogoutAsync(object userState) {
            if ((this.onBeginLogoutDelegate == null)) {
                this.onBeginLogoutDelegate = new System.ServiceModel.ClientBase<AuthenticationServiceSoap>.BeginOperationDelegate(this.OnBeginLogout);
            }
            if ((this.onEndLogoutDelegate == null)) {
                this.onEndLogoutDelegate = new System.ServiceModel.ClientBase<AuthenticationServiceSoap>.EndOperationDelegate(this.OnEndLogout);
            }
            if ((this.onLogoutCompletedDelegate == null)) {
                this.onLogoutCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLogoutCompleted);
            }
            base.InvokeAsync(this.onBeginLogoutDelegate, null, this.onEndLogoutDelegate, this.onLogoutCompletedDelegate, userState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult AuthenticationServiceSoap.BeginIsLoggedIn(IsLoggedInRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginIsLoggedIn(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginIsLoggedIn(System.AsyncCallback callback, object asyncState) {
            IsLoggedInRequest inValue = new IsLoggedInRequest();
            inValue.Body = new IsLoggedInRequestBody();
            return ((AuthenticationServiceSoap)(this)).BeginIsLoggedIn(inValue, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        IsLoggedInResponse AuthenticationServiceSoap.EndIsLoggedIn(System.IAsyncResult result) {
            return base.Channel.EndIsLoggedIn(result);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool EndIsLoggedIn(System.IAsyncResult result, out string Message) {
            IsLoggedInResponse retVal = ((AuthenticationServiceSoap)(this)).EndIsLoggedIn(result);
            Message = retVal.Body.Message;
            return retVal.Body.IsLoggedInResult;
        }

        private System.IAsyncResult OnBeginIsLoggedIn(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginIsLoggedIn(callback, asyncState);
        }

        private object[] OnEndIsLoggedIn(System.IAsyncResult result) {
            string Message = base.GetDefaultValueForInitialization<string>();
            bool retVal = this.EndIsLoggedIn(result, out Message);
            return new object[] {
                    Message,
                    retVal};
        }

        private void OnIsLoggedInCompleted(object state) {
            if ((this.IsLoggedInCompleted != null)) {
                System.ServiceModel.ClientBase<AuthenticationServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<AuthenticationServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.IsLoggedInCompleted(this, new IsLoggedInCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void IsLoggedInAsync() {
            this.IsLoggedInAsync(null);
        }

        public void IsLoggedInAsync(object userState) {
            if ((this.onBeginIsLoggedInDelegate == null)) {
                this.onBeginIsLoggedInDelegate = new System.ServiceModel.ClientBase<AuthenticationServiceSoap>.BeginOperationDelegate(this.OnBeginIsLoggedIn);
            }
            if ((this.onEndIsLoggedInDelegate == null)) {
                this.onEndIsLoggedInDelegate = new System.ServiceModel.ClientBase<AuthenticationServiceSoap>.EndOperationDelegate(this.OnEndIsLoggedIn);
            }
            if ((this.onIsLoggedInCompletedDelegate == null)) {
                this.onIsLoggedInCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnIsLoggedInCompleted);
            }
            base.InvokeAsync(this.onBeginIsLoggedInDelegate, null, this.onEndIsLoggedInDelegate, this.onIsLoggedInCompletedDelegate, userState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult AuthenticationServiceSoap.BeginValidateUser(ValidateUserRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginValidateUser(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginValidateUser(string username, string password, string customCredential, System.AsyncCallback callback, object asyncState) {
            ValidateUserRequest inValue = new ValidateUserRequest();
            inValue.Body = new ValidateUserRequestBody();
            inValue.Body.username = username;
            inValue.Body.password = password;
            inValue.Body.customCredential = customCredential;
            return ((AuthenticationServiceSoap)(this)).BeginValidateUser(inValue, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ValidateUserResponse AuthenticationServiceSoap.EndValidateUser(System.IAsyncResult result) {
            return base.Channel.EndValidateUser(result);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool EndValidateUser(System.IAsyncResult result, out string Message) {
            ValidateUserResponse retVal = ((AuthenticationServiceSoap)(this)).EndValidateUser(result);
            Message = retVal.Body.Message;
            return retVal.Body.ValidateUserResult;
        }

        private System.IAsyncResult OnBeginValidateUser(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string username = ((string)(inValues[0]));
            string password = ((string)(inValues[1]));
            string customCredential = ((string)(inValues[2]));
            return this.BeginValidateUser(username, password, customCredential, callback, asyncState);
        }

        private object[] OnEndValidateUser(System.IAsyncResult result) {
            string Message = base.GetDefaultValueForInitialization<string>();
            bool retVal = this.EndValidateUser(result, out Message);
            return new object[] {
                    Message,
                    retVal};
        }

        private void OnValidateUserCompleted(object state) {
            if ((this.ValidateUserCompleted != null)) {
                System.ServiceModel.ClientBase<AuthenticationServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<AuthenticationServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ValidateUserCompleted(this, new ValidateUserCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void ValidateUserAsync(string username, string password, string customCredential) {
            this.ValidateUserAsync(username, password, customCredential, null);
        }

        public void ValidateUserAsync(string username, string password, string customCredential, object userState) {
            if ((this.onBeginValidateUserDelegate == null)) {
                this.onBeginValidateUserDelegate = new System.ServiceModel.ClientBase<AuthenticationServiceSoap>.BeginOperationDelegate(this.OnBeginValidateUser);
            }
            if ((this.onEndValidateUserDelegate == null)) {
                this.onEndValidateUserDelegate = new System.ServiceModel.ClientBase<AuthenticationServiceSoap>.EndOperationDelegate(this.OnEndValidateUser);
            }
            if ((this.onValidateUserCompletedDelegate == null)) {
                this.onValidateUserCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnValidateUserCompleted);
            }
            base.InvokeAsync(this.onBeginValidateUserDelegate, new object[] {
                        username,
                        password,
                        customCredential}, this.onEndValidateUserDelegate, this.onValidateUserCompletedDelegate, userState);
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
                System.ServiceModel.ClientBase<AuthenticationServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<AuthenticationServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.OpenCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void OpenAsync() {
            this.OpenAsync(null);
        }

        public void OpenAsync(object userState) {
            if ((this.onBeginOpenDelegate == null)) {
                this.onBeginOpenDelegate = new System.ServiceModel.ClientBase<AuthenticationServiceSoap>.BeginOperationDelegate(this.OnBeginOpen);
            }
            if ((this.onEndOpenDelegate == null)) {
                this.onEndOpenDelegate = new System.ServiceModel.ClientBase<AuthenticationServiceSoap>.EndOperationDelegate(this.OnEndOpen);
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
                System.ServiceModel.ClientBase<AuthenticationServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<AuthenticationServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.CloseCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void CloseAsync() {
            this.CloseAsync(null);
        }

        public void CloseAsync(object userState) {
            if ((this.onBeginCloseDelegate == null)) {
                this.onBeginCloseDelegate = new System.ServiceModel.ClientBase<AuthenticationServiceSoap>.BeginOperationDelegate(this.OnBeginClose);
            }
            if ((this.onEndCloseDelegate == null)) {
                this.onEndCloseDelegate = new System.ServiceModel.ClientBase<AuthenticationServiceSoap>.EndOperationDelegate(this.OnEndClose);
            }
            if ((this.onCloseCompletedDelegate == null)) {
                this.onCloseCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCloseCompleted);
            }
            base.InvokeAsync(this.onBeginCloseDelegate, null, this.onEndCloseDelegate, this.onCloseCompletedDelegate, userState);
        }

        protected override AuthenticationServiceSoap CreateChannel() {
            return new AuthenticationServiceSoapClientChannel(this);
        }

        private class AuthenticationServiceSoapClientChannel : System.ServiceModel.ClientBase<AuthenticationServiceSoap>.ChannelBase<AuthenticationServiceSoap>, AuthenticationServiceSoap {

            public AuthenticationServiceSoapClientChannel(System.ServiceModel.ClientBase<AuthenticationServiceSoap> client) :
                    base(client) {
            }

            public System.IAsyncResult BeginLogin(LoginRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("Login", _args, callback, asyncState);
                return _result;
            }

            public LoginResponse EndLogin(System.IAsyncResult result) {
                object[] _args = new object[0];
                LoginResponse _result = ((LoginResponse)(base.EndInvoke("Login", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginLogout(LogoutRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("Logout", _args, callback, asyncState);
                return _result;
            }

            public LogoutResponse EndLogout(System.IAsyncResult result) {
                object[] _args = new object[0];
                LogoutResponse _result = ((LogoutResponse)(base.EndInvoke("Logout", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginIsLoggedIn(IsLoggedInRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("IsLoggedIn", _args, callback, asyncState);
                return _result;
            }

            public IsLoggedInResponse EndIsLoggedIn(System.IAsyncResult result) {
                object[] _args = new object[0];
                IsLoggedInResponse _result = ((IsLoggedInResponse)(base.EndInvoke("IsLoggedIn", _args, result)));
                return _result;
            }

            public System.IAsyncResult BeginValidateUser(ValidateUserRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("ValidateUser", _args, callback, asyncState);
                return _result;
            }

            public ValidateUserResponse EndValidateUser(System.IAsyncResult result) {
                object[] _args = new object[0];
                ValidateUserResponse _result = ((ValidateUserResponse)(base.EndInvoke("ValidateUser", _args, result)));
                return _result;
            }
        }
    }
}
