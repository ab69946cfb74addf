/*
 * For each host page, fetches the page anonymously and takes the xap path from the plugin's source
 * parameter. It downloads that xap and, where the case asks for it, the settings XML beside it. It
 * then opens the xap as a zip archive and checks two things: AppManifest.xaml names the app as its
 * entry point, and each AssemblyPart's file is present and holds an assembly with the name the
 * manifest gives.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml.Linq;
using Xunit;

namespace BIPortal.Tests
{
    /// <summary>The site's host pages and the Silverlight applications they host (ClientBin/*.xap), with the
    /// settings beside the xap that their App reads.</summary>
    [Collection("BIPortal site")]
    public class SilverlightClientTests
    {
        readonly SiteFixture _site;
        public SilverlightClientTests(SiteFixture site) { _site = site; }

        /// <summary>
        /// An empty path requests the site root; the last argument turns the settings check off for
        /// the maps application.
        /// </summary>
        [Theory]
        [InlineData("", "SilverlightBI", true)]
        [InlineData("BICompanion.html", "BICompanion", true)]
        [InlineData("SysaBexCompanion.html", "SysaBexCompanion", true)]
        [InlineData("SilverlightMaps.html", "SilverlightMaps", false)]
        public async Task Host_page_hosts_the_xap_that_holds_its_manifest_and_the_assemblies_it_names(string path, string app, bool settings)
        {
            var page = _site.NewClient().Page(path);
            Assert.Equal(200, page.Status);
            Assert.Contains("application/x-silverlight-2", page.Body);
            // If the parameter is missing, Groups[1].Value is empty and the next assertion fails.
            string source = Regex.Match(page.Body, "<param name=\"source\" value=\"([^\"]+)\"").Groups[1].Value;
            Assert.Equal("ClientBin/" + app + ".xap", source);

            byte[] xap;
            using (var http = new HttpClient())
            {
                xap = await http.GetByteArrayAsync(_site.BaseUrl + source);
                if (settings)
                {
                    // The settings beside the xap name the site's own XMLA gateway.
                    XNamespace a = "http://schemas.microsoft.com/2003/10/Serialization/Arrays";
                    // The settings are a serialized string dictionary in which each pair is a
                    // KeyValueOfstringstring element with Key and Value in the Arrays namespace.
                    var keys = XDocument.Parse(await http.GetStringAsync(_site.BaseUrl + source + ".xml")).Descendants(a + "KeyValueOfstringstring");
                    // Single also fails when XmlaServer is missing or given twice.
                    Assert.Equal(_site.BaseUrl + "XmlaWebService/XmlaWebService.aspx", keys.Single(k => (string)k.Element(a + "Key") == "XmlaServer").Element(a + "Value").Value);
                }
            }
            // The downloaded bytes are wrapped in a MemoryStream so ZipArchive can read the
            // archive from memory.
            using (var zip = new ZipArchive(new MemoryStream(xap)))
            {
                XElement manifest;
                // GetEntry returns null for a missing manifest, which makes Open throw.
                using (var s = zip.GetEntry("AppManifest.xaml").Open())
                    manifest = XDocument.Load(s).Root;
                XNamespace ns = "http://schemas.microsoft.com/client/2007/deployment", x = "http://schemas.microsoft.com/winfx/2006/xaml";
                Assert.Equal(app, (string)manifest.Attribute("EntryPointAssembly"));
                Assert.Equal(app + ".App", (string)manifest.Attribute("EntryPointType"));
                var parts = manifest.Descendants(ns + "AssemblyPart").ToList();
                // The entry-point assembly must itself be one of the listed parts.
                Assert.Contains(parts, p => (string)p.Attribute(x + "Name") == app);
                foreach (var part in parts)
                {
                    var entry = zip.GetEntry((string)part.Attribute("Source"));
                    Assert.NotNull(entry);
                    // GetAssemblyName reads from a file path, hence the temporary copy, which
                    // finally removes even when an assertion fails.
                    string file = Path.GetTempFileName();
                    try
                    {
                        entry.ExtractToFile(file, true);
                        // Only the simple name is compared, not the version or key.
                        Assert.Equal((string)part.Attribute(x + "Name"), AssemblyName.GetAssemblyName(file).Name);
                    }
                    finally { File.Delete(file); }
                }
            }
        }
    }
}
