using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DSM.Core;

namespace DSM.Wizard.DLL
{
    /// <summary>
    /// The settings dialog's domains page: one tab per domain, each with the domain's settings. A tab
    /// is checked and written to the temp domains table when it is left; SaveLastDom does the same
    /// for the tab still shown.
    /// </summary>
    public partial class ucTabsDomains : UserControl
    {
        #region Private fields

        private sxDSMManager _oManager;
        private List<sxDSMDomain> _lDomains = new List<sxDSMDomain>();
        private List<ucPageImpersonate> _lPages = new List<ucPageImpersonate>();
        private bool _bAllowSaving = true;

        #endregion

        #region Constructor

        public ucTabsDomains()
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// False when the last SaveLastDom refused the shown domain.
        /// </summary>
        public bool bAllowSaving
        {
            get { return _bAllowSaving; }
        }

        #endregion

        #region Public functions

        /// <summary>
        /// One tab for each selected, then each unselected domain stored in the database.
        /// </summary>
        public void Init(sxDSMManager oManager)
        {
            try
            {
                _oManager = oManager;
                _lDomains.Clear();
                _lPages.Clear();
                tabDomains.TabPages.Clear();
                _lDomains.AddRange(sxDSMDataBase.GetSelectedDomainsFromDB(oManager, false));
                _lDomains.AddRange(sxDSMDataBase.GetUnSelectedDomainsFromDB(oManager));
                foreach (sxDSMDomain oDomain in _lDomains)
                {
                    ucPageImpersonate oPage = new ucPageImpersonate();
                    oPage.Dock = DockStyle.Fill;
                    oPage.Init(oDomain, oManager);
                    TabPage oTab = new TabPage(oDomain.sDomainName);
                    oTab.Controls.Add(oPage);
                    tabDomains.TabPages.Add(oTab);
                    _lPages.Add(oPage);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("An unexpected error occurred while trying to load the domains." + Environment.NewLine + ex.Message);
            }
        }

        public bool IsUserExists()
        {
            int iTab = tabDomains.SelectedIndex;
            return iTab < 0 || _lPages[iTab].IsUserExists();
        }

        public void SaveLastDom()
        {
            _bAllowSaving = SaveDomain(tabDomains.SelectedIndex);
        }

        #endregion

        #region Private functions

        /// <summary>
        /// Refuses the tab's domain when its password and confirmation differ; otherwise writes it to
        /// the temp domains table (the password is encrypted there).
        /// </summary>
        private bool SaveDomain(int iTab)
        {
            if (iTab < 0)
            {
                return true;
            }
            if (!_lPages[iTab].IsSamePassword())
            {
                MessageBoxEx.Show(Properties.Resources.Error_IncorrectPassword, FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            _lPages[iTab].SetDomainParam();
            sxDSMDomain oDomain = _lDomains[iTab];
            sxDSMDataBase.SetDomainsTemp(_oManager, oDomain.sDomainName, oDomain.bIsSelected, oDomain.sFullUserName, oDomain.sPassword, oDomain.bImpersonated);
            return true;
        }

        #endregion

        #region Control events

        private void tabDomains_Deselecting(object sender, TabControlCancelEventArgs e)
        {
            try
            {
                if (e.TabPageIndex < 0 || e.TabPageIndex >= _lPages.Count)
                {
                    return;
                }
                if (!_lPages[e.TabPageIndex].IsUserExists())
                {
                    MessageBoxEx.Show(Properties.Resources.Error_IncorrectUserName, FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    e.Cancel = true;
                    return;
                }
                e.Cancel = !SaveDomain(e.TabPageIndex);
            }
            catch (Exception ex)
            {
                MessageBoxEx.Show(Properties.Resources.Error_SettingNotSaved + Environment.NewLine + ex.Message, FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;
            }
        }

        #endregion
    }
}
