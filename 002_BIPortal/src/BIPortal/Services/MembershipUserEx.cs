/*
 * Copies a MembershipUser into a flat object whose properties can all be set. The conversion is
 * implicit, so a MembershipUser can be assigned or returned where this type is expected. Four of
 * the five dates are converted to UTC. The provider key is turned into a string.
 */
using System;
using System.Web.Security;

namespace BIPortal.Services
{
    public class MembershipUserEx
    {
        public string Comment { get; set; }
        public DateTime CreationDate { get; set; }
        public string Email { get; set; }
        public bool IsApproved { get; set; }
        public bool IsLockedOut { get; set; }
        public bool IsOnline { get; set; }
        public DateTime LastActivityDate { get; set; }
        public DateTime LastLockoutDate { get; set; }
        public DateTime LastLoginDate { get; set; }
        public DateTime LastPasswordChangedDate { get; set; }
        public string PasswordQuestion { get; set; }
        public string ProviderName { get; set; }
        public string ProviderUserKey { get; set; }
        public string UserName { get; set; }

        /// <summary>
        /// A null user converts to null rather than to an object with default fields.
        /// </summary>
        public static implicit operator MembershipUserEx(MembershipUser userIn)
        {
            if (userIn == null) return null;
            // ProviderUserKey is cast to Guid, so a provider whose key is not a Guid makes this
            // throw InvalidCastException. A null key becomes string.Empty, for example, while a
            // Guid key becomes its standard hyphenated text. LastActivityDate is copied without
            // any UTC conversion.
            return new MembershipUserEx
            {
                Comment = userIn.Comment,
                Email = userIn.Email,
                IsApproved = userIn.IsApproved,
                IsLockedOut = userIn.IsLockedOut,
                IsOnline = userIn.IsOnline,
                CreationDate = userIn.CreationDate.ToUniversalTime(),
                LastActivityDate = userIn.LastActivityDate, 
                LastLockoutDate = userIn.LastLockoutDate.ToUniversalTime(),
                LastLoginDate = userIn.LastLoginDate.ToUniversalTime(),
                LastPasswordChangedDate = userIn.LastPasswordChangedDate.ToUniversalTime(),
                PasswordQuestion = userIn.PasswordQuestion,
                ProviderName = userIn.ProviderName,
                ProviderUserKey = userIn.ProviderUserKey != null ? ((Guid)userIn.ProviderUserKey).ToString() : string.Empty,
                UserName = userIn.UserName
            };
        }
    }
}
