namespace DSM.Wizard.DLL
{
    partial class frmSettings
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSettings));
            this.itemPanel1 = new DevComponents.DotNetBar.ItemPanel();
            this.btnPageConnection = new DevComponents.DotNetBar.ButtonItem();
            this.btnService = new DevComponents.DotNetBar.ButtonItem();
            this.btnPageDomains = new DevComponents.DotNetBar.ButtonItem();
            this.btnSchedule = new DevComponents.DotNetBar.ButtonItem();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.ucPageService1 = new ucPageService();
            this.ucTabsDomains1 = new ucTabsDomains();
            this.ucPageSchedule1 = new ucPageSchedule();
            this.ucPageConnection1 = new ucPageConnection();
            this.ribbonBar1 = new DevComponents.DotNetBar.RibbonBar();
            this.btnExitNotSave = new DevComponents.DotNetBar.ButtonItem();
            this.btnSaveClose = new DevComponents.DotNetBar.ButtonItem();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.SuspendLayout();
            // 
            // itemPanel1
            // 
            this.itemPanel1.BackgroundStyle.BackColor = System.Drawing.Color.White;
            this.itemPanel1.BackgroundStyle.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.itemPanel1.BackgroundStyle.BorderBottomWidth = 1;
            this.itemPanel1.BackgroundStyle.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(157)))), ((int)(((byte)(185)))));
            this.itemPanel1.BackgroundStyle.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.itemPanel1.BackgroundStyle.BorderLeftWidth = 1;
            this.itemPanel1.BackgroundStyle.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.itemPanel1.BackgroundStyle.BorderRightWidth = 1;
            this.itemPanel1.BackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.itemPanel1.BackgroundStyle.BorderTopWidth = 1;
            this.itemPanel1.BackgroundStyle.PaddingBottom = 1;
            this.itemPanel1.BackgroundStyle.PaddingLeft = 1;
            this.itemPanel1.BackgroundStyle.PaddingRight = 1;
            this.itemPanel1.BackgroundStyle.PaddingTop = 1;
            this.itemPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.itemPanel1.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.btnPageConnection,
            this.btnService,
            this.btnPageDomains,
            this.btnSchedule});
            this.itemPanel1.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.itemPanel1.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            this.itemPanel1.Location = new System.Drawing.Point(0, 0);
            this.itemPanel1.Name = "itemPanel1";
            this.itemPanel1.Size = new System.Drawing.Size(174, 439);
            this.itemPanel1.TabIndex = 0;
            this.itemPanel1.Text = "itemPanel1";
            // 
            // btnPageConnection
            // 
            this.btnPageConnection.ImagePaddingHorizontal = 8;
            this.btnPageConnection.Name = "btnPageConnection";
            this.btnPageConnection.SplitButton = true;
            this.btnPageConnection.Text = "Connection String";
            this.btnPageConnection.Visible = false;
            this.btnPageConnection.Click += new System.EventHandler(this.btnPageConnection_Click);
            // 
            // btnService
            // 
            this.btnService.ImagePaddingHorizontal = 8;
            this.btnService.Name = "btnService";
            this.btnService.Text = "Service Configuration";
            this.btnService.Click += new System.EventHandler(this.btnService_Click);
            // 
            // btnPageDomains
            // 
            this.btnPageDomains.ImagePaddingHorizontal = 8;
            this.btnPageDomains.Name = "btnPageDomains";
            this.btnPageDomains.Text = "Domains";
            this.btnPageDomains.Click += new System.EventHandler(this.btnPageDomains_Click);
            // 
            // btnSchedule
            // 
            this.btnSchedule.ImagePaddingHorizontal = 8;
            this.btnSchedule.Name = "btnSchedule";
            this.btnSchedule.Text = "Schedule Time";
            this.btnSchedule.Click += new System.EventHandler(this.btnSchedule_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.itemPanel1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Size = new System.Drawing.Size(764, 439);
            this.splitContainer1.SplitterDistance = 174;
            this.splitContainer1.TabIndex = 1;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.ucPageService1);
            this.splitContainer2.Panel1.Controls.Add(this.ucTabsDomains1);
            this.splitContainer2.Panel1.Controls.Add(this.ucPageSchedule1);
            this.splitContainer2.Panel1.Controls.Add(this.ucPageConnection1);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.ribbonBar1);
            this.splitContainer2.Size = new System.Drawing.Size(586, 439);
            this.splitContainer2.SplitterDistance = 358;
            this.splitContainer2.TabIndex = 0;
            // 
            // ucPageService1
            // 
            this.ucPageService1.BackColor = System.Drawing.Color.Transparent;
            this.ucPageService1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucPageService1.Location = new System.Drawing.Point(0, 0);
            this.ucPageService1.Name = "ucPageService1";
            this.ucPageService1.Size = new System.Drawing.Size(586, 358);
            this.ucPageService1.TabIndex = 2;
            // 
            // ucTabsDomains1
            // 
            this.ucTabsDomains1.BackColor = System.Drawing.Color.Transparent;
            this.ucTabsDomains1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucTabsDomains1.Location = new System.Drawing.Point(0, 0);
            this.ucTabsDomains1.Name = "ucTabsDomains1";
            this.ucTabsDomains1.Size = new System.Drawing.Size(586, 358);
            this.ucTabsDomains1.TabIndex = 1;
            // 
            // ucPageSchedule1
            // 
            this.ucPageSchedule1.BackColor = System.Drawing.Color.Transparent;
            this.ucPageSchedule1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucPageSchedule1.Location = new System.Drawing.Point(0, 0);
            this.ucPageSchedule1.Name = "ucPageSchedule1";
            this.ucPageSchedule1.Size = new System.Drawing.Size(586, 358);
            this.ucPageSchedule1.TabIndex = 0;
            // 
            // ucPageConnection1
            // 
            this.ucPageConnection1.BackColor = System.Drawing.Color.Transparent;
            this.ucPageConnection1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucPageConnection1.Location = new System.Drawing.Point(0, 0);
            this.ucPageConnection1.Name = "ucPageConnection1";
            this.ucPageConnection1.Size = new System.Drawing.Size(586, 358);
            this.ucPageConnection1.TabIndex = 3;
            // 
            // ribbonBar1
            // 
            this.ribbonBar1.AutoOverflowEnabled = true;
            this.ribbonBar1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ribbonBar1.HorizontalItemAlignment = DevComponents.DotNetBar.eHorizontalItemsAlignment.Right;
            this.ribbonBar1.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.btnExitNotSave,
            this.btnSaveClose});
            this.ribbonBar1.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            this.ribbonBar1.Location = new System.Drawing.Point(0, 0);
            this.ribbonBar1.Name = "ribbonBar1";
            this.ribbonBar1.Size = new System.Drawing.Size(586, 77);
            this.ribbonBar1.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.ribbonBar1.TabIndex = 0;
            this.ribbonBar1.TitleVisible = false;
            // 
            // btnExitNotSave
            // 
            this.btnExitNotSave.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.btnExitNotSave.Image = global::DSM.Wizard.DLL.Properties.Resources.DSM_exit_circle_3;
            this.btnExitNotSave.ImagePaddingHorizontal = 8;
            this.btnExitNotSave.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.btnExitNotSave.Name = "btnExitNotSave";
            this.btnExitNotSave.SubItemsExpandWidth = 14;
            this.btnExitNotSave.Text = "Exit";
            this.btnExitNotSave.Click += new System.EventHandler(this.btnExitNotSave_Click);
            // 
            // btnSaveClose
            // 
            this.btnSaveClose.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.btnSaveClose.Image = global::DSM.Wizard.DLL.Properties.Resources.save_2_32;
            this.btnSaveClose.ImagePaddingHorizontal = 8;
            this.btnSaveClose.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.btnSaveClose.Name = "btnSaveClose";
            this.btnSaveClose.SubItemsExpandWidth = 14;
            this.btnSaveClose.Text = "Save And Close";
            this.btnSaveClose.Click += new System.EventHandler(this.btnSaveClose_Click);
            // 
            // frmSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(764, 439);
            this.Controls.Add(this.splitContainer1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSettings";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "DSM Configuration Settings";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmSettings_FormClosing);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private DevComponents.DotNetBar.ItemPanel itemPanel1;
        private DevComponents.DotNetBar.ButtonItem btnPageDomains;
        private DevComponents.DotNetBar.ButtonItem btnPageConnection;
        private DevComponents.DotNetBar.ButtonItem btnService;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private DevComponents.DotNetBar.ButtonItem btnSchedule;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private ucPageConnection ucPageConnection1;
        private ucPageService ucPageService1;
        private ucTabsDomains ucTabsDomains1;
        private ucPageSchedule ucPageSchedule1;
        private DevComponents.DotNetBar.RibbonBar ribbonBar1;
        private DevComponents.DotNetBar.ButtonItem btnExitNotSave;
        private DevComponents.DotNetBar.ButtonItem btnSaveClose;
    }
}
