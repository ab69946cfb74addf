using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Serialization;

namespace TELVILIO.ReportingServices.XamlRendering.Installer
{
    /// <summary>
    /// Describes an InventoryWatcher instance that watches all Reporting Services instances on the local machine and 
    /// the corresponding installation state of the extension
    /// </summary>
    public class InventoryWatcher
    {
        /// <summary>
        /// Initializes a new instance of the InventoryWatcher class.
        /// </summary>
        /// <param name="assemblyPath">Supplies the path the assembly (and therefore the inventory in which it resides) is getting loaded from</param>
        public InventoryWatcher(string assemblyPath)
        {
            // The inventory is loaded or created at construction, so a missing Installations.xml
            // is written to disk right away.
            AssemblyPath = assemblyPath;
            Initialize();
        }

        /// <summary>
        /// Tries to find and delete the inventory in the corresponding assemblyPath
        /// </summary>
        public void Delete()
        {
            string destination = Path.Combine(AssemblyPath, @"Installations.xml");
            try
            {
                if (File.Exists(destination))
                {
                    File.Delete(destination);
                }
            }
            catch { }
        }

        /// <summary>
        /// Tries to deserialize the Installations.xml at the corresponding inventoryFile path and returns an corresponding
        /// <see cref="InventoryRoot">InventoryRoot</see> instance.
        /// </summary>
        /// <param name="stream">Stream representing the file to deserialize from</param>
        /// <returns>Returns an object of InventoryRoot that is loaded from the Installations.xml</returns>
        private InventoryRoot Deserialize(Stream stream)
        {
            // The passed stream is disposed here, so the caller must not use it afterwards.
            using (Stream readerStream = stream)
            {
                XmlSerializer serializer = new XmlSerializer(typeof(InventoryRoot));
                // A malformed Installations.xml throws InvalidOperationException out of the
                // constructor.
                return (InventoryRoot)serializer.Deserialize(stream);
            }
        }

        /// <summary>
        /// Loads the inventory from the path into a corresponding InventoryRoot instance
        /// </summary>
        private void Initialize()
        {
            string destination = Path.Combine(AssemblyPath, @"Installations.xml");
            if (!File.Exists(destination))
            {
                _inventory = new InventoryRoot();
                // An empty inventory is written first, so a later Save replaces an existing file
                // instead of creating it.
                Serialize(destination, _inventory);
            }
            else
            {
                _inventory = Deserialize(new FileStream(destination, FileMode.Open, FileAccess.Read));
            }
        }

        /// <summary>
        /// The actual inventory
        /// </summary>
        private InventoryRoot _inventory;

        /// <summary>
        /// Gets or sets the assemblyPath the inventory and the installer is located at
        /// </summary>
        public string AssemblyPath
        {
            get;
            set;
        }

        /// <summary>
        /// Saves the inventory to the corresponding AssemblyPath.
        /// </summary>
        public void Save()
        {
            Serialize(Path.Combine(AssemblyPath, @"Installations.xml"), _inventory);
        }

        /// <summary>
        /// Serializes the corresponding inventory to the corresponding file
        /// </summary>
        /// <param name="filename">File to which the inventory will be serialized</param>
        /// <param name="inventory">inventory which has to be serialized</param>
        private void Serialize(string filename, InventoryRoot inventory)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(InventoryRoot));
            // The old file is deleted before writing, so a failure during serialization leaves no
            // inventory file at all.
            if (File.Exists(filename))
                File.Delete(filename);
            // CreateNew throws if the file appears again between the delete and this call.
            using (Stream writerStream = new FileStream(filename, FileMode.CreateNew, FileAccess.Write))
            {
                serializer.Serialize(writerStream, inventory);
            }
        }

        /// <summary>
        /// Sets the default install flag for inventory tracking after an extension has been installed on a certain machine
        /// </summary>
        /// <param name="rsItem">Supplies the information of the corresponding extension which has been installed on a server</param>
        public void SetInstallFlag(RsItem rsItem)
        {
            // Only this method checks for a null inventory. SetUninstallFlag and Sync assume
            // Initialize has succeeded.
            if (_inventory == null)
                return;
            _inventory.SetInstallFlag(rsItem);
        }

        /// <summary>
        /// Resets the inventory flag if the extension has been removed again
        /// </summary>
        /// <param name="rsItem">Supplies the information of the corresponding extension which has been installed on a server</param>
        public void SetUninstallFlag(RsItem rsItem)
        {
            _inventory.SetUninstallFlag(rsItem);
        }

        /// <summary>
        /// Synchronizes the inventory with the current installations RsItems collection
        /// </summary>
        /// <param name="rsItems">rsItems is the collection of RsItems from the local machine registry</param>
        public void Sync(List<RsItem> rsItems)
        {
            _inventory.Sync(rsItems);
        }
    }
}
