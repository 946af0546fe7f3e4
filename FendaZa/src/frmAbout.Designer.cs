namespace FendaZa
{
    partial class frmAbout
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            if (disposing)
                timerCredits.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAbout));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.btnGoToWebSite = new DevComponents.DotNetBar.ButtonX();
            this.btnFeedBack = new DevComponents.DotNetBar.ButtonX();
            this.btnBuyNow = new DevComponents.DotNetBar.ButtonX();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnBuyFullVersion = new DevComponents.DotNetBar.ButtonX();
            this.btnSetLicense = new DevComponents.DotNetBar.ButtonX();
            this.timerSplash = new System.Windows.Forms.Timer(this.components);
            this.timerChangeStatus = new System.Windows.Forms.Timer(this.components);
            this.lblStatus = new DevComponents.DotNetBar.LabelX();
            this.lblCredits = new System.Windows.Forms.Label();
            this.ucAbout1 = new FendaZa.ucAbout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 53.8023F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20.99914F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20.99914F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 4.199419F));
            this.tableLayoutPanel1.Controls.Add(this.btnGoToWebSite, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.btnFeedBack, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.btnBuyNow, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.ucAbout1, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.pictureBox1, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.btnBuyFullVersion, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.btnSetLicense, 1, 3);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 280F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 7F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 8F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(579, 424);
            this.tableLayoutPanel1.TabIndex = 0;
            this.tableLayoutPanel1.Click += new System.EventHandler(this.tableLayoutPanel1_Click);
            // 
            // btnGoToWebSite
            // 
            this.btnGoToWebSite.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnGoToWebSite.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueOrb;
            this.btnGoToWebSite.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnGoToWebSite.HotTrackingStyle = DevComponents.DotNetBar.eHotTrackingStyle.Underline;
            this.btnGoToWebSite.HoverImage = global::FendaZa.Properties.Resources.Go_to_web_site_2;
            this.btnGoToWebSite.Image = global::FendaZa.Properties.Resources.Go_to_web_site_1;
            this.btnGoToWebSite.Location = new System.Drawing.Point(435, 379);
            this.btnGoToWebSite.Name = "btnGoToWebSite";
            this.btnGoToWebSite.PressedImage = global::FendaZa.Properties.Resources.Go_to_web_site_3;
            this.btnGoToWebSite.Size = new System.Drawing.Size(19, 34);
            this.btnGoToWebSite.TabIndex = 6;
            this.btnGoToWebSite.TabStop = false;
            this.btnGoToWebSite.Click += new System.EventHandler(this.btnGoToWebSite_Click_1);
            // 
            // btnFeedBack
            // 
            this.btnFeedBack.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnFeedBack.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueOrb;
            this.btnFeedBack.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnFeedBack.HotTrackingStyle = DevComponents.DotNetBar.eHotTrackingStyle.Underline;
            this.btnFeedBack.HoverImage = global::FendaZa.Properties.Resources.Feedback_2;
            this.btnFeedBack.Image = global::FendaZa.Properties.Resources.Feedback_1;
            this.btnFeedBack.Location = new System.Drawing.Point(556, 379);
            this.btnFeedBack.Name = "btnFeedBack";
            this.btnFeedBack.PressedImage = global::FendaZa.Properties.Resources.feedback_3;
            this.btnFeedBack.Size = new System.Drawing.Size(19, 34);
            this.btnFeedBack.TabIndex = 5;
            this.btnFeedBack.TabStop = false;
            this.btnFeedBack.Click += new System.EventHandler(this.btnFeedBack_Click);
            // 
            // btnBuyNow
            // 
            this.btnBuyNow.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnBuyNow.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueOrb;
            this.btnBuyNow.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnBuyNow.HotTrackingStyle = DevComponents.DotNetBar.eHotTrackingStyle.Underline;
            this.btnBuyNow.HoverImage = global::FendaZa.Properties.Resources.buy_now_2;
            this.btnBuyNow.Image = global::FendaZa.Properties.Resources.buy_now_1;
            this.btnBuyNow.ImageFixedSize = new System.Drawing.Size(100, 30);
            this.btnBuyNow.Location = new System.Drawing.Point(314, 419);
            this.btnBuyNow.Name = "btnBuyNow";
            this.btnBuyNow.PressedImage = global::FendaZa.Properties.Resources.buy_now_3;
            this.btnBuyNow.Size = new System.Drawing.Size(110, 2);
            this.btnBuyNow.TabIndex = 0;
            this.btnBuyNow.TabStop = false;
            this.btnBuyNow.Click += new System.EventHandler(this.btnBuyNow_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBox1.Image = global::FendaZa.Properties.Resources.Logo_No_Slogen_For_Bright_BKG_82x20;
            this.pictureBox1.Location = new System.Drawing.Point(3, 379);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(100, 34);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox1.TabIndex = 3;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            // 
            // btnBuyFullVersion
            // 
            this.btnBuyFullVersion.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnBuyFullVersion.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueOrb;
            this.btnBuyFullVersion.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnBuyFullVersion.HotTrackingStyle = DevComponents.DotNetBar.eHotTrackingStyle.Underline;
            this.btnBuyFullVersion.HoverImage = global::FendaZa.Properties.Resources.Buy_full_version_2;
            this.btnBuyFullVersion.Image = global::FendaZa.Properties.Resources.Buy_full_version_1;
            this.btnBuyFullVersion.Location = new System.Drawing.Point(3, 419);
            this.btnBuyFullVersion.Name = "btnBuyFullVersion";
            this.btnBuyFullVersion.PressedImage = global::FendaZa.Properties.Resources.Buy_full_version_3;
            this.btnBuyFullVersion.Size = new System.Drawing.Size(106, 2);
            this.btnBuyFullVersion.TabIndex = 4;
            this.btnBuyFullVersion.TabStop = false;
            this.btnBuyFullVersion.Click += new System.EventHandler(this.btnBuyFullVersion_Click);
            // 
            // btnSetLicense
            // 
            this.btnSetLicense.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnSetLicense.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueOrb;
            this.btnSetLicense.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnSetLicense.HotTrackingStyle = DevComponents.DotNetBar.eHotTrackingStyle.Underline;
            this.btnSetLicense.HoverImage = global::FendaZa.Properties.Resources.Set_License_2;
            this.btnSetLicense.Image = global::FendaZa.Properties.Resources.Set_License_1;
            this.btnSetLicense.Location = new System.Drawing.Point(314, 379);
            this.btnSetLicense.Name = "btnSetLicense";
            this.btnSetLicense.PressedImage = global::FendaZa.Properties.Resources.Set_License_3;
            this.btnSetLicense.Size = new System.Drawing.Size(100, 34);
            this.btnSetLicense.TabIndex = 0;
            this.btnSetLicense.TabStop = false;
            this.btnSetLicense.Click += new System.EventHandler(this.btnSetLicense_Click);
            // 
            // timerSplash
            // 
            this.timerSplash.Tick += new System.EventHandler(this.timerSplash_Tick);
            // 
            // timerChangeStatus
            // 
            this.timerChangeStatus.Interval = 500;
            this.timerChangeStatus.Tick += new System.EventHandler(this.timerChangeStatus_Tick);
            // 
            // lblStatus
            // 
            this.lblStatus.ForeColor = System.Drawing.Color.DimGray;
            this.lblStatus.Location = new System.Drawing.Point(3, 425);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(576, 14);
            this.lblStatus.TabIndex = 7;
            this.lblStatus.Text = "labelStatus";
            this.lblStatus.Click += new System.EventHandler(this.lblStatus_Click);
            // 
            // lblCredits
            // 
            this.lblCredits.AutoSize = true;
            this.lblCredits.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.lblCredits.ForeColor = System.Drawing.Color.DimGray;
            this.lblCredits.Location = new System.Drawing.Point(0, 447);
            this.lblCredits.Name = "lblCredits";
            this.lblCredits.Size = new System.Drawing.Size(77, 13);
            this.lblCredits.TabIndex = 8;
            this.lblCredits.Text = "LabelCredits";
            this.lblCredits.MouseLeave += new System.EventHandler(this.lblCredits_MouseLeave_1);
            this.lblCredits.Click += new System.EventHandler(this.lblCredits_Click_1);
            this.lblCredits.MouseHover += new System.EventHandler(this.lblCredits_MouseHover_1);
            // 
            // ucAbout1
            // 
            this.ucAbout1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.SetColumnSpan(this.ucAbout1, 3);
            this.ucAbout1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucAbout1.Location = new System.Drawing.Point(314, 290);
            this.ucAbout1.Name = "ucAbout1";
            this.ucAbout1.Size = new System.Drawing.Size(262, 83);
            this.ucAbout1.sProductName = "Microsoft® Visual Studio® 2005";
            this.ucAbout1.sVersion = "8.0.50727.762";
            this.ucAbout1.TabIndex = 2;
            // 
            // frmAbout
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImage = global::FendaZa.Properties.Resources.Splash_screen_template;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(579, 477);
            this.Controls.Add(this.lblCredits);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.lblStatus);
            this.DoubleBuffered = true;
            this.ForeColor = System.Drawing.Color.Black;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAbout";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "About";
            this.Load += new System.EventHandler(this.frmAbout_Load);
            this.Click += new System.EventHandler(this.frmAbout_Click);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Timer timerSplash;
        private DevComponents.DotNetBar.ButtonX btnSetLicense;
        private DevComponents.DotNetBar.ButtonX btnBuyNow;
        private System.Windows.Forms.PictureBox pictureBox1;
        private DevComponents.DotNetBar.ButtonX btnBuyFullVersion;
        private ucAbout ucAbout1;
        private DevComponents.DotNetBar.ButtonX btnFeedBack;
        private DevComponents.DotNetBar.ButtonX btnGoToWebSite;
        private System.Windows.Forms.Timer timerChangeStatus;
        private DevComponents.DotNetBar.LabelX lblStatus;
        private System.Windows.Forms.Label lblCredits;
    }
}
