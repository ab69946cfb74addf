/*
 * Sends the analysis view's XMLA Discover and Execute requests through the portal's gateway as a
 * signed-in browser user, then checks what the analysis server received. SignIn sets up the user
 * and the static Xmla cookie and HTTP-stack settings before each test. Received fetches the
 * server's request log and picks out the request carrying a random marker. Markers make the
 * requests of each test and each run unique, so the assertions don't depend on anything else the
 * server logged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Xml.Linq;
using BIPortal.Tests;
using SilverlightOlap;
using Xunit;

namespace SilverlightOlap.Tests
{
    /// <summary>
    /// The analysis view's XMLA requests, sent as the view sends them (Xmla with the portal session's
    /// cookies) to the portal's gateway XmlaWebService/XmlaWebService.aspx, read back from what the
    /// analysis-server stand-in received (GET /_requests; BIPORTAL_AS_PORT, default 8082).
    /// </summary>
    [Collection("BIPortal site")]
    public class XmlaRequestTests
    {
        /// <summary>
        /// The port defaults to 8082 when BIPORTAL_AS_PORT is unset.
        /// </summary>
        static readonly string AnalysisServer = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("BIPORTAL_AS_PORT") ?? "8082") + "/";
        /// <summary>
        /// The XMLA namespace that the request's properties, restrictions and statements are read
        /// in.
        /// </summary>
        static readonly XNamespace Xa = "urn:schemas-microsoft-com:xml-analysis";
        const string Password = "xmla#pass1";
        readonly SiteFixture _site;
        public XmlaRequestTests(SiteFixture site) { _site = site; }

        string Gateway => _site.BaseUrl + "XmlaWebService/XmlaWebService.aspx";
        /// <summary>
        /// An "m" followed by ten hex digits of a new Guid.
        /// </summary>
        static string Marker() => "m" + Guid.NewGuid().ToString("N").Substring(0, 10);

        /// <summary>Signs xmlaalice in (made with the browsers' role if missing; sql/xmla_filters.sql filters her to North)
        /// and gives the view her session.</summary>
        void SignIn()
        {
            // The admin session creates the user and assigns its role.
            var admin = _site.LoggedIn(SiteFixture.AdminUser, SiteFixture.AdminPassword);
            // Roles are set only when CreateUser2 answers with an empty Message, so a user left
            // from an earlier run keeps the roles it already has.
            if (admin.Call("MembershipService", "CreateUser2", ("username", "xmlaalice"), ("password", Password), ("email", "xmlaalice@example.test")).Text("Message") == "")
                admin.Call("MembershipService", "SetUserRoles", ("username", "xmlaalice"), ("roleNames", new[] { "BI Portal Browsers" }));
            // Xmla's cookie settings are static, so every later Xmla instance sends this user's
            // session.
            Xmla.CookieContainer = _site.LoggedIn("xmlaalice", Password).Cookies;
            Xmla.UseBrowserHttpStack = false;
            // As the companions' App registers the plug-in's own HTTP stack (UseClientHttp).
            WebRequest.RegisterPrefix(_site.BaseUrl, System.Net.Browser.WebRequestCreator.ClientHttp);
        }

        static XElement Received(string marker, string requestType = null)
        {
            using (var web = new WebClient())
            {
                // The log is XML whose Request elements carry each XMLA body as text; each body is
                // parsed and kept only if it contains the marker and, when a type is given, has a
                // matching RequestType.
                var all = XDocument.Parse(web.DownloadString(AnalysisServer + "_requests")).Root.Elements("Request")
                    .Select(r => XDocument.Parse(r.Element("Body").Value).Root)
                    .Where(x => x.ToString().Contains(marker) && (requestType == null || x.Descendants(Xa + "RequestType").Any(t => t.Value == requestType))).ToList();
                // An empty match fails with the request type and the marker in the message.
                Assert.True(all.Count > 0, "the analysis server received no " + requestType + " with " + marker);
                // When several requests match, the last one in the log is returned.
                return all.Last();
            }
        }

        /// <summary>
        /// Both helpers return null when the element is absent and throw when it occurs more than
        /// once.
        /// </summary>
        static string Property(XElement xmla, string name) => xmla.Descendants(Xa + "PropertyList").Elements(Xa + name).Select(e => e.Value).SingleOrDefault();
        static string Restriction(XElement xmla, string name) => xmla.Descendants(Xa + "RestrictionList").Elements(Xa + name).Select(e => e.Value).SingleOrDefault();

        [Fact]
        public void Discover_of_the_cubes_and_of_a_cubes_dimensions_reaches_the_analysis_server()
        {
            SignIn();
            // The marker goes into the catalog and cube names, so each request can be found by
            // them.
            string catalog = "SalesDB" + Marker(), cube = "Sales" + Marker();
            var metadata = new Metadata(new Xmla(Gateway, null, false), catalog);
            var done = new ManualResetEvent(false);
            // Starting with "none" makes the later null checks prove that each callback ran and
            // reported no error.
            string cubesError = "none", treeError = "none";
            List<MetadataNode> tree = null;
            // Each callback sets the event from Xmla's answer thread, and the test thread waits up
            // to 30 seconds.
            metadata.LoadCubes((cubes, error) => { cubesError = error; done.Set(); });
            Assert.True(done.WaitOne(30000));
            // Reset before the second load, so the next wait blocks until LoadCube answers.
            done.Reset();
            metadata.LoadCube(cube, (nodes, error) => { tree = nodes; treeError = error; done.Set(); });
            Assert.True(done.WaitOne(30000));
            Assert.Null(cubesError);
            Assert.Null(treeError);
            Assert.NotNull(tree);

            var cubes = Received(catalog, "MDSCHEMA_CUBES");
            Assert.Equal(catalog, Restriction(cubes, "CATALOG_NAME"));
            Assert.Equal(catalog, Property(cubes, "Catalog"));
            // The gateway adds the signed-in user's name as CustomData.
            Assert.Equal("xmlaalice", Property(cubes, "CustomData"));
            var dimensions = Received(cube, "MDSCHEMA_DIMENSIONS");
            Assert.Equal(cube, Restriction(dimensions, "CUBE_NAME"));
            Assert.Equal("xmlaalice", Property(dimensions, "CustomData"));
            // Loading a cube sends one Discover per schema rowset, each restricted to the cube.
            foreach (var type in new[] { "MDSCHEMA_HIERARCHIES", "MDSCHEMA_LEVELS", "MDSCHEMA_MEASURES" })
                Assert.Equal(cube, Restriction(Received(cube, type), "CUBE_NAME"));
        }

        [Fact]
        public void The_MDX_of_rows_columns_and_filters_reaches_the_analysis_server_with_the_users_filter()
        {
            SignIn();
            string m = Marker();
            var options = new AppOptions { XmlaServer = Gateway, Database = "SalesDB", Cube = "Sales" };
            options.ItemsOnRow.Add(new PanelItem { UniqueName = "[Region].[Region].[Region]", DisplayName = "Region", NodeType = (int)TreeNodeType.Level, CurrentLevel = 1 });
            options.ItemsOnColumns.Add(new PanelItem { UniqueName = "[Measures].[Amount]", DisplayName = "Amount", NodeType = (int)TreeNodeType.Measure });
            options.ItemsOnFilter.Add(new PanelItem { UniqueName = "[Product].[Category]", DisplayName = "Category", NodeType = (int)TreeNodeType.Hierarchy });
            // The marker becomes a filter member, so the Execute request can be found by it.
            options.FilteredMembers["[Product].[Category]"] = new Dictionary<string, string> { { "[Product].[Category].&[" + m + "]", m } };

            string mdx = Mdx.Build(options);
            // A filter becomes a subselect around the cube, and Mdx.CellProperties is appended
            // after the FROM clause.
            Assert.Equal("SELECT\n\tNON EMPTY {[Measures].[Amount]} DIMENSION PROPERTIES PARENT_UNIQUE_NAME, PARENT_LEVEL, MEMBER_VALUE ON COLUMNS,\n" +
                "\tNON EMPTY {[Region].[Region].[Region].Members} DIMENSION PROPERTIES PARENT_UNIQUE_NAME, PARENT_LEVEL, MEMBER_VALUE ON ROWS\n" +
                "FROM (SELECT {[Product].[Category].&[" + m + "]} ON COLUMNS FROM [Sales])\n" + Mdx.CellProperties, mdx);

            object[] state = null;
            var done = new ManualResetEvent(false);
            // The results delegate receives a state array: the checks below expect index 3 to stay
            // null, index 1 to hold the answer document, and index 2 to hold the options passed
            // in.
            new Xmla(options.XmlaServer, null, false).Execute(Xmla.EncodeXml(mdx), Xmla.Properties(options.Database, true), "", options,
                new Xmla.ProcessXmlaResultsDelegate(s => { state = s; done.Set(); }));
            Assert.True(done.WaitOne(30000));
            Assert.Null(state[3]);
            Assert.IsType<XDocument>(state[1]);
            Assert.Same(options, state[2]);

            var execute = Received(m);
            // The gateway wraps the innermost FROM [Sales] in a subselect on the user's North
            // member before it forwards the statement.
            Assert.Equal(mdx.Replace("FROM [Sales])", "FROM (select {[Region].[Region].&[North]} on 0 from [Sales]))"), execute.Descendants(Xa + "Statement").Single().Value);
            Assert.Equal("SalesDB", Property(execute, "Catalog"));
            Assert.Equal("xmlaalice", Property(execute, "CustomData"));
        }
    }
}
