/*
 * Drives the settings editor page through WebForms postbacks and drives the save handler through
 * raw HTTP posts, all against a site shared by the whole test collection. Each postback is built
 * from the PageResult the previous request returned, and the helpers read postback targets, row
 * keys and shown values out of that page's HTML with regular expressions. The tests that change
 * the settings file or create new files restore or delete them in finally blocks, because the
 * other tests read the same site folder.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace BIPortal.Tests
{
    /// <summary>Admin/EditAppSettings.aspx (XmlEditGrid over ClientBin/SilverlightBI.xap.xml) and
    /// Admin/SaveAppConfigs.ashx (SaveAppConfigsHttpHandler).</summary>
    [Collection("BIPortal site")]
    public class AppSettingsEditorTests
    {
        const string Editor = "Admin/EditAppSettings.aspx";
        /// <summary>
        /// The key/value elements of the settings file, and of the service's result, live in this
        /// namespace, so every element lookup prefixes its names with A.
        /// </summary>
        static readonly XNamespace A = "http://schemas.microsoft.com/2003/10/Serialization/Arrays";
        readonly SiteFixture _site;
        public AppSettingsEditorTests(SiteFixture site) { _site = site; }

        string SettingsFile => Path.Combine(_site.SitePath, "ClientBin", "SilverlightBI.xap.xml");

        /// <summary>
        /// Returns the first __doPostBack argument of the anchor whose text is exactly linkText,
        /// with its quotes HTML-encoded as &amp;#39;; the capture stops at the next '&amp;'. When
        /// no anchor matches, the result is "", and the postback then carries an empty event
        /// target.
        /// </summary>
        static string Target(PageResult page, string linkText) =>
            Regex.Match(page.Body, @"__doPostBack\(&#39;([^&]+)&#39;,&#39;&#39;\)"">" + Regex.Escape(linkText) + "</a>").Groups[1].Value;

        /// <summary>
        /// Matches the row whose first cell is the key and returns the target of the first link in
        /// its third cell, the row's edit link. The key is not escaped, so it must be plain word
        /// text, as every key here is.
        /// </summary>
        static string EditTarget(PageResult page, string key) =>
            Regex.Match(page.Body, "<td>" + key + @"</td><td>[^<]*</td><td><a href=""javascript:__doPostBack\(&#39;([^&]+)&#39;").Groups[1].Value;

        /// <summary>
        /// Gives the first cell of each row that has a value cell followed by a link cell, in page
        /// order; the sorting test compares these against each other.
        /// </summary>
        static string[] Keys(PageResult page) =>
            Regex.Matches(page.Body, @"<td>(\w+)</td><td>[^<]*</td><td><a").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();

        /// <summary>
        /// HTML-decodes the value cell, so "&amp;amp;" reads back as "&amp;".
        /// </summary>
        static string Shown(PageResult page, string key) =>
            WebUtility.HtmlDecode(Regex.Match(page.Body, "<td>" + key + "</td><td>([^<]*)</td>").Groups[1].Value);

        /// <summary>
        /// Posts the page back as though the link with the given target had been clicked, and
        /// asserts 200 so a failed postback stops the test at the step that caused it.
        /// </summary>
        PageResult Click(PortalClient c, PageResult page, string target, Dictionary<string, string> fields = null)
        {
            // The caller's fields are copied, so their dictionary is left unchanged; a caller
            // field named __EVENTTARGET would make the initializer's Add throw.
            var form = new Dictionary<string, string>(fields ?? new Dictionary<string, string>()) { { "__EVENTTARGET", target } };
            var r = c.PostBack(Editor, page, form);
            Assert.Equal(200, r.Status);
            return r;
        }

        [Fact]
        public void Two_settings_are_edited_saved_and_read_back()
        {
            var admin = _site.LoggedIn(SiteFixture.AdminUser, SiteFixture.AdminPassword);
            // The original text is kept so that the finally block can restore it even when an
            // assert fails.
            string original = File.ReadAllText(SettingsFile);
            try
            {
                var page = admin.Page(Editor);
                page = Click(admin, page, Target(page, "1"));       // the group of Theme, Language, PageSize
                foreach (var (key, value) in new[] { ("Theme", "Dark"), ("PageSize", "75") })
                {
                    page = Click(admin, page, EditTarget(page, key));
                    // The edit postback shows the value box; its generated name is read from that
                    // page, so the regex depends on the type, value, name attribute order.
                    string box = Regex.Match(page.Body, @"<input type=""text"" value=""[^""]*"" name=""([^""]+)""").Groups[1].Value;
                    page = Click(admin, page, Target(page, "Update"), new Dictionary<string, string> { { box, value } });
                }

                // The file on disk, the editor opened afresh and the client settings all hold the new values.
                var file = XElement.Load(SettingsFile);
                // Single throws when a key is missing or appears twice, so this also checks that
                // the save kept each key exactly once.
                string Value(string key) => file.Descendants(A + "KeyValueOfstringstring").Single(e => (string)e.Element(A + "Key") == key).Element(A + "Value").Value;
                // The two keys that were not edited are checked as well, so a save that dropped or
                // changed other entries fails here.
                Assert.Equal(("Dark", "75", "en-US", "SQLServer"), (Value("Theme"), Value("PageSize"), Value("Language"), Value("ReportsStorage")));
                var again = admin.Page(Editor);
                again = Click(admin, again, Target(again, "1"));
                Assert.Equal(("Dark", "75"), (Shown(again, "Theme"), Shown(again, "PageSize")));
                // The settings are asked for on behalf of demo, a different user from the admin
                // who edited them.
                var settings = admin.Call("MembershipService", "GetUserAppSettings", ("username", "demo")).Get("GetUserAppSettingsResult");
                Assert.Contains(settings.Descendants(A + "KeyValueOfstringstring"), e => (string)e.Element(A + "Key") == "Theme" && (string)e.Element(A + "Value") == "Dark");
            }
            finally
            {
                File.WriteAllText(SettingsFile, original);
            }
        }

        [Fact]
        public void Key_header_cycles_ascending_descending_and_file_order()
        {
            var admin = _site.LoggedIn(SiteFixture.AdminUser, SiteFixture.AdminPassword);
            var page = admin.Page(Editor);
            // The order rows have on first load, before any sort click.
            string[] fileOrder = Keys(page);
            page = Click(admin, page, Target(page, "Key"));
            // The three clicks go ascending, then descending, then back to the file order: a
            // three-state cycle. The ascending and descending orders are compared
            // case-insensitively.
            Assert.Equal(fileOrder.OrderBy(k => k, System.StringComparer.OrdinalIgnoreCase), Keys(page));
            page = Click(admin, page, Target(page, "Key"));
            Assert.Equal(fileOrder.OrderByDescending(k => k, System.StringComparer.OrdinalIgnoreCase), Keys(page));
            page = Click(admin, page, Target(page, "Key"));
            Assert.Equal(fileOrder, Keys(page));
        }

        [Fact]
        public void Back_link_returns_to_the_site_root()
        {
            var admin = _site.LoggedIn(SiteFixture.AdminUser, SiteFixture.AdminPassword);
            var page = admin.Page(Editor);
            // The back link's target is posted by its id, not found through its text; a redirect
            // to "/" is expected rather than a page.
            var r = admin.PostBack(Editor, page, new Dictionary<string, string> { { "__EVENTTARGET", "LinkButton1" } });
            Assert.Equal((302, "/"), (r.Status, r.Location));
        }

        /// <summary>
        /// Sends the client's cookies so the handler sees its login. With auto-redirect off, a
        /// redirect to the login page comes back as 302. An error status throws WebException, and
        /// its response is returned so that status and body can still be asserted.
        /// </summary>
        static HttpWebResponse PostFile(PortalClient c, string query, byte[] body)
        {
            var request = (HttpWebRequest)WebRequest.Create(c.BaseUrl + "Admin/SaveAppConfigs.ashx" + query);
            request.Method = "POST";
            request.CookieContainer = c.Cookies;
            request.AllowAutoRedirect = false;
            using (var s = request.GetRequestStream()) s.Write(body, 0, body.Length);
            try { return (HttpWebResponse)request.GetResponse(); }
            catch (WebException e) when (e.Response != null) { return (HttpWebResponse)e.Response; }
        }

        /// <summary>
        /// Reads the body and then disposes the response.
        /// </summary>
        static string Text(HttpWebResponse r) { using (r) using (var reader = new StreamReader(r.GetResponseStream())) return reader.ReadToEnd(); }

        [Fact]
        public void Settings_handler_saves_a_posted_gzip_file_indented()
        {
            var admin = _site.LoggedIn(SiteFixture.AdminUser, SiteFixture.AdminPassword);
            // A fresh name for each run, so that files from earlier runs cannot match.
            string name = SiteFixture.NewUserName("saved") + ".xap.xml";
            string path = Path.Combine(_site.SitePath, "ClientBin", "AppSettings", name);
            var zipped = new MemoryStream();
            // leaveOpen keeps zipped usable after the gzip stream is disposed, and that disposal
            // writes the gzip trailer.
            using (var gz = new GZipStream(zipped, CompressionMode.Compress, true))
            {
                byte[] xml = Encoding.UTF8.GetBytes("<ArrayOfKeyValueOfstringstring xmlns=\"" + A.NamespaceName + "\"><KeyValueOfstringstring><Key>Theme</Key><Value>Blue</Value></KeyValueOfstringstring></ArrayOfKeyValueOfstringstring>");
                gz.Write(xml, 0, xml.Length);
            }
            try
            {
                var r = PostFile(admin, "?file=~/ClientBin/AppSettings/" + name + "&compressed=1", zipped.ToArray());
                Assert.Equal(HttpStatusCode.OK, r.StatusCode);
                // A successful save answers with an empty body.
                Assert.Equal("", Text(r));
                string saved = File.ReadAllText(path);
                // Line endings are normalized so the two- and four-space indentation check holds
                // on either platform.
                Assert.Contains("\n  <KeyValueOfstringstring>\n    <Key>Theme</Key>", saved.Replace("\r\n", "\n"));
                Assert.Equal("Blue", XElement.Parse(saved).Descendants(A + "Value").Single().Value);

                // Without a file parameter, only the body's message is checked, not the status.
                Assert.Equal("No destination file specified.", Text(PostFile(admin, "", zipped.ToArray())));
                string page = Path.Combine(_site.SitePath, "Default.aspx"), before = File.ReadAllText(page);
                // A destination outside ClientBin is refused, and Default.aspx is compared before
                // and after to show nothing was written.
                Assert.Equal("The destination file must be under ClientBin.", Text(PostFile(admin, "?file=~/Default.aspx&compressed=1", zipped.ToArray())));
                Assert.Equal(before, File.ReadAllText(page));
            }
            finally
            {
                // File.Delete does not throw when the file is absent, so this is harmless if the
                // save failed.
                File.Delete(path);
            }
        }

        [Fact]
        public void Settings_handler_is_closed_to_non_administrators()
        {
            string name = SiteFixture.NewUserName("refused") + ".xml";
            var demo = _site.LoggedIn("demo", "demo#pass1");
            // An anonymous client and a logged-in non-admin user are both redirected to the login
            // page.
            foreach (var c in new[] { _site.NewClient(), demo })
            {
                var r = PostFile(c, "?file=~/ClientBin/AppSettings/" + name, Encoding.UTF8.GetBytes("<a/>"));
                Assert.Equal(HttpStatusCode.Found, r.StatusCode);
                Assert.Contains("Admin/Login.aspx", r.Headers["Location"]);
                r.Dispose();
            }
            // Neither post may have written the file.
            Assert.False(File.Exists(Path.Combine(_site.SitePath, "ClientBin", "AppSettings", name)));
        }
    }
}
