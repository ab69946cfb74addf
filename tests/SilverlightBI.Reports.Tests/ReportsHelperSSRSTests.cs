using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using SilverlightBI.Helpers;
using SilverlightBI.Library;
using SilverlightSSRS.ReportService;
using SilverlightSSRS.Tests;
using Xunit;

namespace SilverlightBI.Reports.Tests
{
    /// <summary>
    /// The reports explorer's jobs over the report server, through ReportsHelperSSRS as the explorer calls it: a new
    /// helper for each operation, started on the UI thread, ended by its completion event; against the stand-in.
    /// </summary>
    [Collection("report server")]
    public class ReportsHelperSSRSTests
    {
        readonly ReportingService2005SoapClient m_client;

        public ReportsHelperSSRSTests(ReportServerFixture server)
        {
            if (App.TheApp == null)
                App.TheApp = new App(server);
            m_client = server.Session();
        }

        static T Call<T>(Action<ReportsHelperSSRS, EventHandler<T>> subscribe, Action<ReportsHelperSSRS> start)
        {
            var helper = new ReportsHelperSSRS();
            // Mono's client opens its channel at its first call, unlocked: calls started together on a new client (the
            // rights of several items) could fail with "… not at created state but at Opening state". Opened here first.
            ((ICommunicationObject)typeof(ReportsHelperSSRS).GetField("_client", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(helper)).Open();
            var done = new TaskCompletionSource<T>();
            subscribe(helper, (s, e) => done.TrySetResult(e));
            Deployment.Current.Dispatcher.BeginInvoke(() => start(helper));
            Assert.True(done.Task.Wait(TimeSpan.FromSeconds(30)), "no completion within 30 s");
            return done.Task.Result;
        }

        static CompletedEventArgs<ReportTreeItem> Listing(ReportTreeItem folder)
        {
            return Call<CompletedEventArgs<ReportTreeItem>>((h, d) => h.ListChildrenCompleted += d, h => h.ListChildren(folder));
        }

        static ReportTreeItem Child(ReportTreeItem folder, string path)
        {
            var e = Listing(folder);
            Assert.Null(e.Error);
            return e.Result.Children.SingleOrDefault(x => x.Path == path);
        }

        /// <summary>The item's rights, which are read after its listing.</summary>
        static ReportTreeItem Known(ReportTreeItem item)
        {
            Assert.True(SpinWait.SpinUntil(() => item.ItemPermissions != null, 10000), item.Path + ": no rights read");
            return item;
        }

        void Server(Action<EventHandler<AsyncCompletedEventArgs>> subscribe, Action start)
        {
            Assert.Null(ReportServerFixture.Call(subscribe, start).Error);
        }

        /// <summary>A new folder at the top with, when named, a report of the definition of /Sales/Customers.</summary>
        string NewFolder(string report = null)
        {
            string folder = "Folder " + Guid.NewGuid().ToString("N").Substring(0, 8);
            Server(h => m_client.CreateFolderCompleted += h, () => m_client.CreateFolderAsync(folder, "/", null));
            if (report != null)
            {
                byte[] rdl = ReportServerFixture.Call<GetReportDefinitionCompletedEventArgs>(h => m_client.GetReportDefinitionCompleted += h, () => m_client.GetReportDefinitionAsync("/Sales/Customers")).Result;
                Assert.Null(ReportServerFixture.Call<CreateReportCompletedEventArgs>(h => m_client.CreateReportCompleted += h, () => m_client.CreateReportAsync(report, "/" + folder, false, rdl, null)).Error);
            }
            return "/" + folder;
        }

        [Fact]
        public void AListedFolderExpandsToItsChildrenEachWithItsRights()
        {
            var sales = Known(Child(null, "/Sales"));
            Assert.True(sales.IsLoadOnDemandEnabled);
            Assert.True(sales.CanCreateReport);

            // expanded (the explorer lists an item that loads on demand), then refreshed: each listing ends
            var customers = Known(Child(sales, "/Sales/Customers"));
            Assert.Equal(ReportTreeItemType.RdlFile, customers.Type);
            Assert.True(customers.CanDelete);
            Assert.NotNull(Child(sales, "/Sales/Customers"));
        }

        [Fact]
        public void ACopyIntoAFolderOfRightsNotKnownEndsWithTheCopyInTheFolder()
        {
            string path = NewFolder();
            var folder = Known(Child(null, path));
            var customers = Child(Child(null, "/Sales"), "/Sales/Customers");
            folder.ItemPermissions = null;

            var e = Call<CompletedEventArgs<IEnumerable<ReportTreeItem>>>((h, d) => h.CopyItemsCompleted += d, h => h.CopyItems(new[] { customers }, folder, null));

            Assert.Null(e.Error);
            Assert.Equal(path + "/Customers", Assert.Single(e.Result).Path);
            Assert.Equal(new[] { path + "/Customers" }, folder.Children.Select(x => x.Path));
            Assert.Contains(customers, customers.Parent.Children);
        }

        /// <summary>Whether, at each item's end, the UI thread was free to run what is posted to it.</summary>
        static void UIThreadFree(ReportsHelperSSRS helper, List<bool> free)
        {
            helper.ReportProgressChanged += (s, a) =>
            {
                var ran = new ManualResetEventSlim();
                Deployment.Current.Dispatcher.BeginInvoke(() => ran.Set());
                free.Add(ran.Wait(5000));
            };
        }

        [Fact]
        public void ABatchCopyLeavesTheUIThreadFreeAndAnEmptyOneEnds()
        {
            var folder = Known(Child(null, NewFolder()));
            var customers = Child(Child(null, "/Sales"), "/Sales/Customers");
            var free = new List<bool>();

            var e = Call<CompletedEventArgs<IEnumerable<ReportTreeItem>>>((h, d) => { h.CopyItemsCompleted += d; UIThreadFree(h, free); },
                h => h.CopyItems(new[] { customers }, folder, null));
            Assert.Null(e.Error);
            Assert.Equal(new[] { true }, free);

            e = Call<CompletedEventArgs<IEnumerable<ReportTreeItem>>>((h, d) => h.CopyItemsCompleted += d, h => h.CopyItems(new ReportTreeItem[0], folder, null));
            Assert.Null(e.Error);
            Assert.Empty(e.Result);
        }

        [Fact]
        public void AMovedReportStandsInItsDestinationFolderOnly()
        {
            string from = NewFolder("Margins"), to = NewFolder();
            var source = Child(null, from);
            var destination = Known(Child(null, to));
            var report = Child(source, from + "/Margins");
            bool offUIThread = false;   // the tree's views take its changes on the UI thread only
            foreach (var folder in new[] { source, destination })
                folder.Children.CollectionChanged += (s, a) => offUIThread |= !Deployment.Current.Dispatcher.CheckAccess();

            var free = new List<bool>();
            destination.ItemPermissions = null;   // read first, then the move goes on from the UI thread

            var e = Call<CompletedEventArgs<IEnumerable<ReportTreeItem>>>((h, d) => { h.MoveReportsCompleted += d; UIThreadFree(h, free); },
                h => h.MoveReports(new[] { report }, destination, null));

            Assert.Null(e.Error);
            Assert.Equal(new[] { true }, free);
            Assert.False(offUIThread);
            Assert.Empty(source.Children);
            Assert.Equal(new[] { to + "/Margins" }, destination.Children.Select(x => x.Path));
            Assert.Empty(Listing(source).Result.Children);
        }

        [Fact]
        public void ADeletedReportLeavesTheTreeAndTheServer()
        {
            string path = NewFolder("Totals");
            var folder = Child(null, path);
            var report = Child(folder, path + "/Totals");
            bool offUIThread = false;   // the tree's views and the explorer's handler take the delete's end on the UI thread only
            folder.Children.CollectionChanged += (s, a) => offUIThread |= !Deployment.Current.Dispatcher.CheckAccess();

            var e = Call<CompletedEventArgs<IEnumerable<ReportTreeItem>>>((h, d) => h.DeleteItemsCompleted += (s, a) =>
            {
                offUIThread |= !Deployment.Current.Dispatcher.CheckAccess();
                d(s, a);
            }, h => h.DeleteItems(new[] { report }));

            Assert.Null(e.Error);
            Assert.False(offUIThread);
            Assert.Empty(folder.Children);
            Assert.Empty(Listing(folder).Result.Children);
        }

        /// <summary>What fails ends with its error, and the next call goes on: a listing, a delete, a copy, a linked report.</summary>
        [Fact]
        public void AFailedCallEndsWithItsErrorAndLeavesTheTreeAndTheServerAsTheyWere()
        {
            var root = Listing(null).Result;
            var gone = new ReportTreeItem { Path = "/Gone " + Guid.NewGuid().ToString("N"), DisplayName = "Gone", Type = ReportTreeItemType.Folder, Parent = root };
            Assert.Contains("cannot be found", Listing(gone).Error.Message);
            var sales = Child(null, "/Sales");

            // a metadata node has no rights to read; an item the server has not, rights that cannot be read
            var schemas = new ReportTreeItem { Path = sales.Path, DisplayName = "Schemas", Type = ReportTreeItemType.DataSchemas, Parent = sales, HasPermissions = false };
            var e = Call<CompletedEventArgs<IEnumerable<ReportTreeItem>>>((h, d) => h.DeleteItemsCompleted += d, h => h.DeleteItems(new[] { schemas }));
            Assert.Equal("Insufficient security rights to perform this operation", e.Error.Message);
            Deployment.Current.Dispatcher.BeginInvoke(() => root.Children.Add(gone));
            e = Call<CompletedEventArgs<IEnumerable<ReportTreeItem>>>((h, d) => h.DeleteItemsCompleted += d, h => h.DeleteItems(new[] { gone }));
            Assert.Contains("cannot be found", e.Error.Message);
            Assert.Null(gone.ItemPermissions);

            var customers = Child(sales, "/Sales/Customers");
            e = Call<CompletedEventArgs<IEnumerable<ReportTreeItem>>>((h, d) => h.CopyItemsCompleted += d, h => h.CopyItems(new[] { customers }, gone, null));
            Assert.Contains("cannot be found", e.Error.Message);

            var linked = Call<CompletedEventArgs>((h, d) => h.CreateLinkedReportCompleted += d, h => h.CreateLinkedReport("Orphan", "/Sales", "/Sales/No Such Report", null));
            Assert.Contains("cannot be found", linked.Error.Message);
            Assert.Null(Child(sales, "/Sales/Orphan"));
        }

        /// <summary>A subscription's own schedule, as its match data, read back by a user of another culture.</summary>
        [Fact]
        public void AScheduleEndDateReadsBackUnderAnotherCulture()
        {
            var item = ScheduleItem.CreateInstance();
            var definition = ((Schedule)item.Instance).Definition;
            definition.EndDate = new DateTime(2030, 12, 31);
            definition.EndDateSpecified = true;
            var culture = CultureInfo.CurrentCulture;
            try
            {
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                string matchData = ScheduleItem.ConvertScheduleItemToMatchData(item);
                CultureInfo.CurrentCulture = new CultureInfo("en-US");
                Assert.Equal(definition.EndDate, ((Schedule)ScheduleItem.ConvertMatchDataToScheduleItem(matchData).Instance).Definition.EndDate);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
