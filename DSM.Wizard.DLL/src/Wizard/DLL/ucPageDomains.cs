/*
 * Shows the cached directory domains in a checked list and lets other pages read or change which
 * ones are checked. Init rebuilds the list and checks each domain whose name appears among the
 * database's selected domains. The two array properties split the list by check state, and
 * SetDomainSelection ticks or clears a domain by name.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CalnoRix.DS;
using CalnoRix.DS.Cache;
using DSM.Core;

namespace DSM.Wizard.DLL
{
    /// <summary>
    /// The directory's domains as a checked list; the domains already selected in the database are
    /// checked.
    /// </summary>
    public partial class ucPageDomains : UserControl
    {
        #region Constructor

        public ucPageDomains()
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// A new array is built on each read, in list order. If nothing is checked, it is empty.
        /// </summary>
        public dsDomain[] arrCheckedDomains
        {
            get { return GetDomains(true); }
        }

        public dsDomain[] arrUnChckedDomains
        {
            get { return GetDomains(false); }
        }

        #endregion

        #region Public functions

        public void Init(sxDSMManager oManager)
        {
            try
            {
                List<string> lSelected = new List<string>();
                foreach (sxDSMDomain oDomain in sxDSMDataBase.GetSelectedDomainsFromDB(oManager, false))
                {
                    // Names are lowered here and below, so a database name and a directory name
                    // that differ only in case still match: for example, CORP and corp.
                    lSelected.Add(oDomain.sDomainName.ToLower());
                }
                // Cleared first so that calling Init again does not add duplicate entries.
                clbDomains.Items.Clear();
                foreach (dsDomain oDomain in dsCache.Domains)
                {
                    clbDomains.Items.Add(oDomain, lSelected.Contains(oDomain.DomainName.ToLower()));
                }
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a plain exception that carries only the inner message
                // after the load text.
                throw new Exception("An unexpected error occurred while trying to load the domains." + Environment.NewLine + ex.Message);
            }
        }

        public void SetDomainSelection(string sDomainName, bool bIsSelected)
        {
            for (int i = 0; i < clbDomains.Items.Count; i++)
            {
                // Every item whose name matches, ignoring case, is set. If nothing matches, the
                // list is left unchanged.
                if (String.Equals(((dsDomain)clbDomains.Items[i]).DomainName, sDomainName, StringComparison.OrdinalIgnoreCase))
                {
                    clbDomains.SetItemChecked(i, bIsSelected);
                }
            }
        }

        #endregion

        #region Private functions

        private dsDomain[] GetDomains(bool bChecked)
        {
            List<dsDomain> lDomains = new List<dsDomain>();
            for (int i = 0; i < clbDomains.Items.Count; i++)
            {
                // Comparing against bChecked lets this one loop serve both the checked and the
                // unchecked property.
                if (clbDomains.GetItemChecked(i) == bChecked)
                {
                    lDomains.Add((dsDomain)clbDomains.Items[i]);
                }
            }
            return lDomains.ToArray();
        }

        #endregion
    }
}
