/*
 * Wraps a set of membership SOAP operations (user settings, roles, password reset) and channel
 * open and close in event-based asynchronous calls built on ClientBase.InvokeAsync. Each public
 * XxxAsync method caches three delegates and passes the call arguments to InvokeAsync as an object
 * array. InvokeAsync then calls OnBeginXxx, which unpacks the array by index and calls a private
 * BeginXxx. That method wraps the arguments in a request message and sends it through the explicit
 * interface member to base.Channel. When the call finishes, OnEndXxx turns the response into a {
 * Message, result } array, and OnXxxCompleted raises the matching completed event with that array.
 * The nested channel class sends each request under its operation name through
 * ChannelBase.BeginInvoke and EndInvoke. Warning 1591, which reports public members without XML
 * comments, is switched off for the whole file and restored at its end.
 */
#pragma warning disable 1591

namespace SilverlightBI.MembershipService {
    public partial class MembershipServiceSoapClient : System.ServiceModel.ClientBase<MembershipServiceSoap>, MembershipServiceSoap {
        
        /// <summary>
        /// Finishes a GetUserAppSettings call through the explicit interface member, so the reply
        /// comes off base.Channel. The reply body has two values: Message is copied into the out
        /// parameter and the XElement result is returned. If the service faulted, the interface
        /// call throws before either is read.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.Xml.Linq.XElement EndGetUserAppSettings(System.IAsyncResult result, out string Message) {
            SilverlightBI.MembershipService.GetUserAppSettingsResponse retVal = ((MembershipServiceSoap)(this)).EndGetUserAppSettings(result);
            Message = retVal.Body.Message;
            return retVal.Body.GetUserAppSettingsResult;
        }

        /// <summary>
        /// Used as the begin delegate for InvokeAsync. inValues is the array built in
        /// GetUserAppSettingsAsync, so index 0 is the username; a null username is cast and passed
        /// on as null.
        /// </summary>
        private System.IAsyncResult OnBeginGetUserAppSettings(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string username = ((string)(inValues[0]));
            return this.BeginGetUserAppSettings(username, callback, asyncState);
        }

        /// <summary>
        /// Used as the end delegate for InvokeAsync. The returned array becomes the Results of the
        /// completed event args, with Message at index 0 and the XElement at index 1, so changing
        /// this order changes what the event consumer reads at each index.
        /// </summary>
        private object[] OnEndGetUserAppSettings(System.IAsyncResult result) {
            string Message;
            System.Xml.Linq.XElement retVal = this.EndGetUserAppSettings(result, out Message);
            return new object[] {
                    Message,
                    retVal};
        }

        /// <summary>
        /// InvokeAsync posts this callback with an InvokeAsyncCompletedEventArgs as state, on the
        /// SynchronizationContext it captured when the call started. If no handler is attached,
        /// nothing is raised and the results are dropped.
        /// </summary>
        private void OnGetUserAppSettingsCompleted(object state) {
            if ((this.getUserAppSettingsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.getUserAppSettingsCompleted(this, new GetUserAppSettingsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Convenience overload that passes a null userState, so the completed event cannot tell
        /// this call apart from other calls made without a state.
        /// </summary>
        public void GetUserAppSettingsAsync(string username) {
            this.GetUserAppSettingsAsync(username, null);
        }

        /// <summary>
        /// Starts the call and returns at once; the outcome arrives only through the completed
        /// event. userState is handed back unchanged in the event args so the caller can match
        /// overlapping calls.
        /// </summary>
        public void GetUserAppSettingsAsync(string username, object userState) {
            // Each of the three delegates is created on the first call and stored in a field, so
            // later calls reuse the same instances.
            if ((this.onBeginGetUserAppSettingsDelegate == null)) {
                this.onBeginGetUserAppSettingsDelegate = new BeginOperationDelegate(this.OnBeginGetUserAppSettings);
            }
            if ((this.onEndGetUserAppSettingsDelegate == null)) {
                this.onEndGetUserAppSettingsDelegate = new EndOperationDelegate(this.OnEndGetUserAppSettings);
            }
            if ((this.onGetUserAppSettingsCompletedDelegate == null)) {
                this.onGetUserAppSettingsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetUserAppSettingsCompleted);
            }
            // The single-element array here is the inValues that OnBeginGetUserAppSettings reads
            // at index 0; the order of values in this array and the indexes read there must stay
            // in step.
            base.InvokeAsync(this.onBeginGetUserAppSettingsDelegate, new object[] {
                        username}, this.onEndGetUserAppSettingsDelegate, this.onGetUserAppSettingsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit interface member that forwards the request message unchanged to the channel
        /// created by CreateChannel. Private helpers reach it by casting this to
        /// MembershipServiceSoap.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult MembershipServiceSoap.BeginGetUserRoles(SilverlightBI.MembershipService.GetUserRolesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetUserRoles(request, callback, asyncState);
        }
        
        /// <summary>
        /// GetUserRoles takes no arguments, so the request body is created empty. A body object is
        /// still set, so the message carries a body element even with no fields filled in.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetUserRoles(System.AsyncCallback callback, object asyncState) {
            SilverlightBI.MembershipService.GetUserRolesRequest inValue = new SilverlightBI.MembershipService.GetUserRolesRequest();
            inValue.Body = new SilverlightBI.MembershipService.GetUserRolesRequestBody();
            return ((MembershipServiceSoap)(this)).BeginGetUserRoles(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Forwards the end of the call to the channel, which returns the typed response message or
        /// throws if the call failed.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SilverlightBI.MembershipService.GetUserRolesResponse MembershipServiceSoap.EndGetUserRoles(System.IAsyncResult result) {
            return base.Channel.EndGetUserRoles(result);
        }
        
        /// <summary>
        /// Splits the GetUserRoles response body into its Message, returned through the out
        /// parameter, and its ArrayOfString result, returned as the value.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private SilverlightBI.MembershipService.ArrayOfString EndGetUserRoles(System.IAsyncResult result, out string Message) {
            SilverlightBI.MembershipService.GetUserRolesResponse retVal = ((MembershipServiceSoap)(this)).EndGetUserRoles(result);
            Message = retVal.Body.Message;
            return retVal.Body.GetUserRolesResult;
        }

        /// <summary>
        /// inValues is ignored because GetUserRolesAsync passes null for it; reading an index here
        /// would throw on that null array.
        /// </summary>
        private System.IAsyncResult OnBeginGetUserRoles(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetUserRoles(callback, asyncState);
        }

        /// <summary>
        /// Packs Message at index 0 and the role list at index 1, the same layout the other
        /// operations in this class use.
        /// </summary>
        private object[] OnEndGetUserRoles(System.IAsyncResult result) {
            string Message;
            SilverlightBI.MembershipService.ArrayOfString retVal = this.EndGetUserRoles(result, out Message);
            return new object[] {
                    Message,
                    retVal};
        }

        /// <summary>
        /// Wraps the posted results in GetUserRolesCompletedEventArgs and raises
        /// getUserRolesCompleted, but only if at least one handler is attached.
        /// </summary>
        private void OnGetUserRolesCompleted(object state) {
            if ((this.getUserRolesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.getUserRolesCompleted(this, new GetUserRolesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Starts GetUserRoles with no user state.
        /// </summary>
        public void GetUserRolesAsync() {
            this.GetUserRolesAsync(null);
        }

        /// <summary>
        /// Builds and caches the three GetUserRoles delegates on first use, then hands them to
        /// InvokeAsync.
        /// </summary>
        public void GetUserRolesAsync(object userState) {
            if ((this.onBeginGetUserRolesDelegate == null)) {
                this.onBeginGetUserRolesDelegate = new BeginOperationDelegate(this.OnBeginGetUserRoles);
            }
            if ((this.onEndGetUserRolesDelegate == null)) {
                this.onEndGetUserRolesDelegate = new EndOperationDelegate(this.OnEndGetUserRoles);
            }
            if ((this.onGetUserRolesCompletedDelegate == null)) {
                this.onGetUserRolesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetUserRolesCompleted);
            }
            // null is passed as the argument array because the operation has no inputs, which is
            // why OnBeginGetUserRoles never reads it.
            base.InvokeAsync(this.onBeginGetUserRolesDelegate, null, this.onEndGetUserRolesDelegate, this.onGetUserRolesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards a GetRolesByUserName request to the channel without changing it.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult MembershipServiceSoap.BeginGetRolesByUserName(SilverlightBI.MembershipService.GetRolesByUserNameRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetRolesByUserName(request, callback, asyncState);
        }
        
        /// <summary>
        /// Puts the one argument into the request body's username field before sending; this field
        /// is all that selects the user on this request.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetRolesByUserName(string username, System.AsyncCallback callback, object asyncState) {
            SilverlightBI.MembershipService.GetRolesByUserNameRequest inValue = new SilverlightBI.MembershipService.GetRolesByUserNameRequest();
            inValue.Body = new SilverlightBI.MembershipService.GetRolesByUserNameRequestBody();
            inValue.Body.username = username;
            return ((MembershipServiceSoap)(this)).BeginGetRolesByUserName(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Ends a GetRolesByUserName call on the channel and returns the typed response message.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SilverlightBI.MembershipService.GetRolesByUserNameResponse MembershipServiceSoap.EndGetRolesByUserName(System.IAsyncResult result) {
            return base.Channel.EndGetRolesByUserName(result);
        }
        
        /// <summary>
        /// Returns the role list from the response body and passes the body's Message back to the
        /// caller through the out parameter.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private SilverlightBI.MembershipService.ArrayOfString EndGetRolesByUserName(System.IAsyncResult result, out string Message) {
            SilverlightBI.MembershipService.GetRolesByUserNameResponse retVal = ((MembershipServiceSoap)(this)).EndGetRolesByUserName(result);
            Message = retVal.Body.Message;
            return retVal.Body.GetRolesByUserNameResult;
        }

        /// <summary>
        /// Reads the username from index 0 of the array that GetRolesByUserNameAsync built.
        /// </summary>
        private System.IAsyncResult OnBeginGetRolesByUserName(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string username = ((string)(inValues[0]));
            return this.BeginGetRolesByUserName(username, callback, asyncState);
        }

        /// <summary>
        /// Results layout is index 0 = Message, index 1 = ArrayOfString of role names.
        /// </summary>
        private object[] OnEndGetRolesByUserName(System.IAsyncResult result) {
            string Message;
            SilverlightBI.MembershipService.ArrayOfString retVal = this.EndGetRolesByUserName(result, out Message);
            return new object[] {
                    Message,
                    retVal};
        }

        /// <summary>
        /// Raises getRolesByUserNameCompleted with the posted results, error, cancellation flag and
        /// user state; with no handler attached, nothing happens.
        /// </summary>
        private void OnGetRolesByUserNameCompleted(object state) {
            if ((this.getRolesByUserNameCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.getRolesByUserNameCompleted(this, new GetRolesByUserNameCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Same as the two-argument overload with a null userState.
        /// </summary>
        public void GetRolesByUserNameAsync(string username) {
            this.GetRolesByUserNameAsync(username, null);
        }

        /// <summary>
        /// Caches the delegates on first use, then starts the call; this method does not check the
        /// username before sending it.
        /// </summary>
        public void GetRolesByUserNameAsync(string username, object userState) {
            if ((this.onBeginGetRolesByUserNameDelegate == null)) {
                this.onBeginGetRolesByUserNameDelegate = new BeginOperationDelegate(this.OnBeginGetRolesByUserName);
            }
            if ((this.onEndGetRolesByUserNameDelegate == null)) {
                this.onEndGetRolesByUserNameDelegate = new EndOperationDelegate(this.OnEndGetRolesByUserName);
            }
            if ((this.onGetRolesByUserNameCompletedDelegate == null)) {
                this.onGetRolesByUserNameCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetRolesByUserNameCompleted);
            }
            // The array holds only the username, so it has one element and
            // OnBeginGetRolesByUserName reads index 0.
            base.InvokeAsync(this.onBeginGetRolesByUserNameDelegate, new object[] {
                        username}, this.onEndGetRolesByUserNameDelegate, this.onGetRolesByUserNameCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards a GetAllRoles request to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult MembershipServiceSoap.BeginGetAllRoles(SilverlightBI.MembershipService.GetAllRolesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAllRoles(request, callback, asyncState);
        }
        
        /// <summary>
        /// Like GetUserRoles, this operation has no inputs, so only an empty body is attached to
        /// the request.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetAllRoles(System.AsyncCallback callback, object asyncState) {
            SilverlightBI.MembershipService.GetAllRolesRequest inValue = new SilverlightBI.MembershipService.GetAllRolesRequest();
            inValue.Body = new SilverlightBI.MembershipService.GetAllRolesRequestBody();
            return ((MembershipServiceSoap)(this)).BeginGetAllRoles(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Ends a GetAllRoles call on the channel; a service fault throws here.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SilverlightBI.MembershipService.GetAllRolesResponse MembershipServiceSoap.EndGetAllRoles(System.IAsyncResult result) {
            return base.Channel.EndGetAllRoles(result);
        }
        
        /// <summary>
        /// Returns every role name the response carries and passes Message out alongside it.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private SilverlightBI.MembershipService.ArrayOfString EndGetAllRoles(System.IAsyncResult result, out string Message) {
            SilverlightBI.MembershipService.GetAllRolesResponse retVal = ((MembershipServiceSoap)(this)).EndGetAllRoles(result);
            Message = retVal.Body.Message;
            return retVal.Body.GetAllRolesResult;
        }

        /// <summary>
        /// Ignores inValues, which GetAllRolesAsync passes as null.
        /// </summary>
        private System.IAsyncResult OnBeginGetAllRoles(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetAllRoles(callback, asyncState);
        }

        /// <summary>
        /// Message goes at index 0 and the list of all roles at index 1.
        /// </summary>
        private object[] OnEndGetAllRoles(System.IAsyncResult result) {
            string Message;
            SilverlightBI.MembershipService.ArrayOfString retVal = this.EndGetAllRoles(result, out Message);
            return new object[] {
                    Message,
                    retVal};
        }

        /// <summary>
        /// Raises getAllRolesCompleted with the results from InvokeAsync only if a handler is
        /// attached.
        /// </summary>
        private void OnGetAllRolesCompleted(object state) {
            if ((this.getAllRolesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.getAllRolesCompleted(this, new GetAllRolesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetAllRolesAsync() {
            this.GetAllRolesAsync(null);
        }

        /// <summary>
        /// Sets up the GetAllRoles delegates on first use and starts the call with no argument
        /// array.
        /// </summary>
        public void GetAllRolesAsync(object userState) {
            if ((this.onBeginGetAllRolesDelegate == null)) {
                this.onBeginGetAllRolesDelegate = new BeginOperationDelegate(this.OnBeginGetAllRoles);
            }
            if ((this.onEndGetAllRolesDelegate == null)) {
                this.onEndGetAllRolesDelegate = new EndOperationDelegate(this.OnEndGetAllRoles);
            }
            if ((this.onGetAllRolesCompletedDelegate == null)) {
                this.onGetAllRolesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAllRolesCompleted);
            }
            // Passes null inValues because the operation takes no parameters.
            base.InvokeAsync(this.onBeginGetAllRolesDelegate, null, this.onEndGetAllRolesDelegate, this.onGetAllRolesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards a SendResetPasswordLink request to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult MembershipServiceSoap.BeginSendResetPasswordLink(SilverlightBI.MembershipService.SendResetPasswordLinkRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSendResetPasswordLink(request, callback, asyncState);
        }
        
        /// <summary>
        /// Copies the username into the request body; no other fields are set on this request.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginSendResetPasswordLink(string username, System.AsyncCallback callback, object asyncState) {
            SilverlightBI.MembershipService.SendResetPasswordLinkRequest inValue = new SilverlightBI.MembershipService.SendResetPasswordLinkRequest();
            inValue.Body = new SilverlightBI.MembershipService.SendResetPasswordLinkRequestBody();
            inValue.Body.username = username;
            return ((MembershipServiceSoap)(this)).BeginSendResetPasswordLink(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Ends a SendResetPasswordLink call on the channel and returns the typed response.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SilverlightBI.MembershipService.SendResetPasswordLinkResponse MembershipServiceSoap.EndSendResetPasswordLink(System.IAsyncResult result) {
            return base.Channel.EndSendResetPasswordLink(result);
        }
        
        /// <summary>
        /// Returns the bool result from the response body and Message through the out parameter;
        /// the service's reason for the result, if it gives one, travels in Message.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool EndSendResetPasswordLink(System.IAsyncResult result, out string Message) {
            SilverlightBI.MembershipService.SendResetPasswordLinkResponse retVal = ((MembershipServiceSoap)(this)).EndSendResetPasswordLink(result);
            Message = retVal.Body.Message;
            return retVal.Body.SendResetPasswordLinkResult;
        }

        /// <summary>
        /// Index 0 of the argument array is the username passed to SendResetPasswordLinkAsync.
        /// </summary>
        private System.IAsyncResult OnBeginSendResetPasswordLink(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string username = ((string)(inValues[0]));
            return this.BeginSendResetPasswordLink(username, callback, asyncState);
        }

        /// <summary>
        /// The bool result is boxed into the array at index 1 after Message at index 0.
        /// </summary>
        private object[] OnEndSendResetPasswordLink(System.IAsyncResult result) {
            string Message;
            bool retVal = this.EndSendResetPasswordLink(result, out Message);
            return new object[] {
                    Message,
                    retVal};
        }

        /// <summary>
        /// Raises sendResetPasswordLinkCompleted when a handler is attached; if the end step threw,
        /// e.Error is set, Results is not filled, and the event is still raised.
        /// </summary>
        private void OnSendResetPasswordLinkCompleted(object state) {
            if ((this.sendResetPasswordLinkCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.sendResetPasswordLinkCompleted(this, new SendResetPasswordLinkCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void SendResetPasswordLinkAsync(string username) {
            this.SendResetPasswordLinkAsync(username, null);
        }

        /// <summary>
        /// Caches the three delegates on first use, then queues the call with the username as its
        /// only argument.
        /// </summary>
        public void SendResetPasswordLinkAsync(string username, object userState) {
            if ((this.onBeginSendResetPasswordLinkDelegate == null)) {
                this.onBeginSendResetPasswordLinkDelegate = new BeginOperationDelegate(this.OnBeginSendResetPasswordLink);
            }
            if ((this.onEndSendResetPasswordLinkDelegate == null)) {
                this.onEndSendResetPasswordLinkDelegate = new EndOperationDelegate(this.OnEndSendResetPasswordLink);
            }
            if ((this.onSendResetPasswordLinkCompletedDelegate == null)) {
                this.onSendResetPasswordLinkCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSendResetPasswordLinkCompleted);
            }
            base.InvokeAsync(this.onBeginSendResetPasswordLinkDelegate, new object[] {
                        username}, this.onEndSendResetPasswordLinkDelegate, this.onSendResetPasswordLinkCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards a ResetPassword request to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult MembershipServiceSoap.BeginResetPassword(SilverlightBI.MembershipService.ResetPasswordRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginResetPassword(request, callback, asyncState);
        }
        
        /// <summary>
        /// Fills three body fields, username, password and hash, from the arguments in that order
        /// before sending.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginResetPassword(string username, string password, string hash, System.AsyncCallback callback, object asyncState) {
            SilverlightBI.MembershipService.ResetPasswordRequest inValue = new SilverlightBI.MembershipService.ResetPasswordRequest();
            inValue.Body = new SilverlightBI.MembershipService.ResetPasswordRequestBody();
            inValue.Body.username = username;
            inValue.Body.password = password;
            inValue.Body.hash = hash;
            return ((MembershipServiceSoap)(this)).BeginResetPassword(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Ends a ResetPassword call on the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SilverlightBI.MembershipService.ResetPasswordResponse MembershipServiceSoap.EndResetPassword(System.IAsyncResult result) {
            return base.Channel.EndResetPassword(result);
        }
        
        /// <summary>
        /// Returns the bool result of the reset and passes the response's Message out.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool EndResetPassword(System.IAsyncResult result, out string Message) {
            SilverlightBI.MembershipService.ResetPasswordResponse retVal = ((MembershipServiceSoap)(this)).EndResetPassword(result);
            Message = retVal.Body.Message;
            return retVal.Body.ResetPasswordResult;
        }

        /// <summary>
        /// Reads three strings by position. For example, ResetPasswordAsync("u", "p", "h") builds {
        /// "u", "p", "h" }, so index 0 becomes username, index 1 password and index 2 hash.
        /// </summary>
        private System.IAsyncResult OnBeginResetPassword(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string username = ((string)(inValues[0]));
            string password = ((string)(inValues[1]));
            string hash = ((string)(inValues[2]));
            return this.BeginResetPassword(username, password, hash, callback, asyncState);
        }

        /// <summary>
        /// Results for ResetPassword: index 0 is Message, index 1 is the boxed bool.
        /// </summary>
        private object[] OnEndResetPassword(System.IAsyncResult result) {
            string Message;
            bool retVal = this.EndResetPassword(result, out Message);
            return new object[] {
                    Message,
                    retVal};
        }

        /// <summary>
        /// Raises resetPasswordCompleted with the posted outcome only if a handler is attached.
        /// </summary>
        private void OnResetPasswordCompleted(object state) {
            if ((this.resetPasswordCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.resetPasswordCompleted(this, new ResetPasswordCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Starts ResetPassword with a null user state.
        /// </summary>
        public void ResetPasswordAsync(string username, string password, string hash) {
            this.ResetPasswordAsync(username, password, hash, null);
        }

        /// <summary>
        /// Creates and caches the ResetPassword delegates on first use, then starts the call.
        /// </summary>
        public void ResetPasswordAsync(string username, string password, string hash, object userState) {
            if ((this.onBeginResetPasswordDelegate == null)) {
                this.onBeginResetPasswordDelegate = new BeginOperationDelegate(this.OnBeginResetPassword);
            }
            if ((this.onEndResetPasswordDelegate == null)) {
                this.onEndResetPasswordDelegate = new EndOperationDelegate(this.OnEndResetPassword);
            }
            if ((this.onResetPasswordCompletedDelegate == null)) {
                this.onResetPasswordCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnResetPasswordCompleted);
            }
            // The three-element array must keep the order username, password, hash, because
            // OnBeginResetPassword reads it by index.
            base.InvokeAsync(this.onBeginResetPasswordDelegate, new object[] {
                        username,
                        password,
                        hash}, this.onEndResetPasswordDelegate, this.onResetPasswordCompletedDelegate, userState);
        }

        /// <summary>
        /// Opens the client through ICommunicationObject.BeginOpen, so OpenAsync can run through
        /// the same InvokeAsync path as the service operations.
        /// </summary>
        private System.IAsyncResult OnBeginOpen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((System.ServiceModel.ICommunicationObject)(this)).BeginOpen(callback, asyncState);
        }

        /// <summary>
        /// Opening yields no values, so null is returned as the Results for the completed event.
        /// </summary>
        private object[] OnEndOpen(System.IAsyncResult result) {
            ((System.ServiceModel.ICommunicationObject)(this)).EndOpen(result);
            return null;
        }

        /// <summary>
        /// Raises openCompleted with plain AsyncCompletedEventArgs, which carry only error,
        /// cancellation and user state because an open has no results.
        /// </summary>
        private void OnOpenCompleted(object state) {
            if ((this.openCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.openCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Starts an asynchronous open with no user state.
        /// </summary>
        public void OpenAsync() {
            this.OpenAsync(null);
        }

        /// <summary>
        /// Caches the open delegates on first use and runs the open through InvokeAsync with no
        /// arguments.
        /// </summary>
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

        /// <summary>
        /// Begins closing the client through ICommunicationObject.BeginClose.
        /// </summary>
        private System.IAsyncResult OnBeginClose(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((System.ServiceModel.ICommunicationObject)(this)).BeginClose(callback, asyncState);
        }

        /// <summary>
        /// A close has no results, so null is returned after EndClose completes or throws.
        /// </summary>
        private object[] OnEndClose(System.IAsyncResult result) {
            ((System.ServiceModel.ICommunicationObject)(this)).EndClose(result);
            return null;
        }

        /// <summary>
        /// Raises closeCompleted with plain AsyncCompletedEventArgs if a handler is attached.
        /// </summary>
        private void OnCloseCompleted(object state) {
            if ((this.closeCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.closeCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Starts an asynchronous close with a null user state.
        /// </summary>
        public void CloseAsync() {
            this.CloseAsync(null);
        }

        /// <summary>
        /// Caches the close delegates on first use and runs the close through InvokeAsync, so any
        /// close error shows up in the event's Error instead of being thrown to the caller.
        /// </summary>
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
        
        /// <summary>
        /// ClientBase calls this when it needs base.Channel. Returning the nested channel here is
        /// what routes every explicit interface member above through ChannelBase.BeginInvoke and
        /// EndInvoke.
        /// </summary>
        protected override MembershipServiceSoap CreateChannel() {
            return new MembershipServiceSoapClientChannel(this);
        }
        
        private partial class MembershipServiceSoapClientChannel : ChannelBase<MembershipServiceSoap>, MembershipServiceSoap {
            
            /// <summary>
            /// Passes the owning client to ChannelBase, which uses it to send messages for this
            /// contract.
            /// </summary>
            public MembershipServiceSoapClientChannel(System.ServiceModel.ClientBase<MembershipServiceSoap> client) : 
                    base(client) {
            }
            
            /// <summary>
            /// Each Begin method here puts the request message into a one-element array and calls
            /// BeginInvoke with the operation name. That name must match the operation in the
            /// MembershipServiceSoap contract, or the call cannot be matched to an operation.
            /// </summary>
            public System.IAsyncResult BeginGetAuthenticationMode(GetAuthenticationModeRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                // Returns the IAsyncResult from BeginInvoke unchanged; the caller later passes it
                // back to EndGetAuthenticationMode.
                System.IAsyncResult _result = base.BeginInvoke("GetAuthenticationMode", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Each End method passes an empty argument array because the operations return
            /// everything in the response message and have no out parameters. It then casts what
            /// EndInvoke returns to the operation's response type.
            /// </summary>
            public GetAuthenticationModeResponse EndGetAuthenticationMode(System.IAsyncResult result) {
                object[] _args = new object[0];
                // The operation name given to EndInvoke must be the same as the one given to
                // BeginInvoke for the same call.
                GetAuthenticationModeResponse _result = ((GetAuthenticationModeResponse)(base.EndInvoke("GetAuthenticationMode", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Sends a CreateUser request message under the operation name "CreateUser".
            /// </summary>
            public System.IAsyncResult BeginCreateUser(CreateUserRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("CreateUser", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes a CreateUser call and casts the reply to CreateUserResponse; a fault is
            /// thrown from EndInvoke.
            /// </summary>
            public CreateUserResponse EndCreateUser(System.IAsyncResult result) {
                object[] _args = new object[0];
                CreateUserResponse _result = ((CreateUserResponse)(base.EndInvoke("CreateUser", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Sends a CreateUser2 request; the numbered variants are separate operations, each
            /// with its own request and response types.
            /// </summary>
            public System.IAsyncResult BeginCreateUser2(CreateUser2Request request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("CreateUser2", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes a CreateUser2 call and returns its typed response.
            /// </summary>
            public CreateUser2Response EndCreateUser2(System.IAsyncResult result) {
                object[] _args = new object[0];
                CreateUser2Response _result = ((CreateUser2Response)(base.EndInvoke("CreateUser2", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Sends a CreateUser3 request under its own operation name.
            /// </summary>
            public System.IAsyncResult BeginCreateUser3(CreateUser3Request request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("CreateUser3", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes a CreateUser3 call.
            /// </summary>
            public CreateUser3Response EndCreateUser3(System.IAsyncResult result) {
                object[] _args = new object[0];
                CreateUser3Response _result = ((CreateUser3Response)(base.EndInvoke("CreateUser3", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Sends a CreateUser4 request.
            /// </summary>
            public System.IAsyncResult BeginCreateUser4(CreateUser4Request request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("CreateUser4", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes a CreateUser4 call and casts the result.
            /// </summary>
            public CreateUser4Response EndCreateUser4(System.IAsyncResult result) {
                object[] _args = new object[0];
                CreateUser4Response _result = ((CreateUser4Response)(base.EndInvoke("CreateUser4", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Sends a CreateUser5 request.
            /// </summary>
            public System.IAsyncResult BeginCreateUser5(CreateUser5Request request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("CreateUser5", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes a CreateUser5 call.
            /// </summary>
            public CreateUser5Response EndCreateUser5(System.IAsyncResult result) {
                object[] _args = new object[0];
                CreateUser5Response _result = ((CreateUser5Response)(base.EndInvoke("CreateUser5", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Sends a DeleteUser request message wrapped in a one-element argument array.
            /// </summary>
            public System.IAsyncResult BeginDeleteUser(DeleteUserRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("DeleteUser", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes a DeleteUser call and returns DeleteUserResponse.
            /// </summary>
            public DeleteUserResponse EndDeleteUser(System.IAsyncResult result) {
                object[] _args = new object[0];
                DeleteUserResponse _result = ((DeleteUserResponse)(base.EndInvoke("DeleteUser", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Sends a DeleteUser2 request under the operation name "DeleteUser2".
            /// </summary>
            public System.IAsyncResult BeginDeleteUser2(DeleteUser2Request request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("DeleteUser2", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes a DeleteUser2 call.
            /// </summary>
            public DeleteUser2Response EndDeleteUser2(System.IAsyncResult result) {
                object[] _args = new object[0];
                DeleteUser2Response _result = ((DeleteUser2Response)(base.EndInvoke("DeleteUser2", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Sends a DeleteUsers request.
            /// </summary>
            public System.IAsyncResult BeginDeleteUsers(DeleteUsersRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("DeleteUsers", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes a DeleteUsers call and casts the reply to DeleteUsersResponse.
            /// </summary>
            public DeleteUsersResponse EndDeleteUsers(System.IAsyncResult result) {
                object[] _args = new object[0];
                DeleteUsersResponse _result = ((DeleteUsersResponse)(base.EndInvoke("DeleteUsers", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Sends a GetUser request.
            /// </summary>
            public System.IAsyncResult BeginGetUser(GetUserRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetUser", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes a GetUser call.
            /// </summary>
            public GetUserResponse EndGetUser(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetUserResponse _result = ((GetUserResponse)(base.EndInvoke("GetUser", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Sends a GetUser2 request.
            /// </summary>
            public System.IAsyncResult BeginGetUser2(GetUser2Request request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetUser2", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes a GetUser2 call and returns the typed response.
            /// </summary>
            public GetUser2Response EndGetUser2(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetUser2Response _result = ((GetUser2Response)(base.EndInvoke("GetUser2", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Sends a GetAllUsers request through BeginInvoke with the request as its only
            /// argument.
            /// </summary>
            public System.IAsyncResult BeginGetAllUsers(GetAllUsersRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetAllUsers", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes a GetAllUsers call; the cast to GetAllUsersResponse throws if EndInvoke
            /// returns an object of another type.
            /// </summary>
            public GetAllUsersResponse EndGetAllUsers(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetAllUsersResponse _result = ((GetAllUsersResponse)(base.EndInvoke("GetAllUsers", _args, result)));
                return _result;
            }
        }
    }
}

#pragma warning restore 1591
