namespace FendaZa
{
    partial class frmEvaluation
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmEvaluation));
            this.btnSetLicense = new DevComponents.DotNetBar.ButtonX();
            this.lblMessage = new DevComponents.DotNetBar.LabelX();
            this.btnBuyNow = new DevComponents.DotNetBar.ButtonX();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.btnContinue = new DevComponents.DotNetBar.ButtonX();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.txtEula = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.btnClose = new DevComponents.DotNetBar.ButtonX();
            this.btnFeedback = new DevComponents.DotNetBar.ButtonX();
            this.btnGoToWebSite = new DevComponents.DotNetBar.ButtonX();
            this.btnBuyFullVersion = new DevComponents.DotNetBar.ButtonX();
            this.timerStatus = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnSetLicense
            // 
            this.btnSetLicense.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnSetLicense.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.tableLayoutPanel1.SetColumnSpan(this.btnSetLicense, 4);
            this.btnSetLicense.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnSetLicense.HotTrackingStyle = DevComponents.DotNetBar.eHotTrackingStyle.Image;
            this.btnSetLicense.HoverImage = global::FendaZa.Properties.Resources.Set_License_2;
            this.btnSetLicense.Image = global::FendaZa.Properties.Resources.Set_License_1;
            this.btnSetLicense.ImageFixedSize = new System.Drawing.Size(96, 26);
            this.btnSetLicense.Location = new System.Drawing.Point(3, 463);
            this.btnSetLicense.Name = "btnSetLicense";
            this.btnSetLicense.PressedImage = global::FendaZa.Properties.Resources.Set_License_3;
            this.btnSetLicense.Size = new System.Drawing.Size(106, 20);
            this.btnSetLicense.TabIndex = 1;
            this.btnSetLicense.TabStop = false;
            this.btnSetLicense.Visible = false;
            this.btnSetLicense.Click += new System.EventHandler(this.btnSetLicense_Click);
            // 
            // lblMessage
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.lblMessage, 14);
            this.lblMessage.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.lblMessage.ForeColor = System.Drawing.Color.White;
            this.lblMessage.Location = new System.Drawing.Point(3, 81);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(387, 23);
            this.lblMessage.TabIndex = 12;
            // 
            // btnBuyNow
            // 
            this.btnBuyNow.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnBuyNow.BackColor = System.Drawing.Color.Transparent;
            this.btnBuyNow.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.tableLayoutPanel1.SetColumnSpan(this.btnBuyNow, 4);
            this.btnBuyNow.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnBuyNow.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.btnBuyNow.HotTrackingStyle = DevComponents.DotNetBar.eHotTrackingStyle.Image;
            this.btnBuyNow.HoverImage = global::FendaZa.Properties.Resources.buy_now_2;
            this.btnBuyNow.Image = global::FendaZa.Properties.Resources.buy_now_1;
            this.btnBuyNow.ImageFixedSize = new System.Drawing.Size(96, 26);
            this.btnBuyNow.Location = new System.Drawing.Point(3, 489);
            this.btnBuyNow.Name = "btnBuyNow";
            this.btnBuyNow.PressedImage = global::FendaZa.Properties.Resources.buy_now_3;
            this.btnBuyNow.Size = new System.Drawing.Size(106, 14);
            this.btnBuyNow.TabIndex = 11;
            this.btnBuyNow.TabStop = false;
            this.btnBuyNow.Visible = false;
            this.btnBuyNow.Click += new System.EventHandler(this.btnBuyNow_Click);
            // 
            // pictureBox2
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.pictureBox2, 4);
            this.pictureBox2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox2.Image = global::FendaZa.Properties.Resources.Logo_No_Slogen_For_Black_BKG_82x20;
            this.pictureBox2.Location = new System.Drawing.Point(115, 489);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(106, 14);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox2.TabIndex = 9;
            this.pictureBox2.TabStop = false;
            this.pictureBox2.Click += new System.EventHandler(this.pictureBox2_Click);
            // 
            // btnContinue
            // 
            this.btnContinue.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnContinue.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.tableLayoutPanel1.SetColumnSpan(this.btnContinue, 4);
            this.btnContinue.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnContinue.HotTrackingStyle = DevComponents.DotNetBar.eHotTrackingStyle.Image;
            this.btnContinue.HoverImage = global::FendaZa.Properties.Resources.continue_2;
            this.btnContinue.Image = global::FendaZa.Properties.Resources.continue_1;
            this.btnContinue.ImageFixedSize = new System.Drawing.Size(96, 26);
            this.btnContinue.Location = new System.Drawing.Point(115, 427);
            this.btnContinue.Name = "btnContinue";
            this.btnContinue.PressedImage = global::FendaZa.Properties.Resources.continue_3;
            this.btnContinue.Size = new System.Drawing.Size(106, 30);
            this.btnContinue.TabIndex = 0;
            this.btnContinue.TabStop = false;
            this.btnContinue.Visible = false;
            this.btnContinue.Click += new System.EventHandler(this.btnContinue_Click);
            // 
            // pictureBox1
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.pictureBox1, 14);
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox1.Image = global::FendaZa.Properties.Resources.open_strip_small2;
            this.pictureBox1.Location = new System.Drawing.Point(3, 3);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(387, 72);
            this.pictureBox1.TabIndex = 7;
            this.pictureBox1.TabStop = false;
            // 
            // txtEula
            // 
            this.txtEula.BackColor = System.Drawing.SystemColors.Control;
            // 
            // 
            // 
            this.txtEula.Border.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.txtEula.Border.BackColorGradientType = DevComponents.DotNetBar.eGradientType.GlassAngle45;
            this.txtEula.Border.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.txtEula.Border.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.txtEula.Border.BorderColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.txtEula.Border.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.txtEula.Border.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.txtEula.Border.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.txtEula.Border.BorderTopColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(0)))), ((int)(((byte)(255)))));
            this.txtEula.Border.Class = "TextBoxBorder";
            this.txtEula.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txtEula.Border.WordWrap = true;
            this.tableLayoutPanel1.SetColumnSpan(this.txtEula, 14);
            this.txtEula.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtEula.Location = new System.Drawing.Point(3, 111);
            this.txtEula.Multiline = true;
            this.txtEula.Name = "txtEula";
            this.txtEula.ReadOnly = true;
            this.txtEula.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtEula.Size = new System.Drawing.Size(387, 305);
            this.txtEula.TabIndex = 4;
            this.txtEula.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 14;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 7.14323F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 7.14323F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 7.14323F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 7.14323F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 7.14323F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 7.14323F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 7.14323F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 7.14323F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 7.14323F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 7.14323F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 7.14323F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 7.14323F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 7.140372F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 7.140868F));
            this.tableLayoutPanel1.Controls.Add(this.btnClose, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.btnFeedback, 5, 4);
            this.tableLayoutPanel1.Controls.Add(this.txtEula, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.pictureBox1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnContinue, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.pictureBox2, 10, 5);
            this.tableLayoutPanel1.Controls.Add(this.btnBuyNow, 10, 4);
            this.tableLayoutPanel1.Controls.Add(this.lblMessage, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnSetLicense, 5, 4);
            this.tableLayoutPanel1.Controls.Add(this.btnGoToWebSite, 10, 4);
            this.tableLayoutPanel1.Controls.Add(this.btnBuyFullVersion, 10, 4);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 6;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 78F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 36F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(393, 506);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // btnClose
            // 
            this.btnClose.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnClose.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.tableLayoutPanel1.SetColumnSpan(this.btnClose, 4);
            this.btnClose.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnClose.HotTrackingStyle = DevComponents.DotNetBar.eHotTrackingStyle.Image;
            this.btnClose.HoverImage = global::FendaZa.Properties.Resources.Close_2;
            this.btnClose.Image = global::FendaZa.Properties.Resources.Close_1;
            this.btnClose.Location = new System.Drawing.Point(3, 427);
            this.btnClose.Name = "btnClose";
            this.btnClose.PressedImage = global::FendaZa.Properties.Resources.Close_3;
            this.btnClose.Size = new System.Drawing.Size(106, 30);
            this.btnClose.TabIndex = 0;
            this.btnClose.TabStop = false;
            this.btnClose.Visible = false;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnFeedback
            // 
            this.btnFeedback.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnFeedback.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.tableLayoutPanel1.SetColumnSpan(this.btnFeedback, 4);
            this.btnFeedback.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnFeedback.HotTrackingStyle = DevComponents.DotNetBar.eHotTrackingStyle.Image;
            this.btnFeedback.HoverImage = global::FendaZa.Properties.Resources.Feedback_2;
            this.btnFeedback.Image = global::FendaZa.Properties.Resources.Feedback_1;
            this.btnFeedback.Location = new System.Drawing.Point(227, 427);
            this.btnFeedback.Name = "btnFeedback";
            this.btnFeedback.PressedImage = global::FendaZa.Properties.Resources.feedback_3;
            this.btnFeedback.Size = new System.Drawing.Size(106, 30);
            this.btnFeedback.TabIndex = 0;
            this.btnFeedback.TabStop = false;
            this.btnFeedback.Visible = false;
            this.btnFeedback.Click += new System.EventHandler(this.btnFeedback_Click);
            // 
            // btnGoToWebSite
            // 
            this.btnGoToWebSite.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnGoToWebSite.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.tableLayoutPanel1.SetColumnSpan(this.btnGoToWebSite, 4);
            this.btnGoToWebSite.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnGoToWebSite.HotTrackingStyle = DevComponents.DotNetBar.eHotTrackingStyle.Image;
            this.btnGoToWebSite.HoverImage = global::FendaZa.Properties.Resources.Go_to_web_site_2;
            this.btnGoToWebSite.Image = global::FendaZa.Properties.Resources.Go_to_web_site_1;
            this.btnGoToWebSite.Location = new System.Drawing.Point(115, 463);
            this.btnGoToWebSite.Name = "btnGoToWebSite";
            this.btnGoToWebSite.PressedImage = global::FendaZa.Properties.Resources.Go_to_web_site_3;
            this.btnGoToWebSite.Size = new System.Drawing.Size(106, 20);
            this.btnGoToWebSite.TabIndex = 0;
            this.btnGoToWebSite.TabStop = false;
            this.btnGoToWebSite.Visible = false;
            this.btnGoToWebSite.Click += new System.EventHandler(this.btnGoToWebSite_Click);
            // 
            // btnBuyFullVersion
            // 
            this.btnBuyFullVersion.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnBuyFullVersion.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.tableLayoutPanel1.SetColumnSpan(this.btnBuyFullVersion, 4);
            this.btnBuyFullVersion.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnBuyFullVersion.HotTrackingStyle = DevComponents.DotNetBar.eHotTrackingStyle.Image;
            this.btnBuyFullVersion.HoverImage = global::FendaZa.Properties.Resources.Buy_full_version_2;
            this.btnBuyFullVersion.Image = global::FendaZa.Properties.Resources.Buy_full_version_1;
            this.btnBuyFullVersion.Location = new System.Drawing.Point(227, 463);
            this.btnBuyFullVersion.Name = "btnBuyFullVersion";
            this.btnBuyFullVersion.PressedImage = global::FendaZa.Properties.Resources.Buy_full_version_3;
            this.btnBuyFullVersion.Size = new System.Drawing.Size(106, 20);
            this.btnBuyFullVersion.TabIndex = 0;
            this.btnBuyFullVersion.TabStop = false;
            this.btnBuyFullVersion.Visible = false;
            this.btnBuyFullVersion.Click += new System.EventHandler(this.btnBuyFullVersion_Click);
            // 
            // timerStatus
            // 
            this.timerStatus.Interval = 1000;
            this.timerStatus.Tick += new System.EventHandler(this.timerStatus_Tick);
            // 
            // frmEvaluation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(393, 506);
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmEvaluation";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmEvaluation_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DevComponents.DotNetBar.ButtonX btnSetLicense;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevComponents.DotNetBar.Controls.TextBoxX txtEula;
        private System.Windows.Forms.PictureBox pictureBox1;
        private DevComponents.DotNetBar.ButtonX btnContinue;
        private System.Windows.Forms.PictureBox pictureBox2;
        private DevComponents.DotNetBar.ButtonX btnBuyNow;
        private DevComponents.DotNetBar.LabelX lblMessage;
        private DevComponents.DotNetBar.ButtonX btnClose;
        private DevComponents.DotNetBar.ButtonX btnFeedback;
        private DevComponents.DotNetBar.ButtonX btnGoToWebSite;
        private DevComponents.DotNetBar.ButtonX btnBuyFullVersion;
        private System.Windows.Forms.Timer timerStatus;
    }
}
