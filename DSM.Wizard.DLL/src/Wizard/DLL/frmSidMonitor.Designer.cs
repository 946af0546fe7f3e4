namespace DSM.Wizard.DLL
{
    partial class frmSidMonitor
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSidMonitor));
            this.wizardPage = new DevComponents.DotNetBar.Wizard();
            this.wizardPageWelcome = new DevComponents.DotNetBar.WizardPage();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.wizardPageConnection = new DevComponents.DotNetBar.WizardPage();
            this.ucPageConnection1 = new DSM.Wizard.DLL.ucPageConnection();
            this.wizardPageService = new DevComponents.DotNetBar.WizardPage();
            this.ucPageService1 = new DSM.Wizard.DLL.ucPageService();
            this.wizardPageDomains = new DevComponents.DotNetBar.WizardPage();
            this.ucPageDomains1 = new DSM.Wizard.DLL.ucPageDomains();
            this.wizardPageImpersonate = new DevComponents.DotNetBar.WizardPage();
            this.ucPageImpersonate1 = new DSM.Wizard.DLL.ucPageImpersonate();
            this.wizardPageFinish = new DevComponents.DotNetBar.WizardPage();
            this.ucPageSchedule1 = new DSM.Wizard.DLL.ucPageSchedule();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.wizardPage.SuspendLayout();
            this.wizardPageWelcome.SuspendLayout();
            this.wizardPageConnection.SuspendLayout();
            this.wizardPageService.SuspendLayout();
            this.wizardPageDomains.SuspendLayout();
            this.wizardPageImpersonate.SuspendLayout();
            this.wizardPageFinish.SuspendLayout();
            this.SuspendLayout();
            // 
            // wizardPage
            // 
            this.wizardPage.Cursor = System.Windows.Forms.Cursors.Default;
            this.wizardPage.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // 
            // 
            this.wizardPage.FinishButtonTabIndex = 3;
            this.wizardPage.FooterStyle.BackColor = System.Drawing.SystemColors.Control;
            this.wizardPage.FooterStyle.BackColorGradientAngle = 90;
            this.wizardPage.FooterStyle.BorderBottomWidth = 1;
            this.wizardPage.FooterStyle.BorderColor = System.Drawing.SystemColors.Control;
            this.wizardPage.FooterStyle.BorderLeftWidth = 1;
            this.wizardPage.FooterStyle.BorderRightWidth = 1;
            this.wizardPage.FooterStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Etched;
            this.wizardPage.FooterStyle.BorderTopColor = System.Drawing.SystemColors.Control;
            this.wizardPage.FooterStyle.BorderTopWidth = 1;
            this.wizardPage.FooterStyle.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.wizardPage.FooterStyle.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.wizardPage.HeaderCaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wizardPage.HeaderImageSize = new System.Drawing.Size(48, 48);
            // 
            // 
            // 
            this.wizardPage.HeaderStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.wizardPage.HeaderStyle.BackColorGradientAngle = 90;
            this.wizardPage.HeaderStyle.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Etched;
            this.wizardPage.HeaderStyle.BorderBottomWidth = 1;
            this.wizardPage.HeaderStyle.BorderColor = System.Drawing.SystemColors.Control;
            this.wizardPage.HeaderStyle.BorderLeftWidth = 1;
            this.wizardPage.HeaderStyle.BorderRightWidth = 1;
            this.wizardPage.HeaderStyle.BorderTopWidth = 1;
            this.wizardPage.HeaderStyle.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.wizardPage.HeaderStyle.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.wizardPage.HelpButtonVisible = false;
            this.wizardPage.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            this.wizardPage.Location = new System.Drawing.Point(0, 0);
            this.wizardPage.Name = "wizardPage";
            this.wizardPage.Size = new System.Drawing.Size(677, 478);
            this.wizardPage.TabIndex = 0;
            // 
            // 
            // 
            this.wizardPage.WizardPages.AddRange(new DevComponents.DotNetBar.WizardPage[] {
            this.wizardPageWelcome,
            this.wizardPageConnection,
            this.wizardPageService,
            this.wizardPageDomains,
            this.wizardPageImpersonate,
            this.wizardPageFinish});
            this.wizardPage.CancelButtonClick += new System.ComponentModel.CancelEventHandler(this.wizard1_CancelButtonClick);
            this.wizardPage.FinishButtonClick += new System.ComponentModel.CancelEventHandler(this.wizardPageFinish_FinishButtonClick);
            // 
            // wizardPageWelcome
            // 
            this.wizardPageWelcome.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.wizardPageWelcome.BackColor = System.Drawing.Color.White;
            this.wizardPageWelcome.Controls.Add(this.label1);
            this.wizardPageWelcome.Controls.Add(this.label2);
            this.wizardPageWelcome.Controls.Add(this.label3);
            // 
            // 
            // 
            this.wizardPageWelcome.InteriorPage = false;
            this.wizardPageWelcome.Location = new System.Drawing.Point(0, 0);
            this.wizardPageWelcome.Name = "wizardPageWelcome";
            this.wizardPageWelcome.PageHeaderImage = ((System.Drawing.Image)(resources.GetObject("wizardPageWelcome.PageHeaderImage")));
            this.wizardPageWelcome.Size = new System.Drawing.Size(677, 432);
            // 
            // 
            // 
            this.wizardPageWelcome.Style.BackColor = System.Drawing.Color.White;
            this.wizardPageWelcome.Style.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("wizardPageWelcome.Style.BackgroundImage")));
            this.wizardPageWelcome.TabIndex = 7;
            this.wizardPageWelcome.NextButtonClick += new System.ComponentModel.CancelEventHandler(this.wizardPageWelcome_NextButtonClick);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Tahoma", 16F);
            this.label1.Location = new System.Drawing.Point(262, 88);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(379, 66);
            this.label1.TabIndex = 0;
            this.label1.Text = "Welcome to the D.S.M Initialize Settings Wizard";
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Location = new System.Drawing.Point(264, 190);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(353, 81);
            this.label2.TabIndex = 1;
            this.label2.Text = "This wizard will guide you through the D.S.M Setting process.\r\n\r\nTo complete th" +
                "e process follow the instructions in each level.";
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Location = new System.Drawing.Point(31, 399);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(120, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "To continue, click Next.";
            // 
            // wizardPageConnection
            // 
            this.wizardPageConnection.AntiAlias = false;
            this.wizardPageConnection.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.wizardPageConnection.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.wizardPageConnection.Controls.Add(this.ucPageConnection1);
            this.wizardPageConnection.Location = new System.Drawing.Point(7, 72);
            this.wizardPageConnection.Name = "wizardPageConnection";
            this.wizardPageConnection.PageDescription = "Verify or change the connection string.";
            this.wizardPageConnection.PageHeaderImage = global::DSM.Wizard.DLL.Properties.Resources.wizardicon01;
            this.wizardPageConnection.PageTitle = "Connection string configuration";
            this.wizardPageConnection.Size = new System.Drawing.Size(663, 348);
            this.wizardPageConnection.TabIndex = 8;
            this.wizardPageConnection.CancelButtonClick += new System.ComponentModel.CancelEventHandler(this.wizardPageConnection_CancelButtonClick);
            this.wizardPageConnection.NextButtonClick += new System.ComponentModel.CancelEventHandler(this.wizardPageConnection_NextButtonClick);
            // 
            // ucPageConnection1
            // 
            this.ucPageConnection1.BackColor = System.Drawing.Color.Transparent;
            this.ucPageConnection1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucPageConnection1.Location = new System.Drawing.Point(0, 0);
            this.ucPageConnection1.Name = "ucPageConnection1";
            this.ucPageConnection1.Size = new System.Drawing.Size(663, 348);
            this.ucPageConnection1.TabIndex = 0;
            // 
            // wizardPageService
            // 
            this.wizardPageService.AntiAlias = false;
            this.wizardPageService.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.wizardPageService.Controls.Add(this.ucPageService1);
            this.wizardPageService.Location = new System.Drawing.Point(7, 72);
            this.wizardPageService.Name = "wizardPageService";
            this.wizardPageService.PageHeaderImage = ((System.Drawing.Image)(resources.GetObject("wizardPageService.PageHeaderImage")));
            this.wizardPageService.PageTitle = "Service configuration";
            this.wizardPageService.Size = new System.Drawing.Size(663, 348);
            this.wizardPageService.TabIndex = 9;
            this.wizardPageService.NextButtonClick += new System.ComponentModel.CancelEventHandler(this.wizardPageService_NextButtonClick);
            // 
            // ucPageService1
            // 
            this.ucPageService1.BackColor = System.Drawing.Color.Transparent;
            this.ucPageService1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucPageService1.Location = new System.Drawing.Point(0, 0);
            this.ucPageService1.Name = "ucPageService1";
            this.ucPageService1.Size = new System.Drawing.Size(663, 348);
            this.ucPageService1.TabIndex = 0;
            // 
            // wizardPageDomains
            // 
            this.wizardPageDomains.AntiAlias = false;
            this.wizardPageDomains.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.wizardPageDomains.Controls.Add(this.ucPageDomains1);
            this.wizardPageDomains.Location = new System.Drawing.Point(7, 72);
            this.wizardPageDomains.Name = "wizardPageDomains";
            this.wizardPageDomains.PageDescription = "Get sids of computers related to the selected domains.";
            this.wizardPageDomains.PageHeaderImage = ((System.Drawing.Image)(resources.GetObject("wizardPageDomains.PageHeaderImage")));
            this.wizardPageDomains.PageTitle = "Choose a domain";
            this.wizardPageDomains.Size = new System.Drawing.Size(663, 348);
            this.wizardPageDomains.TabIndex = 10;
            this.wizardPageDomains.NextButtonClick += new System.ComponentModel.CancelEventHandler(this.wizardPageDomains_NextButtonClick_1);
            // 
            // ucPageDomains1
            // 
            this.ucPageDomains1.BackColor = System.Drawing.Color.Transparent;
            this.ucPageDomains1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucPageDomains1.Location = new System.Drawing.Point(0, 0);
            this.ucPageDomains1.Name = "ucPageDomains1";
            this.ucPageDomains1.Size = new System.Drawing.Size(663, 348);
            this.ucPageDomains1.TabIndex = 0;
            // 
            // wizardPageImpersonate
            // 
            this.wizardPageImpersonate.AntiAlias = false;
            this.wizardPageImpersonate.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.wizardPageImpersonate.Controls.Add(this.ucPageImpersonate1);
            this.wizardPageImpersonate.Location = new System.Drawing.Point(7, 72);
            this.wizardPageImpersonate.Name = "wizardPageImpersonate";
            this.wizardPageImpersonate.PageHeaderImage = ((System.Drawing.Image)(resources.GetObject("wizardPageImpersonate.PageHeaderImage")));
            this.wizardPageImpersonate.PageTitle = "Domain Configuration";
            this.wizardPageImpersonate.Size = new System.Drawing.Size(663, 348);
            this.wizardPageImpersonate.TabIndex = 11;
            this.wizardPageImpersonate.BackButtonClick += new System.ComponentModel.CancelEventHandler(this.wizardPageImpersonate_BackButtonClick);
            this.wizardPageImpersonate.NextButtonClick += new System.ComponentModel.CancelEventHandler(this.wizardPageImpersonate_NextButtonClick);
            // 
            // ucPageImpersonate1
            // 
            this.ucPageImpersonate1.BackColor = System.Drawing.Color.Transparent;
            this.ucPageImpersonate1.bIsSelected = false;
            this.ucPageImpersonate1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucPageImpersonate1.Location = new System.Drawing.Point(0, 0);
            this.ucPageImpersonate1.Name = "ucPageImpersonate1";
            this.ucPageImpersonate1.sEncPassword = "";
            this.ucPageImpersonate1.Size = new System.Drawing.Size(663, 348);
            this.ucPageImpersonate1.sUserName = "";
            this.ucPageImpersonate1.TabIndex = 1;
            // 
            // wizardPageFinish
            // 
            this.wizardPageFinish.AntiAlias = false;
            this.wizardPageFinish.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.wizardPageFinish.Controls.Add(this.ucPageSchedule1);
            this.wizardPageFinish.Location = new System.Drawing.Point(7, 72);
            this.wizardPageFinish.Name = "wizardPageFinish";
            this.wizardPageFinish.PageDescription = "Set the time to run the service according to the configured settings.";
            this.wizardPageFinish.PageHeaderImage = ((System.Drawing.Image)(resources.GetObject("wizardPageFinish.PageHeaderImage")));
            this.wizardPageFinish.PageTitle = "Schedule time";
            this.wizardPageFinish.Size = new System.Drawing.Size(663, 348);
            this.wizardPageFinish.TabIndex = 12;
            this.wizardPageFinish.BackButtonClick += new System.ComponentModel.CancelEventHandler(this.wizardPageFinish_BackButtonClick);
            // 
            // ucPageSchedule1
            // 
            this.ucPageSchedule1.BackColor = System.Drawing.Color.Transparent;
            this.ucPageSchedule1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucPageSchedule1.Location = new System.Drawing.Point(0, 0);
            this.ucPageSchedule1.Name = "ucPageSchedule1";
            this.ucPageSchedule1.Size = new System.Drawing.Size(663, 348);
            this.ucPageSchedule1.TabIndex = 0;
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // frmSidMonitor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(677, 478);
            this.Controls.Add(this.wizardPage);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSidMonitor";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "D.S.M. Initialized Wizard";
            this.Load += new System.EventHandler(this.frmSidMonitor_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmSidMonitor_FormClosing);
            this.wizardPage.ResumeLayout(false);
            this.wizardPageWelcome.ResumeLayout(false);
            this.wizardPageConnection.ResumeLayout(false);
            this.wizardPageService.ResumeLayout(false);
            this.wizardPageDomains.ResumeLayout(false);
            this.wizardPageImpersonate.ResumeLayout(false);
            this.wizardPageFinish.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DevComponents.DotNetBar.WizardPage wizardPageWelcome;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private DevComponents.DotNetBar.Wizard wizardPage;
        private DevComponents.DotNetBar.WizardPage wizardPageConnection;
        private ucPageConnection ucPageConnection1;
        private DevComponents.DotNetBar.WizardPage wizardPageService;
        private DevComponents.DotNetBar.WizardPage wizardPageDomains;
        private DevComponents.DotNetBar.WizardPage wizardPageImpersonate;
        private ucPageImpersonate ucPageImpersonate1;
        private ucPageDomains ucPageDomains1;
        private ucPageService ucPageService1;
        private DevComponents.DotNetBar.WizardPage wizardPageFinish;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private ucPageSchedule ucPageSchedule1;
        private System.Windows.Forms.Timer timer1;

    }
}
