namespace SilverlightBI.RoleService {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://teltatia.com/", ConfigurationName="RoleService.RoleServiceSoap")]
    public interface RoleServiceSoap {
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/GetRolesForCurrentUser", ReplyAction="*")]
        System.IAsyncResult BeginGetRolesForCurrentUser(GetRolesForCurrentUserRequest request, System.AsyncCallback callback, object asyncState);
        
        GetRolesForCurrentUserResponse EndGetRolesForCurrentUser(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://teltatia.com/IsCurrentUserInRole", ReplyAction="*")]
        System.IAsyncResult BeginIsCurrentUserInRole(IsCurrentUserInRoleRequest request, System.AsyncCallback callback, object asyncState);
        
        IsCurrentUserInRoleResponse EndIsCurrentUserInRole(System.IAsyncResult result);
    }
}
