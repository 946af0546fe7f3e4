namespace DSM.Console.DLL
{
    partial class ucSchedule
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
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.chkSchedule1 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.mtxtTime = new DevComponents.DotNetBar.Controls.MaskedTextBoxAdv();
            this.sxSpacingFrame1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // sxSpacingFrame1
            // 
            this.sxSpacingFrame1.Size = new System.Drawing.Size(193, 56);
            // 
            // panelEx1
            // 
            this.panelEx1.Size = new System.Drawing.Size(187, 50);
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 101F));
            this.tableLayoutPanel1.Controls.Add(this.chkSchedule1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.mtxtTime, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(193, 56);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // chkSchedule1
            // 
            this.chkSchedule1.Dock = System.Windows.Forms.DockStyle.Top;
            this.chkSchedule1.Location = new System.Drawing.Point(3, 3);
            this.chkSchedule1.Name = "chkSchedule1";
            this.chkSchedule1.Size = new System.Drawing.Size(86, 20);
            this.chkSchedule1.TabIndex = 0;
            this.chkSchedule1.Text = "Set time";
            this.chkSchedule1.CheckedChanged += new System.EventHandler(this.chkSchedule1_CheckedChanged_1);
            // 
            // mtxtTime
            // 
            this.mtxtTime.BackgroundStyle.Class = "TextBoxBorder";
            this.mtxtTime.ButtonClear.Visible = true;
            this.mtxtTime.CutCopyMaskFormat = System.Windows.Forms.MaskFormat.IncludeLiterals;
            this.mtxtTime.Dock = System.Windows.Forms.DockStyle.Top;
            this.mtxtTime.Enabled = false;
            this.mtxtTime.InsertKeyMode = System.Windows.Forms.InsertKeyMode.Default;
            this.mtxtTime.Location = new System.Drawing.Point(95, 3);
            this.mtxtTime.Mask = "00:00";
            this.mtxtTime.Name = "mtxtTime";
            this.mtxtTime.RejectInputOnFirstFailure = true;
            this.mtxtTime.ResetOnPrompt = false;
            this.mtxtTime.Size = new System.Drawing.Size(95, 20);
            this.mtxtTime.TabIndex = 1;
            this.mtxtTime.Text = "";
            this.mtxtTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.mtxtTime.TextMaskFormat = System.Windows.Forms.MaskFormat.IncludeLiterals;
            this.mtxtTime.ValidatingType = typeof(System.DateTime);
            // 
            // ucSchedule
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ucSchedule";
            this.Size = new System.Drawing.Size(193, 56);
            this.Controls.SetChildIndex(this.sxSpacingFrame1, 0);
            this.Controls.SetChildIndex(this.tableLayoutPanel1, 0);
            this.sxSpacingFrame1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevComponents.DotNetBar.Controls.CheckBoxX chkSchedule1;
        private DevComponents.DotNetBar.Controls.MaskedTextBoxAdv mtxtTime;
    }
}
