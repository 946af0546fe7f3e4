/*
 * Lets the user pick the machine that gets the service and, optionally, an account for it to run
 * under, then install, uninstall or start it through the manager's service object. Init stores the
 * manager and loads the server, account, decrypted password and ping option. The button handlers
 * use that stored manager. The account check box and the user text decide, through CheckNext,
 * which of the two Next events is raised. The host reads the ping and impersonation choices
 * through two properties.
 */
using System;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using CalnoRix.DS.Cache;
using DSM.Core;

namespace DSM.Wizard.DLL
{
    /// <summary>
    /// The service page: the server the service runs on and its account, install / uninstall /
    /// start through the manager's sxDSMService, its state, the ping-warnings option and the
    /// impersonation default for newly selected domains.
    /// </summary>
    public partial class ucPageService : UserControl
    {
        #region Private fields

        /// <summary>
        /// Null until Init runs; ShowServiceState reports that as an unknown state.
        /// </summary>
        private sxDSMManager _oManager;

        #endregion

        #region Events

        /// <summary>
        /// Both events are raised only from CheckNext, once for every account box or user text
        /// change.
        /// </summary>
        public event EventHandler EnableNextEvent;
        public event EventHandler DisableNextEvent;

        #endregion

        #region Constructor

        public ucPageService()
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        public bool bLogIfDisconnected
        {
            get { return chkPingWarnings.Checked; }
        }

        public bool bImpersonated
        {
            get { return chkImpersonate.Checked; }
        }

        #endregion

        #region Public functions

        /// <summary>
        /// Shows the stored server, service account and ping-warnings option, and the service state.
        /// </summary>
        public void Init(sxDSMManager oManager)
        {
            try
            {
                _oManager = oManager;
                string sConString = _oManager.oSEncryptor.Decrypt(_oManager.sConnectionString);
                string sServer = sxDSMDataBase.GetValueFromSettings(sConString, DSM.Core.Properties.Resources.dbInstalledServer);
                // An empty or missing stored server falls back to this machine's name, which also
                // sends Install down the local path.
                txtServer.Text = String.IsNullOrEmpty(sServer) ? Environment.MachineName : sServer;
                // Setting the text fires TextChanged, so CheckNext already runs during Init.
                txtUser.Text = sxDSMDataBase.GetValueFromSettings(sConString, DSM.Core.Properties.Resources.dbUserName);
                // The password is stored encrypted and is decrypted with the same encryptor as the
                // connection string.
                txtPassword.Text = _oManager.oSEncryptor.Decrypt(sxDSMDataBase.GetValueFromSettings(sConString, DSM.Core.Properties.Resources.dbPassword));
                // The box is checked only when a user name is stored. That change fires
                // CheckedChanged, which enables both boxes and raises a Next event.
                chkOtherAccount.Checked = !String.IsNullOrEmpty(txtUser.Text);
                bool bPing;
                // An empty or unparsable value leaves the box as designed, unchecked.
                if (bool.TryParse(sxDSMDataBase.GetValueFromSettingsTemp(sConString, Properties.Resources.DB_IncludePingWarnings), out bPing))
                {
                    chkPingWarnings.Checked = bPing;
                }
                ShowServiceState();
            }
            catch (Exception ex)
            {
                throw new Exception("An unexpected error occurred while trying to load the service settings." + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// True when the service runs under its own account, or the account given ("DOMAIN\user" or
        /// "user@domain") exists in its domain with the password given.
        /// </summary>
        public bool IsUserExists()
        {
            if (!chkOtherAccount.Checked)
            {
                return true;
            }
            try
            {
                string sUser = txtUser.Text;
                string sDomain = sUser.Contains("\\") ? sUser.Split('\\')[0] : sUser.Substring(sUser.LastIndexOf('@') + 1);
                return dsCache.Domains.GetDomain(sDomain).IsUserExists(sUser, txtPassword.Text);
            }
            catch
            {
                // Any exception from the lookup counts as the user not existing.
                return false;
            }
        }

        #endregion

        #region Private functions

        private void ShowServiceState()
        {
            if (_oManager == null || _oManager.oDSMService == null)
            {
                lblState.Text = "Service state: unknown";
                return;
            }
            bool bRunning = _oManager.oDSMService.IsServiceRun();
            // A null oService reads as not installed whatever IsServiceRun returned; running or
            // stopped is shown only when it is set.
            if (_oManager.oDSMService.oService == null)
            {
                lblState.Text = "Service state: not installed";
            }
            else
            {
                lblState.Text = bRunning ? "Service state: running" : "Service state: stopped";
            }
        }

        private void CheckNext()
        {
            // Next is disabled only when another account is chosen but no user is typed. The
            // password and the account's existence are not checked here.
            EventHandler oHandler = (chkOtherAccount.Checked && String.IsNullOrEmpty(txtUser.Text)) ? DisableNextEvent : EnableNextEvent;
            if (oHandler != null)
            {
                oHandler(this, EventArgs.Empty);
            }
        }

        private string sAccountUser
        {
            // While the box is unchecked, empty strings are passed, even if the boxes still hold
            // stored text.
            get { return chkOtherAccount.Checked ? txtUser.Text : String.Empty; }
        }

        private string sAccountPassword
        {
            get { return chkOtherAccount.Checked ? txtPassword.Text : String.Empty; }
        }

        #endregion

        #region Control events

        private void btnInstall_Click(object sender, EventArgs e)
        {
            try
            {
                // This is a case-insensitive match against the machine name, so "localhost" or an
                // IP address for this same machine still takes the remote install.
                if (String.Equals(txtServer.Text, Environment.MachineName, StringComparison.OrdinalIgnoreCase))
                {
                    _oManager.oDSMService.InstallServiceLocal(Application.StartupPath, sAccountUser, sAccountPassword, true);
                }
                else
                {
                    _oManager.oDSMService.InstallService(txtServer.Text, sAccountUser, sAccountPassword);
                }
                MessageBoxEx.Show(Properties.Resources.Information_InstalledService, FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                // Failures are shown, not thrown, and the state is refreshed either way.
                MessageBoxEx.Show(ex.Message, FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            ShowServiceState();
        }

        private void btnUninstall_Click(object sender, EventArgs e)
        {
            try
            {
                // This removes the service from the server typed now, which may differ from the
                // stored one.
                _oManager.oDSMService.UninstallService(txtServer.Text);
                MessageBoxEx.Show(Properties.Resources.Inormation_UninstalledSuccesfully, FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBoxEx.Show(ex.Message, FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            ShowServiceState();
        }

        private void btnStart_Click(object sender, EventArgs e)
        {
            try
            {
                // Unlike install and uninstall, no server name is passed here.
                _oManager.oDSMService.StartService();
            }
            catch (Exception ex)
            {
                MessageBoxEx.Show(ex.Message, FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            ShowServiceState();
        }

        private void chkOtherAccount_CheckedChanged(object sender, EventArgs e)
        {
            // Disabling keeps the text; the account properties ignore it while the box is
            // unchecked.
            txtUser.Enabled = chkOtherAccount.Checked;
            txtPassword.Enabled = chkOtherAccount.Checked;
            CheckNext();
        }

        private void txtUser_TextChanged(object sender, EventArgs e)
        {
            // Clearing the user box while another account is chosen disables Next at once.
            CheckNext();
        }

        #endregion
    }
}
