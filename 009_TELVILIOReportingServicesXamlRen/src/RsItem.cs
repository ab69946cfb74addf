using System;

namespace TELVILIO.ReportingServices.XamlRendering.Installer
{
    /// <summary>
    /// Describes a SQL instance. This could even be the extension itself.
    /// </summary>
    public class RsItem
    { 
        /// <summary>
        /// Set by InstallerHelper.CheckInstallation from the configuration and policy files, and
        /// forced to False when the assembly file is absent.
        /// </summary>
        public InstalledStatusEnum InstallStatus { get; set; }

        public string InstanceKey { get; set; }

        public string InstanceName { get; set; }

        /// <summary>
        /// True only when the rendering assembly file exists in the instance's ReportServer\bin
        /// folder.
        /// </summary>
        public bool IsExtensionInstalled { get; set; }

        public string ProductName { get; set; }

        public string SqlPath { get; set; }

        public Version Version { get; set; }
    }
}
