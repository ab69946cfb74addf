using System;
using System.Collections.ObjectModel;

namespace SilverlightBI.Library
{
    /// <summary>
    /// The signed-in user as the client keeps it: the membership user the portal's services answer
    /// (MembershipService's MembershipUserEx, SqlStorageDataService's MembershipUserWrap), or a user
    /// known by name only (signed in through the report server). A new instance is nobody: not approved.
    /// </summary>
    public class MembershipServiceUser
    {
        public Guid? ProviderUserKey { get; set; }
        public string UserName { get; set; }
        public string Email { get; set; }
        public string Comment { get; set; }
        public DateTime CreationDate { get; set; }
        public bool IsApproved { get; set; }
        public bool IsLockedOut { get; set; }
        public DateTime LastActivityDate { get; set; }
        public DateTime LastLockoutDate { get; set; }
        public DateTime LastLoginDate { get; set; }
        public DateTime LastPasswordChangedDate { get; set; }
        public string PasswordQuestion { get; set; }
        public string ProviderName { get; set; }
        public bool IsAdmin { get; set; }

        private ObservableCollection<string> roles;

        /// <summary>The user's roles (MembershipService's GetUserRoles); setting them also sets IsAdmin.</summary>
        public ObservableCollection<string> Roles
        {
            get { return roles; }
            set
            {
                roles = value;
                if (value != null)
                    IsAdmin = value.Contains("BI Portal Administrators");
            }
        }

        public bool IsCustomerAdmin
        {
            get { return roles != null && roles.Contains("Customer Administrators"); }
        }
        public MembershipServiceCustomer Customer { get; set; }
    }
}
