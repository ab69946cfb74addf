/*
 * Checks the role lists and role tests that RoleService gives the caller of each client. It covers
 * the administrator's five roles, a new user's single browser role, a call with no role argument,
 * and an anonymous client's empty list.
 */
using System.Linq;
using Xunit;

namespace BIPortal.Tests
{
    /// <summary>Services/RoleService over the site's role provider ADSQLRoleProvider.</summary>
    [Collection("BIPortal site")]
    public class RoleServiceTests
    {
        readonly SiteFixture _site;
        public RoleServiceTests(SiteFixture site) { _site = site; }

        [Fact]
        public void Administrator_roles_cascade_through_the_role_provider()
        {
            var admin = _site.LoggedIn(SiteFixture.AdminUser, SiteFixture.AdminPassword);
            var roles = admin.Call("RoleService", "GetRolesForCurrentUser").Strings("GetRolesForCurrentUserResult");
            // The result order is not relied on: OrderBy sorts it with the default string
            // comparer, the order in which the expected array is written.
            Assert.Equal(new[] { "BI Portal Administrators", "BI Portal Browsers", "Customer Administrators", "Public Reports Administrators", "Shared Reports Administrators" }, roles.OrderBy(x => x));
            // Held only through the cascade, not stored.
            Assert.True(admin.Call("RoleService", "IsCurrentUserInRole", ("role", "Shared Reports Administrators")).Bool("IsCurrentUserInRoleResult"));
        }

        [Fact]
        public void A_browser_holds_only_its_own_role()
        {
            // A unique name lets the test create this user on every run without a clash.
            string user = SiteFixture.NewUserName("br");
            // The user is created from a client that has not signed in.
            _site.NewClient().Call("MembershipService", "CreateUser", ("username", user), ("password", "pass#word1"));
            var c = _site.LoggedIn(user, "pass#word1");
            Assert.Equal(new[] { "BI Portal Browsers" }, c.Call("RoleService", "GetRolesForCurrentUser").Strings("GetRolesForCurrentUserResult"));
            Assert.True(c.Call("RoleService", "IsCurrentUserInRole", ("role", "BI Portal Browsers")).Bool("IsCurrentUserInRoleResult"));
            Assert.False(c.Call("RoleService", "IsCurrentUserInRole", ("role", "Shared Reports Administrators")).Bool("IsCurrentUserInRoleResult"));
        }

        [Fact]
        public void Missing_role_is_reported_in_Message_and_an_anonymous_caller_holds_no_role()
        {
            // LoggedIn asserts that the demo account exists and can sign in.
            var c = _site.LoggedIn("demo", "demo#pass1");
            // No role argument is sent, so the method element is empty.
            var noRole = c.Call("RoleService", "IsCurrentUserInRole");
            Assert.False(noRole.Bool("IsCurrentUserInRoleResult"));
            Assert.Contains("role", noRole.Text("Message"));

            // A fresh client has an empty cookie jar, so the call carries no forms cookie.
            var anonymous = _site.NewClient().Call("RoleService", "GetRolesForCurrentUser");
            Assert.Empty(anonymous.Strings("GetRolesForCurrentUserResult"));
        }
    }
}
