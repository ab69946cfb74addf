using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using TELVILIO.ReportingServices.XamlRendering.Installer;

/// <summary>
/// A report-server machine in a temporary folder, as 009's start.sh lays it out: two instances in
/// Mono's registry (MSSQLSERVER without the extension, REPORTS2 with it), their config files, and
/// the setup folder with placeholder extension files. Runs an X server when none is given.
/// </summary>
public sealed class Machine : IDisposable
{
    public const string Ext = "TELVILIO.ReportingServices.XamlRendering.2008";
    public readonly string Root = Path.Combine(Path.GetTempPath(), "xamlren-tests-" + Process.GetCurrentProcess().Id);
    public string Setup { get { return Path.Combine(Root, "setup"); } }
    Process xvfb;

    public Machine()
    {
        Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
        RegistryKey sql = Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\Microsoft SQL Server");
        RegistryKey names = sql.CreateSubKey(@"Instance Names\RS");
        foreach (var i in new[] { new[] { "MSSQLSERVER", "MSRS10.MSSQLSERVER", "10.0.1600.22" }, new[] { "REPORTS2", "MSRS10_50.REPORTS2", "10.50.1600.1" } })
        {
            names.SetValue(i[0], i[1]);
            RegistryKey setup = sql.CreateSubKey(i[1] + @"\Setup");
            setup.SetValue("Version", i[2]);
            setup.SetValue("SQLPath", SqlPath(i[1]));
            setup.Close();
        }
        names.Close();
        sql.Close();
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")))
        {
            // -displayfd: the server picks a free display and writes its number once it accepts clients.
            xvfb = Process.Start(new ProcessStartInfo("Xvfb", "-displayfd 1 -nolisten tcp") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            string n = xvfb.StandardOutput.ReadLine();
            Environment.SetEnvironmentVariable("DISPLAY", ":" + n);
        }
    }

    public string SqlPath(string key) { return Path.Combine(Root, key, "Reporting Services"); }
    public string ServerFolder(string key) { return Path.Combine(SqlPath(key), "ReportServer"); }
    public string Config(string key) { return File.ReadAllText(Path.Combine(ServerFolder(key), "rsreportserver.config")); }
    public string Policy(string key) { return File.ReadAllText(Path.Combine(ServerFolder(key), "rssrvpolicy.config")); }
    public bool Installed(string key) { return File.Exists(Path.Combine(ServerFolder(key), "bin", Ext + ".dll")); }

    /// <summary>Lays out the setup folder and both report-server folders anew.</summary>
    public void Reset()
    {
        foreach (string dir in new[] { Setup, Path.Combine(Root, "MSRS10.MSSQLSERVER"), Path.Combine(Root, "MSRS10_50.REPORTS2") })
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
        Directory.CreateDirectory(Setup);
        File.WriteAllText(Path.Combine(Setup, Ext + ".dll"), "placeholder");
        File.WriteAllText(Path.Combine(Setup, Ext + ".pdb"), "placeholder");
        WriteServer("MSRS10.MSSQLSERVER", "", "");
        WriteServer("MSRS10_50.REPORTS2",
            "<Extension Name=\"XAML\" Type=\"TELVILIO.ReportingServices.XamlRendering.XamlRenderer," + Ext + "\" />",
            "<CodeGroup class=\"UnionCodeGroup\" version=\"1\" Name=\"TELVILIOCodeGroup\" PermissionSetName=\"FullTrust\" />");
        File.Copy(Path.Combine(Setup, Ext + ".dll"), Path.Combine(ServerFolder("MSRS10_50.REPORTS2"), "bin", Ext + ".dll"));
    }

    public void WriteServer(string key, string render, string group)
    {
        Directory.CreateDirectory(Path.Combine(ServerFolder(key), "bin"));
        File.WriteAllText(Path.Combine(ServerFolder(key), "rsreportserver.config"),
            "<Configuration><Extensions><Render><Extension Name=\"XML\" Type=\"X,Y\" />" + render + "</Render></Extensions></Configuration>");
        File.WriteAllText(Path.Combine(ServerFolder(key), "rssrvpolicy.config"),
            "<configuration><mscorlib><security><policy><PolicyLevel version=\"1\">" +
            "<CodeGroup class=\"FirstMatchCodeGroup\" version=\"1\" PermissionSetName=\"Nothing\">" +
            "<CodeGroup class=\"FirstMatchCodeGroup\" version=\"1\" PermissionSetName=\"Execution\">" + group + "</CodeGroup>" +
            "</CodeGroup></PolicyLevel></policy></security></mscorlib></configuration>");
    }

    /// <summary>
    /// Runs start (which opens the installer window) while one timer acts on the window once it is
    /// shown and then closes it, and another records and closes any other form (message box,
    /// dialog), so nothing waits for a user. Two timers, as a timer does not tick again while its
    /// own handler waits in a dialog.
    /// </summary>
    public static List<Form> Drive(Action start, Action<InstallWindow> act)
    {
        var dialogs = new List<Form>();
        bool acted = false;
        var actor = new Timer { Interval = 100 };
        var closer = new Timer { Interval = 100 };
        actor.Tick += (s, e) =>
        {
            InstallWindow window = Application.OpenForms.OfType<InstallWindow>().FirstOrDefault();
            if (window != null && window.Visible && !acted) { acted = true; act(window); window.Close(); }
        };
        closer.Tick += (s, e) =>
        {
            Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !(f is InstallWindow));
            if (dialog != null) { dialogs.Add(dialog); dialog.Close(); }
        };
        actor.Start();
        closer.Start();
        try { start(); } finally { actor.Dispose(); closer.Dispose(); }
        return dialogs;
    }

    public static ListView List(InstallWindow window) { return (ListView)window.Controls.Find("listView1", true)[0]; }
    public static void Click(InstallWindow window, string button) { ((Button)window.Controls.Find(button, true)[0]).PerformClick(); }

    public void Dispose()
    {
        if (xvfb != null)
        {
            // SIGTERM, so that the X server removes its lock file.
            Process.Start("kill", xvfb.Id.ToString()).WaitForExit();
            xvfb.WaitForExit(5000);
        }
        if (Directory.Exists(Root)) Directory.Delete(Root, true);
    }
}
