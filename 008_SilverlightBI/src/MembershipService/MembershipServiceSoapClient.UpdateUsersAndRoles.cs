namespace SilverlightBI.MembershipService {
    public partial class MembershipServiceSoapClient : System.ServiceModel.ClientBase<MembershipServiceSoap>, MembershipServiceSoap {
        
        /// <summary>
        /// This wraps the loose arguments into a single request message, then passes it to the
        /// explicit interface Begin, which forwards it to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginUpdateUser(SilverlightBI.MembershipService.MembershipUserEx user, System.AsyncCallback callback, object asyncState) {
            // Body is created before any field is set. Assigning user while Body is null would
            // throw NullReferenceException.
            SilverlightBI.MembershipService.UpdateUserRequest inValue = new SilverlightBI.MembershipService.UpdateUserRequest();
            inValue.Body = new SilverlightBI.MembershipService.UpdateUserRequestBody();
            inValue.Body.user = user;
            return ((SilverlightBI.MembershipService.MembershipServiceSoap)(this)).BeginUpdateUser(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Explicit interface implementation. It forwards straight to the channel and is the only
        /// path here to the raw UpdateUserResponse.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SilverlightBI.MembershipService.UpdateUserResponse SilverlightBI.MembershipService.MembershipServiceSoap.EndUpdateUser(System.IAsyncResult result) {
            return base.Channel.EndUpdateUser(result);
        }
        
        /// <summary>
        /// Both outputs come from the same reply body: Message goes to the out parameter and
        /// UpdateUserResult is returned.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool EndUpdateUser(System.IAsyncResult result, out string Message) {
            // The cast is required because EndUpdateUser(IAsyncResult) is an explicit interface
            // member, reachable only through the interface type and not through this.
            SilverlightBI.MembershipService.UpdateUserResponse retVal = ((SilverlightBI.MembershipService.MembershipServiceSoap)(this)).EndUpdateUser(result);
            Message = retVal.Body.Message;
            return retVal.Body.UpdateUserResult;
        }
        
        private System.IAsyncResult OnBeginUpdateUser(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // inValues[0] must be the user placed in the array by UpdateUserAsync. A null user
            // passes the cast and is put into the request body as is.
            SilverlightBI.MembershipService.MembershipUserEx user = ((SilverlightBI.MembershipService.MembershipUserEx)(inValues[0]));
            return this.BeginUpdateUser(user, callback, asyncState);
        }
        
        /// <summary>
        /// The array order is Message first, then the result. InvokeAsync hands this array on as
        /// e.Results, and UpdateUserCompletedEventArgs is built from it, so swapping the two
        /// entries changes what the handler reads at each index.
        /// </summary>
        private object[] OnEndUpdateUser(System.IAsyncResult result) {
            // This starts as default(string), which is null. When EndUpdateUser returns, the out
            // argument always overwrites it. If the call throws, InvokeAsync reports the exception
            // through Error on the completed event, and this array is never built.
            string Message = this.GetDefaultValueForInitialization<string>();
            bool retVal = this.EndUpdateUser(result, out Message);
            return new object[] {
                    Message,
                    retVal};
        }
        
        /// <summary>
        /// InvokeAsync posts this through the synchronization context it captured when the call
        /// started. state is the InvokeAsyncCompletedEventArgs that ClientBase built. With no
        /// subscriber, the reply and any error are dropped without notice.
        /// </summary>
        private void OnUpdateUserCompleted(object state) {
            if ((this.updateUserCompleted != null)) {
                System.ServiceModel.ClientBase<SilverlightBI.MembershipService.MembershipServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SilverlightBI.MembershipService.MembershipServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.updateUserCompleted(this, new UpdateUserCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Passes a null userState, so UserState on the completed event args is null for calls made
        /// through this overload.
        /// </summary>
        public void UpdateUserAsync(SilverlightBI.MembershipService.MembershipUserEx user) {
            this.UpdateUserAsync(user, null);
        }
        
        public void UpdateUserAsync(SilverlightBI.MembershipService.MembershipUserEx user, object userState) {
            // The three delegates are created on the first call and cached in fields, so later
            // calls reuse the same instances.
            if ((this.onBeginUpdateUserDelegate == null)) {
                this.onBeginUpdateUserDelegate = new BeginOperationDelegate(this.OnBeginUpdateUser);
            }
            if ((this.onEndUpdateUserDelegate == null)) {
                this.onEndUpdateUserDelegate = new EndOperationDelegate(this.OnEndUpdateUser);
            }
            if ((this.onUpdateUserCompletedDelegate == null)) {
                this.onUpdateUserCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUpdateUserCompleted);
            }
            // The element order in this array is the contract that OnBeginUpdateUser reads by
            // index. InvokeAsync returns at once, and the outcome arrives only through
            // updateUserCompleted.
            base.InvokeAsync(this.onBeginUpdateUserDelegate, new object[] {
                        user}, this.onEndUpdateUserDelegate, this.onUpdateUserCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SilverlightBI.MembershipService.MembershipServiceSoap.BeginUpdateUser2(SilverlightBI.MembershipService.UpdateUser2Request request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUpdateUser2(request, callback, asyncState);
        }
        
        /// <summary>
        /// All four arguments are copied into one body. Null values are assigned as given, with no
        /// check at this point.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginUpdateUser2(SilverlightBI.MembershipService.MembershipUserEx user, string password, SilverlightBI.MembershipService.ArrayOfString roles, string customerName, System.AsyncCallback callback, object asyncState) {
            SilverlightBI.MembershipService.UpdateUser2Request inValue = new SilverlightBI.MembershipService.UpdateUser2Request();
            inValue.Body = new SilverlightBI.MembershipService.UpdateUser2RequestBody();
            inValue.Body.user = user;
            inValue.Body.password = password;
            inValue.Body.roles = roles;
            inValue.Body.customerName = customerName;
            return ((SilverlightBI.MembershipService.MembershipServiceSoap)(this)).BeginUpdateUser2(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SilverlightBI.MembershipService.UpdateUser2Response SilverlightBI.MembershipService.MembershipServiceSoap.EndUpdateUser2(System.IAsyncResult result) {
            return base.Channel.EndUpdateUser2(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool EndUpdateUser2(System.IAsyncResult result, out string Message) {
            // The cast reaches the explicit interface End. Without it, only this private overload
            // is visible under the name.
            SilverlightBI.MembershipService.UpdateUser2Response retVal = ((SilverlightBI.MembershipService.MembershipServiceSoap)(this)).EndUpdateUser2(result);
            Message = retVal.Body.Message;
            return retVal.Body.UpdateUser2Result;
        }
        
        /// <summary>
        /// Indexes 0 to 3 must follow the order user, password, roles, customerName used in
        /// UpdateUser2Async. password and customerName are both strings, so swapping those two
        /// positions throws nothing and sends each value in the other's place. Other mismatches
        /// throw InvalidCastException, except for null, which casts to any of these types.
        /// </summary>
        private System.IAsyncResult OnBeginUpdateUser2(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SilverlightBI.MembershipService.MembershipUserEx user = ((SilverlightBI.MembershipService.MembershipUserEx)(inValues[0]));
            string password = ((string)(inValues[1]));
            SilverlightBI.MembershipService.ArrayOfString roles = ((SilverlightBI.MembershipService.ArrayOfString)(inValues[2]));
            string customerName = ((string)(inValues[3]));
            return this.BeginUpdateUser2(user, password, roles, customerName, callback, asyncState);
        }
        
        /// <summary>
        /// Same shape as the other End wrappers: Message at index 0 and the bool result at index 1.
        /// The completed event args read the array in that order.
        /// </summary>
        private object[] OnEndUpdateUser2(System.IAsyncResult result) {
            string Message = this.GetDefaultValueForInitialization<string>();
            bool retVal = this.EndUpdateUser2(result, out Message);
            return new object[] {
                    Message,
                    retVal};
        }
        
        /// <summary>
        /// As with the other completion handlers, a missing subscriber means the UpdateUser2 reply
        /// is discarded.
        /// </summary>
        private void OnUpdateUser2Completed(object state) {
            if ((this.updateUser2Completed != null)) {
                System.ServiceModel.ClientBase<SilverlightBI.MembershipService.MembershipServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SilverlightBI.MembershipService.MembershipServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.updateUser2Completed(this, new UpdateUser2CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState, so UserState on the completed event args is null.
        /// </summary>
        public void UpdateUser2Async(SilverlightBI.MembershipService.MembershipUserEx user, string password, SilverlightBI.MembershipService.ArrayOfString roles, string customerName) {
            this.UpdateUser2Async(user, password, roles, customerName, null);
        }
        
        /// <summary>
        /// Each call sends the user, password, roles and customerName together in one request.
        /// Nothing here checks any of them for null.
        /// </summary>
        public void UpdateUser2Async(SilverlightBI.MembershipService.MembershipUserEx user, string password, SilverlightBI.MembershipService.ArrayOfString roles, string customerName, object userState) {
            if ((this.onBeginUpdateUser2Delegate == null)) {
                this.onBeginUpdateUser2Delegate = new BeginOperationDelegate(this.OnBeginUpdateUser2);
            }
            if ((this.onEndUpdateUser2Delegate == null)) {
                this.onEndUpdateUser2Delegate = new EndOperationDelegate(this.OnEndUpdateUser2);
            }
            if ((this.onUpdateUser2CompletedDelegate == null)) {
                this.onUpdateUser2CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUpdateUser2Completed);
            }
            base.InvokeAsync(this.onBeginUpdateUser2Delegate, new object[] {
                        user,
                        password,
                        roles,
                        customerName}, this.onEndUpdateUser2Delegate, this.onUpdateUser2CompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SilverlightBI.MembershipService.MembershipServiceSoap.BeginChangePassword(SilverlightBI.MembershipService.ChangePasswordRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginChangePassword(request, callback, asyncState);
        }
        
        /// <summary>
        /// This fills username and password into a fresh body and sends them in a single request
        /// message.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginChangePassword(string username, string password, System.AsyncCallback callback, object asyncState) {
            SilverlightBI.MembershipService.ChangePasswordRequest inValue = new SilverlightBI.MembershipService.ChangePasswordRequest();
            inValue.Body = new SilverlightBI.MembershipService.ChangePasswordRequestBody();
            inValue.Body.username = username;
            inValue.Body.password = password;
            return ((SilverlightBI.MembershipService.MembershipServiceSoap)(this)).BeginChangePassword(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SilverlightBI.MembershipService.ChangePasswordResponse SilverlightBI.MembershipService.MembershipServiceSoap.EndChangePassword(System.IAsyncResult result) {
            return base.Channel.EndChangePassword(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool EndChangePassword(System.IAsyncResult result, out string Message) {
            SilverlightBI.MembershipService.ChangePasswordResponse retVal = ((SilverlightBI.MembershipService.MembershipServiceSoap)(this)).EndChangePassword(result);
            Message = retVal.Body.Message;
            return retVal.Body.ChangePasswordResult;
        }
        
        /// <summary>
        /// username and password are both strings. Swapping their order here or in
        /// ChangePasswordAsync compiles and runs, but sends each value in the other's place.
        /// </summary>
        private System.IAsyncResult OnBeginChangePassword(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string username = ((string)(inValues[0]));
            string password = ((string)(inValues[1]));
            return this.BeginChangePassword(username, password, callback, asyncState);
        }
        
        /// <summary>
        /// Message first, then the bool result. ChangePasswordCompletedEventArgs reads them back by
        /// these positions.
        /// </summary>
        private object[] OnEndChangePassword(System.IAsyncResult result) {
            string Message = this.GetDefaultValueForInitialization<string>();
            bool retVal = this.EndChangePassword(result, out Message);
            return new object[] {
                    Message,
                    retVal};
        }
        
        /// <summary>
        /// state is always the InvokeAsyncCompletedEventArgs built by ClientBase. The cast fails
        /// for anything else.
        /// </summary>
        private void OnChangePasswordCompleted(object state) {
            if ((this.changePasswordCompleted != null)) {
                System.ServiceModel.ClientBase<SilverlightBI.MembershipService.MembershipServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SilverlightBI.MembershipService.MembershipServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.changePasswordCompleted(this, new ChangePasswordCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState, so UserState on the completed event args is null.
        /// </summary>
        public void ChangePasswordAsync(string username, string password) {
            this.ChangePasswordAsync(username, password, null);
        }
        
        /// <summary>
        /// The username and password go into the array in this order. OnBeginChangePassword reads
        /// them back by index.
        /// </summary>
        public void ChangePasswordAsync(string username, string password, object userState) {
            if ((this.onBeginChangePasswordDelegate == null)) {
                this.onBeginChangePasswordDelegate = new BeginOperationDelegate(this.OnBeginChangePassword);
            }
            if ((this.onEndChangePasswordDelegate == null)) {
                this.onEndChangePasswordDelegate = new EndOperationDelegate(this.OnEndChangePassword);
            }
            if ((this.onChangePasswordCompletedDelegate == null)) {
                this.onChangePasswordCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnChangePasswordCompleted);
            }
            base.InvokeAsync(this.onBeginChangePasswordDelegate, new object[] {
                        username,
                        password}, this.onEndChangePasswordDelegate, this.onChangePasswordCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SilverlightBI.MembershipService.MembershipServiceSoap.BeginAddUsersToRoles(SilverlightBI.MembershipService.AddUsersToRolesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginAddUsersToRoles(request, callback, asyncState);
        }
        
        /// <summary>
        /// Both name lists travel in one body. Empty or null lists are passed through unchanged.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginAddUsersToRoles(SilverlightBI.MembershipService.ArrayOfString userNames, SilverlightBI.MembershipService.ArrayOfString roleNames, System.AsyncCallback callback, object asyncState) {
            SilverlightBI.MembershipService.AddUsersToRolesRequest inValue = new SilverlightBI.MembershipService.AddUsersToRolesRequest();
            inValue.Body = new SilverlightBI.MembershipService.AddUsersToRolesRequestBody();
            inValue.Body.userNames = userNames;
            inValue.Body.roleNames = roleNames;
            return ((SilverlightBI.MembershipService.MembershipServiceSoap)(this)).BeginAddUsersToRoles(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SilverlightBI.MembershipService.AddUsersToRolesResponse SilverlightBI.MembershipService.MembershipServiceSoap.EndAddUsersToRoles(System.IAsyncResult result) {
            return base.Channel.EndAddUsersToRoles(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool EndAddUsersToRoles(System.IAsyncResult result, out string Message) {
            SilverlightBI.MembershipService.AddUsersToRolesResponse retVal = ((SilverlightBI.MembershipService.MembershipServiceSoap)(this)).EndAddUsersToRoles(result);
            Message = retVal.Body.Message;
            return retVal.Body.AddUsersToRolesResult;
        }
        
        /// <summary>
        /// userNames and roleNames share the type ArrayOfString. A swapped order here or in
        /// AddUsersToRolesAsync raises no cast error and adds the role names as users.
        /// </summary>
        private System.IAsyncResult OnBeginAddUsersToRoles(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SilverlightBI.MembershipService.ArrayOfString userNames = ((SilverlightBI.MembershipService.ArrayOfString)(inValues[0]));
            SilverlightBI.MembershipService.ArrayOfString roleNames = ((SilverlightBI.MembershipService.ArrayOfString)(inValues[1]));
            return this.BeginAddUsersToRoles(userNames, roleNames, callback, asyncState);
        }
        
        private object[] OnEndAddUsersToRoles(System.IAsyncResult result) {
            string Message = this.GetDefaultValueForInitialization<string>();
            bool retVal = this.EndAddUsersToRoles(result, out Message);
            return new object[] {
                    Message,
                    retVal};
        }
        
        /// <summary>
        /// The AddUsersToRoles outcome, including a reported error, reaches callers only through
        /// this event.
        /// </summary>
        private void OnAddUsersToRolesCompleted(object state) {
            if ((this.addUsersToRolesCompleted != null)) {
                System.ServiceModel.ClientBase<SilverlightBI.MembershipService.MembershipServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SilverlightBI.MembershipService.MembershipServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.addUsersToRolesCompleted(this, new AddUsersToRolesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState, so UserState on the completed event args is null.
        /// </summary>
        public void AddUsersToRolesAsync(SilverlightBI.MembershipService.ArrayOfString userNames, SilverlightBI.MembershipService.ArrayOfString roleNames) {
            this.AddUsersToRolesAsync(userNames, roleNames, null);
        }
        
        /// <summary>
        /// userNames comes first and roleNames second. OnBeginAddUsersToRoles relies on that order
        /// and cannot detect a swap, because both have the same type.
        /// </summary>
        public void AddUsersToRolesAsync(SilverlightBI.MembershipService.ArrayOfString userNames, SilverlightBI.MembershipService.ArrayOfString roleNames, object userState) {
            if ((this.onBeginAddUsersToRolesDelegate == null)) {
                this.onBeginAddUsersToRolesDelegate = new BeginOperationDelegate(this.OnBeginAddUsersToRoles);
            }
            if ((this.onEndAddUsersToRolesDelegate == null)) {
                this.onEndAddUsersToRolesDelegate = new EndOperationDelegate(this.OnEndAddUsersToRoles);
            }
            if ((this.onAddUsersToRolesCompletedDelegate == null)) {
                this.onAddUsersToRolesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnAddUsersToRolesCompleted);
            }
            base.InvokeAsync(this.onBeginAddUsersToRolesDelegate, new object[] {
                        userNames,
                        roleNames}, this.onEndAddUsersToRolesDelegate, this.onAddUsersToRolesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SilverlightBI.MembershipService.MembershipServiceSoap.BeginRemoveUsersFromRoles(SilverlightBI.MembershipService.RemoveUsersFromRolesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRemoveUsersFromRoles(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginRemoveUsersFromRoles(SilverlightBI.MembershipService.ArrayOfString userNames, SilverlightBI.MembershipService.ArrayOfString roleNames, System.AsyncCallback callback, object asyncState) {
            SilverlightBI.MembershipService.RemoveUsersFromRolesRequest inValue = new SilverlightBI.MembershipService.RemoveUsersFromRolesRequest();
            inValue.Body = new SilverlightBI.MembershipService.RemoveUsersFromRolesRequestBody();
            inValue.Body.userNames = userNames;
            inValue.Body.roleNames = roleNames;
            return ((SilverlightBI.MembershipService.MembershipServiceSoap)(this)).BeginRemoveUsersFromRoles(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SilverlightBI.MembershipService.RemoveUsersFromRolesResponse SilverlightBI.MembershipService.MembershipServiceSoap.EndRemoveUsersFromRoles(System.IAsyncResult result) {
            return base.Channel.EndRemoveUsersFromRoles(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool EndRemoveUsersFromRoles(System.IAsyncResult result, out string Message) {
            SilverlightBI.MembershipService.RemoveUsersFromRolesResponse retVal = ((SilverlightBI.MembershipService.MembershipServiceSoap)(this)).EndRemoveUsersFromRoles(result);
            Message = retVal.Body.Message;
            return retVal.Body.RemoveUsersFromRolesResult;
        }
        
        /// <summary>
        /// userNames and roleNames share the type ArrayOfString. A swapped order here or in
        /// RemoveUsersFromRolesAsync raises no cast error and removes the wrong names.
        /// </summary>
        private System.IAsyncResult OnBeginRemoveUsersFromRoles(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SilverlightBI.MembershipService.ArrayOfString userNames = ((SilverlightBI.MembershipService.ArrayOfString)(inValues[0]));
            SilverlightBI.MembershipService.ArrayOfString roleNames = ((SilverlightBI.MembershipService.ArrayOfString)(inValues[1]));
            return this.BeginRemoveUsersFromRoles(userNames, roleNames, callback, asyncState);
        }
        
        private object[] OnEndRemoveUsersFromRoles(System.IAsyncResult result) {
            string Message = this.GetDefaultValueForInitialization<string>();
            bool retVal = this.EndRemoveUsersFromRoles(result, out Message);
            return new object[] {
                    Message,
                    retVal};
        }
        
        /// <summary>
        /// The RemoveUsersFromRoles outcome, including a reported error, reaches callers only
        /// through this event.
        /// </summary>
        private void OnRemoveUsersFromRolesCompleted(object state) {
            if ((this.removeUsersFromRolesCompleted != null)) {
                System.ServiceModel.ClientBase<SilverlightBI.MembershipService.MembershipServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SilverlightBI.MembershipService.MembershipServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.removeUsersFromRolesCompleted(this, new RemoveUsersFromRolesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState, so UserState on the completed event args is null.
        /// </summary>
        public void RemoveUsersFromRolesAsync(SilverlightBI.MembershipService.ArrayOfString userNames, SilverlightBI.MembershipService.ArrayOfString roleNames) {
            this.RemoveUsersFromRolesAsync(userNames, roleNames, null);
        }
        
        /// <summary>
        /// The argument order must match OnBeginRemoveUsersFromRoles, for the same reason as in
        /// AddUsersToRolesAsync: both lists share a type.
        /// </summary>
        public void RemoveUsersFromRolesAsync(SilverlightBI.MembershipService.ArrayOfString userNames, SilverlightBI.MembershipService.ArrayOfString roleNames, object userState) {
            if ((this.onBeginRemoveUsersFromRolesDelegate == null)) {
                this.onBeginRemoveUsersFromRolesDelegate = new BeginOperationDelegate(this.OnBeginRemoveUsersFromRoles);
            }
            if ((this.onEndRemoveUsersFromRolesDelegate == null)) {
                this.onEndRemoveUsersFromRolesDelegate = new EndOperationDelegate(this.OnEndRemoveUsersFromRoles);
            }
            if ((this.onRemoveUsersFromRolesCompletedDelegate == null)) {
                this.onRemoveUsersFromRolesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRemoveUsersFromRolesCompleted);
            }
            base.InvokeAsync(this.onBeginRemoveUsersFromRolesDelegate, new object[] {
                        userNames,
                        roleNames}, this.onEndRemoveUsersFromRolesDelegate, this.onRemoveUsersFromRolesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SilverlightBI.MembershipService.MembershipServiceSoap.BeginSetUserRoles(SilverlightBI.MembershipService.SetUserRolesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetUserRoles(request, callback, asyncState);
        }
        
        /// <summary>
        /// username and roleNames are sent together in a single request body.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginSetUserRoles(string username, SilverlightBI.MembershipService.ArrayOfString roleNames, System.AsyncCallback callback, object asyncState) {
            SilverlightBI.MembershipService.SetUserRolesRequest inValue = new SilverlightBI.MembershipService.SetUserRolesRequest();
            inValue.Body = new SilverlightBI.MembershipService.SetUserRolesRequestBody();
            inValue.Body.username = username;
            inValue.Body.roleNames = roleNames;
            return ((SilverlightBI.MembershipService.MembershipServiceSoap)(this)).BeginSetUserRoles(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SilverlightBI.MembershipService.SetUserRolesResponse SilverlightBI.MembershipService.MembershipServiceSoap.EndSetUserRoles(System.IAsyncResult result) {
            return base.Channel.EndSetUserRoles(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool EndSetUserRoles(System.IAsyncResult result, out string Message) {
            SilverlightBI.MembershipService.SetUserRolesResponse retVal = ((SilverlightBI.MembershipService.MembershipServiceSoap)(this)).EndSetUserRoles(result);
            Message = retVal.Body.Message;
            return retVal.Body.SetUserRolesResult;
        }
        
        /// <summary>
        /// Index 0 must be the username and index 1 the role names. A mismatch throws
        /// InvalidCastException, unless the misplaced value is null, which casts to either type
        /// without error.
        /// </summary>
        private System.IAsyncResult OnBeginSetUserRoles(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string username = ((string)(inValues[0]));
            SilverlightBI.MembershipService.ArrayOfString roleNames = ((SilverlightBI.MembershipService.ArrayOfString)(inValues[1]));
            return this.BeginSetUserRoles(username, roleNames, callback, asyncState);
        }
        
        private object[] OnEndSetUserRoles(System.IAsyncResult result) {
            string Message = this.GetDefaultValueForInitialization<string>();
            bool retVal = this.EndSetUserRoles(result, out Message);
            return new object[] {
                    Message,
                    retVal};
        }
        
        /// <summary>
        /// The SetUserRoles outcome, including a reported error, reaches callers only through this
        /// event.
        /// </summary>
        private void OnSetUserRolesCompleted(object state) {
            if ((this.setUserRolesCompleted != null)) {
                System.ServiceModel.ClientBase<SilverlightBI.MembershipService.MembershipServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SilverlightBI.MembershipService.MembershipServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.setUserRolesCompleted(this, new SetUserRolesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState, so UserState on the completed event args is null.
        /// </summary>
        public void SetUserRolesAsync(string username, SilverlightBI.MembershipService.ArrayOfString roleNames) {
            this.SetUserRolesAsync(username, roleNames, null);
        }
        
        /// <summary>
        /// username goes first and roleNames second, matching the indexes read in
        /// OnBeginSetUserRoles.
        /// </summary>
        public void SetUserRolesAsync(string username, SilverlightBI.MembershipService.ArrayOfString roleNames, object userState) {
            if ((this.onBeginSetUserRolesDelegate == null)) {
                this.onBeginSetUserRolesDelegate = new BeginOperationDelegate(this.OnBeginSetUserRoles);
            }
            if ((this.onEndSetUserRolesDelegate == null)) {
                this.onEndSetUserRolesDelegate = new EndOperationDelegate(this.OnEndSetUserRoles);
            }
            if ((this.onSetUserRolesCompletedDelegate == null)) {
                this.onSetUserRolesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetUserRolesCompleted);
            }
            base.InvokeAsync(this.onBeginSetUserRolesDelegate, new object[] {
                        username,
                        roleNames}, this.onEndSetUserRolesDelegate, this.onSetUserRolesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SilverlightBI.MembershipService.MembershipServiceSoap.BeginLoginNTUser(SilverlightBI.MembershipService.LoginNTUserRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoginNTUser(request, callback, asyncState);
        }
        
        /// <summary>
        /// The body has no fields to fill, but it is still created, so the request carries a Body
        /// object like every other operation here.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginLoginNTUser(System.AsyncCallback callback, object asyncState) {
            SilverlightBI.MembershipService.LoginNTUserRequest inValue = new SilverlightBI.MembershipService.LoginNTUserRequest();
            inValue.Body = new SilverlightBI.MembershipService.LoginNTUserRequestBody();
            return ((SilverlightBI.MembershipService.MembershipServiceSoap)(this)).BeginLoginNTUser(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SilverlightBI.MembershipService.LoginNTUserResponse SilverlightBI.MembershipService.MembershipServiceSoap.EndLoginNTUser(System.IAsyncResult result) {
            return base.Channel.EndLoginNTUser(result);
        }
        
        /// <summary>
        /// Unlike the other wrappers, this returns a MembershipUserEx rather than a bool. Message
        /// still comes from the same reply body.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private SilverlightBI.MembershipService.MembershipUserEx EndLoginNTUser(System.IAsyncResult result, out string Message) {
            SilverlightBI.MembershipService.LoginNTUserResponse retVal = ((SilverlightBI.MembershipService.MembershipServiceSoap)(this)).EndLoginNTUser(result);
            Message = retVal.Body.Message;
            return retVal.Body.LoginNTUserResult;
        }
        
        /// <summary>
        /// inValues is null on this path, because LoginNTUserAsync passes null. This method must
        /// not index the array.
        /// </summary>
        private System.IAsyncResult OnBeginLoginNTUser(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginLoginNTUser(callback, asyncState);
        }
        
        /// <summary>
        /// The result at index 1 is a MembershipUserEx, not a bool. Code that reads e.Results for
        /// this operation must expect that type.
        /// </summary>
        private object[] OnEndLoginNTUser(System.IAsyncResult result) {
            string Message = this.GetDefaultValueForInitialization<string>();
            SilverlightBI.MembershipService.MembershipUserEx retVal = this.EndLoginNTUser(result, out Message);
            return new object[] {
                    Message,
                    retVal};
        }
        
        /// <summary>
        /// The LoginNTUser result array holds Message and a MembershipUserEx, which
        /// LoginNTUserCompletedEventArgs reads by position.
        /// </summary>
        private void OnLoginNTUserCompleted(object state) {
            if ((this.loginNTUserCompleted != null)) {
                System.ServiceModel.ClientBase<SilverlightBI.MembershipService.MembershipServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SilverlightBI.MembershipService.MembershipServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.loginNTUserCompleted(this, new LoginNTUserCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState, so UserState on the completed event args is null.
        /// </summary>
        public void LoginNTUserAsync() {
            this.LoginNTUserAsync(null);
        }
        
        /// <summary>
        /// No arguments are sent, so the only caller-supplied value that travels with the call is
        /// userState.
        /// </summary>
        public void LoginNTUserAsync(object userState) {
            if ((this.onBeginLoginNTUserDelegate == null)) {
                this.onBeginLoginNTUserDelegate = new BeginOperationDelegate(this.OnBeginLoginNTUser);
            }
            if ((this.onEndLoginNTUserDelegate == null)) {
                this.onEndLoginNTUserDelegate = new EndOperationDelegate(this.OnEndLoginNTUser);
            }
            if ((this.onLoginNTUserCompletedDelegate == null)) {
                this.onLoginNTUserCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoginNTUserCompleted);
            }
            // A null argument array is accepted only because OnBeginLoginNTUser never reads it.
            // Adding a parameter to this operation needs a real array here.
            base.InvokeAsync(this.onBeginLoginNTUserDelegate, null, this.onEndLoginNTUserDelegate, this.onLoginNTUserCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SilverlightBI.MembershipService.MembershipServiceSoap.BeginSetAuthCookie(SilverlightBI.MembershipService.SetAuthCookieRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetAuthCookie(request, callback, asyncState);
        }
        
        /// <summary>
        /// createPersistentCookie is copied into the body next to username. Both values are sent in
        /// one request.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginSetAuthCookie(string username, bool createPersistentCookie, System.AsyncCallback callback, object asyncState) {
            SilverlightBI.MembershipService.SetAuthCookieRequest inValue = new SilverlightBI.MembershipService.SetAuthCookieRequest();
            inValue.Body = new SilverlightBI.MembershipService.SetAuthCookieRequestBody();
            inValue.Body.username = username;
            inValue.Body.createPersistentCookie = createPersistentCookie;
            return ((SilverlightBI.MembershipService.MembershipServiceSoap)(this)).BeginSetAuthCookie(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SilverlightBI.MembershipService.SetAuthCookieResponse SilverlightBI.MembershipService.MembershipServiceSoap.EndSetAuthCookie(System.IAsyncResult result) {
            return base.Channel.EndSetAuthCookie(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool EndSetAuthCookie(System.IAsyncResult result, out string Message) {
            SilverlightBI.MembershipService.SetAuthCookieResponse retVal = ((SilverlightBI.MembershipService.MembershipServiceSoap)(this)).EndSetAuthCookie(result);
            Message = retVal.Body.Message;
            return retVal.Body.SetAuthCookieResult;
        }
        
        private System.IAsyncResult OnBeginSetAuthCookie(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string username = ((string)(inValues[0]));
            // This unboxes a bool. A null here throws NullReferenceException. Any other boxed
            // type, even one convertible to bool, throws InvalidCastException. Only the bool
            // placed by SetAuthCookieAsync is valid.
            bool createPersistentCookie = ((bool)(inValues[1]));
            return this.BeginSetAuthCookie(username, createPersistentCookie, callback, asyncState);
        }
        
        /// <summary>
        /// Message first, then the bool result. SetAuthCookieCompletedEventArgs is built from this
        /// array in that order.
        /// </summary>
        private object[] OnEndSetAuthCookie(System.IAsyncResult result) {
            string Message = this.GetDefaultValueForInitialization<string>();
            bool retVal = this.EndSetAuthCookie(result, out Message);
            return new object[] {
                    Message,
                    retVal};
        }
        
        /// <summary>
        /// The SetAuthCookie outcome, including a reported error, reaches callers only through this
        /// event.
        /// </summary>
        private void OnSetAuthCookieCompleted(object state) {
            if ((this.setAuthCookieCompleted != null)) {
                System.ServiceModel.ClientBase<SilverlightBI.MembershipService.MembershipServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SilverlightBI.MembershipService.MembershipServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.setAuthCookieCompleted(this, new SetAuthCookieCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState, so UserState on the completed event args is null.
        /// </summary>
        public void SetAuthCookieAsync(string username, bool createPersistentCookie) {
            this.SetAuthCookieAsync(username, createPersistentCookie, null);
        }
        
        /// <summary>
        /// createPersistentCookie is boxed into the argument array and unboxed again in
        /// OnBeginSetAuthCookie, so its element must stay a bool.
        /// </summary>
        public void SetAuthCookieAsync(string username, bool createPersistentCookie, object userState) {
            if ((this.onBeginSetAuthCookieDelegate == null)) {
                this.onBeginSetAuthCookieDelegate = new BeginOperationDelegate(this.OnBeginSetAuthCookie);
            }
            if ((this.onEndSetAuthCookieDelegate == null)) {
                this.onEndSetAuthCookieDelegate = new EndOperationDelegate(this.OnEndSetAuthCookie);
            }
            if ((this.onSetAuthCookieCompletedDelegate == null)) {
                this.onSetAuthCookieCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetAuthCookieCompleted);
            }
            // Element order here is username, then createPersistentCookie, matching indexes 0 and
            // 1 in OnBeginSetAuthCookie.
            base.InvokeAsync(this.onBeginSetAuthCookieDelegate, new object[] {
                        username,
                        createPersistentCookie}, this.onEndSetAuthCookieDelegate, this.onSetAuthCookieCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SilverlightBI.MembershipService.MembershipServiceSoap.BeginGetUserAppSettings(SilverlightBI.MembershipService.GetUserAppSettingsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetUserAppSettings(request, callback, asyncState);
        }
        
        /// <summary>
        /// Only the username is sent. It is assigned to the body as given, including when it is
        /// null.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetUserAppSettings(string username, System.AsyncCallback callback, object asyncState) {
            SilverlightBI.MembershipService.GetUserAppSettingsRequest inValue = new SilverlightBI.MembershipService.GetUserAppSettingsRequest();
            inValue.Body = new SilverlightBI.MembershipService.GetUserAppSettingsRequestBody();
            inValue.Body.username = username;
            return ((SilverlightBI.MembershipService.MembershipServiceSoap)(this)).BeginGetUserAppSettings(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Explicit interface End for GetUserAppSettings. It forwards to the channel and returns
        /// the whole response message.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SilverlightBI.MembershipService.GetUserAppSettingsResponse SilverlightBI.MembershipService.MembershipServiceSoap.EndGetUserAppSettings(System.IAsyncResult result) {
            return base.Channel.EndGetUserAppSettings(result);
        }
    }
}
