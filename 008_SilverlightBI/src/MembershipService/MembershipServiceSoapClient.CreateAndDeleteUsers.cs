/*
 * Asynchronous client plumbing for the SOAP membership operations that create and delete users,
 * with the event-based entry point for the authentication-mode call at the top. Each operation
 * follows the same chain. A public ...Async method caches three delegates and passes them, with a
 * boxed argument array, to ClientBase.InvokeAsync. The begin handler unpacks the array, and a
 * private Begin overload wraps the values in a request message and sends it through the explicit
 * interface method to the channel. The end handler flattens the response body into an object
 * array, and the completion handler raises the matching Completed event; the cached delegate
 * fields and those events are the only shared state.
 */
#pragma warning disable 1591

namespace SilverlightBI.MembershipService {
    
    
    public partial class MembershipServiceSoapClient : System.ServiceModel.ClientBase<SilverlightBI.MembershipService.MembershipServiceSoap>, SilverlightBI.MembershipService.MembershipServiceSoap {
        
        /// <summary>
        /// Event-based start of the authentication-mode call; the outcome arrives through the
        /// completion handler bound below, carrying userState back unchanged.
        /// </summary>
        public void GetAuthenticationModeAsync(object userState) {
            // Each of the three delegates is built on first use and kept in a field, so later
            // calls on the same client reuse them instead of allocating new ones.
            if ((this.onBeginGetAuthenticationModeDelegate == null)) {
                this.onBeginGetAuthenticationModeDelegate = new System.ServiceModel.ClientBase<MembershipServiceSoap>.BeginOperationDelegate(this.OnBeginGetAuthenticationMode);
            }
            if ((this.onEndGetAuthenticationModeDelegate == null)) {
                this.onEndGetAuthenticationModeDelegate = new System.ServiceModel.ClientBase<MembershipServiceSoap>.EndOperationDelegate(this.OnEndGetAuthenticationMode);
            }
            if ((this.onGetAuthenticationModeCompletedDelegate == null)) {
                this.onGetAuthenticationModeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAuthenticationModeCompleted);
            }
            // The operation takes no input, so null is passed as the argument array and the begin
            // handler receives null rather than an empty array.
            base.InvokeAsync(this.onBeginGetAuthenticationModeDelegate, null, this.onEndGetAuthenticationModeDelegate, this.onGetAuthenticationModeCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit contract implementation that sends an already-built request message to the
        /// channel proxy; it is reachable only through an interface-typed reference.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SilverlightBI.MembershipService.MembershipServiceSoap.BeginCreateUser(SilverlightBI.MembershipService.CreateUserRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateUser(request, callback, asyncState);
        }
        
        /// <summary>
        /// Turns loose arguments into a CreateUserRequest; called only from OnBeginCreateUser,
        /// which supplies the values unpacked from the InvokeAsync argument array.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginCreateUser(string username, string password, System.AsyncCallback callback, object asyncState) {
            // A new request and body are built on every call, so overlapping calls never share a
            // message object.
            SilverlightBI.MembershipService.CreateUserRequest inValue = new SilverlightBI.MembershipService.CreateUserRequest();
            inValue.Body = new SilverlightBI.MembershipService.CreateUserRequestBody();
            inValue.Body.username = username;
            inValue.Body.password = password;
            // The cast to the contract interface is required because the matching Begin method is
            // an explicit implementation and cannot be called through the class type.
            return ((SilverlightBI.MembershipService.MembershipServiceSoap)(this)).BeginCreateUser(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the channel call; the IAsyncResult must be the one returned by the matching
        /// BeginCreateUser, or the channel cannot pair them.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SilverlightBI.MembershipService.CreateUserResponse SilverlightBI.MembershipService.MembershipServiceSoap.EndCreateUser(System.IAsyncResult result) {
            return base.Channel.EndCreateUser(result);
        }
        
        /// <summary>
        /// Unwraps the response envelope, handing the service's text message out through Message
        /// and returning the created user object.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private SilverlightBI.MembershipService.MembershipUserEx EndCreateUser(System.IAsyncResult result, out string Message) {
            SilverlightBI.MembershipService.CreateUserResponse retVal = ((SilverlightBI.MembershipService.MembershipServiceSoap)(this)).EndCreateUser(result);
            // If the response has no body, this dereference throws; inside InvokeAsync such an
            // exception is reported through the completed event's Error instead of reaching the
            // caller.
            Message = retVal.Body.Message;
            return retVal.Body.CreateUserResult;
        }
        
        /// <summary>
        /// Begin handler for InvokeAsync: position 0 is the username and position 1 the password,
        /// matching the array built in CreateUserAsync; a non-string value at either index throws
        /// InvalidCastException here.
        /// </summary>
        private System.IAsyncResult OnBeginCreateUser(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string username = ((string)(inValues[0]));
            string password = ((string)(inValues[1]));
            return this.BeginCreateUser(username, password, callback, asyncState);
        }
        
        /// <summary>
        /// End handler for InvokeAsync; the returned array becomes e.Results, so Message sits at
        /// index 0 and the user at index 1, and any reader of those results depends on this order.
        /// </summary>
        private object[] OnEndCreateUser(System.IAsyncResult result) {
            string Message;
            SilverlightBI.MembershipService.MembershipUserEx retVal = this.EndCreateUser(result, out Message);
            return new object[] {
                    Message,
                    retVal};
        }
        
        /// <summary>
        /// Runs when the call finishes; if nobody has subscribed to CreateUserCompleted, the result
        /// and any error are dropped without notice.
        /// </summary>
        private void OnCreateUserCompleted(object state) {
            if ((this.CreateUserCompleted != null)) {
                // InvokeAsync always posts its completion state as InvokeAsyncCompletedEventArgs,
                // so this cast matches what the base class supplies.
                System.ServiceModel.ClientBase<MembershipServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<MembershipServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.CreateUserCompleted(this, new CreateUserCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Convenience overload that passes a null userState, so handlers cannot tell this call
        /// apart from other calls that also pass null.
        /// </summary>
        public void CreateUserAsync(string username, string password) {
            this.CreateUserAsync(username, password, null);
        }
        
        /// <summary>
        /// userState is carried unchanged to the completed event's UserState, letting one handler
        /// tell several in-flight calls apart.
        /// </summary>
        public void CreateUserAsync(string username, string password, object userState) {
            if ((this.onBeginCreateUserDelegate == null)) {
                this.onBeginCreateUserDelegate = new System.ServiceModel.ClientBase<MembershipServiceSoap>.BeginOperationDelegate(this.OnBeginCreateUser);
            }
            if ((this.onEndCreateUserDelegate == null)) {
                this.onEndCreateUserDelegate = new System.ServiceModel.ClientBase<MembershipServiceSoap>.EndOperationDelegate(this.OnEndCreateUser);
            }
            if ((this.onCreateUserCompletedDelegate == null)) {
                this.onCreateUserCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateUserCompleted);
            }
            // The argument order here is the contract with OnBeginCreateUser, which reads index 0
            // as username and index 1 as password; reordering one side without the other swaps the
            // values.
            base.InvokeAsync(this.onBeginCreateUserDelegate, new object[] {
                        username,
                        password}, this.onEndCreateUserDelegate, this.onCreateUserCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Contract-level begin for the three-field create request; it forwards the request and
        /// callback to the channel unchanged.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SilverlightBI.MembershipService.MembershipServiceSoap.BeginCreateUser2(SilverlightBI.MembershipService.CreateUser2Request request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateUser2(request, callback, asyncState);
        }
        
        /// <summary>
        /// Builds a CreateUser2Request from its three strings; the only difference from the
        /// two-field variant is the added email.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginCreateUser2(string username, string password, string email, System.AsyncCallback callback, object asyncState) {
            SilverlightBI.MembershipService.CreateUser2Request inValue = new SilverlightBI.MembershipService.CreateUser2Request();
            inValue.Body = new SilverlightBI.MembershipService.CreateUser2RequestBody();
            inValue.Body.username = username;
            inValue.Body.password = password;
            // Each argument is copied into the body exactly as given; null or empty strings are
            // not checked here and go to the service as they are.
            inValue.Body.email = email;
            return ((SilverlightBI.MembershipService.MembershipServiceSoap)(this)).BeginCreateUser2(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SilverlightBI.MembershipService.CreateUser2Response SilverlightBI.MembershipService.MembershipServiceSoap.EndCreateUser2(System.IAsyncResult result) {
            return base.Channel.EndCreateUser2(result);
        }
        
        /// <summary>
        /// Same unwrapping as EndCreateUser, reading the status text and the CreateUser2Result
        /// field of this operation's own response type.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private SilverlightBI.MembershipService.MembershipUserEx EndCreateUser2(System.IAsyncResult result, out string Message) {
            SilverlightBI.MembershipService.CreateUser2Response retVal = ((SilverlightBI.MembershipService.MembershipServiceSoap)(this)).EndCreateUser2(result);
            Message = retVal.Body.Message;
            return retVal.Body.CreateUser2Result;
        }
        
        /// <summary>
        /// Unpacks username, password and email from indexes 0 to 2, the order CreateUser2Async
        /// uses when it builds the array.
        /// </summary>
        private System.IAsyncResult OnBeginCreateUser2(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string username = ((string)(inValues[0]));
            string password = ((string)(inValues[1]));
            // The third slot holds the email; a shorter array would throw IndexOutOfRangeException
            // here, which cannot happen while CreateUser2Async builds all three slots.
            string email = ((string)(inValues[2]));
            return this.BeginCreateUser2(username, password, email, callback, asyncState);
        }
        
        /// <summary>
        /// Results are ordered Message then user, the same layout as the two-field create call.
        /// </summary>
        private object[] OnEndCreateUser2(System.IAsyncResult result) {
            string Message;
            SilverlightBI.MembershipService.MembershipUserEx retVal = this.EndCreateUser2(result, out Message);
            return new object[] {
                    Message,
                    retVal};
        }
        
        /// <summary>
        /// Wraps the base completion state in the operation-specific CreateUser2CompletedEventArgs
        /// before raising the event.
        /// </summary>
        private void OnCreateUser2Completed(object state) {
            if ((this.CreateUser2Completed != null)) {
                System.ServiceModel.ClientBase<MembershipServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<MembershipServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.CreateUser2Completed(this, new CreateUser2CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void CreateUser2Async(string username, string password, string email) {
            this.CreateUser2Async(username, password, email, null);
        }
        
        /// <summary>
        /// Same lazy delegate caching as the other operations, using this operation's own three
        /// fields so its handlers never mix with those of other calls.
        /// </summary>
        public void CreateUser2Async(string username, string password, string email, object userState) {
            if ((this.onBeginCreateUser2Delegate == null)) {
                this.onBeginCreateUser2Delegate = new System.ServiceModel.ClientBase<MembershipServiceSoap>.BeginOperationDelegate(this.OnBeginCreateUser2);
            }
            if ((this.onEndCreateUser2Delegate == null)) {
                this.onEndCreateUser2Delegate = new System.ServiceModel.ClientBase<MembershipServiceSoap>.EndOperationDelegate(this.OnEndCreateUser2);
            }
            if ((this.onCreateUser2CompletedDelegate == null)) {
                this.onCreateUser2CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateUser2Completed);
            }
            // Positions 0, 1 and 2 must stay username, password and email to match
            // OnBeginCreateUser2.
            base.InvokeAsync(this.onBeginCreateUser2Delegate, new object[] {
                        username,
                        password,
                        email}, this.onEndCreateUser2Delegate, this.onCreateUser2CompletedDelegate, userState);
        }
        
        /// <summary>
        /// Contract-level begin for the six-field create request.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SilverlightBI.MembershipService.MembershipServiceSoap.BeginCreateUser3(SilverlightBI.MembershipService.CreateUser3Request request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateUser3(request, callback, asyncState);
        }
        
        /// <summary>
        /// Adds a password question, answer and approval flag to the basic create fields before
        /// sending.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginCreateUser3(string username, string password, string email, string passwordQuestion, string passwordAnswer, bool isApproved, System.AsyncCallback callback, object asyncState) {
            SilverlightBI.MembershipService.CreateUser3Request inValue = new SilverlightBI.MembershipService.CreateUser3Request();
            inValue.Body = new SilverlightBI.MembershipService.CreateUser3RequestBody();
            inValue.Body.username = username;
            inValue.Body.password = password;
            inValue.Body.email = email;
            inValue.Body.passwordQuestion = passwordQuestion;
            inValue.Body.passwordAnswer = passwordAnswer;
            // isApproved is a value type, so it always carries true or false; it cannot be left
            // unset the way the string fields can be null.
            inValue.Body.isApproved = isApproved;
            return ((SilverlightBI.MembershipService.MembershipServiceSoap)(this)).BeginCreateUser3(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SilverlightBI.MembershipService.CreateUser3Response SilverlightBI.MembershipService.MembershipServiceSoap.EndCreateUser3(System.IAsyncResult result) {
            return base.Channel.EndCreateUser3(result);
        }
        
        /// <summary>
        /// Unlike the first two create variants, this one also hands out a MembershipCreateStatus
        /// through the status out parameter.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private SilverlightBI.MembershipService.MembershipUserEx EndCreateUser3(System.IAsyncResult result, out SilverlightBI.MembershipService.MembershipCreateStatus status, out string Message) {
            SilverlightBI.MembershipService.CreateUser3Response retVal = ((SilverlightBI.MembershipService.MembershipServiceSoap)(this)).EndCreateUser3(result);
            // Status and Message are read from the same response body as the user, so all three
            // belong to the single completed call.
            status = retVal.Body.status;
            Message = retVal.Body.Message;
            return retVal.Body.CreateUser3Result;
        }
        
        /// <summary>
        /// Unpacks six values; indexes 0 to 4 are strings and index 5 is the boxed approval flag.
        /// </summary>
        private System.IAsyncResult OnBeginCreateUser3(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string username = ((string)(inValues[0]));
            string password = ((string)(inValues[1]));
            string email = ((string)(inValues[2]));
            string passwordQuestion = ((string)(inValues[3]));
            string passwordAnswer = ((string)(inValues[4]));
            // Unboxing to bool needs the slot to hold a boxed bool; a null or another type throws
            // here, inside the begin step.
            bool isApproved = ((bool)(inValues[5]));
            return this.BeginCreateUser3(username, password, email, passwordQuestion, passwordAnswer, isApproved, callback, asyncState);
        }
        
        /// <summary>
        /// Results are ordered status, Message, user, one more slot than the two-field variants, so
        /// index 0 is the status rather than the message.
        /// </summary>
        private object[] OnEndCreateUser3(System.IAsyncResult result) {
            SilverlightBI.MembershipService.MembershipCreateStatus status;
            string Message;
            SilverlightBI.MembershipService.MembershipUserEx retVal = this.EndCreateUser3(result, out status, out Message);
            // For example, a failed create fills the array with the returned status at 0, the
            // service text at 1 and whatever user object the body carries at 2.
            return new object[] {
                    status,
                    Message,
                    retVal};
        }
        
        /// <summary>
        /// Raises CreateUser3Completed only when a handler is attached, wrapping the base results,
        /// error, cancel flag and user state.
        /// </summary>
        private void OnCreateUser3Completed(object state) {
            if ((this.CreateUser3Completed != null)) {
                System.ServiceModel.ClientBase<MembershipServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<MembershipServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.CreateUser3Completed(this, new CreateUser3CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void CreateUser3Async(string username, string password, string email, string passwordQuestion, string passwordAnswer, bool isApproved) {
            this.CreateUser3Async(username, password, email, passwordQuestion, passwordAnswer, isApproved, null);
        }
        
        /// <summary>
        /// Caches this operation's begin, end and completion delegates on first use, then starts
        /// the call.
        /// </summary>
        public void CreateUser3Async(string username, string password, string email, string passwordQuestion, string passwordAnswer, bool isApproved, object userState) {
            if ((this.onBeginCreateUser3Delegate == null)) {
                this.onBeginCreateUser3Delegate = new System.ServiceModel.ClientBase<MembershipServiceSoap>.BeginOperationDelegate(this.OnBeginCreateUser3);
            }
            if ((this.onEndCreateUser3Delegate == null)) {
                this.onEndCreateUser3Delegate = new System.ServiceModel.ClientBase<MembershipServiceSoap>.EndOperationDelegate(this.OnEndCreateUser3);
            }
            if ((this.onCreateUser3CompletedDelegate == null)) {
                this.onCreateUser3CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateUser3Completed);
            }
            base.InvokeAsync(this.onBeginCreateUser3Delegate, new object[] {
                        username,
                        password,
                        email,
                        passwordQuestion,
                        passwordAnswer,
                        isApproved}, this.onEndCreateUser3Delegate, this.onCreateUser3CompletedDelegate, userState);
        }
        
        /// <summary>
        /// Contract-level begin for the seven-field create request.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SilverlightBI.MembershipService.MembershipServiceSoap.BeginCreateUser4(SilverlightBI.MembershipService.CreateUser4Request request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateUser4(request, callback, asyncState);
        }
        
        /// <summary>
        /// Extends the six-field create with a providerUserKey typed as object, so any value,
        /// including null, is passed through without conversion.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginCreateUser4(string username, string password, string email, string passwordQuestion, string passwordAnswer, bool isApproved, object providerUserKey, System.AsyncCallback callback, object asyncState) {
            SilverlightBI.MembershipService.CreateUser4Request inValue = new SilverlightBI.MembershipService.CreateUser4Request();
            inValue.Body = new SilverlightBI.MembershipService.CreateUser4RequestBody();
            inValue.Body.username = username;
            inValue.Body.password = password;
            inValue.Body.email = email;
            inValue.Body.passwordQuestion = passwordQuestion;
            inValue.Body.passwordAnswer = passwordAnswer;
            inValue.Body.isApproved = isApproved;
            // The key goes into the body as given; how the service reads it depends on its runtime
            // type.
            inValue.Body.providerUserKey = providerUserKey;
            return ((SilverlightBI.MembershipService.MembershipServiceSoap)(this)).BeginCreateUser4(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SilverlightBI.MembershipService.CreateUser4Response SilverlightBI.MembershipService.MembershipServiceSoap.EndCreateUser4(System.IAsyncResult result) {
            return base.Channel.EndCreateUser4(result);
        }
        
        /// <summary>
        /// Same three outputs as EndCreateUser3: status, message text and the created user.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private SilverlightBI.MembershipService.MembershipUserEx EndCreateUser4(System.IAsyncResult result, out SilverlightBI.MembershipService.MembershipCreateStatus status, out string Message) {
            SilverlightBI.MembershipService.CreateUser4Response retVal = ((SilverlightBI.MembershipService.MembershipServiceSoap)(this)).EndCreateUser4(result);
            status = retVal.Body.status;
            Message = retVal.Body.Message;
            return retVal.Body.CreateUser4Result;
        }
        
        /// <summary>
        /// Unpacks seven values in the order CreateUser4Async writes them.
        /// </summary>
        private System.IAsyncResult OnBeginCreateUser4(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string username = ((string)(inValues[0]));
            string password = ((string)(inValues[1]));
            string email = ((string)(inValues[2]));
            string passwordQuestion = ((string)(inValues[3]));
            string passwordAnswer = ((string)(inValues[4]));
            bool isApproved = ((bool)(inValues[5]));
            // The cast to object cannot fail, so whatever the caller passed, including null,
            // reaches BeginCreateUser4 unchanged.
            object providerUserKey = ((object)(inValues[6]));
            return this.BeginCreateUser4(username, password, email, passwordQuestion, passwordAnswer, isApproved, providerUserKey, callback, asyncState);
        }
        
        /// <summary>
        /// Results keep the status, Message, user order used by the six-field variant, so both can
        /// be read the same way.
        /// </summary>
        private object[] OnEndCreateUser4(System.IAsyncResult result) {
            SilverlightBI.MembershipService.MembershipCreateStatus status;
            string Message;
            SilverlightBI.MembershipService.MembershipUserEx retVal = this.EndCreateUser4(result, out status, out Message);
            return new object[] {
                    status,
                    Message,
                    retVal};
        }
        
        /// <summary>
        /// Raises CreateUser4Completed with the operation-specific event args when a handler is
        /// attached.
        /// </summary>
        private void OnCreateUser4Completed(object state) {
            if ((this.CreateUser4Completed != null)) {
                System.ServiceModel.ClientBase<MembershipServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<MembershipServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.CreateUser4Completed(this, new CreateUser4CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void CreateUser4Async(string username, string password, string email, string passwordQuestion, string passwordAnswer, bool isApproved, object providerUserKey) {
            this.CreateUser4Async(username, password, email, passwordQuestion, passwordAnswer, isApproved, providerUserKey, null);
        }
        
        /// <summary>
        /// Same caching and dispatch pattern, using the CreateUser4 delegate fields.
        /// </summary>
        public void CreateUser4Async(string username, string password, string email, string passwordQuestion, string passwordAnswer, bool isApproved, object providerUserKey, object userState) {
            if ((this.onBeginCreateUser4Delegate == null)) {
                this.onBeginCreateUser4Delegate = new System.ServiceModel.ClientBase<MembershipServiceSoap>.BeginOperationDelegate(this.OnBeginCreateUser4);
            }
            if ((this.onEndCreateUser4Delegate == null)) {
                this.onEndCreateUser4Delegate = new System.ServiceModel.ClientBase<MembershipServiceSoap>.EndOperationDelegate(this.OnEndCreateUser4);
            }
            if ((this.onCreateUser4CompletedDelegate == null)) {
                this.onCreateUser4CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateUser4Completed);
            }
            // providerUserKey must stay last, at index 6, where OnBeginCreateUser4 reads it.
            base.InvokeAsync(this.onBeginCreateUser4Delegate, new object[] {
                        username,
                        password,
                        email,
                        passwordQuestion,
                        passwordAnswer,
                        isApproved,
                        providerUserKey}, this.onEndCreateUser4Delegate, this.onCreateUser4CompletedDelegate, userState);
        }
        
        /// <summary>
        /// Contract-level begin for the create request that takes a full user object.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SilverlightBI.MembershipService.MembershipServiceSoap.BeginCreateUser5(SilverlightBI.MembershipService.CreateUser5Request request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateUser5(request, callback, asyncState);
        }
        
        /// <summary>
        /// Sends a whole MembershipUserEx together with the password, a role list and a customer
        /// name, rather than separate user fields.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginCreateUser5(SilverlightBI.MembershipService.MembershipUserEx user, string password, SilverlightBI.MembershipService.ArrayOfString roles, string customerName, System.AsyncCallback callback, object asyncState) {
            SilverlightBI.MembershipService.CreateUser5Request inValue = new SilverlightBI.MembershipService.CreateUser5Request();
            inValue.Body = new SilverlightBI.MembershipService.CreateUser5RequestBody();
            // The user object is placed in the body by reference; this method does not copy it.
            inValue.Body.user = user;
            inValue.Body.password = password;
            // roles uses the service's ArrayOfString collection type rather than string[]; it is
            // passed through as given, and a null list is not checked here.
            inValue.Body.roles = roles;
            inValue.Body.customerName = customerName;
            return ((SilverlightBI.MembershipService.MembershipServiceSoap)(this)).BeginCreateUser5(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SilverlightBI.MembershipService.CreateUser5Response SilverlightBI.MembershipService.MembershipServiceSoap.EndCreateUser5(System.IAsyncResult result) {
            return base.Channel.EndCreateUser5(result);
        }
        
        /// <summary>
        /// Returns the user object from the response together with Message; this variant gives back
        /// no separate status value.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private SilverlightBI.MembershipService.MembershipUserEx EndCreateUser5(System.IAsyncResult result, out string Message) {
            SilverlightBI.MembershipService.CreateUser5Response retVal = ((SilverlightBI.MembershipService.MembershipServiceSoap)(this)).EndCreateUser5(result);
            Message = retVal.Body.Message;
            return retVal.Body.CreateUser5Result;
        }
        
        /// <summary>
        /// Unpacks the user, password, role list and customer name from indexes 0 to 3.
        /// </summary>
        private System.IAsyncResult OnBeginCreateUser5(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SilverlightBI.MembershipService.MembershipUserEx user = ((SilverlightBI.MembershipService.MembershipUserEx)(inValues[0]));
            string password = ((string)(inValues[1]));
            // The slot must hold an ArrayOfString or null; a plain string array would throw
            // InvalidCastException here.
            SilverlightBI.MembershipService.ArrayOfString roles = ((SilverlightBI.MembershipService.ArrayOfString)(inValues[2]));
            string customerName = ((string)(inValues[3]));
            return this.BeginCreateUser5(user, password, roles, customerName, callback, asyncState);
        }
        
        /// <summary>
        /// Results are ordered Message then user, like the first two create variants.
        /// </summary>
        private object[] OnEndCreateUser5(System.IAsyncResult result) {
            string Message;
            SilverlightBI.MembershipService.MembershipUserEx retVal = this.EndCreateUser5(result, out Message);
            return new object[] {
                    Message,
                    retVal};
        }
        
        /// <summary>
        /// Raises CreateUser5Completed when a handler is attached.
        /// </summary>
        private void OnCreateUser5Completed(object state) {
            if ((this.CreateUser5Completed != null)) {
                System.ServiceModel.ClientBase<MembershipServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<MembershipServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.CreateUser5Completed(this, new CreateUser5CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void CreateUser5Async(SilverlightBI.MembershipService.MembershipUserEx user, string password, SilverlightBI.MembershipService.ArrayOfString roles, string customerName) {
            this.CreateUser5Async(user, password, roles, customerName, null);
        }
        
        /// <summary>
        /// Same lazy caching of the three CreateUser5 delegates before dispatch.
        /// </summary>
        public void CreateUser5Async(SilverlightBI.MembershipService.MembershipUserEx user, string password, SilverlightBI.MembershipService.ArrayOfString roles, string customerName, object userState) {
            if ((this.onBeginCreateUser5Delegate == null)) {
                this.onBeginCreateUser5Delegate = new System.ServiceModel.ClientBase<MembershipServiceSoap>.BeginOperationDelegate(this.OnBeginCreateUser5);
            }
            if ((this.onEndCreateUser5Delegate == null)) {
                this.onEndCreateUser5Delegate = new System.ServiceModel.ClientBase<MembershipServiceSoap>.EndOperationDelegate(this.OnEndCreateUser5);
            }
            if ((this.onCreateUser5CompletedDelegate == null)) {
                this.onCreateUser5CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateUser5Completed);
            }
            // Order user, password, roles, customerName must match the indexes read in
            // OnBeginCreateUser5.
            base.InvokeAsync(this.onBeginCreateUser5Delegate, new object[] {
                        user,
                        password,
                        roles,
                        customerName}, this.onEndCreateUser5Delegate, this.onCreateUser5CompletedDelegate, userState);
        }
        
        /// <summary>
        /// Contract-level begin for deleting one user by name.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SilverlightBI.MembershipService.MembershipServiceSoap.BeginDeleteUser(SilverlightBI.MembershipService.DeleteUserRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteUser(request, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the single username in a DeleteUserRequest.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginDeleteUser(string username, System.AsyncCallback callback, object asyncState) {
            SilverlightBI.MembershipService.DeleteUserRequest inValue = new SilverlightBI.MembershipService.DeleteUserRequest();
            inValue.Body = new SilverlightBI.MembershipService.DeleteUserRequestBody();
            inValue.Body.username = username;
            return ((SilverlightBI.MembershipService.MembershipServiceSoap)(this)).BeginDeleteUser(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SilverlightBI.MembershipService.DeleteUserResponse SilverlightBI.MembershipService.MembershipServiceSoap.EndDeleteUser(System.IAsyncResult result) {
            return base.Channel.EndDeleteUser(result);
        }
        
        /// <summary>
        /// The delete variants return a bool taken from the response, with the service text handed
        /// out through Message.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool EndDeleteUser(System.IAsyncResult result, out string Message) {
            SilverlightBI.MembershipService.DeleteUserResponse retVal = ((SilverlightBI.MembershipService.MembershipServiceSoap)(this)).EndDeleteUser(result);
            Message = retVal.Body.Message;
            // This is the service's reported outcome; a transport or fault error never gets this
            // far and surfaces through Error on the completed event.
            return retVal.Body.DeleteUserResult;
        }
        
        /// <summary>
        /// The argument array has one slot, the username at index 0.
        /// </summary>
        private System.IAsyncResult OnBeginDeleteUser(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string username = ((string)(inValues[0]));
            return this.BeginDeleteUser(username, callback, asyncState);
        }
        
        /// <summary>
        /// Results are ordered Message then the boxed bool, the same positions the create calls use
        /// for Message and user.
        /// </summary>
        private object[] OnEndDeleteUser(System.IAsyncResult result) {
            string Message;
            // The bool is boxed when it is placed in the object array, so readers of e.Results
            // must unbox it.
            bool retVal = this.EndDeleteUser(result, out Message);
            return new object[] {
                    Message,
                    retVal};
        }
        
        /// <summary>
        /// Raises DeleteUserCompleted when a handler is attached.
        /// </summary>
        private void OnDeleteUserCompleted(object state) {
            if ((this.DeleteUserCompleted != null)) {
                System.ServiceModel.ClientBase<MembershipServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<MembershipServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.DeleteUserCompleted(this, new DeleteUserCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void DeleteUserAsync(string username) {
            this.DeleteUserAsync(username, null);
        }
        
        /// <summary>
        /// Caches the DeleteUser delegates and starts the call.
        /// </summary>
        public void DeleteUserAsync(string username, object userState) {
            if ((this.onBeginDeleteUserDelegate == null)) {
                this.onBeginDeleteUserDelegate = new System.ServiceModel.ClientBase<MembershipServiceSoap>.BeginOperationDelegate(this.OnBeginDeleteUser);
            }
            if ((this.onEndDeleteUserDelegate == null)) {
                this.onEndDeleteUserDelegate = new System.ServiceModel.ClientBase<MembershipServiceSoap>.EndOperationDelegate(this.OnEndDeleteUser);
            }
            if ((this.onDeleteUserCompletedDelegate == null)) {
                this.onDeleteUserCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteUserCompleted);
            }
            // The array carries only the username; its position must match OnBeginDeleteUser.
            base.InvokeAsync(this.onBeginDeleteUserDelegate, new object[] {
                        username}, this.onEndDeleteUserDelegate, this.onDeleteUserCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Contract-level begin for deleting one user with an extra flag.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SilverlightBI.MembershipService.MembershipServiceSoap.BeginDeleteUser2(SilverlightBI.MembershipService.DeleteUser2Request request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteUser2(request, callback, asyncState);
        }
        
        /// <summary>
        /// Adds the deleteAllRelatedData flag to the single-user delete and passes it to the
        /// service unchanged.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginDeleteUser2(string username, bool deleteAllRelatedData, System.AsyncCallback callback, object asyncState) {
            SilverlightBI.MembershipService.DeleteUser2Request inValue = new SilverlightBI.MembershipService.DeleteUser2Request();
            inValue.Body = new SilverlightBI.MembershipService.DeleteUser2RequestBody();
            inValue.Body.username = username;
            inValue.Body.deleteAllRelatedData = deleteAllRelatedData;
            return ((SilverlightBI.MembershipService.MembershipServiceSoap)(this)).BeginDeleteUser2(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SilverlightBI.MembershipService.DeleteUser2Response SilverlightBI.MembershipService.MembershipServiceSoap.EndDeleteUser2(System.IAsyncResult result) {
            return base.Channel.EndDeleteUser2(result);
        }
        
        /// <summary>
        /// Same bool and Message unwrapping as EndDeleteUser, reading DeleteUser2Result.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool EndDeleteUser2(System.IAsyncResult result, out string Message) {
            SilverlightBI.MembershipService.DeleteUser2Response retVal = ((SilverlightBI.MembershipService.MembershipServiceSoap)(this)).EndDeleteUser2(result);
            Message = retVal.Body.Message;
            return retVal.Body.DeleteUser2Result;
        }
        
        /// <summary>
        /// Index 0 is the username and index 1 the boxed flag.
        /// </summary>
        private System.IAsyncResult OnBeginDeleteUser2(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string username = ((string)(inValues[0]));
            // Unboxing requires a boxed bool in slot 1; DeleteUser2Async always puts one there.
            bool deleteAllRelatedData = ((bool)(inValues[1]));
            return this.BeginDeleteUser2(username, deleteAllRelatedData, callback, asyncState);
        }
        
        /// <summary>
        /// Results are ordered Message then the boxed bool.
        /// </summary>
        private object[] OnEndDeleteUser2(System.IAsyncResult result) {
            string Message;
            bool retVal = this.EndDeleteUser2(result, out Message);
            return new object[] {
                    Message,
                    retVal};
        }
        
        /// <summary>
        /// Raises DeleteUser2Completed when a handler is attached.
        /// </summary>
        private void OnDeleteUser2Completed(object state) {
            if ((this.DeleteUser2Completed != null)) {
                System.ServiceModel.ClientBase<MembershipServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<MembershipServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.DeleteUser2Completed(this, new DeleteUser2CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void DeleteUser2Async(string username, bool deleteAllRelatedData) {
            this.DeleteUser2Async(username, deleteAllRelatedData, null);
        }
        
        /// <summary>
        /// Caches the DeleteUser2 delegates and starts the call.
        /// </summary>
        public void DeleteUser2Async(string username, bool deleteAllRelatedData, object userState) {
            if ((this.onBeginDeleteUser2Delegate == null)) {
                this.onBeginDeleteUser2Delegate = new System.ServiceModel.ClientBase<MembershipServiceSoap>.BeginOperationDelegate(this.OnBeginDeleteUser2);
            }
            if ((this.onEndDeleteUser2Delegate == null)) {
                this.onEndDeleteUser2Delegate = new System.ServiceModel.ClientBase<MembershipServiceSoap>.EndOperationDelegate(this.OnEndDeleteUser2);
            }
            if ((this.onDeleteUser2CompletedDelegate == null)) {
                this.onDeleteUser2CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteUser2Completed);
            }
            // username first and the flag second, matching OnBeginDeleteUser2.
            base.InvokeAsync(this.onBeginDeleteUser2Delegate, new object[] {
                        username,
                        deleteAllRelatedData}, this.onEndDeleteUser2Delegate, this.onDeleteUser2CompletedDelegate, userState);
        }
        
        /// <summary>
        /// Contract-level begin for deleting several users in one request.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SilverlightBI.MembershipService.MembershipServiceSoap.BeginDeleteUsers(SilverlightBI.MembershipService.DeleteUsersRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteUsers(request, callback, asyncState);
        }
        
        /// <summary>
        /// Sends a list of usernames with one shared deleteAllRelatedData flag, so every listed
        /// user is handled with the same flag.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginDeleteUsers(SilverlightBI.MembershipService.ArrayOfString usernames, bool deleteAllRelatedData, System.AsyncCallback callback, object asyncState) {
            SilverlightBI.MembershipService.DeleteUsersRequest inValue = new SilverlightBI.MembershipService.DeleteUsersRequest();
            inValue.Body = new SilverlightBI.MembershipService.DeleteUsersRequestBody();
            // The ArrayOfString list is placed in the body as given; empty or null lists are not
            // checked before sending.
            inValue.Body.usernames = usernames;
            inValue.Body.deleteAllRelatedData = deleteAllRelatedData;
            return ((SilverlightBI.MembershipService.MembershipServiceSoap)(this)).BeginDeleteUsers(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SilverlightBI.MembershipService.DeleteUsersResponse SilverlightBI.MembershipService.MembershipServiceSoap.EndDeleteUsers(System.IAsyncResult result) {
            return base.Channel.EndDeleteUsers(result);
        }
        
        /// <summary>
        /// The response gives back a single bool for the whole batch together with Message, not one
        /// result per username.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool EndDeleteUsers(System.IAsyncResult result, out string Message) {
            SilverlightBI.MembershipService.DeleteUsersResponse retVal = ((SilverlightBI.MembershipService.MembershipServiceSoap)(this)).EndDeleteUsers(result);
            Message = retVal.Body.Message;
            return retVal.Body.DeleteUsersResult;
        }
        
        /// <summary>
        /// Index 0 must hold an ArrayOfString (or null) and index 1 a boxed bool.
        /// </summary>
        private System.IAsyncResult OnBeginDeleteUsers(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SilverlightBI.MembershipService.ArrayOfString usernames = ((SilverlightBI.MembershipService.ArrayOfString)(inValues[0]));
            bool deleteAllRelatedData = ((bool)(inValues[1]));
            return this.BeginDeleteUsers(usernames, deleteAllRelatedData, callback, asyncState);
        }
        
        /// <summary>
        /// Results are ordered Message then the boxed batch result.
        /// </summary>
        private object[] OnEndDeleteUsers(System.IAsyncResult result) {
            string Message;
            bool retVal = this.EndDeleteUsers(result, out Message);
            return new object[] {
                    Message,
                    retVal};
        }
        
        /// <summary>
        /// Raises DeleteUsersCompleted when a handler is attached.
        /// </summary>
        private void OnDeleteUsersCompleted(object state) {
            if ((this.DeleteUsersCompleted != null)) {
                System.ServiceModel.ClientBase<MembershipServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<MembershipServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.DeleteUsersCompleted(this, new DeleteUsersCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Convenience overload that forwards to the three-argument DeleteUsersAsync with a null
        /// userState.
        /// </summary>
        public void DeleteUsersAsync(SilverlightBI.MembershipService.ArrayOfString usernames, bool deleteAllRelatedData) {
            this.DeleteUsersAsync(usernames, deleteAllRelatedData, null);
        }
    }
}

#pragma warning restore 1591
