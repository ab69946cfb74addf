// Calls the stored procedures as the analysis server does for "CALL TALTEVO.StoredProcs.XmlaUtils...":
// the caller's culture is set on the connection before each call, trace events go to the console.
using System;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using Microsoft.AnalysisServices.AdomdServer;
using TALTEVO.StoredProcs;

static class Program
{
    static void Main()
    {
        Trace.Listeners.Add(new ConsoleTraceListener());

        foreach (string culture in new[] { "de-DE", "fr-CA" })
        {
            Context.CurrentConnection.ClientCulture = new CultureInfo(culture);
            Console.WriteLine("{0}: GetClientLCID = {1}, GetClientLanguage = {2}",
                culture, XmlaUtils.GetClientLCID(), XmlaUtils.GetClientLanguage());
        }

        Print(XmlaUtils.PerformanceCounters(
            "<Counters><Counter Category=\"Processor\" Name=\"% Processor Time\" Instance=\"*\"/></Counters>", true));
        Print(XmlaUtils.PerformanceCounters(
            "<Counters><Counter Category=\"Processor\" Name=\"No Such Counter\" Instance=\"\"/></Counters>", false));
        Print(XmlaUtils.WmiDiscover("root\\cimv2", "Win32_OperatingSystem"));
    }

    static void Print(DataTable table)
    {
        foreach (DataRow row in table.Rows)
            Console.WriteLine(string.Join(" | ", row.ItemArray));
        Console.WriteLine();
    }
}
