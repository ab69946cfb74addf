namespace SilverlightBI.MembershipService {
    
    
    public partial class MembershipServiceSoapClient : System.ServiceModel.ClientBase<SilverlightBI.MembershipService.MembershipServiceSoap>, SilverlightBI.MembershipService.MembershipServiceSoap {

        public void DeleteUsersAsync(ArrayOfString usernames, bool deleteAllRelatedData, object userState) {
            if ((this.onBeginDeleteUsersDelegate == null)) {
                this.onBeginDeleteUsersDelegate = new System.ServiceModel.ClientBase<SilverlightBI.MembershipService.MembershipServiceSoap>.BeginOperationDelegate(this.OnBeginDeleteUsers);
            }
            if ((this.onEndDeleteUsersDelegate == null)) {
                this.onEndDeleteUsersDelegate = new System.ServiceModel.ClientBase<SilverlightBI.MembershipService.MembershipServiceSoap>.EndOperationDelegate(this.OnEndDeleteUsers);
            }
            if ((this.onDeleteUsersCompletedDelegate == null)) {
                this.onDeleteUsersCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteUsersCompleted);
            }
            base.InvokeAsync(this.onBeginDeleteUsersDelegate, new object[] {
                        usernames,
                        deleteAllRelatedData}, this.onEndDeleteUsersDelegate, this.onDeleteUsersCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SilverlightBI.MembershipService.MembershipServiceSoap.BeginGetUser(SilverlightBI.MembershipService.GetUserRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetUser(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetUser(System.AsyncCallback callback, object asyncState) {
            SilverlightBI.MembershipService.GetUserRequest inValue = new SilverlightBI.MembershipService.GetUserRequest();
            inValue.Body = new SilverlightBI.MembershipService.GetUserRequestBody();
            return ((SilverlightBI.MembershipService.MembershipServiceSoap)(this)).BeginGetUser(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SilverlightBI.MembershipService.GetUserResponse SilverlightBI.MembershipService.MembershipServiceSoap.EndGetUser(System.IAsyncResult result) {
            return base.Channel.EndGetUser(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private SilverlightBI.MembershipService.MembershipUserEx EndGetUser(System.IAsyncResult result, out string Message) {
            SilverlightBI.MembershipService.GetUserResponse retVal = ((SilverlightBI.MembershipService.MembershipServiceSoap)(this)).EndGetUser(result);
            Message = retVal.Body.Message;
            return retVal.Body.GetUserResult;
        }
        
        private System.IAsyncResult OnBeginGetUser(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetUser(callback, asyncState);
        }
        
        private object[] OnEndGetUser(System.IAsyncResult result) {
            string Message = this.GetDefaultValueForInitialization<string>();
            SilverlightBI.MembershipService.MembershipUserEx retVal = this.EndGetUser(result, out Message);
            return new object[] {
                    Message,
                    retVal};
        }
        
        private void OnGetUserCompleted(object state) {
            if ((this.GetUserCompleted != null)) {
                System.ServiceModel.ClientBase<SilverlightBI.MembershipService.MembershipServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SilverlightBI.MembershipService.MembershipServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetUserCompleted(this, new SilverlightBI.MembershipService.GetUserCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetUserAsync() {
            this.GetUserAsync(null);
        }
        
        public void GetUserAsync(object userState) {
            if ((this.onBeginGetUserDelegate == null)) {
                this.onBeginGetUserDelegate = new System.ServiceModel.ClientBase<SilverlightBI.MembershipService.MembershipServiceSoap>.BeginOperationDelegate(this.OnBeginGetUser);
            }
            if ((this.onEndGetUserDelegate == null)) {
                this.onEndGetUserDelegate = new System.ServiceModel.ClientBase<SilverlightBI.MembershipService.MembershipServiceSoap>.EndOperationDelegate(this.OnEndGetUser);
            }
            if ((this.onGetUserCompletedDelegate == null)) {
                this.onGetUserCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetUserCompleted);
            }
            base.InvokeAsync(this.onBeginGetUserDelegate, null, this.onEndGetUserDelegate, this.onGetUserCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SilverlightBI.MembershipService.MembershipServiceSoap.BeginGetUser2(SilverlightBI.MembershipService.GetUser2Request request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetUser2(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetUser2(string username, System.AsyncCallback callback, object asyncState) {
            SilverlightBI.MembershipService.GetUser2Request inValue = new SilverlightBI.MembershipService.GetUser2Request();
            inValue.Body = new SilverlightBI.MembershipService.GetUser2RequestBody();
            inValue.Body.username = username;
            return ((SilverlightBI.MembershipService.MembershipServiceSoap)(this)).BeginGetUser2(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SilverlightBI.MembershipService.GetUser2Response SilverlightBI.MembershipService.MembershipServiceSoap.EndGetUser2(System.IAsyncResult result) {
            return base.Channel.EndGetUser2(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private SilverlightBI.MembershipService.MembershipUserEx EndGetUser2(System.IAsyncResult result, out string Message) {
            SilverlightBI.MembershipService.GetUser2Response retVal = ((SilverlightBI.MembershipService.MembershipServiceSoap)(this)).EndGetUser2(result);
            Message = retVal.Body.Message;
            return retVal.Body.GetUser2Result;
        }
        
        private System.IAsyncResult OnBeginGetUser2(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string username = ((string)(inValues[0]));
            return this.BeginGetUser2(username, callback, asyncState);
        }
        
        private object[] OnEndGetUser2(System.IAsyncResult result) {
            string Message = this.GetDefaultValueForInitialization<string>();
            SilverlightBI.MembershipService.MembershipUserEx retVal = this.EndGetUser2(result, out Message);
            return new object[] {
                    Message,
                    retVal};
        }
        
        private void OnGetUser2Completed(object state) {
            if ((this.GetUser2Completed != null)) {
                System.ServiceModel.ClientBase<SilverlightBI.MembershipService.MembershipServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SilverlightBI.MembershipService.MembershipServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetUser2Completed(this, new SilverlightBI.MembershipService.GetUser2CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetUser2Async(string username) {
            this.GetUser2Async(username, null);
        }
        
        public void GetUser2Async(string username, object userState) {
            if ((this.onBeginGetUser2Delegate == null)) {
                this.onBeginGetUser2Delegate = new System.ServiceModel.ClientBase<SilverlightBI.MembershipService.MembershipServiceSoap>.BeginOperationDelegate(this.OnBeginGetUser2);
            }
            if ((this.onEndGetUser2Delegate == null)) {
                this.onEndGetUser2Delegate = new System.ServiceModel.ClientBase<SilverlightBI.MembershipService.MembershipServiceSoap>.EndOperationDelegate(this.OnEndGetUser2);
            }
            if ((this.onGetUser2CompletedDelegate == null)) {
                this.onGetUser2CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetUser2Completed);
            }
            base.InvokeAsync(this.onBeginGetUser2Delegate, new object[] {
                        username}, this.onEndGetUser2Delegate, this.onGetUser2CompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SilverlightBI.MembershipService.MembershipServiceSoap.BeginGetAllUsers(SilverlightBI.MembershipService.GetAllUsersRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAllUsers(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetAllUsers(System.AsyncCallback callback, object asyncState) {
            SilverlightBI.MembershipService.GetAllUsersRequest inValue = new SilverlightBI.MembershipService.GetAllUsersRequest();
            inValue.Body = new SilverlightBI.MembershipService.GetAllUsersRequestBody();
            return ((SilverlightBI.MembershipService.MembershipServiceSoap)(this)).BeginGetAllUsers(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SilverlightBI.MembershipService.GetAllUsersResponse SilverlightBI.MembershipService.MembershipServiceSoap.EndGetAllUsers(System.IAsyncResult result) {
            return base.Channel.EndGetAllUsers(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private SilverlightBI.MembershipService.MembershipUserEx[] EndGetAllUsers(System.IAsyncResult result, out string Message) {
            SilverlightBI.MembershipService.GetAllUsersResponse retVal = ((SilverlightBI.MembershipService.MembershipServiceSoap)(this)).EndGetAllUsers(result);
            Message = retVal.Body.Message;
            return retVal.Body.GetAllUsersResult;
        }
        
        private System.IAsyncResult OnBeginGetAllUsers(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetAllUsers(callback, asyncState);
        }
        
        private object[] OnEndGetAllUsers(System.IAsyncResult result) {
            string Message = this.GetDefaultValueForInitialization<string>();
            SilverlightBI.MembershipService.MembershipUserEx[] retVal = this.EndGetAllUsers(result, out Message);
            return new object[] {
                    Message,
                    retVal};
        }
        
        private void OnGetAllUsersCompleted(object state) {
            if ((this.GetAllUsersCompleted != null)) {
                System.ServiceModel.ClientBase<SilverlightBI.MembershipService.MembershipServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SilverlightBI.MembershipService.MembershipServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetAllUsersCompleted(this, new SilverlightBI.MembershipService.GetAllUsersCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetAllUsersAsync() {
            this.GetAllUsersAsync(null);
        }
        
        public void GetAllUsersAsync(object userState) {
            if ((this.onBeginGetAllUsersDelegate == null)) {
                this.onBeginGetAllUsersDelegate = new System.ServiceModel.ClientBase<SilverlightBI.MembershipService.MembershipServiceSoap>.BeginOperationDelegate(this.OnBeginGetAllUsers);
            }
            if ((this.onEndGetAllUsersDelegate == null)) {
                this.onEndGetAllUsersDelegate = new System.ServiceModel.ClientBase<SilverlightBI.MembershipService.MembershipServiceSoap>.EndOperationDelegate(this.OnEndGetAllUsers);
            }
            if ((this.onGetAllUsersCompletedDelegate == null)) {
                this.onGetAllUsersCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAllUsersCompleted);
            }
            base.InvokeAsync(this.onBeginGetAllUsersDelegate, null, this.onEndGetAllUsersDelegate, this.onGetAllUsersCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SilverlightBI.MembershipService.MembershipServiceSoap.BeginGetAllUsers2(SilverlightBI.MembershipService.GetAllUsers2Request request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAllUsers2(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetAllUsers2(int pageIndex, int pageSize, System.AsyncCallback callback, object asyncState) {
            SilverlightBI.MembershipService.GetAllUsers2Request inValue = new SilverlightBI.MembershipService.GetAllUsers2Request();
            inValue.Body = new SilverlightBI.MembershipService.GetAllUsers2RequestBody();
            inValue.Body.pageIndex = pageIndex;
            inValue.Body.pageSize = pageSize;
            return ((SilverlightBI.MembershipService.MembershipServiceSoap)(this)).BeginGetAllUsers2(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SilverlightBI.MembershipService.GetAllUsers2Response SilverlightBI.MembershipService.MembershipServiceSoap.EndGetAllUsers2(System.IAsyncResult result) {
            return base.Channel.EndGetAllUsers2(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private SilverlightBI.MembershipService.MembershipUserEx[] EndGetAllUsers2(System.IAsyncResult result, out int totalRecords, out string Message) {
            SilverlightBI.MembershipService.GetAllUsers2Response retVal = ((SilverlightBI.MembershipService.MembershipServiceSoap)(this)).EndGetAllUsers2(result);
            totalRecords = retVal.Body.totalRecords;
            Message = retVal.Body.Message;
            return retVal.Body.GetAllUsers2Result;
        }
        
        private System.IAsyncResult OnBeginGetAllUsers2(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int pageIndex = ((int)(inValues[0]));
            int pageSize = ((int)(inValues[1]));
            return this.BeginGetAllUsers2(pageIndex, pageSize, callback, asyncState);
        }
        
        private object[] OnEndGetAllUsers2(System.IAsyncResult result) {
            int totalRecords = this.GetDefaultValueForInitialization<int>();
            string Message = this.GetDefaultValueForInitialization<string>();
            SilverlightBI.MembershipService.MembershipUserEx[] retVal = this.EndGetAllUsers2(result, out totalRecords, out Message);
            return new object[] {
                    totalRecords,
                    Message,
                    retVal};
        }
        
        private void OnGetAllUsers2Completed(object state) {
            if ((this.getAllUsers2Completed != null)) {
                System.ServiceModel.ClientBase<SilverlightBI.MembershipService.MembershipServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SilverlightBI.MembershipService.MembershipServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.getAllUsers2Completed(this, new SilverlightBI.MembershipService.GetAllUsers2CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetAllUsers2Async(int pageIndex, int pageSize) {
            this.GetAllUsers2Async(pageIndex, pageSize, null);
        }
        
        public void GetAllUsers2Async(int pageIndex, int pageSize, object userState) {
            if ((this.onBeginGetAllUsers2Delegate == null)) {
                this.onBeginGetAllUsers2Delegate = new System.ServiceModel.ClientBase<SilverlightBI.MembershipService.MembershipServiceSoap>.BeginOperationDelegate(this.OnBeginGetAllUsers2);
            }
            if ((this.onEndGetAllUsers2Delegate == null)) {
                this.onEndGetAllUsers2Delegate = new System.ServiceModel.ClientBase<SilverlightBI.MembershipService.MembershipServiceSoap>.EndOperationDelegate(this.OnEndGetAllUsers2);
            }
            if ((this.onGetAllUsers2CompletedDelegate == null)) {
                this.onGetAllUsers2CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAllUsers2Completed);
            }
            base.InvokeAsync(this.onBeginGetAllUsers2Delegate, new object[] {
                        pageIndex,
                        pageSize}, this.onEndGetAllUsers2Delegate, this.onGetAllUsers2CompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SilverlightBI.MembershipService.MembershipServiceSoap.BeginFindUsersByName(SilverlightBI.MembershipService.FindUsersByNameRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginFindUsersByName(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginFindUsersByName(string usernameToMatch, System.AsyncCallback callback, object asyncState) {
            SilverlightBI.MembershipService.FindUsersByNameRequest inValue = new SilverlightBI.MembershipService.FindUsersByNameRequest();
            inValue.Body = new SilverlightBI.MembershipService.FindUsersByNameRequestBody();
            inValue.Body.usernameToMatch = usernameToMatch;
            return ((SilverlightBI.MembershipService.MembershipServiceSoap)(this)).BeginFindUsersByName(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SilverlightBI.MembershipService.FindUsersByNameResponse SilverlightBI.MembershipService.MembershipServiceSoap.EndFindUsersByName(System.IAsyncResult result) {
            return base.Channel.EndFindUsersByName(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private SilverlightBI.MembershipService.MembershipUserEx[] EndFindUsersByName(System.IAsyncResult result, out string Message) {
            SilverlightBI.MembershipService.FindUsersByNameResponse retVal = ((SilverlightBI.MembershipService.MembershipServiceSoap)(this)).EndFindUsersByName(result);
            Message = retVal.Body.Message;
            return retVal.Body.FindUsersByNameResult;
        }
        
        private System.IAsyncResult OnBeginFindUsersByName(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string usernameToMatch = ((string)(inValues[0]));
            return this.BeginFindUsersByName(usernameToMatch, callback, asyncState);
        }
        
        private object[] OnEndFindUsersByName(System.IAsyncResult result) {
            string Message = this.GetDefaultValueForInitialization<string>();
            SilverlightBI.MembershipService.MembershipUserEx[] retVal = this.EndFindUsersByName(result, out Message);
            return new object[] {
                    Message,
                    retVal};
        }
        
        private void OnFindUsersByNameCompleted(object state) {
            if ((this.findUsersByNameCompleted != null)) {
                System.ServiceModel.ClientBase<SilverlightBI.MembershipService.MembershipServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SilverlightBI.MembershipService.MembershipServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.findUsersByNameCompleted(this, new SilverlightBI.MembershipService.FindUsersByNameCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void FindUsersByNameAsync(string usernameToMatch) {
            this.FindUsersByNameAsync(usernameToMatch, null);
        }
        
        public void FindUsersByNameAsync(string usernameToMatch, object userState) {
            if ((this.onBeginFindUsersByNameDelegate == null)) {
                this.onBeginFindUsersByNameDelegate = new System.ServiceModel.ClientBase<SilverlightBI.MembershipService.MembershipServiceSoap>.BeginOperationDelegate(this.OnBeginFindUsersByName);
            }
            if ((this.onEndFindUsersByNameDelegate == null)) {
                this.onEndFindUsersByNameDelegate = new System.ServiceModel.ClientBase<SilverlightBI.MembershipService.MembershipServiceSoap>.EndOperationDelegate(this.OnEndFindUsersByName);
            }
            if ((this.onFindUsersByNameCompletedDelegate == null)) {
                this.onFindUsersByNameCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnFindUsersByNameCompleted);
            }
            base.InvokeAsync(this.onBeginFindUsersByNameDelegate, new object[] {
                        usernameToMatch}, this.onEndFindUsersByNameDelegate, this.onFindUsersByNameCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SilverlightBI.MembershipService.MembershipServiceSoap.BeginFindUsersByName2(SilverlightBI.MembershipService.FindUsersByName2Request request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginFindUsersByName2(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginFindUsersByName2(string usernameToMatch, int pageIndex, int pageSize, System.AsyncCallback callback, object asyncState) {
            SilverlightBI.MembershipService.FindUsersByName2Request inValue = new SilverlightBI.MembershipService.FindUsersByName2Request();
            inValue.Body = new SilverlightBI.MembershipService.FindUsersByName2RequestBody();
            inValue.Body.usernameToMatch = usernameToMatch;
            inValue.Body.pageIndex = pageIndex;
            inValue.Body.pageSize = pageSize;
            return ((SilverlightBI.MembershipService.MembershipServiceSoap)(this)).BeginFindUsersByName2(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SilverlightBI.MembershipService.FindUsersByName2Response SilverlightBI.MembershipService.MembershipServiceSoap.EndFindUsersByName2(System.IAsyncResult result) {
            return base.Channel.EndFindUsersByName2(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private SilverlightBI.MembershipService.MembershipUserEx[] EndFindUsersByName2(System.IAsyncResult result, out int totalRecords, out string Message) {
            SilverlightBI.MembershipService.FindUsersByName2Response retVal = ((SilverlightBI.MembershipService.MembershipServiceSoap)(this)).EndFindUsersByName2(result);
            totalRecords = retVal.Body.totalRecords;
            Message = retVal.Body.Message;
            return retVal.Body.FindUsersByName2Result;
        }
        
        private System.IAsyncResult OnBeginFindUsersByName2(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string usernameToMatch = ((string)(inValues[0]));
            int pageIndex = ((int)(inValues[1]));
            int pageSize = ((int)(inValues[2]));
            return this.BeginFindUsersByName2(usernameToMatch, pageIndex, pageSize, callback, asyncState);
        }
        
        private object[] OnEndFindUsersByName2(System.IAsyncResult result) {
            int totalRecords = this.GetDefaultValueForInitialization<int>();
            string Message = this.GetDefaultValueForInitialization<string>();
            SilverlightBI.MembershipService.MembershipUserEx[] retVal = this.EndFindUsersByName2(result, out totalRecords, out Message);
            return new object[] {
                    totalRecords,
                    Message,
                    retVal};
        }
        
        private void OnFindUsersByName2Completed(object state) {
            if ((this.findUsersByName2Completed != null)) {
                System.ServiceModel.ClientBase<SilverlightBI.MembershipService.MembershipServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SilverlightBI.MembershipService.MembershipServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.findUsersByName2Completed(this, new SilverlightBI.MembershipService.FindUsersByName2CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void FindUsersByName2Async(string usernameToMatch, int pageIndex, int pageSize) {
            this.FindUsersByName2Async(usernameToMatch, pageIndex, pageSize, null);
        }
        
        public void FindUsersByName2Async(string usernameToMatch, int pageIndex, int pageSize, object userState) {
            if ((this.onBeginFindUsersByName2Delegate == null)) {
                this.onBeginFindUsersByName2Delegate = new System.ServiceModel.ClientBase<SilverlightBI.MembershipService.MembershipServiceSoap>.BeginOperationDelegate(this.OnBeginFindUsersByName2);
            }
            if ((this.onEndFindUsersByName2Delegate == null)) {
                this.onEndFindUsersByName2Delegate = new System.ServiceModel.ClientBase<SilverlightBI.MembershipService.MembershipServiceSoap>.EndOperationDelegate(this.OnEndFindUsersByName2);
            }
            if ((this.onFindUsersByName2CompletedDelegate == null)) {
                this.onFindUsersByName2CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnFindUsersByName2Completed);
            }
            base.InvokeAsync(this.onBeginFindUsersByName2Delegate, new object[] {
                        usernameToMatch,
                        pageIndex,
                        pageSize}, this.onEndFindUsersByName2Delegate, this.onFindUsersByName2CompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SilverlightBI.MembershipService.MembershipServiceSoap.BeginFindUsersByEmail(SilverlightBI.MembershipService.FindUsersByEmailRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginFindUsersByEmail(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginFindUsersByEmail(string emailToMatch, System.AsyncCallback callback, object asyncState) {
            SilverlightBI.MembershipService.FindUsersByEmailRequest inValue = new SilverlightBI.MembershipService.FindUsersByEmailRequest();
            inValue.Body = new SilverlightBI.MembershipService.FindUsersByEmailRequestBody();
            inValue.Body.emailToMatch = emailToMatch;
            return ((SilverlightBI.MembershipService.MembershipServiceSoap)(this)).BeginFindUsersByEmail(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SilverlightBI.MembershipService.FindUsersByEmailResponse SilverlightBI.MembershipService.MembershipServiceSoap.EndFindUsersByEmail(System.IAsyncResult result) {
            return base.Channel.EndFindUsersByEmail(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private SilverlightBI.MembershipService.MembershipUserEx[] EndFindUsersByEmail(System.IAsyncResult result, out string Message) {
            SilverlightBI.MembershipService.FindUsersByEmailResponse retVal = ((SilverlightBI.MembershipService.MembershipServiceSoap)(this)).EndFindUsersByEmail(result);
            Message = retVal.Body.Message;
            return retVal.Body.FindUsersByEmailResult;
        }
        
        private System.IAsyncResult OnBeginFindUsersByEmail(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string emailToMatch = ((string)(inValues[0]));
            return this.BeginFindUsersByEmail(emailToMatch, callback, asyncState);
        }
        
        private object[] OnEndFindUsersByEmail(System.IAsyncResult result) {
            string Message = this.GetDefaultValueForInitialization<string>();
            SilverlightBI.MembershipService.MembershipUserEx[] retVal = this.EndFindUsersByEmail(result, out Message);
            return new object[] {
                    Message,
                    retVal};
        }
        
        private void OnFindUsersByEmailCompleted(object state) {
            if ((this.findUsersByEmailCompleted != null)) {
                System.ServiceModel.ClientBase<SilverlightBI.MembershipService.MembershipServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SilverlightBI.MembershipService.MembershipServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.findUsersByEmailCompleted(this, new SilverlightBI.MembershipService.FindUsersByEmailCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void FindUsersByEmailAsync(string emailToMatch) {
            this.FindUsersByEmailAsync(emailToMatch, null);
        }
        
        public void FindUsersByEmailAsync(string emailToMatch, object userState) {
            if ((this.onBeginFindUsersByEmailDelegate == null)) {
                this.onBeginFindUsersByEmailDelegate = new System.ServiceModel.ClientBase<SilverlightBI.MembershipService.MembershipServiceSoap>.BeginOperationDelegate(this.OnBeginFindUsersByEmail);
            }
            if ((this.onEndFindUsersByEmailDelegate == null)) {
                this.onEndFindUsersByEmailDelegate = new System.ServiceModel.ClientBase<SilverlightBI.MembershipService.MembershipServiceSoap>.EndOperationDelegate(this.OnEndFindUsersByEmail);
            }
            if ((this.onFindUsersByEmailCompletedDelegate == null)) {
                this.onFindUsersByEmailCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnFindUsersByEmailCompleted);
            }
            base.InvokeAsync(this.onBeginFindUsersByEmailDelegate, new object[] {
                        emailToMatch}, this.onEndFindUsersByEmailDelegate, this.onFindUsersByEmailCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SilverlightBI.MembershipService.MembershipServiceSoap.BeginFindUsersByEmail2(SilverlightBI.MembershipService.FindUsersByEmail2Request request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginFindUsersByEmail2(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginFindUsersByEmail2(string emailToMatch, int pageIndex, int pageSize, System.AsyncCallback callback, object asyncState) {
            SilverlightBI.MembershipService.FindUsersByEmail2Request inValue = new SilverlightBI.MembershipService.FindUsersByEmail2Request();
            inValue.Body = new SilverlightBI.MembershipService.FindUsersByEmail2RequestBody();
            inValue.Body.emailToMatch = emailToMatch;
            inValue.Body.pageIndex = pageIndex;
            inValue.Body.pageSize = pageSize;
            return ((SilverlightBI.MembershipService.MembershipServiceSoap)(this)).BeginFindUsersByEmail2(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SilverlightBI.MembershipService.FindUsersByEmail2Response SilverlightBI.MembershipService.MembershipServiceSoap.EndFindUsersByEmail2(System.IAsyncResult result) {
            return base.Channel.EndFindUsersByEmail2(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private SilverlightBI.MembershipService.MembershipUserEx[] EndFindUsersByEmail2(System.IAsyncResult result, out int totalRecords, out string Message) {
            SilverlightBI.MembershipService.FindUsersByEmail2Response retVal = ((SilverlightBI.MembershipService.MembershipServiceSoap)(this)).EndFindUsersByEmail2(result);
            totalRecords = retVal.Body.totalRecords;
            Message = retVal.Body.Message;
            return retVal.Body.FindUsersByEmail2Result;
        }
        
        private System.IAsyncResult OnBeginFindUsersByEmail2(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string emailToMatch = ((string)(inValues[0]));
            int pageIndex = ((int)(inValues[1]));
            int pageSize = ((int)(inValues[2]));
            return this.BeginFindUsersByEmail2(emailToMatch, pageIndex, pageSize, callback, asyncState);
        }
        
        private object[] OnEndFindUsersByEmail2(System.IAsyncResult result) {
            int totalRecords = this.GetDefaultValueForInitialization<int>();
            string Message = this.GetDefaultValueForInitialization<string>();
            SilverlightBI.MembershipService.MembershipUserEx[] retVal = this.EndFindUsersByEmail2(result, out totalRecords, out Message);
            return new object[] {
                    totalRecords,
                    Message,
                    retVal};
        }
        
        private void OnFindUsersByEmail2Completed(object state) {
            if ((this.findUsersByEmail2Completed != null)) {
                System.ServiceModel.ClientBase<SilverlightBI.MembershipService.MembershipServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SilverlightBI.MembershipService.MembershipServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.findUsersByEmail2Completed(this, new SilverlightBI.MembershipService.FindUsersByEmail2CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void FindUsersByEmail2Async(string emailToMatch, int pageIndex, int pageSize) {
            this.FindUsersByEmail2Async(emailToMatch, pageIndex, pageSize, null);
        }
        
        public void FindUsersByEmail2Async(string emailToMatch, int pageIndex, int pageSize, object userState) {
            if ((this.onBeginFindUsersByEmail2Delegate == null)) {
                this.onBeginFindUsersByEmail2Delegate = new System.ServiceModel.ClientBase<SilverlightBI.MembershipService.MembershipServiceSoap>.BeginOperationDelegate(this.OnBeginFindUsersByEmail2);
            }
            if ((this.onEndFindUsersByEmail2Delegate == null)) {
                this.onEndFindUsersByEmail2Delegate = new System.ServiceModel.ClientBase<SilverlightBI.MembershipService.MembershipServiceSoap>.EndOperationDelegate(this.OnEndFindUsersByEmail2);
            }
            if ((this.onFindUsersByEmail2CompletedDelegate == null)) {
                this.onFindUsersByEmail2CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnFindUsersByEmail2Completed);
            }
            base.InvokeAsync(this.onBeginFindUsersByEmail2Delegate, new object[] {
                        emailToMatch,
                        pageIndex,
                        pageSize}, this.onEndFindUsersByEmail2Delegate, this.onFindUsersByEmail2CompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SilverlightBI.MembershipService.MembershipServiceSoap.BeginUpdateUser(SilverlightBI.MembershipService.UpdateUserRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUpdateUser(request, callback, asyncState);
        }
    }
}
