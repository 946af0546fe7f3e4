/*
 * Lets the wizard's user view, replace and test the manager's connection string. Init must run
 * first: it hands over the shared manager that both buttons work through and fills the read-only
 * box. A new string refreshes the box and clears the status line. A test writes its result to the
 * status line and raises EnableNextEvent only when it passes, and DisableNextEvent otherwise.
 */
using System;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DSM.Core;

namespace DSM.Wizard.DLL
{
    /// <summary>
    /// Shows the manager's connection string with its password masked, and lets the user pick a new
    /// one or test it. Next is enabled and disabled through EnableNextEvent / DisableNextEvent.
    /// </summary>
    public partial class ucPageConnection : UserControl
    {
        #region Private fields

        /// <summary>
        /// Set by Init. Both click handlers read the connection string through it, so Init must
        /// come before any click.
        /// </summary>
        private sxDSMManager _oManager;

        #endregion

        #region Events

        public event EventHandler EnableNextEvent;
        public event EventHandler DisableNextEvent;

        #endregion

        #region Constructor

        public ucPageConnection()
        {
            InitializeComponent();
        }

        #endregion

        #region Public functions

        public void Init(sxDSMManager oManager)
        {
            _oManager = oManager;
            ShowConnectionString();
        }

        #endregion

        #region Private functions

        /// <summary>
        /// The stored string is encrypted; it is decrypted and its password part replaced by
        /// "&lt;Password&gt;" before it is shown.
        /// </summary>
        private void ShowConnectionString()
        {
            // With no manager or no stored string the box is emptied instead of decrypting an
            // empty value.
            if (_oManager == null || String.IsNullOrEmpty(_oManager.sConnectionString))
            {
                txtConnectionString.Text = String.Empty;
                return;
            }
            txtConnectionString.Text = _oManager.sConEncryptedPassword(_oManager.oSEncryptor.Decrypt(_oManager.sConnectionString));
        }

        private void RaiseNextEvent(bool bEnable)
        {
            // The flag picks which of the two events is raised. With no subscriber, nothing
            // happens.
            EventHandler oHandler = bEnable ? EnableNextEvent : DisableNextEvent;
            if (oHandler != null)
            {
                oHandler(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Control events

        private void btnNewConnection_Click(object sender, EventArgs e)
        {
            try
            {
                // The box is redrawn from the manager's new string so the masked value is shown,
                // and the status line is cleared so an earlier test result is not left standing.
                _oManager.SetConnectionStringFromAPI();
                ShowConnectionString();
                lblStatus.Text = String.Empty;
            }
            catch (Exception ex)
            {
                // Any failure while choosing or showing the string is reported in an error box
                // titled with the hosting form's caption.
                MessageBoxEx.Show(ex.Message, FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnTestConnection_Click(object sender, EventArgs e)
        {
            // Without a string there is nothing to test, so Next is disabled just as after a
            // failed test.
            if (_oManager == null || String.IsNullOrEmpty(_oManager.sConnectionString))
            {
                MessageBoxEx.Show(Properties.Resources.Error_SpecifyConString, FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                RaiseNextEvent(false);
                return;
            }
            bool bConnected;
            try
            {
                bConnected = _oManager.TestConnection(true);
            }
            catch
            {
                // An exception from the test counts as a failed connection, so the user sees the
                // invalid-string status instead of an error box.
                bConnected = false;
            }
            lblStatus.Text = bConnected ? "Connection succeeded." : Properties.Resources.Error_InvalidConString;
            RaiseNextEvent(bConnected);
        }

        #endregion
    }
}
