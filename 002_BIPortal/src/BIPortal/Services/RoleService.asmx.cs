/*
 * Exposes two SOAP methods that report the ASP.NET role membership of the user behind the current
 * HTTP request, resolving that user and name through ApplicationServiceHelper and then querying
 * the Roles provider. Neither method throws to the caller: exceptions are caught and their full
 * text, stack trace included, is returned in the out Message, which stays empty on success.
 */
namespace BIPortal.Services
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Web;
    using System.Web.Security;
    using System.Security.Principal;
    using System.Web.Services;

    using BIPortal.Library;
	
    [WebService(Namespace = "http://teltatia.com/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [ToolboxItem(false)]
    [SuppressMessage("Microsoft.Usage", "CA2301:EmbeddableTypesInContainersRule", MessageId = "Type=BIPortal.Services.RoleService", Justification = "SSRS Compatibility.")]
    public class RoleService : WebService
    {
        [WebMethod]
        public string[] GetRolesForCurrentUser(out string Message)
        {
            Message = string.Empty;
            // Stays an empty array if resolving the user or reading roles throws, so callers must
            // check Message to tell a failure from a user with no roles.
            var roleNames = new string[0];
            try
            {
                var currentUser = ApplicationServiceHelper.GetCurrentUser(HttpContext.Current);
                var userName = ApplicationServiceHelper.GetUserName(currentUser);
                roleNames = System.Web.Security.Roles.GetRolesForUser(userName);
            }
            catch (Exception e)
            {
                Message = e.ToString();
            }
            return roleNames;
        }

        /// <summary>
        /// Determines whether [is current user in role] [the specified role].
        /// </summary>
        /// <param name="role">The role.</param>
        /// <param name="Message">The message.</param>
        /// <returns><c>true</c> if [is current user in role] [the specified role]; otherwise, <c>false</c>.</returns>
        [WebMethod]
        public bool IsCurrentUserInRole(string role, out string Message)
        {
            Message = string.Empty;
            try
            {
                // A null role is turned into an exception so that it is reported through Message
                // like any other failure.
                if (role == null)
                {
                    throw new ArgumentNullException("role");
                }
                var currentUser = ApplicationServiceHelper.GetCurrentUser(HttpContext.Current);
                var userName = ApplicationServiceHelper.GetUserName(currentUser);
                return System.Web.Security.Roles.IsUserInRole(userName, role);
            }
            catch (Exception e)
            {
                Message = e.ToString();
            }
            // Reached only after the catch has filled Message with the exception text, so this
            // yields false.
            return string.IsNullOrEmpty(Message);
        }
    }
}
