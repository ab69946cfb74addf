/*
 * Runs ReportsRepositorySQL against the portal's storage service as the admin user, covering
 * listing, saving, copying, moving, deleting and the properties of reports and folders. Each
 * repository call answers through a callback, and Wait turns that callback into a blocking result:
 * a failure comes back as an AggregateException, which Failure unwraps. Tests create items with
 * random names under /Shared Reports, so runs don't collide with each other, and they check that
 * the repository updates the ReportTreeItem objects it was given as well as returning new ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BIPortal.Tests;
using SilverlightBI.Helpers;
using SilverlightBI.Library;
using Property = SilverlightSSRS.ReportService.Property;
using Xunit;

namespace SilverlightBI.Tests
{
    /// <summary>The SQL Server reports storage as ReportsHelperSQL calls it, against the portal's SqlStorageDataService.</summary>
    [Collection("BIPortal site")]
    public class ReportsRepositorySQLTests
    {
        /// <summary>
        /// One repository per test instance, built on a session that logged in as the admin.
        /// </summary>
        readonly ReportsRepositorySQL m_repository;

        public ReportsRepositorySQLTests(SiteFixture site)
        {
            var clients = new Clients(site);
            // The login must happen before Storage() so the repository runs with the admin's
            // session.
            clients.LogIn(SiteFixture.AdminUser, SiteFixture.AdminPassword);
            m_repository = new ReportsRepositorySQL(clients.Storage(), SiteFixture.AdminUser);
        }

        /// <summary>Waits for a repository call to end in its callback (on the thread pool, as Clients.Await).</summary>
        internal static T Wait<T>(Action<Action<Exception, T>> call)
        {
            var done = new System.Threading.Tasks.TaskCompletionSource<T>();
            // The current context is cleared for the call, so it starts with no context to capture
            // and its callback can complete on the thread pool while this thread blocks below.
            var context = System.Threading.SynchronizationContext.Current;
            System.Threading.SynchronizationContext.SetSynchronizationContext(null);
            try
            {
                // The callback sets either the exception or the result; the Try forms keep a
                // second callback from throwing.
                call((error, result) => { if (error != null) done.TrySetException(error); else done.TrySetResult(result); });
            }
            finally
            {
                // Restored in finally, so the test thread gets its context back even when call
                // throws synchronously.
                System.Threading.SynchronizationContext.SetSynchronizationContext(context);
            }
            // A call that never answers fails the test after 120 seconds instead of hanging it.
            Assert.True(done.Task.Wait(TimeSpan.FromSeconds(120)), "no answer within two minutes");
            // Result rethrows a callback error wrapped in an AggregateException.
            return done.Task.Result;
        }

        /// <summary>The failure a repository call ends in.</summary>
        static Exception Failure<T>(Action<Action<Exception, T>> call)
        {
            // Expects the wrapped exception and returns the error the repository passed to its
            // callback.
            var e = Assert.Throws<AggregateException>(() => Wait(call));
            return e.InnerException;
        }

        static void Wait(Action<Action<Exception>> call)
        {
            // Adapts callbacks that carry only an error, passing null as the result.
            Wait<object>(done => call(error => done(error, null)));
        }

        ReportTreeItem SharedReports()
        {
            var root = Wait<ReportTreeItem>(done => m_repository.ListChildren(null, done));
            // Passing null lists from the root; the shared folder is then found by its path.
            return root.FindChild(x => x.Path == "/Shared Reports");
        }

        static string NewName(string prefix)
        {
            // Eight hex digits of a new Guid make names that won't clash with items from other
            // tests or earlier runs.
            return prefix + " " + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        [Fact]
        public void TheTreeHasTheStoragesFoldersWithTheUsersRights()
        {
            var root = Wait<ReportTreeItem>(done => m_repository.ListChildren(null, done));

            Assert.Equal("/", root.Path);
            // Only the first three folders are checked, in this order, so more folders may follow.
            Assert.Equal(new[] { "/Public Reports", "/Shared Reports", "/Users Folders" }, root.Children.Where(c => c.IsFolder).Select(c => c.Path).Take(3));
            var shared = root.FindChild(x => x.ID == 3);
            Assert.Same(root, shared.Parent);
            Assert.True(shared.CanCreateReport);
            Assert.False(shared.CanDelete);   // a system folder

            var again = Wait<ReportTreeItem>(done => m_repository.ListChildren(shared, done));
            // Listing an item already in the tree returns that same instance, refreshed in place,
            // with its parent link kept.
            Assert.Same(shared, again);
            Assert.Same(root, again.Parent);
        }

        [Fact]
        public void ASavedReportLoadsBackWithItsBytes()
        {
            var shared = SharedReports();
            byte[] definition = Encoding.UTF8.GetBytes("<Dashboard Name=\"Sales\" />");
            string name = NewName("Sales board");

            // The saved item comes back as a new tree item, added to the children of the folder it
            // was saved into.
            var saved = Wait<ReportTreeItem>(done =>
                m_repository.SaveReport(null, shared, 0, name, "weekly", definition, ReportTreeItemType.Dashboard, false, false, false, "dbr", done));

            Assert.Contains(saved, shared.Children);
            Assert.Equal("/Shared Reports/" + name, saved.Path);
            Assert.Equal(ReportTreeItemType.Dashboard, saved.Type);
            Assert.Equal("weekly", saved.Description);
            // The definition loads back byte for byte.
            Assert.Equal(definition, Wait<byte[]>(done => m_repository.GetReportDefinition(saved, done)));
        }

        [Fact]
        public void ReportsAreCopiedMovedAndDeletedWithTheirFolder()
        {
            var shared = SharedReports();
            var folder = Wait<ReportTreeItem>(done => m_repository.SaveFolder(null, shared, 0, NewName("Quarter"), "", done));
            string name = NewName("Totals");
            var report = Wait<ReportTreeItem>(done =>
                m_repository.SaveReport(null, shared, 0, name, "", new byte[] { 1, 2, 3 }, ReportTreeItemType.Report, false, false, false, "", done));
            var other = Wait<ReportTreeItem>(done =>
                m_repository.SaveReport(null, shared, 0, NewName("Margins"), "", new byte[] { 4 }, ReportTreeItemType.Report, false, false, false, "", done));

            // A copy keeps the display name and gets a new ID, and the original stays in its
            // folder.
            var copies = Wait<IEnumerable<ReportTreeItem>>(done => m_repository.CopyItems(new[] { report }, folder, done)).ToList();
            Assert.Equal(name, Assert.Single(copies).DisplayName);
            Assert.NotEqual(report.ID, copies[0].ID);
            Assert.Contains(report, shared.Children);

            // A move keeps the ID and takes the item out of its old folder's children.
            var moved = Wait<IEnumerable<ReportTreeItem>>(done => m_repository.MoveItems(new[] { other }, folder, done)).ToList();
            Assert.DoesNotContain(other, shared.Children);
            Assert.Equal(other.ID, Assert.Single(moved).ID);
            // The folder now holds the copy and the moved report.
            Assert.Equal(2, folder.Children.Count);

            // Deleting the folder also removes its contents: the recursive search below finds
            // neither the folder nor the report moved into it, while the report that was only
            // copied stays.
            Wait(done => m_repository.DeleteItems(new[] { folder }, done));
            Assert.DoesNotContain(folder, shared.Children);
            var listed = Wait<ReportTreeItem>(done => m_repository.ListChildren(shared, done));
            Assert.Null(listed.FindChild(x => x.ID == folder.ID || x.ID == other.ID, true));
            Assert.NotNull(listed.FindChild(x => x.ID == report.ID));
        }
    
        [Fact]
        public void ThePropertiesTheStorageKeepsAreSavedAndAnEmptyAnswerSaysWhatItMeans()
        {
            var shared = SharedReports();
            var report = Wait<ReportTreeItem>(done =>
                m_repository.SaveReport(null, shared, 0, NewName("Described"), "first", new byte[] { 7, 8 }, ReportTreeItemType.Report, false, false, false, "", done));

            // Description and Hidden are set in a single call.
            Wait<ReportTreeItem>(done => m_repository.SetProperties(report, new[] { new Property { Name = "Description", Value = "second" }, new Property { Name = "Hidden", Value = "True" } }, done));
            var values = Wait<Property[]>(done => m_repository.GetProperties(report, new[] { new Property { Name = "Description" }, new Property { Name = "Hidden" } }, done));
            Assert.Equal(new[] { "second", "True" }, values.Select(v => v.Value));
            // The property change also updates the tree item the test holds.
            Assert.True(report.IsHidden);
            // Changing properties leaves the stored definition unchanged.
            Assert.Equal(new byte[] { 7, 8 }, Wait<byte[]>(done => m_repository.GetReportDefinition(report, done)));

            var folder = Wait<ReportTreeItem>(done => m_repository.SaveFolder(null, shared, 0, NewName("Described folder"), "", done));
            Wait<ReportTreeItem>(done => m_repository.SetProperties(folder, new[] { new Property { Name = "Description", Value = "Quarterly" } }, done));
            // A null list asks for every property, which includes Name, holding the display name.
            var all = Wait<Property[]>(done => m_repository.GetProperties(folder, null, done));
            Assert.Equal("Quarterly", all.Single(p => p.Name == "Description").Value);
            Assert.Equal(folder.DisplayName, all.Single(p => p.Name == "Name").Value);
            // Hidden can't be set on a folder, and the call fails with NotSupportedException.
            Assert.IsType<NotSupportedException>(Failure<ReportTreeItem>(done => m_repository.SetProperties(folder, new[] { new Property { Name = "Hidden", Value = "True" } }, done)));

            // An unknown ID fails with a message naming the item's kind and its ID.
            Assert.Equal("The reports storage has no report 987654321 that the signed-in user may read.",
                Failure<ReportTreeItem>(done => m_repository.GetItemAttributes(987654321, done)).Message);
            Assert.Equal("The reports storage has no folder 987654321 that the signed-in user may read.",
                Failure<ReportTreeItem>(done => m_repository.ListChildren(new ReportTreeItem { ID = 987654321, Type = ReportTreeItemType.Folder }, done)).Message);
            // One unknown item in a delete batch fails the whole call with that item's message.
            Assert.Equal("The reports storage has no report 987654321 that the signed-in user may read.",
                Failure<object>(done => m_repository.DeleteItems(new[] { report, new ReportTreeItem { ID = 987654321, Type = ReportTreeItemType.Report } }, error => done(error, null))).Message);
            // Removes the items this test made.
            Wait(done => m_repository.DeleteItems(new[] { report, folder }, done));
        }
}
}
