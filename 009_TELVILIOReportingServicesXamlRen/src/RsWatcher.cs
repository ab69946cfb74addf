/*
 * Reads the local machine registry to list the Reporting Services instances, building one RsItem
 * for each value under the RS instance-names subkey of the SQL Server key. Each value's data is an
 * instance key whose Setup subkey supplies the version, the install path and the product code.
 * Instances with missing data, or with a major version below 9, are skipped. Building an item also
 * runs InstallerHelper.CheckInstallation, which sets the item's install status and the shared
 * Is2008 flag. RsItems collects on its first read and keeps the list after that.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TELVILIO.ReportingServices.XamlRendering.Installer
{
    /// <summary>
    /// RsWatcher enumerates all installed RS instances inside the registry and
    /// one could install the extension or inventory items
    /// </summary>
    public class RsWatcher
    {
        private readonly string MSqlMainKey = @"Software\Microsoft\Microsoft SQL Server";
        private readonly string MSqlNamesKey = @"Instance Names\RS";
        private readonly string MSqlRsProductValueKey = "ProductCode";
        private readonly string MSqlRsSetupKey = "Setup";
        private readonly string MSqlRsSQLPathValueKey = "SQLPath";
        private readonly string MSqlRsVersionValueKey = "Version";

        private List<RsItem> _items;

        public void CollectRsItems()
        {
            // The list is replaced before the registry is read, so a missing main key leaves an
            // empty list and a repeated call drops earlier items.
            _items = new List<RsItem>();
            Microsoft.Win32.RegistryKey mainKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(MSqlMainKey);
            if (mainKey == null)
            {
                return;
            }
            Microsoft.Win32.RegistryKey nameKey = mainKey.OpenSubKey(MSqlNamesKey);
            if (nameKey != null)
            {
                string[] instanceValueNames = nameKey.GetValueNames();
                foreach (string valName in instanceValueNames)
                {
                    // The value name becomes InstanceName and the value's data becomes the
                    // instance key.
                    RsItem item = CreateRsItem(mainKey, valName, nameKey.GetValue(valName));
                    if (item != null)
                    {
                        _items.Add(item);
                    }
                }
            }
        }

        private RsItem CreateRsItem(Microsoft.Win32.RegistryKey mainKey, string valName, object value)
        {
            string instanceKey = value as string;
            if (instanceKey == null)
            {
                return null;
            }
            Microsoft.Win32.RegistryKey setupKey = mainKey.OpenSubKey(string.Format(@"{0}\{1}", instanceKey, MSqlRsSetupKey));
            if (setupKey == null)
            {
                return null;
            }
            string versionStr = setupKey.GetValue(MSqlRsVersionValueKey) as string;
            if (versionStr == null)
            {
                return null;
            }
            Version version = new Version(versionStr);
            // A version string of "10.50.1600.1" gives Major 10, so the item is kept and
            // CheckInstallation treats it as 2008; "8.0" is dropped.
            if (version.Major < 9)
            {
                return null;
            }
            
            // A failure while reading the Setup values or checking the configuration files drops
            // only this instance, and the scan goes on.
            try
            {
                RsItem rsItem = new RsItem() { InstanceName = valName, InstanceKey = instanceKey, ProductName = GetProductName((string)setupKey.GetValue(MSqlRsProductValueKey)), SqlPath = (string)setupKey.GetValue(MSqlRsSQLPathValueKey), Version = version };
                InstallerHelper.CheckInstallation(rsItem);
                return rsItem;
            } catch 
            {
                return null;
            }
        }

        private string GetProductName(string value)
        {
            // The product code is ignored and a fixed name is returned.
            return "Microsoft SQL Reporting Services";
        }

        public List<RsItem> RsItems
        {
            get
            {
                if (_items == null)
                {
                    CollectRsItems();
                }
                
                if (_items == null)
                {
                    _items = new List<RsItem>();
                    MessageBox.Show("Instance List is empty");
                }
                
                return _items;
            }
        }
    }
}
