using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace TELVILIO.ReportingServices.XamlRendering.Installer
{
    [XmlRoot("Inventory")]
    public class InventoryRoot
    {
        /// <summary>
        /// Searches for the server with the corresponding key
        /// </summary>
        /// <param name="instanceKey">instanceKey of the server to search for</param>
        /// <returns>Returns the associated <see cref="InventoryServer">server</see>, if present, otherwise returns null</returns>
        private InventoryServer GetServer(string instanceKey)
        {
            // Only a null list assigned through the Servers setter gets here; the field starts
            // with an empty list.
            if (_servers == null)
            {
                return null;
            }
            try
            {
                foreach (var server in _servers)
                {
                    // Uses ordinal string equality, so keys that differ only in letter case count
                    // as different servers.
                    if (server.InstanceKey == instanceKey)
                    {
                        return server;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error: " +ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Sets the default inventory information for the corresponding SQL instance
        /// </summary>
        /// <param name="rsItem">Contains all SQL instance information including its key</param>
        public void SetInstallFlag(RsItem rsItem)
        {
            if (rsItem.InstanceKey == null)
                return;
            if (_servers == null)
            {
                System.Windows.Forms.MessageBox.Show("Servers list is empty");
                return;
            }
            var server = GetServer(rsItem.InstanceKey);
            if (server == null)
            {
                // A server missing from the inventory is added from the item. This throws when
                // rsItem.Version is null.
                server = new InventoryServer() { InstanceKey = rsItem.InstanceKey, InstanceName = rsItem.InstanceName, SqlPath = rsItem.SqlPath, Version = rsItem.Version.ToString() };
                _servers.Add(server);
            }
            server.IsInstalled = true;
        }

        /// <summary>
        /// Resets all inventory information of the corresponding SQL instance
        /// </summary>
        /// <param name="rsItem">Contains all SQL instance information including its key</param>
        public void SetUninstallFlag(RsItem rsItem)
        {
            // Servers missing from the inventory are left as they are; no entry is created for
            // them.
            if (rsItem.InstanceKey == null)
                return;
            var server = GetServer(rsItem.InstanceKey);
            if (server != null)
            {
                server.IsInstalled = false;
            }
        }

        /// <summary>
        /// Synchronizes the clean data (represented by an RsItem list) with the (possibly extended) data that is already present
        /// in the inventory.
        /// </summary>
        /// <param name="rsItems">List of all Reporting Services instances currently present in the registry</param>
        public void Sync(List<RsItem> rsItems)
        {
            try
            {
                foreach (var item in rsItems)
                {
                    var server = GetServer(item.InstanceKey);
                    if (server == null)
                    {
                        server = new InventoryServer() { InstanceKey = item.InstanceKey, InstanceName = item.InstanceName, SqlPath = item.SqlPath, Version = item.Version.ToString() };
                        // Reading _servers directly skips the null check in the Servers getter. A
                        // null list throws here, and the catch shows the error.
                        _servers.Add(server);
                    }
                    server.IsInstalled = item.IsExtensionInstalled;
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        [XmlArray("Servers")]
        [XmlArrayItem("Server")]
        public List<InventoryServer> Servers
        {
            get
            {
                // XmlSerializer adds items through this getter, so it must never return null.
                if (_servers == null)
                    _servers = new List<InventoryServer>();
                return _servers;
            }
            set
            {
                _servers = value;
            }
        }

        private List<InventoryServer> _servers = new List<InventoryServer>();
    }
}
