using System;
using System.Linq;
using Xunit;

namespace BIPortal.Tests
{
    /// <summary>User and role administration through Services/MembershipService.</summary>
    [Collection("BIPortal site")]
    public class MembershipServiceTests
    {
        const string Browsers = "BI Portal Browsers";
        const string SharedAdmins = "Shared Reports Administrators";
        const string PublicAdmins = "Public Reports Administrators";
        readonly SiteFixture _site;
        public MembershipServiceTests(SiteFixture site) { _site = site; }

        /// <summary>
        /// A new admin session per call, since SetAuthCookie can switch a session to another user.
        /// </summary>
        PortalClient Admin() => _site.LoggedIn(SiteFixture.AdminUser, SiteFixture.AdminPassword);

        /// <summary>
        /// An empty Message means success. The returned record must carry the name.
        /// </summary>
        string Create(PortalClient c, string prefix, string password = "pass#word1")
        {
            string name = SiteFixture.NewUserName(prefix);
            // The mail address is unique per user, so FindUsersByEmail must find exactly one.
            var r = c.Call("MembershipService", "CreateUser2", ("username", name), ("password", password), ("email", name + "@example.test"));
            Assert.Equal("", r.Text("Message"));
            Assert.Equal(name, r.Field("CreateUser2Result", "UserName"));
            return name;
        }

        [Fact]
        public void Create_get_find_update_and_delete_users()
        {
            var admin = Admin();
            // FindUsersByName with % expects both names to begin with this prefix and no other
            // user to share it.
            string prefix = SiteFixture.NewUserName("m");
            string a = Create(admin, prefix), b = Create(admin, prefix);

            // A new user is put in the browsers role.
            Assert.Contains(Browsers, admin.Call("MembershipService", "GetRolesByUserName", ("username", a)).Strings("GetRolesByUserNameResult"));

            var found = admin.Call("MembershipService", "FindUsersByName", ("usernameToMatch", prefix + "%"));
            // Compared in sorted order, since the service's order is not asserted.
            Assert.Equal(new[] { a, b }.OrderBy(x => x), found.Get("FindUsersByNameResult").Elements().Select(e => e.Element(found.Ns + "UserName").Value).OrderBy(x => x));
            var byMail = admin.Call("MembershipService", "FindUsersByEmail", ("emailToMatch", b + "@example.test"));
            Assert.Equal(b, byMail.Get("FindUsersByEmailResult").Elements().Single().Element(byMail.Ns + "UserName").Value);
            var all = admin.Call("MembershipService", "GetAllUsers");
            Assert.Contains(a, all.Get("GetAllUsersResult").Elements().Select(e => e.Element(all.Ns + "UserName").Value));

            var user = admin.Call("MembershipService", "GetUser2", ("username", a)).Get("GetUser2Result");
            // The returned record is edited in place and posted back as the user argument.
            user.SetElementValue(user.Name.Namespace + "Comment", "north office");
            user.SetElementValue(user.Name.Namespace + "Email", "north@example.test");
            Assert.True(admin.Call("MembershipService", "UpdateUser", ("user", user)).Bool("UpdateUserResult"));
            var again = admin.Call("MembershipService", "GetUser2", ("username", a));
            Assert.Equal("north office", again.Field("GetUser2Result", "Comment"));
            Assert.Equal("north@example.test", again.Field("GetUser2Result", "Email"));

            Assert.True(admin.Call("MembershipService", "DeleteUser", ("username", a)).Bool("DeleteUserResult"));
            Assert.True(admin.Call("MembershipService", "DeleteUsers", ("usernames", new[] { b }), ("deleteAllRelatedData", true)).Bool("DeleteUsersResult"));
            // An empty search proves both deletions took effect.
            Assert.Empty(admin.Call("MembershipService", "FindUsersByName", ("usernameToMatch", prefix + "%")).Get("FindUsersByNameResult").Elements());
        }

        [Fact]
        public void Duplicate_user_and_short_password_are_refused()
        {
            var admin = Admin();
            string a = Create(admin, "dup");
            // CreateUser, not CreateUser2. A duplicate gives a message and no UserName in the
            // result.
            var dup = admin.Call("MembershipService", "CreateUser", ("username", a), ("password", "pass#word1"));
            Assert.NotEqual("", dup.Text("Message"));
            Assert.Null(dup.Field("CreateUserResult", "UserName"));
            // A two-character password must be refused.
            var shortPw = admin.Call("MembershipService", "CreateUser", ("username", a + "x"), ("password", "ab"));
            Assert.NotEqual("", shortPw.Text("Message"));
        }

        [Fact]
        public void ChangePassword_sets_a_new_password_for_the_user()
        {
            // A user with a password question and answer: the reset needs no answer (provider settings).
            var admin = Admin();
            string a = SiteFixture.NewUserName("pw");
            var made = admin.Call("MembershipService", "CreateUser3", ("username", a), ("password", "pass#word1"), ("email", a + "@example.test"),
                ("passwordQuestion", "Pet?"), ("passwordAnswer", "rex"), ("isApproved", true));
            // CreateUser3 reports its outcome as a status text.
            Assert.Equal("Success", made.Text("status"));
            var changed = admin.Call("MembershipService", "ChangePassword", ("username", a), ("password", "new#pass2"));
            Assert.True(changed.Bool("ChangePasswordResult"), changed.Text("Message"));
            _site.LoggedIn(a, "new#pass2");
            // The old password must stop validating.
            var old = _site.NewClient().Call("AuthenticationService", "ValidateUser", ("username", a), ("password", "pass#word1"), ("customCredential", ""));
            Assert.False(old.Bool("ValidateUserResult"));
        }

        [Fact]
        public void UpdateUser2_sets_password_roles_and_customer_in_one_call()
        {
            var admin = Admin();
            string a = Create(admin, "up");
            var user = admin.Call("MembershipService", "GetUser2", ("username", a)).Get("GetUser2Result");
            // Password, roles and customer are all set in one call. The roles replace the default
            // set.
            var r = admin.Call("MembershipService", "UpdateUser2", ("user", user), ("password", "other#pass3"), ("roles", new[] { Browsers, SharedAdmins }), ("customerName", "Northwind"));
            Assert.True(r.Bool("UpdateUser2Result"), r.Text("Message"));
            // Sorted, so the order of the service's list does not matter.
            Assert.Equal(new[] { Browsers, SharedAdmins }, admin.Call("MembershipService", "GetRolesByUserName", ("username", a)).Strings("GetRolesByUserNameResult").OrderBy(x => x));
            var customer = admin.Call("SqlStorageDataService", "GetUserCustomer", ("userName", a), ("bSetDefaultIfMissing", false));
            Assert.Equal("Northwind", customer.Field("GetUserCustomerResult", "Name"));
            _site.LoggedIn(a, "other#pass3");
        }

        [Fact]
        public void Roles_are_added_removed_and_set()
        {
            var admin = Admin();
            string a = Create(admin, "ro"), b = Create(admin, "ro");
            // Both users are added to both roles in one call.
            Assert.True(admin.Call("MembershipService", "AddUsersToRoles", ("userNames", new[] { a, b }), ("roleNames", new[] { SharedAdmins, PublicAdmins })).Bool("AddUsersToRolesResult"));
            Assert.Contains(PublicAdmins, admin.Call("MembershipService", "GetRolesByUserName", ("username", b)).Strings("GetRolesByUserNameResult"));

            Assert.True(admin.Call("MembershipService", "RemoveUsersFromRoles", ("userNames", new[] { b }), ("roleNames", new[] { PublicAdmins })).Bool("RemoveUsersFromRolesResult"));
            // Public Reports Administrators imply Shared Reports Administrators (ADSQLRoleProvider); b keeps only the stored role.
            Assert.Equal(new[] { Browsers, SharedAdmins }, admin.Call("MembershipService", "GetRolesByUserName", ("username", b)).Strings("GetRolesByUserNameResult").OrderBy(x => x));

            // SetUserRoles replaces the whole set, dropping both administrator roles from a.
            Assert.True(admin.Call("MembershipService", "SetUserRoles", ("username", a), ("roleNames", new[] { Browsers })).Bool("SetUserRolesResult"));
            Assert.Equal(new[] { Browsers }, admin.Call("MembershipService", "GetRolesByUserName", ("username", a)).Strings("GetRolesByUserNameResult"));

            var all = admin.Call("MembershipService", "GetAllRoles").Strings("GetAllRolesResult");
            // The administrators role must come first in the list.
            Assert.Equal("BI Portal Administrators", all[0]);
            Assert.Contains(Browsers, all);
        }

        [Fact]
        public void Administration_needs_the_administrators_role()
        {
            var admin = Admin();
            string a = Create(admin, "na"), b = Create(admin, "na");
            // a has only the browsers role given at creation.
            var c = _site.LoggedIn(a, "pass#word1");
            var del = c.Call("MembershipService", "DeleteUser", ("username", b));
            Assert.False(del.Bool("DeleteUserResult"));
            Assert.Contains("not permitted", del.Text("Message"));
            Assert.Contains("not permitted", c.Call("MembershipService", "AddUsersToRoles", ("userNames", new[] { a }), ("roleNames", new[] { "BI Portal Administrators" })).Text("Message"));
            // A user sees his own record but not another's.
            Assert.Equal(a, c.Call("MembershipService", "GetUser2", ("username", a)).Field("GetUser2Result", "UserName"));
            // Another user's record comes back null rather than as a "not permitted" message.
            Assert.Null(c.Call("MembershipService", "GetUser2", ("username", b)).Get("GetUser2Result"));
            Assert.Contains("not permitted", c.Call("MembershipService", "GetAllUsers").Text("Message"));
            // GetUser with no name returns the caller.
            Assert.Equal(a, c.Call("MembershipService", "GetUser").Field("GetUserResult", "UserName"));
        }

        [Fact]
        public void SetAuthCookie_signs_the_caller_in_as_the_named_user()
        {
            var admin = Admin();
            string a = Create(admin, "sc");
            var anonymous = _site.NewClient();
            // An anonymous caller may not take another user's identity, and gets no cookie.
            Assert.False(anonymous.Call("MembershipService", "SetAuthCookie", ("username", a), ("createPersistentCookie", false)).Bool("SetAuthCookieResult"));
            Assert.Null(anonymous.AuthCookie());
            // From here this client is signed in as a, no longer as the administrator.
            var c = admin;
            Assert.True(c.Call("MembershipService", "SetAuthCookie", ("username", a), ("createPersistentCookie", false)).Bool("SetAuthCookieResult"));
            Assert.NotNull(c.AuthCookie());
            Assert.Equal(a, c.Call("MembershipService", "GetUser").Field("GetUserResult", "UserName"));
            // The portal must report Forms authentication.
            Assert.Equal("Forms", c.Call("MembershipService", "GetAuthenticationMode").Text("GetAuthenticationModeResult"));
        }
    }
}
