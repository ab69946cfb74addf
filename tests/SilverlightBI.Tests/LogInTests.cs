/*
 * Drives the client's log-in flow and what follows it against a running portal through the
 * generated SOAP proxies. Each test registers a fresh user through Clients, whose proxies share
 * one cookie container, so a sign-in carries over to the later calls. Every asynchronous call is
 * waited on through Clients.Await, which fails on a timeout or a service error. Some tests reach
 * past the portal's services: one calls the report server's ReportService2005 directly, one writes
 * rows into the portal database with psql and then queries again, and one reads and saves the
 * report tree through ReportsRepositorySQL.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using BIPortal.Tests;
using SilverlightBI.Helpers;
using SilverlightBI.Library;
using SilverlightBI.AuthenticationService;
using SilverlightBI.MembershipService;
using SilverlightBI.SqlStorageDataService;
using Xunit;

namespace SilverlightBI.Tests
{
    /// <summary>
    /// The client's log-in and what its main page loads after it (LoginHelper, MainPage's log-in
    /// completed calls), through the client's proxies against the running portal.
    /// </summary>
    [Collection("BIPortal site")]
    public class LogInTests
    {
        /// <summary>
        /// Every user these tests register gets this password; the report-server test needs the
        /// portal to accept the same value there.
        /// </summary>
        const string Password = "client#pass1";
        readonly SiteFixture _site;
        public LogInTests(SiteFixture site) { _site = site; }

        [Fact]
        public void Login_with_a_wrong_password_fails_and_with_the_right_one_signs_in()
        {
            var clients = new Clients(_site);
            string user = clients.Register("sl", Password);
            // A new proxy on the same Cookies, so Logout ends the session that Register started.
            var auth = clients.Authentication();
            var logout = Clients.Await<LogoutCompletedEventArgs>(h => auth.LogoutCompleted += h, () => auth.LogoutAsync());
            Assert.True(logout.Result, logout.Message);

            // After logout, a failed login must leave the session anonymous, which the null
            // GetUser result below confirms.
            var wrong = Clients.Await<LoginCompletedEventArgs>(h => auth.LoginCompleted += h, () => auth.LoginAsync(user, "wrong#pass9", null, false));
            Assert.False(wrong.Result);
            Assert.Equal("Invalid user name and/or password. Please try again.", wrong.Message);
            var membership = clients.Membership();
            Assert.Null(Clients.Await<GetUserCompletedEventArgs>(h => membership.GetUserCompleted += h, () => membership.GetUserAsync()).Result);

            // New proxies here and at 279, because Await adds a completion handler on each call
            // and the handlers from the earlier calls would otherwise stay subscribed.
            auth = clients.Authentication();
            var right = Clients.Await<LoginCompletedEventArgs>(h => auth.LoginCompleted += h, () => auth.LoginAsync(user, Password, null, true));
            Assert.True(right.Result, right.Message);
            membership = clients.Membership();
            var me = Clients.Await<GetUserCompletedEventArgs>(h => membership.GetUserCompleted += h, () => membership.GetUserAsync()).Result;
            // Compares the three fields as one tuple, so a failure shows all of them together.
            Assert.Equal((user, true, user + "@example.test"), (me.UserName, me.IsApproved, me.Email));
        }

        [Fact]
        public void The_report_server_signs_a_portal_user_in_with_the_portals_password_only()
        {
            string user = new Clients(_site).Register("rs", Password);
            // The report server's port comes from BIPORTAL_RS_PORT and falls back to 8081 when
            // that variable is unset.
            var reportServer = new SilverlightSSRS.ReportService.ReportingService2005SoapClient(new System.ServiceModel.BasicHttpBinding(), new System.ServiceModel.EndpointAddress(
                "http://127.0.0.1:" + (System.Environment.GetEnvironmentVariable("BIPORTAL_RS_PORT") ?? "8081") + "/ReportServer/ReportService2005.asmx"));
            // Waited on by hand rather than through Clients.Await, because Await asserts that
            // Error is null and this call has to fail.
            System.ComponentModel.AsyncCompletedEventArgs wrong = null;
            var done = new System.Threading.ManualResetEventSlim();
            reportServer.LogonUserCompleted += (s, e) => { wrong = e; done.Set(); };
            reportServer.LogonUserAsync(user, "wrong#pass9", null);
            Assert.True(done.Wait(60000));
            // The fault's detail is a ReportServerError, and its ErrorCode names the failure.
            Assert.Equal("rsLogonFailed", Assert.IsType<System.ServiceModel.FaultException<SilverlightSSRS.ReportServerError>>(wrong.Error).Detail.ErrorCode);

            // A fresh client on the same binding and address, so the handler subscribed above does
            // not fire for the second call.
            reportServer = new SilverlightSSRS.ReportService.ReportingService2005SoapClient(reportServer.Endpoint.Binding, reportServer.Endpoint.Address);
            Clients.Await<System.ComponentModel.AsyncCompletedEventArgs>(h => reportServer.LogonUserCompleted += h, () => reportServer.LogonUserAsync(user, Password, null));
        }

        [Fact]
        public void User_app_settings_are_the_portals_settings_file()
        {
            var clients = new Clients(_site);
            string user = clients.Register("sl", Password);
            var membership = clients.Membership();
            // The result is XML, which is read below into dictionaries keyed by int.
            var r = Clients.Await<GetUserAppSettingsCompletedEventArgs>(h => membership.GetUserAppSettingsCompleted += h, () => membership.GetUserAppSettingsAsync(user));
            Assert.Equal("", r.Message ?? "");

            // MainPage reads the answer into App.AppConfigs as it reads ClientBin/SilverlightBI.xap.xml.
            var configs = (Dictionary<int, Dictionary<string, string>>)new DataContractSerializer(typeof(Dictionary<int, Dictionary<string, string>>)).ReadObject(r.Result.CreateReader());
            // Section 0 must carry ReportsStorage and section 1 must carry Theme.
            Assert.Equal("SQLServer", configs[0]["ReportsStorage"]);
            Assert.Equal("Default", configs[1]["Theme"]);
        }

        [Fact]
        public void User_roles_are_the_signed_in_users()
        {
            var clients = new Clients(_site);
            clients.Register("sl", Password);
            var membership = clients.Membership();
            var r = Clients.Await<GetUserRolesCompletedEventArgs>(h => membership.GetUserRolesCompleted += h, () => membership.GetUserRolesAsync());
            // A newly registered user holds exactly this one role.
            Assert.Equal(new[] { "BI Portal Browsers" }, r.Result.ToArray());

            // A separate Clients has its own cookies, so the administrator's session does not
            // replace the registered user's.
            var admin = new Clients(_site);
            admin.LogIn(SiteFixture.AdminUser, SiteFixture.AdminPassword);
            membership = admin.Membership();
            r = Clients.Await<GetUserRolesCompletedEventArgs>(h => membership.GetUserRolesCompleted += h, () => membership.GetUserRolesAsync());
            Assert.Contains("BI Portal Administrators", r.Result);
        }

        [Fact]
        public void Enabled_config_array_keys_are_all_until_some_are_granted()
        {
            var clients = new Clients(_site);
            string user = clients.Register("sl", Password);
            var storage = clients.Storage();
            var r = Clients.Await<GetEnabledConfigArrayKeysCompletedEventArgs>(h => storage.GetEnabledConfigArrayKeysCompleted += h, () => storage.GetEnabledConfigArrayKeysAsync(user));
            // While the user has no ConfigArrayKeys rows, the service answers with this single
            // marker string.
            Assert.Equal(new[] { "All Keys Are Enabled" }, r.Result.ToArray());

            // A config array granted to the user: MainPage then keeps only the arrays named so.
            Sql("INSERT INTO ConfigArrayKeys (Name, UserName, Enabled) VALUES ('Sales', :'u', true), ('Stock', :'u', false);", user);
            // Only rows with Enabled true come back, so Stock is left out and the answer is just
            // Sales.
            storage = clients.Storage();
            r = Clients.Await<GetEnabledConfigArrayKeysCompletedEventArgs>(h => storage.GetEnabledConfigArrayKeysCompleted += h, () => storage.GetEnabledConfigArrayKeysAsync(user));
            Assert.Equal(new[] { "Sales" }, r.Result.ToArray());
        }

        /// <summary>Runs SQL in the portal's database with the psql variable :'u' (as the BIPortal tests do).</summary>
        static void Sql(string sql, string user)
        {
            // -v u= sets the psql variable that :'u' expands as a quoted literal. ON_ERROR_STOP=1
            // makes a failing statement end with a nonzero exit code, and the assert below turns
            // that into a test failure with stderr as its message. Giving -h a directory connects
            // through the socket in that directory.
            var psi = new ProcessStartInfo("psql", "-q -h /var/run/postgresql -d BIPortal -v ON_ERROR_STOP=1 -v u=" + user)
            { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardError = true };
            using (var p = Process.Start(psi))
            {
                // The SQL goes in on standard input, and closing the stream ends psql's input so
                // that it exits.
                p.StandardInput.Write(sql);
                p.StandardInput.Close();
                // Stderr is read to its end before WaitForExit, so a full pipe cannot stall the
                // process.
                string error = p.StandardError.ReadToEnd();
                p.WaitForExit();
                Assert.True(p.ExitCode == 0, error);
            }
        }

        [Fact]
        public void The_first_read_of_the_tree_makes_the_users_folders_where_options_are_saved()
        {
            var clients = new Clients(_site);
            string user = clients.Register("sl", Password);
            // MainPage's report tree call: ReportsHelperSQL reads the whole tree through the repository.
            var repository = new ReportsRepositorySQL(clients.Storage(), user);
            // Listing from a null parent reads the tree from its root; the test depends on this
            // first read creating the user's folders.
            var root = ReportsRepositorySQLTests.Wait<ReportTreeItem>(done => repository.ListChildren(null, done));
            // Where ReportsHelper.GetMyReportsItem looks for it.
            var myReports = root.Find(x => x.IsFolder && x.Path == "/Users Folders/" + user + "/My Reports", true);
            Assert.NotNull(myReports);

            // Options' OK saves the options as the hidden BIPortalOptions of My Reports; the next start finds it there.
            ReportsRepositorySQLTests.Wait<ReportTreeItem>(done => repository.SaveReport(null, myReports, 0, "BIPortalOptions", "",
                Encoding.UTF8.GetBytes("<options />"), ReportTreeItemType.QueryReport, true, false, false, "xml", done));
            // The tree is read again, so the checks see what the server stored rather than the
            // local item.
            root = ReportsRepositorySQLTests.Wait<ReportTreeItem>(done => repository.ListChildren(null, done));
            var mine = root.FindChild(x => x.Path == "/Users Folders/" + user, true);
            var options = Assert.Single(mine.Children, x => x.DisplayName == "My Reports").FindChild(x => x.IsHidden && x.DisplayName == "BIPortalOptions");
            // GetReportDefinition returns the stored bytes, which are decoded as UTF-8 to compare
            // with what was saved.
            Assert.Equal("<options />", Encoding.UTF8.GetString(ReportsRepositorySQLTests.Wait<byte[]>(done => repository.GetReportDefinition(options, done))));
        }
    }
}
