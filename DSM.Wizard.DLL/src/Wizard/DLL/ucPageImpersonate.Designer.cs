namespace DSM.Wizard.DLL
{
    partial class ucPageImpersonate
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
            this.lblDomainCaption = new System.Windows.Forms.Label();
            this.lblDomain = new System.Windows.Forms.Label();
            this.chkSelected = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.chkImpersonate = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.lblUser = new System.Windows.Forms.Label();
            this.txtUser = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.lblConfirm = new System.Windows.Forms.Label();
            this.txtConfirm = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lblDomainCaption
            // 
            this.lblDomainCaption.AutoSize = true;
            this.lblDomainCaption.Location = new System.Drawing.Point(20, 20);
            this.lblDomainCaption.Name = "lblDomainCaption";
            this.lblDomainCaption.TabIndex = 0;
            this.lblDomainCaption.Text = "Domain:";
            // 
            // lblDomain
            // 
            this.lblDomain.AutoSize = true;
            this.lblDomain.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblDomain.Location = new System.Drawing.Point(130, 20);
            this.lblDomain.Name = "lblDomain";
            this.lblDomain.TabIndex = 1;
            // 
            // chkSelected
            // 
            this.chkSelected.Location = new System.Drawing.Point(20, 48);
            this.chkSelected.Name = "chkSelected";
            this.chkSelected.Size = new System.Drawing.Size(300, 20);
            this.chkSelected.TabIndex = 2;
            this.chkSelected.Text = "Get the sids of this domain";
            this.chkSelected.CheckedChanged += new System.EventHandler(this.chkSelected_CheckedChanged);
            // 
            // chkImpersonate
            // 
            this.chkImpersonate.Location = new System.Drawing.Point(20, 74);
            this.chkImpersonate.Name = "chkImpersonate";
            this.chkImpersonate.Size = new System.Drawing.Size(300, 20);
            this.chkImpersonate.TabIndex = 3;
            this.chkImpersonate.Text = "Impersonate this user";
            // 
            // lblUser
            // 
            this.lblUser.AutoSize = true;
            this.lblUser.Location = new System.Drawing.Point(20, 108);
            this.lblUser.Name = "lblUser";
            this.lblUser.TabIndex = 4;
            this.lblUser.Text = "User (DOMAIN\\user):";
            // 
            // txtUser
            // 
            this.txtUser.Location = new System.Drawing.Point(150, 105);
            this.txtUser.Name = "txtUser";
            this.txtUser.Size = new System.Drawing.Size(200, 20);
            this.txtUser.TabIndex = 5;
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(20, 136);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.TabIndex = 6;
            this.lblPassword.Text = "Password:";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(150, 133);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(200, 20);
            this.txtPassword.TabIndex = 7;
            // 
            // lblConfirm
            // 
            this.lblConfirm.AutoSize = true;
            this.lblConfirm.Location = new System.Drawing.Point(20, 164);
            this.lblConfirm.Name = "lblConfirm";
            this.lblConfirm.TabIndex = 8;
            this.lblConfirm.Text = "Confirm password:";
            // 
            // txtConfirm
            // 
            this.txtConfirm.Location = new System.Drawing.Point(150, 161);
            this.txtConfirm.Name = "txtConfirm";
            this.txtConfirm.PasswordChar = '*';
            this.txtConfirm.Size = new System.Drawing.Size(200, 20);
            this.txtConfirm.TabIndex = 9;
            // 
            // ucPageImpersonate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblDomainCaption);
            this.Controls.Add(this.lblDomain);
            this.Controls.Add(this.chkSelected);
            this.Controls.Add(this.chkImpersonate);
            this.Controls.Add(this.lblUser);
            this.Controls.Add(this.txtUser);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.lblConfirm);
            this.Controls.Add(this.txtConfirm);
            this.Name = "ucPageImpersonate";
            this.Size = new System.Drawing.Size(586, 348);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblDomainCaption;
        private System.Windows.Forms.Label lblDomain;
        private DevComponents.DotNetBar.Controls.CheckBoxX chkSelected;
        private DevComponents.DotNetBar.Controls.CheckBoxX chkImpersonate;
        private System.Windows.Forms.Label lblUser;
        private System.Windows.Forms.TextBox txtUser;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Label lblConfirm;
        private System.Windows.Forms.TextBox txtConfirm;
    }
}
