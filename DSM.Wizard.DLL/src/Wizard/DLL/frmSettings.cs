/*
 * A settings window whose left item panel switches among four page controls stacked in one panel,
 * with Exit and Save And Close buttons below them. The constructor hands the same sxDSMManager to
 * each page's Init and opens on the service page. Save And Close tests the connection and has
 * SaveSettings validate the domain page and write the schedule intervals and domains through
 * sxDSMDataBase. The form closes only if that succeeds, and every other close asks for
 * confirmation in FormClosing.
 */
using System;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using CalnoRix.Servers;
using DSM.Core;

namespace DSM.Wizard.DLL
{
    public partial class frmSettings : Office2007Form
    {
        private sxDSMManager _oManager;
        private sxService _oService;
        private bool _bClosedByBtn;

        public frmSettings(sxDSMManager oManager, sxService oService)
        {
            RibbonPredefinedColorSchemes.ChangeOffice2007ColorTable(DevComponents.DotNetBar.Rendering.eOffice2007ColorScheme.Black);
            try
            {
                // Without a manager the form reports the error and closes before
                // InitializeComponent, so no page is built.
                if (oManager == null)
                {
                    MessageBoxEx.Show(Properties.Resources.Error_NotConfigured, FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.Close();
                    return;
                }
                _oService = oService;
                _oManager = oManager;
                InitializeComponent();
                // Layout of three of the pages is suspended while Init fills them and resumed
                // afterwards.
                this.ucPageConnection1.SuspendLayout();
                this.ucTabsDomains1.SuspendLayout();
                this.ucPageService1.SuspendLayout();
                this.ucPageConnection1.Init(_oManager);
                this.ucPageService1.Init(_oManager);
                this.ucTabsDomains1.Init(_oManager);
                this.ucPageSchedule1.Init(_oManager);
                this.ucPageConnection1.ResumeLayout(false);
                this.ucTabsDomains1.ResumeLayout(false);
                this.ucPageService1.ResumeLayout(false);
                // Selects the service page at start; the handler ignores its arguments, so passing
                // null works.
                btnService_Click(null, null);
            }
            catch(Exception ex)
            {
                MessageBoxEx.Show(ex.Message, FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.Close();
            }
        }

        private void MakeAllFontNormal()
        {
            btnPageConnection.FontBold = false;
            btnPageDomains.FontBold = false;
            btnService.FontBold = false;
            btnSaveClose.FontBold = false;
            btnSchedule.FontBold = false;
        }

        /// <summary>
        /// Clears every button first, so only the selected page's button stays bold.
        /// </summary>
        private void MakeFontBold(ButtonItem btn)
        {
            MakeAllFontNormal();
            btn.FontBold = true;
        }

        private void ShowUserControl(UserControl uc)
        {
            HideAllUserControls();
            uc.Visible = true; 
        }

        /// <summary>
        /// All four pages are docked Fill in the same panel, so showing one means hiding the rest.
        /// </summary>
        private void HideAllUserControls()
        {
            ucPageConnection1.Hide();
            ucPageSchedule1.Hide();
            ucTabsDomains1.Hide();
            ucPageService1.Hide();
        }


        private void btnPageDomains_Click(object sender, EventArgs e)
        {
            // Both pages are initialised again from _oManager on each click, so the domain page is
            // refilled on every visit.
            ucPageService1.Init(_oManager);
            ucTabsDomains1.Init(_oManager);
            ShowUserControl(ucTabsDomains1);
            MakeFontBold(btnPageDomains);
        }

        private void btnPageConnection_Click(object sender, EventArgs e)
        {
            ShowUserControl(ucPageConnection1);
            MakeFontBold(btnPageConnection);
        }

        private void btnService_Click(object sender, EventArgs e)
        {
            ShowUserControl(ucPageService1);
            MakeFontBold(btnService);
        }

        /// <summary>
        /// Returns true only when everything was saved.
        /// </summary>
        private bool SaveSettings()
        {
            try
            {
                // A missing user throws into the catch below, which reports it and returns false.
                if (ucTabsDomains1.IsUserExists() == false)
                {
                    throw new Exception(Properties.Resources.Error_IncorrectUserName);
                }
                ucTabsDomains1.SaveLastDom();
                // When the domain page refuses saving, this returns false without any message from
                // this method.
                if (ucTabsDomains1.bAllowSaving == false)
                {
                    return false;
                }

                // Each call decrypts the stored connection string itself. The steps run in order,
                // and a failure in a later one leaves the earlier writes in place, since nothing
                // here rolls them back.
                sxDSMDataBase.SetInterval(_oManager.oSEncryptor.Decrypt(_oManager.sConnectionString), ucPageSchedule1.sIntervals);
                sxDSMDataBase.ExecSPNonQuery(_oManager.oSEncryptor.Decrypt(_oManager.sConnectionString), "usp_CopyTblSettingsToTemp", null);

                sxDSMDataBase.CopyTblDomains(_oManager.oSEncryptor.Decrypt(_oManager.sConnectionString));
                return true;
            }
            catch (Exception ex)
            {
                // Errors are reported here and not rethrown; the caller keeps the form open.
                MessageBoxEx.Show(Properties.Resources.Error_SettingNotSaved + Environment.NewLine + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        private void frmSettings_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Set only by a Save And Close that saved, so its own close skips this prompt.
            if (_bClosedByBtn)
            {
                return;
            }

            DialogResult res = MessageBoxEx.Show(Properties.Resources.Question_CloseWithoutSave, this.Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
            if (res == DialogResult.Cancel)
            {
                e.Cancel = true;
            }
        }

        private void btnSaveClose_Click(object sender, EventArgs e)
        {
            try
            {
                MakeAllFontNormal();
                // A failed connection test stops before any write and keeps the form open.
                if (_oManager.TestConnection(true) == false)
                {
                    MessageBoxEx.Show(Properties.Resources.Error_SettingNotSaved, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                if (SaveSettings())
                {
                    // The flag must be set before Close, because Close raises FormClosing, which
                    // reads it.
                    _bClosedByBtn = true;
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBoxEx.Show(ex.Message, FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnExitNotSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Close raises FormClosing, so Exit still asks for confirmation unless Save And
                // Close was clicked earlier; answering Cancel keeps the form open.
                this.Close();
            }
            finally
            {
                // After a confirmed close the form is hidden and gets disposed; if the prompt was
                // cancelled it stays visible and is kept.
                if (!this.Visible)
                {
                    this.Dispose();
                }
            }
        }

        /// <summary>
        /// Follows the same show-and-bold pattern as the other page buttons, for the schedule page.
        /// </summary>
        private void btnSchedule_Click(object sender, EventArgs e)
        {
            ShowUserControl(ucPageSchedule1);
            MakeFontBold(btnSchedule);
        }
    }
}
