#pragma warning disable 1591

namespace SilverlightBI.MembershipService {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class MembershipServiceSoapClient : System.ServiceModel.ClientBase<MembershipServiceSoap>, MembershipServiceSoap {
        
        private BeginOperationDelegate onBeginGetAuthenticationModeDelegate;
        
        private EndOperationDelegate onEndGetAuthenticationModeDelegate;
        
        private System.Threading.SendOrPostCallback onGetAuthenticationModeCompletedDelegate;
        
        private BeginOperationDelegate onBeginCreateUserDelegate;
        
        private EndOperationDelegate onEndCreateUserDelegate;
        
        private System.Threading.SendOrPostCallback onCreateUserCompletedDelegate;
        
        private BeginOperationDelegate onBeginCreateUser2Delegate;
        
        private EndOperationDelegate onEndCreateUser2Delegate;
        
        private System.Threading.SendOrPostCallback onCreateUser2CompletedDelegate;
        
        private BeginOperationDelegate onBeginCreateUser3Delegate;
        
        private EndOperationDelegate onEndCreateUser3Delegate;
        
        private System.Threading.SendOrPostCallback onCreateUser3CompletedDelegate;
        
        private BeginOperationDelegate onBeginCreateUser4Delegate;
        
        private EndOperationDelegate onEndCreateUser4Delegate;
        
        private System.Threading.SendOrPostCallback onCreateUser4CompletedDelegate;
        
        private BeginOperationDelegate onBeginCreateUser5Delegate;
        
        private EndOperationDelegate onEndCreateUser5Delegate;
        
        private System.Threading.SendOrPostCallback onCreateUser5CompletedDelegate;
        
        private BeginOperationDelegate onBeginDeleteUserDelegate;
        
        private EndOperationDelegate onEndDeleteUserDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteUserCompletedDelegate;
        
        private BeginOperationDelegate onBeginDeleteUser2Delegate;
        
        private EndOperationDelegate onEndDeleteUser2Delegate;
        
        private System.Threading.SendOrPostCallback onDeleteUser2CompletedDelegate;
        
        private BeginOperationDelegate onBeginDeleteUsersDelegate;
        
        private EndOperationDelegate onEndDeleteUsersDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteUsersCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetUserDelegate;
        
        private EndOperationDelegate onEndGetUserDelegate;
        
        private System.Threading.SendOrPostCallback onGetUserCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetUser2Delegate;
        
        private EndOperationDelegate onEndGetUser2Delegate;
        
        private System.Threading.SendOrPostCallback onGetUser2CompletedDelegate;
        
        private BeginOperationDelegate onBeginGetAllUsersDelegate;
        
        private EndOperationDelegate onEndGetAllUsersDelegate;
        
        private System.Threading.SendOrPostCallback onGetAllUsersCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetAllUsers2Delegate;
        
        private EndOperationDelegate onEndGetAllUsers2Delegate;
        
        private System.Threading.SendOrPostCallback onGetAllUsers2CompletedDelegate;
        
        private BeginOperationDelegate onBeginFindUsersByNameDelegate;
        
        private EndOperationDelegate onEndFindUsersByNameDelegate;
        
        private System.Threading.SendOrPostCallback onFindUsersByNameCompletedDelegate;
        
        private BeginOperationDelegate onBeginFindUsersByName2Delegate;
        
        private EndOperationDelegate onEndFindUsersByName2Delegate;
        
        private System.Threading.SendOrPostCallback onFindUsersByName2CompletedDelegate;
        
        private BeginOperationDelegate onBeginFindUsersByEmailDelegate;
        
        private EndOperationDelegate onEndFindUsersByEmailDelegate;
        
        private System.Threading.SendOrPostCallback onFindUsersByEmailCompletedDelegate;
        
        private BeginOperationDelegate onBeginFindUsersByEmail2Delegate;
        
        private EndOperationDelegate onEndFindUsersByEmail2Delegate;
        
        private System.Threading.SendOrPostCallback onFindUsersByEmail2CompletedDelegate;
        
        private BeginOperationDelegate onBeginUpdateUserDelegate;
        
        private EndOperationDelegate onEndUpdateUserDelegate;
        
        private System.Threading.SendOrPostCallback onUpdateUserCompletedDelegate;
        
        private BeginOperationDelegate onBeginUpdateUser2Delegate;
        
        private EndOperationDelegate onEndUpdateUser2Delegate;
        
        private System.Threading.SendOrPostCallback onUpdateUser2CompletedDelegate;
        
        private BeginOperationDelegate onBeginChangePasswordDelegate;
        
        private EndOperationDelegate onEndChangePasswordDelegate;
        
        private System.Threading.SendOrPostCallback onChangePasswordCompletedDelegate;
        
        private BeginOperationDelegate onBeginAddUsersToRolesDelegate;
        
        private EndOperationDelegate onEndAddUsersToRolesDelegate;
        
        private System.Threading.SendOrPostCallback onAddUsersToRolesCompletedDelegate;
        
        private BeginOperationDelegate onBeginRemoveUsersFromRolesDelegate;
        
        private EndOperationDelegate onEndRemoveUsersFromRolesDelegate;
        
        private System.Threading.SendOrPostCallback onRemoveUsersFromRolesCompletedDelegate;
        
        private BeginOperationDelegate onBeginSetUserRolesDelegate;
        
        private EndOperationDelegate onEndSetUserRolesDelegate;
        
        private System.Threading.SendOrPostCallback onSetUserRolesCompletedDelegate;
        
        private BeginOperationDelegate onBeginLoginNTUserDelegate;
        
        private EndOperationDelegate onEndLoginNTUserDelegate;
        
        private System.Threading.SendOrPostCallback onLoginNTUserCompletedDelegate;
        
        private BeginOperationDelegate onBeginSetAuthCookieDelegate;
        
        private EndOperationDelegate onEndSetAuthCookieDelegate;
        
        private System.Threading.SendOrPostCallback onSetAuthCookieCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetUserAppSettingsDelegate;
        
        private EndOperationDelegate onEndGetUserAppSettingsDelegate;
        
        private System.Threading.SendOrPostCallback onGetUserAppSettingsCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetUserRolesDelegate;
        
        private EndOperationDelegate onEndGetUserRolesDelegate;
        
        private System.Threading.SendOrPostCallback onGetUserRolesCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetRolesByUserNameDelegate;
        
        private EndOperationDelegate onEndGetRolesByUserNameDelegate;
        
        private System.Threading.SendOrPostCallback onGetRolesByUserNameCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetAllRolesDelegate;
        
        private EndOperationDelegate onEndGetAllRolesDelegate;
        
        private System.Threading.SendOrPostCallback onGetAllRolesCompletedDelegate;
        
        private BeginOperationDelegate onBeginSendResetPasswordLinkDelegate;
        
        private EndOperationDelegate onEndSendResetPasswordLinkDelegate;
        
        private System.Threading.SendOrPostCallback onSendResetPasswordLinkCompletedDelegate;
        
        private BeginOperationDelegate onBeginResetPasswordDelegate;
        
        private EndOperationDelegate onEndResetPasswordDelegate;
        
        private System.Threading.SendOrPostCallback onResetPasswordCompletedDelegate;
        
        private BeginOperationDelegate onBeginOpenDelegate;
        
        private EndOperationDelegate onEndOpenDelegate;
        
        private System.Threading.SendOrPostCallback onOpenCompletedDelegate;
        
        private BeginOperationDelegate onBeginCloseDelegate;
        
        private EndOperationDelegate onEndCloseDelegate;
        
        private System.Threading.SendOrPostCallback onCloseCompletedDelegate;
        
        public MembershipServiceSoapClient() {
        }
        
        public MembershipServiceSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public MembershipServiceSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public MembershipServiceSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public MembershipServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public System.Net.CookieContainer CookieContainer {
            get {
                System.ServiceModel.Channels.IHttpCookieContainerManager httpCookieContainerManager = this.InnerChannel.GetProperty<System.ServiceModel.Channels.IHttpCookieContainerManager>();
                if ((httpCookieContainerManager != null)) {
                    return httpCookieContainerManager.CookieContainer;
                }
                else {
                    return null;
                }
            }
            set {
                System.ServiceModel.Channels.IHttpCookieContainerManager httpCookieContainerManager = this.InnerChannel.GetProperty<System.ServiceModel.Channels.IHttpCookieContainerManager>();
                if ((httpCookieContainerManager != null)) {
                    httpCookieContainerManager.CookieContainer = value;
                }
                else {
                    throw new System.InvalidOperationException("Unable to set the CookieContainer. Please make sure the binding contains an" +
                            " HttpCookieContainerBindingElement.");
                }
            }
        }

        public event System.EventHandler<GetAuthenticationModeCompletedEventArgs> GetAuthenticationModeCompleted;

        public event System.EventHandler<CreateUserCompletedEventArgs> CreateUserCompleted;

        public event System.EventHandler<CreateUser2CompletedEventArgs> CreateUser2Completed;

        public event System.EventHandler<CreateUser3CompletedEventArgs> CreateUser3Completed;

        public event System.EventHandler<CreateUser4CompletedEventArgs> CreateUser4Completed;

        public event System.EventHandler<CreateUser5CompletedEventArgs> CreateUser5Completed;

        public event System.EventHandler<DeleteUserCompletedEventArgs> DeleteUserCompleted;

        public event System.EventHandler<DeleteUser2CompletedEventArgs> DeleteUser2Completed;

        public event System.EventHandler<DeleteUsersCompletedEventArgs> DeleteUsersCompleted;

        public event System.EventHandler<GetUserCompletedEventArgs> GetUserCompleted;

        public event System.EventHandler<GetUser2CompletedEventArgs> GetUser2Completed;

        public event System.EventHandler<GetAllUsersCompletedEventArgs> GetAllUsersCompleted;

        // Backing fields of the events whose add/remove accessors are in MembershipServiceSoapClient.Events.cs.

        private System.EventHandler<GetAllUsers2CompletedEventArgs> getAllUsers2Completed;

        private System.EventHandler<FindUsersByNameCompletedEventArgs> findUsersByNameCompleted;

        private System.EventHandler<FindUsersByName2CompletedEventArgs> findUsersByName2Completed;

        private System.EventHandler<FindUsersByEmailCompletedEventArgs> findUsersByEmailCompleted;

        private System.EventHandler<FindUsersByEmail2CompletedEventArgs> findUsersByEmail2Completed;

        private System.EventHandler<UpdateUserCompletedEventArgs> updateUserCompleted;

        private System.EventHandler<UpdateUser2CompletedEventArgs> updateUser2Completed;

        private System.EventHandler<ChangePasswordCompletedEventArgs> changePasswordCompleted;

        private System.EventHandler<AddUsersToRolesCompletedEventArgs> addUsersToRolesCompleted;

        private System.EventHandler<RemoveUsersFromRolesCompletedEventArgs> removeUsersFromRolesCompleted;

        private System.EventHandler<SetUserRolesCompletedEventArgs> setUserRolesCompleted;

        private System.EventHandler<LoginNTUserCompletedEventArgs> loginNTUserCompleted;

        private System.EventHandler<SetAuthCookieCompletedEventArgs> setAuthCookieCompleted;

        private System.EventHandler<GetUserAppSettingsCompletedEventArgs> getUserAppSettingsCompleted;

        private System.EventHandler<GetUserRolesCompletedEventArgs> getUserRolesCompleted;

        private System.EventHandler<GetRolesByUserNameCompletedEventArgs> getRolesByUserNameCompleted;

        private System.EventHandler<GetAllRolesCompletedEventArgs> getAllRolesCompleted;

        private System.EventHandler<SendResetPasswordLinkCompletedEventArgs> sendResetPasswordLinkCompleted;

        private System.EventHandler<ResetPasswordCompletedEventArgs> resetPasswordCompleted;

        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> openCompleted;

        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> closeCompleted;
    }
}

#pragma warning restore 1591
