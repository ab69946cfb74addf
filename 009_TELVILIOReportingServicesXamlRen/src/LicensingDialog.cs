using System.Drawing;
using System.Windows.Forms;

namespace TELVILIO.ReportingServices.XamlRendering.Installer
{
    /// <summary>
    /// Licence request dialog: shows the name of the report-server machine a licence is requested for.
    /// </summary>
    public class LicensingDialog : Form
    {
        /// <summary>
        /// Machine name the licence is requested for; the installer window fills it in.
        /// </summary>
        public TextBox txtServerMachineName;

        /// <summary>
        /// NetBIOS name of the report-server machine, set by the installer window.
        /// </summary>
        public string strServerNetBIOSName;

        public LicensingDialog()
        {
            Label label = new Label();
            label.AutoSize = true;
            label.Location = new Point(12, 15);
            label.Text = "Server machine name:";

            txtServerMachineName = new TextBox();
            txtServerMachineName.Location = new Point(150, 12);
            txtServerMachineName.Size = new Size(220, 20);

            Button btClose = new Button();
            btClose.Location = new Point(295, 45);
            btClose.Size = new Size(75, 23);
            btClose.Text = "Close";
            btClose.DialogResult = DialogResult.OK;

            this.Controls.Add(label);
            this.Controls.Add(txtServerMachineName);
            this.Controls.Add(btClose);
            this.AcceptButton = btClose;
            this.ClientSize = new Size(384, 80);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Request License";
        }
    }
}
