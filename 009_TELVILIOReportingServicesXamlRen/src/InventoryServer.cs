using System;
using System.Xml.Serialization;

namespace TELVILIO.ReportingServices.XamlRendering.Installer
{
    /// <summary>
    /// One entry of Installations.xml. Entries are matched to registry instances by InstanceKey,
    /// not by name.
    /// </summary>
    [XmlRoot("Server")]
    public class InventoryServer
    {
        /// <summary>
        /// Represents the Instance Key for finding this instance later in the <see cref="RsWatcher"/> instance.
        /// </summary>
        [XmlAttribute("key")]
        public string InstanceKey { get; set; }

        /// <summary>
        /// Represents the instance of the InventoryServer
        /// </summary>
        [XmlAttribute("name")]
        public string InstanceName { get; set; }
        
        /// <summary>
        /// True, if this instance has been tracked by the extension and the extension is installed for this 
        /// SQL instance
        /// </summary>
        [XmlElement]
        public bool IsInstalled { get; set; }
        
        /// <summary>
        /// Path to the SQL installation
        /// </summary>
        [XmlElement]
        public string SqlPath { get; set; }

        /// <summary>
        /// Version to the SQL installation
        /// </summary>
        [XmlElement]
        public string Version { get; set; }
    }
}
