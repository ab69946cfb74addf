using System.Drawing;
using System.Windows.Forms;

namespace TELVILIO.ReportingServices.XamlRendering.Installer
{
    /// <summary>
    /// Shows a licence file; the installer window navigates the browser to it.
    /// </summary>
    public class FrmLicense : Form
    {
        public WebBrowser webBrowser;

        public FrmLicense()
        {
            webBrowser = new WebBrowser();
            webBrowser.Dock = DockStyle.Fill;

            this.Controls.Add(webBrowser);
            this.ClientSize = new Size(600, 450);
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "License";
        }
    }
}
