using System;
using Xunit;

namespace BIPortal.Tests
{
    /// <summary>
    /// The site's copy at /win (same database and application name, web.config authentication mode Windows):
    /// its pages, and MembershipService under Windows authentication.
    /// </summary>
    [Collection("BIPortal site")]
    public class WindowsAuthenticationTests
    {
        readonly SiteFixture _site;
        public WindowsAuthenticationTests(SiteFixture site) { _site = site; }

        [Fact]
        public void Copy_answers_at_win_with_its_root_page_and_its_XMLA_pages()
        {
            var c = _site.NewClient();
            var redirect = c.Page("win");
            Assert.Equal(301, redirect.Status);
            Assert.Equal(_site.BaseUrl + "win/", redirect.Location);
            Assert.Contains("ClientBin/SilverlightBI.xap", c.Page("win/").Body);
            // The page's assembly is in the copy's bin: it answers in XMLA.
            var gateway = c.Page("win/XmlaWebService/XmlaWebService.aspx");
            Assert.Equal(200, gateway.Status);
            Assert.Contains("soap:Envelope", gateway.Body);
        }

        [Fact]
        public void LoginNTUser_adds_the_Windows_identity_as_a_portal_user()
        {
            // The site runs as the same account as the tests; the Windows identity of the request
            // is the server process's account (stubs/WindowsAuthentication).
            string account = Environment.UserName.ToLowerInvariant();
            var admin = _site.LoggedIn(SiteFixture.AdminUser, SiteFixture.AdminPassword);
            admin.Call("MembershipService", "DeleteUser", ("username", account));

            var win = new PortalClient(_site.BaseUrl + "win/");
            Assert.Equal("Windows", win.Call("MembershipService", "GetAuthenticationMode").Text("GetAuthenticationModeResult"));
            var r = win.Call("MembershipService", "LoginNTUser");
            Assert.Equal(account, r.Field("LoginNTUserResult", "UserName"));
            Assert.Equal("", r.Field("LoginNTUserResult", "Email"));
            // Stored with the account name as its e-mail address.
            Assert.Equal(account, admin.Call("MembershipService", "GetUser2", ("username", account)).Field("GetUser2Result", "Email"));
            // Later calls find the request's Windows user (the host's Windows authentication stand-in).
            var again = win.Call("MembershipService", "LoginNTUser");
            Assert.Equal(account, again.Field("LoginNTUserResult", "UserName"));
            Assert.Equal("", again.Text("Message") ?? "");
        }

        [Fact]
        public void CreateUser_under_Windows_authentication_uses_the_name_as_email_and_gives_no_browser_role()
        {
            string name = SiteFixture.NewUserName("dom");
            var win = new PortalClient(_site.BaseUrl + "win/");
            var r = win.Call("MembershipService", "CreateUser", ("username", name), ("password", "ignored#1"));
            Assert.Equal(name, r.Field("CreateUserResult", "Email"));
            Assert.Empty(win.Call("MembershipService", "GetRolesByUserName", ("username", name)).Strings("GetRolesByUserNameResult"));
        }
    }
}
