/*
 * A multi-page setup wizard that collects a database connection, service options, the domains to
 * monitor with their credentials, and run times. It saves them first into temporary settings and
 * domain tables, then copies them into the live tables when Finish is clicked. Each page's Next
 * handler validates its input and then calls Init on the following page's user control, passing
 * the shared _oManager, so the pages depend on being visited in order. Selected and unselected
 * domains are cached in two dictionaries keyed by domain name. The impersonate page walks the
 * selected ones by position with iDomainsPage, staying on the same wizard page until every domain
 * has been filled in.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Data.Common;
using CalnoRix.Collections;
using DSM.Core;
using System.Security.Cryptography;
using CalnoRix.DS;
using DevComponents.DotNetBar;

namespace DSM.Wizard.DLL
{
    public partial class frmSidMonitor : DevComponents.DotNetBar.Office2007Form
    {
        /// <summary>
        /// Set when the domain now shown on the impersonate page has been moved out of
        /// _lSelectedDomains. The next domain then shifts into the current position, so the next
        /// Next must not advance iDomainsPage.
        /// </summary>
        private bool _bRemoved = false;
        /// <summary>
        /// Shared by every page control through its Init call. It is created in the installer
        /// constructor path or on each Next from the welcome page.
        /// </summary>
        private sxDSMManager _oManager = null;
        private String sTempDomainName = String.Empty;
        /// <summary>
        /// When true, frmSidMonitor_FormClosing closes without asking. The Finish handler and the
        /// wizard-level Cancel handler set it before calling Close.
        /// </summary>
        private bool _bCloseByCancelButton = false;
        /// <summary>
        /// Checked domains keyed by name. Entries keep the credentials typed on the impersonate
        /// page across trips back to the domains page, and the int indexer is used as a position by
        /// iDomainsPage.
        /// </summary>
        private CalnoRix.Collections.sxIndexerDictionary<String, sxDSMDomain> _lSelectedDomains = new sxIndexerDictionary<String, sxDSMDomain>();
        /// <summary>
        /// Unchecked domains keyed by name. Their rows are written to the temporary domain table
        /// with blank credentials.
        /// </summary>
        private sxIndexerDictionary<String, sxDSMDomain> _lUnselectedDomains = new sxIndexerDictionary<String, sxDSMDomain>();
        /// <summary>
        /// Position in _lSelectedDomains of the domain shown on the impersonate page. After Next on
        /// the last domain it equals the count, which wizardPageFinish_BackButtonClick relies on.
        /// </summary>
        private int iDomainsPage = 0;

        public delegate void dlgDeleteDomain(string sDomain);

        #region Constructor

        public frmSidMonitor()
        {
            frmSidMonitorConstructor(false);
        }

        public frmSidMonitor(Boolean bInstaller)
        {
            frmSidMonitorConstructor(bInstaller);
        }

        #endregion

        #region Function

        /// <summary>
        /// Both constructors run this. With bInstaller true it sets up the manager and the
        /// connection, service and domain pages immediately, then opens the wizard directly on the
        /// domains page, skipping the welcome, connection and service pages.
        /// </summary>
        private void frmSidMonitorConstructor(Boolean bInstaller)
        {
            InitializeComponent();

            // Caps the form at its designed size, so it can shrink but not grow; the designer
            // already hides the maximize box.
            MaximumSize = Size;
            RibbonPredefinedColorSchemes.ChangeOffice2007ColorTable(DevComponents.DotNetBar.Rendering.eOffice2007ColorScheme.Black);
            if (bInstaller)
            {
                try
                {
                    _oManager = new sxDSMManager(null, e_ApplicationType.Wizard);
                    String sConString = (sxDSMDataBase.GetConnectionStringFromReg());
                    // Decrypt is used only to test whether the registry holds a usable string. The
                    // still-encrypted value is what gets stored, because later code always
                    // decrypts _oManager.sConnectionString before handing it to sxDSMDataBase.
                    if (String.IsNullOrEmpty(_oManager.oSEncryptor.Decrypt(sConString)))
                    {
                        DialogResult oRes = DevComponents.DotNetBar.MessageBoxEx.Show(
                            Properties.Resources.Question_NotConfigured, this.FindForm().Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (oRes == DialogResult.Yes)
                        {
                            // If the user declines, execution still continues below with whatever
                            // connection string the manager holds.
                            _oManager.SetConnectionStringFromAPI();
                        }
                    }
                    else
                    {
                        _oManager.sConnectionString = sConString;
                    }

                    _oManager.CreateOSqlOsettingsObjs();
                    ucPageConnection1.Init(_oManager);
                    // Seeds the ping-warning setting from the service page's default value, since
                    // the service page's own Next handler, which normally writes it, is skipped in
                    // this path.
                    sxDSMDataBase.SetValueOnSettingsTemp(_oManager.oSEncryptor.Decrypt(_oManager.sConnectionString), Properties.Resources.DB_IncludePingWarnings, Convert.ToString(ucPageService1.bLogIfDisconnected));
                    _oManager.oDSMService.IsServiceRun();
                    ucPageDomains1.Init(_oManager);
                }
                catch (Exception ex)
                {
                    DevComponents.DotNetBar.MessageBoxEx.Show(ex.Message, this.FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // A failure during setup leaves the wizard usable but blocks moving past the
                    // connection page.
                    wizardPageConnection.NextButtonEnabled = DevComponents.DotNetBar.eWizardButtonState.False;
                }
                // The domains page becomes the first page shown, so going back is disabled on it.
                wizardPageDomains.BackButtonEnabled = eWizardButtonState.False;

                wizardPage.SelectedPage = wizardPageDomains;
            }
        }

        private bool IsNameExists(sxDSMDomain oDomain)
        {
            return oDomain.sDomainName == sTempDomainName;
        }

        /// <summary>
        /// Any failure from Init reaches the caller as a plain Exception carrying only the original
        /// message.
        /// </summary>
        private void SetImpersonateInForm(sxDSMDomain oDomain)
        {
            try
            {
                ucPageImpersonate1.Init(oDomain, _oManager);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #endregion

        #region Events
        //This page checks wether the db is already configured.
        //If not it gives the user the selection to configure it.
        private void wizardPageWelcome_NextButtonClick(object sender, CancelEventArgs e)
        {
            // A new manager is built on every click, so returning to the welcome page and pressing
            // Next again discards the previous one.
            try
            {
                _oManager = new sxDSMManager(null, e_ApplicationType.Wizard);
                String sConString = (sxDSMDataBase.GetConnectionStringFromReg());
                if (String.IsNullOrEmpty(_oManager.oSEncryptor.Decrypt(sConString)))
                {
                    DialogResult oRes = DevComponents.DotNetBar.MessageBoxEx.Show(
                        Properties.Resources.Question_NotConfigured, this.FindForm().Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (oRes == DialogResult.Yes)
                    {
                        _oManager.SetConnectionStringFromAPI();
                    }
                    else
                    {
                        // Declining to configure returns without setting e.Cancel, so the wizard
                        // still advances, but ucPageConnection1.Init is not reached.
                        return;
                    }
                }
                else
                {
                    _oManager.sConnectionString = sConString;
                }
                // TestConnection is called with false here and with true on the connection page's
                // Next.
                if (!_oManager.TestConnection(false))
                {
                    DialogResult oRes = DevComponents.DotNetBar.MessageBoxEx.Show(Properties.Resources.Question_InvalidConString, this.FindForm().Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (oRes == DialogResult.No)
                    {
                        // Answering No lets the wizard move to the connection page but leaves its
                        // Next disabled until ucPageConnection1 raises EnableNextEvent.
                        wizardPageConnection.NextButtonEnabled = DevComponents.DotNetBar.eWizardButtonState.False;
                        return;
                    }
                    else
                    {
                        _oManager.SetConnectionStringFromAPI();
                    }
                }
                // A non-empty sLastError after the connection steps aborts the wizard by closing
                // the form.
                if (!String.IsNullOrEmpty(_oManager.sLastError))
                {
                    DevComponents.DotNetBar.MessageBoxEx.Show(_oManager.sLastError, this.FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Close();
                    Dispose();
                }
                else
                {
                    _oManager.CreateOSqlOsettingsObjs();
                    // The database is created only after the connection has passed or been
                    // re-entered, and after the settings objects exist.
                    sxDSMDataBase.CreateDB(_oManager);
                }
                ucPageConnection1.Init(_oManager);
            }
            catch (Exception ex)
            {
                DevComponents.DotNetBar.MessageBoxEx.Show(ex.Message, this.FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                wizardPageConnection.NextButtonEnabled = DevComponents.DotNetBar.eWizardButtonState.False;
            }
        }

        /// <summary>
        /// Rebuilds the two domain caches from the checkboxes on ucPageDomains1, then loads the
        /// domain at iDomainsPage into the impersonate page. iDomainsPage is not reset here, so a
        /// return visit resumes at the same position.
        /// </summary>
        private void wizardPageDomains_NextButtonClick_1(object sender, CancelEventArgs e)
        {
            try
            {
                ucPageImpersonate1.Enabled = true;
                wizardPageImpersonate.NextButtonEnabled = eWizardButtonState.Auto;
                dsDomain[] arrSelDomains = ucPageDomains1.arrCheckedDomains;
                dsDomain[] arrUnSelDomains = ucPageDomains1.arrUnChckedDomains;
                // With nothing checked, the impersonate page is shown empty and disabled. e.Cancel
                // is not set, so the wizard still advances.
                if (arrSelDomains.Length == 0)
                {
                    ucPageImpersonate1.Enabled = false;
                    SetImpersonateInForm(null);
                    return;
                }
                // Detects domains unchecked since the last visit. For example, cached selected
                // {A,B,C} against checked {A,B} and unchecked {C,D} gives 3 > 2, so C moves to the
                // unselected cache with bIsSelected cleared.
                if (_lSelectedDomains.Count > arrSelDomains.Length)
                {
                    foreach (dsDomain oUnSelDomain in arrUnSelDomains)
                    {
                        if (!_lUnselectedDomains.ContainsKey(oUnSelDomain.DomainName))
                        {
                            _lSelectedDomains[oUnSelDomain.DomainName].bIsSelected = false;
                            _lUnselectedDomains.Add(oUnSelDomain.DomainName, _lSelectedDomains[oUnSelDomain.DomainName]);
                            _lSelectedDomains.Remove(oUnSelDomain.DomainName);
                        }
                    }
                }
                // The reverse case handles domains checked since the last visit. New sxDSMDomain
                // objects take the service page's impersonation flag, so credentials for a
                // re-checked domain start fresh.
                if (_lUnselectedDomains.Count > arrUnSelDomains.Length)
                {
                    foreach (dsDomain oSelDomain in arrSelDomains)
                    {
                        if (!_lSelectedDomains.ContainsKey(oSelDomain.DomainName))
                        {
                            _lSelectedDomains.Add(oSelDomain.DomainName, new sxDSMDomain(_oManager, oSelDomain.DomainName, true, ucPageService1.bImpersonated));
                            _lUnselectedDomains.Remove(oSelDomain.DomainName);
                        }
                    }
                }
                // These two loops fill both caches on the first visit and add any domain not seen
                // before. Existing entries are kept, so their stored credentials survive.
                foreach (dsDomain oSelDomain in arrSelDomains)
                {
                    if (!_lSelectedDomains.ContainsKey(oSelDomain.DomainName))
                    {
                        _lSelectedDomains.Add(oSelDomain.DomainName, new sxDSMDomain(_oManager, oSelDomain.DomainName, true, ucPageService1.bImpersonated));
                    }
                }
                foreach (dsDomain oUnSelDomain in arrUnSelDomains)
                {
                    if (!_lUnselectedDomains.ContainsKey(oUnSelDomain.DomainName))
                    {
                        _lUnselectedDomains.Add(oUnSelDomain.DomainName, new sxDSMDomain(_oManager, oUnSelDomain.DomainName, false, false));
                    }
                }

                if (_lSelectedDomains.Count > 0)
                {
                    ucPageImpersonate1.Init(_lSelectedDomains[iDomainsPage], _oManager);
                }
                SetImpersonateInForm(_lSelectedDomains[iDomainsPage]);
            }
            catch (Exception ex)
            {
                DevComponents.DotNetBar.MessageBoxEx.Show("An unexpected error occurred:" + System.Environment.NewLine + ex.Message, this.FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Validates the credentials for the current domain and saves them with SetDomainParam. It
        /// then either loads the next selected domain while staying on this page, or, after the
        /// last domain, initializes the schedule page and writes every cached domain to the
        /// temporary domain table.
        /// </summary>
        private void wizardPageImpersonate_NextButtonClick(object sender, CancelEventArgs e)
        {
            try
            {
                if (!ucPageImpersonate1.IsSamePassword())
                {
                    DevComponents.DotNetBar.MessageBoxEx.Show(Properties.Resources.Error_IncorrectPassword, this.FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    e.Cancel = true;
                    return;
                }

                if (!ucPageImpersonate1.IsUserExists())
                {
                    DevComponents.DotNetBar.MessageBoxEx.Show(Properties.Resources.Error_IncorrectUserName, this.FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    e.Cancel = true;
                    return;
                }

                ucPageImpersonate1.SetDomainParam();
                // Example: selected [A,B,C] with iDomainsPage 1 showing B. If B is removed, the
                // list becomes [A,C] and _bRemoved is true, so the index stays 1 and C is shown
                // next.
                if (!_bRemoved)
                {
                    iDomainsPage++;
                }
                // Setting e.Cancel keeps the wizard on this page while the next domain is loaded
                // into the same control.
                if (iDomainsPage < _lSelectedDomains.Count)
                {
                    ucPageImpersonate1.Init(_lSelectedDomains[iDomainsPage], _oManager);
                    e.Cancel = true;
                    _bRemoved = false;
                    return;
                }
                else
                {
                    // Reached when every selected domain was removed while paging. Next is
                    // disabled so the schedule page cannot be reached without a domain.
                    if (_lSelectedDomains.Count == 0)
                    {
                        DevComponents.DotNetBar.MessageBoxEx.Show("Notice!" + System.Environment.NewLine + "Service configuration does not contain any domain", this.FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        ucPageImpersonate1.Init(null, _oManager);
                        ucPageImpersonate1.Enabled = false;
                        wizardPageImpersonate.NextButtonEnabled = eWizardButtonState.False;
                        e.Cancel = true;
                        return;
                    }
                    wizardPageImpersonate.NextButtonEnabled = eWizardButtonState.Auto;
                    ucPageSchedule1.Init(_oManager);

                    foreach (sxDSMDomain sxDomain in _lSelectedDomains.Values)
                    {
                        // Selected domains are saved with their entered user, password and
                        // impersonation flag. Unselected ones below are saved as not selected with
                        // blank credentials.
                        sxDSMDataBase.SetDomainsTemp(_oManager, sxDomain.sDomainName, sxDomain.bIsSelected, sxDomain.sFullUserName, sxDomain.sPassword, sxDomain.bImpersonated);
                    }

                    foreach (sxDSMDomain sxDomain in _lUnselectedDomains.Values)
                    {
                        sxDSMDataBase.SetDomainsTemp(_oManager, sxDomain.sDomainName, false, String.Empty, String.Empty, false);
                    }

                }
            }
            catch (Exception ex)
            {
                DevComponents.DotNetBar.MessageBoxEx.Show("An unexpected error occurred: " + System.Environment.NewLine + ex.Message, this.FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// A failed connection test keeps the wizard on this page and disables Next through the
        /// same handler ucPageConnection1 uses. The service page is initialized only after a
        /// successful test.
        /// </summary>
        private void wizardPageConnection_NextButtonClick(object sender, CancelEventArgs e)
        {
            try
            {
                if (!_oManager.TestConnection(true))
                {
                    DevComponents.DotNetBar.MessageBoxEx.Show(Properties.Resources.Error_InvalidConString, this.FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    e.Cancel = true;
                    ucPageConnection1_DisableNextEvent(this, e);

                }
                else
                {
                    ucPageService1.Init(_oManager);
                }
            }
            catch (Exception ex)
            {
                DevComponents.DotNetBar.MessageBoxEx.Show(ex.Message, this.FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// Unlike the other Next handlers this one has no try/catch, so a failure writing the
        /// setting or initializing the domains page propagates out of the event.
        /// </summary>
        private void wizardPageService_NextButtonClick(object sender, CancelEventArgs e)
        {
            if (!ucPageService1.IsUserExists())
            {
                DevComponents.DotNetBar.MessageBoxEx.Show(Properties.Resources.Error_IncorrectUserName, this.FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;
                return;
            }
            // The temporary settings calls take a plain connection string, hence the Decrypt of
            // the stored encrypted value.
            sxDSMDataBase.SetValueOnSettingsTemp(_oManager.oSEncryptor.Decrypt(_oManager.sConnectionString), Properties.Resources.DB_IncludePingWarnings, Convert.ToString(ucPageService1.bLogIfDisconnected));
            ucPageDomains1.Init(_oManager);
        }

        private void wizardPageDomains_BackButtonClick(object sender, CancelEventArgs e)
        {
            _oManager.SetConnectionStringFromAPI();
        }

        /// <summary>
        /// While past the first domain, Back pages to the previous domain on the same wizard page
        /// instead of leaving it. At position 0, Back falls through to the domains page.
        /// </summary>
        private void wizardPageImpersonate_BackButtonClick(object sender, CancelEventArgs e)
        {
            if (iDomainsPage > 0)
            {
                if (_lSelectedDomains.Count > 0)
                {
                    SetImpersonateInForm(_lSelectedDomains[iDomainsPage - 1]);
                }
                iDomainsPage--;
                e.Cancel = true;
            }
        }

        private void wizardPageSchedule_BackButtonClick_1(object sender, CancelEventArgs e)
        {
            try
            {
                if (_lSelectedDomains.Count == 0)
                {
                    ucPageImpersonate1.Enabled = false;
                    SetImpersonateInForm(null);
                    return;
                }
                SetImpersonateInForm(_lSelectedDomains[_lSelectedDomains.Count - 1]);
            }
            catch (Exception ex)
            {
                DevComponents.DotNetBar.MessageBoxEx.Show("An unexpected error occurred while trying to initialize the selected domains." + System.Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// Coming back from the schedule page, iDomainsPage equals the selected count. For example,
        /// with 3 domains the index is 3, so domain [2] is shown and the index becomes 2, matching
        /// the state before the last Next.
        /// </summary>
        private void wizardPageFinish_BackButtonClick(object sender, CancelEventArgs e)
        {

            if (iDomainsPage >= _lSelectedDomains.Count)
            {
                SetImpersonateInForm(_lSelectedDomains[iDomainsPage - 1]);
                iDomainsPage--;
            }
        }

        /// <summary>
        /// Rejects the schedule if any interval fails DateTime.TryParse, which uses the current
        /// culture. It then writes the unchecked domains, the intervals, and copies the temporary
        /// settings and domains into the live tables in that order.
        /// </summary>
        private void wizardPageFinish_FinishButtonClick(object sender, CancelEventArgs e)
        {
            try
            {
                DateTime oOut;
                foreach (String interval in ucPageSchedule1.sIntervals)
                {
                    if (!DateTime.TryParse(interval, out oOut))
                    {
                        DevComponents.DotNetBar.MessageBoxEx.Show("The time: " + interval + " is not valid.", this.FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        e.Cancel = true;
                        return;
                    }
                }

                {
                    dsDomain[] arrUnSelDomains = ucPageDomains1.arrUnChckedDomains;
                    foreach (dsDomain oUnSelDomain in arrUnSelDomains)
                    {
                        // Domains are read from the checkboxes here rather than from
                        // _lUnselectedDomains, so every domain currently unchecked is written as
                        // not selected with blank credentials.
                        sxDSMDataBase.SetDomainsTemp(_oManager, oUnSelDomain.DomainName, false, String.Empty, String.Empty, false);
                    }
                    sxDSMDataBase.SetIntervalTemp(_oManager.oSEncryptor.Decrypt(_oManager.sConnectionString), ucPageSchedule1.sIntervals);
                    // Copies the temporary settings into the settings table through the manager's
                    // encrypted command path, while the domain copy below takes a decrypted
                    // connection string.
                    sxDSMDataBase.ExecEncryptNonQuery(_oManager, "usp_CopyTempToTblSettings", null);
                    sxDSMDataBase.CopyTblDomains(_oManager.oSEncryptor.Decrypt(_oManager.sConnectionString));
                }
            }
            catch (Exception ex)
            {
                DevComponents.DotNetBar.MessageBoxEx.Show(Properties.Resources.Error_SettingNotSaved + Environment.NewLine + ex.Message, this.FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // The catch never sets e.Cancel, so a save error still closes the form after its
                // message. Only an invalid time keeps it open.
                if (!e.Cancel)
                {
                    _bCloseByCancelButton = true;
                    Close();
                }
            }
        }

        /// <summary>
        /// Page-control events are wired here rather than in the constructor, so anything those
        /// controls raise during the installer-path Init calls in the constructor has no handler
        /// yet.
        /// </summary>
        private void frmSidMonitor_Load(object sender, EventArgs e)
        {
            ucPageImpersonate1.eveChangeSelection += new EventHandler<sxSetDomainSelectionEventArgs>(ucPageImpersonate1_eveChangeSelection);
            ucPageConnection1.EnableNextEvent += new EventHandler(ucPageConnection1_EnableNextEvent);
            ucPageConnection1.DisableNextEvent += new EventHandler(ucPageConnection1_DisableNextEvent);
            ucPageService1.EnableNextEvent += new EventHandler(ucPageService1_EnableNextEvent);
            ucPageService1.DisableNextEvent += new EventHandler(ucPageService1_DisableNextEvent);
            ucPageImpersonate1.eveAddRemoveDomain += new EventHandler<sxDeleteDomainEventArgs>(ucPageImpersonate1_eveAddRemoveDomain);

        }

        /// <summary>
        /// Mirrors a selection made on the impersonate page onto the checkbox in ucPageDomains1. It
        /// only removes the domain from the cache it leaves; moving it into the other cache is done
        /// in ucPageImpersonate1_eveAddRemoveDomain.
        /// </summary>
        private void ucPageImpersonate1_eveChangeSelection(object sender, sxSetDomainSelectionEventArgs e)
        {
            ucPageDomains1.SetDomainSelection(e.sDomain, e.bIsSelected);
            if (e.bIsSelected)
            {
                if (_lUnselectedDomains.ContainsKey(e.sDomain))
                {
                    _lUnselectedDomains.Remove(e.sDomain);
                }
            }
            else
            {
                if (_lSelectedDomains.ContainsKey(e.sDomain))
                {
                    _lSelectedDomains.Remove(e.sDomain);
                }
            }
        }

        /// <summary>
        /// Every close not flagged by _bCloseByCancelButton asks for confirmation, with the Cancel
        /// button as default. Choosing Cancel keeps the form open; choosing OK disposes it.
        /// </summary>
        private void frmSidMonitor_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_bCloseByCancelButton) return;
            DialogResult oRes = DevComponents.DotNetBar.MessageBoxEx.Show(this, Properties.Resources.Question_CloseWithoutSave, this.FindForm().Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, true);
            if (oRes == System.Windows.Forms.DialogResult.Cancel)
            {
                e.Cancel = true;
            }
            else
            {
                Dispose();

            }
        }

        /// <summary>
        /// make sure not to delete unexist domains
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ucPageImpersonate1_eveAddRemoveDomain(object sender, sxDeleteDomainEventArgs e)
        {
            // Being selected means the domain moves from the unselected cache to the selected
            // cache; being deselected means it moves the other way and marks the current position
            // as removed.
            if (e.oDomain.bIsSelected)
            {
                _bRemoved = false;
                int i = 0;
                // The loop stops at the domain's position, so i equals the count only when the
                // name is absent. For example, with [X,Y] an event for Y stops at 1, while an
                // event for Z ends at 2 and nothing changes.
                foreach (sxDSMDomain domain in _lUnselectedDomains.Values)
                {
                    if (e.oDomain.sDomainName == domain.sDomainName)
                    {
                        break;
                    }
                    i++;
                }
                if (i != _lUnselectedDomains.Count)
                {
                    // The event's own domain object is stored, so its current field values are
                    // what later get written to the temporary table.
                    _lSelectedDomains.Add(e.oDomain.sDomainName, e.oDomain);
                    _lUnselectedDomains.Remove(e.oDomain.sDomainName);
                }

            }
            else
            {
                _bRemoved = true;
                int j = 0;
                foreach (sxDSMDomain domain in _lSelectedDomains.Values)
                {
                    if (e.oDomain.sDomainName == domain.sDomainName)
                    {
                        break;
                    }
                    j++;
                }
                if (j != _lSelectedDomains.Count)
                {
                    _lUnselectedDomains.Add(e.oDomain.sDomainName, e.oDomain);
                    _lSelectedDomains.Remove(e.oDomain.sDomainName);
                }
            }
        }

        /// <summary>
        /// The service and connection page controls raise these events to block or unblock Next.
        /// Auto hands the button state back to the wizard, while False disables it.
        /// </summary>
        private void ucPageService1_DisableNextEvent(object sender, EventArgs e)
        {
            wizardPageService.NextButtonEnabled = eWizardButtonState.False;
        }

        private void ucPageService1_EnableNextEvent(object sender, EventArgs e)
        {
            wizardPageService.NextButtonEnabled = eWizardButtonState.Auto;
        }

        private void ucPageConnection1_DisableNextEvent(object sender, EventArgs e)
        {
            wizardPageConnection.NextButtonEnabled = eWizardButtonState.False;
        }

        private void ucPageConnection1_EnableNextEvent(object sender, EventArgs e)
        {
            wizardPageConnection.NextButtonEnabled = eWizardButtonState.Auto;
        }

        /// <summary>
        /// Close here runs frmSidMonitor_FormClosing with _bCloseByCancelButton unset, so that
        /// handler shows its own confirmation as well.
        /// </summary>
        private void wizardPageConnection_CancelButtonClick(object sender, CancelEventArgs e)
        {
            DialogResult oRes = DevComponents.DotNetBar.MessageBoxEx.Show(Properties.Resources.Question_CloseWithoutSave, this.FindForm().Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
            if (oRes == System.Windows.Forms.DialogResult.Cancel)
            {
                e.Cancel = true;
            }
            else
            {
                Close();
            }
        }

        /// <summary>
        /// The flag is set before Close so frmSidMonitor_FormClosing does not ask a second time. If
        /// the dialog throws, the form closes without asking.
        /// </summary>
        private void wizard1_CancelButtonClick(object sender, CancelEventArgs e)
        {
            try
            {
                DialogResult oRes = DevComponents.DotNetBar.MessageBoxEx.Show(Properties.Resources.Question_CloseWithoutSave, this.FindForm().Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                if (oRes == System.Windows.Forms.DialogResult.Cancel)
                {
                    e.Cancel = true;
                }
                else
                {
                    _bCloseByCancelButton = true;
                    Close();
                    Dispose();
                }
            }
            catch
            {
                _bCloseByCancelButton = true;
                Close();
            }
        }

        /// <summary>
        /// Brings the form to the front and gives it focus, then disables the timer so this runs
        /// once per start. Any failure while doing so is ignored.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            try
            {
                this.TopLevel = true;
                this.TopMost = true;
                BringToFront();
                Activate();
                Focus();
                this.timer1.Enabled = false;
            }
            catch
            {
            }
        }
        #endregion
    }


}
