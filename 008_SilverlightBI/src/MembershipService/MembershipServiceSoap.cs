namespace SilverlightBI.MembershipService {
    using System;
    
    
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://teltatia.com/", ConfigurationName="MembershipService.MembershipServiceSoap")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface MembershipServiceSoap {
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/GetAuthenticationMode", ReplyAction="*")]
        System.IAsyncResult BeginGetAuthenticationMode(GetAuthenticationModeRequest request, System.AsyncCallback callback, object asyncState);
        
        GetAuthenticationModeResponse EndGetAuthenticationMode(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/CreateUser", ReplyAction="*")]
        System.IAsyncResult BeginCreateUser(CreateUserRequest request, System.AsyncCallback callback, object asyncState);
        
        CreateUserResponse EndCreateUser(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/CreateUser2", ReplyAction="*")]
        System.IAsyncResult BeginCreateUser2(CreateUser2Request request, System.AsyncCallback callback, object asyncState);
        
        CreateUser2Response EndCreateUser2(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/CreateUser3", ReplyAction="*")]
        System.IAsyncResult BeginCreateUser3(CreateUser3Request request, System.AsyncCallback callback, object asyncState);
        
        CreateUser3Response EndCreateUser3(System.IAsyncResult result);
        
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ArrayOfString))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(MembershipCreateStatus))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(MembershipUserEx[]))]
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/CreateUser4", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(MembershipUserEx))]
        System.IAsyncResult BeginCreateUser4(CreateUser4Request request, System.AsyncCallback callback, object asyncState);
        
        CreateUser4Response EndCreateUser4(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/CreateUser5", ReplyAction="*")]
        System.IAsyncResult BeginCreateUser5(CreateUser5Request request, System.AsyncCallback callback, object asyncState);
        
        CreateUser5Response EndCreateUser5(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/DeleteUser", ReplyAction="*")]
        System.IAsyncResult BeginDeleteUser(DeleteUserRequest request, System.AsyncCallback callback, object asyncState);
        
        DeleteUserResponse EndDeleteUser(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/DeleteUser2", ReplyAction="*")]
        System.IAsyncResult BeginDeleteUser2(DeleteUser2Request request, System.AsyncCallback callback, object asyncState);
        
        DeleteUser2Response EndDeleteUser2(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/DeleteUsers", ReplyAction="*")]
        System.IAsyncResult BeginDeleteUsers(DeleteUsersRequest request, System.AsyncCallback callback, object asyncState);
        
        DeleteUsersResponse EndDeleteUsers(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/GetUser", ReplyAction="*")]
        System.IAsyncResult BeginGetUser(GetUserRequest request, System.AsyncCallback callback, object asyncState);
        
        GetUserResponse EndGetUser(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/GetUser2", ReplyAction="*")]
        System.IAsyncResult BeginGetUser2(GetUser2Request request, System.AsyncCallback callback, object asyncState);
        
        GetUser2Response EndGetUser2(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/GetAllUsers", ReplyAction="*")]
        System.IAsyncResult BeginGetAllUsers(GetAllUsersRequest request, System.AsyncCallback callback, object asyncState);
        
        GetAllUsersResponse EndGetAllUsers(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/GetAllUsers2", ReplyAction="*")]
        System.IAsyncResult BeginGetAllUsers2(GetAllUsers2Request request, System.AsyncCallback callback, object asyncState);
        
        GetAllUsers2Response EndGetAllUsers2(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/FindUsersByName", ReplyAction="*")]
        System.IAsyncResult BeginFindUsersByName(FindUsersByNameRequest request, System.AsyncCallback callback, object asyncState);
        
        FindUsersByNameResponse EndFindUsersByName(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/FindUsersByName2", ReplyAction="*")]
        System.IAsyncResult BeginFindUsersByName2(FindUsersByName2Request request, System.AsyncCallback callback, object asyncState);
        
        FindUsersByName2Response EndFindUsersByName2(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/FindUsersByEmail", ReplyAction="*")]
        System.IAsyncResult BeginFindUsersByEmail(FindUsersByEmailRequest request, System.AsyncCallback callback, object asyncState);
        
        FindUsersByEmailResponse EndFindUsersByEmail(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/FindUsersByEmail2", ReplyAction="*")]
        System.IAsyncResult BeginFindUsersByEmail2(FindUsersByEmail2Request request, System.AsyncCallback callback, object asyncState);
        
        FindUsersByEmail2Response EndFindUsersByEmail2(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/UpdateUser", ReplyAction="*")]
        System.IAsyncResult BeginUpdateUser(UpdateUserRequest request, System.AsyncCallback callback, object asyncState);
        
        UpdateUserResponse EndUpdateUser(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/UpdateUser2", ReplyAction="*")]
        System.IAsyncResult BeginUpdateUser2(UpdateUser2Request request, System.AsyncCallback callback, object asyncState);
        
        UpdateUser2Response EndUpdateUser2(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/ChangePassword", ReplyAction="*")]
        System.IAsyncResult BeginChangePassword(ChangePasswordRequest request, System.AsyncCallback callback, object asyncState);
        
        ChangePasswordResponse EndChangePassword(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/AddUsersToRoles", ReplyAction="*")]
        System.IAsyncResult BeginAddUsersToRoles(AddUsersToRolesRequest request, System.AsyncCallback callback, object asyncState);
        
        AddUsersToRolesResponse EndAddUsersToRoles(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/RemoveUsersFromRoles", ReplyAction="*")]
        System.IAsyncResult BeginRemoveUsersFromRoles(RemoveUsersFromRolesRequest request, System.AsyncCallback callback, object asyncState);
        
        RemoveUsersFromRolesResponse EndRemoveUsersFromRoles(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/SetUserRoles", ReplyAction="*")]
        System.IAsyncResult BeginSetUserRoles(SetUserRolesRequest request, System.AsyncCallback callback, object asyncState);
        
        SetUserRolesResponse EndSetUserRoles(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/LoginNTUser", ReplyAction="*")]
        System.IAsyncResult BeginLoginNTUser(LoginNTUserRequest request, System.AsyncCallback callback, object asyncState);
        
        LoginNTUserResponse EndLoginNTUser(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/SetAuthCookie", ReplyAction="*")]
        System.IAsyncResult BeginSetAuthCookie(SetAuthCookieRequest request, System.AsyncCallback callback, object asyncState);
        
        SetAuthCookieResponse EndSetAuthCookie(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/GetUserAppSettings", ReplyAction="*")]
        System.IAsyncResult BeginGetUserAppSettings(GetUserAppSettingsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetUserAppSettingsResponse EndGetUserAppSettings(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/GetUserRoles", ReplyAction="*")]
        System.IAsyncResult BeginGetUserRoles(GetUserRolesRequest request, System.AsyncCallback callback, object asyncState);
        
        GetUserRolesResponse EndGetUserRoles(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/GetRolesByUserName", ReplyAction="*")]
        System.IAsyncResult BeginGetRolesByUserName(GetRolesByUserNameRequest request, System.AsyncCallback callback, object asyncState);
        
        GetRolesByUserNameResponse EndGetRolesByUserName(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/GetAllRoles", ReplyAction="*")]
        System.IAsyncResult BeginGetAllRoles(GetAllRolesRequest request, System.AsyncCallback callback, object asyncState);
        
        GetAllRolesResponse EndGetAllRoles(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/SendResetPasswordLink", ReplyAction="*")]
        System.IAsyncResult BeginSendResetPasswordLink(SendResetPasswordLinkRequest request, System.AsyncCallback callback, object asyncState);
        
        SendResetPasswordLinkResponse EndSendResetPasswordLink(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/ResetPassword", ReplyAction="*")]
        System.IAsyncResult BeginResetPassword(ResetPasswordRequest request, System.AsyncCallback callback, object asyncState);
        
        ResetPasswordResponse EndResetPassword(System.IAsyncResult result);
    }
}
