/*
 * Runs the extension installer against the temporary report-server machine that Machine builds:
 * ExtInstaller's commit and uninstall, the InstallWindow list and buttons, RsWatcher's instance
 * list and InventoryWatcher's Installations.xml. The constructor calls Reset, so each test starts
 * with MSSQLSERVER lacking the extension and REPORTS2 having it in bin and in both config files.
 * Window tests go through Machine.Drive, which acts on the shown window from a timer, then closes
 * it and collects any other form that opened. Parallel runs are off because all tests share one
 * temp folder, one registry and the process's open forms.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration.Install;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using Microsoft.Win32;
using TELVILIO.ReportingServices.XamlRendering.Installer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class InstallerTests : IClassFixture<Machine>
{
    /// <summary>
    /// Instance keys as registered; the window shows only the part after the dot.
    /// </summary>
    const string Default = "MSRS10.MSSQLSERVER", Reports2 = "MSRS10_50.REPORTS2";
    readonly Machine m;

    public InstallerTests(Machine machine)
    {
        m = machine;
        // xUnit builds a new class instance per test, so this restores the files before every
        // test; registry entries are left alone.
        m.Reset();
    }

    ExtInstaller Installer()
    {
        var installer = new ExtInstaller();
        installer.Context = new InstallContext();
        // Points the installer at the setup folder, which is where ReadInventory then looks for
        // Installations.xml.
        installer.Context.Parameters["assemblypath"] = Path.Combine(m.Setup, "TELVILIO.ReportingServices.XamlRendering.Installer.dll");
        return installer;
    }

    InventoryRoot ReadInventory()
    {
        using (var stream = File.OpenRead(Path.Combine(m.Setup, "Installations.xml")))
            return (InventoryRoot)new XmlSerializer(typeof(InventoryRoot)).Deserialize(stream);
    }

    /// <summary>
    /// Opens the window, lets check set the checkboxes, clicks Install and expects exactly one
    /// message box. Drive's closer timer records and closes that box, and Drive closes the window
    /// afterwards.
    /// </summary>
    void Apply(Action<ListView> check)
    {
        var window = new InstallWindow { InventoryWatcher = new InventoryWatcher(m.Setup) };
        List<Form> dialogs = Machine.Drive(() => window.ShowDialog(), w =>
        {
            check(Machine.List(w));
            Machine.Click(w, "btInstall");
        });
        Assert.Equal("MessageBoxForm", Assert.Single(dialogs).GetType().Name);
    }

    static ListViewItem Row(ListView list, string name)
    {
        // Single throws if the name is missing or appears twice, failing the test at once.
        return list.Items.Cast<ListViewItem>().Single(i => i.Text == name);
    }

    [Fact]
    public void CommitShowsTheWindowAndSavesTheInventory()
    {
        InstallWindow shown = null;
        // Commit opens the window itself; the action only captures it, so shown stays null if the
        // window never became visible.
        Machine.Drive(() => Installer().Commit(new Hashtable()), w => shown = w);

        Assert.NotNull(shown);
        var servers = ReadInventory().Servers.ToDictionary(s => s.InstanceName);
        // Keys are sorted so the check does not depend on the order in the file.
        Assert.Equal(new[] { "MSSQLSERVER", "REPORTS2" }, servers.Keys.OrderBy(k => k));
        Assert.False(servers["MSSQLSERVER"].IsInstalled);
        Assert.True(servers["REPORTS2"].IsInstalled);
        Assert.Equal("10.50.1600.1", servers["REPORTS2"].Version);
    }

    [Fact]
    public void UninstallRemovesTheExtensionFromEveryInstance()
    {
        // Installs on MSSQLSERVER first, so both instances have the extension before the
        // uninstall.
        Apply(list => Row(list, "MSSQLSERVER").Checked = true);
        Assert.True(m.Installed(Default) && m.Installed(Reports2));

        // The empty action does nothing to the window except let Drive close it; the one dialog
        // counted is the form that uninstall shows.
        List<Form> dialogs = Machine.Drive(() => Installer().Uninstall(new Hashtable()), w => { });

        Assert.Single(dialogs);
        foreach (string key in new[] { Default, Reports2 })
        {
            Assert.False(m.Installed(key));
            Assert.DoesNotContain("XAML", m.Config(key));
            Assert.DoesNotContain("TELVILIOCodeGroup", m.Policy(key));
        }
        Assert.False(File.Exists(Path.Combine(m.Setup, "Installations.xml")));
    }

    [Fact]
    public void WindowListsTheInstancesWithTheirStatus()
    {
        string[][] rows = null;
        bool[] checks = null;
        var window = new InstallWindow { InventoryWatcher = new InventoryWatcher(m.Setup) };
        Machine.Drive(() => window.ShowDialog(), w =>
        {
            // Rows are sorted by name so MSSQLSERVER comes first. The columns are name, status,
            // version and SQL path.
            var items = Machine.List(w).Items.Cast<ListViewItem>().OrderBy(i => i.Text).ToList();
            rows = items.Select(i => i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray()).ToArray();
            checks = items.Select(i => i.Checked).ToArray();
        });

        Assert.Equal(new[] { "MSSQLSERVER", "False", "10.0.1600.22", m.SqlPath(Default) }, rows[0]);
        Assert.Equal(new[] { "REPORTS2", "True", "10.50.1600.1", m.SqlPath(Reports2) }, rows[1]);
        // A row's checkbox starts out matching its installed status.
        Assert.Equal(new[] { false, true }, checks);
    }

    [Fact]
    public void ApplyInstallsCheckedRowsUninstallsTheOthersAndRescans()
    {
        string[] statuses = null;
        var window = new InstallWindow { InventoryWatcher = new InventoryWatcher(m.Setup) };
        List<Form> dialogs = Machine.Drive(() => window.ShowDialog(), w =>
        {
            ListView list = Machine.List(w);
            // Flips both rows from their starting state. The statuses are read after the click and
            // before Drive closes the window, so they show the list after the rescan.
            Row(list, "MSSQLSERVER").Checked = true;
            Row(list, "REPORTS2").Checked = false;
            Machine.Click(w, "btInstall");
            statuses = new[] { Row(list, "MSSQLSERVER").SubItems[1].Text, Row(list, "REPORTS2").SubItems[1].Text };
        });

        Assert.Single(dialogs);
        Assert.Equal(new[] { "True", "False" }, statuses);
        Assert.True(m.Installed(Default));
        // The pdb from the setup folder is copied with the assembly.
        Assert.True(File.Exists(Path.Combine(m.ServerFolder(Default), "bin", Machine.Ext + ".pdb")));
        Assert.Contains("<Extension Name=\"XAML\" Type=\"TELVILIO.ReportingServices.XamlRendering.XamlRenderer,TELVILIO.ReportingServices.XamlRendering.2008\" />", m.Config(Default));
        Assert.Contains("Name=\"TELVILIOCodeGroup\"", m.Policy(Default));
        Assert.Contains("UrlMembershipCondition", m.Policy(Default));
        Assert.False(m.Installed(Reports2));
        Assert.DoesNotContain("XAML", m.Config(Reports2));
        Assert.DoesNotContain("TELVILIOCodeGroup", m.Policy(Reports2));
        var servers = ReadInventory().Servers.ToDictionary(s => s.InstanceName);
        Assert.True(servers["MSSQLSERVER"].IsInstalled);
        Assert.False(servers["REPORTS2"].IsInstalled);
    }

    [Fact]
    public void RestartServicesReachesWmiWhichMonoDoesNotImplement()
    {
        var window = new InstallWindow { InventoryWatcher = new InventoryWatcher(m.Setup) };
        Exception error = null;
        // The exception comes from inside the timer handler, so Record.Exception catches it there;
        // otherwise it would escape into the message loop.
        Machine.Drive(() => window.ShowDialog(), w => error = Record.Exception(() => Machine.Click(w, "btRestartServices")));

        Assert.IsType<NotImplementedException>(error);
    }

    [Fact]
    public void ViewLicenseReachesWmiAndShowsTheErrorInsteadOfALicence()
    {
        var window = new InstallWindow { InventoryWatcher = new InventoryWatcher(m.Setup) };
        List<Form> dialogs = Machine.Drive(() => window.ShowDialog(), w => Machine.Click(w, "btViewLicense"));

        // The only form shown is a message box, not a license dialog.
        Assert.Equal("MessageBoxForm", Assert.Single(dialogs).GetType().Name);
    }

    [Fact]
    public void RequestLicenseOpensTheDialogForThisMachine()
    {
        var window = new InstallWindow { InventoryWatcher = new InventoryWatcher(m.Setup) };
        List<Form> dialogs = Machine.Drive(() => window.ShowDialog(), w => Machine.Click(w, "btRequestLicense"));

        // Drive closed the dialog but kept a reference, so its field and text box can still be
        // read.
        var dialog = Assert.IsType<LicensingDialog>(Assert.Single(dialogs));
        Assert.Equal(Environment.MachineName, dialog.txtServerMachineName.Text);
        Assert.Equal(Environment.MachineName, dialog.strServerNetBIOSName);
    }

    [Fact]
    public void InventoryIsSavedAndReadAgain()
    {
        var items = new RsWatcher().RsItems;
        var inventory = new InventoryWatcher(m.Setup);
        inventory.Sync(items);
        // The flags are the reverse of what is on disk (REPORTS2 installed, MSSQLSERVER not), so
        // the assertions show the saved file follows the flags, not the disk.
        inventory.SetUninstallFlag(items.Single(i => i.InstanceName == "REPORTS2"));
        inventory.SetInstallFlag(items.Single(i => i.InstanceName == "MSSQLSERVER"));
        inventory.Save();

        // A second watcher saving over the same folder must keep the flags the first one wrote.
        new InventoryWatcher(m.Setup).Save();

        var servers = ReadInventory().Servers.ToDictionary(s => s.InstanceKey);
        Assert.True(servers[Default].IsInstalled);
        Assert.False(servers[Reports2].IsInstalled);
        Assert.Equal(m.SqlPath(Default), servers[Default].SqlPath);
        Assert.Equal("MSSQLSERVER", servers[Default].InstanceName);
    }

    [Fact]
    public void StatusFollowsTheAssemblyAndBothConfigEntries()
    {
        // Registered in both files but the assembly is gone: False.
        File.Delete(Path.Combine(m.ServerFolder(Reports2), "bin", Machine.Ext + ".dll"));
        // Assembly and render entry present, policy code group missing: Unknown.
        m.WriteServer(Default, "<Extension Name=\"XAML\" Type=\"T,A\" />", "");
        // The assembly and render entry are now present, but the code group is still missing.
        File.Copy(Path.Combine(m.Setup, Machine.Ext + ".dll"), Path.Combine(m.ServerFolder(Default), "bin", Machine.Ext + ".dll"));

        var items = new RsWatcher().RsItems.ToDictionary(i => i.InstanceKey);
        Assert.Equal(InstalledStatusEnum.False, items[Reports2].InstallStatus);
        Assert.False(items[Reports2].IsExtensionInstalled);
        Assert.Equal(InstalledStatusEnum.Unknown, items[Default].InstallStatus);

        // An instance whose config file is missing is left out of the list.
        File.Delete(Path.Combine(m.ServerFolder(Default), "rssrvpolicy.config"));
        // With MSSQLSERVER's policy file deleted, only REPORTS2 is listed.
        Assert.Equal(new[] { Reports2 }, new RsWatcher().RsItems.Select(i => i.InstanceKey));
    }

    [Fact]
    public void EachInstanceGetsTheAssemblyOfItsOwnServerGeneration()
    {
        // A 2005 (9.x) instance beside the two 2008 ones, and the 2005 assembly in the setup folder.
        const string Rs2005 = "MSRS.OLD";
        // Writes to the registry Machine set up for this process, adding a third instance beside
        // the two that Machine registered.
        RegistryKey sql = Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\Microsoft SQL Server");
        sql.CreateSubKey(@"Instance Names\RS").SetValue("OLD", Rs2005);
        RegistryKey setup = sql.CreateSubKey(Rs2005 + @"\Setup");
        setup.SetValue("Version", "9.00.1399.06");
        setup.SetValue("SQLPath", m.SqlPath(Rs2005));
        m.WriteServer(Rs2005, "", "");
        // A placeholder assembly without the Ext suffix, offered to the older instance.
        File.WriteAllText(Path.Combine(m.Setup, "TELVILIO.ReportingServices.XamlRendering.dll"), "placeholder");
        try
        {
            Apply(list => { Row(list, "OLD").Checked = true; Row(list, "MSSQLSERVER").Checked = true; });

            Assert.True(File.Exists(Path.Combine(m.ServerFolder(Rs2005), "bin", "TELVILIO.ReportingServices.XamlRendering.dll")));
            // The older instance gets only its own assembly, not the Ext-named one.
            Assert.False(File.Exists(Path.Combine(m.ServerFolder(Rs2005), "bin", Machine.Ext + ".dll")));
            Assert.True(m.Installed(Default));
        }
        finally
        {
            // Reset never touches the registry, so this entry would otherwise stay and give later
            // tests a third instance.
            sql.OpenSubKey(@"Instance Names\RS", true).DeleteValue("OLD");
            sql.DeleteSubKeyTree(Rs2005);
        }
    }

    [Fact]
    public void ReinstallingKeepsOneEntryAndOtherExtensionsStay()
    {
        // An Unknown status (render entry without code group) makes Apply install again.
        m.WriteServer(Reports2, "<Extension Name=\"XAML\" Type=\"T,A\" />", "");
        // The action leaves the checkboxes as they open, so the click acts on each row's starting
        // state.
        Apply(list => { });

        string config = m.Config(Reports2), policy = m.Policy(Reports2);
        // Exactly one XAML entry remains, its placeholder type is replaced by the real one, and
        // the XML entry is kept.
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(config, "Name=\"XAML\""));
        Assert.Contains("TELVILIO.ReportingServices.XamlRendering.2008\"", config);
        Assert.Contains("<Extension Name=\"XML\" Type=\"X,Y\" />", config);
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(policy, "TELVILIOCodeGroup"));
    }

    [Fact]
    public void InstallWithoutTheExtensionFilesLeavesTheConfigUntouched()
    {
        // Takes the extension assembly out of the setup folder before installing.
        File.Delete(Path.Combine(m.Setup, Machine.Ext + ".dll"));
        string before = m.Config(Default);

        Apply(list => Row(list, "MSSQLSERVER").Checked = true);

        Assert.False(m.Installed(Default));
        // The config is compared as whole text, so any change fails. Apply still expects the
        // single message box.
        Assert.Equal(before, m.Config(Default));
        Assert.DoesNotContain("TELVILIOCodeGroup", m.Policy(Default));
    }
}
