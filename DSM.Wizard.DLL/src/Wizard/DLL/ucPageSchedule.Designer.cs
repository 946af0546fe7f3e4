namespace DSM.Wizard.DLL
{
    partial class ucPageSchedule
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
            this.lblSchedule = new System.Windows.Forms.Label();
            this.ucSchedule1 = new DSM.Console.DLL.ucSchedule();
            this.ucSchedule2 = new DSM.Console.DLL.ucSchedule();
            this.ucSchedule3 = new DSM.Console.DLL.ucSchedule();
            this.ucSchedule4 = new DSM.Console.DLL.ucSchedule();
            this.SuspendLayout();
            // 
            // lblSchedule
            // 
            this.lblSchedule.AutoSize = true;
            this.lblSchedule.Location = new System.Drawing.Point(20, 16);
            this.lblSchedule.Name = "lblSchedule";
            this.lblSchedule.TabIndex = 0;
            this.lblSchedule.Text = "Run the service daily at (HH:MM):";
            // 
            // ucSchedule1
            // 
            this.ucSchedule1.Location = new System.Drawing.Point(20, 40);
            this.ucSchedule1.Name = "ucSchedule1";
            this.ucSchedule1.Size = new System.Drawing.Size(193, 56);
            this.ucSchedule1.TabIndex = 1;
            // 
            // ucSchedule2
            // 
            this.ucSchedule2.Location = new System.Drawing.Point(20, 100);
            this.ucSchedule2.Name = "ucSchedule2";
            this.ucSchedule2.Size = new System.Drawing.Size(193, 56);
            this.ucSchedule2.TabIndex = 2;
            // 
            // ucSchedule3
            // 
            this.ucSchedule3.Location = new System.Drawing.Point(20, 160);
            this.ucSchedule3.Name = "ucSchedule3";
            this.ucSchedule3.Size = new System.Drawing.Size(193, 56);
            this.ucSchedule3.TabIndex = 3;
            // 
            // ucSchedule4
            // 
            this.ucSchedule4.Location = new System.Drawing.Point(20, 220);
            this.ucSchedule4.Name = "ucSchedule4";
            this.ucSchedule4.Size = new System.Drawing.Size(193, 56);
            this.ucSchedule4.TabIndex = 4;
            // 
            // ucPageSchedule
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblSchedule);
            this.Controls.Add(this.ucSchedule1);
            this.Controls.Add(this.ucSchedule2);
            this.Controls.Add(this.ucSchedule3);
            this.Controls.Add(this.ucSchedule4);
            this.Name = "ucPageSchedule";
            this.Size = new System.Drawing.Size(586, 348);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblSchedule;
        private DSM.Console.DLL.ucSchedule ucSchedule1;
        private DSM.Console.DLL.ucSchedule ucSchedule2;
        private DSM.Console.DLL.ucSchedule ucSchedule3;
        private DSM.Console.DLL.ucSchedule ucSchedule4;
    }
}
