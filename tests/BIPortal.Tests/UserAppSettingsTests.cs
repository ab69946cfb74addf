/*
 * Tests that the settings GetUserAppSettings returns are the site settings with a customer file, a
 * role file and a user file laid over them. WriteSettings saves each layer as a nested key/value
 * XML file under the site's ClientBin/AppSettings folder. Setting reads one value back out of the
 * merged document the service returns. The first fact creates a user with a customer and two
 * roles, then writes the three layers before asking for the merged result. The second fact checks
 * that a user who does not exist gets no document at all.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace BIPortal.Tests
{
    /// <summary>MembershipService.GetUserAppSettings: the client settings merged from the site file
    /// and the customer, role and user files under ClientBin/AppSettings.</summary>
    [Collection("BIPortal site")]
    public class UserAppSettingsTests
    {
        /// <summary>
        /// Every element that is written or read lives in this namespace, so a merged answer in any
        /// other namespace makes Setting return null.
        /// </summary>
        static readonly XNamespace A = "http://schemas.microsoft.com/2003/10/Serialization/Arrays";
        readonly SiteFixture _site;
        public UserAppSettingsTests(SiteFixture site) { _site = site; }

        /// <summary>
        /// Settings are grouped by their int group, and each group becomes one outer entry whose
        /// Value holds its string pairs. For example, (1, Theme), (7, MapProvider) and (1,
        /// PageSize) give two outer entries, keyed 1 and 7.
        /// </summary>
        void WriteSettings(string folder, params (int Group, string Key, string Value)[] settings)
        {
            var root = new XElement(A + "ArrayOfKeyValueOfintArrayOfKeyValueOfstringstringty7Ep6D1",
                settings.GroupBy(s => s.Group).Select(g => new XElement(A + "KeyValueOfintArrayOfKeyValueOfstringstringty7Ep6D1",
                    new XElement(A + "Key", g.Key),
                    new XElement(A + "Value", g.Select(s => new XElement(A + "KeyValueOfstringstring", new XElement(A + "Key", s.Key), new XElement(A + "Value", s.Value)))))));
            // The folder is relative, for example Customers/<customer name>, so the path alone
            // decides which layer the file belongs to.
            string dir = Path.Combine(_site.SitePath, "ClientBin", "AppSettings", folder);
            Directory.CreateDirectory(dir);
            root.Save(Path.Combine(dir, "SilverlightBI.xap.xml"));
        }

        /// <summary>
        /// Collects the pairs of every group entry keyed by group and picks the one named key.
        /// SingleOrDefault gives null when the key is absent and throws if a merge left the key
        /// twice.
        /// </summary>
        static string Setting(XElement doc, int group, string key) =>
            doc.Descendants(A + "KeyValueOfintArrayOfKeyValueOfstringstringty7Ep6D1").Where(g => (int)g.Element(A + "Key") == group)
               .SelectMany(g => g.Element(A + "Value").Elements(A + "KeyValueOfstringstring"))
               .Where(s => (string)s.Element(A + "Key") == key).Select(s => (string)s.Element(A + "Value")).SingleOrDefault();

        [Fact]
        public void Customer_role_and_user_files_are_merged_over_the_site_settings()
        {
            var admin = _site.LoggedIn(SiteFixture.AdminUser, SiteFixture.AdminPassword);
            string user = SiteFixture.NewUserName("as"), customer = SiteFixture.NewUserName("Contoso");
            // Only the second role, Public Reports Administrators, gets a role file below, so the
            // first role adds nothing to the merge.
            var created = admin.Call("MembershipService", "CreateUser5",
                ("user", new XElement("u", new XElement("UserName", user), new XElement("Email", user + "@example.test"), new XElement("Comment", ""), new XElement("IsApproved", "true"))),
                ("password", "pass#word1"), ("roles", new[] { "BI Portal Browsers", "Public Reports Administrators" }), ("customerName", customer));
            Assert.Equal(user, created.Field("CreateUser5Result", "UserName"));

            // The files are written only after the user and customer exist, and before the
            // settings are read.
            WriteSettings(Path.Combine("Customers", customer), (1, "Theme", "Contoso"), (7, "MapProvider", "Shapes"));
            WriteSettings(Path.Combine("Roles", "Public Reports Administrators"), (1, "PageSize", "100"));
            WriteSettings(Path.Combine("Users", user), (1, "Language", "fr-FR"), (7, "MapZoom", "4"));

            var r = admin.Call("MembershipService", "GetUserAppSettings", ("username", user));
            // An empty Message is how the call reports that it succeeded.
            Assert.Equal("", r.Text("Message"));
            var doc = r.Get("GetUserAppSettingsResult");
            // ReportsStorage is in none of the written files, so it can only have come from the
            // site file.
            Assert.Equal("SQLServer", Setting(doc, 0, "ReportsStorage"));   // site file
            Assert.Equal("Contoso", Setting(doc, 1, "Theme"));              // customer over site
            Assert.Equal("100", Setting(doc, 1, "PageSize"));               // role over site
            Assert.Equal("fr-FR", Setting(doc, 1, "Language"));             // user over site
            // Group 7 is written by both the customer and the user files, so finding both keys
            // shows that a group is merged key by key rather than replaced.
            Assert.Equal("Shapes", Setting(doc, 7, "MapProvider"));         // new group from the customer
            Assert.Equal("4", Setting(doc, 7, "MapZoom"));                  // added to it by the user

            // Another user of no customer sees the site value.
            var plain = admin.Call("MembershipService", "GetUserAppSettings", ("username", "demo")).Get("GetUserAppSettingsResult");
            // The site's Theme is Default, so this shows the customer's Theme stayed with that
            // customer's user.
            Assert.Equal("Default", Setting(plain, 1, "Theme"));
        }

        [Fact]
        public void Unknown_user_gets_no_settings()
        {
            var admin = _site.LoggedIn(SiteFixture.AdminUser, SiteFixture.AdminPassword);
            var r = admin.Call("MembershipService", "GetUserAppSettings", ("username", SiteFixture.NewUserName("nobody")));
            // The result is null, not an empty document.
            Assert.Null(r.Get("GetUserAppSettingsResult"));
        }
    }
}
