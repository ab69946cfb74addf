using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace BIPortal.Tests
{
    /// <summary>Admin/Login.aspx (forms log-in, demo account) and the mobile pages.</summary>
    [Collection("BIPortal site")]
    public class PagesTests
    {
        readonly SiteFixture _site;
        public PagesTests(SiteFixture site) { _site = site; }

        /// <summary>
        /// Field names are the ASP.NET unique ids of the log-in control's children. A postback
        /// reaches the control only under these `$`-joined names.
        /// </summary>
        static Dictionary<string, string> LoginForm(string user, string password) => new Dictionary<string, string>
        {
            { "LoginControl$UserName", user }, { "LoginControl$Password", password }, { "LoginControl$LoginButton", "Log In" },
        };

        [Fact]
        public void Login_page_signs_in_and_sends_back_to_the_return_address()
        {
            var c = _site.NewClient();
            var page = c.Page("Admin/Login.aspx?ReturnUrl=%2fMobile%2fReports.aspx");
            Assert.Equal(200, page.Status);
            // The sign-in redirect follows the ReturnUrl of the address that is posted to, so the
            // query string must also be on the postback.
            var r = c.PostBack("Admin/Login.aspx?ReturnUrl=%2fMobile%2fReports.aspx", page, LoginForm(SiteFixture.AdminUser, SiteFixture.AdminPassword));
            Assert.Equal(302, r.Status);
            Assert.EndsWith("/Mobile/Reports.aspx", r.Location);
            Assert.NotNull(c.AuthCookie());
            Assert.Contains("Logged in as " + SiteFixture.AdminUser, c.Page("Mobile/Reports.aspx").Body);
        }

        [Fact]
        public void Login_page_refuses_a_wrong_password()
        {
            var c = _site.NewClient();
            var page = c.Page("Admin/Login.aspx");
            var r = c.PostBack("Admin/Login.aspx", page, LoginForm(SiteFixture.AdminUser, "wrong"));
            // A refused log-in stays on the page with 200 and no redirect, and it sets no auth
            // cookie.
            Assert.Equal(200, r.Status);
            Assert.Null(c.AuthCookie());
            Assert.Contains("not successful", r.Body);
        }

        [Fact]
        public void Demo_account_button_shows_in_demo_mode_and_signs_in_as_the_demo_user()
        {
            var c = _site.NewClient();
            var page = c.Page("Admin/Login.aspx");
            Assert.Contains("btnUseDemoAccount", page.Body);
            // Only the button is posted. PostBack adds the hidden fields, and the user and
            // password fields are left out.
            var r = c.PostBack("Admin/Login.aspx", page, new Dictionary<string, string> { { "btnUseDemoAccount", "Use demo account" } });
            Assert.Equal(302, r.Status);
            Assert.EndsWith("/Mobile/Default.aspx", r.Location);
            Assert.Contains("Logged in as demo", c.Page("Mobile/Default.aspx").Body);
            // start.sh links the demo account to its e-mail domain's customer, without which the client shows no panels.
            Assert.Equal("localhost", c.Call("SqlStorageDataService", "GetUserCustomer", ("userName", "demo"), ("bSetDefaultIfMissing", false)).Field("GetUserCustomerResult", "Name"));
        }

        [Fact]
        public void Settings_file_changes_reach_the_running_portal()
        {
            // Global watches ClientBin/SilverlightBI.xap.xml and reloads the portal settings.
            string file = System.IO.Path.Combine(_site.SitePath, "ClientBin", "SilverlightBI.xap.xml");
            string original = System.IO.File.ReadAllText(file);
            try
            {
                // This only flips a DemoMode value of true. If the file already holds false,
                // nothing changes and the loop below times out.
                System.IO.File.WriteAllText(file, Regex.Replace(original, @"(<Key>DemoMode</Key>\s*<Value>)true(</Value>)", "${1}false${2}"));
                bool hidden = false;
                // Polls up to 50 times, 100 ms apart (about 5 seconds), for the watcher to reload.
                // Each check uses a fresh client, so no cookie plays a part.
                for (int i = 0; i < 50 && !hidden; i++, System.Threading.Thread.Sleep(100))
                    hidden = !_site.NewClient().Page("Admin/Login.aspx").Body.Contains("btnUseDemoAccount");
                Assert.True(hidden);
            }
            finally
            {
                // Restored in finally so that a failed assert does not leave demo mode off for the
                // other tests sharing the site.
                System.IO.File.WriteAllText(file, original);
            }
            bool shown = false;
            // The reload must also work back: the button has to return within the same 5 seconds.
            for (int i = 0; i < 50 && !shown; i++, System.Threading.Thread.Sleep(100))
                shown = _site.NewClient().Page("Admin/Login.aspx").Body.Contains("btnUseDemoAccount");
            Assert.True(shown);
        }

        [Fact]
        public void Admin_folder_sends_non_administrators_to_the_login_page()
        {
            var c = _site.NewClient();
            // A fresh client has no auth cookie, so it counts as a non-administrator.
            var r = c.Page("Admin/CompareAppSettings.aspx");
            Assert.Equal(302, r.Status);
            Assert.Contains("/Admin/Login.aspx?ReturnUrl=", r.Location);
        }

        [Theory]
        [InlineData("Mobile/Default.aspx")]
        [InlineData("Mobile/Reports.aspx")]
        public void Mobile_page_shows_the_user_and_logs_out(string path)
        {
            var anonymous = _site.NewClient().Page(path);
            Assert.Equal(200, anonymous.Status);
            Assert.DoesNotContain("Logged in as", anonymous.Body);

            var c = _site.LoggedIn("demo", "demo#pass1");
            var page = c.Page(path);
            Assert.Contains("Logged in as demo", page.Body);
            Assert.Contains(">Logout<", page.Body);
            // The logout target comes from the rendered __doPostBack call, whose quotes are
            // HTML-encoded as &#39;. The match ends at the next '&', and the target is decoded
            // before posting.
            string target = WebUtilityDecode(Regex.Match(page.Body, @"__doPostBack\(&#39;(LoginStatus1[^&]+)&#39;").Groups[1].Value);
            var r = c.PostBack(path, page, new Dictionary<string, string> { { "__EVENTTARGET", target }, { "__EVENTARGUMENT", "" } });
            // Either a redirect or the page itself may follow logout. The cookie check decides.
            Assert.True(r.Status == 302 || r.Status == 200);
            // Logout may blank the cookie or drop it, so both null and empty pass.
            Assert.True(string.IsNullOrEmpty(c.AuthCookie()));
            Assert.DoesNotContain("Logged in as", c.Page(path).Body);
        }

        static string WebUtilityDecode(string s) => System.Net.WebUtility.HtmlDecode(s);
    }
}
