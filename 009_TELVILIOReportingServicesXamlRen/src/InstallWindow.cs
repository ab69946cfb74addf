/*
 * Lists each Reporting Services instance that RsWatcher finds as a checkable row (an RsLitViewItem
 * holding its RsItem), showing install status, version and installation path. Loading builds the
 * rows and syncs the InventoryWatcher with the same instances. Apply installs or uninstalls per
 * row through InstallerHelper, flags each success in the inventory and rebuilds the rows, and
 * closing saves the inventory. The other buttons request a license, show this machine's license
 * file found by WMI computer name and registry paths, and restart the services running each listed
 * instance.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Management;
using Microsoft.Win32;

namespace TELVILIO.ReportingServices.XamlRendering.Installer
{
    public partial class InstallWindow : Form
    {
        public InstallWindow()
        {
            InitializeComponent();
        }


        public InstallModeEnum InstallMode { get; set; }
        /// <summary>
        /// Replaced by a fresh RsWatcher on every load, so the rows always come from a new scan
        /// rather than from a watcher a caller assigned.
        /// </summary>
        public RsWatcher Watcher { get; set; }
        /// <summary>
        /// Must be set before Apply runs because Apply takes the assembly path from it; the load
        /// handler fills it when the caller left it null.
        /// </summary>
        public InventoryWatcher InventoryWatcher { get; set; }

        /// <summary>
        /// Saving on every close keeps the flags Apply set even if the caller never saves;
        /// ExtInstaller.Commit saves the same inventory again after the dialog returns.
        /// </summary>
        private void InstallWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.InventoryWatcher != null)
            {
                this.InventoryWatcher.Save();
            }
        }

        /// <summary>
        /// Runs on Load and again after each Apply, so it rebuilds the list from scratch. Each
        /// checkbox starts as IsExtensionInstalled, so Apply does nothing for untouched rows except
        /// a checked row whose status is Unknown. There is no catch here: a failure from RsWatcher
        /// or Sync escapes, and after Apply it reaches Apply's catch.
        /// </summary>
        private void OnStartingUp(object sender, EventArgs e)
        {
            // Without clearing, the run after Apply would append a second copy of every row.
            listView1.Items.Clear();

            try
            {
                this.Watcher = new RsWatcher();
                // The inventory the installer passed in (beside the installed assembly) is kept, so
                // the installer saves what Apply changed; without one it is read from the folder of
                // the running executable.
                InventoryWatcher inventoryWatcher = this.InventoryWatcher ?? new InventoryWatcher(Path.GetDirectoryName(Application.ExecutablePath));
                inventoryWatcher.Sync(this.Watcher.RsItems);
                InstallMode = InstallModeEnum.Uninstall;
                this.InventoryWatcher = inventoryWatcher;
                // Repainting stays suspended until the EndUpdate in the finally block, which runs
                // even if building a row throws.
                listView1.BeginUpdate();

                RsLitViewItem item;
                ListViewItem.ListViewSubItem subitem;

                foreach (RsItem rsItem in this.Watcher.RsItems)
                {
                    item = new RsLitViewItem();
                    item.Text = rsItem.InstanceName;
                    item.Checked = rsItem.IsExtensionInstalled;
                    item.RsItem = rsItem;


                    // Each column has its own try, so a failing value shows a message but the row
                    // is still added. Subitems are positional: if the status fails, the version
                    // lands under Extension Installed and the path under Version.
                    try
                    {
                        subitem = new ListViewItem.ListViewSubItem();
                        // Any status other than False or True shows as "Unknown".
                        subitem.Text = (rsItem.InstallStatus == InstalledStatusEnum.False ? "False" : (rsItem.InstallStatus == InstalledStatusEnum.True ? "True" : "Unknown"));
                        item.SubItems.Add(subitem);
                    }
                    catch (Exception exc)
                    {
                        MessageBox.Show(exc.Message);
                    }

                    try
                    {
                        subitem = new ListViewItem.ListViewSubItem();
                        subitem.Text = rsItem.Version.ToString();
                        item.SubItems.Add(subitem);
                    }
                    catch (Exception exc)
                    {
                        MessageBox.Show(exc.Message);
                    }
                    try
                    {
                        subitem = new ListViewItem.ListViewSubItem();
                        subitem.Text = rsItem.SqlPath;
                        item.SubItems.Add(subitem);
                    }
                    catch (Exception exc)
                    {
                        MessageBox.Show(exc.Message);
                    }

                    listView1.Items.Add(item);
                }


            }
            finally
            {
                listView1.EndUpdate();
            }

        }

        private void btExit_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Applies the checkboxes row by row. Checked and not installed, or checked with Unknown
        /// status: install, then set the install flag. Unchecked and installed: uninstall, then set
        /// the uninstall flag. Anything else is skipped; for example a checked row that is
        /// installed with status True. A failed call marks the run as failed but the loop goes on
        /// with the other rows.
        /// </summary>
        private void btInstall_Click(object sender, EventArgs e)
        {
            try
            {
                // InstallerHelper works from the assembly path the inventory records; a null
                // InventoryWatcher throws here and lands in the catch below.
                InstallerHelper installer = new InstallerHelper(this.InventoryWatcher.AssemblyPath);
                bool allSucceeded = true;


                // The cast to RsLitViewItem holds because the load handler adds rows only of that
                // type.
                foreach (RsLitViewItem item in listView1.Items)
                {
                    if (installer !=null)
                    {
                        if (item.Checked == true)
                        {
                            // if the item is checked install the extennsion
                            if (item.RsItem.IsExtensionInstalled == false || item.RsItem.InstallStatus == InstalledStatusEnum.Unknown)
                            {
                                if (installer.Install(item.RsItem))
                                {
                                    if (item.RsItem != null && this.InventoryWatcher != null)
                                    {
                                        // Flags are set only after a successful call, so the
                                        // inventory records just the changes that took effect.
                                        this.InventoryWatcher.SetInstallFlag(item.RsItem);
                                    }

                                }
                                else
                                {
                                    allSucceeded = false;
                                }
                            }

                        }
                        else
                        {
                            // otherwise try to uninstall
                            if (item.RsItem.IsExtensionInstalled)
                            {
                                if (installer.Uninstall(item.RsItem))
                                {
                                    if (item.RsItem != null && this.InventoryWatcher != null)
                                    {
                                        this.InventoryWatcher.SetUninstallFlag(item.RsItem);
                                    }

                                }
                                else
                                {
                                    allSucceeded = false;
                                }
                            }


                        }
                    }

                }

                // Rebuilding from a new RsWatcher refreshes status and checkboxes before the
                // result message appears.
                OnStartingUp(sender, e);
                if (allSucceeded)
                {
                    MessageBox.Show("The Installation has successfully completed." + "\r\n\r\n" +
                        "You neet to restart SSRS to apply the changes.");
                }
                else
                {
                    MessageBox.Show("The Installation could not be completed for one or more instances.");
                }

            }
            catch(Exception Exc)
            {
                MessageBox.Show(Exc.Message);
            }

        }

        /// <summary>
        /// Opens the license request dialog modally, prefilled with this machine's name in both its
        /// text box and its NetBIOS name field. The wait cursor is reset on success, on error and
        /// once more at the end.
        /// </summary>
        private void btRequestLicense_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;//wait 
                LicensingDialog frm = new LicensingDialog();
                frm.txtServerMachineName.Text = Environment.MachineName;
                frm.strServerNetBIOSName = Environment.MachineName;

                frm.ShowDialog(this);
                Cursor.Current = Cursors.Default;
            }
            catch (Exception Exc)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(Exc.Message);
            }

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Looks for "&lt;computer&gt;_license.xml" first in this executable's folder, then in the
        /// ReportServer\bin folder of each Reporting Services instance listed in the registry; the
        /// first file found is shown in FrmLicense's browser, otherwise a message names the missing
        /// file.
        /// </summary>
        private void btViewLicense_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                string hostname = Environment.MachineName;

                //Create ManagementScope
                ManagementScope oMs = new ManagementScope("\\\\" + hostname + "\\root\\cimv2");

                //Connect
                oMs.Connect();

                //Create SelectQuery for OperatingSystem
                string sQuery = "SELECT SerialNumber,CSName FROM Win32_OperatingSystem";
                ObjectQuery oQueryOS = new ObjectQuery(sQuery);

                //Execute the query
                ManagementObjectSearcher oSearcherOS = new ManagementObjectSearcher(oMs, oQueryOS);
                ManagementObjectCollection oReturnCollection = oSearcherOS.Get();

                //Take the computer name reported by the operating system
                foreach (ManagementObject oReturn in oReturnCollection)
                {
                    // The computer name the operating system reports replaces
                    // Environment.MachineName; only the first result is read, and if WMI returns
                    // none the environment name stays.
                    hostname = (string)oReturn["CSName"];
                    break;
                }
                oMs = null;

                string exePath = Path.GetDirectoryName(Application.ExecutablePath);
                string filePath = Path.Combine(exePath, hostname + "_license.xml");


                if (File.Exists(filePath) == true)
                {
                    FrmLicense frm = new FrmLicense();
                    frm.webBrowser.Navigate(filePath);
                    frm.ShowDialog(this);
                }
                else
                {
                    // if not found find reportServer install path and look for license file
                    RegistryKey hklm = Microsoft.Win32.Registry.LocalMachine;
                    // Each value under Instance Names\RS names a key whose Setup subkey holds
                    // Version and SQLPath. If the SQL Server key is absent, hklm becomes null and
                    // the next call throws into the catch below.
                    hklm = hklm.OpenSubKey(@"Software\Microsoft\Microsoft SQL Server");
                    RegistryKey instanceKey = (RegistryKey)hklm.OpenSubKey(@"Instance Names\RS");
                    string fileName = hostname + "_license.xml";

                    if (instanceKey != null)
                        foreach (string item in instanceKey.GetValueNames())
                        {
                            RegistryKey instanceSetupKey = (RegistryKey)hklm.OpenSubKey(string.Format(@"{0}\{1}", instanceKey.GetValue(item), @"Setup"));
                            if (instanceSetupKey != null)
                            {
                                Version version = new Version((string)instanceSetupKey.GetValue("Version"));
                                string sqlPath = string.Empty;
                                sqlPath = ((string)instanceSetupKey.GetValue("SQLPath"));
                                // Joins with exactly one separator: for host HOST, "C:\RS\" and
                                // "C:\RS" both give "C:\RS\ReportServer\bin\HOST_license.xml".
                                if (sqlPath.Trim().EndsWith("\\") == true)
                                {
                                    sqlPath = sqlPath + @"ReportServer\bin\" + fileName;
                                }
                                else
                                {
                                    sqlPath = sqlPath + @"\ReportServer\bin\" + fileName;
                                }
                                if (File.Exists(sqlPath))
                                {

                                    FrmLicense frm = new FrmLicense();
                                    frm.webBrowser.Navigate(sqlPath);
                                    frm.ShowDialog(this);
                                    // Returning here skips the not-found message once a file has
                                    // been shown.
                                    return;
                                }
                            }
                        }

                    Cursor.Current = Cursors.Default;
                    MessageBox.Show("License file: " + hostname + "_license.xml" + " cannot be found on this machine");
                }
            }
            catch (Exception Exc)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(Exc.Message);
            }

            Cursor.Current = Cursors.Default;

        }

        /// <summary>
        /// Restarts per listed row, so each instance gets its own WMI pass and its own result
        /// message.
        /// </summary>
        private void btRestartServices_Click(object sender, EventArgs e)
        {
            foreach (RsLitViewItem item in listView1.Items)
            {
                RestartService(item.RsItem.SqlPath, item.RsItem.Version.Major);
            }

        }


        /// <summary>
        /// Restarts every Windows service whose executable path contains servicePath, compared
        /// case-insensitively: each is stopped, given one second, then started. When version is
        /// below 10, any service whose path contains inetinfo.exe is restarted the same way. Stop
        /// failures are ignored so the start is still attempted.
        /// </summary>
        private void RestartService(string servicePath, int version)
        {
            Cursor.Current = Cursors.WaitCursor;

            //restart SSRS
            ManagementScope msScope = new ManagementScope("\\\\" + System.Environment.MachineName + "\\root\\cimv2");
            msScope.Connect();

            ObjectQuery oQuery = new ObjectQuery("Select * from Win32_Service");
            ManagementObjectSearcher oSearcher = new ManagementObjectSearcher(msScope, oQuery);
            ManagementObjectCollection rptServiceCollection = null;
            bool restartFailed = false;

            try
            {
                rptServiceCollection = oSearcher.Get();
                foreach (ManagementObject tmpService in rptServiceCollection)
                {
                    // A match must begin at index 1 or later; a PathName with a leading quote,
                    // such as "c:\rs\bin\svc.exe" in quotes, puts c:\rs at index 1.
                    if (tmpService.Properties["PathName"].Value.ToString().ToLower().IndexOf(servicePath.ToLower()) > 0)
                    {

                        try
                        {
                            tmpService.InvokeMethod("StopService", null);
                        }
                        catch (Exception)
                        {
                        }
                        System.Threading.Thread.Sleep(1000);
                        try
                        {
                            object startResult = tmpService.InvokeMethod("StartService", null);
                            // StartService returns 0 on success; any other code is reported with
                            // the service name and marks the restart as failed.
                            if (Convert.ToUInt32(startResult) != 0)
                            {
                                restartFailed = true;
                                // The default cursor shows during the message box, and the wait
                                // cursor returns for the remaining services.
                                Cursor.Current = Cursors.Default;
                                MessageBox.Show("Service " + tmpService["Name"] + " could not be started (return code " + startResult + ").");
                                Cursor.Current = Cursors.WaitCursor;
                            }
                        }
                        catch (Exception exc)
                        {
                            Cursor.Current = Cursors.Default;
                            MessageBox.Show(exc.Message);
                            Cursor.Current = Cursors.WaitCursor;
                        }
                    }
                    else
                    {
                        if (version < 10 && tmpService.Properties["PathName"].Value.ToString().ToLower().IndexOf("inetinfo.exe") > 0)
                        {
                            try
                            {
                                tmpService.InvokeMethod("StopService", null);
                            }
                            catch (Exception)
                            {

                            }
                            System.Threading.Thread.Sleep(1000);
                            try
                            {
                                tmpService.InvokeMethod("StartService", null);
                            }
                            catch (Exception exc)
                            {
                                Cursor.Current = Cursors.Default;
                                MessageBox.Show(exc.Message);
                                Cursor.Current = Cursors.WaitCursor;
                            }

                        }
                    }
                }

                // Only a nonzero StartService code sets restartFailed, so the success message
                // still appears after exceptions that were already reported.
                if (!restartFailed)
                {
                    MessageBox.Show("SSRS has been restarted.");
                }

            }
            catch (Exception Exc)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(Exc.Message);
            }

            Cursor.Current = Cursors.Default;
        }

        private void splitContainer2_SplitterMoved(object sender, SplitterEventArgs e)
        {

        }
    }
}
