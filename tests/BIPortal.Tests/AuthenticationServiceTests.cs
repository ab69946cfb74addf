using System;
using Xunit;

namespace BIPortal.Tests
{
    /// <summary>Portal start and SOAP log-in/log-out (Global.asax, Services/AuthenticationService).</summary>
    [Collection("BIPortal site")]
    public class AuthenticationServiceTests
    {
        readonly SiteFixture _site;
        public AuthenticationServiceTests(SiteFixture site) { _site = site; }

        /// <summary>
        /// No login is needed for CreateUser2. An empty Message means the user was made.
        /// </summary>
        string NewUser(string password = "pass#word1")
        {
            string name = SiteFixture.NewUserName("auth");
            var r = _site.NewClient().Call("MembershipService", "CreateUser2", ("username", name), ("password", password), ("email", name + "@localhost"));
            Assert.Equal("", r.Text("Message"));
            return name;
        }

        [Fact]
        public void Login_issues_the_portal_cookie_readable_by_the_client_then_Logout_ends_it()
        {
            string user = NewUser();
            var c = _site.NewClient();
            // A fresh client starts signed out.
            Assert.False(c.Call("AuthenticationService", "IsLoggedIn").Bool("IsLoggedInResult"));

            var login = c.Call("AuthenticationService", "Login", ("username", user), ("password", "pass#word1"), ("customCredential", ""), ("isPersistent", false));
            Assert.True(login.Bool("LoginResult"), login.Text("Message"));
            // Global's CreatingCookie handler issues the forms cookie without HttpOnly (Silverlight reads it).
            var cookie = c.Cookies.GetCookies(new Uri(_site.BaseUrl))[".SilverlightBI_ASPXAUTH"];
            Assert.NotNull(cookie);
            Assert.False(cookie.HttpOnly);
            Assert.True(c.Call("AuthenticationService", "IsLoggedIn").Bool("IsLoggedInResult"));

            // Logout ends the session held in the same cookie container.
            Assert.True(c.Call("AuthenticationService", "Logout").Bool("LogoutResult"));
            Assert.False(c.Call("AuthenticationService", "IsLoggedIn").Bool("IsLoggedInResult"));
        }

        [Fact]
        public void ValidateUser_checks_the_password_without_signing_in()
        {
            string user = NewUser();
            var c = _site.NewClient();
            var ok = c.Call("AuthenticationService", "ValidateUser", ("username", user), ("password", "pass#word1"), ("customCredential", ""));
            Assert.True(ok.Bool("ValidateUserResult"));
            // ValidateUser sets no cookie and leaves the client signed out.
            Assert.Null(c.AuthCookie());
            Assert.False(c.Call("AuthenticationService", "IsLoggedIn").Bool("IsLoggedInResult"));
        }

        [Fact]
        public void Wrong_password_and_unknown_user_are_refused_with_a_message()
        {
            string user = NewUser();
            var c = _site.NewClient();
            var wrong = c.Call("AuthenticationService", "Login", ("username", user), ("password", "not-it"), ("customCredential", ""), ("isPersistent", false));
            Assert.False(wrong.Bool("LoginResult"));
            Assert.Contains("Invalid user name and/or password", wrong.Text("Message"));
            Assert.Null(c.AuthCookie());

            // An unknown user gets the same message as a wrong password.
            var unknown = c.Call("AuthenticationService", "ValidateUser", ("username", "nobody-" + user), ("password", "pass#word1"), ("customCredential", ""));
            Assert.False(unknown.Bool("ValidateUserResult"));
            Assert.Contains("Invalid user name and/or password", unknown.Text("Message"));
        }

        [Fact]
        public void Unapproved_account_is_refused_with_its_own_message()
        {
            string user = NewUser();
            var admin = _site.LoggedIn(SiteFixture.AdminUser, SiteFixture.AdminPassword);
            var u = admin.Call("MembershipService", "GetUser2", ("username", user)).Get("GetUser2Result");
            // The record is changed in its own namespace and posted back whole.
            u.SetElementValue(u.Name.Namespace + "IsApproved", "false");
            Assert.True(admin.Call("MembershipService", "UpdateUser", ("user", u)).Bool("UpdateUserResult"));

            // A fresh client, so the admin's session plays no part.
            var r = _site.NewClient().Call("AuthenticationService", "Login", ("username", user), ("password", "pass#word1"), ("customCredential", ""), ("isPersistent", false));
            Assert.False(r.Bool("LoginResult"));
            Assert.StartsWith("Unapproved account", r.Text("Message"));
        }
    }
}
