using System.Windows.Forms;

namespace TELVILIO.ReportingServices.XamlRendering.Installer
{
    /// <summary>
    /// RsLitViewItem describes an RsItem that shows up in the checkbox list on the first page
    /// </summary>
    class RsLitViewItem : ListViewItem
    {
        /// <summary>
        /// Links the list row back to the instance it shows, so the checked rows can be turned into
        /// install or uninstall calls.
        /// </summary>
        public RsItem RsItem { get; set; }
    }
}
