/*
 * Turns a DataSet of machines into a sortable binding list of sxDSMBindableMachine objects for a
 * grid, and runs delete and rediscovery on the rows selected in that grid. The constructor reads
 * the first table once. DeleteMachines and Rediscover act on each selected row's bound machine and
 * collect one error line per failed row instead of stopping. The DataSet and the machine count are
 * kept as given and exposed unchanged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using CalnoRix.Collections;
using DSM.Core;
using CalnoRix.General;

namespace DSM.Console
{
    public class sxDSMMachineList
    {
        /// <summary>
        /// Holds the machines bound to the grid. DeleteMachines removes entries from it, so it can
        /// become shorter than the row count of _dsMachines.
        /// </summary>
        private sxSortableBindingList<sxDSMBindableMachine> _lBindableSortableMachines;
        private int _iNumOfMachines;
        private DataSet _dsMachines;

        public sxDSMMachineList(sxDSMManager oManager, DataSet Machines, int NumOfMachines)
        {
            _dsMachines = Machines;
            // Stored as passed in, not counted from the rows, so it need not match the length of
            // the list.
            _iNumOfMachines = NumOfMachines;

            List<sxDSMBindableMachine> lBindableMachines = new List<sxDSMBindableMachine>();
            
            sxDSMBindableMachine oBindableMachine = null;
            foreach (DataRow oRow in Machines.Tables[0].Rows)
            {
                // Rows with more than five columns carry the extended machine fields. A
                // five-column row with only the two connection times, LastError, DecMachineName
                // and DomainName takes the shorter constructor below.
                if (oRow.ItemArray.Length > 5)
                {
                    oBindableMachine = new sxDSMBindableMachine(
                        oManager,
                        Convert.ToDateTime(oRow["LastConnectionAttempt"]),
                        Convert.ToDateTime(oRow["LastSuccesfulConnection"]),
                        Convert.ToString(oRow["MachineSid"]),
                        oRow["LastError"].ToString(),
                        oRow["DecMachineName"].ToString(),
                        oRow["DomainName"].ToString(),
                        Convert.ToString(oRow["MachineSusId"]),
                        Convert.ToInt32(oRow["DupStatus"]),
                        Convert.ToDateTime(oRow["LastLogonTime"]),
                        Convert.ToString(oRow["OS"]),
                        Convert.ToString(oRow["OSServicePack"]),
                        Convert.ToBoolean(oRow["IsAccountEnabled"]));
                }
                else
                {
                    oBindableMachine = new sxDSMBindableMachine(
                        oManager,
                        Convert.ToDateTime(oRow["LastConnectionAttempt"]),
                        Convert.ToDateTime(oRow["LastSuccesfulConnection"]),
                        Convert.ToString(oRow["LastError"]),
                        oRow["DecMachineName"].ToString(),
                        oRow["DomainName"].ToString());
                    
                }
               
                lBindableMachines.Add(oBindableMachine);
            }

            _lBindableSortableMachines = new sxSortableBindingList<sxDSMBindableMachine>(lBindableMachines);
        }

        public sxSortableBindingList<sxDSMBindableMachine> lBindableMachines
        {
            get { return _lBindableSortableMachines; }
        }

        public bool DeleteMachines(DataGridViewSelectedRowCollection colMachinesRows, out List<string> lstErrorMachines)
        {
            lstErrorMachines = new List<string>();
            sxDSMBindableMachine oMachine;
            foreach (DataGridViewRow oRow in colMachinesRows)
            {
                try
                {
                    oMachine = oRow.DataBoundItem as sxDSMBindableMachine;
                    // The AD account is deleted first, and the machine is removed from the bound
                    // list only if that succeeds, so a failed delete leaves it visible in the
                    // grid.
                    oMachine.DeleteADAccount();
                    _lBindableSortableMachines.Remove(oMachine);
                }
                catch (Exception e)
                {
                    // Each failure adds one entry: the computer name from the grid cell, a colon,
                    // then the exception chain joined with "; ". The loop then goes on with the
                    // next row.
                    lstErrorMachines.Add(oRow.Cells["sComputerNameDataGridViewTextBoxColumn"].Value + ": " + sxDebug.GetRecursiveException(e,"; "));
                }
            }

            // True only when every selected row succeeded; an empty selection also returns true.
            return (lstErrorMachines.Count==0);

        }

        public bool Rediscover(DataGridViewSelectedRowCollection colMachinesRows, out List<string> lstErrorMachines)
        {
            lstErrorMachines = new List<string>();
            sxDSMBindableMachine oMachine;
            foreach (DataGridViewRow oRow in colMachinesRows)
            {
                try
                {
                    oMachine = oRow.DataBoundItem as sxDSMBindableMachine;
                    // Unlike DeleteMachines, nothing is removed from the bound list here, whatever
                    // the outcome.
                    oMachine.ReDiscover();                    
                }
                catch (Exception e)
                {
                    lstErrorMachines.Add(oRow.Cells["sComputerNameDataGridViewTextBoxColumn"].Value + ": " + sxDebug.GetRecursiveException(e, "; "));
                }
            }

            return (lstErrorMachines.Count == 0);

        }

        public int iNumOfMachines
        {
            get { return _iNumOfMachines; }
        }

        public DataSet dsMachines
        {
            get { return _dsMachines; }
        }
    }
}
