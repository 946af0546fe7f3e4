namespace DSM.Wizard.DLL
{
    partial class ucPageConnection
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
            this.lblConnectionString = new System.Windows.Forms.Label();
            this.txtConnectionString = new System.Windows.Forms.TextBox();
            this.btnNewConnection = new DevComponents.DotNetBar.ButtonX();
            this.btnTestConnection = new DevComponents.DotNetBar.ButtonX();
            this.lblStatus = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblConnectionString
            // 
            this.lblConnectionString.AutoSize = true;
            this.lblConnectionString.Location = new System.Drawing.Point(20, 24);
            this.lblConnectionString.Name = "lblConnectionString";
            this.lblConnectionString.TabIndex = 0;
            this.lblConnectionString.Text = "Connection string:";
            // 
            // txtConnectionString
            // 
            this.txtConnectionString.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtConnectionString.Location = new System.Drawing.Point(20, 44);
            this.txtConnectionString.Multiline = true;
            this.txtConnectionString.Name = "txtConnectionString";
            this.txtConnectionString.ReadOnly = true;
            this.txtConnectionString.Size = new System.Drawing.Size(540, 60);
            this.txtConnectionString.TabIndex = 1;
            // 
            // btnNewConnection
            // 
            this.btnNewConnection.Image = global::DSM.Wizard.DLL.Properties.Resources.New_connection_32_2;
            this.btnNewConnection.Location = new System.Drawing.Point(20, 120);
            this.btnNewConnection.Name = "btnNewConnection";
            this.btnNewConnection.Size = new System.Drawing.Size(130, 30);
            this.btnNewConnection.TabIndex = 2;
            this.btnNewConnection.Text = "New connection";
            this.btnNewConnection.Click += new System.EventHandler(this.btnNewConnection_Click);
            // 
            // btnTestConnection
            // 
            this.btnTestConnection.Image = global::DSM.Wizard.DLL.Properties.Resources.DSM_test_connection_circle_32;
            this.btnTestConnection.Location = new System.Drawing.Point(160, 120);
            this.btnTestConnection.Name = "btnTestConnection";
            this.btnTestConnection.Size = new System.Drawing.Size(130, 30);
            this.btnTestConnection.TabIndex = 3;
            this.btnTestConnection.Text = "Test connection";
            this.btnTestConnection.Click += new System.EventHandler(this.btnTestConnection_Click);
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Location = new System.Drawing.Point(20, 164);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.TabIndex = 4;
            // 
            // ucPageConnection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblConnectionString);
            this.Controls.Add(this.txtConnectionString);
            this.Controls.Add(this.btnNewConnection);
            this.Controls.Add(this.btnTestConnection);
            this.Controls.Add(this.lblStatus);
            this.Name = "ucPageConnection";
            this.Size = new System.Drawing.Size(586, 348);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblConnectionString;
        private System.Windows.Forms.TextBox txtConnectionString;
        private DevComponents.DotNetBar.ButtonX btnNewConnection;
        private DevComponents.DotNetBar.ButtonX btnTestConnection;
        private System.Windows.Forms.Label lblStatus;
    }
}
