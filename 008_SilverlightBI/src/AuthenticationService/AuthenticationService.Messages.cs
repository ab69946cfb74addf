// Message contracts, bodies and completed-event arguments of the AuthenticationService proxy, as the service
// answers them (elements in the order of its WSDL, namespace http://services.example/).
namespace SilverlightBI.AuthenticationService {
    using System.Runtime.Serialization;
    using System.ServiceModel;

    /// <summary>
    /// With IsWrapped=false the SOAP body holds the Body element itself, named Login in the service
    /// namespace, with no extra wrapper around it; every request and response contract in this file
    /// is laid out the same way.
    /// </summary>
    [MessageContract(IsWrapped=false)]
    public class LoginRequest {
        [MessageBodyMember(Name="Login", Namespace="http://services.example/", Order=0)]
        public LoginRequestBody Body;

        /// <summary>
        /// The client's BeginLogin uses this constructor and then assigns Body and each of its
        /// fields.
        /// </summary>
        public LoginRequest() { }

        public LoginRequest(LoginRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://services.example/")]
    public class LoginRequestBody {
        /// <summary>
        /// EmitDefaultValue=false drops a null string from the message entirely instead of sending
        /// an empty element; Order fixes the element sequence as username, password,
        /// customCredential, isPersistent.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string username;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string password;
        [DataMember(EmitDefaultValue=false, Order=2)]
        public string customCredential;
        /// <summary>
        /// This member has no EmitDefaultValue=false, so the flag is always written and false is
        /// sent as an explicit element.
        /// </summary>
        [DataMember(Order=3)]
        public bool isPersistent;
    }

    [MessageContract(IsWrapped=false)]
    public class LoginResponse {
        [MessageBodyMember(Name="LoginResponse", Namespace="http://services.example/", Order=0)]
        public LoginResponseBody Body;

        public LoginResponse() { }

        public LoginResponse(LoginResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://services.example/")]
    public class LoginResponseBody {
        /// <summary>
        /// The result flag is always written, so a false result is present in the reply; Message
        /// may be left out, and then it reads back as null.
        /// </summary>
        [DataMember(Order=0)]
        public bool LoginResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    /// <summary>
    /// Holds the array built by the client's OnEndLogin, which is {Message, result}: index 0 is the
    /// string and index 1 is the boxed bool.
    /// </summary>
    public class LoginCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public LoginCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            // RaiseExceptionIfNecessary throws when the call failed or was cancelled, so a handler
            // must check Error and Cancelled before reading Message or Result.
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public bool Result {
            // The cast unboxes index 1; if OnEndLogin stored its values in another order, this
            // getter would throw InvalidCastException.
            get { this.RaiseExceptionIfNecessary(); return ((bool)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class LogoutRequest {
        [MessageBodyMember(Name="Logout", Namespace="http://services.example/", Order=0)]
        public LogoutRequestBody Body;

        public LogoutRequest() { }

        public LogoutRequest(LogoutRequestBody Body) { this.Body = Body; }
    }

    /// <summary>
    /// This body has no members, yet the message still carries an empty Logout element, and that
    /// element name alone identifies the operation.
    /// </summary>
    [DataContract(Namespace="http://services.example/")]
    public class LogoutRequestBody {
    }

    [MessageContract(IsWrapped=false)]
    public class LogoutResponse {
        [MessageBodyMember(Name="LogoutResponse", Namespace="http://services.example/", Order=0)]
        public LogoutResponseBody Body;

        public LogoutResponse() { }

        public LogoutResponse(LogoutResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://services.example/")]
    public class LogoutResponseBody {
        [DataMember(Order=0)]
        public bool LogoutResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    /// <summary>
    /// Uses the same layout as the login arguments: results[0] is Message and results[1] is
    /// LogoutResult, in the order OnEndLogout fills them.
    /// </summary>
    public class LogoutCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public LogoutCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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
    public class IsLoggedInRequest {
        [MessageBodyMember(Name="IsLoggedIn", Namespace="http://services.example/", Order=0)]
        public IsLoggedInRequestBody Body;

        public IsLoggedInRequest() { }

        public IsLoggedInRequest(IsLoggedInRequestBody Body) { this.Body = Body; }
    }

    /// <summary>
    /// This body is empty like the logout body, so the request sends no data beyond the IsLoggedIn
    /// element.
    /// </summary>
    [DataContract(Namespace="http://services.example/")]
    public class IsLoggedInRequestBody {
    }

    [MessageContract(IsWrapped=false)]
    public class IsLoggedInResponse {
        [MessageBodyMember(Name="IsLoggedInResponse", Namespace="http://services.example/", Order=0)]
        public IsLoggedInResponseBody Body;

        public IsLoggedInResponse() { }

        public IsLoggedInResponse(IsLoggedInResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://services.example/")]
    public class IsLoggedInResponseBody {
        /// <summary>
        /// This is the value that EndIsLoggedIn returns and that OnEndIsLoggedIn places at index 1.
        /// </summary>
        [DataMember(Order=0)]
        public bool IsLoggedInResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    /// <summary>
    /// Index 0 holds Message and index 1 holds IsLoggedInResult; both getters throw through
    /// RaiseExceptionIfNecessary when Error is set.
    /// </summary>
    public class IsLoggedInCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public IsLoggedInCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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
    public class ValidateUserRequest {
        [MessageBodyMember(Name="ValidateUser", Namespace="http://services.example/", Order=0)]
        public ValidateUserRequestBody Body;

        public ValidateUserRequest() { }

        public ValidateUserRequest(ValidateUserRequestBody Body) { this.Body = Body; }
    }

    /// <summary>
    /// This body matches the Login body without isPersistent, so each of the three strings is
    /// omitted when it is null.
    /// </summary>
    [DataContract(Namespace="http://services.example/")]
    public class ValidateUserRequestBody {
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string username;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string password;
        [DataMember(EmitDefaultValue=false, Order=2)]
        public string customCredential;
    }

    [MessageContract(IsWrapped=false)]
    public class ValidateUserResponse {
        [MessageBodyMember(Name="ValidateUserResponse", Namespace="http://services.example/", Order=0)]
        public ValidateUserResponseBody Body;

        public ValidateUserResponse() { }

        public ValidateUserResponse(ValidateUserResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://services.example/")]
    public class ValidateUserResponseBody {
        /// <summary>
        /// This flag is always written; when the reply has no Message element, Message stays null.
        /// </summary>
        [DataMember(Order=0)]
        public bool ValidateUserResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    /// <summary>
    /// Wraps the {Message, result} array from OnEndValidateUser, which has the same index layout as
    /// the other three operations.
    /// </summary>
    public class ValidateUserCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public ValidateUserCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public bool Result {
            // Reading this after a failed or cancelled call throws instead of returning false, so
            // a false value here always comes from the service's reply.
            get { this.RaiseExceptionIfNecessary(); return ((bool)(this.results[1])); }
        }
    }

}
