/*
 * Drives SqlStorageDataService through PortalClient, both as the administrator and as freshly
 * created users. It covers per-user options, report and map definitions, creating, renaming and
 * deleting customers, and linking users to customers. It also checks the customer lookup under the
 * site's win/ path, the user list, and config array keys, whose rows are inserted directly into
 * the portal's PostgreSQL database with psql. Each test makes its own uniquely named users and
 * customers, so tests neither see nor disturb one another's data on the shared site.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;
using static BIPortal.Tests.ReportRepositoryTests;

namespace BIPortal.Tests
{
    /// <summary>Options, customers, users, config array keys and the XML utilities of Services/SqlStorageDataService.</summary>
    [Collection("BIPortal site")]
    public class SqlStorageDataServiceTests
    {
        /// <summary>
        /// NewUser creates every account with this password and the tests sign in with it, so both
        /// must agree.
        /// </summary>
        const string Password = "pass#word1";
        readonly SiteFixture _site;
        public SqlStorageDataServiceTests(SiteFixture site) { _site = site; }

        /// <summary>
        /// Each call signs in a new client with its own cookie jar.
        /// </summary>
        PortalClient Admin() => _site.LoggedIn(SiteFixture.AdminUser, SiteFixture.AdminPassword);

        string NewUser(PortalClient admin)
        {
            // NewUserName appends the first eight hex digits of a new GUID, so the prefix "ss"
            // gives "ss" followed by eight characters.
            string name = SiteFixture.NewUserName("ss");
            // The e-mail is derived from the unique name, so no two users share one.
            Ok(admin.Call("MembershipService", "CreateUser2", ("username", name), ("password", Password), ("email", name + "@example.test")));
            return name;
        }

        /// <summary>
        /// The new customer's id comes back as text; int.Parse throws FormatException if it is not
        /// a number.
        /// </summary>
        int NewCustomer(PortalClient c, string name) => int.Parse(Ok(c.Call(Service, "CreateCustomer", ("customerName", name))).Text("CreateCustomerResult"));

        /// <summary>
        /// Reads one field from each child of the result element, in document order. A missing
        /// result element or field makes this throw NullReferenceException.
        /// </summary>
        static string[] Names(SoapResult r, string result, string field) =>
            r.Get(result).Elements().Select(e => e.Element(r.Ns + field).Value).ToArray();

        [Fact]
        public void Options_are_kept_per_user()
        {
            var admin = Admin();
            string a = NewUser(admin), b = NewUser(admin);
            // Both users sign in separately, so each call carries that user's own cookie.
            var ca = _site.LoggedIn(a, Password);
            var cb = _site.LoggedIn(b, Password);
            // Mistake: options asked for before any were saved.
            Assert.Null(Ok(cb.Call(Service, "SelectOptions")).Get("SelectOptionsResult"));
            // The saves run in this order, so user a saves twice and its later value, Blue, must
            // win, while b's save must leave a's value alone. Each save must answer "0", and
            // options travel as Base64 of UTF-8 text.
            foreach (var (c, theme) in new[] { (ca, "Dark"), (cb, "Light"), (ca, "Blue") })
                Assert.Equal("0", Ok(c.Call(Service, "SaveOptions", ("reportDefinition", Convert.ToBase64String(Encoding.UTF8.GetBytes(theme))))).Text("SaveOptionsResult"));
            Assert.Equal("Blue", Encoding.UTF8.GetString(Convert.FromBase64String(Ok(ca.Call(Service, "SelectOptions")).Text("SelectOptionsResult"))));
            Assert.Equal("Light", Encoding.UTF8.GetString(Convert.FromBase64String(Ok(cb.Call(Service, "SelectOptions")).Text("SelectOptionsResult"))));
        }

        [Fact]
        public void Report_definitions_are_decompressed()
        {
            var c = Admin();
            // The same report XML is sent once as Gzip output and once as plain UTF-8 bytes, and
            // both must give the same result.
            foreach (var bytes in new[] { Gzip("<Report id=\"7\"><Item/></Report>"), Encoding.UTF8.GetBytes("<Report id=\"7\"><Item/></Report>") })
            {
                var r = Ok(c.Call(Service, "DecompressReportDefinition", ("reportDefinition", Convert.ToBase64String(bytes))));
                // The result holds the report as a child element, not as text.
                Assert.Equal("7", (string)r.Get("DecompressReportDefinitionResult").Elements().Single().Attribute("id"));
            }
            // Mistake: nothing to decompress.
            Assert.Null(Ok(c.Call(Service, "DecompressReportDefinition", ("reportDefinition", ""))).Get("DecompressReportDefinitionResult"));
        }

        [Fact]
        public async Task Map_definitions_come_from_a_site_file_or_an_http_address()
        {
            var c = Admin();
            // A random file name keeps a repeated run from reading an earlier run's file.
            string name = Guid.NewGuid().ToString("N") + ".xml";
            Directory.CreateDirectory(Path.Combine(_site.SitePath, "ClientBin", "Maps"));
            File.WriteAllBytes(Path.Combine(_site.SitePath, "ClientBin", "Maps", name), Gzip("<Map name=\"file\"/>"));
            // The relative address "Maps/" + name must reach the file just written under
            // ClientBin/Maps.
            Assert.Equal("file", (string)Ok(c.Call(Service, "GetMapDefinition", ("fileUrl", "Maps/" + name))).Get("GetMapDefinitionResult").Elements().Single().Attribute("name"));

            // Binding to port 0 makes the system pick a free port, which is read and then released
            // so HttpListener can take it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            try
            {
                // Answers exactly two requests, one for each address below: /packed gets Gzip
                // output and any other path gets plain XML.
                var serving = Task.Run(() =>
                {
                    for (int i = 0; i < 2; i++)
                    {
                        var ctx = listener.GetContext();
                        byte[] body = ctx.Request.Url.AbsolutePath == "/packed" ? Gzip("<Map name=\"packed\"/>") : Encoding.UTF8.GetBytes("<Map name=\"plain\"/>");
                        ctx.Response.OutputStream.Write(body, 0, body.Length);
                        ctx.Response.Close();
                    }
                });
                foreach (var path in new[] { "packed", "plain" })
                    Assert.Equal(path, (string)Ok(c.Call(Service, "GetMapDefinition", ("fileUrl", "http://127.0.0.1:" + port + "/" + path))).Get("GetMapDefinitionResult").Elements().Single().Attribute("name"));
                // Awaiting surfaces any exception from the serving task and confirms that both
                // requests were answered.
                await serving;
            }
            finally { listener.Close(); }

            // Mistake: a file the site does not have.
            Assert.Null(Ok(c.Call(Service, "GetMapDefinition", ("fileUrl", "Maps/missing" + name))).Get("GetMapDefinitionResult"));
        }

        [Fact]
        public void Customers_are_created_renamed_and_deleted()
        {
            var c = Admin();
            // The shared suffix lets the customer listing be filtered down to this test's own
            // customers.
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            int north = NewCustomer(c, "North" + tag), south = NewCustomer(c, "South" + tag);
            // Renaming returns the id of the renamed customer, which stays the same.
            Assert.Equal(north, int.Parse(Ok(c.Call(Service, "SaveCustomer", ("customerId", north), ("customerName", "Nord" + tag))).Text("SaveCustomerResult")));
            var all = Ok(c.Call(Service, "GetAllCustomers"));
            Assert.Equal(new[] { "Nord" + tag, "South" + tag }, Names(all, "GetAllCustomersResult", "Name").Where(n => n.EndsWith(tag)));
            // The Default customer is listed first.
            Assert.Equal("Default", Names(all, "GetAllCustomersResult", "Name")[0]);

            // A new customer of a name already taken (case aside) is that customer (a registrant of the same
            // e-mail domain in demo mode); mistake: renaming one to a name already taken.
            Assert.Equal(south, NewCustomer(c, "south" + tag));
            // Renaming north to a name that differs from south's only in case is refused with -1
            // and a message.
            var dup = c.Call(Service, "SaveCustomer", ("customerId", north), ("customerName", "south" + tag));
            Assert.Equal("-1", dup.Text("SaveCustomerResult"));
            Assert.Contains("already exists", dup.Text("Message"));

            Assert.True(Ok(c.Call(Service, "DeleteCustomer", ("customerId", south))).Bool("DeleteCustomerResult"));
            Assert.DoesNotContain("South" + tag, Names(c.Call(Service, "GetAllCustomers"), "GetAllCustomersResult", "Name"));
            // Id 1 is the default customer, the one the message says cannot be deleted.
            var keep = c.Call(Service, "DeleteCustomer", ("customerId", 1));
            Assert.False(keep.Bool("DeleteCustomerResult"));
            Assert.Contains("default customer cannot be deleted", keep.Text("Message"));
        }

        [Fact]
        public void Users_are_linked_to_customers()
        {
            var c = Admin();
            // Deriving the customer name from a unique user name keeps the customer name unique
            // too.
            string a = NewUser(c), b = NewUser(c), customer = "Link" + a;
            // Mistake: the customer of a user without one, not asking for the default.
            Assert.Null(Ok(c.Call(Service, "GetUserCustomer", ("userName", a), ("bSetDefaultIfMissing", false))).Get("GetUserCustomerResult"));
            // With bSetDefaultIfMissing true, the same user gets the Default customer instead of
            // nothing.
            Assert.Equal("Default", Ok(c.Call(Service, "GetUserCustomer", ("userName", a), ("bSetDefaultIfMissing", true))).Field("GetUserCustomerResult", "Name"));

            // The customer does not exist before the first call; b is linked before a, and both
            // calls must succeed.
            foreach (var u in new[] { b, a })
                Assert.True(Ok(c.Call(Service, "SetUserCustomer", ("userName", u), ("customerName", customer))).Bool("SetUserCustomerResult"));
            // Relinking fails from a client that has not signed in, and the lookup below shows
            // that a still has the customer set above.
            Assert.False(_site.NewClient().Call(Service, "SetUserCustomer", ("userName", a), ("customerName", "Other" + a)).Bool("SetUserCustomerResult"));
            var linked = Ok(c.Call(Service, "GetUserCustomer", ("userName", a), ("bSetDefaultIfMissing", true)));
            Assert.Equal(customer, linked.Field("GetUserCustomerResult", "Name"));
            string id = linked.Field("GetUserCustomerResult", "Id");
            // The names are expected in sorted order, whatever order the users were linked in.
            Assert.Equal(new[] { a, b }.OrderBy(x => x), Ok(c.Call(Service, "GetCustomerUsersNames", ("customerId", id))).Strings("GetCustomerUsersNamesResult"));

            // Moving b back to the default customer gives it id 1 and leaves a as the customer's
            // only user.
            Assert.True(Ok(c.Call(Service, "SetUserDefaultCustomer", ("userName", b))).Bool("SetUserDefaultCustomerResult"));
            Assert.Equal("1", c.Call(Service, "GetUserCustomer", ("userName", b), ("bSetDefaultIfMissing", false)).Field("GetUserCustomerResult", "Id"));
            Assert.Equal(new[] { a }, c.Call(Service, "GetCustomerUsersNames", ("customerId", id)).Strings("GetCustomerUsersNamesResult"));
        }

        [Fact]
        public void Under_Windows_authentication_a_user_of_the_default_customer_gets_the_customer_named_as_a_role()
        {
            var admin = Admin();
            string a = NewUser(admin);   // a browser (role BI Portal Browsers)
            // The customer is named exactly after the role that new users hold.
            int customer = NewCustomer(admin, "BI Portal Browsers");
            // The finally deletes this customer even if an assertion fails, so a later run can
            // create it again under the same fixed name.
            try
            {
                Assert.True(Ok(admin.Call(Service, "SetUserDefaultCustomer", ("userName", a))).Bool("SetUserDefaultCustomerResult"));
                // A new client with an empty cookie jar whose base address is the site's win/
                // path.
                var win = new PortalClient(_site.BaseUrl + "win/");
                Assert.Equal(customer.ToString(), Ok(win.Call(Service, "GetUserCustomer", ("userName", a), ("bSetDefaultIfMissing", false))).Field("GetUserCustomerResult", "Id"));
                // After the win/ lookup, the administrator's forms-based call also names this
                // customer for the user, even though the user was moved to the default customer
                // above.
                Assert.Equal("BI Portal Browsers", admin.Call(Service, "GetUserCustomer", ("userName", a), ("bSetDefaultIfMissing", false)).Field("GetUserCustomerResult", "Name"));
            }
            finally { admin.Call(Service, "DeleteCustomer", ("customerId", customer)); }
        }

        [Fact]
        public void Users_list_and_config_array_keys()
        {
            var admin = Admin();
            string a = NewUser(admin), b = NewUser(admin);
            Ok(admin.Call(Service, "SetUserCustomer", ("userName", a), ("customerName", "Keys" + a)));
            // The id of the customer created by SetUserCustomer above, passed to the SQL as :c.
            int customer = int.Parse(admin.Call(Service, "GetUserCustomer", ("userName", a), ("bSetDefaultIfMissing", false)).Field("GetUserCustomerResult", "Id"));
            // The customer gets Sales and Stock enabled, and a row for user a disables Stock. The
            // assertions below expect the user's row to win, so a sees Sales enabled and Stock
            // disabled. psql inserts :c as it stands and :'u' as a quoted SQL literal.
            Sql("INSERT INTO ConfigArrayKeys (Name, CustomerId, Enabled) VALUES ('Sales', :c, true), ('Stock', :c, true);" +
                "INSERT INTO ConfigArrayKeys (Name, UserName, Enabled) VALUES ('Stock', :'u', false);", ("c", customer.ToString()), ("u", a));
            var ca = _site.LoggedIn(a, Password);
            var cb = _site.LoggedIn(b, Password);

            // A non-administrator gets a Message instead of the list.
            Assert.Contains("not authorized", ca.Call(Service, "GetAllUsers").Text("Message"));
            var users = Ok(admin.Call(Service, "GetAllUsers"));
            // Maps each user name to its IsAdmin text; ToDictionary throws if a name is listed
            // twice.
            var admins = users.Get("GetAllUsersResult").Elements().ToDictionary(e => e.Element(users.Ns + "UserName").Value, e => e.Element(users.Ns + "IsAdmin").Value);
            Assert.Equal(("true", "false", "false"), (admins[SiteFixture.AdminUser], admins[a], admins[b]));

            Assert.Equal(new[] { "Sales" }, Ok(ca.Call(Service, "GetEnabledConfigArrayKeys", ("userName", a))).Strings("GetEnabledConfigArrayKeysResult"));
            Assert.Equal(new[] { "Stock" }, Ok(ca.Call(Service, "GetDisabledConfigArrayKeys", ("userName", a))).Strings("GetDisabledConfigArrayKeysResult"));
            // User b, with no rows for itself or its customer, gets this single entry and no
            // disabled keys.
            Assert.Equal(new[] { "All Keys Are Enabled" }, Ok(cb.Call(Service, "GetEnabledConfigArrayKeys", ("userName", b))).Strings("GetEnabledConfigArrayKeysResult"));
            Assert.Empty(Ok(cb.Call(Service, "GetDisabledConfigArrayKeys", ("userName", b))).Strings("GetDisabledConfigArrayKeysResult"));

            // Mistake: a user whose account was switched off after signing in gets nothing.
            var user = admin.Call("MembershipService", "GetUser2", ("username", b)).Get("GetUser2Result");
            // The element keeps the service namespace, so ToElement passes it to UpdateUser
            // unchanged.
            user.SetElementValue(user.Name.Namespace + "IsApproved", "false");
            Assert.True(admin.Call("MembershipService", "UpdateUser", ("user", user)).Bool("UpdateUserResult"));
            // cb still holds the cookie it got before the account was switched off.
            Assert.Empty(Ok(cb.Call(Service, "GetEnabledConfigArrayKeys", ("userName", b))).Strings("GetEnabledConfigArrayKeysResult"));
            Assert.Null(Ok(cb.Call(Service, "GetAllUsers")).Get("GetAllUsersResult"));
        }

        /// <summary>Runs SQL in the portal's database with psql variables (:name, :'name').</summary>
        static void Sql(string sql, params (string Name, string Value)[] vars)
        {
            // Connects through the local Unix socket to the BIPortal database. ON_ERROR_STOP=1
            // makes the first failing statement end psql with a nonzero exit code, and each
            // variable becomes one -v name=value argument.
            var psi = new ProcessStartInfo("psql", "-q -h /var/run/postgresql -d BIPortal -v ON_ERROR_STOP=1 " + string.Join(" ", vars.Select(v => "-v " + v.Name + "=" + v.Value)))
            { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardError = true };
            using (var p = Process.Start(psi))
            {
                // The SQL goes in on standard input, which is closed so psql sees the end of it.
                p.StandardInput.Write(sql);
                p.StandardInput.Close();
                // Standard error is read to the end before waiting, so a full pipe cannot stall
                // psql.
                string error = p.StandardError.ReadToEnd();
                p.WaitForExit();
                Assert.True(p.ExitCode == 0, error);
            }
        }
    }
}
