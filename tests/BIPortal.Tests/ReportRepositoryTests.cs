/*
 * Drives the report repository over SOAP, as the administrator and as fresh users made by NewUser
 * with unique names and customers of their own. Ok checks that a call's Message is empty before a
 * result is read. Tree fetches the flat folder-and-report list that MyReports searches by Name and
 * ParentId. NewFolder, Save and NewReport return the ids the server assigns. A user's home folder
 * exists only after PrepareUserFolders, so NewUser runs it before MyReports can find the home
 * under folder 4. Each test checks returned ids, the tree after the change, and refused calls
 * whose Message names the reason.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Xunit;

namespace BIPortal.Tests
{
    /// <summary>The report repository of Services/SqlStorageDataService: folders, reports, copy/move/delete.</summary>
    [Collection("BIPortal site")]
    public class ReportRepositoryTests
    {
        /// <summary>
        /// Internal, like the helpers below, so these members can be reached from elsewhere in the
        /// test assembly.
        /// </summary>
        internal const string Service = "SqlStorageDataService";
        const string Password = "pass#word1";
        /// <summary>
        /// Ids of two system folders: the tree starts Root (1), Public Reports (2), Shared Reports
        /// (3), Users Folders (4), as lineage "/1/4/..." and the ParentId "4" of user homes show.
        /// </summary>
        const int PublicReports = 2, SharedReports = 3;
        readonly SiteFixture _site;
        public ReportRepositoryTests(SiteFixture site) { _site = site; }

        /// <summary>
        /// Returns the same result so a field can be read in one chain after the check.
        /// </summary>
        internal static SoapResult Ok(SoapResult r) { Assert.Equal("", r.Text("Message")); return r; }
        /// <summary>
        /// Matches by local name, so the response namespace does not matter; First throws when the
        /// field is missing, which fails the test.
        /// </summary>
        internal static string F(XElement item, string field) => item.Elements().First(e => e.Name.LocalName == field).Value;
        internal static int Id(XElement item) => int.Parse(F(item, "Id"));
        /// <summary>
        /// The int children carry the ids for the reportIds argument of the batch calls; repeated
        /// ids are kept, as Ints(one, one) relies on.
        /// </summary>
        internal static XElement Ints(params int[] ids) => new XElement("x", ids.Select(i => new XElement("int", i)));
        internal static byte[] Gzip(string text)
        {
            var m = new MemoryStream();
            // The GZipStream must be disposed before ToArray so that the compressed data and gzip
            // footer are flushed into m.
            using (var z = new GZipStream(m, CompressionMode.Compress)) { var b = Encoding.UTF8.GetBytes(text); z.Write(b, 0, b.Length); }
            return m.ToArray();
        }

        PortalClient Admin() => _site.LoggedIn(SiteFixture.AdminUser, SiteFixture.AdminPassword);

        /// <summary>A new user of a new customer, signed in, with the user's folders prepared.</summary>
        (string Name, PortalClient Client, int CustomerId) NewUser(PortalClient admin, string customer = null)
        {
            string name = SiteFixture.NewUserName("rp");
            // Order matters: create the user, attach a customer, sign in, build the folders, then
            // read back the customer id.
            Ok(admin.Call("MembershipService", "CreateUser2", ("username", name), ("password", Password), ("email", name + "@example.test")));
            // With no customer given, each user gets a customer named after itself, so users do
            // not share customer-scoped folders.
            customer = customer ?? "Cust" + name;
            Assert.True(Ok(admin.Call(Service, "SetUserCustomer", ("userName", name), ("customerName", customer))).Bool("SetUserCustomerResult"));
            var c = _site.LoggedIn(name, Password);
            // Builds the user's home with My Reports and My Subscriptions; MyReports finds nothing
            // before this.
            Assert.True(Ok(c.Call(Service, "PrepareUserFolders", ("userName", name))).Bool("PrepareUserFoldersResult"));
            // The customer Id is kept for folders scoped to that customer (NewFolder's
            // customerId).
            int id = int.Parse(Ok(c.Call(Service, "GetUserCustomer", ("userName", name), ("bSetDefaultIfMissing", false))).Field("GetUserCustomerResult", "Id"));
            return (name, c, id);
        }

        static List<XElement> Tree(PortalClient c, int? start = null)
        {
            // With a start folder the list holds only that folder and what lies below it, in the
            // order of the full tree (checked in the first test).
            var r = start == null ? c.Call(Service, "GetReports") : c.Call(Service, "GetReports", ("startFolderId", start));
            return Ok(r).Get("GetReportsResult").Elements().ToList();
        }

        static XElement MyReports(PortalClient c, string user)
        {
            var tree = Tree(c);
            // The home is the folder named after the user directly under Users Folders; Single
            // fails if it is missing or repeated.
            var home = tree.Single(i => F(i, "Name") == user && F(i, "ParentId") == "4");
            return tree.Single(i => F(i, "ParentId") == F(home, "Id") && F(i, "Name") == "My Reports");
        }

        static int NewFolder(PortalClient c, int parent, string name, int customerId = 0)
        {
            // folderId 0 creates a folder; an existing id renames it or, with a new parentId,
            // moves it. customerId 0 leaves the folder open to every customer.
            var r = Ok(c.Call(Service, "SaveFolder", ("folderId", 0), ("parentId", parent), ("customerId", customerId), ("folderName", name), ("folderDescription", "")));
            // The result is the folder's id, or -1 when the save is refused.
            return int.Parse(r.Text("SaveFolderResult"));
        }

        /// <summary>
        /// reportId 0 creates a report and an existing id overwrites it; the definition travels as
        /// base64 and isCompressed marks gzip bytes. The raw result is returned so callers can
        /// inspect refusals.
        /// </summary>
        static SoapResult Save(PortalClient c, int folder, string name, byte[] definition, bool compressed = false, int reportId = 0) =>
            c.Call(Service, "SaveReport", ("reportId", reportId), ("folderId", folder), ("configurationId", 1), ("reportName", name),
                ("reportDescription", "about " + name), ("reportDefinition", Convert.ToBase64String(definition)), ("typeID", 2),
                ("hidden", false), ("isDefault", false), ("isCompressed", compressed), ("extension", "xml"));

        static int NewReport(PortalClient c, int folder, string name, string xml = "<Report/>") => int.Parse(Ok(Save(c, folder, name, Encoding.UTF8.GetBytes(xml))).Text("SaveReportResult"));

        [Fact]
        public void Each_user_gets_a_folder_tree_with_own_folders()
        {
            var admin = Admin();
            var a = NewUser(admin);
            var b = NewUser(admin);
            foreach (var u in new[] { a, b })
            {
                var tree = Tree(u.Client);
                // System folders come first in every user's tree.
                Assert.Equal(new[] { "Root", "Public Reports", "Shared Reports", "Users Folders" }, tree.Take(4).Select(i => F(i, "Name")));
                var home = tree.Single(i => F(i, "Name") == u.Name);
                // A home at depth 2 with id 57 would have lineage "/1/4/57/": Root, Users Folders,
                // then the home itself.
                Assert.Equal(("4", "2", "/1/4/" + Id(home) + "/"), (F(home, "ParentId"), F(home, "Depth"), F(home, "Lineage")));
                Assert.Equal(new[] { "My Reports:5", "My Subscriptions:6" }, tree.Where(i => F(i, "ParentId") == F(home, "Id")).Select(i => F(i, "Name") + ":" + F(i, "ScopeId")));
                // Preparing again keeps the folders; a tree from a start folder holds that folder and what is below it.
                Assert.True(Ok(u.Client.Call(Service, "PrepareUserFolders", ("userName", u.Name))).Bool("PrepareUserFoldersResult"));
                // Folders whose lineage starts with the home's lineage are exactly its subtree,
                // and comparing the id sequences also checks that order is kept.
                Assert.Equal(tree.Where(i => F(i, "Lineage").StartsWith(F(home, "Lineage"))).Select(Id), Tree(u.Client, Id(home)).Select(Id));
            }
            // The administrator sees both users' folders.
            var all = Tree(admin).Select(i => F(i, "Name")).ToList();
            Assert.Contains(a.Name, all);
            Assert.Contains(b.Name, all);
            // Mistake: folders for a user who does not exist.
            var wrong = a.Client.Call(Service, "PrepareUserFolders", ("userName", "nobody" + a.Name));
            Assert.False(wrong.Bool("PrepareUserFoldersResult"));
            Assert.Contains("Unknown user", wrong.Text("Message"));
        }

        [Fact]
        public void Folders_are_created_renamed_and_deleted()
        {
            var a = NewUser(Admin());
            int mine = Id(MyReports(a.Client, a.Name));
            int sales = NewFolder(a.Client, mine, "Sales"), stock = NewFolder(a.Client, mine, "Stock");
            int north = NewFolder(a.Client, sales, "North");
            var r = Ok(a.Client.Call(Service, "SaveFolder", ("folderId", stock), ("parentId", mine), ("customerId", 0), ("folderName", "Inventory"), ("folderDescription", "goods")));
            // Renaming keeps the folder's id.
            Assert.Equal(stock, int.Parse(r.Text("SaveFolderResult")));
            var inventory = Tree(a.Client, stock).Single();
            Assert.Equal(("Inventory", "goods"), (F(inventory, "Name"), F(inventory, "Description")));

            // Mistake: a second folder of the same name beside the first.
            var dup = a.Client.Call(Service, "SaveFolder", ("folderId", 0), ("parentId", mine), ("customerId", 0), ("folderName", "sales"), ("folderDescription", ""));
            // "sales" clashes with "Sales", so names are compared without regard to case.
            Assert.Equal("-1", dup.Text("SaveFolderResult"));
            Assert.Contains("already exists", dup.Text("Message"));

            Assert.True(Ok(a.Client.Call(Service, "DeleteFolder", ("folderId", sales))).Bool("DeleteFolderResult"));
            var left = Tree(a.Client, mine).Select(Id).ToList();
            Assert.DoesNotContain(sales, left);
            // Deleting a folder takes its subfolders with it.
            Assert.DoesNotContain(north, left);
            Assert.Contains(stock, left);
        }

        [Fact]
        public void Reports_are_saved_and_read_back_compressed_or_not()
        {
            var a = NewUser(Admin());
            int mine = Id(MyReports(a.Client, a.Name));
            int plain = NewReport(a.Client, mine, "Plain", "<Report name=\"plain\"/>");
            // Definitions saved with isCompressed true are gzip bytes made by Gzip.
            int packed = int.Parse(Ok(Save(a.Client, mine, "Packed", Gzip("<Report name=\"packed\"/>"), true)).Text("SaveReportResult"));

            var attributes = Ok(a.Client.Call(Service, "GetReportAttributes", ("reportId", packed))).Get("GetReportAttributesResult");
            Assert.Equal(("Packed", "true", "true", "about Packed", a.Name), (F(attributes, "Name"), F(attributes, "IsReport"), F(attributes, "IsCompressed"), F(attributes, "Description"), F(attributes, "CreatedBy")));
            Assert.Equal("<Report name=\"plain\"/>", Encoding.UTF8.GetString(Convert.FromBase64String(Ok(a.Client.Call(Service, "GetReportDefinition", ("reportId", plain))).Text("GetReportDefinitionResult"))));
            // Both the plain and the compressed report come back as parsed XML, so compressed
            // definitions are unpacked on the server.
            foreach (var (id, name) in new[] { (plain, "plain"), (packed, "packed") })
                Assert.Equal(name, (string)Ok(a.Client.Call(Service, "GetReportDefinitionAsXml", ("reportId", id))).Get("GetReportDefinitionAsXmlResult").Elements().Single().Attribute("name"));

            // A second save of the same report replaces its contents.
            Assert.Equal(plain.ToString(), Ok(Save(a.Client, mine, "Plain", Encoding.UTF8.GetBytes("<Report name=\"v2\"/>"), false, plain)).Text("SaveReportResult"));
            Assert.Equal("v2", (string)a.Client.Call(Service, "GetReportDefinitionAsXml", ("reportId", plain)).Get("GetReportDefinitionAsXmlResult").Elements().Single().Attribute("name"));

            // A report saved without a definition reads back as none, without an error.
            int empty = int.Parse(Ok(a.Client.Call(Service, "SaveReport", ("reportId", 0), ("folderId", mine), ("configurationId", 1), ("reportName", "Empty"),
                ("reportDescription", ""), ("typeID", 2), ("hidden", false), ("isDefault", false), ("isCompressed", false), ("extension", "xml"))).Text("SaveReportResult"));
            // A report without a definition gives no result element, and Ok confirms that no error
            // message is set.
            Assert.Null(Ok(a.Client.Call(Service, "GetReportDefinition", ("reportId", empty))).Get("GetReportDefinitionResult"));

            // A compressed definition that unpacks past 64 MB is refused.
            Assert.Contains("too large", a.Client.Call(Service, "DecompressReportDefinition", ("reportDefinition", Convert.ToBase64String(Gzip(new string(' ', 65 << 20))))).Text("Message"));

            // Mistake: a browser saves into Public Reports, which only its administrators may fill.
            var refused = Save(a.Client, PublicReports, "Mine", Encoding.UTF8.GetBytes("<Report/>"));
            Assert.Equal("-1", refused.Text("SaveReportResult"));
            Assert.Contains("Insufficient security rights", refused.Text("Message"));
        }

        [Fact]
        public void Reports_are_copied_moved_and_deleted()
        {
            var a = NewUser(Admin());
            int mine = Id(MyReports(a.Client, a.Name));
            int archive = NewFolder(a.Client, mine, "Archive");
            int r1 = NewReport(a.Client, mine, "One"), r2 = NewReport(a.Client, mine, "Two"), r3 = NewReport(a.Client, mine, "Three");

            // CopyReport returns the new report's id; CopyReports returns the new ids
            // comma-separated, in the order of reportIds.
            int c1 = int.Parse(Ok(a.Client.Call(Service, "CopyReport", ("reportId", r1), ("destinationFolderId", archive))).Text("CopyReportResult"));
            var copies = Ok(a.Client.Call(Service, "CopyReports", ("reportIds", Ints(r2, r3)), ("destinationFolderId", archive))).Text("CopyReportsResult").Split(',').Select(int.Parse).ToArray();
            // With no name clash in Archive, copies keep their names.
            Assert.Equal(new[] { "One", "Two", "Three" }, new[] { c1 }.Concat(copies).Select(id => F(Tree(a.Client, id).Single(), "Name")));

            // MoveReport returns the moved report's id; MoveReports returns the moved ids
            // comma-separated.
            Assert.Equal(r1.ToString(), Ok(a.Client.Call(Service, "MoveReport", ("reportId", r1), ("destinationFolderId", mine))).Text("MoveReportResult"));
            int newFolder = NewFolder(a.Client, mine, "Done");
            Assert.Equal($"{r2},{r3}", Ok(a.Client.Call(Service, "MoveReports", ("reportIds", Ints(r2, r3)), ("destinationFolderId", newFolder))).Text("MoveReportsResult"));
            // Sorted, since only membership is being checked.
            Assert.Equal(new[] { r2, r3 }, Tree(a.Client, newFolder).Where(i => F(i, "IsReport") == "true").Select(Id).OrderBy(x => x));

            Assert.True(Ok(a.Client.Call(Service, "DeleteReport", ("reportId", r1))).Bool("DeleteReportResult"));
            Assert.True(Ok(a.Client.Call(Service, "DeleteReports", ("reportIds", Ints(r2, r3)))).Bool("DeleteReportsResult"));
            var left = Tree(a.Client, mine).Select(Id).ToList();
            Assert.Empty(new[] { r1, r2, r3 }.Intersect(left));
            // c1 sits in Archive, which lies below My Reports, so it appears in that subtree.
            Assert.Contains(c1, left);

            // Mistake: a move into a folder that is not there.
            var lost = a.Client.Call(Service, "MoveReport", ("reportId", c1), ("destinationFolderId", -5));
            // A failed MoveReport returns 0, where a refused SaveFolder or SaveReport returns -1.
            Assert.Equal("0", lost.Text("MoveReportResult"));
            Assert.Contains("Destination folder -5 not found", lost.Text("Message"));
            Assert.Contains(c1, Tree(a.Client, mine).Select(Id));
        }

        [Fact]
        public void Rights_follow_user_customer_scope_and_system_rules()
        {
            var admin = Admin();
            var a = NewUser(admin);
            var b = NewUser(admin);
            var bTree = Tree(b.Client).Select(i => F(i, "Name")).ToList();
            Assert.DoesNotContain(a.Name, bTree);

            // A folder of A's customer in Shared Reports is hidden from B, a folder for every customer is not.
            int ours = NewFolder(a.Client, SharedReports, "Ours" + a.Name, a.CustomerId);
            int everyone = NewFolder(a.Client, SharedReports, "All" + a.Name);
            var seen = Tree(b.Client, SharedReports).Select(Id).ToList();
            Assert.DoesNotContain(ours, seen);
            Assert.Contains(everyone, seen);
            // Asking for a hidden folder gives an empty result rather than an error.
            Assert.Equal("", b.Client.Call(Service, "GetReports", ("startFolderId", ours)).Get("GetReportsResult").Value);

            // In Shared Reports everyone may add; only the creator may change or delete.
            int shared = NewReport(a.Client, everyone, "Shared");
            // Joins five 0/1 flags in the order Create, Read, Update, Delete, Owner; "01111" means
            // everything except Create, "01000" read only.
            string Rights(PortalClient c, int id) { var i = Ok(c.Call(Service, "GetReportAttributes", ("reportId", id))).Get("GetReportAttributesResult"); return string.Concat(new[] { "Create", "Read", "Update", "Delete", "Owner" }.Select(f => F(i, f))); }
            Assert.Equal("01111", Rights(a.Client, shared));
            Assert.Equal("01000", Rights(b.Client, shared));
            // B overwriting A's shared report is refused, while B may still add a report beside
            // it.
            Assert.Contains("Insufficient security rights", Save(b.Client, everyone, "Shared", new byte[] { 60, 97, 47, 62 }, false, shared).Text("Message"));
            Assert.True(NewReport(b.Client, everyone, "From B") > 0);

            // A private report can be read by its user and the administrator only.
            int secret = NewReport(a.Client, Id(MyReports(a.Client, a.Name)), "Secret");
            // B's read of a private report yields no definition rather than a fault; Ok confirms
            // the Message is empty.
            Assert.Null(Ok(b.Client.Call(Service, "GetReportDefinition", ("reportId", secret))).Get("GetReportDefinitionResult"));
            // Nor does another user delete A's reports or folders.
            Assert.False(b.Client.Call(Service, "DeleteReport", ("reportId", secret)).Bool("DeleteReportResult"));
            Assert.False(b.Client.Call(Service, "DeleteReports", ("reportIds", Ints(shared, secret))).Bool("DeleteReportsResult"));
            Assert.False(b.Client.Call(Service, "DeleteFolder", ("folderId", everyone)).Bool("DeleteFolderResult"));
            Assert.Contains(shared, Tree(a.Client, everyone).Select(Id));
            Assert.NotNull(Ok(admin.Call(Service, "GetReportDefinition", ("reportId", secret))).Get("GetReportDefinitionResult"));

            // Public Reports: read only for browsers; system folders stay even for the administrator.
            var pub = Tree(a.Client, PublicReports).First();
            // The first item of a subtree is the start folder itself, here Public Reports.
            Assert.Equal(("0", "1"), (F(pub, "Create"), F(pub, "Read")));
            var sys = Tree(admin, SharedReports).First();
            // The administrator may add to Shared Reports but not change or delete it.
            Assert.Equal(("1", "0", "0"), (F(sys, "Create"), F(sys, "Update"), F(sys, "Delete")));
            var del = admin.Call(Service, "DeleteFolder", ("folderId", SharedReports));
            Assert.False(del.Bool("DeleteFolderResult"));
            Assert.Contains("cannot be deleted", del.Text("Message"));
        }

        [Fact]
        public void Moving_a_folder_carries_lineage_and_depth_below_it()
        {
            var a = NewUser(Admin());
            var mine = MyReports(a.Client, a.Name);
            int p = NewFolder(a.Client, Id(mine), "P"), q = NewFolder(a.Client, Id(mine), "Q");
            int report = NewReport(a.Client, q, "In Q");
            var qItem = Tree(a.Client, q).First();
            // Depth counts from Root at 0: Users Folders 1, home 2, My Reports 3, Q 4.
            Assert.Equal((F(mine, "Lineage") + q + "/", 4), (F(qItem, "Lineage"), int.Parse(F(qItem, "Depth"))));

            // SaveFolder with Q's id and P as the new parent moves Q under P.
            Ok(a.Client.Call(Service, "SaveFolder", ("folderId", q), ("parentId", p), ("customerId", 0), ("folderName", "Q"), ("folderDescription", "")));
            var moved = Tree(a.Client, q).ToDictionary(Id);
            string expected = F(mine, "Lineage") + p + "/" + q + "/";
            Assert.Equal((expected, 5, p.ToString()), (F(moved[q], "Lineage"), int.Parse(F(moved[q], "Depth")), F(moved[q], "ParentId")));
            // Reports carry lineage and depth too, and the move rewrites them for everything below
            // Q.
            Assert.Equal((expected + report + "/", 6), (F(moved[report], "Lineage"), int.Parse(F(moved[report], "Depth"))));

            // Q now lies below P, so making Q P's parent would form a loop.
            var loop = a.Client.Call(Service, "SaveFolder", ("folderId", p), ("parentId", q), ("customerId", 0), ("folderName", "P"), ("folderDescription", ""));
            Assert.Equal("-1", loop.Text("SaveFolderResult"));
            Assert.Contains("cannot be moved into itself", loop.Text("Message"));
        }

        [Fact]
        public void Copies_get_free_names_and_moves_are_all_or_none()
        {
            var admin = Admin();
            var a = NewUser(admin);
            var b = NewUser(admin);
            int mine = Id(MyReports(a.Client, a.Name)), other = NewFolder(a.Client, mine, "Other");
            int one = NewReport(a.Client, mine, "One"), two = NewReport(a.Client, mine, "Two");
            NewReport(a.Client, other, "Two");

            // Copying One twice into its own folder gives "Copy of One" and then "Copy of Copy of
            // One", so each copy gets a name that is still free.
            var copies = Ok(a.Client.Call(Service, "CopyReports", ("reportIds", Ints(one, one)), ("destinationFolderId", mine))).Text("CopyReportsResult").Split(',').Select(int.Parse);
            Assert.Equal(new[] { "Copy of One", "Copy of Copy of One" }, copies.Select(id => F(Tree(a.Client, id).Single(), "Name")));
            var copy = Tree(a.Client, copies.First()).Single();
            // A copy is not a default report, and its creator is the user who copied it.
            Assert.Equal(("false", a.Name), (F(copy, "IsDefault"), F(copy, "CreatedBy")));

            // "Two" is taken in Other: nothing moves, not even "One".
            var clash = a.Client.Call(Service, "MoveReports", ("reportIds", Ints(one, two)), ("destinationFolderId", other));
            Assert.Equal("", clash.Text("MoveReportsResult"));
            Assert.Contains("already exists", clash.Text("Message"));
            // One still has My Reports as its parent.
            Assert.Equal(mine.ToString(), F(Tree(a.Client, one).Single(), "ParentId"));

            // Another user can neither copy a private report nor copy into a private folder.
            Assert.Contains("Insufficient security rights", b.Client.Call(Service, "CopyReport", ("reportId", one), ("destinationFolderId", Id(MyReports(b.Client, b.Name)))).Text("Message"));
            // B's report in Shared Reports is readable, but A's My Reports does not accept B's
            // copy.
            Assert.Contains("Insufficient security rights", b.Client.Call(Service, "CopyReports", ("reportIds", Ints(NewReport(b.Client, SharedReports, "Open" + b.Name))), ("destinationFolderId", mine)).Text("Message"));
        }
    }
}
