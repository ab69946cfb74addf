/*
 * Drives the site's XMLA pages and checks both what they answer and what they forwarded to the
 * analysis server. Each fact signs users in through User and posts a Discover or Execute envelope
 * that carries a fresh Marker. Received then finds the request holding that marker in the server's
 * /_requests log. Property and Statement read the forwarded properties and MDX, and Fault reads
 * the faultstring of the page's own answer. Users made by User stay in the site, so later facts
 * reuse them.
 */
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;
using Xunit;

namespace BIPortal.Tests
{
    /// <summary>
    /// The XMLA pages (XmlaWebService/XmlaWebService.aspx, XmlaWebService/Default.aspx, SsasWebService/SsasWebService.aspx)
    /// in the started site, read back from what the analysis-server stand-in received (GET /_requests on 127.0.0.1:8082).
    /// The per-user filters come from sql/xmla_filters.sql (FilterSqlStatement in web.config).
    /// </summary>
    [Collection("BIPortal site")]
    public class XmlaGatewayTests
    {
        /// <summary>
        /// The BIPORTAL_AS_PORT environment variable overrides the port, and 8082 is used when it
        /// is unset.
        /// </summary>
        public static readonly string AnalysisServer = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("BIPORTAL_AS_PORT") ?? "8082") + "/";
        const string Password = "xmla#pass1";
        /// <summary>
        /// Property and Statement look for elements in this namespace, which the envelopes built by
        /// Discover and Execute declare as their default.
        /// </summary>
        static readonly XNamespace Xa = "urn:schemas-microsoft-com:xml-analysis";
        readonly SiteFixture _site;
        public XmlaGatewayTests(SiteFixture site) { _site = site; }

        /// <summary>Signs in a user, made first (with Password and the given roles) if missing; Roles is the
        /// user's roles as the portal answers them (sorted, comma-separated).</summary>
        (PortalClient Client, string Roles) User(string name, params string[] roles)
        {
            var admin = _site.LoggedIn(SiteFixture.AdminUser, SiteFixture.AdminPassword);
            // CreateUser2 answers with an empty Message only when it made the user. For an
            // existing user the given roles are not applied, so the roles from the first call
            // remain.
            if (admin.Call("MembershipService", "CreateUser2", ("username", name), ("password", Password), ("email", name + "@example.test")).Text("Message") == "")
                Assert.True(admin.Call("MembershipService", "SetUserRoles", ("username", name), ("roleNames", roles)).Bool("SetUserRolesResult"));
            // The roles are read back from the portal rather than taken from the roles parameter,
            // so the comparisons stay right for a user who already existed.
            var all = admin.Call("MembershipService", "GetRolesByUserName", ("username", name)).Strings("GetRolesByUserNameResult");
            return (_site.LoggedIn(name, Password), Sorted(string.Join(",", all)));
        }

        /// <summary>
        /// Orders the comma-separated names so role lists compare regardless of order; for example,
        /// b,a gives a,b. Null stays null, so a missing Roles property compares equal to null.
        /// </summary>
        static string Sorted(string roles) => roles == null ? null : string.Join(",", roles.Split(',').OrderBy(r => r));

        /// <summary>
        /// The marker goes into the CUBE_NAME restriction, so it appears in the forwarded body that
        /// Received searches.
        /// </summary>
        public static string Discover(string marker) =>
            "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><Discover xmlns=\"urn:schemas-microsoft-com:xml-analysis\">" +
            "<RequestType>MDSCHEMA_CUBES</RequestType><Restrictions><RestrictionList><CUBE_NAME>" + marker + "</CUBE_NAME></RestrictionList></Restrictions>" +
            "<Properties><PropertyList><Catalog>SalesDB</Catalog></PropertyList></Properties></Discover></soap:Body></soap:Envelope>";

        /// <summary>
        /// The statement is inserted as raw text, so callers must XML-escape it themselves. A null
        /// catalog leaves the Catalog element out entirely.
        /// </summary>
        public static string Execute(string statement, string catalog = "SalesDB") =>
            "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><Execute xmlns=\"urn:schemas-microsoft-com:xml-analysis\">" +
            "<Command><Statement>" + statement + "</Statement></Command><Properties><PropertyList>" +
            (catalog == null ? "" : "<Catalog>" + catalog + "</Catalog>") + "</PropertyList></Properties></Execute></soap:Body></soap:Envelope>";

        /// <summary>Posts XMLA to a page, with the client's cookies (when given), as the Silverlight client or Excel does.</summary>
        public static string Post(string url, string body, PortalClient client = null, string soapAction = null, string userAgent = "Mozilla/5.0 (BIPortal tests)")
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "text/xml";
            request.UserAgent = userAgent;
            // Without a client the post carries no cookies and is made anonymously.
            if (client != null) request.CookieContainer = client.Cookies;
            if (soapAction != null) request.Headers["SOAPAction"] = soapAction;
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            request.ContentLength = bytes.Length;
            using (var s = request.GetRequestStream()) s.Write(bytes, 0, bytes.Length);
            // An error status throws out of GetResponse and fails the test, so faults are only
            // read here from answers that come with a success status.
            using (var response = request.GetResponse())
            using (var reader = new System.IO.StreamReader(response.GetResponseStream(), Encoding.UTF8))
                return reader.ReadToEnd().TrimStart('\uFEFF');
        }

        /// <summary>The request the analysis-server stand-in received that holds marker: its url and its XMLA.</summary>
        public static (string Url, XDocument Xmla) Received(string marker)
        {
            using (var web = new WebClient())
            {
                // Parses the server's request log and keeps each request whose body contains the
                // marker as text.
                var all = XDocument.Parse(web.DownloadString(AnalysisServer + "_requests")).Root.Elements("Request")
                    .Where(r => r.Element("Body").Value.Contains(marker)).ToList();
                Assert.True(all.Count > 0, "the analysis server received nothing with " + marker);
                // The last match is taken, so when a marker is sent more than once the latest
                // request is the one checked.
                var last = all.Last();
                return (last.Attribute("Url").Value, XDocument.Parse(last.Element("Body").Value));
            }
        }

        /// <summary>
        /// Returns null when the property is absent and throws when the PropertyList holds it
        /// twice.
        /// </summary>
        static string Property(XDocument xmla, string name) => xmla.Descendants(Xa + "PropertyList").Elements(Xa + name).Select(e => e.Value).SingleOrDefault();
        static string Statement(XDocument xmla) => xmla.Descendants(Xa + "Statement").Single().Value;
        /// <summary>
        /// Matches by local name, so any SOAP prefix works. Returns null when the answer holds no
        /// fault, and throws if the answer is not XML.
        /// </summary>
        static string Fault(string response) => XDocument.Parse(response).Descendants().Where(e => e.Name.LocalName == "faultstring").Select(e => e.Value).FirstOrDefault();
        string Page(string path) => _site.BaseUrl + path;
        /// <summary>
        /// The result is m followed by ten hex digits of a new GUID, enough to single out one
        /// request in the log.
        /// </summary>
        static string Marker() => "m" + Guid.NewGuid().ToString("N").Substring(0, 10);

        [Fact]
        public void Gateway_puts_CustomData_Roles_and_the_users_filter_into_Discover_and_Execute()
        {
            var users = new[]
            {
                (User: User("xmlaalice", "BI Portal Browsers"), Name: "xmlaalice", Filter: "[Region].[Region].&[North]"),
                (User: User("xmlabob", "BI Portal Browsers", "Public Reports Administrators"), Name: "xmlabob", Filter: "[Region].[Region].&[South],[Region].[Region].&[West]"),
            };
            // The two users must have different roles, or the Roles check could not tell their
            // requests apart.
            Assert.NotEqual(users[0].User.Roles, users[1].User.Roles);
            foreach (var u in users)
            {
                var client = u.User.Client;
                string m = Marker();
                string answer = Post(Page("XmlaWebService/XmlaWebService.aspx"), Discover(m), client);
                Assert.Null(Fault(answer));
                var discover = Received(m).Xmla;
                Assert.Equal(u.Name, Property(discover, "CustomData"));
                Assert.Equal(u.User.Roles, Sorted(Property(discover, "Roles")));
                // The answer echoes what the server received, so the user's name reaching it shows
                // up in the reply.
                Assert.Contains(u.Name, answer); // the stand-in's rowset echoes what it got

                m = Marker();
                answer = Post(Page("XmlaWebService/XmlaWebService.aspx"), Execute("SELECT [Measures].[Amount] ON 0 FROM [Sales] /*" + m + "*/"), client);
                Assert.Null(Fault(answer));
                var execute = Received(m).Xmla;
                Assert.Equal(u.Name, Property(execute, "CustomData"));
                // The filter is applied as a subselect around the cube. For alice, FROM [Sales]
                // becomes FROM (select {[Region].[Region].&[North]} on 0 from [Sales]), and the
                // trailing comment is kept.
                Assert.Equal("SELECT [Measures].[Amount] ON 0 FROM (select {" + u.Filter + "} on 0 from [Sales]) /*" + m + "*/", Statement(execute));
            }
        }

        [Fact]
        public void Empty_post_returns_a_ticket_that_an_OLAP_client_sends_back_instead_of_a_cookie()
        {
            var alice = User("xmlaalice", "BI Portal Browsers");
            // An empty body sent with the session cookie is answered with a ticket as plain text
            // instead of XML.
            string ticket = Post(Page("XmlaWebService/XmlaWebService.aspx"), "", alice.Client);
            // The ticket must be at least 32 characters, drawn only from letters, digits and + /
            // =.
            Assert.Matches("^[0-9A-Za-z+/=]{32,}$", ticket);
            // Mono's forms tickets are base64 (.NET's are hex), and the gateway keeps the et value up to the
            // first '/' only; a ticket without '/' makes the round trip.
            for (int i = 0; i < 100 && ticket.Contains("/"); i++)
                ticket = Post(Page("XmlaWebService/XmlaWebService.aspx"), "", alice.Client);
            // The same empty post without cookies gets a fault instead of a ticket.
            Assert.Equal("Please, login first.", Fault(Post(Page("XmlaWebService/XmlaWebService.aspx"), "", null)));

            string m = Marker();
            // Only the escaped ticket in et identifies the user here, since no cookies are sent
            // and the user agent is changed.
            string answer = Post(Page("XmlaWebService/XmlaWebService.aspx?et=" + Uri.EscapeDataString(ticket)), Execute("SELECT FROM [Sales] /*" + m + "*/"), null, userAgent: "MSOLAP 11.0");
            Assert.Null(Fault(answer));
            var execute = Received(m).Xmla;
            Assert.Equal("xmlaalice", Property(execute, "CustomData"));
            Assert.Equal(alice.Roles, Sorted(Property(execute, "Roles")));
            // The ticket carries alice's identity, so she gets the same North filter as she does
            // when signed in with her cookie.
            Assert.Equal("SELECT FROM (select {[Region].[Region].&[North]} on 0 from [Sales]) /*" + m + "*/", Statement(execute));

            // An unreadable ticket is refused with a fault rather than being forwarded.
            Assert.Equal("Invalid Ticket. Please, restart the session",
                Fault(Post(Page("XmlaWebService/XmlaWebService.aspx?et=00AB"), Execute("SELECT FROM [Sales]"), null, userAgent: "MSOLAP 11.0")));
        }

        [Fact]
        public void Request_inside_the_maintenance_window_is_refused()
        {
            // The application /XmlaMaintenance serves the same page with MaintenanceWindow 00:00=23:59.
            string m = Marker();
            // The refusal comes before any sign-in check, since no client is given.
            string answer = Post(Page("XmlaMaintenance/XmlaWebService/XmlaWebService.aspx"), Discover(m));
            Assert.Equal("The server is unavailable for maintenance. Please try after 23:59", Fault(answer));
            // Checks that the refused request never reached the analysis server.
            using (var web = new WebClient())
                Assert.DoesNotContain(m, web.DownloadString(AnalysisServer + "_requests"));
        }

        [Fact]
        public void Filter_rules_no_filter_required_dimension_missing_row_missing_catalog_and_unknown_cube()
        {
            var carol = User("xmlacarol", "BI Portal Browsers").Client;
            string m = Marker();
            // &amp; is needed because Execute inserts the statement raw, and once the envelope is
            // parsed the server sees a plain &.
            string statement = "SELECT FROM [Sales] WHERE [Region].[Region].&amp;[East] /*" + m + "*/";
            Assert.Null(Fault(Post(Page("XmlaWebService/XmlaWebService.aspx"), Execute(statement), carol)));
            // The statement arrives unchanged because carol's filter is every member, so no
            // subselect is added.
            Assert.Equal(statement.Replace("&amp;", "&"), Statement(Received(m).Xmla)); // '*': every member
            // RequiredDimensions: an Execute must name the Region dimension.
            Assert.Equal("The Required Filter for Dimension 'Region' is missing.",
                Fault(Post(Page("XmlaWebService/XmlaWebService.aspx"), Execute("SELECT FROM [Sales]"), carol)));

            // A freshly named user with no filter row is refused.
            var nobody = User(SiteFixture.NewUserName("xmla"), "BI Portal Browsers").Client;
            Assert.StartsWith("You don't have permissions to access the data.",
                Fault(Post(Page("XmlaWebService/XmlaWebService.aspx"), Execute("SELECT FROM [Sales]"), nobody)));
            // Without a Catalog property the database cannot be matched to any filter row.
            Assert.Equal("DB Name cannot be found for Manual Filtering.",
                Fault(Post(Page("XmlaWebService/XmlaWebService.aspx"), Execute("SELECT FROM [Sales]", catalog: null), carol)));
            // Budget is a cube with no filter row, so the request is refused.
            Assert.Equal("Cube Name cannot be found for Manual Filtering.",
                Fault(Post(Page("XmlaWebService/XmlaWebService.aspx"), Execute("SELECT FROM [Budget]"), carol)));
        }

        [Fact]
        public void Local_cube_page_sends_the_users_roles_to_the_cube_engine()
        {
            foreach (var u in new[] { User("xmlaalice", "BI Portal Browsers"), User("xmlabob", "BI Portal Browsers", "Public Reports Administrators") })
            {
                var client = u.Client;
                string m = Marker();
                // A different request type is used so the Discover reaching the cube engine is not
                // a cube listing.
                string answer = Post(Page("XmlaWebService/Default.aspx"), Discover(m).Replace("MDSCHEMA_CUBES", "DISCOVER_PROPERTIES"), client);
                Assert.Null(Fault(answer));
                var (url, discover) = Received(m);
                // The page names the local cube file in the URL it forwards to.
                Assert.Contains("LocalCube=TelvilioCube.cub", url);
                Assert.Equal(u.Roles, Sorted(Property(discover, "Roles")));

                m = Marker();
                Assert.Null(Fault(Post(Page("XmlaWebService/Default.aspx"), Execute("SELECT FROM [Sales] /*" + m + "*/"), client)));
                Assert.Equal(u.Roles, Sorted(Property(Received(m).Xmla, "Roles")));
            }
        }

        [Fact]
        public void Pass_through_page_sends_Discover_and_Execute_as_they_came_for_signed_in_users_only()
        {
            var alice = User("xmlaalice", "BI Portal Browsers").Client;
            string m = Marker();
            // This page needs the SOAPAction header on each call.
            string answer = Post(Page("SsasWebService/SsasWebService.aspx"), Discover(m), alice, "urn:schemas-microsoft-com:xml-analysis:Discover");
            Assert.Null(Fault(answer));
            Assert.Contains("DiscoverResponse", answer);
            Assert.Equal("SalesDB", Property(Received(m).Xmla, "Catalog"));

            m = Marker();
            answer = Post(Page("SsasWebService/SsasWebService.aspx"), Execute("SELECT FROM [Sales] /*" + m + "*/"), alice, "urn:schemas-microsoft-com:xml-analysis:Execute");
            Assert.Contains("ExecuteResponse", answer);
            var execute = Received(m).Xmla;
            Assert.Equal("SELECT FROM [Sales] /*" + m + "*/", Statement(execute));
            // A null CustomData shows the page added nothing to the request.
            Assert.Null(Property(execute, "CustomData"));

            // Without cookies this page answers with a session-timeout fault.
            Assert.Equal("The session has timed out. Please, logout and login.",
                Fault(Post(Page("SsasWebService/SsasWebService.aspx"), Discover(Marker()), null, "urn:schemas-microsoft-com:xml-analysis:Discover")));
        }
    }
}
