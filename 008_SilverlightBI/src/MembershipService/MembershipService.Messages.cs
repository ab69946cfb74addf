// Message contracts, bodies and completed-event arguments of the MembershipService proxy, as the service
// answers them (elements in the order of its WSDL, namespace http://teltatia.com/).
namespace SilverlightBI.MembershipService {
    using System.Runtime.Serialization;
    using System.ServiceModel;

    /// <summary>
    /// IsWrapped=false means no extra wrapper element is added. The single Body member becomes the
    /// SOAP body element, so Body is what defines the operation's XML. Every request and response
    /// class below has this same one-member, unwrapped shape.
    /// </summary>
    [MessageContract(IsWrapped=false)]
    public class GetUserRequest {
        /// <summary>
        /// The element name comes from this Name and Namespace, not from the class name. The
        /// service picks the operation by this element, so changing the Name breaks the call.
        /// </summary>
        [MessageBodyMember(Name="GetUser", Namespace="http://teltatia.com/", Order=0)]
        public GetUserRequestBody Body;

        /// <summary>
        /// Leaves Body null until it is assigned.
        /// </summary>
        public GetUserRequest() { }

        /// <summary>
        /// Stores the given body by reference. Changes made to that object before the message is
        /// sent still show up in it.
        /// </summary>
        public GetUserRequest(GetUserRequestBody Body) { this.Body = Body; }
    }

    /// <summary>
    /// Has no members because GetUser takes no arguments. It still produces an empty GetUser
    /// element, which is what names the operation to the service.
    /// </summary>
    [DataContract(Namespace="http://teltatia.com/")]
    public class GetUserRequestBody {
    }

    /// <summary>
    /// Used for the reply. The GetUserResponse element is read into Body.
    /// </summary>
    [MessageContract(IsWrapped=false)]
    public class GetUserResponse {
        [MessageBodyMember(Name="GetUserResponse", Namespace="http://teltatia.com/", Order=0)]
        public GetUserResponseBody Body;

        public GetUserResponse() { }

        public GetUserResponse(GetUserResponseBody Body) { this.Body = Body; }
    }

    /// <summary>
    /// GetUserResult is first on the wire (Order 0) and Message second. Both are omitted when null,
    /// so an absent element reads back as null.
    /// </summary>
    [DataContract(Namespace="http://teltatia.com/")]
    public class GetUserResponseBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public MembershipUserEx GetUserResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    /// <summary>
    /// Hands a finished asynchronous GetUser call to its handler. The base class keeps the error,
    /// the cancelled flag and the user state, and this class keeps the outputs in a positional
    /// array.
    /// </summary>
    public class GetUserCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Outputs are stored by position: Message at index 0 and the user at index 1. That is the
        /// reverse of their order on the wire.
        /// </summary>
        private object[] results;

        public GetUserCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            // The array is kept as given, with no length check. A shorter array makes a getter
            // throw IndexOutOfRangeException only when that getter is read.
            this.results = results;
        }

        /// <summary>
        /// RaiseExceptionIfNecessary throws TargetInvocationException wrapping Error if the call
        /// failed, and InvalidOperationException if it was cancelled. Handlers should test Error
        /// and Cancelled before reading any output.
        /// </summary>
        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        /// <summary>
        /// A null entry casts to null rather than throwing, so "no user" comes out as a null
        /// Result.
        /// </summary>
        public MembershipUserEx Result {
            get { this.RaiseExceptionIfNecessary(); return ((MembershipUserEx)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class GetUser2Request {
        /// <summary>
        /// The GetUser2 element is what tells this overload apart from GetUser, even though both
        /// answer with a MembershipUserEx.
        /// </summary>
        [MessageBodyMember(Name="GetUser2", Namespace="http://teltatia.com/", Order=0)]
        public GetUser2RequestBody Body;

        public GetUser2Request() { }

        public GetUser2Request(GetUser2RequestBody Body) { this.Body = Body; }
    }

    /// <summary>
    /// Unlike GetUserRequestBody, this body carries the name of the user to look up. The field name
    /// username is also the element name. A null name is left out, which sends an empty GetUser2
    /// element.
    /// </summary>
    [DataContract(Namespace="http://teltatia.com/")]
    public class GetUser2RequestBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string username;
    }

    [MessageContract(IsWrapped=false)]
    public class GetUser2Response {
        [MessageBodyMember(Name="GetUser2Response", Namespace="http://teltatia.com/", Order=0)]
        public GetUser2ResponseBody Body;

        public GetUser2Response() { }

        public GetUser2Response(GetUser2ResponseBody Body) { this.Body = Body; }
    }

    /// <summary>
    /// Same layout as GetUserResponseBody, but the result element is named GetUser2Result.
    /// </summary>
    [DataContract(Namespace="http://teltatia.com/")]
    public class GetUser2ResponseBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public MembershipUserEx GetUser2Result;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    /// <summary>
    /// Same two positions as GetUserCompletedEventArgs: Message at index 0 and the user at index 1.
    /// </summary>
    public class GetUser2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetUser2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        /// <summary>
        /// Reading this after a failed or cancelled call throws before the cast is reached.
        /// </summary>
        public MembershipUserEx Result {
            get { this.RaiseExceptionIfNecessary(); return ((MembershipUserEx)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class GetAllUsersRequest {
        /// <summary>
        /// Asks for every user without paging.
        /// </summary>
        [MessageBodyMember(Name="GetAllUsers", Namespace="http://teltatia.com/", Order=0)]
        public GetAllUsersRequestBody Body;

        public GetAllUsersRequest() { }

        public GetAllUsersRequest(GetAllUsersRequestBody Body) { this.Body = Body; }
    }

    /// <summary>
    /// No members, because the unpaged call takes no arguments.
    /// </summary>
    [DataContract(Namespace="http://teltatia.com/")]
    public class GetAllUsersRequestBody {
    }

    [MessageContract(IsWrapped=false)]
    public class GetAllUsersResponse {
        [MessageBodyMember(Name="GetAllUsersResponse", Namespace="http://teltatia.com/", Order=0)]
        public GetAllUsersResponseBody Body;

        public GetAllUsersResponse() { }

        public GetAllUsersResponse(GetAllUsersResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class GetAllUsersResponseBody {
        /// <summary>
        /// A null array is omitted from the XML. An empty array is written as an empty element and
        /// reads back as an empty array. So null and "no users" can be told apart.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public MembershipUserEx[] GetAllUsersResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    /// <summary>
    /// Two outputs: Message at index 0 and the user array at index 1.
    /// </summary>
    public class GetAllUsersCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetAllUsersCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        /// <summary>
        /// Returns the array exactly as it sits in the results. Callers must cope with both null
        /// and a zero-length array.
        /// </summary>
        public MembershipUserEx[] Result {
            get { this.RaiseExceptionIfNecessary(); return ((MembershipUserEx[])(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class GetAllUsers2Request {
        /// <summary>
        /// The paged form of GetAllUsers.
        /// </summary>
        [MessageBodyMember(Name="GetAllUsers2", Namespace="http://teltatia.com/", Order=0)]
        public GetAllUsers2RequestBody Body;

        public GetAllUsers2Request() { }

        public GetAllUsers2Request(GetAllUsers2RequestBody Body) { this.Body = Body; }
    }

    /// <summary>
    /// The paging inputs are ints.
    /// </summary>
    [DataContract(Namespace="http://teltatia.com/")]
    public class GetAllUsers2RequestBody {
        /// <summary>
        /// pageIndex and pageSize lack EmitDefaultValue=false, so they are always written, zero
        /// included. For pageIndex 0 and pageSize 0, both elements still go out with value 0. What
        /// the service does with those values is not decided here.
        /// </summary>
        [DataMember(Order=0)]
        public int pageIndex;
        [DataMember(Order=1)]
        public int pageSize;
    }

    [MessageContract(IsWrapped=false)]
    public class GetAllUsers2Response {
        [MessageBodyMember(Name="GetAllUsers2Response", Namespace="http://teltatia.com/", Order=0)]
        public GetAllUsers2ResponseBody Body;

        public GetAllUsers2Response() { }

        public GetAllUsers2Response(GetAllUsers2ResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class GetAllUsers2ResponseBody {
        /// <summary>
        /// The page of users comes first, before the count.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public MembershipUserEx[] GetAllUsers2Result;
        /// <summary>
        /// totalRecords is always written and is not IsRequired. If the element is absent it reads
        /// back as 0, the same as a genuine count of zero.
        /// </summary>
        [DataMember(Order=1)]
        public int totalRecords;
        [DataMember(EmitDefaultValue=false, Order=2)]
        public string Message;
    }

    /// <summary>
    /// Three outputs shift the positions: totalRecords at index 0, Message at index 1, and the
    /// users at index 2. Keep these indexes in step with whatever fills the array.
    /// </summary>
    public class GetAllUsers2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetAllUsers2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Unboxes the entry as int. A null entry throws NullReferenceException, and a value boxed
        /// as any other type, even long, throws InvalidCastException.
        /// </summary>
        public int totalRecords {
            get { this.RaiseExceptionIfNecessary(); return ((int)(this.results[0])); }
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[1])); }
        }

        /// <summary>
        /// The users sit last, at index 2, although GetAllUsers2Result is first on the wire.
        /// </summary>
        public MembershipUserEx[] Result {
            get { this.RaiseExceptionIfNecessary(); return ((MembershipUserEx[])(this.results[2])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class FindUsersByNameRequest {
        /// <summary>
        /// Searches by user name without paging.
        /// </summary>
        [MessageBodyMember(Name="FindUsersByName", Namespace="http://teltatia.com/", Order=0)]
        public FindUsersByNameRequestBody Body;

        public FindUsersByNameRequest() { }

        public FindUsersByNameRequest(FindUsersByNameRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class FindUsersByNameRequestBody {
        /// <summary>
        /// The pattern is sent as usernameToMatch, and the field name is the element name. Renaming
        /// the field changes what the service receives. A null pattern is left out.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string usernameToMatch;
    }

    [MessageContract(IsWrapped=false)]
    public class FindUsersByNameResponse {
        [MessageBodyMember(Name="FindUsersByNameResponse", Namespace="http://teltatia.com/", Order=0)]
        public FindUsersByNameResponseBody Body;

        public FindUsersByNameResponse() { }

        public FindUsersByNameResponse(FindUsersByNameResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class FindUsersByNameResponseBody {
        /// <summary>
        /// Matches come back as an array, omitted when null.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public MembershipUserEx[] FindUsersByNameResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    /// <summary>
    /// Positions are Message at index 0 and matches at index 1, the same as
    /// GetAllUsersCompletedEventArgs.
    /// </summary>
    public class FindUsersByNameCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public FindUsersByNameCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public MembershipUserEx[] Result {
            get { this.RaiseExceptionIfNecessary(); return ((MembershipUserEx[])(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class FindUsersByName2Request {
        /// <summary>
        /// The paged form of FindUsersByName.
        /// </summary>
        [MessageBodyMember(Name="FindUsersByName2", Namespace="http://teltatia.com/", Order=0)]
        public FindUsersByName2RequestBody Body;

        public FindUsersByName2Request() { }

        public FindUsersByName2Request(FindUsersByName2RequestBody Body) { this.Body = Body; }
    }

    /// <summary>
    /// Adds paging to FindUsersByName: usernameToMatch at Order 0, then pageIndex and pageSize. The
    /// two ints are always sent.
    /// </summary>
    [DataContract(Namespace="http://teltatia.com/")]
    public class FindUsersByName2RequestBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string usernameToMatch;
        [DataMember(Order=1)]
        public int pageIndex;
        [DataMember(Order=2)]
        public int pageSize;
    }

    [MessageContract(IsWrapped=false)]
    public class FindUsersByName2Response {
        [MessageBodyMember(Name="FindUsersByName2Response", Namespace="http://teltatia.com/", Order=0)]
        public FindUsersByName2ResponseBody Body;

        public FindUsersByName2Response() { }

        public FindUsersByName2Response(FindUsersByName2ResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class FindUsersByName2ResponseBody {
        /// <summary>
        /// Matches, then the always-present totalRecords, then Message. This mirrors
        /// GetAllUsers2ResponseBody.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public MembershipUserEx[] FindUsersByName2Result;
        [DataMember(Order=1)]
        public int totalRecords;
        [DataMember(EmitDefaultValue=false, Order=2)]
        public string Message;
    }

    /// <summary>
    /// Same three positions as GetAllUsers2CompletedEventArgs: count at index 0, Message at index
    /// 1, matches at index 2.
    /// </summary>
    public class FindUsersByName2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public FindUsersByName2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// A null entry at index 0 throws NullReferenceException on unboxing rather than giving 0.
        /// </summary>
        public int totalRecords {
            get { this.RaiseExceptionIfNecessary(); return ((int)(this.results[0])); }
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[1])); }
        }

        public MembershipUserEx[] Result {
            get { this.RaiseExceptionIfNecessary(); return ((MembershipUserEx[])(this.results[2])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class FindUsersByEmailRequest {
        /// <summary>
        /// Searches by e-mail rather than by user name. The response has the same shape as
        /// FindUsersByName.
        /// </summary>
        [MessageBodyMember(Name="FindUsersByEmail", Namespace="http://teltatia.com/", Order=0)]
        public FindUsersByEmailRequestBody Body;

        public FindUsersByEmailRequest() { }

        public FindUsersByEmailRequest(FindUsersByEmailRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class FindUsersByEmailRequestBody {
        /// <summary>
        /// emailToMatch is dropped when null, which sends an empty FindUsersByEmail element.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string emailToMatch;
    }

    [MessageContract(IsWrapped=false)]
    public class FindUsersByEmailResponse {
        [MessageBodyMember(Name="FindUsersByEmailResponse", Namespace="http://teltatia.com/", Order=0)]
        public FindUsersByEmailResponseBody Body;

        public FindUsersByEmailResponse() { }

        public FindUsersByEmailResponse(FindUsersByEmailResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class FindUsersByEmailResponseBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public MembershipUserEx[] FindUsersByEmailResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    /// <summary>
    /// Message at index 0, matching users at index 1.
    /// </summary>
    public class FindUsersByEmailCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public FindUsersByEmailCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public MembershipUserEx[] Result {
            get { this.RaiseExceptionIfNecessary(); return ((MembershipUserEx[])(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class FindUsersByEmail2Request {
        /// <summary>
        /// The paged e-mail search.
        /// </summary>
        [MessageBodyMember(Name="FindUsersByEmail2", Namespace="http://teltatia.com/", Order=0)]
        public FindUsersByEmail2RequestBody Body;

        public FindUsersByEmail2Request() { }

        public FindUsersByEmail2Request(FindUsersByEmail2RequestBody Body) { this.Body = Body; }
    }

    /// <summary>
    /// Members are emailToMatch, pageIndex and pageSize, in that order. The ints are written even
    /// when zero.
    /// </summary>
    [DataContract(Namespace="http://teltatia.com/")]
    public class FindUsersByEmail2RequestBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string emailToMatch;
        [DataMember(Order=1)]
        public int pageIndex;
        [DataMember(Order=2)]
        public int pageSize;
    }

    [MessageContract(IsWrapped=false)]
    public class FindUsersByEmail2Response {
        [MessageBodyMember(Name="FindUsersByEmail2Response", Namespace="http://teltatia.com/", Order=0)]
        public FindUsersByEmail2ResponseBody Body;

        public FindUsersByEmail2Response() { }

        public FindUsersByEmail2Response(FindUsersByEmail2ResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class FindUsersByEmail2ResponseBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public MembershipUserEx[] FindUsersByEmail2Result;
        /// <summary>
        /// Written even when zero. If it is missing from the XML it reads back as 0.
        /// </summary>
        [DataMember(Order=1)]
        public int totalRecords;
        [DataMember(EmitDefaultValue=false, Order=2)]
        public string Message;
    }

    /// <summary>
    /// Count at index 0, Message at index 1, users at index 2.
    /// </summary>
    public class FindUsersByEmail2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public FindUsersByEmail2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Unboxing requires an int boxed at index 0. Any other boxed type throws
        /// InvalidCastException.
        /// </summary>
        public int totalRecords {
            get { this.RaiseExceptionIfNecessary(); return ((int)(this.results[0])); }
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[1])); }
        }

        public MembershipUserEx[] Result {
            get { this.RaiseExceptionIfNecessary(); return ((MembershipUserEx[])(this.results[2])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class GetAuthenticationModeRequest {
        [MessageBodyMember(Name="GetAuthenticationMode", Namespace="http://teltatia.com/", Order=0)]
        public GetAuthenticationModeRequestBody Body;

        public GetAuthenticationModeRequest() { }

        public GetAuthenticationModeRequest(GetAuthenticationModeRequestBody Body) { this.Body = Body; }
    }

    /// <summary>
    /// Takes no arguments.
    /// </summary>
    [DataContract(Namespace="http://teltatia.com/")]
    public class GetAuthenticationModeRequestBody {
    }

    [MessageContract(IsWrapped=false)]
    public class GetAuthenticationModeResponse {
        [MessageBodyMember(Name="GetAuthenticationModeResponse", Namespace="http://teltatia.com/", Order=0)]
        public GetAuthenticationModeResponseBody Body;

        public GetAuthenticationModeResponse() { }

        public GetAuthenticationModeResponse(GetAuthenticationModeResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class GetAuthenticationModeResponseBody {
        /// <summary>
        /// The mode comes back as plain text, not as an enumeration, so this type places no limit
        /// on which values arrive.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string GetAuthenticationModeResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    /// <summary>
    /// Message at index 0 and the mode string at index 1.
    /// </summary>
    public class GetAuthenticationModeCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetAuthenticationModeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        /// <summary>
        /// A plain string cast, so a null entry yields null instead of throwing.
        /// </summary>
        public string Result {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class CreateUserRequest {
        [MessageBodyMember(Name="CreateUser", Namespace="http://teltatia.com/", Order=0)]
        public CreateUserRequestBody Body;

        public CreateUserRequest() { }

        public CreateUserRequest(CreateUserRequestBody Body) { this.Body = Body; }
    }

    /// <summary>
    /// The smallest of the five create forms: only a name and a password.
    /// </summary>
    [DataContract(Namespace="http://teltatia.com/")]
    public class CreateUserRequestBody {
        /// <summary>
        /// username and password go as separate elements in the message body. Each one is omitted
        /// if null.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string username;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string password;
    }

    [MessageContract(IsWrapped=false)]
    public class CreateUserResponse {
        [MessageBodyMember(Name="CreateUserResponse", Namespace="http://teltatia.com/", Order=0)]
        public CreateUserResponseBody Body;

        public CreateUserResponse() { }

        public CreateUserResponse(CreateUserResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class CreateUserResponseBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public MembershipUserEx CreateUserResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    /// <summary>
    /// Message at index 0 and the created user at index 1.
    /// </summary>
    public class CreateUserCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public CreateUserCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        /// <summary>
        /// A null entry gives a null user, which callers must expect.
        /// </summary>
        public MembershipUserEx Result {
            get { this.RaiseExceptionIfNecessary(); return ((MembershipUserEx)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class CreateUser2Request {
        [MessageBodyMember(Name="CreateUser2", Namespace="http://teltatia.com/", Order=0)]
        public CreateUser2RequestBody Body;

        public CreateUser2Request() { }

        public CreateUser2Request(CreateUser2RequestBody Body) { this.Body = Body; }
    }

    /// <summary>
    /// Adds email, at Order 2, after the two fields of CreateUserRequestBody.
    /// </summary>
    [DataContract(Namespace="http://teltatia.com/")]
    public class CreateUser2RequestBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string username;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string password;
        [DataMember(EmitDefaultValue=false, Order=2)]
        public string email;
    }

    [MessageContract(IsWrapped=false)]
    public class CreateUser2Response {
        [MessageBodyMember(Name="CreateUser2Response", Namespace="http://teltatia.com/", Order=0)]
        public CreateUser2ResponseBody Body;

        public CreateUser2Response() { }

        public CreateUser2Response(CreateUser2ResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class CreateUser2ResponseBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public MembershipUserEx CreateUser2Result;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    /// <summary>
    /// Same positions as CreateUserCompletedEventArgs.
    /// </summary>
    public class CreateUser2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public CreateUser2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public MembershipUserEx Result {
            get { this.RaiseExceptionIfNecessary(); return ((MembershipUserEx)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class CreateUser3Request {
        [MessageBodyMember(Name="CreateUser3", Namespace="http://teltatia.com/", Order=0)]
        public CreateUser3RequestBody Body;

        public CreateUser3Request() { }

        public CreateUser3Request(CreateUser3RequestBody Body) { this.Body = Body; }
    }

    /// <summary>
    /// Adds the password question and answer and the approval flag. Its response also reports a
    /// status.
    /// </summary>
    [DataContract(Namespace="http://teltatia.com/")]
    public class CreateUser3RequestBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string username;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string password;
        [DataMember(EmitDefaultValue=false, Order=2)]
        public string email;
        [DataMember(EmitDefaultValue=false, Order=3)]
        public string passwordQuestion;
        [DataMember(EmitDefaultValue=false, Order=4)]
        public string passwordAnswer;
        /// <summary>
        /// isApproved has no EmitDefaultValue=false, so it is always sent. Leaving it unset sends
        /// false.
        /// </summary>
        [DataMember(Order=5)]
        public bool isApproved;
    }

    [MessageContract(IsWrapped=false)]
    public class CreateUser3Response {
        [MessageBodyMember(Name="CreateUser3Response", Namespace="http://teltatia.com/", Order=0)]
        public CreateUser3ResponseBody Body;

        public CreateUser3Response() { }

        public CreateUser3Response(CreateUser3ResponseBody Body) { this.Body = Body; }
    }

    /// <summary>
    /// The created user, then status, then Message. The user may be omitted when null, but status
    /// never is.
    /// </summary>
    [DataContract(Namespace="http://teltatia.com/")]
    public class CreateUser3ResponseBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public MembershipUserEx CreateUser3Result;
        /// <summary>
        /// Written even at the enumeration's default value, so the reply always carries a status
        /// element.
        /// </summary>
        [DataMember(Order=1)]
        public MembershipCreateStatus status;
        [DataMember(EmitDefaultValue=false, Order=2)]
        public string Message;
    }

    /// <summary>
    /// Three outputs: status at index 0, Message at index 1, user at index 2.
    /// </summary>
    public class CreateUser3CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public CreateUser3CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Unboxes index 0 as MembershipCreateStatus. A null entry throws NullReferenceException
        /// rather than giving a default status.
        /// </summary>
        public MembershipCreateStatus status {
            get { this.RaiseExceptionIfNecessary(); return ((MembershipCreateStatus)(this.results[0])); }
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[1])); }
        }

        public MembershipUserEx Result {
            get { this.RaiseExceptionIfNecessary(); return ((MembershipUserEx)(this.results[2])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class CreateUser4Request {
        [MessageBodyMember(Name="CreateUser4", Namespace="http://teltatia.com/", Order=0)]
        public CreateUser4RequestBody Body;

        public CreateUser4Request() { }

        public CreateUser4Request(CreateUser4RequestBody Body) { this.Body = Body; }
    }

    /// <summary>
    /// Same as CreateUser3RequestBody, plus providerUserKey at Order 6.
    /// </summary>
    [DataContract(Namespace="http://teltatia.com/")]
    public class CreateUser4RequestBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string username;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string password;
        [DataMember(EmitDefaultValue=false, Order=2)]
        public string email;
        [DataMember(EmitDefaultValue=false, Order=3)]
        public string passwordQuestion;
        [DataMember(EmitDefaultValue=false, Order=4)]
        public string passwordAnswer;
        [DataMember(Order=5)]
        public bool isApproved;
        /// <summary>
        /// Typed object, so the serializer records the value's runtime type next to it. A value
        /// whose type the serializer does not know fails when the request is serialized, not at the
        /// service.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=6)]
        public object providerUserKey;
    }

    [MessageContract(IsWrapped=false)]
    public class CreateUser4Response {
        [MessageBodyMember(Name="CreateUser4Response", Namespace="http://teltatia.com/", Order=0)]
        public CreateUser4ResponseBody Body;

        public CreateUser4Response() { }

        public CreateUser4Response(CreateUser4ResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class CreateUser4ResponseBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public MembershipUserEx CreateUser4Result;
        [DataMember(Order=1)]
        public MembershipCreateStatus status;
        [DataMember(EmitDefaultValue=false, Order=2)]
        public string Message;
    }

    /// <summary>
    /// Same layout as CreateUser3CompletedEventArgs: status, Message, user.
    /// </summary>
    public class CreateUser4CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public CreateUser4CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Same unboxing rule as CreateUser3: index 0 must hold a boxed MembershipCreateStatus.
        /// </summary>
        public MembershipCreateStatus status {
            get { this.RaiseExceptionIfNecessary(); return ((MembershipCreateStatus)(this.results[0])); }
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[1])); }
        }

        public MembershipUserEx Result {
            get { this.RaiseExceptionIfNecessary(); return ((MembershipUserEx)(this.results[2])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class CreateUser5Request {
        [MessageBodyMember(Name="CreateUser5", Namespace="http://teltatia.com/", Order=0)]
        public CreateUser5RequestBody Body;

        public CreateUser5Request() { }

        public CreateUser5Request(CreateUser5RequestBody Body) { this.Body = Body; }
    }

    /// <summary>
    /// Takes a whole MembershipUserEx in place of separate fields, plus a password, a role list and
    /// customerName. Unlike CreateUser3 and CreateUser4, its response has no status.
    /// </summary>
    [DataContract(Namespace="http://teltatia.com/")]
    public class CreateUser5RequestBody {
        /// <summary>
        /// The user's dates and flags are value types and are always written. Any date never set
        /// goes out as DateTime.MinValue.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public MembershipUserEx user;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string password;
        /// <summary>
        /// roles is omitted when null. An ArrayOfString with no items is still sent, as an empty
        /// element.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=2)]
        public ArrayOfString roles;
        [DataMember(EmitDefaultValue=false, Order=3)]
        public string customerName;
    }

    [MessageContract(IsWrapped=false)]
    public class CreateUser5Response {
        [MessageBodyMember(Name="CreateUser5Response", Namespace="http://teltatia.com/", Order=0)]
        public CreateUser5ResponseBody Body;

        public CreateUser5Response() { }

        public CreateUser5Response(CreateUser5ResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class CreateUser5ResponseBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public MembershipUserEx CreateUser5Result;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    /// <summary>
    /// Message at index 0 and the stored user at index 1.
    /// </summary>
    public class CreateUser5CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public CreateUser5CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public MembershipUserEx Result {
            get { this.RaiseExceptionIfNecessary(); return ((MembershipUserEx)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class DeleteUserRequest {
        [MessageBodyMember(Name="DeleteUser", Namespace="http://teltatia.com/", Order=0)]
        public DeleteUserRequestBody Body;

        public DeleteUserRequest() { }

        public DeleteUserRequest(DeleteUserRequestBody Body) { this.Body = Body; }
    }

    /// <summary>
    /// Identifies the user to delete by name only.
    /// </summary>
    [DataContract(Namespace="http://teltatia.com/")]
    public class DeleteUserRequestBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string username;
    }

    [MessageContract(IsWrapped=false)]
    public class DeleteUserResponse {
        [MessageBodyMember(Name="DeleteUserResponse", Namespace="http://teltatia.com/", Order=0)]
        public DeleteUserResponseBody Body;

        public DeleteUserResponse() { }

        public DeleteUserResponse(DeleteUserResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class DeleteUserResponseBody {
        /// <summary>
        /// The bool result is always written. If it is missing on read it stays false, which looks
        /// the same as a refused delete.
        /// </summary>
        [DataMember(Order=0)]
        public bool DeleteUserResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    /// <summary>
    /// Message at index 0 and the bool outcome at index 1.
    /// </summary>
    public class DeleteUserCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public DeleteUserCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        /// <summary>
        /// Unboxes as bool, so a null entry throws NullReferenceException instead of reading as
        /// false.
        /// </summary>
        public bool Result {
            get { this.RaiseExceptionIfNecessary(); return ((bool)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class DeleteUser2Request {
        [MessageBodyMember(Name="DeleteUser2", Namespace="http://teltatia.com/", Order=0)]
        public DeleteUser2RequestBody Body;

        public DeleteUser2Request() { }

        public DeleteUser2Request(DeleteUser2RequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class DeleteUser2RequestBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string username;
        /// <summary>
        /// deleteAllRelatedData is always written. An unset field therefore sends false.
        /// </summary>
        [DataMember(Order=1)]
        public bool deleteAllRelatedData;
    }

    [MessageContract(IsWrapped=false)]
    public class DeleteUser2Response {
        [MessageBodyMember(Name="DeleteUser2Response", Namespace="http://teltatia.com/", Order=0)]
        public DeleteUser2ResponseBody Body;

        public DeleteUser2Response() { }

        public DeleteUser2Response(DeleteUser2ResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class DeleteUser2ResponseBody {
        [DataMember(Order=0)]
        public bool DeleteUser2Result;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    /// <summary>
    /// Same positions as DeleteUserCompletedEventArgs.
    /// </summary>
    public class DeleteUser2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public DeleteUser2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public bool Result {
            get { this.RaiseExceptionIfNecessary(); return ((bool)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class DeleteUsersRequest {
        [MessageBodyMember(Name="DeleteUsers", Namespace="http://teltatia.com/", Order=0)]
        public DeleteUsersRequestBody Body;

        public DeleteUsersRequest() { }

        public DeleteUsersRequest(DeleteUsersRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class DeleteUsersRequestBody {
        /// <summary>
        /// Names travel as one ArrayOfString, which is left out if null.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public ArrayOfString usernames;
        [DataMember(Order=1)]
        public bool deleteAllRelatedData;
    }

    [MessageContract(IsWrapped=false)]
    public class DeleteUsersResponse {
        [MessageBodyMember(Name="DeleteUsersResponse", Namespace="http://teltatia.com/", Order=0)]
        public DeleteUsersResponseBody Body;

        public DeleteUsersResponse() { }

        public DeleteUsersResponse(DeleteUsersResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class DeleteUsersResponseBody {
        /// <summary>
        /// A single bool covers the whole batch. The message carries no per-name outcome.
        /// </summary>
        [DataMember(Order=0)]
        public bool DeleteUsersResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    /// <summary>
    /// Message at index 0 and the batch outcome at index 1.
    /// </summary>
    public class DeleteUsersCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public DeleteUsersCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public bool Result {
            get { this.RaiseExceptionIfNecessary(); return ((bool)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class UpdateUserRequest {
        [MessageBodyMember(Name="UpdateUser", Namespace="http://teltatia.com/", Order=0)]
        public UpdateUserRequestBody Body;

        public UpdateUserRequest() { }

        public UpdateUserRequest(UpdateUserRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class UpdateUserRequestBody {
        /// <summary>
        /// Sends a whole MembershipUserEx. Its required dates and flags are always written, and its
        /// null strings are omitted.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public MembershipUserEx user;
    }

    [MessageContract(IsWrapped=false)]
    public class UpdateUserResponse {
        [MessageBodyMember(Name="UpdateUserResponse", Namespace="http://teltatia.com/", Order=0)]
        public UpdateUserResponseBody Body;

        public UpdateUserResponse() { }

        public UpdateUserResponse(UpdateUserResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class UpdateUserResponseBody {
        [DataMember(Order=0)]
        public bool UpdateUserResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    /// <summary>
    /// Message at index 0 and the bool outcome at index 1.
    /// </summary>
    public class UpdateUserCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public UpdateUserCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public bool Result {
            get { this.RaiseExceptionIfNecessary(); return ((bool)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class UpdateUser2Request {
        [MessageBodyMember(Name="UpdateUser2", Namespace="http://teltatia.com/", Order=0)]
        public UpdateUser2RequestBody Body;

        public UpdateUser2Request() { }

        public UpdateUser2Request(UpdateUser2RequestBody Body) { this.Body = Body; }
    }

    /// <summary>
    /// Same members and order as CreateUser5RequestBody, but sent under the UpdateUser2 element.
    /// </summary>
    [DataContract(Namespace="http://teltatia.com/")]
    public class UpdateUser2RequestBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public MembershipUserEx user;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string password;
        [DataMember(EmitDefaultValue=false, Order=2)]
        public ArrayOfString roles;
        /// <summary>
        /// Omitted when null, like every string member in these bodies.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=3)]
        public string customerName;
    }

    [MessageContract(IsWrapped=false)]
    public class UpdateUser2Response {
        [MessageBodyMember(Name="UpdateUser2Response", Namespace="http://teltatia.com/", Order=0)]
        public UpdateUser2ResponseBody Body;

        public UpdateUser2Response() { }

        public UpdateUser2Response(UpdateUser2ResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class UpdateUser2ResponseBody {
        [DataMember(Order=0)]
        public bool UpdateUser2Result;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    /// <summary>
    /// Same positions as UpdateUserCompletedEventArgs.
    /// </summary>
    public class UpdateUser2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public UpdateUser2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public bool Result {
            get { this.RaiseExceptionIfNecessary(); return ((bool)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class ChangePasswordRequest {
        [MessageBodyMember(Name="ChangePassword", Namespace="http://teltatia.com/", Order=0)]
        public ChangePasswordRequestBody Body;

        public ChangePasswordRequest() { }

        public ChangePasswordRequest(ChangePasswordRequestBody Body) { this.Body = Body; }
    }

    /// <summary>
    /// Carries only a username and one password element.
    /// </summary>
    [DataContract(Namespace="http://teltatia.com/")]
    public class ChangePasswordRequestBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string username;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string password;
    }

    [MessageContract(IsWrapped=false)]
    public class ChangePasswordResponse {
        [MessageBodyMember(Name="ChangePasswordResponse", Namespace="http://teltatia.com/", Order=0)]
        public ChangePasswordResponseBody Body;

        public ChangePasswordResponse() { }

        public ChangePasswordResponse(ChangePasswordResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class ChangePasswordResponseBody {
        [DataMember(Order=0)]
        public bool ChangePasswordResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    /// <summary>
    /// Message at index 0 and the bool outcome at index 1.
    /// </summary>
    public class ChangePasswordCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public ChangePasswordCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public bool Result {
            get { this.RaiseExceptionIfNecessary(); return ((bool)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class AddUsersToRolesRequest {
        [MessageBodyMember(Name="AddUsersToRoles", Namespace="http://teltatia.com/", Order=0)]
        public AddUsersToRolesRequestBody Body;

        public AddUsersToRolesRequest() { }

        public AddUsersToRolesRequest(AddUsersToRolesRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class AddUsersToRolesRequestBody {
        /// <summary>
        /// Both lists are ArrayOfString, user names at Order 0 and role names at Order 1. Either
        /// list is left out when null.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public ArrayOfString userNames;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public ArrayOfString roleNames;
    }

    [MessageContract(IsWrapped=false)]
    public class AddUsersToRolesResponse {
        [MessageBodyMember(Name="AddUsersToRolesResponse", Namespace="http://teltatia.com/", Order=0)]
        public AddUsersToRolesResponseBody Body;

        public AddUsersToRolesResponse() { }

        public AddUsersToRolesResponse(AddUsersToRolesResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class AddUsersToRolesResponseBody {
        /// <summary>
        /// One bool for all of the user and role pairs named in the request.
        /// </summary>
        [DataMember(Order=0)]
        public bool AddUsersToRolesResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    /// <summary>
    /// Message at index 0 and the bool outcome at index 1.
    /// </summary>
    public class AddUsersToRolesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public AddUsersToRolesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public bool Result {
            get { this.RaiseExceptionIfNecessary(); return ((bool)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class RemoveUsersFromRolesRequest {
        [MessageBodyMember(Name="RemoveUsersFromRoles", Namespace="http://teltatia.com/", Order=0)]
        public RemoveUsersFromRolesRequestBody Body;

        public RemoveUsersFromRolesRequest() { }

        public RemoveUsersFromRolesRequest(RemoveUsersFromRolesRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class RemoveUsersFromRolesRequestBody {
        /// <summary>
        /// Same member names and order as AddUsersToRolesRequestBody, but under the
        /// RemoveUsersFromRoles element. Swapping the request types therefore changes only the
        /// operation element.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public ArrayOfString userNames;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public ArrayOfString roleNames;
    }

    [MessageContract(IsWrapped=false)]
    public class RemoveUsersFromRolesResponse {
        [MessageBodyMember(Name="RemoveUsersFromRolesResponse", Namespace="http://teltatia.com/", Order=0)]
        public RemoveUsersFromRolesResponseBody Body;

        public RemoveUsersFromRolesResponse() { }

        public RemoveUsersFromRolesResponse(RemoveUsersFromRolesResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class RemoveUsersFromRolesResponseBody {
        [DataMember(Order=0)]
        public bool RemoveUsersFromRolesResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    /// <summary>
    /// Same positions as AddUsersToRolesCompletedEventArgs.
    /// </summary>
    public class RemoveUsersFromRolesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public RemoveUsersFromRolesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public bool Result {
            get { this.RaiseExceptionIfNecessary(); return ((bool)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class SetUserRolesRequest {
        [MessageBodyMember(Name="SetUserRoles", Namespace="http://teltatia.com/", Order=0)]
        public SetUserRolesRequestBody Body;

        public SetUserRolesRequest() { }

        public SetUserRolesRequest(SetUserRolesRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class SetUserRolesRequestBody {
        /// <summary>
        /// One user name with a list of role names. Either is omitted when null.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string username;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public ArrayOfString roleNames;
    }

    [MessageContract(IsWrapped=false)]
    public class SetUserRolesResponse {
        [MessageBodyMember(Name="SetUserRolesResponse", Namespace="http://teltatia.com/", Order=0)]
        public SetUserRolesResponseBody Body;

        public SetUserRolesResponse() { }

        public SetUserRolesResponse(SetUserRolesResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class SetUserRolesResponseBody {
        [DataMember(Order=0)]
        public bool SetUserRolesResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    /// <summary>
    /// Message at index 0 and the bool outcome at index 1.
    /// </summary>
    public class SetUserRolesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public SetUserRolesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public bool Result {
            get { this.RaiseExceptionIfNecessary(); return ((bool)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class LoginNTUserRequest {
        [MessageBodyMember(Name="LoginNTUser", Namespace="http://teltatia.com/", Order=0)]
        public LoginNTUserRequestBody Body;

        public LoginNTUserRequest() { }

        public LoginNTUserRequest(LoginNTUserRequestBody Body) { this.Body = Body; }
    }

    /// <summary>
    /// No name or password goes in the body. The reply is still a MembershipUserEx.
    /// </summary>
    [DataContract(Namespace="http://teltatia.com/")]
    public class LoginNTUserRequestBody {
    }

    [MessageContract(IsWrapped=false)]
    public class LoginNTUserResponse {
        [MessageBodyMember(Name="LoginNTUserResponse", Namespace="http://teltatia.com/", Order=0)]
        public LoginNTUserResponseBody Body;

        public LoginNTUserResponse() { }

        public LoginNTUserResponse(LoginNTUserResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class LoginNTUserResponseBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public MembershipUserEx LoginNTUserResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    /// <summary>
    /// Message at index 0 and the returned user at index 1. Read both only after checking Error.
    /// </summary>
    public class LoginNTUserCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public LoginNTUserCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public MembershipUserEx Result {
            get { this.RaiseExceptionIfNecessary(); return ((MembershipUserEx)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class SetAuthCookieRequest {
        [MessageBodyMember(Name="SetAuthCookie", Namespace="http://teltatia.com/", Order=0)]
        public SetAuthCookieRequestBody Body;

        public SetAuthCookieRequest() { }

        public SetAuthCookieRequest(SetAuthCookieRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class SetAuthCookieRequestBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string username;
        /// <summary>
        /// createPersistentCookie is always written, so an unset field asks for false.
        /// </summary>
        [DataMember(Order=1)]
        public bool createPersistentCookie;
    }

    [MessageContract(IsWrapped=false)]
    public class SetAuthCookieResponse {
        [MessageBodyMember(Name="SetAuthCookieResponse", Namespace="http://teltatia.com/", Order=0)]
        public SetAuthCookieResponseBody Body;

        public SetAuthCookieResponse() { }

        public SetAuthCookieResponse(SetAuthCookieResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class SetAuthCookieResponseBody {
        [DataMember(Order=0)]
        public bool SetAuthCookieResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    /// <summary>
    /// Message at index 0 and the bool outcome at index 1.
    /// </summary>
    public class SetAuthCookieCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public SetAuthCookieCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public bool Result {
            get { this.RaiseExceptionIfNecessary(); return ((bool)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class GetUserAppSettingsRequest {
        [MessageBodyMember(Name="GetUserAppSettings", Namespace="http://teltatia.com/", Order=0)]
        public GetUserAppSettingsRequestBody Body;

        public GetUserAppSettingsRequest() { }

        public GetUserAppSettingsRequest(GetUserAppSettingsRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class GetUserAppSettingsRequestBody {
        /// <summary>
        /// Looks up settings by user name. A null name is omitted.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string username;
    }

    [MessageContract(IsWrapped=false)]
    public class GetUserAppSettingsResponse {
        [MessageBodyMember(Name="GetUserAppSettingsResponse", Namespace="http://teltatia.com/", Order=0)]
        public GetUserAppSettingsResponseBody Body;

        public GetUserAppSettingsResponse() { }

        public GetUserAppSettingsResponse(GetUserAppSettingsResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class GetUserAppSettingsResponseBody {
        /// <summary>
        /// An XElement is carried as raw XML rather than as a data contract, so its content is
        /// whatever element the service writes.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public System.Xml.Linq.XElement GetUserAppSettingsResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    /// <summary>
    /// Message at index 0 and the settings element at index 1.
    /// </summary>
    public class GetUserAppSettingsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetUserAppSettingsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        /// <summary>
        /// A null entry yields a null element, so callers test it before navigating the XML.
        /// </summary>
        public System.Xml.Linq.XElement Result {
            get { this.RaiseExceptionIfNecessary(); return ((System.Xml.Linq.XElement)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class GetUserRolesRequest {
        [MessageBodyMember(Name="GetUserRoles", Namespace="http://teltatia.com/", Order=0)]
        public GetUserRolesRequestBody Body;

        public GetUserRolesRequest() { }

        public GetUserRolesRequest(GetUserRolesRequestBody Body) { this.Body = Body; }
    }

    /// <summary>
    /// Takes no arguments, unlike GetRolesByUserName.
    /// </summary>
    [DataContract(Namespace="http://teltatia.com/")]
    public class GetUserRolesRequestBody {
    }

    [MessageContract(IsWrapped=false)]
    public class GetUserRolesResponse {
        [MessageBodyMember(Name="GetUserRolesResponse", Namespace="http://teltatia.com/", Order=0)]
        public GetUserRolesResponseBody Body;

        public GetUserRolesResponse() { }

        public GetUserRolesResponse(GetUserRolesResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class GetUserRolesResponseBody {
        /// <summary>
        /// Role names come back as ArrayOfString. The list is omitted when null.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public ArrayOfString GetUserRolesResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    /// <summary>
    /// Message at index 0 and the role list at index 1.
    /// </summary>
    public class GetUserRolesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetUserRolesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        /// <summary>
        /// Returns the list object itself. Being a List&lt;string&gt;, it can be changed by any
        /// reader, and others holding it see the change.
        /// </summary>
        public ArrayOfString Result {
            get { this.RaiseExceptionIfNecessary(); return ((ArrayOfString)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class GetRolesByUserNameRequest {
        [MessageBodyMember(Name="GetRolesByUserName", Namespace="http://teltatia.com/", Order=0)]
        public GetRolesByUserNameRequestBody Body;

        public GetRolesByUserNameRequest() { }

        public GetRolesByUserNameRequest(GetRolesByUserNameRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class GetRolesByUserNameRequestBody {
        /// <summary>
        /// Names the user whose roles are wanted. A null name is left out.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string username;
    }

    [MessageContract(IsWrapped=false)]
    public class GetRolesByUserNameResponse {
        [MessageBodyMember(Name="GetRolesByUserNameResponse", Namespace="http://teltatia.com/", Order=0)]
        public GetRolesByUserNameResponseBody Body;

        public GetRolesByUserNameResponse() { }

        public GetRolesByUserNameResponse(GetRolesByUserNameResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class GetRolesByUserNameResponseBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public ArrayOfString GetRolesByUserNameResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    /// <summary>
    /// Same positions as GetUserRolesCompletedEventArgs.
    /// </summary>
    public class GetRolesByUserNameCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetRolesByUserNameCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public ArrayOfString Result {
            get { this.RaiseExceptionIfNecessary(); return ((ArrayOfString)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class GetAllRolesRequest {
        [MessageBodyMember(Name="GetAllRoles", Namespace="http://teltatia.com/", Order=0)]
        public GetAllRolesRequestBody Body;

        public GetAllRolesRequest() { }

        public GetAllRolesRequest(GetAllRolesRequestBody Body) { this.Body = Body; }
    }

    /// <summary>
    /// No arguments.
    /// </summary>
    [DataContract(Namespace="http://teltatia.com/")]
    public class GetAllRolesRequestBody {
    }

    [MessageContract(IsWrapped=false)]
    public class GetAllRolesResponse {
        [MessageBodyMember(Name="GetAllRolesResponse", Namespace="http://teltatia.com/", Order=0)]
        public GetAllRolesResponseBody Body;

        public GetAllRolesResponse() { }

        public GetAllRolesResponse(GetAllRolesResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class GetAllRolesResponseBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public ArrayOfString GetAllRolesResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    /// <summary>
    /// Message at index 0 and the role list at index 1.
    /// </summary>
    public class GetAllRolesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetAllRolesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public ArrayOfString Result {
            get { this.RaiseExceptionIfNecessary(); return ((ArrayOfString)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class SendResetPasswordLinkRequest {
        [MessageBodyMember(Name="SendResetPasswordLink", Namespace="http://teltatia.com/", Order=0)]
        public SendResetPasswordLinkRequestBody Body;

        public SendResetPasswordLinkRequest() { }

        public SendResetPasswordLinkRequest(SendResetPasswordLinkRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class SendResetPasswordLinkRequestBody {
        /// <summary>
        /// Only the user name is sent.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string username;
    }

    [MessageContract(IsWrapped=false)]
    public class SendResetPasswordLinkResponse {
        [MessageBodyMember(Name="SendResetPasswordLinkResponse", Namespace="http://teltatia.com/", Order=0)]
        public SendResetPasswordLinkResponseBody Body;

        public SendResetPasswordLinkResponse() { }

        public SendResetPasswordLinkResponse(SendResetPasswordLinkResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class SendResetPasswordLinkResponseBody {
        /// <summary>
        /// Always written, so a missing element reads back as false.
        /// </summary>
        [DataMember(Order=0)]
        public bool SendResetPasswordLinkResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    /// <summary>
    /// Message at index 0 and the bool outcome at index 1.
    /// </summary>
    public class SendResetPasswordLinkCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public SendResetPasswordLinkCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public bool Result {
            get { this.RaiseExceptionIfNecessary(); return ((bool)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class ResetPasswordRequest {
        [MessageBodyMember(Name="ResetPassword", Namespace="http://teltatia.com/", Order=0)]
        public ResetPasswordRequestBody Body;

        public ResetPasswordRequest() { }

        public ResetPasswordRequest(ResetPasswordRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class ResetPasswordRequestBody {
        /// <summary>
        /// username, password and hash go in that order. Each is left out when null.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string username;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string password;
        /// <summary>
        /// Passed through as given. Nothing in this class computes or checks it.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=2)]
        public string hash;
    }

    [MessageContract(IsWrapped=false)]
    public class ResetPasswordResponse {
        [MessageBodyMember(Name="ResetPasswordResponse", Namespace="http://teltatia.com/", Order=0)]
        public ResetPasswordResponseBody Body;

        public ResetPasswordResponse() { }

        public ResetPasswordResponse(ResetPasswordResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class ResetPasswordResponseBody {
        [DataMember(Order=0)]
        public bool ResetPasswordResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    /// <summary>
    /// Message at index 0 and the bool outcome at index 1, like the other bool-returning
    /// operations.
    /// </summary>
    public class ResetPasswordCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public ResetPasswordCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        /// <summary>
        /// Throws before unboxing if the call failed or was cancelled. A null entry throws
        /// NullReferenceException.
        /// </summary>
        public bool Result {
            get { this.RaiseExceptionIfNecessary(); return ((bool)(this.results[1])); }
        }
    }

}
