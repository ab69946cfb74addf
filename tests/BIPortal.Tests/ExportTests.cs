/*
 * Posts forms anonymously to the export pages and checks the raw bytes that come back. The Excel
 * bodies are decoded as UTF-8 after their byte-order mark is asserted. The PDF body is written to
 * a temporary file, and the pdftotext and pdfimages programs are run on it to check its pages,
 * text and images, so those programs must be on the PATH.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using Xunit;

namespace BIPortal.Tests
{
    /// <summary>Excel.aspx (posted HTML, gzip'd and base64, or CSV as .xls) and PDF.aspx (posted
    /// table through Helpers.PdfExport), read back with poppler's pdftotext and pdfimages.</summary>
    [Collection("BIPortal site")]
    public class ExportTests
    {
        // A 32x24 PNG of two colours.
        const string Png = "iVBORw0KGgoAAAANSUhEUgAAACAAAAAYCAIAAAAUMWhjAAAAJklEQVR42mM4YVNBEhIhETGMWjBqwagFoxaMWjBqwagFoxYMDQsA7FtmLsh8oJYAAAAASUVORK5CYII=";
        readonly SiteFixture _site;
        public ExportTests(SiteFixture site) { _site = site; }

        (WebHeaderCollection Headers, byte[] Body) Post(string path, Dictionary<string, string> form)
        {
            // No cookie container is set, so every post here is anonymous. A non-success status
            // makes GetResponse throw WebException, and the oversize check relies on that.
            var request = (HttpWebRequest)WebRequest.Create(_site.BaseUrl + path);
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            // Values are URL-encoded; the keys are plain words and are sent as they are.
            byte[] data = Encoding.UTF8.GetBytes(string.Join("&", form.Select(f => f.Key + "=" + WebUtility.UrlEncode(f.Value))));
            using (var s = request.GetRequestStream()) s.Write(data, 0, data.Length);
            using (var response = (HttpWebResponse)request.GetResponse())
            using (var body = new MemoryStream())
            {
                Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                response.GetResponseStream().CopyTo(body);
                return (response.Headers, body.ToArray());
            }
        }

        static string Utf8WithBom(byte[] body)
        {
            // Checks that the first three bytes are the UTF-8 preamble before skipping them; a
            // shorter body fails here instead of in GetString.
            Assert.Equal(Encoding.UTF8.GetPreamble(), body.Take(3));
            return Encoding.UTF8.GetString(body, 3, body.Length - 3);
        }

        [Fact]
        public void Excel_export_of_csv()
        {
            string csv = "Region,Amount\nNorth,10\nSouth,20";
            // With exportdata "0", the CSV comes back unchanged behind the mark.
            var r = Post("Excel.aspx", new Dictionary<string, string> { { "data", csv }, { "reportname", "Sales" }, { "exportdata", "0" } });
            Assert.Equal("Application/vnd.excel", r.Headers["Content-Type"]);
            Assert.Equal("attachment; filename=Sales.xls", r.Headers["Content-Disposition"]);
            Assert.Equal(csv, Utf8WithBom(r.Body));
        }

        [Fact]
        public void Excel_export_of_gzip_base64_html()
        {
            // The non-ASCII letter checks that UTF-8 survives the gzip and base64 round trip.
            string table = "<table><tr><td>Nörth</td><td>10</td></tr></table>";
            var zipped = new MemoryStream();
            using (var gz = new GZipStream(zipped, CompressionMode.Compress, true))
            {
                byte[] bytes = Encoding.UTF8.GetBytes(table);
                gz.Write(bytes, 0, bytes.Length);
            }
            // The client's base64 alphabet: '-', '_' and ',' for '+', '/' and '='.
            string data = Convert.ToBase64String(zipped.ToArray()).Replace('+', '-').Replace('/', '_').Replace('=', ',');
            var r = Post("Excel.aspx", new Dictionary<string, string> { { "data", data } });
            Assert.Equal("attachment; filename=Excel.xls", r.Headers["Content-Disposition"]);
            string html = Utf8WithBom(r.Body);
            Assert.StartsWith("<html xmlns:v=\"urn:schemas-microsoft-com:vml\">", html);
            Assert.Contains("<BODY>" + table + "</BODY></HTML>", html);

            // data that unpacks to more than an export may hold (64 MB) is refused
            zipped = new MemoryStream();
            using (var gz = new GZipStream(zipped, CompressionMode.Compress, true))
                gz.Write(new byte[65 << 20], 0, 65 << 20);
            data = Convert.ToBase64String(zipped.ToArray()).Replace('+', '-').Replace('/', '_').Replace('=', ',');
            // The refusal arrives as a non-success status, so Post throws, and the message is read
            // from the error response.
            var e = Assert.Throws<WebException>(() => Post("Excel.aspx", new Dictionary<string, string> { { "data", data } }));
            using (var reader = new StreamReader(e.Response.GetResponseStream()))
                Assert.Contains("The export is too large.", reader.ReadToEnd());
        }

        static string Run(string program, string args)
        {
            var psi = new ProcessStartInfo(program, args) { UseShellExecute = false, RedirectStandardOutput = true };
            using (var p = Process.Start(psi))
            {
                // Standard output is read to its end before WaitForExit, so a long output cannot
                // stall the child on a full pipe; a nonzero exit fails the test.
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                Assert.Equal(0, p.ExitCode);
                return output;
            }
        }

        [Fact]
        public void Pdf_of_a_two_page_table_with_and_without_its_image()
        {
            // One header line and 80 tab-separated rows, where row i has amount i*10, so the last
            // row reads "Region 80 … 800".
            string data = string.Join("\n", new[] { "Region\tProduct\tAmount" }.Concat(Enumerable.Range(1, 80).Select(i => "Region " + i + "\tProduct " + i + "\t" + i * 10)));
            foreach (bool withImage in new[] { false, true })
            {
                var form = new Dictionary<string, string>
                {
                    { "reportname", "Sales" }, { "reportdesc", "Sales by region" }, { "filter", "Year = 2025" }, { "data", data },
                    { "columnswidths", "2,2,1" }, { "includeimage", withImage ? "1" : "0" }, { "image", Png }, { "ismap", "0" },
                };
                var r = Post("PDF.aspx", form);
                Assert.Equal("application/pdf", r.Headers["Content-Type"]);
                Assert.Equal("attachment; filename=Sales.pdf", r.Headers["Content-Disposition"]);
                // A GUID name keeps parallel or repeated runs from sharing a file.
                string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pdf");
                File.WriteAllBytes(file, r.Body);
                try
                {
                    // pdftotext ends each page with a form feed; the empty piece after the last
                    // one is dropped by the Trim filter.
                    string[] pages = Run("pdftotext", "-layout " + file + " -").Split('\f').Where(p => p.Trim().Length > 0).ToArray();
                    Assert.Equal(2, pages.Length);
                    Assert.Contains("Sales by region", pages[0]);
                    Assert.Contains("Year = 2025", pages[0]);
                    Assert.Matches(@"Region\s+Product\s+Amount\s+Region 1\s+Product 1\s+10\s", pages[0]);
                    Assert.Matches(@"Region\s+Product\s+Amount", pages[1]);          // the header again
                    Assert.Matches(@"Region 80\s+Product 80\s+800", pages[1]);
                    // "Region \d+" needs a digit after one space, so it matches data rows but not
                    // the header or "Sales by region". The total of 80 shows no row was lost or
                    // repeated at the page break.
                    int rows = pages.Sum(p => System.Text.RegularExpressions.Regex.Matches(p, @"Region \d+").Count);
                    Assert.Equal(80, rows);
                    string images = Run("pdfimages", "-list " + file);
                    // pdfimages -list prints one line for each image, so exactly one is expected
                    // when includeimage is "1" and none when it is "0".
                    Assert.Equal(withImage ? 1 : 0, images.Split('\n').Count(l => l.Contains(" image ")));
                }
                finally
                {
                    File.Delete(file);
                }
            }
        }
    }
}
