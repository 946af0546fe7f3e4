using System;
using System.ComponentModel;
using System.Windows.Forms;
using CalnoRix.DS.Cache;
using DSM.Core;

namespace DSM.Wizard.DLL
{
    /// <summary>
    /// One domain's settings: selected, impersonate, user, password and its confirmation. Checking or
    /// unchecking "selected" moves the domain between the selected and unselected lists
    /// (eveAddRemoveDomain, then eveChangeSelection).
    /// </summary>
    public partial class ucPageImpersonate : UserControl
    {
        #region Private fields

        private sxDSMDomain _oDomain;
        /// <summary>
        /// Set while Init fills the fields, so that the check box raises no events then.
        /// </summary>
        private bool _bLoading;

        #endregion

        #region Events

        public event EventHandler<sxSetDomainSelectionEventArgs> eveChangeSelection;
        public event EventHandler<sxDeleteDomainEventArgs> eveAddRemoveDomain;

        #endregion

        #region Constructor

        public ucPageImpersonate()
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        [DefaultValue(false)]
        public bool bIsSelected
        {
            get { return chkSelected.Checked; }
            set { chkSelected.Checked = value; }
        }

        public bool bImpersonated
        {
            get { return chkImpersonate.Checked; }
        }

        /// <summary>
        /// The password as typed (plain text; it is encrypted when written to the database).
        /// </summary>
        [DefaultValue("")]
        public string sEncPassword
        {
            get { return txtPassword.Text; }
            set { txtPassword.Text = value; }
        }

        [DefaultValue("")]
        public string sUserName
        {
            get { return txtUser.Text; }
            set { txtUser.Text = value; }
        }

        #endregion

        #region Public functions

        /// <summary>
        /// Shows oDomain's settings; a null domain clears the page.
        /// </summary>
        public void Init(sxDSMDomain oDomain, sxDSMManager oManager)
        {
            _bLoading = true;
            try
            {
                _oDomain = oDomain;
                lblDomain.Text = (oDomain == null) ? String.Empty : oDomain.sDomainName;
                chkSelected.Checked = (oDomain != null) && oDomain.bIsSelected;
                chkImpersonate.Checked = (oDomain != null) && oDomain.bImpersonated;
                txtUser.Text = (oDomain == null) ? String.Empty : oDomain.sFullUserName;
                txtPassword.Text = (oDomain == null) ? String.Empty : oDomain.sPassword;
                txtConfirm.Text = txtPassword.Text;
            }
            catch (Exception ex)
            {
                throw new Exception("An unexpected error occurred while trying to show the domain settings." + Environment.NewLine + ex.Message);
            }
            finally
            {
                _bLoading = false;
            }
        }

        public bool IsSamePassword()
        {
            return txtPassword.Text == txtConfirm.Text;
        }

        /// <summary>
        /// A domain that is not selected or not impersonated needs no account; otherwise the user
        /// must exist in the domain with the password given.
        /// </summary>
        public bool IsUserExists()
        {
            if (_oDomain == null || !chkSelected.Checked || !chkImpersonate.Checked)
            {
                return true;
            }
            try
            {
                return dsCache.Domains.GetDomain(_oDomain.sDomainName).IsUserExists(txtUser.Text, txtPassword.Text);
            }
            catch
            {
                return false;
            }
        }

        public void SetDomainParam()
        {
            if (_oDomain != null)
            {
                _oDomain.SetDomainParams(chkSelected.Checked, chkImpersonate.Checked, txtUser.Text, txtPassword.Text);
            }
        }

        #endregion

        #region Control events

        private void chkSelected_CheckedChanged(object sender, EventArgs e)
        {
            if (_bLoading || _oDomain == null)
            {
                return;
            }
            _oDomain.bIsSelected = chkSelected.Checked;
            if (eveAddRemoveDomain != null)
            {
                eveAddRemoveDomain(this, new sxDeleteDomainEventArgs(_oDomain));
            }
            if (eveChangeSelection != null)
            {
                eveChangeSelection(this, new sxSetDomainSelectionEventArgs(_oDomain, chkSelected.Checked));
            }
        }

        #endregion
    }
}
