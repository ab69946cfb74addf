/*
 * Runs the extension's setup steps inside the .NET installer. Commit syncs the inventory kept
 * beside the installed assembly with the instances RsWatcher reports, lets the user pick instances
 * in InstallWindow, then saves it; Uninstall calls InstallerHelper.Uninstall for every reported
 * instance and deletes the inventory.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.IO;
using System.Windows.Forms;

namespace TELVILIO.ReportingServices.XamlRendering.Installer
{
    [RunInstaller(true)]
    public class ExtInstaller : System.Configuration.Install.Installer
    {

        public override void Commit(IDictionary savedState)
        {
		    base.Commit(savedState);

            RsWatcher watcher = new RsWatcher();
            // assemblypath holds the installed assembly's full path, so the inventory sits in its
            // folder.
            InventoryWatcher inventoryWatcher = new InventoryWatcher(Path.GetDirectoryName(this.Context.Parameters["assemblypath"]));
            inventoryWatcher.Sync(watcher.RsItems);
            InstallWindow frmInstall = new InstallWindow();
            frmInstall.InstallMode = InstallModeEnum.Install;
            frmInstall.Watcher = watcher;
            frmInstall.InventoryWatcher = inventoryWatcher;
            // The dialog keeps this inventory when it loads, so the Save below writes the flags
            // Apply set.
            frmInstall.ShowDialog();
            inventoryWatcher.Save();

        }

        public override void Uninstall(IDictionary savedState)
        {
		    base.Uninstall(savedState);

            RsWatcher watcher = new RsWatcher();
            InventoryWatcher inventoryWatcher = new InventoryWatcher(Path.GetDirectoryName(this.Context.Parameters["assemblypath"]));
            inventoryWatcher.Sync(watcher.RsItems);
            InstallerHelper helper = new InstallerHelper(inventoryWatcher.AssemblyPath);
            foreach (RsItem item in watcher.RsItems)
            {
                helper.Uninstall(item);
            }
            inventoryWatcher.Delete();
            MessageBox.Show("Uninstall successfully completed.\r\n\r\nYou have to reboot SSRS to apply the changes.");

        }
    }
}
