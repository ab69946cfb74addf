/*
 * Runs e-mail subscriptions through DeliveryHost in a temporary folder of their own. The
 * constructor starts an SMTP service that stores mail under m_dir/mail. Run copies the site and
 * its configuration from the build output, rewrites the report-server URL and the SMTP port,
 * writes the subscriptions, and returns the host's output lines. Mails then reads the delivered
 * messages, and the tests check both the output lines and the raw MIME text. xUnit builds a new
 * instance for each test, so every test gets its own folder and SMTP process, and Dispose stops
 * that process.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using EmailDeliveryExample;
using Xunit;

namespace TELVILIO.ReportingServices.Security.Tests
{
    /// <summary>Subscriptions delivered by the example host (the report server's part) through the SMTP stand-in.</summary>
    public class DeliveryTests : IDisposable
    {
        /// <summary>
        /// A GUID makes the folder unique to this instance, so tests running in parallel or
        /// repeatedly never read each other's mail or site files.
        /// </summary>
        readonly string m_dir = Path.Combine(Path.GetTempPath(), "rs-delivery-" + Guid.NewGuid().ToString("N"));
        readonly Service m_smtp;

        public DeliveryTests()
        {
            // The Maildir lives under m_dir/mail; Mails reads its "new" subfolder, where arriving
            // messages are written.
            m_smtp = Service.Smtp(Path.Combine(m_dir, "mail"));
        }

        public void Dispose()
        {
            m_smtp.Dispose();
        }

        /// <summary>Lays out the report server's site (web.config, data, membership schema) and runs the subscriptions.</summary>
        string[] Run(string subscriptions, string reportServerUrl = "http://127.0.0.1:1/ReportServer")
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            string site = Path.Combine(m_dir, "site");
            Directory.CreateDirectory(Path.Combine(site, "reports"));
            // Replace only takes effect if the copied web.config contains exactly this URL; if it
            // does not, the file is written back unchanged without any error.
            File.WriteAllText(Path.Combine(site, "web.config"), File.ReadAllText(Path.Combine(bin, "web.config"))
                .Replace("http://127.0.0.1:8091/ReportServer", reportServerUrl));
            // File.Copy throws if the target already exists, so Run may be called only once per
            // test instance.
            File.Copy(Path.Combine(bin, "members.sql"), Path.Combine(site, "members.sql"));
            foreach (string f in Directory.GetFiles(Path.Combine(bin, "reports")))
                File.Copy(f, Path.Combine(site, "reports", Path.GetFileName(f)));
            string config = Path.Combine(m_dir, "rsreportserver.config");
            // The delimiters around the number anchor the match to the whole element value, so
            // only that exact port setting is replaced by the SMTP service's port.
            File.WriteAllText(config, File.ReadAllText(Path.Combine(bin, "rsreportserver.config"))
                .Replace("<SMTPServerPort>2526<", "<SMTPServerPort>" + m_smtp.Port + "<"));
            string subscriptionsFile = Path.Combine(m_dir, "subscriptions.xml");
            File.WriteAllText(subscriptionsFile, "<Subscriptions>" + subscriptions + "</Subscriptions>");
            // The site folder is laid out before the host is created from it; the returned lines
            // are the host's log of the run.
            return DeliveryHost.Create(site).Run(config, subscriptionsFile);
        }

        string[] Mails()
        {
            return Directory.GetFiles(Path.Combine(m_dir, "mail", "new")).Select(File.ReadAllText).ToArray();
        }

        [Fact]
        public void EmbeddedAndAttachedSubscriptionsArriveAtTheirOwnersAddresses()
        {
            // One subscription embeds an MHTML report with high priority and tokens in its
            // subject; the other attaches a CSV file and adds a CC recipient.
            string[] output = Run(
                "<Subscription Name='embedded' Owner='EXAMPLE/alice' Report='/Sales/Sales Summary'><Setting Name='TO'>alice</Setting>" +
                "<Setting Name='IncludeReport'>True</Setting><Setting Name='RenderFormat'>MHTML</Setting><Setting Name='Priority'>HIGH</Setting>" +
                "<Setting Name='Subject'>@ReportName for @UserName</Setting><Setting Name='Comment'>Weekly figures.</Setting><Setting Name='IncludeLink'>True</Setting></Subscription>" +
                "<Subscription Name='attached' Owner='EXAMPLE/bob' Report='/Sales/Sales Summary'><Setting Name='TO'>bob</Setting><Setting Name='CC'>alice@example.com</Setting>" +
                "<Setting Name='IncludeReport'>True</Setting><Setting Name='RenderFormat'>CSV</Setting><Setting Name='Subject'>@ReportName (CSV)</Setting><Setting Name='Comment'>Figures attached.</Setting><Setting Name='IncludeLink'>True</Setting></Subscription>");

            // The TO settings hold bare user names, but the status lines show full addresses, so
            // the host resolves each name before sending.
            Assert.Contains("  delivered: result=True retry=False status=Mail Sent To alice@example.com", output);
            Assert.Contains("  delivered: result=True retry=False status=Mail Sent To bob@example.org", output);
            string[] mails = Mails();
            Assert.Equal(2, mails.Length);

            string embedded = mails.Single(m => m.Contains("\nTo: alice@example.com"));
            Assert.Contains("Subject: Sales Summary for alice", embedded);
            Assert.Contains("X-Priority: 1", embedded);
            // Quoted-printable soft line breaks ("=" before a newline) are removed so text split
            // across lines can match. Encoded characters such as =3D stay encoded, which is why
            // the expected markup contains them.
            string html = Regex.Replace(embedded, "=\r?\n", "");
            Assert.Contains("<style type=3D\"text/css\">table.r", html);
            Assert.Contains("<span>Weekly figures.</span>", html);
            Assert.Contains("<td>North</td><td>12</td><td>4800.50</td>", html);

            string attached = mails.Single(m => m.Contains("\nTo: bob@example.org"));
            Assert.Contains("Cc: alice@example.com", attached);
            // Cuts the message at the first boundary line, so only the MIME parts are searched
            // after their soft breaks are removed.
            string parts = Regex.Replace(attached.Substring(attached.IndexOf("\n--" + Regex.Match(attached, "boundary=(\\S+)").Groups[1].Value, StringComparison.Ordinal)), "=\r?\n", "");
            Assert.Contains("<span>Figures attached.</span>", parts);
            Assert.Contains("Click here to open the report.</a>", parts);
            Assert.Contains("content-type: text/csv; name=\"Sales Summary.csv\"; charset=utf-8", attached);
            Assert.Contains("content-disposition: attachment; filename=\"Sales Summary.csv\"", attached);
            // Captures the base64 body that follows the attachment's headers and blank line;
            // Convert.FromBase64String ignores the CR/LF line breaks it includes.
            string base64 = Regex.Match(attached, "filename=\"Sales Summary.csv\"\r?\n\r?\n([A-Za-z0-9+/=\r\n]+)").Groups[1].Value;
            Assert.Equal("Region,Orders,Revenue\r\nNorth,12,4800.50\r\nSouth,7,2210.00\r\n", Encoding.UTF8.GetString(Convert.FromBase64String(base64)));
        }

        /// <summary>
        /// Builds an XML-rendered subscription gated by a business rule. With report null, the rule
        /// runs the statement on the Portal data source and reads column N; otherwise the rule is
        /// the given report.
        /// </summary>
        static string Rule(string name, string statement, string report = null)
        {
            return "<Subscription Name='" + name + "' Owner='EXAMPLE/alice' Report='/Sales/Sales Summary'><Setting Name='TO'>alice</Setting>" +
                "<Setting Name='IncludeReport'>True</Setting><Setting Name='RenderFormat'>XML</Setting><Setting Name='Subject'>" + name + "</Setting>" +
                (report != null ? "<Setting Name='BusinessRuleType'>Report</Setting><Setting Name='BusinessRuleReport'>" + report + "</Setting></Subscription>" :
                "<Setting Name='BusinessRuleType'>Statement</Setting><Setting Name='BusinessRuleDataSource'>/Data Sources/Portal</Setting>" +
                "<Setting Name='BusinessRuleStatement'>" + statement + "</Setting><Setting Name='BusinessRuleColumn'>N</Setting></Subscription>");
        }

        [Fact]
        public void BusinessRuleRenderedThroughTheReportServerCancelsTheMailWhenItsValuesAreZero()
        {
            // Loads rules.sql into a database named Subscriptions and starts a report server whose
            // data sources all use that database; the using block stops the server again.
            string database = Service.SqlServer("Subscriptions", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "rules.sql"));
            using (Service reportServer = Service.ReportServer(database))
            {
                string[] output = Run(
                    Rule("nothing overdue", "SELECT COUNT(*) AS N FROM Invoices WHERE Overdue = 1") +
                    Rule("customers", null, "/Sales/Customers"),
                    "http://127.0.0.1:" + reportServer.Port + "/ReportServer/");

                // Both subscriptions report result=True, yet only one mail exists, so a rule whose
                // count is zero cancels the mail without marking the delivery as failed.
                Assert.Equal(2, output.Count(l => l.StartsWith("  delivered: result=True", StringComparison.Ordinal)));
                string[] mails = Mails();
                Assert.Single(mails);
                Assert.Contains("Subject: customers", mails[0]);
                Assert.Contains("filename=\"Sales Summary.xml\"", mails[0]);
                // /_requests returns the server's log of the requests it received. Two successful
                // Render calls and a sqlAuthCookie show that the host signed in and rendered
                // through ReportExecution2005.
                string requests = reportServer.Get("/_requests");
                Assert.Contains("Path=\"/ReportServer/ReportExecution2005.asmx\"", requests);
                Assert.Equal(2, Regex.Matches(requests, "Method=\"Render\" Status=\"200\"").Count);
                Assert.Contains("<Cookie>sqlAuthCookie=", requests);
            }
        }

        [Fact]
        public void SubscriptionToAForbiddenHostIsRefusedAndNotSent()
        {
            // The TO address's host is not among the permitted hosts configured for the site.
            string[] output = Run(
                "<Subscription Name='bad' Owner='EXAMPLE/bob' Report='/Sales/Sales Summary'><Setting Name='TO'>eve@elsewhere.net</Setting>" +
                "<Setting Name='IncludeReport'>False</Setting><Setting Name='Subject'>@ReportName</Setting></Subscription>");

            // The refusal appears as a validation line for TO; no delivery line and no mail follow
            // it.
            Assert.Contains("  invalid TO: Invalid Host Names", output);
            Assert.DoesNotContain(output, l => l.Contains("delivered"));
            Assert.Empty(Mails());
        }
    }
}
