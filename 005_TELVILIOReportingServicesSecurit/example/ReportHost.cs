// The report server's side of a notification: the subscription's notification and its report.
// The report server's renderers are not part of the product; this host renders the report's
// data (reports/<name>.csv) as an MHTML fragment with its style stream, as CSV or as XML.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Microsoft.ReportingServices.Interfaces;

namespace EmailDeliveryExample
{
    public class HostReport : Report
    {
        readonly string m_path;
        readonly string m_dataFolder;
        /// <summary>
        /// Captured once, when the report is created, so Date returns the same time on every call.
        /// </summary>
        readonly DateTime m_date = DateTime.Now;

        public HostReport(string path, string dataFolder)
        {
            m_path = path;
            m_dataFolder = dataFolder;
        }

        /// <summary>
        /// The text after the last '/'; a path without one is used whole. For example,
        /// "/Sales/Monthly" gives "Monthly", read from Monthly.csv in the data folder.
        /// </summary>
        public override string Name { get { return m_path.Substring(m_path.LastIndexOf('/') + 1); } }
        public override string URL { get { return "http://127.0.0.1/ReportServer?" + Uri.EscapeDataString(m_path) + "&rs:Command=Render"; } }
        public override DateTime Date { get { return m_date; } }

        public override RenderedOutputFile[] Render(string renderFormat, string deviceInfo)
        {
            // Blank lines are dropped and each line is split at every comma. For MHTML and XML,
            // the first row is the header.
            string[][] rows = File.ReadAllLines(Path.Combine(m_dataFolder, Name + ".csv"))
                .Where(l => l.Length > 0).Select(l => l.Split(',')).ToArray();
            // UTF-8 without a byte order mark, used both for the bytes and as each output file's
            // encoding.
            var utf8 = new UTF8Encoding(false);
            // The format name is matched regardless of case.
            switch (renderFormat.ToUpperInvariant())
            {
                case "MHTML":
                    var html = new StringBuilder("<table class=\"r\">");
                    for (int i = 0; i < rows.Length; i++)
                        html.Append("<tr>").Append(string.Concat(rows[i].Select(c => (i == 0 ? "<th>" : "<td>") + WebUtility.HtmlEncode(c) + (i == 0 ? "</th>" : "</td>")))).Append("</tr>");
                    html.Append("</table>");
                    // Two files are returned: the table, and its stylesheet named after the report
                    // with "_style" appended.
                    return new[]
                    {
                        new RenderedOutputFile(Name, "text/html", new MemoryStream(utf8.GetBytes(html.ToString())), utf8, "html"),
                        new RenderedOutputFile(Name + "_style", "text/css", new MemoryStream(utf8.GetBytes("table.r { border-collapse: collapse } th { background: #ddd }")), utf8, "css")
                    };
                case "CSV":
                    // Rows are rejoined with CRLF, including after the last one.
                    string csv = string.Join("\r\n", rows.Select(r => string.Join(",", r))) + "\r\n";
                    return new[] { new RenderedOutputFile(Name, "text/csv", new MemoryStream(utf8.GetBytes(csv)), utf8, "csv") };
                case "XML":
                    var xml = new StringBuilder("<Report Name=\"" + WebUtility.HtmlEncode(Name) + "\">");
                    foreach (string[] r in rows.Skip(1))
                        xml.Append("<Row").Append(string.Concat(rows[0].Select((h, i) => " " + h + "=\"" + WebUtility.HtmlEncode(r[i]) + "\""))).Append(" />");
                    xml.Append("</Report>");
                    return new[] { new RenderedOutputFile(Name, "text/xml", new MemoryStream(utf8.GetBytes(xml.ToString())), utf8, "xml") };
                default:
                    // Any other format throws NotSupportedException back to the caller of Render.
                    throw new NotSupportedException("The rendering extension '" + renderFormat + "' is not available.");
            }
        }
    }

    /// <summary>
    /// Hands the extension its owner, settings and report. Status and Retry are left for the
    /// extension to set, and Saved counts the calls to Save.
    /// </summary>
    public class HostNotification : Notification
    {
        readonly string m_owner;
        readonly Setting[] m_userData;
        readonly Report m_report;

        public HostNotification(string owner, Setting[] userData, Report report)
        {
            m_owner = owner;
            m_userData = userData;
            m_report = report;
        }

        public override string Owner { get { return m_owner; } }
        public override Setting[] UserData { get { return m_userData; } }
        public override Report Report { get { return m_report; } }
        public override string Status { get; set; }
        public override bool Retry { get; set; }
        public int Saved { get; private set; }
        public override void Save() { Saved++; }
    }
}
