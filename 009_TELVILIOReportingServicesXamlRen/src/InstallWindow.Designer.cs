namespace TELVILIO.ReportingServices.XamlRendering.Installer
{
    partial class InstallWindow
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstallWindow));
            this.btInstall = new System.Windows.Forms.Button();
            this.btClose = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.listView1 = new System.Windows.Forms.ListView();
            this.nameColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.statusColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.versionColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.sqlPathColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.btRequestLicense = new System.Windows.Forms.Button();
            this.btViewLicense = new System.Windows.Forms.Button();
            this.btRestartServices = new System.Windows.Forms.Button();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.SuspendLayout();
            // 
            // btInstall
            // 
            this.btInstall.Location = new System.Drawing.Point(481, 12);
            this.btInstall.Name = "btInstall";
            this.btInstall.Size = new System.Drawing.Size(71, 23);
            this.btInstall.TabIndex = 5;
            this.btInstall.Text = "Apply";
            this.btInstall.UseVisualStyleBackColor = true;
            this.btInstall.Click += new System.EventHandler(this.btInstall_Click);
            // 
            // btClose
            // 
            this.btClose.Location = new System.Drawing.Point(400, 12);
            this.btClose.Name = "btClose";
            this.btClose.Size = new System.Drawing.Size(75, 23);
            this.btClose.TabIndex = 4;
            this.btClose.Text = "Close";
            this.btClose.UseVisualStyleBackColor = true;
            this.btClose.Click += new System.EventHandler(this.btExit_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(557, 14);
            this.label1.TabIndex = 3;
            this.label1.Text = "Please, select the Reporting Service instances to install or uninstall the XAML rendering extension and click 'Apply'";
            // 
            // listView1
            // 
            this.listView1.CheckBoxes = true;
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.nameColumnHeader,
            this.statusColumnHeader,
            this.versionColumnHeader,
            this.sqlPathColumnHeader});
            this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView1.Location = new System.Drawing.Point(0, 0);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(750, 310);
            this.listView1.TabIndex = 0;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            // 
            // nameColumnHeader
            // 
            this.nameColumnHeader.Text = "SSRS Instance";
            this.nameColumnHeader.Width = 193;
            // 
            // statusColumnHeader
            // 
            this.statusColumnHeader.Text = "Extension Installed";
            this.statusColumnHeader.Width = 122;
            // 
            // versionColumnHeader
            // 
            this.versionColumnHeader.Text = "Version";
            this.versionColumnHeader.Width = 87;
            // 
            // sqlPathColumnHeader
            // 
            this.sqlPathColumnHeader.Text = "Installation Path";
            this.sqlPathColumnHeader.Width = 344;
            // 
            // btRequestLicense
            // 
            this.btRequestLicense.Location = new System.Drawing.Point(142, 12);
            this.btRequestLicense.Name = "btRequestLicense";
            this.btRequestLicense.Size = new System.Drawing.Size(123, 23);
            this.btRequestLicense.TabIndex = 2;
            this.btRequestLicense.Text = "Request License";
            this.btRequestLicense.UseVisualStyleBackColor = true;
            this.btRequestLicense.Click += new System.EventHandler(this.btRequestLicense_Click);
            // 
            // btViewLicense
            // 
            this.btViewLicense.Location = new System.Drawing.Point(13, 12);
            this.btViewLicense.Name = "btViewLicense";
            this.btViewLicense.Size = new System.Drawing.Size(123, 23);
            this.btViewLicense.TabIndex = 1;
            this.btViewLicense.Text = "View License";
            this.btViewLicense.UseVisualStyleBackColor = true;
            this.btViewLicense.Click += new System.EventHandler(this.btViewLicense_Click);
            // 
            // btRestartServices
            // 
            this.btRestartServices.Location = new System.Drawing.Point(271, 12);
            this.btRestartServices.Name = "btRestartServices";
            this.btRestartServices.Size = new System.Drawing.Size(123, 23);
            this.btRestartServices.TabIndex = 3;
            this.btRestartServices.Text = "Restart Services";
            this.btRestartServices.UseVisualStyleBackColor = true;
            this.btRestartServices.Click += new System.EventHandler(this.btRestartServices_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.btViewLicense);
            this.splitContainer1.Panel1.Controls.Add(this.btRestartServices);
            this.splitContainer1.Panel1.Controls.Add(this.btInstall);
            this.splitContainer1.Panel1.Controls.Add(this.btClose);
            this.splitContainer1.Panel1.Controls.Add(this.btRequestLicense);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Size = new System.Drawing.Size(750, 383);
            this.splitContainer1.SplitterDistance = 45;
            this.splitContainer1.TabIndex = 6;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer2.IsSplitterFixed = true;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.label1);
            this.splitContainer2.Panel1MinSize = 20;
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.listView1);
            this.splitContainer2.Size = new System.Drawing.Size(750, 334);
            this.splitContainer2.SplitterDistance = 20;
            this.splitContainer2.TabIndex = 0;
            this.splitContainer2.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainer2_SplitterMoved);
            // 
            // InstallWindow
            // 
            this.ClientSize = new System.Drawing.Size(750, 383);
            this.Controls.Add(this.splitContainer1);
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "InstallWindow";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "XAML Rendering Extension Installer";
            this.Load += new System.EventHandler(this.OnStartingUp);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.InstallWindow_FormClosing);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel1.PerformLayout();
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ColumnHeader nameColumnHeader;
        private System.Windows.Forms.Button btClose;
        private System.Windows.Forms.Button btInstall;
        private System.Windows.Forms.ColumnHeader sqlPathColumnHeader;
        private System.Windows.Forms.ColumnHeader statusColumnHeader;
        private System.Windows.Forms.Button btRequestLicense;
        private System.Windows.Forms.Button btViewLicense;
        private System.Windows.Forms.Button btRestartServices;
        private System.Windows.Forms.SplitContainer splitContainer1;
        public System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.ColumnHeader versionColumnHeader;
    }
}
