namespace DSM.Wizard.DLL
{
    partial class ucTabsDomains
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
            this.tabDomains = new System.Windows.Forms.TabControl();
            this.SuspendLayout();
            // 
            // tabDomains
            // 
            this.tabDomains.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabDomains.Location = new System.Drawing.Point(0, 0);
            this.tabDomains.Name = "tabDomains";
            this.tabDomains.Size = new System.Drawing.Size(586, 358);
            this.tabDomains.TabIndex = 0;
            this.tabDomains.Deselecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabDomains_Deselecting);
            // 
            // ucTabsDomains
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabDomains);
            this.Name = "ucTabsDomains";
            this.Size = new System.Drawing.Size(586, 358);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TabControl tabDomains;
    }
}
