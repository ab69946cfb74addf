/*
 * Tests XmlaUtils' static helpers: the client LCID and language taken from
 * Context.CurrentConnection.ClientCulture, PerformanceCounters, which turns a Counters XML
 * document into rows of values or error messages, and WmiDiscover, which reports a failed WMI
 * query as one error row. The culture test writes the shared static connection, so later reads in
 * the same process see whatever culture it set last.
 */
using System.Data;
using System.Globalization;
using System.Linq;
using Microsoft.AnalysisServices.AdomdServer;
using TALTEVO.StoredProcs;
using Xunit;

public class XmlaUtilsTests
{
    /// <summary>
    /// Wraps the given Counter elements in the root element, so each test lists only the counters
    /// it needs.
    /// </summary>
    static DataTable Counters(string counters)
    {
        return XmlaUtils.PerformanceCounters("<Counters>" + counters + "</Counters>", true);
    }

    [Fact]
    public void ClientLcidAndLanguageFollowTheConnectionCulture()
    {
        // Each culture is checked on both helpers: de-DE gives LCID 1031 and fr-CA gives 3084,
        // while the language is the neutral two-letter code. A null culture gives 0 and an empty
        // string rather than an exception.
        Context.CurrentConnection.ClientCulture = new CultureInfo("de-DE");
        Assert.Equal(1031, XmlaUtils.GetClientLCID());
        Assert.Equal("de", XmlaUtils.GetClientLanguage());

        Context.CurrentConnection.ClientCulture = new CultureInfo("fr-CA");
        Assert.Equal(3084, XmlaUtils.GetClientLCID());
        Assert.Equal("fr", XmlaUtils.GetClientLanguage());

        Context.CurrentConnection.ClientCulture = null;
        Assert.Equal(0, XmlaUtils.GetClientLCID());
        Assert.Equal("", XmlaUtils.GetClientLanguage());
    }

    [Fact]
    public void StarInstanceGivesOneRowPerInstance()
    {
        DataTable dt = Counters("<Counter Category=\"Processor\" Name=\"% Processor Time\" Instance=\"*\"/>");

        // The expected instance names are read straight from the same category. Both sides are
        // sorted because the order of the rows is not part of the contract.
        string[] instances = new System.Diagnostics.PerformanceCounterCategory("Processor").GetInstanceNames();
        Assert.Equal(instances.OrderBy(i => i), dt.Rows.Cast<DataRow>().Select(r => (string)r["Instance"]).OrderBy(i => i));
        Assert.All(dt.Rows.Cast<DataRow>(), r => Assert.IsType<double>(r["Value"]));
    }

    [Fact]
    public void MissingCounterAndInstanceAndBadXmlGiveErrorRows()
    {
        // Three counters go in but only two rows come out, one error for each of the first two.
        // The counter with no Instance attribute adds no row.
        DataTable dt = Counters(
            "<Counter Category=\"Processor\" Name=\"No Such Counter\" Instance=\"\"/>" +
            "<Counter Category=\"Processor\" Name=\"% Processor Time\" Instance=\"no-such-cpu\"/>" +
            "<Counter Category=\"Processor\" Name=\"% Processor Time\"/>");
        Assert.Equal(2, dt.Rows.Count);
        Assert.Equal("Counter does not exist", dt.Rows[0]["Error"]);
        Assert.Equal("no-such-cpu: Instance does not exist", dt.Rows[1]["Error"]);

        // An unclosed root element makes the XML malformed, and the result is a single row whose
        // Error column holds a string.
        dt = XmlaUtils.PerformanceCounters("<Counters>", false);
        Assert.Single(dt.Rows);
        Assert.IsType<string>(dt.Rows[0]["Error"]);
    }

    [Fact]
    public void WmiDiscoverReportsWhatTheWmiLayerSays()
    {
        // Mono's System.Management does not implement WMI: the query ends in the error row.
        DataTable dt = XmlaUtils.WmiDiscover("root\\cimv2", "Win32_OperatingSystem");
        // The error text is in column c1, and it comes back as a row rather than as a thrown
        // exception.
        Assert.Single(dt.Rows);
        Assert.StartsWith("Error: ", (string)dt.Rows[0]["c1"]);
    }
}
