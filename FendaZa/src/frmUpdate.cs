/*
 * Shows an update dialog that compares the running executable's assembly version with the latest
 * version that sxProductXML reports for a catalogue number, and offers to open the download or
 * release-notes pages. Clicking the update button disables the buttons and starts two threads: one
 * runs the banner animation and one runs CheckForUpdates. CheckForUpdates waits at least four
 * seconds, posts its label and message changes back with BeginInvoke, then re-enables the buttons.
 * The sxProductXML instance is created lazily and shared by the update check and the release-notes
 * button. On load and on each check box change, announcement and update preferences are read from
 * and written to string values under a per-product key in HKEY_CURRENT_USER, with one combined
 * flag for freeware and two separate flags otherwise.
 */
using System;
using System.Xml.XPath;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;
using System.Reflection;
using System.Security.Cryptography;

using DevComponents.DotNetBar;

namespace FendaZa
{
    public class frmUpdate : Office2007Form
    {
        #region Variables

        sxLicenseData _oLicenseData;
        /// <summary>
        /// Cache for sCurrentVersion; it stays null until the property is first read.
        /// </summary>
        string _sCurrentVersion = null;
        /// <summary>
        /// These delegate types let the worker thread post calls to the UI thread with BeginInvoke.
        /// </summary>
        internal delegate void dlgSetStatusLabel(string sText);

        /// <summary>
        /// Helper control used only to turn the two size resources into a Size value for the
        /// buttons.
        /// </summary>
        Control control;
        /// <summary>
        /// Created on first use by CheckForUpdates or btnReleaseNotes_Click, then reused by both
        /// and by ShowUpdateMessageAsync.
        /// </summary>
        sxProductXML _oProductXML = null;
        /// <summary>
        /// Decimal text of the integer catalogue number, passed to sxProductXML.Init.
        /// </summary>
        string _sCatalogNumber;
        /// <summary>
        /// Chooses the registry layout: one combined flag for FREEWARE, separate announcement and
        /// update flags otherwise.
        /// </summary>
        e_EvaluationType _eEvaluationType;
        internal delegate void dlgGoToDownloadURL();
        internal delegate void dlgCloseForm();
        internal delegate void dlgSetAnimation(bool bAnimation);
        internal delegate void dlgEnableButtons();
        private delegate void dlgShowUpdateMessage(bool bIsLicRequired, string Message, MessageBoxButtons msgButtons, MessageBoxIcon msgIcon, MessageBoxDefaultButton msgDefaultButton);
        private delegate void dlgShowMessage(string Message, MessageBoxButtons msgButtons, MessageBoxIcon msgIcon, MessageBoxDefaultButton msgDefaultButton);

        #endregion Variables

        #region Events

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            try
            {
                // The buttons stay disabled until the finally block of CheckForUpdates posts
                // EnableButtons.
                btnUpdate.Enabled = false;
                btnReleaseNotess.Enabled = false;
                pictureBoxCalnoRix.Enabled = false;

                lblUpdateStatus.Text = "Checking for new version, please wait...";
                // The animation and the version check run on separate threads, so the UI thread
                // stays free to process the calls they post back.
                System.Threading.Thread t = new System.Threading.Thread(ucProgressBar1.Animate);
                System.Threading.Thread w = new System.Threading.Thread(new System.Threading.ThreadStart(this.CheckForUpdates));
                t.Start();
                w.Start();
            }
            catch (Exception exp)
            {
                // Runs only if starting the threads throws; the error box is queued on the UI
                // thread.
                this.BeginInvoke(new dlgShowMessage(this.ShowMessageAsync), new object[] { "Couldn't check for new versions." + Environment.NewLine + exp.Message, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1 });
            }
        }
        private void pictureBoxCalnoRix_Click(object sender, EventArgs e)
        {
            try
            {
                // The form is closed before Internet Explorer is launched with the resource URL as
                // its argument; disposing the Process object after Start does not end the browser.
                this.Close();
                using (Process objProcess = new Process())
                {
                    objProcess.StartInfo.FileName = "iexplore";
                    objProcess.StartInfo.Arguments = Properties.Resources.sURLCalnoRix;
                    objProcess.Start();
                }
            }
            catch (Exception exp)
            {
                MessageBoxEx.Show(this, Properties.Resources.sErrorCouldntLoadCalnoRixSite + Environment.NewLine + exp.Message, this.FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, true);
            }
        }

        private void frmUpdate_FormClosing(object sender, FormClosingEventArgs e)
        {
            ucProgressBar1.bAnimate = false;
        }
        private void btnReleaseNotes_Click(object sender, EventArgs e)
        {
            try
            {
                // The form is hidden and its status reset before navigating, and it is closed once
                // the release-notes page has been requested.
                this.Hide();
                ResetForm();
                // Same lazy creation as in CheckForUpdates, so either path may be the one that
                // builds and initialises the shared instance.
                if (this._oProductXML == null)
                {
                    this._oProductXML = new sxProductXML();
                    _oProductXML.Init(_sCatalogNumber);
                }
                _oProductXML.GoToReleaseNotesURL();
                this.Close();
            }
            catch (Exception exp)
            {
                MessageBoxEx.Show(this, "Couldn't load the web site." + Environment.NewLine + exp.Message, this.FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, true);
            }
        }

        #endregion Events

        #region Methods

        private void ResetForm()
        {
            // Puts back the static banner image and clears the status text.
            ucProgressBar1.Image = Properties.Resources.Check_for_updates;
            lblUpdateStatus.Text = string.Empty;
        }
        private void SetAnimation(bool bStatus)
        {
            ucProgressBar1.bAnimate = bStatus;
        }
        private void EnableButtonsAsync()
        {
            try
            {
                // Skips posting when the window has no handle, because BeginInvoke cannot deliver
                // the call then; any exception is swallowed since this runs in the worker thread's
                // finally block.
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke(new dlgEnableButtons(this.EnableButtons));
                }
            }
            catch
            {
            }
        }
        private void InitButtonsAndText()
        {
            this.control = new Control();
            // Convert.ToInt32 throws if the resource text is not an integer, and the constructor
            // does not catch that.
            this.control.Height = Convert.ToInt32(Properties.Resources.iDefaultButtonHeightFrmUpdate);
            this.control.Width = Convert.ToInt32(Properties.Resources.iDefaultButtonWidthFrmUpdate);

            this.btnUpdate.Size = this.control.Size;
            this.btnReleaseNotess.Size = this.control.Size;
            // Each button's image is fixed to the button's own size, so the image fills the
            // resized button.
            this.btnReleaseNotess.ImageFixedSize = this.btnReleaseNotess.Size;
            this.btnUpdate.ImageFixedSize = this.btnUpdate.Size;
            // Reading sCurrentVersion here fills its cache before any update check runs.
            this.lblVersion.Text = string.Format("Version: {0}", this.sCurrentVersion);
            this.lblUpdateStatus.Text = string.Empty;
        }
        private void EnableButtons()
        {
            this.btnUpdate.Enabled = true;
            this.btnReleaseNotess.Enabled = true;
            this.pictureBoxCalnoRix.Enabled = true;
        }
        private void ShowUpdateMessageAsync(bool bIsLicenseRequired, string Message, MessageBoxButtons msgButtons, MessageBoxIcon msgIcon, MessageBoxDefaultButton msgDefaultButton)
        {
            try
            {
                // Only OK leads to the download page; by the time this is posted, CheckForUpdates
                // has already set _oProductXML.
                DialogResult rslt = MessageBoxEx.Show(this, Message, this.FindForm().Text, msgButtons, msgIcon, msgDefaultButton, true);
                if (rslt == DialogResult.OK)
                {
                    this.Hide();

                    this._oProductXML.GoToDownloadLastVersionURL();

                    this.Close();
                }
            }
            finally
            {
                // Posts Close whatever the user chose, and also if the box threw, so the dialog
                // always ends after this prompt.
                this.BeginInvoke(new dlgCloseForm(this.Close));
            }
        }
        private void ShowMessageAsync(string Message, MessageBoxButtons msgButtons, MessageBoxIcon msgIcon, MessageBoxDefaultButton msgDefaultButton)
        {
            MessageBoxEx.Show(this, Message, this.FindForm().Text, msgButtons, msgIcon, msgDefaultButton, true);
        }

        private void CheckForUpdates()
        {
            try
            {
                // The start time drives the minimum display time enforced in both branches below.
                DateTime dtStart = DateTime.Now;
                long timeDIff = Int64.MinValue;
                if (this._oProductXML == null)
                {
                    this._oProductXML = new sxProductXML();
                    _oProductXML.Init(_sCatalogNumber);
                }

                // The versions are compared as versions, not as text ("2.0" is older than "15.0");
                // a new version is offered only when the catalogue's is higher.
                if (new Version(this._oProductXML.sRecentVersion) <= new Version(this.sCurrentVersion))
                {
                    timeDIff = DateTime.Now.Ticks - dtStart.Ticks;
                    // Spins until 40,000,000 ticks have passed since the start. A tick is 100 ns,
                    // so that is 4 seconds: a check that takes 0.5 s spins for another 3.5 s
                    // before the result appears.
                    while (timeDIff < 40000000)
                        timeDIff = DateTime.Now.Ticks - dtStart.Ticks;
                    this.BeginInvoke(new dlgSetAnimation(this.SetAnimation), new object[] { false });
                    this.BeginInvoke(new dlgSetStatusLabel(this.SetStatusLabel), new object[] { Properties.Resources.sProductIsUpToDate });
                }
                else
                {
                    DateTime dtEnd = DateTime.Now;
                    timeDIff = dtEnd.Ticks - dtStart.Ticks;
                    // Same 4-second minimum as the up-to-date branch, applied before the
                    // new-version prompt is posted.
                    while (timeDIff < 40000000)
                    {
                        dtEnd = DateTime.Now;
                        timeDIff = dtEnd.Ticks - dtStart.Ticks;
                    }
                    // This flag is written directly from the worker thread rather than through
                    // SetAnimation.
                    ucProgressBar1.bAnimate = false;
                    this.BeginInvoke(new dlgSetStatusLabel(this.SetStatusLabel), new object[] { Properties.Resources.sNewVersionAvailable });

                    // The resource text is formatted with Application.ProductName as {0};
                    // accepting with OK opens the download page in ShowUpdateMessageAsync.
                    this.BeginInvoke(new dlgShowUpdateMessage(this.ShowUpdateMessageAsync), new object[] { true, string.Format(Properties.Resources.sNewVersionAvailableDownload,Application.ProductName), MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1 });
                }
            }

            catch (Exception exp)
            {
                try
                {
                    // A malformed version string or an sxProductXML failure lands here. The method
                    // returns early if the form has no handle, and the finally block still runs.
                    if (this.IsHandleCreated == false)
                        return;

                    this.BeginInvoke(new dlgSetAnimation(this.SetAnimation), new object[] { false });
                    this.BeginInvoke(new dlgShowMessage(this.ShowMessageAsync), new object[] { "An error occurred while trying to initialize the update form." + Environment.NewLine + exp.Message, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1 });
                    this.BeginInvoke(new dlgSetStatusLabel(this.SetStatusLabel), new object[] { "An error occurred while trying to connect the web." });
                }
                catch
                {
                }
            }
            finally
            {
                // Runs on every path, including the early return above, so the buttons are
                // re-enabled whenever the form still has a handle.
                this.EnableButtonsAsync();
            }
        }

        private void SetStatusLabel(string sText)
        {
            this.lblUpdateStatus.Text = sText;
        }

        #endregion Methods

        #region Constructios

        /// <summary>
        /// Base constructor that the other overloads chain to. It builds the controls, locks the
        /// size and sets the version text before any catalogue number is stored.
        /// </summary>
        internal frmUpdate(sxLicenseData oLicenseData)
        {
            InitializeComponent();
            _oLicenseData = oLicenseData;
            // Equal minimum and maximum sizes keep the dialog at its designed size.
            this.MaximumSize = this.Size;
            this.MinimumSize = this.Size;
            this.InitButtonsAndText();
            RibbonPredefinedColorSchemes.ChangeOffice2007ColorTable(DevComponents.DotNetBar.Rendering.eOffice2007ColorScheme.Silver);
        }
        /// <summary>
        /// Chains to the base constructor, so InitializeComponent and InitButtonsAndText have
        /// already run when the background and catalogue number are set.
        /// </summary>
        internal frmUpdate(Image imgBackground, int iCatalogNumber,sxLicenseData oLicenseData)
            : this(oLicenseData)
        {
            try
            {
                if (imgBackground != null)
                {
                    this.BackgroundImage = imgBackground;
                }
                _sCatalogNumber = iCatalogNumber.ToString();                
            }
            catch (Exception exp)
            {
                // The new exception carries only the original message text.
                throw new Exception("Couldn't create instance of update form." + Environment.NewLine + exp.Message);
            }
        }

        /// <summary>
        /// The only overload that sets _eEvaluationType; the others leave it at the enum's default
        /// value.
        /// </summary>
        internal frmUpdate(Image imgBackground, int iCatalogNumber, sxLicenseData oLicenseData, e_EvaluationType eEvaluationType)
            : this(oLicenseData)
        {
            try
            {
                if (imgBackground != null)
                {
                    this.BackgroundImage = imgBackground;
                }
                _sCatalogNumber = iCatalogNumber.ToString();
                _eEvaluationType = eEvaluationType;
            }
            catch (Exception exp)
            {
                throw new Exception("Couldn't create instance of update form." + Environment.NewLine + exp.Message);
            }
        }
        internal frmUpdate(Image imgBackground, int iCatalogNumber,sxLicenseData oLicenseData,bool bTopMost)
            : this(oLicenseData)
        {
            try
            {
                if (imgBackground != null)
                {
                    this.BackgroundImage = imgBackground;
                }
                // Keeps the dialog above other windows when bTopMost is true.
                TopMost = bTopMost;
                _sCatalogNumber = iCatalogNumber.ToString();
            }
            catch (Exception exp)
            {
                throw new Exception("Couldn't create instance of update form." + Environment.NewLine + exp.Message);
            }
        }

        #endregion Constructors
        #region Properties

        string sCurrentVersion
        {
            get
            {
                try
                {
                    if (string.IsNullOrEmpty(this._sCurrentVersion))
                    {
                        Version v = Assembly.LoadFile(Application.ExecutablePath).GetName().Version;
                        this._sCurrentVersion = v.ToString();
                    }
                    return this._sCurrentVersion;
                }
                catch
                {
                    // The fallback is not cached, so the next read tries the assembly load again.
                    return Application.ProductVersion;
                }
            }
        }
        #endregion


        private void frmUpdate_Load(object sender, EventArgs e)
        {
            try
            {
                string sAnnouncementsStatus, sUpdateStatus;
                if (_eEvaluationType == e_EvaluationType.FREEWARE)
                {
                    Microsoft.Win32.RegistryKey rgKey;
                    // CreateSubKey opens the per-product key for writing, creating it if absent.
                    rgKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\CalnoRix\\Announcement\\" + Application.ProductName);

                    sAnnouncementsStatus = (string)rgKey.GetValue("announcementsAndUpdateFlag");
                    this.checkBoxXDisable_1.Text = "Automatic Updates and Annuoncements";
                    // On first run the combined flag is missing: it is written as "true", and the
                    // boxes keep their designer default of checked.
                    if (sAnnouncementsStatus == null)
                    {
                        rgKey.SetValue("announcementsAndUpdateFlag", "true", Microsoft.Win32.RegistryValueKind.String);

                        // Freeware has a single combined option, so the second box is not shown.
                        this.checkBoxXDisable_2.Hide();
                    }
                    else
                    {
                        sAnnouncementsStatus = (string)rgKey.GetValue("announcementsAndUpdateFlag");
                        bool bAnnountcementsFlag = System.Convert.ToBoolean(sAnnouncementsStatus);

                        // Setting Checked to false raises checkBoxXDisable_1_CheckedChanged, which
                        // sees a stored false with the box unchecked and returns without writing.
                        if (!bAnnountcementsFlag)
                            checkBoxXDisable_1.Checked = false;
                        this.checkBoxXDisable_2.Hide();
                    }
                }
                else
                {
                    Microsoft.Win32.RegistryKey rgKey;
                    rgKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\CalnoRix\\Announcement\\" + Application.ProductName);

                    sAnnouncementsStatus = (string)rgKey.GetValue("announcementsFlag");

                    this.checkBoxXDisable_1.Text = "Automatic Annuoncements";
                    this.checkBoxXDisable_2.Text = "Automatic Updates";

                    if (sAnnouncementsStatus == null)
                    {
                        // The trailing backslash names the same key that was opened above.
                        rgKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\CalnoRix\\Announcement\\" + Application.ProductName + "\\");
                        // Both flags are written only when announcementsFlag is missing; an
                        // updatesFlag that is already present is overwritten with "true".
                        rgKey.SetValue("announcementsFlag", "true", Microsoft.Win32.RegistryValueKind.String);
                        rgKey.SetValue("updatesFlag", "true", Microsoft.Win32.RegistryValueKind.String);
                    }
                    else
                    {
                        rgKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\CalnoRix\\Announcement\\" + Application.ProductName);
                        sAnnouncementsStatus = (string)rgKey.GetValue("announcementsFlag");
                        sUpdateStatus = (string)rgKey.GetValue("updatesFlag");
                        bool bAnnountcementsFlag = System.Convert.ToBoolean(sAnnouncementsStatus);
                        // Convert.ToBoolean returns false for a null string, so a missing
                        // updatesFlag unchecks the second box. Text other than true or false
                        // throws FormatException, which the catch below reports.
                        bool bUpdateFlag = System.Convert.ToBoolean(sUpdateStatus);

                        // Unchecking here raises the change handlers, which write the same "False"
                        // value back.
                        if (!bAnnountcementsFlag)
                            checkBoxXDisable_1.Checked = false;
                        if (!bUpdateFlag)
                            checkBoxXDisable_2.Checked = false;
                    }
                }
            }
            catch (Exception exp)
            {
                // Any registry or parse failure during load is shown in a message box, and the
                // form still opens.
                MessageBoxEx.Show(this, "Couldn't load the Updates." + exp.Message, this.FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, true);
            }

        }

        private void checkBoxXDisable_1_CheckedChanged(object sender, EventArgs e)
        {

            string sAnnouncementsStatus;
            try
            {
                Microsoft.Win32.RegistryKey rgKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\CalnoRix\\Announcement\\" + Application.ProductName);
                if (rgKey != null)
                {
                    // In freeware mode the stored value is toggled rather than copied from the
                    // box. Stored "true" with the box unchecked writes "False", and stored "False"
                    // with the box checked writes "True".
                    if (_eEvaluationType == e_EvaluationType.FREEWARE)
                    {
                        sAnnouncementsStatus = (string)rgKey.GetValue("announcementsAndUpdateFlag");
                        bool bAnnountcementsFlag = System.Convert.ToBoolean(sAnnouncementsStatus);
                        // This covers the load-time sync case: the stored value is false and the
                        // box was just unchecked to match it, so nothing is written.
                        if (!bAnnountcementsFlag && !this.checkBoxXDisable_1.Checked)
                            return;
                        rgKey.SetValue("announcementsAndUpdateFlag", System.Convert.ToString(!bAnnountcementsFlag), Microsoft.Win32.RegistryValueKind.String);
                    }
                    else
                    {
                        bool bAnnouncementsStatus = this.checkBoxXDisable_1.Checked;
                        // Stored as the text "True" or "False", which Convert.ToBoolean reads back in
                        // frmUpdate_Load (Mono refuses a boxed bool for a String value).
                        rgKey.SetValue("announcementsFlag", System.Convert.ToString(bAnnouncementsStatus), Microsoft.Win32.RegistryValueKind.String);
                    }
                }
            }
            catch (Exception)
            {
            }

        }

        private void checkBoxXDisable_2_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // OpenSubKey is used here only to test whether the key exists; if it is absent,
                // nothing is written.
                Microsoft.Win32.RegistryKey rgKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\CalnoRix\\Announcement\\" + Application.ProductName);
                if (rgKey != null)
                {
                    // The key is reopened with CreateSubKey because it has to be writable for
                    // SetValue.
                    rgKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\CalnoRix\\Announcement\\" + Application.ProductName);

                    // Freeware keeps no separate update flag, so the second box writes nothing in
                    // that mode.
                    if (_eEvaluationType != e_EvaluationType.FREEWARE)
                    {
                        bool bUpdateStatus = this.checkBoxXDisable_2.Checked;
                        rgKey.SetValue("updatesFlag", System.Convert.ToString(bUpdateStatus), Microsoft.Win32.RegistryValueKind.String);
                    }
                }
            }
            catch
            {
            }
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevComponents.DotNetBar.ButtonX btnUpdate;
        private ucProgressBar ucProgressBar1;
        private DevComponents.DotNetBar.ButtonX btnReleaseNotess;
        private System.Windows.Forms.PictureBox pictureBoxCalnoRix;
        private DevComponents.DotNetBar.LabelX lblUpdateStatus;
        private DevComponents.DotNetBar.LabelX lblVersion;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxXDisable_2;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxXDisable_1;

        /// <summary>
        /// Disposes the designer's component container only on an explicit dispose, then lets the
        /// base form release its handle.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the 422x303 layout. The animated banner spans the top row and the status label
        /// sits below it, followed by the version label and the two option check boxes. The logo,
        /// the release-notes button and the update button share the bottom two rows.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmUpdate));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.ucProgressBar1 = new FendaZa.ucProgressBar();
            this.pictureBoxCalnoRix = new System.Windows.Forms.PictureBox();
            this.btnReleaseNotess = new DevComponents.DotNetBar.ButtonX();
            this.btnUpdate = new DevComponents.DotNetBar.ButtonX();
            this.lblVersion = new DevComponents.DotNetBar.LabelX();
            this.lblUpdateStatus = new DevComponents.DotNetBar.LabelX();
            this.checkBoxXDisable_2 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.checkBoxXDisable_1 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ucProgressBar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCalnoRix)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.tableLayoutPanel1.ColumnCount = 6;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 14F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 88F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Controls.Add(this.ucProgressBar1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.pictureBoxCalnoRix, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.btnReleaseNotess, 4, 6);
            this.tableLayoutPanel1.Controls.Add(this.btnUpdate, 5, 6);
            this.tableLayoutPanel1.Controls.Add(this.lblVersion, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.lblUpdateStatus, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.checkBoxXDisable_2, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.checkBoxXDisable_1, 1, 4);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 8;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 48F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 12F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 21F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 19F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(422, 303);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // ucProgressBar1
            // 
            this.ucProgressBar1.bAnimate = false;
            this.tableLayoutPanel1.SetColumnSpan(this.ucProgressBar1, 6);
            this.ucProgressBar1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucProgressBar1.Image = Properties.Resources.Check_for_updates;
            this.ucProgressBar1.Location = new System.Drawing.Point(3, 3);
            this.ucProgressBar1.Name = "ucProgressBar1";
            this.ucProgressBar1.Size = new System.Drawing.Size(416, 42);
            this.ucProgressBar1.TabIndex = 1;
            this.ucProgressBar1.TabStop = false;
            // 
            // pictureBoxCalnoRix
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.pictureBoxCalnoRix, 2);
            this.pictureBoxCalnoRix.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBoxCalnoRix.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBoxCalnoRix.Image = Properties.Resources.Logo___URL_white_background;
            this.pictureBoxCalnoRix.Location = new System.Drawing.Point(3, 266);
            this.pictureBoxCalnoRix.Name = "pictureBoxCalnoRix";
            this.tableLayoutPanel1.SetRowSpan(this.pictureBoxCalnoRix, 2);
            this.pictureBoxCalnoRix.Size = new System.Drawing.Size(96, 34);
            this.pictureBoxCalnoRix.TabIndex = 3;
            this.pictureBoxCalnoRix.TabStop = false;
            this.pictureBoxCalnoRix.Click += new System.EventHandler(this.pictureBoxCalnoRix_Click);
            // 
            // btnReleaseNotess
            // 
            this.btnReleaseNotess.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnReleaseNotess.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.btnReleaseNotess.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnReleaseNotess.HoverImage = Properties.Resources.Release_notes_2;
            this.btnReleaseNotess.Image = Properties.Resources.release_notes_1;
            this.btnReleaseNotess.Location = new System.Drawing.Point(225, 266);
            this.btnReleaseNotess.Name = "btnReleaseNotess";
            this.btnReleaseNotess.PressedImage = Properties.Resources.Release_notes_3;
            this.tableLayoutPanel1.SetRowSpan(this.btnReleaseNotess, 2);
            this.btnReleaseNotess.Size = new System.Drawing.Size(79, 34);
            this.btnReleaseNotess.TabIndex = 2;
            this.btnReleaseNotess.TabStop = false;
            this.btnReleaseNotess.Click += new System.EventHandler(this.btnReleaseNotes_Click);
            // 
            // btnUpdate
            // 
            this.btnUpdate.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnUpdate.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.btnUpdate.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnUpdate.HoverImage = Properties.Resources.Update_2;
            this.btnUpdate.Image = Properties.Resources.Update_1;
            this.btnUpdate.Location = new System.Drawing.Point(325, 266);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.PressedImage = Properties.Resources.Update_3;
            this.tableLayoutPanel1.SetRowSpan(this.btnUpdate, 2);
            this.btnUpdate.Size = new System.Drawing.Size(73, 34);
            this.btnUpdate.TabIndex = 0;
            this.btnUpdate.TabStop = false;
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // lblVersion
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.lblVersion, 4);
            this.lblVersion.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblVersion.Location = new System.Drawing.Point(105, 177);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(314, 17);
            this.lblVersion.TabIndex = 5;
            this.lblVersion.Text = "Version";
            // 
            // lblUpdateStatus
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.lblUpdateStatus, 5);
            this.lblUpdateStatus.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblUpdateStatus.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.lblUpdateStatus.Location = new System.Drawing.Point(17, 51);
            this.lblUpdateStatus.Name = "lblUpdateStatus";
            this.lblUpdateStatus.Size = new System.Drawing.Size(402, 24);
            this.lblUpdateStatus.TabIndex = 4;
            this.lblUpdateStatus.Text = "Status";
            // 
            // checkBoxXDisable_2
            // 
            this.checkBoxXDisable_2.Checked = true;
            this.checkBoxXDisable_2.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxXDisable_2.CheckValue = "Y";
            this.tableLayoutPanel1.SetColumnSpan(this.checkBoxXDisable_2, 4);
            this.checkBoxXDisable_2.Location = new System.Drawing.Point(17, 238);
            this.checkBoxXDisable_2.Name = "checkBoxXDisable_2";
            this.checkBoxXDisable_2.Size = new System.Drawing.Size(302, 22);
            this.checkBoxXDisable_2.TabIndex = 6;
            this.checkBoxXDisable_2.CheckedChanged += new System.EventHandler(this.checkBoxXDisable_2_CheckedChanged);
            // 
            // checkBoxXDisable_1
            // 
            this.checkBoxXDisable_1.Checked = true;
            this.checkBoxXDisable_1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxXDisable_1.CheckValue = "Y";
            this.tableLayoutPanel1.SetColumnSpan(this.checkBoxXDisable_1, 4);
            this.checkBoxXDisable_1.Location = new System.Drawing.Point(17, 212);
            this.checkBoxXDisable_1.Name = "checkBoxXDisable_1";
            this.checkBoxXDisable_1.Size = new System.Drawing.Size(302, 20);
            this.checkBoxXDisable_1.TabIndex = 7;
            this.checkBoxXDisable_1.CheckedChanged += new System.EventHandler(this.checkBoxXDisable_1_CheckedChanged);
            // 
            // frmUpdate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImage = Properties.Resources.Check_new_version_template_image;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.ClientSize = new System.Drawing.Size(422, 303);
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmUpdate";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "CalnoRix Updates";
            this.Load += new System.EventHandler(this.frmUpdate_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmUpdate_FormClosing);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ucProgressBar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCalnoRix)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
