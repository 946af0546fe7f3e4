namespace DSM.Console
{
    partial class frmMain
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.ribbonBar1 = new DevComponents.DotNetBar.RibbonBar();
            this.btnAllMachines = new DevComponents.DotNetBar.ButtonItem();
            this.btnDuplicated = new DevComponents.DotNetBar.ButtonItem();
            this.btnDelete = new DevComponents.DotNetBar.ButtonItem();
            this.btnRediscover = new DevComponents.DotNetBar.ButtonItem();
            this.btnResolve = new DevComponents.DotNetBar.ButtonItem();
            this.btnDiscoverNow = new DevComponents.DotNetBar.ButtonItem();
            this.btnSettings = new DevComponents.DotNetBar.ButtonItem();
            this.btnAbout = new DevComponents.DotNetBar.ButtonItem();
            this.btnUpdate = new DevComponents.DotNetBar.ButtonItem();
            this.dgvMachines = new System.Windows.Forms.DataGridView();
            this.bSelectedForChangeSidDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.bRebootDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.imgDupTypeDataGridViewImageColumn = new System.Windows.Forms.DataGridViewImageColumn();
            this.sComputerNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sDomainNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sMachineSidDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sMachineSusIdDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.iDupStatusDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sOSDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sOSServicePackDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sIsAccountEnabledDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dtLastLogonTimeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dtLastConnectionAttemptDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dtLastSuccesfullAttemptDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sLastErrorDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.imgStatusDataGridViewImageColumn = new System.Windows.Forms.DataGridViewImageColumn();
            this.sStatusAfterChangingSidDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lblStatus = new DevComponents.DotNetBar.LabelX();
            this.tmrDiscover = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dgvMachines)).BeginInit();
            this.SuspendLayout();
            // 
            // ribbonBar1
            // 
            this.ribbonBar1.AutoOverflowEnabled = true;
            this.ribbonBar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.ribbonBar1.HorizontalItemAlignment = DevComponents.DotNetBar.eHorizontalItemsAlignment.Left;
            this.ribbonBar1.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.btnAllMachines,
            this.btnDuplicated,
            this.btnDelete,
            this.btnRediscover,
            this.btnResolve,
            this.btnDiscoverNow,
            this.btnSettings,
            this.btnAbout,
            this.btnUpdate});
            this.ribbonBar1.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            this.ribbonBar1.Location = new System.Drawing.Point(0, 0);
            this.ribbonBar1.Name = "ribbonBar1";
            this.ribbonBar1.Size = new System.Drawing.Size(1184, 40);
            this.ribbonBar1.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.ribbonBar1.TabIndex = 0;
            this.ribbonBar1.TitleVisible = false;
            // 
            // btnAllMachines
            // 
            this.btnAllMachines.ImagePaddingHorizontal = 8;
            this.btnAllMachines.Name = "btnAllMachines";
            this.btnAllMachines.Text = "All Machines";
            this.btnAllMachines.Click += new System.EventHandler(this.btnAllMachines_Click);
            // 
            // btnDuplicated
            // 
            this.btnDuplicated.ImagePaddingHorizontal = 8;
            this.btnDuplicated.Name = "btnDuplicated";
            this.btnDuplicated.Text = "Duplicated Machines";
            this.btnDuplicated.Click += new System.EventHandler(this.btnDuplicated_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.ImagePaddingHorizontal = 8;
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Text = "Delete";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnRediscover
            // 
            this.btnRediscover.ImagePaddingHorizontal = 8;
            this.btnRediscover.Name = "btnRediscover";
            this.btnRediscover.Text = "Rediscover";
            this.btnRediscover.Click += new System.EventHandler(this.btnRediscover_Click);
            // 
            // btnResolve
            // 
            this.btnResolve.ImagePaddingHorizontal = 8;
            this.btnResolve.Name = "btnResolve";
            this.btnResolve.Text = "Resolve Duplicates";
            this.btnResolve.Click += new System.EventHandler(this.btnResolve_Click);
            // 
            // btnDiscoverNow
            // 
            this.btnDiscoverNow.ImagePaddingHorizontal = 8;
            this.btnDiscoverNow.Name = "btnDiscoverNow";
            this.btnDiscoverNow.Text = "Discover Now";
            this.btnDiscoverNow.Click += new System.EventHandler(this.btnDiscoverNow_Click);
            // 
            // btnSettings
            // 
            this.btnSettings.ImagePaddingHorizontal = 8;
            this.btnSettings.Name = "btnSettings";
            this.btnSettings.Text = "Settings";
            this.btnSettings.Click += new System.EventHandler(this.btnSettings_Click);
            // 
            // btnAbout
            // 
            this.btnAbout.ImagePaddingHorizontal = 8;
            this.btnAbout.Name = "btnAbout";
            this.btnAbout.Text = "About";
            this.btnAbout.Click += new System.EventHandler(this.btnAbout_Click);
            // 
            // btnUpdate
            // 
            this.btnUpdate.ImagePaddingHorizontal = 8;
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Text = "Check for Updates";
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // dgvMachines
            // 
            this.dgvMachines.AllowUserToAddRows = false;
            this.dgvMachines.AllowUserToDeleteRows = false;
            this.dgvMachines.AutoGenerateColumns = false;
            this.dgvMachines.BackgroundColor = System.Drawing.Color.White;
            this.dgvMachines.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvMachines.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.bSelectedForChangeSidDataGridViewCheckBoxColumn,
            this.bRebootDataGridViewCheckBoxColumn,
            this.imgDupTypeDataGridViewImageColumn,
            this.sComputerNameDataGridViewTextBoxColumn,
            this.sDomainNameDataGridViewTextBoxColumn,
            this.sMachineSidDataGridViewTextBoxColumn,
            this.sMachineSusIdDataGridViewTextBoxColumn,
            this.iDupStatusDataGridViewTextBoxColumn,
            this.sOSDataGridViewTextBoxColumn,
            this.sOSServicePackDataGridViewTextBoxColumn,
            this.sIsAccountEnabledDataGridViewTextBoxColumn,
            this.dtLastLogonTimeDataGridViewTextBoxColumn,
            this.dtLastConnectionAttemptDataGridViewTextBoxColumn,
            this.dtLastSuccesfullAttemptDataGridViewTextBoxColumn,
            this.sLastErrorDataGridViewTextBoxColumn,
            this.imgStatusDataGridViewImageColumn,
            this.sStatusAfterChangingSidDataGridViewTextBoxColumn});
            this.dgvMachines.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvMachines.Location = new System.Drawing.Point(0, 40);
            this.dgvMachines.Name = "dgvMachines";
            this.dgvMachines.RowHeadersWidth = 24;
            this.dgvMachines.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvMachines.Size = new System.Drawing.Size(1184, 498);
            this.dgvMachines.TabIndex = 1;
            this.dgvMachines.CurrentCellDirtyStateChanged += new System.EventHandler(this.dgvMachines_CurrentCellDirtyStateChanged);
            // 
            // bSelectedForChangeSidDataGridViewCheckBoxColumn
            // 
            this.bSelectedForChangeSidDataGridViewCheckBoxColumn.DataPropertyName = "bSelectedForChangeSid";
            this.bSelectedForChangeSidDataGridViewCheckBoxColumn.HeaderText = "Resolve";
            this.bSelectedForChangeSidDataGridViewCheckBoxColumn.Name = "bSelectedForChangeSidDataGridViewCheckBoxColumn";
            this.bSelectedForChangeSidDataGridViewCheckBoxColumn.Width = 50;
            // 
            // bRebootDataGridViewCheckBoxColumn
            // 
            this.bRebootDataGridViewCheckBoxColumn.DataPropertyName = "bReboot";
            this.bRebootDataGridViewCheckBoxColumn.HeaderText = "Reboot";
            this.bRebootDataGridViewCheckBoxColumn.Name = "bRebootDataGridViewCheckBoxColumn";
            this.bRebootDataGridViewCheckBoxColumn.Width = 50;
            // 
            // imgDupTypeDataGridViewImageColumn
            // 
            this.imgDupTypeDataGridViewImageColumn.DataPropertyName = "imgDupType";
            this.imgDupTypeDataGridViewImageColumn.HeaderText = "Dup.";
            this.imgDupTypeDataGridViewImageColumn.Name = "imgDupTypeDataGridViewImageColumn";
            this.imgDupTypeDataGridViewImageColumn.ReadOnly = true;
            this.imgDupTypeDataGridViewImageColumn.Width = 40;
            // 
            // sComputerNameDataGridViewTextBoxColumn
            // 
            this.sComputerNameDataGridViewTextBoxColumn.DataPropertyName = "sComputerName";
            this.sComputerNameDataGridViewTextBoxColumn.HeaderText = "Computer";
            this.sComputerNameDataGridViewTextBoxColumn.Name = "sComputerNameDataGridViewTextBoxColumn";
            this.sComputerNameDataGridViewTextBoxColumn.ReadOnly = true;
            this.sComputerNameDataGridViewTextBoxColumn.Width = 110;
            // 
            // sDomainNameDataGridViewTextBoxColumn
            // 
            this.sDomainNameDataGridViewTextBoxColumn.DataPropertyName = "sDomainName";
            this.sDomainNameDataGridViewTextBoxColumn.HeaderText = "Domain";
            this.sDomainNameDataGridViewTextBoxColumn.Name = "sDomainNameDataGridViewTextBoxColumn";
            this.sDomainNameDataGridViewTextBoxColumn.ReadOnly = true;
            this.sDomainNameDataGridViewTextBoxColumn.Width = 90;
            // 
            // sMachineSidDataGridViewTextBoxColumn
            // 
            this.sMachineSidDataGridViewTextBoxColumn.DataPropertyName = "sMachineSid";
            this.sMachineSidDataGridViewTextBoxColumn.HeaderText = "Machine SID";
            this.sMachineSidDataGridViewTextBoxColumn.Name = "sMachineSidDataGridViewTextBoxColumn";
            this.sMachineSidDataGridViewTextBoxColumn.ReadOnly = true;
            this.sMachineSidDataGridViewTextBoxColumn.Width = 250;
            // 
            // sMachineSusIdDataGridViewTextBoxColumn
            // 
            this.sMachineSusIdDataGridViewTextBoxColumn.DataPropertyName = "sMachineSusId";
            this.sMachineSusIdDataGridViewTextBoxColumn.HeaderText = "SusClientId";
            this.sMachineSusIdDataGridViewTextBoxColumn.Name = "sMachineSusIdDataGridViewTextBoxColumn";
            this.sMachineSusIdDataGridViewTextBoxColumn.ReadOnly = true;
            this.sMachineSusIdDataGridViewTextBoxColumn.Width = 220;
            // 
            // iDupStatusDataGridViewTextBoxColumn
            // 
            this.iDupStatusDataGridViewTextBoxColumn.DataPropertyName = "iDupStatus";
            this.iDupStatusDataGridViewTextBoxColumn.HeaderText = "Duplication";
            this.iDupStatusDataGridViewTextBoxColumn.Name = "iDupStatusDataGridViewTextBoxColumn";
            this.iDupStatusDataGridViewTextBoxColumn.ReadOnly = true;
            this.iDupStatusDataGridViewTextBoxColumn.Width = 90;
            // 
            // sOSDataGridViewTextBoxColumn
            // 
            this.sOSDataGridViewTextBoxColumn.DataPropertyName = "sOS";
            this.sOSDataGridViewTextBoxColumn.HeaderText = "OS";
            this.sOSDataGridViewTextBoxColumn.Name = "sOSDataGridViewTextBoxColumn";
            this.sOSDataGridViewTextBoxColumn.ReadOnly = true;
            this.sOSDataGridViewTextBoxColumn.Width = 170;
            // 
            // sOSServicePackDataGridViewTextBoxColumn
            // 
            this.sOSServicePackDataGridViewTextBoxColumn.DataPropertyName = "sOSServicePack";
            this.sOSServicePackDataGridViewTextBoxColumn.HeaderText = "Service Pack";
            this.sOSServicePackDataGridViewTextBoxColumn.Name = "sOSServicePackDataGridViewTextBoxColumn";
            this.sOSServicePackDataGridViewTextBoxColumn.ReadOnly = true;
            this.sOSServicePackDataGridViewTextBoxColumn.Width = 90;
            // 
            // sIsAccountEnabledDataGridViewTextBoxColumn
            // 
            this.sIsAccountEnabledDataGridViewTextBoxColumn.DataPropertyName = "sIsAccountEnabled";
            this.sIsAccountEnabledDataGridViewTextBoxColumn.HeaderText = "Account";
            this.sIsAccountEnabledDataGridViewTextBoxColumn.Name = "sIsAccountEnabledDataGridViewTextBoxColumn";
            this.sIsAccountEnabledDataGridViewTextBoxColumn.ReadOnly = true;
            this.sIsAccountEnabledDataGridViewTextBoxColumn.Width = 70;
            // 
            // dtLastLogonTimeDataGridViewTextBoxColumn
            // 
            this.dtLastLogonTimeDataGridViewTextBoxColumn.DataPropertyName = "dtLastLogonTime";
            this.dtLastLogonTimeDataGridViewTextBoxColumn.HeaderText = "Last Logon";
            this.dtLastLogonTimeDataGridViewTextBoxColumn.Name = "dtLastLogonTimeDataGridViewTextBoxColumn";
            this.dtLastLogonTimeDataGridViewTextBoxColumn.ReadOnly = true;
            this.dtLastLogonTimeDataGridViewTextBoxColumn.Width = 120;
            // 
            // dtLastConnectionAttemptDataGridViewTextBoxColumn
            // 
            this.dtLastConnectionAttemptDataGridViewTextBoxColumn.DataPropertyName = "dtLastConnectionAttempt";
            this.dtLastConnectionAttemptDataGridViewTextBoxColumn.HeaderText = "Last Connection Attempt";
            this.dtLastConnectionAttemptDataGridViewTextBoxColumn.Name = "dtLastConnectionAttemptDataGridViewTextBoxColumn";
            this.dtLastConnectionAttemptDataGridViewTextBoxColumn.ReadOnly = true;
            this.dtLastConnectionAttemptDataGridViewTextBoxColumn.Width = 120;
            // 
            // dtLastSuccesfullAttemptDataGridViewTextBoxColumn
            // 
            this.dtLastSuccesfullAttemptDataGridViewTextBoxColumn.DataPropertyName = "dtLastSuccesfullAttempt";
            this.dtLastSuccesfullAttemptDataGridViewTextBoxColumn.HeaderText = "Last Successful Connection";
            this.dtLastSuccesfullAttemptDataGridViewTextBoxColumn.Name = "dtLastSuccesfullAttemptDataGridViewTextBoxColumn";
            this.dtLastSuccesfullAttemptDataGridViewTextBoxColumn.ReadOnly = true;
            this.dtLastSuccesfullAttemptDataGridViewTextBoxColumn.Width = 120;
            // 
            // sLastErrorDataGridViewTextBoxColumn
            // 
            this.sLastErrorDataGridViewTextBoxColumn.DataPropertyName = "sLastError";
            this.sLastErrorDataGridViewTextBoxColumn.HeaderText = "Last Error";
            this.sLastErrorDataGridViewTextBoxColumn.Name = "sLastErrorDataGridViewTextBoxColumn";
            this.sLastErrorDataGridViewTextBoxColumn.ReadOnly = true;
            this.sLastErrorDataGridViewTextBoxColumn.Width = 200;
            // 
            // imgStatusDataGridViewImageColumn
            // 
            this.imgStatusDataGridViewImageColumn.DataPropertyName = "imgStatus";
            this.imgStatusDataGridViewImageColumn.HeaderText = "";
            this.imgStatusDataGridViewImageColumn.Name = "imgStatusDataGridViewImageColumn";
            this.imgStatusDataGridViewImageColumn.ReadOnly = true;
            this.imgStatusDataGridViewImageColumn.Width = 24;
            // 
            // sStatusAfterChangingSidDataGridViewTextBoxColumn
            // 
            this.sStatusAfterChangingSidDataGridViewTextBoxColumn.DataPropertyName = "sStatusAfterChangingSid";
            this.sStatusAfterChangingSidDataGridViewTextBoxColumn.HeaderText = "Resolving Status";
            this.sStatusAfterChangingSidDataGridViewTextBoxColumn.Name = "sStatusAfterChangingSidDataGridViewTextBoxColumn";
            this.sStatusAfterChangingSidDataGridViewTextBoxColumn.ReadOnly = true;
            this.sStatusAfterChangingSidDataGridViewTextBoxColumn.Width = 250;
            // 
            // lblStatus
            // 
            this.lblStatus.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblStatus.Location = new System.Drawing.Point(0, 538);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(1184, 23);
            this.lblStatus.TabIndex = 2;
            // 
            // tmrDiscover
            // 
            this.tmrDiscover.Interval = 2000;
            this.tmrDiscover.Tick += new System.EventHandler(this.tmrDiscover_Tick);
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(984, 561);
            this.Controls.Add(this.dgvMachines);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.ribbonBar1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "DSM Console";
            this.Load += new System.EventHandler(this.frmMain_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvMachines)).EndInit();
            this.ResumeLayout(false);
        }

        private DevComponents.DotNetBar.RibbonBar ribbonBar1;
        private DevComponents.DotNetBar.ButtonItem btnAllMachines;
        private DevComponents.DotNetBar.ButtonItem btnDuplicated;
        private DevComponents.DotNetBar.ButtonItem btnDelete;
        private DevComponents.DotNetBar.ButtonItem btnRediscover;
        private DevComponents.DotNetBar.ButtonItem btnResolve;
        private DevComponents.DotNetBar.ButtonItem btnDiscoverNow;
        private DevComponents.DotNetBar.ButtonItem btnSettings;
        private DevComponents.DotNetBar.ButtonItem btnAbout;
        private DevComponents.DotNetBar.ButtonItem btnUpdate;
        private System.Windows.Forms.DataGridView dgvMachines;
        private System.Windows.Forms.DataGridViewCheckBoxColumn bSelectedForChangeSidDataGridViewCheckBoxColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn bRebootDataGridViewCheckBoxColumn;
        private System.Windows.Forms.DataGridViewImageColumn imgDupTypeDataGridViewImageColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn sComputerNameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn sDomainNameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn sMachineSidDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn sMachineSusIdDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn iDupStatusDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn sOSDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn sOSServicePackDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn sIsAccountEnabledDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dtLastLogonTimeDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dtLastConnectionAttemptDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dtLastSuccesfullAttemptDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn sLastErrorDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewImageColumn imgStatusDataGridViewImageColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn sStatusAfterChangingSidDataGridViewTextBoxColumn;
        private DevComponents.DotNetBar.LabelX lblStatus;
        private System.Windows.Forms.Timer tmrDiscover;
    }
}
