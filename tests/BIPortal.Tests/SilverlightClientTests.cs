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
    /// <summary>The site's root page and the Silverlight application it hosts (ClientBin/SilverlightBI.xap).</summary>
    [Collection("BIPortal site")]
    public class SilverlightClientTests
    {
        readonly SiteFixture _site;
        public SilverlightClientTests(SiteFixture site) { _site = site; }

        [Fact]
        public async Task Root_page_hosts_the_xap_that_holds_its_manifest_and_the_assemblies_it_names()
        {
            var page = _site.NewClient().Page("");
            Assert.Equal(200, page.Status);
            Assert.Contains("application/x-silverlight-2", page.Body);
            string source = Regex.Match(page.Body, "<param name=\"source\" value=\"([^\"]+)\"").Groups[1].Value;
            Assert.Equal("ClientBin/SilverlightBI.xap", source);

            byte[] xap;
            using (var http = new HttpClient())
                xap = await http.GetByteArrayAsync(_site.BaseUrl + source);
            using (var zip = new ZipArchive(new MemoryStream(xap)))
            {
                XElement manifest;
                using (var s = zip.GetEntry("AppManifest.xaml").Open())
                    manifest = XDocument.Load(s).Root;
                XNamespace ns = "http://schemas.microsoft.com/client/2007/deployment", x = "http://schemas.microsoft.com/winfx/2006/xaml";
                Assert.Equal("SilverlightBI", (string)manifest.Attribute("EntryPointAssembly"));
                Assert.Equal("SilverlightBI.App", (string)manifest.Attribute("EntryPointType"));
                var parts = manifest.Descendants(ns + "AssemblyPart").ToList();
                Assert.Contains(parts, p => (string)p.Attribute(x + "Name") == "SilverlightBI");
                foreach (var part in parts)
                {
                    var entry = zip.GetEntry((string)part.Attribute("Source"));
                    Assert.NotNull(entry);
                    string file = Path.GetTempFileName();
                    try
                    {
                        entry.ExtractToFile(file, true);
                        Assert.Equal((string)part.Attribute(x + "Name"), AssemblyName.GetAssemblyName(file).Name);
                    }
                    finally { File.Delete(file); }
                }
            }
        }
    }
}
