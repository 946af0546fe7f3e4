/*
 * Shows the machines read from the database through the manager in a grid and runs the commands on
 * them. On load, InitConnection makes sure a connection string exists, offering the wizard if not,
 * and then LoadMachines binds all machines. _oMachineList, _bDuplicatedOnly and _sCounters come
 * from the last load: delete, rediscover and a finished discovery reload the same view, and status
 * messages append to the counter text. A discovery request sets a registry flag and a timer polls
 * it until it reads 0. Resolving starts each ticked machine asynchronously, and rows refresh
 * through eveRefresh, marshalled to the form's thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Microsoft.Win32;
using DSM.Core;
using DSM.Wizard.DLL;

namespace DSM.Console
{
    /// <summary>
    /// The console's main window: the machines the service discovered, all or duplicated only, and the
    /// commands on them.
    /// </summary>
    public partial class frmMain : Office2007Form
    {
        #region Members

        /// <summary>
        /// The key the service reads the RunDiscover flag from and writes its DiscoverStatus to.
        /// </summary>
        private const string REG_KEY_PATH = @"SOFTWARE\CalnoRix\DuplicateSidsMonitor";
        /// <summary>
        /// The flag is written as a DWORD 1 to request a discovery; the timer takes 0, or a missing
        /// value, as finished.
        /// </summary>
        private const string VALUE_RunDiscover = "RunDiscover";
        private const string VALUE_DiscoverStatus = "DiscoverStatus";

        /// <summary>
        /// Comes from Program and supplies the connection string, encryptor, service object and
        /// licence used below.
        /// </summary>
        private sxDSMManager _oManager;
        /// <summary>
        /// Null until a load succeeds; the commands that use the list return early while it is
        /// null.
        /// </summary>
        private sxDSMMachineList _oMachineList;
        /// <summary>
        /// The view last loaded, so reloads after delete, rediscover or a finished discovery keep
        /// showing the same rows.
        /// </summary>
        private bool _bDuplicatedOnly;
        /// <summary>
        /// Empty before the first load; the discovery status messages are appended to it so the
        /// counts stay visible.
        /// </summary>
        private string _sCounters = string.Empty;

        #endregion

        #region Constructor

        public frmMain(sxDSMManager oManager)
        {
            // The colour scheme is set before InitializeComponent builds the controls.
            RibbonPredefinedColorSchemes.ChangeOffice2007ColorTable(DevComponents.DotNetBar.Rendering.eOffice2007ColorScheme.Black);
            InitializeComponent();
            _oManager = oManager;
        }

        #endregion

        #region Functions

        /// <summary>
        /// Takes the stored connection string; when none is stored, says so and offers the wizard.
        /// Returns false when there is still none.
        /// </summary>
        internal bool InitConnection()
        {
            // The string is stored encrypted, so emptiness is judged only after Decrypt.
            _oManager.SetConnectionStringFromReg();
            if (String.IsNullOrEmpty(_oManager.oSEncryptor.Decrypt(_oManager.sConnectionString)))
            {
                DialogResult oRes = MessageBoxEx.Show("No database connection is stored. Do you want to run the DSM Wizard now?",
                                                      this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (oRes != DialogResult.Yes)
                {
                    return false;
                }

                // The wizard is modal; the registry is read again after it closes so that a
                // connection stored meanwhile is picked up.
                using (frmSidMonitor oWizard = new frmSidMonitor())
                {
                    oWizard.ShowDialog(this);
                }

                _oManager.SetConnectionStringFromReg();
                if (String.IsNullOrEmpty(_oManager.oSEncryptor.Decrypt(_oManager.sConnectionString)))
                {
                    return false;
                }
            }

            // These run only once a connection exists; the result of IsServiceRun is not used
            // here.
            _oManager.CreateOSqlOsettingsObjs();
            _oManager.oDSMService.IsServiceRun();
            return true;
        }

        /// <summary>
        /// Counts the machines first (the lists read the counter), then binds all or the duplicated ones.
        /// </summary>
        internal void LoadMachines(bool bDuplicatedOnly)
        {
            try
            {
                _bDuplicatedOnly = bDuplicatedOnly;
                sxDSMMachineCounter oCounter = sxDSMDataBase.GetMachineCounter(_oManager);
                _oMachineList = bDuplicatedOnly ? sxDSMDataBase.GetDuplicatedMachinesDS(_oManager)
                                                : sxDSMDataBase.GetAllMachinesDS(_oManager);

                // The list is rebuilt on every load, so each new machine object gets the handler
                // that refreshes its row.
                foreach (sxDSMBindableMachine oMachine in _oMachineList.lBindableMachines)
                {
                    oMachine.eveRefresh += Machine_eveRefresh;
                }

                // Columns bind by DataPropertyName because AutoGenerateColumns is off in the
                // designer.
                dgvMachines.DataSource = _oMachineList.lBindableMachines;

                // E.g. 120 machines, 7 duplicated, duplicated view with 7 of 7 rows, unlicensed:
                // "Machines: 120, duplicated: 7. Shown: 7 of 7 (evaluation version)."
                _sCounters = string.Format("Machines: {0}, duplicated: {1}. Shown: {2} of {3}{4}.",
                                           oCounter.iNumOfTotalMachines,
                                           oCounter.iNumOfDuplicatedMachines,
                                           _oMachineList.lBindableMachines.Count,
                                           _oMachineList.iNumOfMachines,
                                           _oManager.bIsLicensed ? string.Empty : " (evaluation version)");
                lblStatus.Text = _sCounters;
                btnAllMachines.FontBold = !bDuplicatedOnly;
                btnDuplicated.FontBold = bDuplicatedOnly;
            }
            catch (Exception ex)
            {
                // Only the inner message is kept; the callers show ex.Message in a box.
                throw new Exception("An unexpected error occurred while loading the machines." + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// Deletes the selected machines and reads the list again; returns the ones that failed.
        /// </summary>
        internal List<string> DeleteSelected()
        {
            List<string> lstErrorMachines;
            // Failures come back through the out list; the list is reloaded even when some
            // machines failed.
            _oMachineList.DeleteMachines(dgvMachines.SelectedRows, out lstErrorMachines);
            LoadMachines(_bDuplicatedOnly);
            return lstErrorMachines;
        }

        /// <summary>
        /// Discovers the selected machines again and reads the list again; returns the ones that failed.
        /// </summary>
        internal List<string> RediscoverSelected()
        {
            List<string> lstErrorMachines;
            _oMachineList.Rediscover(dgvMachines.SelectedRows, out lstErrorMachines);
            LoadMachines(_bDuplicatedOnly);
            return lstErrorMachines;
        }

        /// <summary>
        /// Starts resolving the duplication of each ticked machine, with its own reboot choice; the rows
        /// follow through eveRefresh. Returns the number of machines started.
        /// </summary>
        internal int ResolveTicked()
        {
            // Commits an edit still pending in the current cell so its tick is seen by the loop.
            dgvMachines.EndEdit();
            // Both tool paths are resolved once per click and given to every ticked machine.
            string sPsExecPath = GetToolPath(Properties.Settings.Default.sPsExecPath);
            string sPsNewSidPath = GetToolPath(Properties.Settings.Default.sPsNewSidPath);
            int iStarted = 0;
            foreach (sxDSMBindableMachine oMachine in _oMachineList.lBindableMachines)
            {
                if (!oMachine.bSelectedForChangeSid)
                {
                    continue;
                }
                oMachine.sPsExecPath = sPsExecPath;
                oMachine.sPsNewSidPath = sPsNewSidPath;
                // Each machine gets its own unsignalled event; the form keeps no reference to it
                // and returns without waiting.
                oMachine.ChangeSidAsync(new ManualResetEvent(false));
                iStarted++;
            }
            return iStarted;
        }

        /// <summary>
        /// Asks the service for a discovery now (the RunDiscover flag it reads every minute).
        /// </summary>
        internal void RequestDiscover()
        {
            try
            {
                // CreateSubKey opens the key under HKLM or creates it; an error there, such as
                // missing rights, ends in the catch.
                RegistryKey rkBase = Registry.LocalMachine.CreateSubKey(REG_KEY_PATH);
                rkBase.SetValue(VALUE_RunDiscover, 1, RegistryValueKind.DWord);
                rkBase.Close();
                lblStatus.Text = _sCounters + " Discovery requested from the service.";
                // The timer then polls the flag every 2000 ms.
                tmrDiscover.Start();
            }
            catch (Exception ex)
            {
                throw new Exception("An unexpected error occurred while requesting a discovery." + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// A tool path from the settings: a rooted path as it is, a file name beside the program or on PATH.
        /// </summary>
        private static string GetToolPath(string sValue)
        {
            // A rooted path is returned without checking that the file exists.
            if (Path.IsPathRooted(sValue))
            {
                return sValue;
            }

            List<string> lstDirs = new List<string>();
            // The program directory is searched first, then the PATH entries in their order; the
            // first directory holding the file wins.
            lstDirs.Add(AppDomain.CurrentDomain.BaseDirectory);
            lstDirs.AddRange((Environment.GetEnvironmentVariable("PATH") ?? string.Empty).Split(Path.PathSeparator));
            foreach (string sDir in lstDirs)
            {
                // Empty entries, as from ";;" in PATH, are skipped.
                if (sDir.Length > 0 && File.Exists(Path.Combine(sDir, sValue)))
                {
                    return Path.Combine(sDir, sValue);
                }
            }
            // Not found anywhere: the value is returned unchanged.
            return sValue;
        }

        private void ShowErrors(string sTitle, List<string> lstErrorMachines)
        {
            // An empty list shows no box.
            if (lstErrorMachines.Count > 0)
            {
                MessageBoxEx.Show(sTitle + Environment.NewLine + String.Join(Environment.NewLine, lstErrorMachines.ToArray()),
                                  this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion

        #region Events

        private void frmMain_Load(object sender, EventArgs e)
        {
            try
            {
                // Any exception from the connection check or the first load is shown in a box
                // rather than ending the program.
                if (InitConnection())
                {
                    LoadMachines(false);
                }
                else
                {
                    lblStatus.Text = "No database connection is configured.";
                }
            }
            catch (Exception ex)
            {
                MessageBoxEx.Show(ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Raised by a machine, also from pool threads while its duplication is resolved: its row is
        /// read again on the form's thread.
        /// </summary>
        private void Machine_eveRefresh(object sender, EventArgs e)
        {
            // Before the window handle exists BeginInvoke cannot be used, so such refreshes are
            // dropped.
            if (!IsHandleCreated)
            {
                return;
            }
            // BeginInvoke queues the work and returns, so the raising thread does not wait for the
            // form.
            BeginInvoke((MethodInvoker)delegate
            {
                // The position is looked up when the delegate runs, because a reload may have
                // replaced the list; a machine not in it gives -1 and is ignored.
                int iIndex = _oMachineList.lBindableMachines.IndexOf(sender as sxDSMBindableMachine);
                if (iIndex >= 0)
                {
                    // ResetItem raises a change for that single row so the grid redraws just it.
                    _oMachineList.lBindableMachines.ResetItem(iIndex);
                }
            });
        }

        /// <summary>
        /// Ticks are committed at once, so Resolve sees them.
        /// </summary>
        private void dgvMachines_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // A checkbox cell stays in edit until focus leaves it; committing pushes the value
            // into the bound machine at once.
            if (dgvMachines.IsCurrentCellDirty)
            {
                dgvMachines.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        private void tmrDiscover_Tick(object sender, EventArgs e)
        {
            try
            {
                RegistryKey rkBase = Registry.LocalMachine.CreateSubKey(REG_KEY_PATH);
                // A missing value defaults to 0 and so counts as a finished discovery.
                int iRunDiscover = Convert.ToInt32(rkBase.GetValue(VALUE_RunDiscover, 0));
                string sStatus = Convert.ToString(rkBase.GetValue(VALUE_DiscoverStatus, string.Empty));
                rkBase.Close();

                if (iRunDiscover == 0)
                {
                    tmrDiscover.Stop();
                    // The reload rebuilds _sCounters, so the finished message follows the new
                    // counts.
                    LoadMachines(_bDuplicatedOnly);
                    lblStatus.Text = _sCounters + " Discovery finished.";
                    return;
                }
                // Shows the status text from the registry, or the request message while it is
                // empty.
                lblStatus.Text = _sCounters + " " + (sStatus.Length > 0 ? sStatus : "Discovery requested from the service.");
            }
            catch (Exception ex)
            {
                // Polling stops on error so the message is not overwritten on the next tick.
                tmrDiscover.Stop();
                lblStatus.Text = ex.Message;
            }
        }

        private void btnAllMachines_Click(object sender, EventArgs e)
        {
            try { LoadMachines(false); }
            catch (Exception ex) { MessageBoxEx.Show(ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        private void btnDuplicated_Click(object sender, EventArgs e)
        {
            try { LoadMachines(true); }
            catch (Exception ex) { MessageBoxEx.Show(ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (_oMachineList == null || dgvMachines.SelectedRows.Count == 0)
            {
                return;
            }
            ShowErrors("These machines could not be deleted:", DeleteSelected());
        }

        private void btnRediscover_Click(object sender, EventArgs e)
        {
            if (_oMachineList == null)
            {
                return;
            }
            // Rediscover runs on the form's thread; finally restores the cursor even when it
            // throws.
            Cursor = Cursors.WaitCursor;
            try
            {
                ShowErrors("These machines could not be discovered:", RediscoverSelected());
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void btnResolve_Click(object sender, EventArgs e)
        {
            if (_oMachineList == null)
            {
                return;
            }
            // Zero means no row was ticked.
            if (ResolveTicked() == 0)
            {
                MessageBoxEx.Show("Tick the machines whose duplication is to be resolved.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void btnDiscoverNow_Click(object sender, EventArgs e)
        {
            try { RequestDiscover(); }
            catch (Exception ex) { MessageBoxEx.Show(ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        private void btnSettings_Click(object sender, EventArgs e)
        {
            // The settings form needs the service object, so nothing opens without one.
            if (_oManager.oDSMService == null)
            {
                return;
            }
            using (frmSettings oSettings = new frmSettings(_oManager, _oManager.oDSMService.oService))
            {
                oSettings.ShowDialog(this);
            }
        }

        private void btnAbout_Click(object sender, EventArgs e)
        {
            _oManager.oProductLicense.ShowAboutForm();
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            _oManager.oProductLicense.ShowUpdateForm();
        }

        #endregion
    }
}
