/*
 * Implements the asynchronous Begin/End pairs of the MembershipServiceSoap contract on a private
 * channel nested inside the client, each one forwarding a single request message to the
 * ChannelBase invoke machinery by operation name. A Begin method packs its request into a
 * one-element argument array and starts the call. The matching End method takes the IAsyncResult
 * from that Begin, collects the reply and casts it to the operation's response type. The name
 * string given to BeginInvoke and EndInvoke must be the same within a pair and must match the
 * contract's operation name. The channel keeps no fields of its own, so any per-call state lives
 * in the base class and the IAsyncResult.
 */
namespace SilverlightBI.MembershipService {
    public partial class MembershipServiceSoapClient : System.ServiceModel.ClientBase<MembershipServiceSoap>, MembershipServiceSoap {
        
        private partial class MembershipServiceSoapClientChannel : System.ServiceModel.ClientBase<MembershipServiceSoap>.ChannelBase<MembershipServiceSoap>, MembershipServiceSoap {
            
            /// <summary>
            /// Starts GetAllUsers2 without blocking; the callback runs when the reply is ready, and
            /// asyncState is handed back through the IAsyncResult so the caller can tell its calls
            /// apart.
            /// </summary>
            public System.IAsyncResult BeginGetAllUsers2(GetAllUsers2Request request, System.AsyncCallback callback, object asyncState) {
                // The array length must equal the operation's input parameter count; the message
                // contract wraps everything in one request object, so every Begin here uses
                // exactly one slot.
                object[] _args = new object[1];
                _args[0] = request;
                // The string selects the contract operation; if it differed from the one passed to
                // EndGetAllUsers2, the reply could not be paired with this call.
                System.IAsyncResult _result = base.BeginInvoke("GetAllUsers2", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Must be given the IAsyncResult returned by BeginGetAllUsers2, typically from inside
            /// its callback; errors raised during the call surface here rather than at Begin.
            /// </summary>
            public GetAllUsers2Response EndGetAllUsers2(System.IAsyncResult result) {
                // Zero length because the operation has no out or ref parameters for EndInvoke to
                // fill; the whole reply comes back as the return value.
                object[] _args = new object[0];
                // EndInvoke returns object, so the cast restores the typed response; a reply of
                // any other type would throw InvalidCastException here.
                SilverlightBI.MembershipService.GetAllUsers2Response _result = ((SilverlightBI.MembershipService.GetAllUsers2Response)(base.EndInvoke("GetAllUsers2", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Same one-request shape as BeginGetAllUsers2; any search criteria travel inside the
            /// FindUsersByNameRequest body, not as separate arguments.
            /// </summary>
            public System.IAsyncResult BeginFindUsersByName(FindUsersByNameRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("FindUsersByName", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Pairs only with BeginFindUsersByName; passing the result of FindUsersByName2 would
            /// mismatch the operation name used below.
            /// </summary>
            public FindUsersByNameResponse EndFindUsersByName(System.IAsyncResult result) {
                object[] _args = new object[0];
                SilverlightBI.MembershipService.FindUsersByNameResponse _result = ((SilverlightBI.MembershipService.FindUsersByNameResponse)(base.EndInvoke("FindUsersByName", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// FindUsersByName2 is a separate contract operation with its own request type, so it
            /// gets its own operation name rather than reusing FindUsersByName.
            /// </summary>
            public System.IAsyncResult BeginFindUsersByName2(FindUsersByName2Request request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("FindUsersByName2", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Returns FindUsersByName2Response, which is distinct from FindUsersByNameResponse, so
            /// the two results cannot be swapped at the cast.
            /// </summary>
            public FindUsersByName2Response EndFindUsersByName2(System.IAsyncResult result) {
                object[] _args = new object[0];
                SilverlightBI.MembershipService.FindUsersByName2Response _result = ((SilverlightBI.MembershipService.FindUsersByName2Response)(base.EndInvoke("FindUsersByName2", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Forwards the email search request as the single argument; the callback and state
            /// pass through untouched to BeginInvoke.
            /// </summary>
            public System.IAsyncResult BeginFindUsersByEmail(FindUsersByEmailRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("FindUsersByEmail", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes the email search begun by BeginFindUsersByEmail and yields its typed
            /// response.
            /// </summary>
            public FindUsersByEmailResponse EndFindUsersByEmail(System.IAsyncResult result) {
                object[] _args = new object[0];
                SilverlightBI.MembershipService.FindUsersByEmailResponse _result = ((SilverlightBI.MembershipService.FindUsersByEmailResponse)(base.EndInvoke("FindUsersByEmail", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Second email-search operation, kept apart from FindUsersByEmail by both its name and
            /// its request type.
            /// </summary>
            public System.IAsyncResult BeginFindUsersByEmail2(FindUsersByEmail2Request request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("FindUsersByEmail2", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Reads the FindUsersByEmail2 reply; as in every End here, the empty argument array
            /// means nothing is returned through out parameters.
            /// </summary>
            public FindUsersByEmail2Response EndFindUsersByEmail2(System.IAsyncResult result) {
                object[] _args = new object[0];
                SilverlightBI.MembershipService.FindUsersByEmail2Response _result = ((SilverlightBI.MembershipService.FindUsersByEmail2Response)(base.EndInvoke("FindUsersByEmail2", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Sends the user update as a request message; the channel does not inspect or validate
            /// its contents before dispatch.
            /// </summary>
            public System.IAsyncResult BeginUpdateUser(UpdateUserRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("UpdateUser", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Even an update returns a response object, so callers should still call this End
            /// method to observe failures of the call.
            /// </summary>
            public UpdateUserResponse EndUpdateUser(System.IAsyncResult result) {
                object[] _args = new object[0];
                SilverlightBI.MembershipService.UpdateUserResponse _result = ((SilverlightBI.MembershipService.UpdateUserResponse)(base.EndInvoke("UpdateUser", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Distinct UpdateUser2 operation with its own request and response types.
            /// </summary>
            public System.IAsyncResult BeginUpdateUser2(UpdateUser2Request request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("UpdateUser2", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes UpdateUser2; the operation name here must stay equal to the one in
            /// BeginUpdateUser2.
            /// </summary>
            public UpdateUser2Response EndUpdateUser2(System.IAsyncResult result) {
                object[] _args = new object[0];
                SilverlightBI.MembershipService.UpdateUser2Response _result = ((SilverlightBI.MembershipService.UpdateUser2Response)(base.EndInvoke("UpdateUser2", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Password change is dispatched like the other operations, with the request object as
            /// the sole argument.
            /// </summary>
            public System.IAsyncResult BeginChangePassword(ChangePasswordRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("ChangePassword", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Errors from the password change call surface when this End method runs.
            /// </summary>
            public ChangePasswordResponse EndChangePassword(System.IAsyncResult result) {
                object[] _args = new object[0];
                SilverlightBI.MembershipService.ChangePasswordResponse _result = ((SilverlightBI.MembershipService.ChangePasswordResponse)(base.EndInvoke("ChangePassword", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Role additions go out as one request object, whatever number of users or roles it
            /// holds.
            /// </summary>
            public System.IAsyncResult BeginAddUsersToRoles(AddUsersToRolesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("AddUsersToRoles", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes AddUsersToRoles and returns its typed response.
            /// </summary>
            public AddUsersToRolesResponse EndAddUsersToRoles(System.IAsyncResult result) {
                object[] _args = new object[0];
                SilverlightBI.MembershipService.AddUsersToRolesResponse _result = ((SilverlightBI.MembershipService.AddUsersToRolesResponse)(base.EndInvoke("AddUsersToRoles", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Mirrors BeginAddUsersToRoles for removal, with its own operation name and request
            /// type.
            /// </summary>
            public System.IAsyncResult BeginRemoveUsersFromRoles(RemoveUsersFromRolesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("RemoveUsersFromRoles", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes RemoveUsersFromRoles; a wrong IAsyncResult from another operation would
            /// not match this operation name.
            /// </summary>
            public RemoveUsersFromRolesResponse EndRemoveUsersFromRoles(System.IAsyncResult result) {
                object[] _args = new object[0];
                SilverlightBI.MembershipService.RemoveUsersFromRolesResponse _result = ((SilverlightBI.MembershipService.RemoveUsersFromRolesResponse)(base.EndInvoke("RemoveUsersFromRoles", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Starts SetUserRoles, which is kept apart from the add and remove operations by its
            /// own name and request type.
            /// </summary>
            public System.IAsyncResult BeginSetUserRoles(SetUserRolesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("SetUserRoles", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes SetUserRoles and returns its typed response.
            /// </summary>
            public SetUserRolesResponse EndSetUserRoles(System.IAsyncResult result) {
                object[] _args = new object[0];
                SilverlightBI.MembershipService.SetUserRolesResponse _result = ((SilverlightBI.MembershipService.SetUserRolesResponse)(base.EndInvoke("SetUserRoles", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Starts LoginNTUser through the same BeginInvoke path as every other operation here.
            /// </summary>
            public System.IAsyncResult BeginLoginNTUser(LoginNTUserRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("LoginNTUser", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Returns the typed LoginNTUser reply once the call has completed.
            /// </summary>
            public LoginNTUserResponse EndLoginNTUser(System.IAsyncResult result) {
                object[] _args = new object[0];
                SilverlightBI.MembershipService.LoginNTUserResponse _result = ((SilverlightBI.MembershipService.LoginNTUserResponse)(base.EndInvoke("LoginNTUser", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Starts SetAuthCookie; the request object carries whatever the operation needs.
            /// </summary>
            public System.IAsyncResult BeginSetAuthCookie(SetAuthCookieRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("SetAuthCookie", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes SetAuthCookie; the cast is the only handling applied to the reply.
            /// </summary>
            public SetAuthCookieResponse EndSetAuthCookie(System.IAsyncResult result) {
                object[] _args = new object[0];
                SilverlightBI.MembershipService.SetAuthCookieResponse _result = ((SilverlightBI.MembershipService.SetAuthCookieResponse)(base.EndInvoke("SetAuthCookie", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Requests the user's application settings as a single request object.
            /// </summary>
            public System.IAsyncResult BeginGetUserAppSettings(GetUserAppSettingsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetUserAppSettings", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Yields GetUserAppSettingsResponse for the matching Begin call.
            /// </summary>
            public GetUserAppSettingsResponse EndGetUserAppSettings(System.IAsyncResult result) {
                object[] _args = new object[0];
                SilverlightBI.MembershipService.GetUserAppSettingsResponse _result = ((SilverlightBI.MembershipService.GetUserAppSettingsResponse)(base.EndInvoke("GetUserAppSettings", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// GetUserRoles and GetRolesByUserName are separate operations, each with its own
            /// request type and operation name.
            /// </summary>
            public System.IAsyncResult BeginGetUserRoles(GetUserRolesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetUserRoles", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes GetUserRoles and returns its typed response.
            /// </summary>
            public GetUserRolesResponse EndGetUserRoles(System.IAsyncResult result) {
                object[] _args = new object[0];
                SilverlightBI.MembershipService.GetUserRolesResponse _result = ((SilverlightBI.MembershipService.GetUserRolesResponse)(base.EndInvoke("GetUserRoles", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Starts GetRolesByUserName; its request type is not interchangeable with
            /// GetUserRolesRequest.
            /// </summary>
            public System.IAsyncResult BeginGetRolesByUserName(GetRolesByUserNameRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetRolesByUserName", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes GetRolesByUserName and returns its typed response.
            /// </summary>
            public GetRolesByUserNameResponse EndGetRolesByUserName(System.IAsyncResult result) {
                object[] _args = new object[0];
                SilverlightBI.MembershipService.GetRolesByUserNameResponse _result = ((SilverlightBI.MembershipService.GetRolesByUserNameResponse)(base.EndInvoke("GetRolesByUserName", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// A request object is sent even for this list-all call, because each operation takes
            /// exactly one argument.
            /// </summary>
            public System.IAsyncResult BeginGetAllRoles(GetAllRolesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetAllRoles", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes GetAllRoles and returns its typed response.
            /// </summary>
            public GetAllRolesResponse EndGetAllRoles(System.IAsyncResult result) {
                object[] _args = new object[0];
                SilverlightBI.MembershipService.GetAllRolesResponse _result = ((SilverlightBI.MembershipService.GetAllRolesResponse)(base.EndInvoke("GetAllRoles", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Starts SendResetPasswordLink; it is a separate operation from ResetPassword, with
            /// its own message types.
            /// </summary>
            public System.IAsyncResult BeginSendResetPasswordLink(SendResetPasswordLinkRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("SendResetPasswordLink", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes SendResetPasswordLink; errors raised during the call are thrown from here.
            /// </summary>
            public SendResetPasswordLinkResponse EndSendResetPasswordLink(System.IAsyncResult result) {
                object[] _args = new object[0];
                SilverlightBI.MembershipService.SendResetPasswordLinkResponse _result = ((SilverlightBI.MembershipService.SendResetPasswordLinkResponse)(base.EndInvoke("SendResetPasswordLink", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Last pair of the contract, and it follows the same one-argument pattern as all the
            /// others.
            /// </summary>
            public System.IAsyncResult BeginResetPassword(ResetPasswordRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("ResetPassword", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Completes ResetPassword, so BeginResetPassword and this method must use the same
            /// operation name.
            /// </summary>
            public ResetPasswordResponse EndResetPassword(System.IAsyncResult result) {
                object[] _args = new object[0];
                SilverlightBI.MembershipService.ResetPasswordResponse _result = ((SilverlightBI.MembershipService.ResetPasswordResponse)(base.EndInvoke("ResetPassword", _args, result)));
                return _result;
            }
        }
    }
}
