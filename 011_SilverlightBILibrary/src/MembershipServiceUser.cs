using System;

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
        public MembershipServiceCustomer Customer { get; set; }
    }
}
