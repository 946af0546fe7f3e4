/*
 * Represents one directory domain for discovery. It resolves the domain from a shared cache, can
 * impersonate a supplied account, and queries computer objects over LDAP. Each result becomes an
 * sxDSMComputer that is kept in a list and, outside console mode, written to the database. SID
 * discovery starts an asynchronous lookup on every listed computer, then waits on their completion
 * events in batches of limited size. Progress goes to the manager's registry status and, when
 * verbose logging is on, to its event log.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using CalnoRix.General;
using CalnoRix.Collections;
using CalnoRix.DS;
using CalnoRix.DS.Cache;
using System.Threading;
using System.Data.SqlClient;
using CalnoRix;
using CalnoRix.Users;
using System.Net.NetworkInformation;
using DSM.Service;


namespace DSM.Core
{
    public class sxDSMDomain
    {
        private sxDSMManager _oManager;
        private string _sConnectionString = Properties.Resources.sConnectionString;

        /// <summary>
        /// Created only when the domain is both impersonated and selected; otherwise it stays null
        /// and no impersonation is done.
        /// </summary>
        private sxImpersonator _oImp;

        private string _sPassword;
        private dsDomain _oDomain;
        /// <summary>
        /// Starts as the last error passed to the full constructor and is reset to null at the
        /// start of each SID discovery.
        /// </summary>
        private string _sLastDBError;
        private string _sLastError;

#region properties
        private bool _bIsSelected;
        private bool _bImpersonated;
        private string _sFullUserName;
        private string _sLDAPFilter;
        private bool _bUseLogging;
        /// <summary>
        /// Maximum number of completion events that DiscoverSids waits on together in one batch;
        /// read from settings.
        /// </summary>
        private int _iMaxCompsInPool = Properties.Settings.Default.iNumOfGettingSidsPool;
        /// <summary>
        /// Passed to every computer created here and never changed in this class.
        /// </summary>
        private bool _bLogIfNoPing = true;
        private sxSortableBindingList<sxDSMComputer> _lComputers = new sxSortableBindingList<sxDSMComputer>();
        /// <summary>
        /// Timeout in milliseconds for each batch wait in DiscoverSids. Field initializers run
        /// before the constructor body, so a non-numeric resource value makes Convert.ToInt32 throw
        /// outside the constructor's try block.
        /// </summary>
        private int _iTimerBetweenPools = Convert.ToInt32(Properties.Resources.iTimerBetweenPools);

#endregion
#region Contractors

        
        
        /// <summary>
        /// Full constructor: stores the credentials and filter, builds the impersonator when needed
        /// and, if asked, lists the domain's computers at once. A failure, including a null user
        /// name when impersonating, is rethrown as a plain Exception whose text is the fixed prefix
        /// followed directly by the inner message.
        /// </summary>
        public sxDSMDomain(sxDSMManager oManager,
                           string sDomainName, 
                           bool bIsSelected,
                           bool bImpersonated, 
                           string sUserName, 
                           string sPassword, 
                           string sLDAPFilter,
                           string sLastError,
                           bool bEnumerateComputers)
        {
            try
            {
                _oManager = oManager;
                // Verbose entries are written only when the manager has an event log manager set
                // to verbose; a missing log manager simply turns them off.
                _bUseLogging = _oManager.oEventLogManager != null && _oManager.oEventLogManager.bIsVerbose;
                _oDomain = dsCache.Domains.GetDomain(sDomainName);
                _bImpersonated = bImpersonated;
                _bIsSelected = bIsSelected;
                _sFullUserName = sUserName;
                _sPassword = sPassword;
                _sLastDBError = sLastError;
                _sLDAPFilter = sLDAPFilter;
                

                if (_bImpersonated && _bIsSelected)
                {
                    // The account is split into its user and domain parts; for example CORP\jsmith
                    // gives user jsmith and domain CORP.
                    _oImp = new sxImpersonator(sShortUserName, sImpersonteDomain, sxImpersonator.StringToSecureString(_sPassword));
                }

                if (bEnumerateComputers)
                {
                    // Runs the LDAP query and fills _lComputers synchronously, inside the
                    // constructor.
                    InitComputerList();
                }
            }
            

            catch (Exception ex)
            {
                throw new Exception("An unexpected error occurred while trying to create DSMDomain object." + ex.Message);
            }
        }

        /// <summary>
        /// Light constructor: sets only the domain, flags and manager. Credentials, filter and
        /// logging keep their defaults, no impersonator is created and no computers are listed;
        /// SetDomainParams can supply the credentials afterwards.
        /// </summary>
        public sxDSMDomain(sxDSMManager oManager, string sDomainName, bool bSelected, bool bImpersonated)
        {
            try
            {
                _oDomain = dsCache.Domains.GetDomain(sDomainName);
                _bIsSelected = bSelected;
                _bImpersonated = bImpersonated;
                _oManager = oManager;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("An unexpected error occurred while trying to create dsmDomain object from {0}." + Environment.NewLine + ex.Message, sDomainName));
            }
        }

        /// <summary>
        /// Replaces the flags and credentials only; it neither builds an impersonator nor lists
        /// computers.
        /// </summary>
        public void SetDomainParams(bool bSelected, bool bImpersonated, string sUserName, string sPassword)
        {
            _bIsSelected = bSelected;
            _bImpersonated = bImpersonated;
            _sFullUserName = sUserName;
            _sPassword = sPassword;
        }

#endregion

#region Public Properties

        public string sLDAPFilter
        {
            get
            {
                // A null or empty filter is replaced by the default on first read and stored, so
                // later reads return the same default.
                if (string.IsNullOrEmpty(_sLDAPFilter))
                {
                    // The default selects computer objects and excludes those marked
                    // IsCriticalSystemObject. It also uses the bitwise-AND matching rule on
                    // userAccountControl to exclude objects that have flag value 2 set.
                    _sLDAPFilter = @"(&(objectclass=computer)(!IsCriticalSystemObject=TRUE)(!userAccountControl:1.2.840.113556.1.4.803:=2))";
                }
                return _sLDAPFilter;
            }

            set
            {
                _sLDAPFilter = value;
            }
        }

        public string sDBName
        {
            get
            {
                return Properties.Resources.DataBaseName;
            }
        }

        public string sImpersonteDomain
        {
            get
            {
                string[] sArray;
                string sDomain = string.Empty;
                if (_sFullUserName == null)
                {
                    throw new Exception("User name is not valid.");
                }
                if (_sFullUserName.Contains(@"\"))
                {
                    sArray = _sFullUserName.Split(new char[] { '\\' });
                    sDomain = sArray[0];
                }
                else if (_sFullUserName.Contains(@"@"))
                {
                    sArray = _sFullUserName.Split(new char[] { '@' });
                    sDomain = sArray[sArray.Length -1];
                }
                return sDomain; 
            }
        }

        public bool bIsSelected
        {
            get { return _bIsSelected; }
            set { _bIsSelected = value; }
        }

        public string sPassword
        {
            get { return _sPassword; }
        }

        public string sFullUserName
        {
            get { return _sFullUserName; }
        }

        public string sShortUserName
        {
            get 
            {
                string[] sArray;
                string sUserName = string.Empty;
                if (_sFullUserName == null)
                {
                    throw new Exception("User name is not valid.");
                }
                if (_sFullUserName.Contains(@"\"))
                {
                    sArray = _sFullUserName.Split(new char[] { '\\' });
                    sUserName = sArray[sArray.Length - 1];
                }
                else if (_sFullUserName.Contains(@"@"))
                {
                    sArray = _sFullUserName.Split(new char[] { '@' });
                    sUserName = sArray[0];
                }
                return sUserName; 
            }
        }

        public bool bImpersonated
        {
            get { return _bImpersonated; }
        }

        public string sDomainName
        {
            get { return _oDomain.DomainName; }
        }

        /// <summary>
        /// Queries the domain for computer objects and builds _lComputers from the results. The
        /// query runs under the impersonated account when one is in use.
        /// </summary>
        private void InitComputerList()
        {
            try
            {
                // Reads the domain part of the user name, so a null user name throws here before
                // any query runs.
                _oManager.SetCurrentDiscoverStatusInReg("Retreiving computers from domain '" + this.sImpersonteDomain + "'");

                if (_bImpersonated && _bIsSelected)
                {
                    if (_bUseLogging)
                    {
                        _oManager.oEventLogManager.LogEntry("Starting impersonation for domain: " + sDomainName);
                    }
                    _oImp.Impersonate();
                    if (_bUseLogging)
                    {
                        _oManager.oEventLogManager.LogEntry("Impersonated succesfully for " + this.sImpersonteDomain + "/" + this.sShortUserName);
                    }
                }

                // The search below covers the whole subtree under the domain's directory entry. It
                // keys the results by name and loads the last-logon timestamp, operating system
                // and service pack attributes.
                if (_bUseLogging)
                {
                    _oManager.oEventLogManager.LogEntry("Trying to get computers from domain " + this.sImpersonteDomain + " with LDAP Filter '" + sLDAPFilter + "'");
                }
                // The sLDAPFilter property gives the default filter when none is set.
                dsObjectsCache oDomainComputersCache = dsCache.AddObjectsCacheInstance(
                    false,
                    _oDomain.DomainName,
                    "name",
                    new string[] { "lastLogonTimestamp", "operatingSystem", "operatingSystemServicePack" },
                    _oDomain.oDE,
                    sLDAPFilter,
                    SearchScope.Subtree
                    );
                
                if (_bUseLogging)
                {
                    _oManager.oEventLogManager.LogEntry("Found '" + oDomainComputersCache.dictObjectsCache.Count + "' objects in domain '" + _oDomain.DomainName + "' using filter '" + _sLDAPFilter + "'.");
                }

                // Unlike the verbose entries above, this information event is written with id 100
                // whatever the verbose setting.
                _oManager.oEventLogManager.LogEntry(100, sxDSMEventLogManager.e_EvntLevels.INFORMATION, new string[] { "Found '" + oDomainComputersCache.dictObjectsCache.Count + "' objects in domain '" + _oDomain.DomainName + "' using filter '" + _sLDAPFilter +"'." });
  
                // Impersonation is undone around the status write, so the registry update runs
                // under the process's own identity, and is then resumed for creating the
                // computers.
                if (_bImpersonated && _bIsSelected)
                {
                    _oImp.UndoImpersonation();
                }
                _oManager.SetCurrentDiscoverStatusInReg("Found '" + oDomainComputersCache.dictObjectsCache.Count + "' computers in domain '" + _oDomain.DomainName + "'");
                if (_bImpersonated && _bIsSelected)
                {
                    _oImp.Impersonate();
                }

                sxDSMComputer oComputer = null;
                // Each cached result becomes a computer, and a result whose computer name comes
                // back empty is dropped. An exception for one result is logged when verbose and
                // then skipped, so the remaining results still load.
                foreach (dsCachedObject oResult in oDomainComputersCache.dictObjectsCache.Values)
                {
                    
                    try
                    {
                        oComputer = new sxDSMComputer(_oManager, oResult.sIndexValue, _bLogIfNoPing, _bImpersonated, _sFullUserName, _sPassword, sDomainName, oResult);
                        if (!string.IsNullOrEmpty(oComputer.sComputerName))
                        {
                            _lComputers.Add(oComputer);
                            // Computers are saved to the database for every application type
                            // except console.
                            if (_oManager.eAppType != e_ApplicationType.Console)
                            {
                                oComputer.WriteToDB(_oManager.sConnectionString);
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        string sError = string.Empty;
                        sError += "Failed to add " + oResult.sIndexValue + " to ComputersList" + Environment.NewLine +
                            "Error was occured:" + ex.Message;
                        if (_bUseLogging && _oManager.oEventLogManager != null)
                        {
                            _oManager.oEventLogManager.LogEntry(sError);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Rethrows with the message only, so the original exception type and stack trace
                // are not kept.
                throw new Exception(ex.Message);
            }
            finally
            {
                // Runs on success and on failure, so the thread does not keep the impersonated
                // identity after the listing.
                if (_oImp != null)
                {
                    _oImp.UndoImpersonation();
                }
            }
        }

        /// <summary>
        /// Runs DiscoverSids on a thread-pool thread; the caller can wait on oMRE, which is set
        /// when that run ends, whether it succeeded or failed.
        /// </summary>
        public void DiscoverSidsAsync(ManualResetEvent oMRE)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(DiscoverSids), oMRE);
        }

        public void DiscoverSids(Object oState)
        {
            // A null or non-event state is accepted; in that case nothing is signalled at the end.
            ManualResetEvent oMRE = oState as ManualResetEvent;
            try
            {
                if (_bUseLogging)
                {
                    _oManager.oEventLogManager.LogEntry(String.Format("Starting to discover sid for: {0}...({1} computers).", sDomainName, _lComputers.Count.ToString()));
                }

                _sLastDBError = null;
                if (_bUseLogging)
                {
                    _oManager.oEventLogManager.LogEntry(String.Format("Trying to get sids for computers on domain: {0}", sDomainName));
                }

                if (_lComputers == null)
                {
                    if (_bUseLogging)
                    {
                        _oManager.oEventLogManager.LogEntry((int)e_InfoMessages.WARNING_DomainDoesNotContainsAnyComputer,
                            sxDSMEventLogManager.e_EvntLevels.WARNING,
                            string.Format("Domain {0} Does not contains any computers available.", sDomainName));
                    }
                    return;
                }
                int iNumOfComps = _lComputers.Count;

                ManualResetEvent[] aEvents = new ManualResetEvent[iNumOfComps];

                // All lookups are started up front, each with its own unsignalled event, and each
                // computer's scanned event is hooked to update the registry status.
                for (int i = 0; i < iNumOfComps; i++)
                {
                    // create a ManualResetEvent instance and set it to false.
                    aEvents[i] = new ManualResetEvent(false);

                    // pass the i'th element of the event array and 
                    // the i'th object to the delegate.
                    _lComputers[i].eveScanned += new EventHandler(sxDSMDomain_eveScanned);
                    _lComputers[i].GetSidAsync(aEvents[i]);
                }
                List<ManualResetEvent> oPool = new List<ManualResetEvent>();
                // Waits on the started lookups in batches of up to _iMaxCompsInPool events, giving
                // each batch at most _iTimerBetweenPools milliseconds. With 25 computers and a
                // pool size of 10 the batches are 10, 10 and 5. The loop moves on whether or not a
                // batch finished in time.
                for (int i = 0; i < iNumOfComps; )
                {

                    // The Count == 0 test puts at least one event into every batch, so a pool size
                    // of zero or less still advances i instead of looping forever.
                    while ((oPool.Count < _iMaxCompsInPool || oPool.Count == 0) && i < iNumOfComps)
                    {
                        oPool.Add(aEvents[i]);
                        i++;
                    }
                    if (oPool.Count > 0)
                    {
                        // WaitAll throws NotSupportedException for more than 64 handles, which
                        // would land in the catch below, so the pool size setting has to stay at
                        // or below 64.
                        WaitHandle.WaitAll(oPool.ToArray(), _iTimerBetweenPools, false);
                        oPool.Clear();
                    }
                }
                if (_bUseLogging)
                {
                    _oManager.oEventLogManager.LogEntry(String.Format("Succesfully got sids for computers on: {0}", sDomainName));
                }
            }
            catch (Exception ex)
            {
                // The error text is kept in _sLastError and is logged only when verbose.
                _sLastError = Properties.Resources.Error_CouldntGetSid + Environment.NewLine + ex.Message;
                if (_bUseLogging)
                {
                    _oManager.oEventLogManager.LogEntry((int)e_InfoMessages.ERROR_CannotGetSids,
                        sxDSMEventLogManager.e_EvntLevels.ERROR,
                        _sLastError);
                }
                return;
            }
            finally
            {
                // Signalled in finally, so a caller waiting on the event is released even after an
                // error or the early return.
                if (oMRE != null)
                {
                    oMRE.Set();
                }
            }
        }

        /// <summary>
        /// Raised once per scanned computer; writes the domain and computer name, joined as
        /// domain\computer, to the registry status.
        /// </summary>
        void sxDSMDomain_eveScanned(object sender, EventArgs e)
        {
            sxDSMComputer oComputer = sender as sxDSMComputer;
            _oManager.SetCurrentDiscoverStatusInReg("Scanned " + _oDomain.DomainName + @"\" + oComputer.sComputerName);
        }

	    #endregion
    }
}
