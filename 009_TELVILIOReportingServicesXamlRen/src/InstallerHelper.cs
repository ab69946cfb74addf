using System;
using System.Linq;
using Microsoft.Win32;
using System.IO;
using System.Diagnostics;
using System.Xml;
using System.Windows.Forms;

namespace TELVILIO.ReportingServices.XamlRendering.Installer
{
    /// <summary>
    /// This helper does the heavy lifting of copying files and changing the configuration files if needed.
    /// </summary>
    class InstallerHelper
    {
        /// <summary>
        /// RootFolder holds the name of the report server folder inside the SQL installation
        /// </summary>
        private static readonly string RootFolder = "ReportServer";

        /// <summary>
        /// ConfigFile holds the name of the configuration file that contains the <see cref="ExtensionXPath">Extensions</see> section
        /// </summary>
        private static readonly string ConfigFile = "rsreportserver.config";

        /// <summary>
        /// ExtensionName represents the name for installing the <see cref="ExtensionType">extension</see>
        /// </summary>
        private static readonly string ExtensionName = "XAML";
        
        /// <summary>
        /// ExtensionType represents the type to set in the <see cref="ConfigFile">configuration file</see>
        /// </summary>
        private static readonly string ExtensionType = @"TELVILIO.ReportingServices.XamlRendering.XamlRenderer,TELVILIO.ReportingServices.XamlRendering";

        /// <summary>
        /// Used instead of ExtensionType when Is2008 is set, meaning an instance of major version
        /// 10 or later was last read by RsWatcher.
        /// </summary>
        private static readonly string ExtensionType2008 = @"TELVILIO.ReportingServices.XamlRendering.XamlRenderer,TELVILIO.ReportingServices.XamlRendering.2008";

        /// <summary>
        /// ExtensionXPath represents the XPath location of the SSRS Extensions
        /// </summary>
        private static readonly string ExtensionXPath = "Extensions/Render";

        /// <summary>
        /// LicenseFile represents a Filemask for loading the License file
        /// </summary>
        private static readonly string LicenseFile = "*_license.xml";
        
        /// <summary>
        /// PolicyClassName represents the name of the code group
        /// </summary>
        private static readonly string PolicyClassName = "TELVILIOCodeGroup";
        
        /// <summary>
        /// PolicyCodeGroupXPath represents the XPath location of the code group in the <see cref="PolicyFile">policy file</see>
        /// </summary>
        private static readonly string PolicyCodeGroupXPath = "mscorlib/security/policy/PolicyLevel/CodeGroup";
        
        /// <summary>
        /// PolicyFile represents the filename of the policy file that needs to be modified for SSRS in order to allow execution
        /// </summary>
        private static readonly string PolicyFile = "rssrvpolicy.config";

        #region Public fields

        /// <summary>
        /// _RenderingAssembly represents the assembly to install with SSRS
        /// </summary>
        private static readonly string _RenderingAssembly = @"TELVILIO.ReportingServices.XamlRendering.dll";

        /// <summary>
        /// The debug symbol files are copied and deleted on a best-effort basis; failures with them
        /// never fail an install.
        /// </summary>
        private static readonly string _RenderingAssemblyPDB = @"TELVILIO.ReportingServices.XamlRendering.pdb";

        private static readonly string _RenderingAssembly2008 = @"TELVILIO.ReportingServices.XamlRendering.2008.dll";

        private static readonly string _RenderingAssembly2008PDB = @"TELVILIO.ReportingServices.XamlRendering.2008.pdb";

        #endregion

        #region Private fields
        /// <summary>
        /// This is static, so creating a new InstallerHelper changes the source folder for every
        /// caller, including the static CheckInstallation.
        /// </summary>
        private static string _sourcePath;
        #endregion

        /// <summary>
        /// Set from the instance's version by the check, install and uninstall of each instance; the
        /// properties below read it to pick the assembly file names.
        /// </summary>
        internal static bool Is2008 = false;

        public static string RenderingAssembly
        {
            get
            {
                if (Is2008)
                {
                    return _RenderingAssembly2008;
                }
                return _RenderingAssembly;
            }
        }

        public static string RenderingAssemblyPDB
        {
            get
            {
                if (Is2008)
                {
                    return _RenderingAssembly2008PDB;
                }
                return _RenderingAssemblyPDB;
            }
        }

        /// <summary>
        /// Creates a new instance of this class
        /// </summary>
        /// <param name="sourcePath">sourcePath of the XamlRendering assembly and all resources</param>
        public InstallerHelper(string sourcePath)
        {
            // A null or empty path is replaced by the executable's folder only when license files
            // are copied. Assembly copying in Install uses the value as given.
            _sourcePath = sourcePath;
        }

        /// <summary>
        /// Determines the naming of the service in the services list. This depends on the version of
        /// SSRS (SSRS for SQL Server 2008 is called different).
        /// </summary>
        /// <returns>Returns the ServiceDisplayName that is displayed in the Windows Services panel.</returns>
        public static string GetServiceDisplayName()
        {
            try
            {
                // Searches for a service whose display name starts with the default reporting
                // service name. Any registry failure falls through to the default name.
                string defaultServiceName = "SQL Server Reporting Services";
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services"))
                {
                    foreach (string subKeyName in key.GetSubKeyNames())
                    {
                        using (RegistryKey subKey = key.OpenSubKey(subKeyName))
                        {
                            object value = subKey.GetValue("ImagePath");
                            if (value != null)
                            {
                                string path = value as string;
                                if (path != null)
                                {
                                    string name = subKey.GetValue("DisplayName") as string;
                                    if (name != null && name.StartsWith(defaultServiceName, StringComparison.OrdinalIgnoreCase))
                                    {
                                        string displayName = (string)subKey.GetValue("DisplayName");
                                        if (displayName == null)
                                            displayName = subKeyName;
                                        return displayName;
                                    }
                                }
                            }
                        }
                        
                    }
                }
            }
            catch {}
            return "SQL Server Reporting Services";
        }

        /// <summary>
        /// Checks the installation of the SQL instance
        /// </summary>
        /// <param name="rsItem">contains all required information to check the installation</param>
        public static void CheckInstallation(RsItem rsItem)
        {
            rsItem.IsExtensionInstalled = false;
            rsItem.InstallStatus = InstalledStatusEnum.False;
            // The assembly and type names follow this item's server generation.
            Is2008 = rsItem.Version.Major > 9;
            string dest2 = Path.Combine(Path.Combine(rsItem.SqlPath, RootFolder + @"\bin"), RenderingAssembly);
            if (File.Exists(dest2))
            {
                rsItem.IsExtensionInstalled = true;
            }

            // CheckInstallStatus throws when either configuration file is missing or malformed.
            // The exception passes to RsWatcher, which then drops the instance.
            CheckInstallStatus(rsItem);
            // The file check overrides the configuration check: an extension registered in
            // configuration but without its assembly counts as not installed.
            if (!rsItem.IsExtensionInstalled)
            {
                rsItem.InstallStatus = InstalledStatusEnum.False;
            }
            
            try
            {
                string destPath = Path.Combine(rsItem.SqlPath, RootFolder + @"\bin");
                if (String.IsNullOrEmpty(_sourcePath))
                    _sourcePath = Path.GetDirectoryName(Application.ExecutablePath);
                // Besides being a check, this copies every matching license file to the server's
                // bin folder and to the Windows system folder, overwriting existing copies. Errors
                // are ignored.
                string[] files = Directory.GetFiles(_sourcePath, LicenseFile);
                foreach (string sourceName in files)
                {
                    File.Copy(sourceName, Path.Combine(destPath, Path.GetFileName(sourceName)), true);
                    File.Copy(sourceName, Path.Combine(Environment.SystemDirectory, Path.GetFileName(sourceName)), true);
                }

            }
            catch (Exception)
            {
            }        
        }

        /// <summary>
        /// The result is True only when the render extension is registered and the policy code
        /// group is present. If the policy file lacks the outer FirstMatchCodeGroup, the
        /// render-extension result alone decides.
        /// </summary>
        private static void CheckInstallStatus(RsItem rsItem)
        {
            rsItem.InstallStatus = InstalledStatusEnum.Unknown;

            string bin = Path.Combine(rsItem.SqlPath, RootFolder);
            XmlDocument doc = new XmlDocument();
            XmlDocument docPolicy = new XmlDocument();
            // Removing the resolver keeps external DTDs and entities in the server files from
            // being fetched during Load.
            doc.XmlResolver = null;
            docPolicy.XmlResolver = null;
            doc.Load(Path.Combine(bin, ConfigFile));
            XmlElement extensionNode = doc.DocumentElement.SelectSingleNode(ExtensionXPath) as XmlElement;
            if (extensionNode != null)
            {
                // The literal 'XAML' has to stay equal to ExtensionName, or registrations would
                // not be found.
                XmlElement telvilioExtension = extensionNode.SelectSingleNode("Extension[@Name='XAML']") as XmlElement;
                if (telvilioExtension != null)
                {
                    rsItem.InstallStatus = InstalledStatusEnum.True;
                }
            }
            docPolicy.Load(Path.Combine(bin, PolicyFile));
            extensionNode = docPolicy.DocumentElement.SelectSingleNode(PolicyCodeGroupXPath) as XmlElement;
            if (extensionNode != null)
            {
                XmlElement telvilioPermissionsCodeGroup = extensionNode.SelectSingleNode("CodeGroup[@class='FirstMatchCodeGroup']") as XmlElement;
                if (telvilioPermissionsCodeGroup != null)
                {
                    XmlElement telvilioGroup = telvilioPermissionsCodeGroup.SelectSingleNode(string.Format("CodeGroup[@Name='{0}']", PolicyClassName)) as XmlElement;
                    if (telvilioGroup != null)
                    {
                        // The code group alone does not raise Unknown to True; the render
                        // extension also has to be registered.
                        if (rsItem.InstallStatus != InstalledStatusEnum.Unknown)
                            rsItem.InstallStatus = InstalledStatusEnum.True;

                    }
                    else
                    {
                        rsItem.InstallStatus = InstalledStatusEnum.Unknown;
                    }
                }
            }
        }

        private XmlNode CreateExtensionElement(XmlDocument xDocument)
        {
            XmlElement extensionNode = xDocument.CreateElement("Extension");
            extensionNode.SetAttribute("Name", ExtensionName);
            extensionNode.SetAttribute("Type", Is2008 ? ExtensionType2008: ExtensionType );
            return extensionNode;
        }

        /// <summary>
        /// Grants FullTrust to code loaded from the rendering assembly's path in this instance's
        /// bin folder, and to nothing else.
        /// </summary>
        private XmlNode CreatePolicyElement(XmlDocument xDocument, RsItem rsItem)
        {
            XmlElement codeGroup = xDocument.CreateElement("CodeGroup");
            codeGroup.SetAttribute("class", "UnionCodeGroup");
            codeGroup.SetAttribute("version", "1");
            codeGroup.SetAttribute("Name", PolicyClassName);
            codeGroup.SetAttribute("Description", "");
            codeGroup.SetAttribute("PermissionSetName", "FullTrust");
            string assemblyPath = Path.Combine(rsItem.SqlPath, RootFolder + @"\bin");
            XmlElement urlMembership = xDocument.CreateElement("IMembershipCondition");
            urlMembership.SetAttribute("class", "UrlMembershipCondition");
            urlMembership.SetAttribute("version", "1");
            urlMembership.SetAttribute("Url", Path.Combine(assemblyPath, RenderingAssembly));
            codeGroup.AppendChild(urlMembership);
            return codeGroup;
        }

        /// <summary>
        /// Returns true, if the installation process has been successful, otherwise false.
        /// </summary>
        /// <param name="rsItem">contains the extension and all other required information for the installation.</param>
        /// <returns>True, if installation has been successful; otherwise false</returns>
        public bool Install(RsItem rsItem)
        {
            Is2008 = rsItem.Version.Major > 9;
            try
            {
                string assemblyPath = Path.Combine(rsItem.SqlPath, RootFolder + @"\bin");
                // An assembly that already exists is not overwritten, so installing again keeps
                // the old binary.
                if (!File.Exists(Path.Combine(assemblyPath, RenderingAssembly)))
                {
                    // Throws when the source assembly is missing. That makes Install return false
                    // before either configuration file is touched.
                    File.Copy(Path.Combine(_sourcePath, RenderingAssembly), Path.Combine(assemblyPath, RenderingAssembly));
                }
                try
                {
                    if (!File.Exists(Path.Combine(assemblyPath, RenderingAssemblyPDB)) && File.Exists(Path.Combine(_sourcePath, RenderingAssemblyPDB)))
                    {
                        File.Copy(Path.Combine(_sourcePath, RenderingAssemblyPDB), Path.Combine(assemblyPath, RenderingAssemblyPDB));
                    }
                }
                catch { }

                try
                {
                    if (String.IsNullOrEmpty(_sourcePath))
                        _sourcePath = Path.GetDirectoryName(Application.ExecutablePath);
                    string[] files = Directory.GetFiles(_sourcePath, LicenseFile);
                    foreach (string sourceName in files)
                    {
                        File.Copy(sourceName, Path.Combine(assemblyPath, Path.GetFileName(sourceName)), true);
                    }
                }
                catch { }        
                // This runs last, so configuration files change only after the assembly is in
                // place.
                ModifyConfigurationFiles(true, rsItem);
            }
            catch { 
                return false;
            }
            return true;
        }

        /// <summary>
        /// Any existing entry is removed first and added again only when appendFlag is true.
        /// Repeated installs therefore leave a single entry, and uninstall removes it.
        /// </summary>
        private void ModifyConfigurationFiles(bool appendFlag, RsItem rsItem)
        {
            string bin = Path.Combine(rsItem.SqlPath, RootFolder);
            XmlDocument doc = new XmlDocument();
            XmlDocument docPolicy = new XmlDocument();
            doc.XmlResolver = null;
            docPolicy.XmlResolver = null;
            doc.Load(Path.Combine(bin, ConfigFile));
            XmlElement extensionNode = doc.DocumentElement.SelectSingleNode(ExtensionXPath) as XmlElement;
            if (extensionNode != null)
            {
                XmlElement telvilioExtension = extensionNode.SelectSingleNode("Extension[@Name='XAML']") as XmlElement;
                if (telvilioExtension != null)
                {
                    extensionNode.RemoveChild(telvilioExtension);
                }
                if (appendFlag)
                {
                    extensionNode.AppendChild(CreateExtensionElement(doc));
                }
            }
            // The server configuration is saved before the policy file is loaded. If the policy
            // step fails, the extension stays registered without its code group.
            doc.Save(Path.Combine(bin, ConfigFile));
            docPolicy.Load(Path.Combine(bin, PolicyFile));
            extensionNode = docPolicy.DocumentElement.SelectSingleNode(PolicyCodeGroupXPath) as XmlElement;
            if (extensionNode != null)
            {
                XmlElement telvilioPermissionsCodeGroup = extensionNode.SelectSingleNode("CodeGroup[@class='FirstMatchCodeGroup']") as XmlElement;
                if (telvilioPermissionsCodeGroup != null)
                {
                    XmlElement telvilioGroup = telvilioPermissionsCodeGroup.SelectSingleNode(string.Format("CodeGroup[@Name='{0}']", PolicyClassName)) as XmlElement;
                    if (telvilioGroup != null)
                    {
                        // The code group is re-added as the last child of the FirstMatchCodeGroup,
                        // after any earlier groups.
                        telvilioPermissionsCodeGroup.RemoveChild(telvilioGroup);
                    }
                    if (appendFlag)
                    {
                        telvilioPermissionsCodeGroup.AppendChild(CreatePolicyElement(docPolicy, rsItem));
                    }
                }
            }
            docPolicy.Save(Path.Combine(bin, PolicyFile));
        }
        /// <summary>
        /// Returns true, if the unisntall process has been successful, otherwise false
        /// </summary>
        /// <param name="rsItem">rsItem contains all required information to uninstall the extension</param>
        /// <returns>True, if the uninstall process was successful.</returns>
        public bool Uninstall(RsItem rsItem)
        {
            Is2008 = rsItem.Version.Major > 9;
            try
            {
                // Configuration is changed before the files are deleted, so the server is not left
                // pointing at a removed assembly. If this step fails, the files are kept.
                ModifyConfigurationFiles(false, rsItem);
                string destFolder = Path.Combine(rsItem.SqlPath, RootFolder + @"\bin");
                if (File.Exists(Path.Combine(destFolder, RenderingAssembly)))
                {
                    File.Delete(Path.Combine(destFolder, RenderingAssembly));
                }
                try
                {
                    if (File.Exists(Path.Combine(destFolder, RenderingAssemblyPDB)))
                    {
                        File.Delete(Path.Combine(destFolder, RenderingAssemblyPDB));
                    }
                }
                catch(Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }

            return true;
        }
    }
}
