/*
 * Covers SilverlightBI library pieces: a gzip round trip, how ReportTreeItem finds, names and
 * types items, and how permission names become rights. The last test uses the report server from
 * the shared ReportServerFixture: a log-on through one SOAP client and catalogue calls through
 * another share one cookie container.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.Text;
using SilverlightBI.Library;
using SilverlightBI.Library.GZip;
using SilverlightSSRS.ReportExecutionService;
using SilverlightSSRS.ReportService;
using SilverlightSSRS.Tests;
using Xunit;

namespace SilverlightBI.Library.Tests
{
    /// <summary>
    /// The xUnit collection shares one ReportServerFixture among its tests and keeps them from
    /// running in parallel with each other.
    /// </summary>
    [Collection("report server")]
    public class LibraryTests
    {
        readonly ReportServerFixture m_server;

        public LibraryTests(ReportServerFixture server)
        {
            m_server = server;
        }

        [Fact]
        public void GZipStreamsGiveBackTheReportTheClientSavedCompressed()
        {
            // A hundred copies of one element make the input highly repetitive, so the compressed
            // bytes must come in under a tenth of its length.
            byte[] report = Encoding.UTF8.GetBytes(string.Concat(Enumerable.Repeat("<Report><Row>North</Row></Report>", 100)));
            var saved = new MemoryStream();
            using (var gzip = new GZipOutputStream(saved))
                gzip.Write(report, 0, report.Length);
            byte[] bytes = saved.ToArray();
            // opening a report decompresses it when its first byte is gzip's 31
            Assert.Equal(31, bytes[0]);
            Assert.True(bytes.Length < report.Length / 10);

            var opened = new MemoryStream();
            using (var gzip = new GZipInputStream(new MemoryStream(bytes)))
                gzip.CopyTo(opened);
            Assert.Equal(report, opened.ToArray());
        }

        [Fact]
        public void TreeItemsAreFoundByPathAndNamedFromTheTopFolderDown()
        {
            var root = new ReportTreeItem { Path = "/", DisplayName = "Home", Type = ReportTreeItemType.Folder };
            var sales = new ReportTreeItem { Path = "/Sales", DisplayName = "Sales", Type = ReportTreeItemType.Folder, Parent = root };
            root.Children.Add(sales);
            var dashboard = new ReportTreeItem { Path = "/Sales/Regions.dbr", DisplayName = "Regions", Extension = "dbr", Parent = sales };
            // GetTypeID is given the extension with a leading dot in upper case (".DBR") and
            // answers Dashboard. An unknown key such as "xyz" falls back to the default passed in.
            dashboard.Type = ReportTreeItem.GetTypeID("." + dashboard.Extension.ToUpper(), ReportTreeItemType.Unknown);
            sales.Children.Add(dashboard);

            // With true, Find searches all descendants and finds the grandchild; without it, only
            // direct children are searched.
            Assert.Same(dashboard, root.Find(i => i.Path == "/Sales/Regions.dbr", true));
            Assert.Null(root.Find(i => i.Path == "/Sales/Regions.dbr"));   // not deep: the children only
            // FullDisplayName joins the display names below the root with '/', leaving out the
            // root's "Home". Name is the last path segment, extension included.
            Assert.Equal("Sales/Regions", dashboard.FullDisplayName);
            Assert.Equal("Regions.dbr", dashboard.Name);
            Assert.Equal(ReportTreeItemType.Dashboard, dashboard.Type);
            Assert.Equal(ReportTreeItemType.Unknown, ReportTreeItem.GetTypeID("xyz", ReportTreeItemType.Unknown));
            Assert.True(dashboard.IsDescendantOf(root));
        }

        [Fact]
        public void RightsFollowTheReportServersPermissionNamesAndTheItemsKind()
        {
            var folder = new ReportTreeItem { Type = ReportTreeItemType.Folder };
            // Before ItemPermissions is set every right is false, because the rights are not known
            // yet.
            Assert.False(folder.CanViewReport);   // not known yet
            // For a folder, "read properties" in lower case and "Create Report" give viewing and
            // report creation, but not folder creation.
            folder.ItemPermissions = new List<string> { "read properties", "Create Report" };
            Assert.True(folder.CanViewReport);
            Assert.True(folder.CanCreateReport);
            Assert.False(folder.CanCreateFolder);

            // For a report, "Execute and View" gives viewing and "Delete" gives report deletion.
            // Folder deletion and report creation stay false for this kind of item.
            var report = new ReportTreeItem { Type = ReportTreeItemType.RdlFile, ItemPermissions = new List<string> { "Execute and View", "Delete" } };
            Assert.True(report.CanViewReport);
            Assert.True(report.CanDeleteReport);
            Assert.False(report.CanDeleteFolder);
            Assert.False(report.CanCreateReport);
        }

        [Fact]
        public void TheBindingKeepsTheReportServersLogInCookieForTheNextCall()
        {
            // As LoginHelper: the log-in through the execution service, then the catalogue's calls,
            // both clients on the application's one cookie container.
            var cookies = new CookieContainer();
            // Both clients get the same CookieContainer on bindings with EnableHttpCookieContainer
            // set, so the cookie from LogonUser goes out with the catalogue's calls.
            var execution = new ReportExecutionServiceSoapClient(new BasicHttpMessageInspectorBinding { EnableHttpCookieContainer = true },
                new EndpointAddress(m_server.ServerUrl + "ReportExecution2005.asmx")) { CookieContainer = cookies };
            // Call subscribes the completion handler, starts the asynchronous call and returns
            // that call's event args.
            var logon = ReportServerFixture.Call<AsyncCompletedEventArgs>(h => execution.LogonUserCompleted += h, () => execution.LogonUserAsync(ReportServerFixture.User, ReportServerFixture.Password, ""));
            Assert.Null(logon.Error);

            // MaxReceivedMessageSize is raised to 1 << 24 (16 MiB) for the catalogue's replies.
            var catalogue = new ReportingService2005SoapClient(new BasicHttpMessageInspectorBinding { EnableHttpCookieContainer = true, MaxReceivedMessageSize = 1 << 24 },
                new EndpointAddress(m_server.ServerUrl + "ReportService2005.asmx")) { CookieContainer = cookies };
            var created = ReportServerFixture.Call<AsyncCompletedEventArgs>(h => catalogue.CreateFolderCompleted += h, () => catalogue.CreateFolderAsync("Signed in", "/", null));
            Assert.Null(created.Error);
            var listed = ReportServerFixture.Call<ListChildrenCompletedEventArgs>(h => catalogue.ListChildrenCompleted += h, () => catalogue.ListChildrenAsync("/", false));
            // CreatedBy on the new folder must be the logged-on user, which shows the catalogue's
            // calls ran in the log-on session. Single also requires "/Signed in" to be listed
            // exactly once.
            Assert.Equal(ReportServerFixture.User, listed.Result.Single(i => i.Path == "/Signed in").CreatedBy);
        }
    }
}
