/*
 * Loads four run-time rows from stored interval settings and hands back the times of the rows the
 * user left checked. Init fills the rows from storage, while sIntervals reads the rows' current
 * state each time it is asked.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DSM.Console.DLL;
using DSM.Core;

namespace DSM.Wizard.DLL
{
    /// <summary>
    /// Four run-time rows, loaded from the interval settings dbInterval1..4. sIntervals gives the
    /// times of the checked rows, in row order.
    /// </summary>
    public partial class ucPageSchedule : UserControl
    {
        #region Constructor

        public ucPageSchedule()
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        public string[] sIntervals
        {
            get
            {
                // Unchecked rows are skipped. With rows 1 and 3 checked the result has two
                // entries, row 1's text first; with none checked it is an empty array, not null.
                List<string> lIntervals = new List<string>();
                foreach (ucSchedule oRow in arrRows)
                {
                    if (oRow.bIsChecked)
                    {
                        lIntervals.Add(oRow.sText);
                    }
                }
                return lIntervals.ToArray();
            }
        }

        private ucSchedule[] arrRows
        {
            // A new array is built on each access, always in the order 1 to 4; Init relies on
            // index i matching setting dbInterval(i+1).
            get { return new ucSchedule[] { ucSchedule1, ucSchedule2, ucSchedule3, ucSchedule4 }; }
        }

        #endregion

        #region Public functions

        public void Init(sxDSMManager oManager)
        {
            try
            {
                // The stored connection string is encrypted and must be decrypted before any
                // setting can be read.
                string sConString = oManager.oSEncryptor.Decrypt(oManager.sConnectionString);
                string[] arrNames = new string[] { DSM.Core.Properties.Resources.dbInterval1, DSM.Core.Properties.Resources.dbInterval2, DSM.Core.Properties.Resources.dbInterval3, DSM.Core.Properties.Resources.dbInterval4 };
                for (int i = 0; i < arrNames.Length; i++)
                {
                    arrRows[i].Init(sxDSMDataBase.GetValueFromSettingsTemp(sConString, arrNames[i]));
                }
            }
            catch (Exception ex)
            {
                // A failure in decrypting or in any of the four reads is rethrown as a plain
                // Exception whose text is a fixed sentence followed by the original message.
                throw new Exception("An unexpected error occurred while trying to load the run times." + Environment.NewLine + ex.Message);
            }
        }

        #endregion
    }
}
