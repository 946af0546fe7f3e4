namespace DSM.Wizard.DLL
{
    partial class ucPageDomains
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
            this.lblDomains = new System.Windows.Forms.Label();
            this.clbDomains = new System.Windows.Forms.CheckedListBox();
            this.SuspendLayout();
            // 
            // lblDomains
            // 
            this.lblDomains.AutoSize = true;
            this.lblDomains.Location = new System.Drawing.Point(20, 16);
            this.lblDomains.Name = "lblDomains";
            this.lblDomains.TabIndex = 0;
            this.lblDomains.Text = "Domains to scan:";
            // 
            // clbDomains
            // 
            this.clbDomains.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.clbDomains.CheckOnClick = true;
            this.clbDomains.DisplayMember = "DomainName";
            this.clbDomains.Location = new System.Drawing.Point(20, 36);
            this.clbDomains.Name = "clbDomains";
            this.clbDomains.Size = new System.Drawing.Size(540, 290);
            this.clbDomains.TabIndex = 1;
            // 
            // ucPageDomains
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblDomains);
            this.Controls.Add(this.clbDomains);
            this.Name = "ucPageDomains";
            this.Size = new System.Drawing.Size(586, 348);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblDomains;
        private System.Windows.Forms.CheckedListBox clbDomains;
    }
}
