// Message contracts, bodies and completed-event arguments of the RoleService proxy, as the service
// answers them (elements in the order of its WSDL, namespace http://teltatia.com/).
namespace SilverlightBI.RoleService {
    using System.Runtime.Serialization;
    using System.ServiceModel;

    /// <summary>
    /// With IsWrapped=false the body member's name, GetRolesForCurrentUser, becomes the outer
    /// element, so the body class alone carries the operation's arguments.
    /// </summary>
    [MessageContract(IsWrapped=false)]
    public class GetRolesForCurrentUserRequest {
        [MessageBodyMember(Name="GetRolesForCurrentUser", Namespace="http://teltatia.com/", Order=0)]
        public GetRolesForCurrentUserRequestBody Body;

        public GetRolesForCurrentUserRequest() { }

        public GetRolesForCurrentUserRequest(GetRolesForCurrentUserRequestBody Body) { this.Body = Body; }
    }

    /// <summary>
    /// There are no fields because the operation takes no arguments. The element named by the
    /// member above is still sent, just with nothing in it.
    /// </summary>
    [DataContract(Namespace="http://teltatia.com/")]
    public class GetRolesForCurrentUserRequestBody {
    }

    [MessageContract(IsWrapped=false)]
    public class GetRolesForCurrentUserResponse {
        [MessageBodyMember(Name="GetRolesForCurrentUserResponse", Namespace="http://teltatia.com/", Order=0)]
        public GetRolesForCurrentUserResponseBody Body;

        public GetRolesForCurrentUserResponse() { }

        public GetRolesForCurrentUserResponse(GetRolesForCurrentUserResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class GetRolesForCurrentUserResponseBody {
        /// <summary>
        /// EmitDefaultValue=false drops a null list or message from the XML instead of writing it
        /// as nil. The Order values keep the elements in the sequence the service sends them.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public ArrayOfString GetRolesForCurrentUserResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    /// <summary>
    /// The results array is read by position: Message comes from index 0 and Result from index 1.
    /// Whatever builds these arguments must fill the array in exactly that order.
    /// </summary>
    public class GetRolesForCurrentUserCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public GetRolesForCurrentUserCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            // RaiseExceptionIfNecessary throws if the call failed or was cancelled. Reading
            // Message after an error therefore throws rather than returning null.
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        public ArrayOfString Result {
            get { this.RaiseExceptionIfNecessary(); return ((ArrayOfString)(this.results[1])); }
        }
    }

    [MessageContract(IsWrapped=false)]
    public class IsCurrentUserInRoleRequest {
        [MessageBodyMember(Name="IsCurrentUserInRole", Namespace="http://teltatia.com/", Order=0)]
        public IsCurrentUserInRoleRequestBody Body;

        public IsCurrentUserInRoleRequest() { }

        public IsCurrentUserInRoleRequest(IsCurrentUserInRoleRequestBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class IsCurrentUserInRoleRequestBody {
        /// <summary>
        /// With no Name set, the field's own name is the element name sent to the service. Renaming
        /// the field changes the wire format; a null role is left out.
        /// </summary>
        [DataMember(EmitDefaultValue=false, Order=0)]
        public string role;
    }

    [MessageContract(IsWrapped=false)]
    public class IsCurrentUserInRoleResponse {
        [MessageBodyMember(Name="IsCurrentUserInRoleResponse", Namespace="http://teltatia.com/", Order=0)]
        public IsCurrentUserInRoleResponseBody Body;

        public IsCurrentUserInRoleResponse() { }

        public IsCurrentUserInRoleResponse(IsCurrentUserInRoleResponseBody Body) { this.Body = Body; }
    }

    [DataContract(Namespace="http://teltatia.com/")]
    public class IsCurrentUserInRoleResponseBody {
        /// <summary>
        /// EmitDefaultValue keeps its default of true here, so a false answer is still written
        /// rather than omitted.
        /// </summary>
        [DataMember(Order=0)]
        public bool IsCurrentUserInRoleResult;
        [DataMember(EmitDefaultValue=false, Order=1)]
        public string Message;
    }

    public class IsCurrentUserInRoleCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;

        public IsCurrentUserInRoleCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Message {
            get { this.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); }
        }

        /// <summary>
        /// The cast unboxes results[1]. A null in that slot throws instead of reading as false.
        /// </summary>
        public bool Result {
            get { this.RaiseExceptionIfNecessary(); return ((bool)(this.results[1])); }
        }
    }

}
