using System.Windows.Forms;

namespace TELVILIO.ReportingServices.XamlRendering.Installer
{
    /// <summary>
    /// Represents actual installation state
    /// </summary>
    public enum InstallModeEnum
    {
        /// <summary>
        /// Install, if install button has been pressed
        /// </summary>
        Install = 0, 
        /// <summary>
        /// Uninstall, if uninstall button has been pressed
        /// </summary>
        Uninstall = 1
    }
}
