using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web.Configuration;
using System.Web.Security;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml;
using System.Data;

namespace BIPortal.Services
{
    [WebService(Namespace = "http://teltatia.com/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class MembershipService : System.Web.Services.WebService
    {
        /// <summary>
        /// These must match the role names in the role store exactly. GetAllRoles moves the four
        /// admin roles to the top, and every Forms user created here is added to
        /// BIPORTAL_BROWSER_ROLE_NAME.
        /// </summary>
        public const string BIPORTAL_ADMIN_ROLE_NAME = "BI Portal Administrators";
        public const string BIPORTAL_BROWSER_ROLE_NAME = "BI Portal Browsers";
        public const string CUSTOMER_ADMIN_ROLE_NAME = "Customer Administrators";
        public const string PUBLIC_REPORTS_ADMIN_ROLE_NAME = "Public Reports Administrators";
        public const string SHARED_REPORTS_ADMIN_ROLE_NAME = "Shared Reports Administrators";

        /// <summary>
        /// Declared here, this delegate hides System.Action&lt;T1, T2&gt; inside the class;
        /// MergeXmlAppSettings uses it.
        /// </summary>
        public delegate void Action<T1, T2>(T1 obj1, T2 obj2);

        internal bool IsUserBIPortalAdmin
        {
            get {
                if (_userRoles == null)
                {
                    string Message;
                    _userRoles = GetUserRoles(out Message);
                }
                // All four checks share one lazily loaded role list, so roles given to the user
                // later are not seen by this instance.
                return (_userRoles != null && _userRoles.Contains(BIPORTAL_ADMIN_ROLE_NAME));
            }
        }
        internal bool IsUserCustomerAdmin
        {
            get
            {
                if (_userRoles == null)
                {
                    string Message;
                    _userRoles = GetUserRoles(out Message);
                }
                return (_userRoles != null && _userRoles.Contains(CUSTOMER_ADMIN_ROLE_NAME));
            }
        }
        internal bool IsUserPublicReportsAdmin
        {
            get
            {
                if (_userRoles == null)
                {
                    string Message;
                    _userRoles = GetUserRoles(out Message);
                }
                return (_userRoles != null && _userRoles.Contains(PUBLIC_REPORTS_ADMIN_ROLE_NAME));
            }
        }
        internal bool IsUserSharedReportsAdmin
        {
            get
            {
                if (_userRoles == null)
                {
                    string Message;
                    _userRoles = GetUserRoles(out Message);
                }
                return (_userRoles != null && _userRoles.Contains(SHARED_REPORTS_ADMIN_ROLE_NAME));
            }
        }

        private List<string> _userRoles;
        /// <summary>
        /// Starts signalled, so the first caller of GetUserRoles passes WaitOne without waiting.
        /// </summary>
        private static ManualResetEvent _getUserRolesEvent = new ManualResetEvent(true);

        #region Authentication and authorization

        private string _authenticationMode;

        /// <summary>
        /// Indicates whether the Web site is currently configured for Forms authentication.
        /// </summary>
        internal bool IsFormsAuthentication
        {
            get
            {
                string Message;
                return String.Equals(GetAuthenticationMode(out Message), "forms", StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Indicates whether the Web site is currently configured for Windows authentication.
        /// </summary>
        internal bool IsWindowsAuthentication
        {
            get
            {
                string Message;
                return String.Equals(GetAuthenticationMode(out Message), "windows", StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Gets authentication mode for the BIPortal. There are two modes: Forms and Windows authentication.
        /// </summary>
        [WebMethod]
        public string GetAuthenticationMode(out string Message)
        {
            Message = string.Empty;
            try
            {
                // Cached per instance. A failed read leaves it empty, so the method returns null
                // and the next call reads the config again.
                if (string.IsNullOrEmpty(_authenticationMode))
                {
                    AuthenticationSection authentication = (AuthenticationSection)WebConfigurationManager.GetSection("system.web/authentication");
                    _authenticationMode = authentication.Mode.ToString();
                }
            }
            catch (Exception ex)
            {
                Message = ex.Message;
            }
            return _authenticationMode;
        }

        #endregion

        #region MembershipProvider wrappers

        /// <summary>
        /// Adds a new user to Membership data source.
        /// In Forms authentication mode the user 'username' is also added to default role named 'BI Portal Browsers' to allow access to the BIPortal.
        /// Returns a MembershipUser object that contain information about the newly created user and a null object if the username and or password are invalid.
        /// </summary>
        [WebMethod]
        public MembershipUserEx CreateUser(string username, string password, out string Message)
        {
            Message = string.Empty;
            MembershipUser user = null;
            try
            {
                // GetAuthenticationMode returns null when the config section cannot be read, so
                // both checks fail. In that case, or in any mode other than Forms or Windows, no
                // user is created and null comes back with an empty Message.
                if (IsFormsAuthentication)
                {
                    // CREATES NEW USER
                    user = Membership.CreateUser(username, password);
                    // Runs only after creation succeeded. If it throws, the new user stays created
                    // and is returned together with the error in Message.
                    Roles.AddUserToRole(username, BIPORTAL_BROWSER_ROLE_NAME);
                }
                else if (IsWindowsAuthentication)
                {
                    // No default role is added in Windows mode.
                    user = CreateNTUser(username);
                }
            }
            catch (Exception ex)
            {
                Message = ex.Message;
            }
            return user;
        }

        /// <summary>
        /// Adds a new user to Membership data source.
        /// If the value in the email parameter passes validation and the UserName value passes validation, 
        /// a new record is inserted into the data source for the new user.
        /// In Forms authentication mode the user 'username' is also added to default role named 'BI Portal Browsers' to allow access to the BIPortal.
        /// Returns a MembershipUser object that contain information about the newly created user and a null object if the username and or password are invalid.
        /// </summary>
        [WebMethod]
        public MembershipUserEx CreateUser2(string username, string password, string email, out string Message)
        {
            Message = string.Empty;
            MembershipUser user = null;
            try
            {
                if (IsFormsAuthentication)
                {
                    // CREATES NEW USER
                    user = Membership.CreateUser(username, password, email);
                    Roles.AddUserToRole(username, BIPORTAL_BROWSER_ROLE_NAME);
                }
                else if (IsWindowsAuthentication)
                {
                    user = CreateNTUser(username, email);
                }
            }
            catch (Exception ex)
            {
                Message = ex.Message;
            }
            return user;
        }

        /// <summary>
        /// Adds a new user to Membership data source.
        /// If the value in the email parameter passes validation and the UserName value passes validation, 
        /// a new record is inserted into the data source for the new user.
        /// After the record is successfully inserted into the data source, the record will be saved using values in the passwordQuestion, passwordAnswer, and isApproved parameters.
        /// The user 'username' is also added to default role named 'BI Portal Browsers' to allow access to the BIPortal.
        /// Returns a MembershipUser object that contain information about the newly created user and a null object if the username and or password are invalid.
        /// </summary>
        [WebMethod]
        public MembershipUserEx CreateUser3(string username, string password, string email, string passwordQuestion, string passwordAnswer, bool isApproved, out MembershipCreateStatus status, out string Message)
        {
            status = MembershipCreateStatus.Success;
            Message = string.Empty;
            MembershipUser user = null;
            try
            {
                // CREATES NEW USER
                user = Membership.CreateUser(username, password, email, passwordQuestion, passwordAnswer, isApproved, out status);
                Roles.AddUserToRole(username, BIPORTAL_BROWSER_ROLE_NAME);
            }
            catch (Exception ex)
            {
                Message = ex.Message;
            }
            return user;
        }
        /// <summary>
        /// Adds a new user to Membership data source.
        /// If the value in the email parameter passes validation and the UserName value passes validation, 
        /// a new record is inserted into the data source for the new user.
        /// After the record is successfully inserted into the data source, the record will be saved using values in the passwordQuestion, passwordAnswer, and isApproved parameters.
        /// The user 'username' is also added to default role named 'BI Portal Browsers' to allow access to the BIPortal.
        /// Returns a MembershipUser object that contain information about the newly created user and a null object if the username and or password are invalid.
        /// </summary>
        [WebMethod]
        public MembershipUserEx CreateUser4(string username, string password, string email, string passwordQuestion, string passwordAnswer, bool isApproved, object providerUserKey, out MembershipCreateStatus status, out string Message)
        {
            status = MembershipCreateStatus.Success;
            Message = string.Empty;
            MembershipUser user = null;
            try
            {
                // CREATES NEW USER
                user = Membership.CreateUser(username, password, email, passwordQuestion, passwordAnswer, isApproved, providerUserKey, out status);
                Roles.AddUserToRole(username, BIPORTAL_BROWSER_ROLE_NAME);
            }
            catch (Exception ex)
            {
                Message = ex.Message;
            }
            return user;
        }
        /// <summary>
        /// Adds a new user to the data source and then updates its comment, roles and customer.
        /// 'roles' is a list of System User Roles that the user will be assigned to.
        /// 'customerName' is the customer's company that the user will design reports for and view previously
        /// authored reports by other members of the 'customerName' company.
        /// Returns a MembershipUser object that contain information about the newly created user and a null object if the username and or password are invalid.
        /// </summary>
        [WebMethod]
        public MembershipUserEx CreateUser5(MembershipUserEx user, string password, string[] roles, string customerName, out string Message)
        {
            Message = string.Empty;
            try
            {
                string message = string.Empty;
                // Each step appends its message, so the caller sees every partial failure.
                // UpdateUser2 requires a BI Portal administrator. For any other caller the user is
                // still created, but roles and customer are not applied and Message carries the
                // rights error.
                MembershipUserEx mUser = CreateUser2(user.UserName, password, user.Email, out message);
                Message += message;
                if (mUser == null)
                    return null;
                // Set on the new object because UpdateUser2 copies Comment, Email and IsApproved
                // from its argument. IsApproved and IsLockedOut therefore come from the fresh
                // record, not from the incoming user.
                mUser.Comment = user.Comment;
                UpdateUser2(mUser, string.Empty, roles, customerName, out message);
                Message += message;
                // Re-read so the result reflects the updates. GetUser2 returns it only to an
                // administrator or to the user themself, so other callers get null even though
                // creation succeeded.
                mUser = GetUser2(user.UserName, out message);
                Message += message;
                return mUser;
            }
            catch(Exception ex)
            {
                Message += ex.Message;
            }
            return null;
        }

        /// <summary>
        /// Removes a user from the data source.
        /// </summary>
        [WebMethod]
        public bool DeleteUser(string username, out string Message)
        {
            Message = string.Empty;
            try
            {
                if (!IsUserBIPortalAdmin)
                    throw (new Exception("The User is not permitted to perform this action due to insufficient rights."));
                bool status = Membership.DeleteUser(username);
                return status;
            }
            catch (Exception ex)
            {
                // ToString includes the exception type and stack trace, unlike most methods here.
                // Any exception makes the method return false.
                Message = ex.ToString();
            }
            return string.IsNullOrEmpty(Message);
        }

        /// <summary>
        /// Removes a user from the data source and updates related data in other tables if deleteAllRelatedData is true.
        /// </summary>
        [WebMethod]
        public bool DeleteUser2(string username, bool deleteAllRelatedData, out string Message)
        {
            Message = string.Empty;
            try
            {
                if (!IsUserBIPortalAdmin)
                    throw (new Exception("The User is not permitted to perform this action due to insufficient rights."));
                bool status = Membership.DeleteUser(username, deleteAllRelatedData);
                return status;
            }
            catch(Exception ex)
            {
                Message = ex.Message;
            }
            return false;
        }

        /// <summary>
        /// Removes multiple users in the usernames[] array from the data source and updates related data in other tables if deleteAllRelatedData is true.
        /// </summary>
        [WebMethod]
        public bool DeleteUsers(string[] usernames, bool deleteAllRelatedData, out string Message)
        {
            Message = string.Empty;
            try
            {
                if (!IsUserBIPortalAdmin)
                    throw (new Exception("The User is not permitted to perform this action due to insufficient rights."));
                // Null or empty input returns false with an empty Message.
                if (usernames == null || usernames.Length == 0)
                    return false;
                // The per-user result is ignored, so an unknown name does not stop the loop. The
                // first exception stops it, earlier deletions stay applied, and the method returns
                // false.
                foreach (string username in usernames)
                {
                    Membership.DeleteUser(username, deleteAllRelatedData);
                }
                return true;
            }
            catch (Exception ex)
            {
                Message = ex.Message;
            }
            return false;
        }

        /// <summary>
        /// Gets information from the data source for a MembershipUser. Information retrieved depends on the implementation of the MembershipProvider class.
        /// Returns an object of type MembershipUser representing current logged in user.
        /// </summary>
        [WebMethod]
        public MembershipUserEx GetUser(out string Message)
        {
            Message = string.Empty;
            try
            {
                MembershipUser user = Membership.GetUser();
                return user;
            }
            catch (Exception ex)
            {
                Message = ex.Message;
            }
            return null;
        }

        /// <summary>
        /// Gets information from the data source for a user identified by username. Information retrieved depends on the implementation of the MembershipProvider class.
        /// Returns a MembershipUser object representing a specified user.
        /// </summary>
        [WebMethod]
        public MembershipUserEx GetUser2(string username, out string Message)
        {
            Message = string.Empty;
            try
            {
                MembershipUser user = Membership.GetUser(username);
                // Administrators may read any user and get null for an unknown name. Others get
                // only their own record, and otherwise null with an empty Message.
                if (IsUserBIPortalAdmin)
                    return user;
                MembershipUser currentUser = Membership.GetUser();
                if (user != null && currentUser != null && currentUser.UserName == user.UserName)
                    return user;

            }
            catch (Exception ex)
            {
                Message = ex.Message;
            }
            return null;
        }

        /// <summary>
        /// An empty collection gives an empty array. CopyTo keeps the collection's order, and each
        /// element is converted to MembershipUserEx on assignment.
        /// </summary>
        private MembershipUserEx[] ConvertFromMembershipUserCollectionToMembershipUserExArray(MembershipUserCollection users)
        {
            MembershipUserEx[] usersEx = new MembershipUserEx[users.Count];
            MembershipUser [] arrUsers = new MembershipUser[users.Count];
            users.CopyTo(arrUsers, 0);
            for(int idx = 0; idx < arrUsers.Length; idx++)
                usersEx[idx] = arrUsers[idx];
            return usersEx;
        }

        /// <summary>
        /// Gets a collection of all the users in the data source.
        /// </summary>
        [WebMethod]
        public List<MembershipUserEx> GetAllUsers(out string Message)
        {
            Message = string.Empty;
            try
            {
                // Customer administrators may list all users here, but the paged and search
                // variants allow only BI Portal administrators.
                if (!IsUserBIPortalAdmin && !IsUserCustomerAdmin)
                    throw (new Exception("The User is not permitted to perform this action due to insufficient rights."));
                MembershipUserCollection users = Membership.GetAllUsers();
                MembershipUserEx[] usersEx = ConvertFromMembershipUserCollectionToMembershipUserExArray(users);
                return new List<MembershipUserEx>(usersEx);
            }
            catch (Exception ex)
            {
                Message = ex.Message;
            }
            return new List<MembershipUserEx>();
        }

        /// <summary>
        /// Gets a collection of all the users in the data source.
        /// </summary>
        [WebMethod]
        public List<MembershipUserEx> GetAllUsers2(int pageIndex, int pageSize, out int totalRecords, out string Message)
        {
            totalRecords = 0;
            Message = string.Empty;
            try
            {
                if (!IsUserBIPortalAdmin)
                    throw (new Exception("The User is not permitted to perform this action due to insufficient rights."));
                // pageIndex is zero-based, and totalRecords stays 0 when the caller is rejected.
                MembershipUserCollection users = Membership.GetAllUsers(pageIndex, pageSize, out totalRecords);
                MembershipUserEx[] usersEx = ConvertFromMembershipUserCollectionToMembershipUserExArray(users);
                return new List<MembershipUserEx>(usersEx);
            }
            catch (Exception ex)
            {
                Message = ex.Message;
            }
            return new List<MembershipUserEx>();
        }

        /// <summary>
        /// Gets a collection of users whose names match the provided username or part of username.
        /// </summary>
        [WebMethod]
        public List<MembershipUserEx> FindUsersByName(string usernameToMatch, out string Message)
        {
            Message = string.Empty;
            try
            {
                if (!IsUserBIPortalAdmin)
                    throw (new Exception("The User is not permitted to perform this action due to insufficient rights."));
                MembershipUserCollection users = Membership.FindUsersByName(usernameToMatch);
                MembershipUserEx[] usersEx = ConvertFromMembershipUserCollectionToMembershipUserExArray(users);
                return new List<MembershipUserEx>(usersEx);
            }
            catch (Exception ex)
            {
                Message = ex.Message;
            }
            return new List<MembershipUserEx>();
        }

        /// <summary>
        /// Gets a collection of users whose names match the provided username or part of username.
        /// </summary>
        [WebMethod]
        public List<MembershipUserEx> FindUsersByName2(string usernameToMatch, int pageIndex, int pageSize, out int totalRecords, out string Message)
        {
            totalRecords = 0;
            Message = string.Empty;
            try
            {
                if (!IsUserBIPortalAdmin)
                    throw (new Exception("The User is not permitted to perform this action due to insufficient rights."));
                MembershipUserCollection users = Membership.FindUsersByName(usernameToMatch, pageIndex, pageSize, out totalRecords);
                MembershipUserEx[] usersEx = ConvertFromMembershipUserCollectionToMembershipUserExArray(users);
                return new List<MembershipUserEx>(usersEx);
            }
            catch (Exception ex)
            {
                Message = ex.Message;
            }
            return new List<MembershipUserEx>();
        }

        /// <summary>
        /// Gets a collection of users whose email match the provided email or part of email.
        /// </summary>
        [WebMethod]
        public List<MembershipUserEx> FindUsersByEmail(string emailToMatch, out string Message)
        {
            Message = string.Empty;
            try
            {
                if (!IsUserBIPortalAdmin)
                    throw (new Exception("The User is not permitted to perform this action due to insufficient rights."));
                MembershipUserCollection users = Membership.FindUsersByEmail(emailToMatch);
                MembershipUserEx[] usersEx = ConvertFromMembershipUserCollectionToMembershipUserExArray(users);
                return new List<MembershipUserEx>(usersEx);
            }
            catch (Exception ex)
            {
                Message = ex.Message;
            }
            return new List<MembershipUserEx>();
        }

        /// <summary>
        /// Gets a collection of users whose email match the provided email or part of email.
        /// </summary>
        [WebMethod]
        public List<MembershipUserEx> FindUsersByEmail2(string emailToMatch, int pageIndex, int pageSize, out int totalRecords, out string Message)
        {
            totalRecords = 0;
            Message = string.Empty;
            try
            {
                if (!IsUserBIPortalAdmin)
                    throw (new Exception("The User is not permitted to perform this action due to insufficient rights."));
                MembershipUserCollection users = Membership.FindUsersByEmail(emailToMatch, pageIndex, pageSize, out totalRecords);
                MembershipUserEx[] usersEx = ConvertFromMembershipUserCollectionToMembershipUserExArray(users);
                return new List<MembershipUserEx>(usersEx);
            }
            catch (Exception ex)
            {
                Message = ex.Message;
            }
            return new List<MembershipUserEx>();
        }


        /// <summary>
        /// Updates a user with modified information in the data source. Typically, the application calls UpdateUser only after a value in the user object has been changed.
        /// </summary>
        [WebMethod]
        public bool UpdateUser(MembershipUserEx user, out string Message)
        {
            Message = string.Empty;
            try
            {
                if (!IsUserBIPortalAdmin)
                    throw (new Exception("The User is not permitted to perform this action due to insufficient rights."));
                MembershipUser updateUser = Membership.GetUser(user.UserName);
                // An unknown name returns false with an empty Message. Only Comment, Email and
                // IsApproved are copied.
                if (updateUser == null)
                    return false;
                updateUser.Comment = user.Comment;
                updateUser.Email = user.Email;
                updateUser.IsApproved = user.IsApproved;
                Membership.UpdateUser(updateUser);
            }
            catch (Exception ex)
            {
                Message = ex.Message;
            }
            return string.IsNullOrEmpty(Message);
        }

        
        /// <summary>
        /// Updates a user with modified information in the data source. 
        /// The new password will be saved if the password parameter is not empty.
        /// Typically, the application calls UpdateUser only after a value in the user object has been changed.
        /// </summary>
        [WebMethod]
        public bool UpdateUser2(MembershipUserEx user, string password, string[] roles, string customerName, out string Message)
        {
            Message = string.Empty;
            try
            {
                if (!IsUserBIPortalAdmin)
                    throw (new Exception("The User is not permitted to perform this action due to insufficient rights."));
                MembershipUser updateUser = Membership.GetUser(user.UserName);
                updateUser.Comment = user.Comment;
                updateUser.Email = user.Email;
                updateUser.IsApproved = user.IsApproved;
                // Unlocking only: a locked stored account is unlocked when the incoming object
                // says unlocked, but an incoming IsLockedOut of true never locks anyone.
                if (updateUser.IsLockedOut && !user.IsLockedOut)
                    updateUser.UnlockUser();
                string message = string.Empty;
                // An empty password skips the change, and CreateUser5 relies on this. Password and
                // role changes are applied before Membership.UpdateUser, so a failure there leaves
                // them in place.
                if (!String.IsNullOrEmpty(password))
                    this.ChangePassword(user.UserName, password, out message);
                // Sub-calls are judged only by their messages. The catch below replaces Message
                // rather than appending, so an exception discards messages gathered so far.
                Message += message;
                SetUserRoles(user.UserName, roles, out message);
                Message += message;
                Membership.UpdateUser(updateUser);
                // The customer link is still saved when the password or role step only reported a
                // message, but not after any exception.
                DataModels.SqlStorageDataModelDataContext dc = new DataModels.SqlStorageDataModelDataContext();
                dc.sproc_UserCustomers_Save(user.UserName, customerName);
            }
            catch (Exception ex)
            {
                Message = ex.Message;
            }
            return string.IsNullOrEmpty(Message);
        }
        /// <summary>
        /// Updates the password for the membership user by resetting and changing the password.
        /// </summary>
        [WebMethod]
        public bool ChangePassword(string username, string password, out string Message)
        {
            Message = string.Empty;
            try
            {
                if (!IsUserBIPortalAdmin)
                    throw (new Exception("The User is not permitted to perform this action due to insufficient rights."));
                MembershipUser updateUser = Membership.GetUser(username);
                if (updateUser == null)
                    return false;
                // ResetPassword supplies the current password that ChangePassword needs. The reset
                // is stored before the change runs, so if the change fails the account keeps the
                // generated password.
                string tempPassword = updateUser.ResetPassword();
                updateUser.ChangePassword(tempPassword, password);
            }
            catch (Exception ex)
            {
                Message = ex.Message;
            }
            return string.IsNullOrEmpty(Message);
        }

        /// <summary>
        /// Associates multiple users with multiple roles and saves changes to data source.
        /// </summary>
        [WebMethod]
        public bool AddUsersToRoles(string[] userNames, string[] roleNames, out string Message)
        {
            Message = string.Empty;
            try
            {
                if (!IsUserBIPortalAdmin)
                    throw (new Exception("The User is not permitted to perform this action due to insufficient rights."));
                Roles.AddUsersToRoles(userNames, roleNames);
            }
            catch (Exception ex)
            {
                Message = ex.Message;
            }
            return string.IsNullOrEmpty(Message);
        }

        /// <summary>
        /// Removes multiple users from multiple roles and saves changes to data source immediately.
        /// </summary>
        [WebMethod]
        public bool RemoveUsersFromRoles(string[] userNames, string[] roleNames, out string Message)
        {
            Message = string.Empty;
            try
            {

                if (!IsUserBIPortalAdmin)
                    throw (new Exception("The User is not permitted to perform this action due to insufficient rights."));
                Roles.RemoveUsersFromRoles(userNames, roleNames);
            }
            catch (Exception ex)
            {
                Message = ex.Message;
            }
            return string.IsNullOrEmpty(Message);
        }

        /// <summary>
        /// Associates a single user with multiple roles and saves changes to data source immediately.
        /// This code removes a user from a role to which it no longer belongs, and adds a user to roles to which it belongs, but hasn't been added yet.
        /// This prevents the deletion of the Guid linking the user to other roles.
        /// </summary>
        [WebMethod]
        public bool SetUserRoles(string username, string[] roleNames, out string Message)
        {
            Message = string.Empty;
            try
            {
                if (!IsUserBIPortalAdmin)
                    throw (new Exception("The User is not permitted to perform this action due to insufficient rights."));
                // A null array leaves roles unchanged and returns false with an empty Message,
                // unlike an empty array.
                if (roleNames == null)
                    return false;
                MembershipUser user = Membership.GetUser(username);
                if (user == null)
                    return false;
                // remove and add user to roles
                List<string> selectedRoleNames = new List<string>(roleNames);
                string[] allRoleNames = Roles.GetAllRoles();
                List<string> removeRoleNames = new List<string>();
                foreach (string roleName in allRoleNames)
                {
                    if (!selectedRoleNames.Contains(roleName))
                    {
                        if (Roles.IsUserInRole(user.UserName, roleName))
                            removeRoleNames.Add(roleName);
                    }
                }
                // Removals run before additions, so if adding fails the removals stay applied. An
                // empty roleNames array removes the user from every role.
                if (removeRoleNames.Count > 0)
                    Roles.RemoveUserFromRoles(username, removeRoleNames.ToArray());
                List<string> addRoleNames = new List<string>();
                // A duplicate entry in roleNames is checked and added twice, and
                // Roles.AddUserToRoles rejects arrays that contain duplicates.
                foreach (string roleName in selectedRoleNames)
                {
                    if (!Roles.IsUserInRole(user.UserName, roleName))
                        addRoleNames.Add(roleName);
                }
                if (addRoleNames.Count > 0)
                    Roles.AddUserToRoles(username, addRoleNames.ToArray());
            }
            catch (Exception ex)
            {
                Message = ex.Message;
            }
            return string.IsNullOrEmpty(Message);
        }

        #endregion

        #region User management

        /// <summary>
        /// Gets current logged in Windows user name.
        /// Reads username from the current Windows identity.
        /// </summary>
        [WebMethod]
        public MembershipUserEx LoginNTUser(out string Message)
        {
            Message = string.Empty;
            string username = string.Empty;
            try
            {
                WindowsIdentity wi = null;
                try
                {
                    // Any failure to get the identity is swallowed and treated as no identity, so
                    // the method returns null with an empty Message.
                    wi = WindowsIdentity.GetCurrent();
                }
                catch { }
                if (wi == null)
                    return null;
                username = wi.Name.ToLower(); //e.g. "domain\\user"
                // The anonymous IIS account is refused rather than registered as a portal user.
                if (String.Equals(username, "NT AUTHORITY\\IUSR", StringComparison.OrdinalIgnoreCase))
                {
                    Message = String.Format("You are trying to log into the site as 'NT AUTHORITY\\IUSR'.{0}Please review Authentication settings in IIS.", Environment.NewLine);
                    return null;
                }
                // Membership.GetUser() looks up the authenticated request user. When it finds
                // none, GetUser2 also sees no current user and no admin role, so it returns null
                // and creation is attempted. A record that already exists under this name then
                // shows up as a creation error in Message.
                MembershipUser user = Membership.GetUser();
                if (user == null)
                {
                    string subMessage = string.Empty;
                    //get more info about the user
                    MembershipUserEx userEx = GetUser2(username, out subMessage);
                    Message += subMessage;
                    //if user is not found in the database, add it
                    if (userEx == null)
                    {
                        user = CreateNTUser(username);
                    }

                }
                if (user != null)
                {
                    // Only the returned object loses its email. Nothing calls UpdateUser, so the
                    // stored email is unchanged.
                    user.Email = string.Empty;
                    username = user.UserName;
                }

                return user;

            }
            catch (Exception ex)
            {
                // Includes the username gathered so far: the lower-cased Windows name or, once a
                // user is found, the stored name.
                Message = string.Format("User Name: {0}\nException: {1}", username, ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Adds a new user to Membership data source with username as the email.
        /// Returns a MembershipUser object that contain information about the newly created user and a null object if the username is invalid.
        /// </summary>
        private MembershipUser CreateNTUser(string username)
        {
            //e-mail is the same as the user name
            string email = username;
            MembershipUser user = CreateNTUser(username, email);
            return user;
        }

        /// <summary>
        /// Adds a new user to Membership data source.
        /// Returns a MembershipUser object that contain information about the newly created user and a null object if the username is invalid.
        /// </summary>
        private MembershipUser CreateNTUser(string username, string email)
        {
            string password = "temp#pass$";
            // This overload reports failure by throwing MembershipCreateUserException rather than
            // returning null, so callers get the reason in Message.
            MembershipUser user = Membership.CreateUser(username, password, email);
            return user;
        }

        /// <summary>
        /// Adds the specified user name to the authentication ticket.
        /// </summary>
        [WebMethod]
        public bool SetAuthCookie(string username, bool createPersistentCookie, out string Message)
        {
            Message = string.Empty;
            try
            {
                MembershipUser currentUser = Membership.GetUser();
                // Non-administrators may issue a cookie only for their own name, compared
                // case-insensitively; administrators may issue one for any name.
                if (!IsUserBIPortalAdmin && (currentUser == null || !String.Equals(currentUser.UserName, username, StringComparison.OrdinalIgnoreCase)))
                    throw (new Exception("The User is not permitted to perform this action due to insufficient rights."));
                FormsAuthentication.SetAuthCookie(username, createPersistentCookie);
            }
            catch (Exception ex)
            {
                Message = ex.Message;
            }
            return string.IsNullOrEmpty(Message);
        }

        /// <summary>
        /// Gets Silverlight app settings associated with the current user.
        /// Merges XML AppSettings from three files: user/role/customer AppSettings files.
        /// </summary>
        [WebMethod]
        public XmlNode GetUserAppSettings(string username, out string Message)
        {
            Message = string.Empty;
            XmlDocument xmlDoc1 = new XmlDocument();
            // A null XmlResolver stops the loader from fetching external DTDs or entities the
            // files refer to; each xmlDoc2 below does the same.
            xmlDoc1.XmlResolver = null;
            try
            {
                // Only Forms mode rejects an unknown username; in Windows mode settings are built
                // for any name given.
                if (IsFormsAuthentication)
                {
                    MembershipUser mUser = Membership.GetUser(username);
                    if (mUser == null)
                        return null;
                }

                //read Silverlight app settings from merged client bin \ SilverlightBI.xap.xml
                string XmlAppSettingsFilePath = string.Format(@"{0}\SilverlightBI.xap.xml", Global.ClientBinFolderPath);
                if (File.Exists(XmlAppSettingsFilePath))
                    xmlDoc1.Load(XmlAppSettingsFilePath);

                //merge the code above with new data: irreplaceable parts
                Action<XmlDocument, XmlDocument> MergeXmlAppSettings = delegate(XmlDocument xmlDoc1_, XmlDocument xmlDoc2_)
                {
                    XmlNamespaceManager nsmgr = new XmlNamespaceManager(xmlDoc1_.NameTable);
                    nsmgr.AddNamespace("a", @"http://schemas.microsoft.com/2003/10/Serialization/Arrays");
                    nsmgr.AddNamespace("i", @"http://www.w3.org/2001/XMLSchema-instance");
                    XmlNode Document1Node = xmlDoc1_.DocumentElement; //has to exist, otherwise it has been loaded before
                    XmlNode Document2Node = xmlDoc2_.DocumentElement;
                    for (int index = 0; index < Document2Node.ChildNodes.Count; index++)
                    {
                        XmlNode Document2Child = Document2Node.ChildNodes[index];
                        //select child node in Document1Node with the same Key value
                        XmlNode xChildNode = Document1Node.SelectSingleNode(
                            string.Format("a:KeyValueOfintArrayOfKeyValueOfstringstringty7Ep6D1[a:Key={0}]", Document2Child["Key"].InnerText), nsmgr);
                        if (xChildNode == null)
                        {
                            //we have a new setting for a specific role: import it into Document1
                            XmlNode newDocumentNode = xmlDoc1_.ImportNode(Document2Child, true);
                            Document1Node.AppendChild(newDocumentNode);
                        }
                        else
                        {
                            //find all new setting in the Document2 they were not imported in Document1 and add them this child
                            XmlNodeList Document2Settings = Document2Child.SelectNodes("a:Value/a:KeyValueOfstringstring", nsmgr);
                            foreach (XmlNode Document2Setting in Document2Settings)
                            {
                                XmlNode xSettingNode = xChildNode.SelectSingleNode(
                                    string.Format("a:Value/a:KeyValueOfstringstring[a:Key='{0}']", Document2Setting["Key"].InnerText), nsmgr);
                                if (xSettingNode == null)
                                {
                                    //we have a new setting: append it
                                    xSettingNode = xmlDoc1_.ImportNode(Document2Setting, true);
                                    xChildNode["Value"].AppendChild(xSettingNode);
                                }
                                else
                                {
                                    //we found node with the same setting: replace the value
                                    xSettingNode["Value"].InnerText = Document2Setting["Value"].InnerText;
                                }
                            }
                        }
                    }

                };
                //additively read Silverlight app settings from user/role/customer files settings
                //read custom user, role, and customer app settings
                if (Global.IsSQLServerStorage || this.IsFormsAuthentication)
                {
                    //first get user's company or location name
                    SqlStorageDataService dataStorage = new SqlStorageDataService();
                    // GetRolesByUserName below resets Message to empty before it reads roles, so a
                    // message returned here is lost unless that later call also fails.
                    MembershipCustomerEx userCustomer = dataStorage.GetUserCustomer(username, false, out Message);
                    if (userCustomer != null && !string.IsNullOrEmpty(userCustomer.Name))
                    {
                        XmlAppSettingsFilePath = string.Format(@"{0}\Customers\{1}\SilverlightBI.xap.xml", Global.AppSettingFolderPath, userCustomer.Name);
                        if (File.Exists(XmlAppSettingsFilePath))
                        {
                            // IsEmpty is true only for a self-closing root such as <root/>; then
                            // the file replaces the document instead of merging. If the base file
                            // was missing, DocumentElement is null and this throws, which ends all
                            // merging and returns the empty document with the error in Message.
                            if (xmlDoc1.DocumentElement.IsEmpty)
                            {
                                //there is only one node in the document and xmlDoc1 can not be imported to itself
                                xmlDoc1.Load(XmlAppSettingsFilePath);
                            }
                            else
                            {
                                //merge two xml files
                                XmlDocument xmlDoc2 = new XmlDocument();
                                xmlDoc2.XmlResolver = null;
                                xmlDoc2.Load(XmlAppSettingsFilePath);
                                MergeXmlAppSettings(xmlDoc1, xmlDoc2);
                            }
                        }
                    }
                }
                //then get all roles this user belongs to
                List<string> roles = GetRolesByUserName(username, out Message);
                // Role files merge in the order the provider returns the roles. When two roles set
                // the same key, the later one wins.
                foreach (string role in roles)
                {
                    XmlAppSettingsFilePath = string.Format(@"{0}\Roles\{1}\SilverlightBI.xap.xml", Global.AppSettingFolderPath, role);
                    if (File.Exists(XmlAppSettingsFilePath))
                    {
                        // Same rule as the customer step: an empty root is replaced, a missing
                        // root throws and stops the remaining merges.
                        if (xmlDoc1.DocumentElement.IsEmpty)
                        {
                            //there is only one node in the document and xmlDoc1 can not be imported to itself
                            xmlDoc1.Load(XmlAppSettingsFilePath);
                        }
                        else
                        {
                            //merge two xml files
                            XmlDocument xmlDoc2 = new XmlDocument();
                            xmlDoc2.XmlResolver = null;
                            xmlDoc2.Load(XmlAppSettingsFilePath);
                            MergeXmlAppSettings(xmlDoc1, xmlDoc2);
                        }
                    }
                }
                //read user custom settings
                XmlAppSettingsFilePath = string.Format(@"{0}\Users\{1}\SilverlightBI.xap.xml", Global.AppSettingFolderPath, username);
                if (File.Exists(XmlAppSettingsFilePath))
                {
                    // Same rule again; this is the last layer, so its values win over customer and
                    // role values.
                    if (xmlDoc1.DocumentElement.IsEmpty)
                    {
                        //there is only one node in the document and xmlDoc1 can not be imported to itself
                        xmlDoc1.Load(XmlAppSettingsFilePath);
                    }
                    else
                    {
                        //merge two xml files
                        XmlDocument xmlDoc2 = new XmlDocument();
                        xmlDoc2.XmlResolver = null;
                        xmlDoc2.Load(XmlAppSettingsFilePath);
                        MergeXmlAppSettings(xmlDoc1, xmlDoc2);
                    }
                }
            }
            catch (Exception ex)
            {
                Message = ex.Message;
            }

            return xmlDoc1;
        }

        /// <summary>
        /// Gets a collection of roles for the current user.
        /// This is a simple implementation of global properties.
        /// </summary>
        [WebMethod]
        public List<string> GetUserRoles(out string Message)
        {
            Message = string.Empty;
            try
            {
                //Make sure that only one thread at a time has access to the roles
                _getUserRolesEvent.WaitOne();
                _getUserRolesEvent.Reset();

                if (_userRoles != null)
                    return _userRoles;

                //get current logged in user
                MembershipUser user = Membership.GetUser();
                // For an anonymous caller this returns null, yet the finally block then stores an
                // empty list in _userRoles. The returned value and the cached field therefore
                // differ, and the IsUserX properties accept both and report false.
                if (user == null)
                    return _userRoles;

                _userRoles = new List<string>();
                _userRoles.AddRange(Roles.GetRolesForUser());

                return _userRoles;
            }
            catch (Exception ex)
            {
                Message = ex.Message;
            }
            finally
            {
                // After this, _userRoles is never null again. The lazy checks in the IsUserX
                // properties therefore call GetUserRoles at most once per instance, and role
                // changes made later in the same instance are not seen.
                if(_userRoles == null)
                    _userRoles = new List<string>();
                _getUserRolesEvent.Set(); //Signal other waiting threads.
            }
            return _userRoles;
        }

        /// <summary>
        /// Gets a collection of roles for the given user. 
        /// </summary>
        [WebMethod]
        public List<string> GetRolesByUserName(string username, out string Message)
        {
            Message = string.Empty;
            try
            {
                MembershipUser user = Membership.GetUser();
                List<string> rolesList = null;
                // Returns the roles of the named user, not the caller; a lookup failure gives an
                // empty list with the error in Message.
                rolesList = new List<string>(Roles.GetRolesForUser(username));
                return rolesList;
            }
            catch (Exception ex)
            {
                Message = ex.Message;
            }
            return new List<string>();
        }

        [WebMethod]
        public List<string> GetAllRoles(out string Message)
        {
            Message = string.Empty;
            try
            {
                List<string> rolesList = new List<string>(Roles.GetAllRoles());
                // Sorts with the default culture-sensitive string comparer.
                rolesList.Sort();
                //move the administrator roles to the top
                string[] admins = new string[] { BIPORTAL_ADMIN_ROLE_NAME, CUSTOMER_ADMIN_ROLE_NAME, PUBLIC_REPORTS_ADMIN_ROLE_NAME, SHARED_REPORTS_ADMIN_ROLE_NAME };
                // Walking the admin list backwards and inserting each at index 0 leaves them at
                // the top in array order. Example: sorted [Alpha, BI Portal Administrators,
                // Customer Administrators, Zeta] becomes [BI Portal Administrators, Customer
                // Administrators, Alpha, Zeta]. Admin roles that do not exist are skipped.
                for (int idx = admins.Length - 1; idx >= 0; idx--)
                {
                    if (rolesList.Contains(admins[idx]))
                    {
                        rolesList.Remove(admins[idx]);
                        rolesList.Insert(0, admins[idx]);
                    }
                }

                return rolesList;
            }
            catch (Exception ex)
            {
                Message = ex.Message;
            }
            return new List<string>();
        }

        /// <summary>
        /// Sends an email to a user with a link that lets the user reset his or her password.
        /// </summary>
        [WebMethod]
        public bool SendResetPasswordLink(string username, out string Message)
        {
            Message = string.Empty;
            try
            {
                //read configuration
                NameValueCollection emailSettings = WebConfigurationManager.GetSection("emailSettings") as NameValueCollection;
                //SMTP server address
                string smtpServer = emailSettings["SMTPServer"];
                int smtpServerPort;
                // A missing or non-numeric port falls back to 25, and a missing or unparsable SSL
                // flag means no SSL.
                if (!int.TryParse(emailSettings["SMTPServerPort"], out smtpServerPort))
                    smtpServerPort = 25;
                string smtpFrom = emailSettings["SMTPEmailFrom"];
                bool smtpUseSSL = false;
                if (!bool.TryParse(emailSettings["SMTPUseSSL"], out smtpUseSSL))
                    smtpUseSSL = false;


                MembershipUser user = Membership.GetUser(username);
                if (user == null)
                    throw new Exception("The provided User Name (Email) does not exist in the database. Check spelling and try again. If the problem persists, please contact your BI Portal administrator.");
                if (String.IsNullOrEmpty(user.Email))
                    throw new Exception("User's email address does not exist in the database. Please contact your BI Portal administrator.");
                //calculate salt:nonce from hashing email with timestamp for today + 1 day (password reset link expires after 24-hours)
                DateTime expirationDate = DateTime.UtcNow.AddDays(1);
                // 48 random bytes encode to exactly 64 Base64 characters with no padding, since 48
                // is a multiple of 3.
                string salt = CreateSalt(48);
                // The nonce ties the stored record to this email and expiration stamp.
                // ResetPassword recomputes it from the stored ExpDate rather than from the clock,
                // so the database must keep the value to the second.
                string nonce = Hash(user.Email + expirationDate.ToString("yyyyMMddHHmmss"));
                // Only this hash goes into the link; the salt stays in the database. SHA1 gives 20
                // bytes, so the hash is a 28-character Base64 string whose '+', '/' and '=' need
                // the UrlEncode below.
                string hash = Hash(salt + user.Email);
                //delete previous nonce and save new nonce and salt in the database table for password recovery
                DataModels.SqlStorageDataModelDataContext dc = new DataModels.SqlStorageDataModelDataContext();
                dc.sproc_Recover_Save(user.UserName, nonce, salt, expirationDate);

                //link to Login page + hash
                string resetPasswordLink = string.Format(@"{0}/Default.aspx?hash={1}", Global.AppUrlPath, System.Web.HttpUtility.UrlEncode(hash));

                using (MailMessage mailMessage = new MailMessage())
                {
                    MailAddress mailAddress = null;
                    // Accepts a sender written as a name followed by the address in <>, () or [].
                    // Anything else goes to MailAddress as is.
                    Regex rx = new Regex(@"(?<name>.+?)[\<\(\[](?<email>.+?)[\>\)\]]");
                    Match m = rx.Match(emailSettings["SMTPEmailFrom"]);
                    if (m.Success)
                    {
                        string fromName = m.Groups["name"].Value.Trim();
                        string fromEmail = m.Groups["email"].Value.Trim();
                        mailAddress = new MailAddress(fromEmail, fromName);
                    }
                    else
                    {
                        mailAddress = new MailAddress(emailSettings["SMTPEmailFrom"]);
                    }
                    mailMessage.From = mailAddress;
                    mailMessage.To.Add(user.Email);
                    mailMessage.Subject = "Reset Password Request from BI Portal application";
                    StringBuilder messageBody = new StringBuilder();
                    string sBody = @"
							<p>Hi [%UserName%],</p>
							<p>A password reset request has been recieved for your login from the BI Portal application. If you have received this mail in error, it's likely that another user entered your email address by mistake while trying to reset a password. If you did not initiate this request, you don't need to take any further action and can safely disregard this email.</p>
							<p>To reset your password, please follow this link: <a href=""[%PasswordResetLink%]"">reset password</a>. This password reset request is valid for the next 24 hours.</p>
							<p>Thank you.</p>
							<p>Sincerely,<br/>The Portal Support Team</p>
						";
                    // A template file, when present, replaces the built-in body, and both use the
                    // same placeholders.
                    string bodyPath = Server.MapPath(@"..\ClientBin\AppSettings\EMailRecoverPasswordTemplate.htm");
                    if (File.Exists(bodyPath))
                    {
                        sBody = File.ReadAllText(bodyPath);
                    }
                    sBody = sBody.Replace("[%UserName%]", username);
                    sBody = sBody.Replace("[%PasswordResetLink%]", resetPasswordLink);
                    sBody = sBody.Replace("[%ImagesPath%]", Global.AppSettingFolderPath);
                    mailMessage.IsBodyHtml = true;
                    mailMessage.Body = sBody;
                    SmtpClient smtpClient = new SmtpClient()
                    {
                        Host = smtpServer,
                        Port = smtpServerPort,
                        EnableSsl = smtpUseSSL,
                        DeliveryMethod = SmtpDeliveryMethod.Network
                    };
                    smtpClient.Send(mailMessage);
                }
            }
            catch (Exception ex)
            {
                Message = ex.ToString();
            }
            return string.IsNullOrEmpty(Message);
        }

        /// <summary>
        /// Compare salt, expiration date and nonce with those supplied by the user by hashing salt + email.
        /// Save new user password.
        /// Remove its salt from the database if everything is good.
        /// </summary>
        [WebMethod]
        public bool ResetPassword(string username, string password, string hash, out string Message)
        {
            Message = string.Empty;
            try
            {
                MembershipUser user = Membership.GetUser(username);
                if (user == null)
                    throw new Exception("The provided User Name (Email) does not exist in the database. Check spelling and try again. If the problem persists, please contact your BI Portal administrator.");
                if (String.IsNullOrEmpty(user.Email))
                    throw new Exception("User's email address does not exist in the database. Please contact your BI Portal administrator.");
                DataModels.SqlStorageDataModelDataContext dc = new DataModels.SqlStorageDataModelDataContext();
                // Null means no stored request for this user, which the message reports as none
                // pending or expired.
                DataModels.SqlStorageDataModelDataContext.sproc_Recover_SelectResult userRecover = dc.sproc_Recover_Select(user.UserName);
                if (userRecover == null)
                    throw new Exception("There is no pending password reset request or the request has expired.");
                // The nonce is rebuilt from the stored expiration and the current email. It
                // matches only if ExpDate comes back to the same second and the email has not
                // changed since the link was sent, so a changed email invalidates the link.
                string nonce = Hash(user.Email + userRecover.ExpDate.ToString("yyyyMMddHHmmss"));
                if (nonce != userRecover.Nonce)
                    throw new Exception("User's nonce is invalid. Please check your email inbox for the latest email containing the password reset link. Alternatively, you can initiate a new password reset request by clicking the 'Forgot password' link at the Login screen or contact your BI Pirtal administrator.");
                string passwordHashToRecover = Hash(userRecover.Salt + user.Email);
                if(hash != passwordHashToRecover)
                    throw new Exception("User's hash is invalid. Please check your email inbox for the latest email containing the password reset link. Alternatively, you can initiate a new password reset request by clicking the 'Forgot password' link at the Login screen or contact your BI Pirtal administrator.");
                // Resetting first yields a current password, which ChangePassword requires, so the
                // old password is never needed. A false result becomes an error before the record
                // is deleted.
                bool status = user.ChangePassword(user.ResetPassword(), password);
                if (!status)
                    throw new Exception("A problem occured trying to change your password. Please try again. If the problem persists, please contact your BI Portal administrator.");
                //delete user's resetting password information
                dc.sproc_Recover_Delete(username);
            }
            catch (Exception ex)
            {
                Message = ex.ToString();
            }
            return string.IsNullOrEmpty(Message);
        }

        /// <summary>
        /// Creates new salt.
        /// Generates a crytpographically strong sequence of random values
        /// </summary>
        private string CreateSalt(int size)
        {
            //Generate a cryptographic random number.
            RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();
            // size counts random bytes, not characters; the Base64 result has 4 characters per 3
            // bytes, rounded up.
            byte[] buff = new byte[size];
            rng.GetBytes(buff);
            // Return a Base64 string representation of the random number.
            return Convert.ToBase64String(buff);
        }

        /// <summary>
        /// Hashes data supplied:
        /// The string is converted to bytes using UTF8 encoding,
        /// hashed with SHA1 and returned as a Base64 string.
        /// </summary>
        private string Hash(string stringDataToHash)
        {
            HashAlgorithm hashAlgorithm = new SHA1CryptoServiceProvider();
            byte[] byteValue = System.Text.Encoding.UTF8.GetBytes(stringDataToHash);
            // SHA1 always yields 20 bytes, so every result is 28 Base64 characters ending in one
            // '='.
            byte[] byteHash = hashAlgorithm.ComputeHash(byteValue);
            string value = Convert.ToBase64String(byteHash);
            return value;
        }

        /// <summary>
        /// Method to insert and return custom SoapException message
        /// </summary>
        private SoapException CreateSoapException(Exception ex)
        {
            XmlDocument serverMessage = new XmlDocument();
            //A detail node can contain child nodes.
            XmlNode errorDetailInfo = serverMessage.CreateNode(XmlNodeType.Element, SoapException.DetailElementName.Name, SoapException.DetailElementName.Namespace);
            string exCode = @"Server was unable to process request. ---> {0}";
            //Main exception (SoapException) object added to the "faultcode"
            SoapException soapEx = new SoapException(exCode, SoapException.ServerFaultCode, Context.Request.Url.AbsoluteUri, errorDetailInfo);
            return soapEx;
        }

        #endregion
    }
}
