namespace DSM.Wizard.DLL
{
    partial class ucPageService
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
            this.lblServer = new System.Windows.Forms.Label();
            this.txtServer = new System.Windows.Forms.TextBox();
            this.chkOtherAccount = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.lblUser = new System.Windows.Forms.Label();
            this.txtUser = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.chkImpersonate = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.chkPingWarnings = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.btnInstall = new DevComponents.DotNetBar.ButtonX();
            this.btnUninstall = new DevComponents.DotNetBar.ButtonX();
            this.btnStart = new DevComponents.DotNetBar.ButtonX();
            this.lblState = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblServer
            // 
            this.lblServer.AutoSize = true;
            this.lblServer.Location = new System.Drawing.Point(20, 20);
            this.lblServer.Name = "lblServer";
            this.lblServer.TabIndex = 0;
            this.lblServer.Text = "Service server:";
            // 
            // txtServer
            // 
            this.txtServer.Location = new System.Drawing.Point(150, 17);
            this.txtServer.Name = "txtServer";
            this.txtServer.Size = new System.Drawing.Size(200, 20);
            this.txtServer.TabIndex = 1;
            // 
            // chkOtherAccount
            // 
            this.chkOtherAccount.Location = new System.Drawing.Point(20, 50);
            this.chkOtherAccount.Name = "chkOtherAccount";
            this.chkOtherAccount.Size = new System.Drawing.Size(330, 20);
            this.chkOtherAccount.TabIndex = 2;
            this.chkOtherAccount.Text = "Run the service with another account";
            this.chkOtherAccount.CheckedChanged += new System.EventHandler(this.chkOtherAccount_CheckedChanged);
            // 
            // lblUser
            // 
            this.lblUser.AutoSize = true;
            this.lblUser.Location = new System.Drawing.Point(40, 80);
            this.lblUser.Name = "lblUser";
            this.lblUser.TabIndex = 3;
            this.lblUser.Text = "User (DOMAIN\\user):";
            // 
            // txtUser
            // 
            this.txtUser.Enabled = false;
            this.txtUser.Location = new System.Drawing.Point(170, 77);
            this.txtUser.Name = "txtUser";
            this.txtUser.Size = new System.Drawing.Size(180, 20);
            this.txtUser.TabIndex = 4;
            this.txtUser.TextChanged += new System.EventHandler(this.txtUser_TextChanged);
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(40, 108);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.TabIndex = 5;
            this.lblPassword.Text = "Password:";
            // 
            // txtPassword
            // 
            this.txtPassword.Enabled = false;
            this.txtPassword.Location = new System.Drawing.Point(170, 105);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(180, 20);
            this.txtPassword.TabIndex = 6;
            // 
            // chkImpersonate
            // 
            this.chkImpersonate.Checked = true;
            this.chkImpersonate.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkImpersonate.Location = new System.Drawing.Point(20, 140);
            this.chkImpersonate.Name = "chkImpersonate";
            this.chkImpersonate.Size = new System.Drawing.Size(400, 20);
            this.chkImpersonate.TabIndex = 7;
            this.chkImpersonate.Text = "Impersonate a domain user for each selected domain";
            // 
            // chkPingWarnings
            // 
            this.chkPingWarnings.Location = new System.Drawing.Point(20, 166);
            this.chkPingWarnings.Name = "chkPingWarnings";
            this.chkPingWarnings.Size = new System.Drawing.Size(400, 20);
            this.chkPingWarnings.TabIndex = 8;
            this.chkPingWarnings.Text = global::DSM.Wizard.DLL.Properties.Resources.DB_IncludePingWarnings;
            // 
            // btnInstall
            // 
            this.btnInstall.Image = global::DSM.Wizard.DLL.Properties.Resources.DSM_Install_service_2;
            this.btnInstall.Location = new System.Drawing.Point(20, 204);
            this.btnInstall.Name = "btnInstall";
            this.btnInstall.Size = new System.Drawing.Size(110, 30);
            this.btnInstall.TabIndex = 9;
            this.btnInstall.Text = "Install";
            this.btnInstall.Click += new System.EventHandler(this.btnInstall_Click);
            // 
            // btnUninstall
            // 
            this.btnUninstall.Image = global::DSM.Wizard.DLL.Properties.Resources.Uminstall;
            this.btnUninstall.Location = new System.Drawing.Point(140, 204);
            this.btnUninstall.Name = "btnUninstall";
            this.btnUninstall.Size = new System.Drawing.Size(110, 30);
            this.btnUninstall.TabIndex = 10;
            this.btnUninstall.Text = "Uninstall";
            this.btnUninstall.Click += new System.EventHandler(this.btnUninstall_Click);
            // 
            // btnStart
            // 
            this.btnStart.Image = global::DSM.Wizard.DLL.Properties.Resources._32__Circle__Chrome__Green__Play;
            this.btnStart.Location = new System.Drawing.Point(260, 204);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(110, 30);
            this.btnStart.TabIndex = 11;
            this.btnStart.Text = "Start";
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // lblState
            // 
            this.lblState.AutoSize = true;
            this.lblState.Location = new System.Drawing.Point(20, 248);
            this.lblState.Name = "lblState";
            this.lblState.TabIndex = 12;
            // 
            // ucPageService
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblServer);
            this.Controls.Add(this.txtServer);
            this.Controls.Add(this.chkOtherAccount);
            this.Controls.Add(this.lblUser);
            this.Controls.Add(this.txtUser);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.chkImpersonate);
            this.Controls.Add(this.chkPingWarnings);
            this.Controls.Add(this.btnInstall);
            this.Controls.Add(this.btnUninstall);
            this.Controls.Add(this.btnStart);
            this.Controls.Add(this.lblState);
            this.Name = "ucPageService";
            this.Size = new System.Drawing.Size(586, 348);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblServer;
        private System.Windows.Forms.TextBox txtServer;
        private DevComponents.DotNetBar.Controls.CheckBoxX chkOtherAccount;
        private System.Windows.Forms.Label lblUser;
        private System.Windows.Forms.TextBox txtUser;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox txtPassword;
        private DevComponents.DotNetBar.Controls.CheckBoxX chkImpersonate;
        private DevComponents.DotNetBar.Controls.CheckBoxX chkPingWarnings;
        private DevComponents.DotNetBar.ButtonX btnInstall;
        private DevComponents.DotNetBar.ButtonX btnUninstall;
        private DevComponents.DotNetBar.ButtonX btnStart;
        private System.Windows.Forms.Label lblState;
    }
}
