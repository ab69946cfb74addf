namespace SilverlightBI.AuthenticationService {
    using System;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://services.example/", ConfigurationName="AuthenticationService.AuthenticationServiceSoap")]
    public interface AuthenticationServiceSoap {
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://services.example/Login", ReplyAction="*")]
        System.IAsyncResult BeginLogin(SilverlightBI.AuthenticationService.LoginRequest request, System.AsyncCallback callback, object asyncState);
        
        SilverlightBI.AuthenticationService.LoginResponse EndLogin(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://services.example/Logout", ReplyAction="*")]
        System.IAsyncResult BeginLogout(SilverlightBI.AuthenticationService.LogoutRequest request, System.AsyncCallback callback, object asyncState);
        
        SilverlightBI.AuthenticationService.LogoutResponse EndLogout(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://services.example/IsLoggedIn", ReplyAction="*")]
        System.IAsyncResult BeginIsLoggedIn(SilverlightBI.AuthenticationService.IsLoggedInRequest request, System.AsyncCallback callback, object asyncState);
        
        SilverlightBI.AuthenticationService.IsLoggedInResponse EndIsLoggedIn(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://services.example/ValidateUser", ReplyAction="*")]
        System.IAsyncResult BeginValidateUser(SilverlightBI.AuthenticationService.ValidateUserRequest request, System.AsyncCallback callback, object asyncState);
        
        SilverlightBI.AuthenticationService.ValidateUserResponse EndValidateUser(System.IAsyncResult result);
    }
}
