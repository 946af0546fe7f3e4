/*
 * Holds one domain computer's identity data and repairs it when it duplicates another machine's. A
 * constructor reads the computer's directory account (last logon and enabled flag) and the cached
 * OS fields. GetSidProc pings the machine, reads the built-in local administrator's SID over WMI
 * and the update client id from the remote registry, then saves the row through usp_SetMachine and
 * signals waiters. ChangeSid acts on iDupStatus: it runs an external program twice to regenerate
 * the SID and/or recreates the SusClientId value while wuauserv is stopped, then writes back. Both
 * run on pool threads, and _sLastError is shared state that PingComp, GetSID, GetSusId and
 * RunProcess overwrite in turn, so call order decides which message gets stored.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Management;
using System.Diagnostics;
using CalnoRix.DS;
using System.Threading;
using DSM.Core.Properties;
using System.DirectoryServices;
using System.Net.NetworkInformation;
using DSM.Service;
using CalnoRix.Collections;
using CalnoRix.DS.Cache;
using CalnoRix.Servers;
using Microsoft.Win32;
using CalnoRix.DataBase;


namespace DSM.Core
{
    /// <summary>
    /// Each instance carries one computer's scan result and repair status. Thread-pool work changes
    /// its fields while bound views read them; only WriteToDB and the event accessors take locks.
    /// </summary>
    public class sxDSMComputer: sxBindableObject
    {
        /// <summary>
        /// Which identifiers this computer shares with another machine: the machine SID, the update
        /// client id, or both. ChangeSid maps each value to the repair steps it runs and rejects
        /// NONE, and imgDupType picks an icon from it.
        /// </summary>
        public enum e_DuplicationType { NONE, SID_ONLY , SUS_ONLY ,SID_AND_SUS};

        #region Fields
        /// <summary>
        /// Copied from the manager's verbose flag by both constructors. Nearly every log call
        /// checks it, and PingComp also requires _bLogIfNoPing before it logs.
        /// </summary>
        bool _bUseLogging = false;
        bool _bIsAccountEnabled = false;
        /// <summary>
        /// This sentinel stands for "no date" instead of null. dtLastLogonTime turns it back into
        /// null for display, and WriteToDB raises any earlier logon time up to it.
        /// </summary>
        DateTime _dtmNullDate = new DateTime(1900, 1, 1);
        private event EventHandler _eveRefresh;
        private event EventHandler _eveScanned;
        /// <summary>
        /// Because the lock object is static, it serialises WriteToDB across every computer
        /// instance, so parallel scans and repairs queue here for their database writes.
        /// </summary>
        static object locker = new object();
        /// <summary>
        /// Raised when the selection flag changes and at each stage of ChangeSid, so a view can
        /// reread sStatusAfterChangingSid and imgStatus. Handlers can be called on a thread-pool
        /// thread, not the thread that subscribed.
        /// </summary>
        public event EventHandler eveRefresh
        {
            add
            {
                lock (this)
                {
                    _eveRefresh += value;
                }

            }
            remove
            {
                lock (this)
                {
                    _eveRefresh -= value;
                }
            }
        }

        /// <summary>
        /// Raised once at the end of every GetSidProc run, after the database write and before the
        /// wait handle is set, whether the scan succeeded, found no ping or threw.
        /// </summary>
        public event EventHandler eveScanned
        {
            add
            {
                lock (this)
                {
                    _eveScanned += value;
                }

            }
            remove
            {
                lock (this)
                {
                    _eveScanned -= value;
                }
            }
        }
        string _sConnectionString = Resources.sConnectionString;
        string _sDBName = Resources.DataBaseName;
        string _sOSServicePack;
        public string sOSServicePack
        {
            get 
            {
                return _sOSServicePack;
            }
            set 
            {
                _sOSServicePack = value;
            }
        }
        public bool bIsAccountEnabled 
        {
            get 
            {
                return _bIsAccountEnabled;
            }
            set 
            {
                _bIsAccountEnabled = value;
            }
        }
        /// <summary>
        /// Display text for bIsAccountEnabled. A false value, including one left over from a failed
        /// directory read, shows as "Disabled".
        /// </summary>
        public string sIsAccountEnabled
        {
            get
            {
                if (_bIsAccountEnabled)
                {
                    return "Enabled";
                }
                return "Disabled";
            }
        }
        String _sOS;
        /// <summary>
        /// Set only by the long constructor from the cached directory values. It stays null
        /// otherwise, and WriteToDB sends an empty string in that case.
        /// </summary>
        public String sOS
        {
            get { return _sOS; }
            set { _sOS = value; }
        }
        /// <summary>
        /// The connection timestamps start at the sentinel so WriteToDB always has a value to send.
        /// GetSidProc sets the attempt time on every scan, and sets the success time only when a
        /// SID came back.
        /// </summary>
        DateTime? _dtLastConnctionAttempt = new DateTime(1900, 1, 1);
        DateTime? _dtLastSuccesfullConnection = new DateTime(1900, 1, 1);
        DateTime? _dtLastLogonTime = new DateTime(1900, 1, 1);
        /// <summary>
        /// Returns null instead of the sentinel so views show nothing. A stored null also comes
        /// back as null, because a null value never equals the sentinel.
        /// </summary>
        public DateTime? dtLastLogonTime
        {
            get
            {
                if (_dtLastLogonTime != _dtmNullDate)
                {
                    return _dtLastLogonTime;
                }
                else
                {
                    return null;
                }
            }
            set { _dtLastLogonTime = value; }
        }
        String _sLastError = String.Empty;
        String _sComputerName = String.Empty;
        /// <summary>
        /// Credentials for remote access. GetSID uses them only when _bImpersonate is set, and
        /// GetSusId always passes them to sxDSMRegistry together with that flag. The short
        /// constructor leaves them empty.
        /// </summary>
        String _sUserName = String.Empty;
        String _sPassword = String.Empty;
        /// <summary>
        /// Set through the write-only properties below and read only by ChangeSid. _sPsExecPath is
        /// the program started locally for both SID commands; _sNewSidPath is the path quoted
        /// inside the second command.
        /// </summary>
        String _sPsExecPath = null;
        String _sNewSidPath = null;
        /// <summary>
        /// Progress and result text built up by ChangeSid, stage by stage. It is null until the
        /// first repair starts.
        /// </summary>
        String _sStatusAfterChangingSid = null;
        public string sStatusAfterChangingSid
        {
            get 
            {
                return _sStatusAfterChangingSid;
            }
        }
        Boolean _bSelectedForChangeSid = false;
        /// <summary>
        /// The setter raises eveRefresh so a view redraws the row whenever the selection changes.
        /// </summary>
        public Boolean bSelectedForChangeSid
        {
            get { return _bSelectedForChangeSid; }
            set
            {
                _bSelectedForChangeSid = value;
                if (_eveRefresh != null)
                {
                    _eveRefresh(this, null);
                }
            }
        }
        Boolean _bBootAfterChange = false;
        /// <summary>
        /// Chooses the switches at the end of the second SID command, "/a" when true and "/a /n"
        /// when false, and the matching status text.
        /// </summary>
        public Boolean bBootAfterChange
        {
            get { return _bBootAfterChange; }
            set { _bBootAfterChange = value; }

        }
        Image _imgStatus;
        /// <summary>
        /// The short constructor sets it to Resources.Empty_16. ChangeSid sets RedX_16 on any
        /// failure and GreenV_16 on success.
        /// </summary>
        public Image imgStatus
        {
            get { return _imgStatus; }
            set { _imgStatus = value; }
        }
        String _sDomainName;

        /// <summary>
        /// Set from outside through iDupStatus and read by ChangeSid. GetSidProc resets it to NONE
        /// when the machine does not answer.
        /// </summary>
        e_DuplicationType _iDupStatus = e_DuplicationType.NONE;
        /// <summary>
        /// Filled by GetSidProc, which stores an empty string when a lookup fails, and also
        /// settable from outside. ChangeSid empties the SID after a successful repair.
        /// </summary>
        string _sMachineSid;
        string _sMachineSusId;
        /// <summary>
        /// False when the name is null or empty. GetSidProc then skips all network work for this
        /// computer.
        /// </summary>
        bool _bIsValid = false;
        bool _bLogIfNoPing = false;
        /// <summary>
        /// When true, GetSID opens its WMI connection with the stored credentials, and
        /// sxDSMRegistry receives the same flag.
        /// </summary>
        bool _bImpersonate = false;
        bool _bIsLicensed = false;

        /// <summary>
        /// Supplies the event log, the encrypted connection string and its decryptor, and is handed
        /// to the data layer. Both constructors dereference it at once, so it must not be null.
        /// </summary>
        sxDSMManager _oManager = null;
        Image _imgDupType = null;
        public Image imgDupType
        {
            // The getter recomputes the icon from _iDupStatus on every read, so a value assigned
            // through the setter is replaced at the next get.
            get 
            {
                switch (_iDupStatus)
                {
                    case e_DuplicationType.NONE:
                        _imgDupType = Resources.Empty_16;
                        break;
                    case e_DuplicationType.SID_ONLY:
                        _imgDupType = Resources.SID;
                        break;
                    case e_DuplicationType.SUS_ONLY:
                        _imgDupType = Resources.SUS;
                        break;
                    case e_DuplicationType.SID_AND_SUS :
                        _imgDupType = Resources.SID_SUS;
                        break;
                    default :
                        _imgDupType = Resources.Empty_16;
                        break;
                }
                return _imgDupType;
            }
            set 
            {
                _imgDupType = value;
            }
        }
  
        #endregion
        #region Properties

        #region Read-Only
        /// <summary>
        /// There is no setter; the constructors store the name with every '$' removed.
        /// </summary>
        public String sComputerName { get { return _sComputerName; } }
        public String sMachineSid { get { return _sMachineSid; } set { _sMachineSid = value; } }
        public String sMachineSusId { get { return _sMachineSusId; } set { _sMachineSusId = value; } }
        public e_DuplicationType iDupStatus { get { return _iDupStatus; } set { _iDupStatus = value; } }
        public String sDomainName { get { return _sDomainName; } }
        #endregion
        #region Write-Only
        /// <summary>
        /// ChangeSid reads both values. If a SID repair runs while the program path is unset,
        /// File.Exists in RunProcess returns false and the repair fails with "not found".
        /// </summary>
        public String sPsExecPath
        {
            set { _sPsExecPath = value; }
        }
        public String sPsNewSidPath
        {
            set { _sNewSidPath = value; }
        }
        #endregion
        #endregion

        #region Constructors
        
        /// <summary>
        /// Builds a computer from directory search data. It reads the last logon time and the
        /// enabled flag from the account named after the host plus '$', then the OS name and
        /// service pack from oCachedObjectData.dictValues. A failure on either directory property
        /// is only logged and leaves its default. A failure opening the account, or any other
        /// error, is wrapped with the computer name and rethrown.
        /// </summary>
        public sxDSMComputer(sxDSMManager oManager,string sComputerName, bool bLogIfNoPing, bool bImpersonate, string sUserName, string sPassword, string sDomainName, dsCachedObject oCachedObjectData)
        {
            try
            {
                _sDomainName = sDomainName;
                _bImpersonate = bImpersonate;
                _bIsLicensed = oManager.bIsLicensed;
                _oManager = oManager;
                _bLogIfNoPing = bLogIfNoPing;
                _bUseLogging = oManager.oEventLogManager != null && oManager.oEventLogManager.bIsVerbose;
                _bIsValid = !String.IsNullOrEmpty(sComputerName);
                _sUserName = sUserName;
                _sPassword = sPassword;

                if (!_bIsValid && _bUseLogging)
                {
                    _oManager.oEventLogManager.LogEntry(e_InfoMessages.WARNING_ComputerNameCannotBeEmpty.GetHashCode(), sxDSMEventLogManager.e_EvntLevels.WARNING, "Computer name is not valid, cannot be empty.");
                    return;
                }
                dsComputer cds = null;
                try
                {
                    // Directory computer accounts are looked up by the host name followed by '$'.
                    // For example, the name PC01 is searched as PC01$.
                    cds = new dsComputer(_sDomainName, sComputerName + "$");
                    // Reset to the sentinel before the read, so a throwing getter leaves a known
                    // value behind.
                    _dtLastLogonTime = new DateTime(1900, 1, 1);
                    try
                    {
                        _dtLastLogonTime = cds.LastLogonTimeStamp;
                    }
                    catch(Exception ex)
                    {
                        if (_bUseLogging && _oManager.oEventLogManager!=null)
                        {
                            _oManager.oEventLogManager.LogEntry("Failed to get LastLogonTimeStamp property." + Environment.NewLine + "Error Info:" + ex.Message);
                        }
                    }
                    finally
                    {
                        // A null timestamp from the directory is also mapped to the sentinel. Once
                        // the account has been opened, the field therefore never holds null after
                        // construction.
                        if (!_dtLastLogonTime.HasValue)
                        {
                                _dtLastLogonTime = new DateTime(1900, 1, 1);
                        }
                    }
                    try
                    {
                        // If this read throws, the account stays marked disabled, because the
                        // field starts as false.
                        _bIsAccountEnabled = cds.IsEnabled;
                    }
                    catch (Exception ex)
                    {
                        if (_bUseLogging && _oManager.oEventLogManager != null)
                        {
                            _oManager.oEventLogManager.LogEntry("Failed to get IsEnabled property." + Environment.NewLine + "Error Info:" + ex.Message);
                        }
                    }
                }
                catch (Exception e)
                {
                    throw new Exception("An error occured while processing dsComputer object.", e);
                }
                finally
                {
                    if (cds != null)
                    { cds.Dispose(false); }
                }
                // Every '$' is removed, so a name passed in as PC01$ is stored as PC01.
                _sComputerName = sComputerName.Replace("$", String.Empty);
                // Missing cache keys are swallowed, so the OS fields can stay at their defaults.
                try
                {
                    _sOS = oCachedObjectData.dictValues["operatingsystem"].ToString();
                    // Both reads share one try block, so a missing "operatingsystem" key also
                    // skips the service pack read.
                    _sOSServicePack = oCachedObjectData.dictValues["operatingsystemservicepack"].ToString();
                }
                catch
                {
 
                }
            }
            catch(Exception ex)
            {
                throw new Exception(String.Format("An unexpected error occurred while trying to create dsmComputer object of {0}.", sComputerName), ex);
            }
        }
        /// <summary>
        /// Lightweight form that skips the directory lookup and the cache. The last logon stays at
        /// the sentinel, the account reads as disabled, the OS fields stay null, the credentials
        /// stay empty and impersonation stays off. It sets imgStatus to the empty icon. Errors are
        /// rethrown with the original message appended to the text, not kept as the inner
        /// exception.
        /// </summary>
        public sxDSMComputer(sxDSMManager oManager, string sComputerName, string sDomainName)
        {
            try
            {
                _sDomainName = sDomainName;
                _oManager = oManager;
                _bUseLogging = oManager.oEventLogManager != null && oManager.oEventLogManager.bIsVerbose ;
                _bIsValid = !String.IsNullOrEmpty(sComputerName);
                if (!_bIsValid && _bUseLogging)
                {
                    _oManager.oEventLogManager.LogEntry(e_InfoMessages.WARNING_ComputerNameCannotBeEmpty.GetHashCode(), sxDSMEventLogManager.e_EvntLevels.WARNING, "Computer name is not valid, cannot be empty.");
                    return;
                }
                _sComputerName = sComputerName.Replace("$", String.Empty);
                _imgStatus = Resources.Empty_16;
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("An unexpected error occurred while trying to create dsmComputer object of {0}." + Environment.NewLine + ex.Message, sComputerName));
            }

        }
        #endregion
        #region Functions

        /// <summary>
        /// Synchronous form of a scan. It queues GetSidProc and blocks until the scan signals or
        /// Resources.iTimerBetweenPools milliseconds pass. On timeout it returns while the scan
        /// keeps running on its pool thread.
        /// </summary>
        public void ReDiscover()
        {
            var oMRE = new ManualResetEvent(false);
            this.GetSidAsync(oMRE);
            oMRE.WaitOne(Convert.ToInt32(Resources.iTimerBetweenPools));
        }
        /// <summary>
        /// Returns at once. The caller's oMRE, which may be null, is set when GetSidProc finishes.
        /// </summary>
        public void GetSidAsync(ManualResetEvent oMRE)
        {
                ThreadPool.QueueUserWorkItem(GetSidProc, oMRE);
        }
       
        /// <summary>
        /// Returns at once. ChangeSid sets the given oMRE in its finally block, after every early
        /// return or failure.
        /// </summary>
        public void ChangeSidAsync(ManualResetEvent oMRE)
        {
                ThreadPool.QueueUserWorkItem(ChangeSid, oMRE);
        }
        /// <summary>
        /// Scan body run on a pool thread. It records the attempt time, clears the error, pings,
        /// then reads the SID and afterwards the update client id, and turns nulls into empty
        /// strings. Its finally block always writes the row and raises eveScanned before setting
        /// oMRE, even after an unexpected exception.
        /// </summary>
        public void GetSidProc(object oState)
        {
                var oMRE = oState as ManualResetEvent;
                try
                {
                    if (_bUseLogging && _oManager.oEventLogManager!=null)
                    {
                        _oManager.oEventLogManager.LogEntry(String.Format("Trying retrieve sid for {0}.", _sComputerName));
                    }
                    // The attempt time is set before the ping, so an unreachable machine still
                    // gets its attempt time stored.
                    _dtLastConnctionAttempt= DateTime.Now;
                    _sLastError = String.Empty;
                    // An invalid name skips PingComp through short-circuit evaluation. Both that
                    // case and a failed ping store "No ping".
                    if (!_bIsValid || !this.PingComp())
                    {
                        _sLastError = "No ping";
                        if (_bUseLogging && _oManager.oEventLogManager != null)
                        {
                            _oManager.oEventLogManager.LogEntry(String.Format("No ping from {0}.", _sComputerName));
                        }
                        // For an unreachable machine the identifiers and duplicate status are
                        // cleared, so values from an earlier scan are not written back. The return
                        // still runs the finally block, so the cleared row is saved.
                        _dtLastSuccesfullConnection = new DateTime(1900, 1, 1);
                        _sMachineSid = String.Empty;
                        _sMachineSusId = String.Empty;
                        _iDupStatus = e_DuplicationType.NONE;
                        return;
                    }
                    // GetSusId resets _sLastError at its start, so an error left by GetSID is
                    // put back when the SusId lookup leaves none.
                    _sMachineSid = this.GetSID();
                    string sSidError = _sLastError;
                    _sMachineSusId = this.GetSusId();
                    if (String.IsNullOrEmpty(_sLastError)) _sLastError = sSidError;
                    // GetSID and GetSusId return null on any failure; the fields get empty strings
                    // instead.
                    if (_sMachineSid == null)
                        _sMachineSid = String.Empty;
                    if (_sMachineSusId == null)
                        _sMachineSusId = String.Empty;

                    if (_bUseLogging && _oManager.oEventLogManager != null)
                    {
                        _oManager.oEventLogManager.LogEntry(String.Format("Sid for {0}: {1}; SusId : {2}", _sComputerName,_sMachineSid,_sMachineSusId));
                    }
                    // Success depends on the SID alone. A machine with a SID but no update client
                    // id still counts as a successful connection, and one with only an update
                    // client id does not.
                    if (!String.IsNullOrEmpty(_sMachineSid))
                        _dtLastSuccesfullConnection = DateTime.Now;
                    else
                    {
                        _dtLastSuccesfullConnection = new DateTime(1900, 1, 1);
                        _sMachineSid = String.Empty;
                    }
                        
                }
                catch (Exception ex)
                {
                    // This message replaces whatever GetSID or GetSusId left in the error field.
                    _sLastError = "An unexpected error occurred: "+ex.Message;
                }
                finally
                { 
                    // The manager keeps the connection string encrypted, and it is decrypted for
                    // each write.
                    WriteToDB(_oManager.oSEncryptor.Decrypt(_oManager.sConnectionString));
                    
                    if (this._eveScanned != null)
                    {
                        this._eveScanned(this, null);
                    }
                    // The event is set after the database write and the scanned notice, so a waiter
                    // (ReDiscover, a domain's discovery clearing its status) sees the stored result
                    // unless its timeout elapses first.
                    if (oMRE != null) oMRE.Set();
                }
        }
        /// <summary>
        /// Saves this computer's state through the stored procedure usp_SetMachine under the static
        /// lock, so only one instance writes at a time. Null or empty strings are sent as empty
        /// strings. Any failure is logged instead of thrown, so callers in finally blocks always
        /// carry on to their events and wait handles.
        /// </summary>
        public void WriteToDB(string sConnectionString)
        {
            lock (locker)
            {
                try
                {
                    if (_bUseLogging && _oManager.oEventLogManager != null)
                    {
                        _oManager.oEventLogManager.LogEntry(String.Format("Writing to data base computer data of: {0}.", this._sComputerName));
                    }
                    var lstParameters = new List<System.Data.Common.DbParameter>();
                    string sCompName;
                    string sDomainName;
                    string sLastError;
                    string sMachineSid;
                    string sMachineSusId;
                    string sOS;
                    DateTime dtEmptyDate = new DateTime(1900, 1, 1);
                    string sOSServicePack;

                    if (_bUseLogging && _oManager.oEventLogManager != null)
                    {
                        _oManager.oEventLogManager.LogEntry("init sCompName variable");
                    }
                    if (String.IsNullOrEmpty(_sComputerName))
                        sCompName = String.Empty;
                    else
                        sCompName = _sComputerName;
                    if (_bUseLogging && _oManager.oEventLogManager != null)
                    {
                        _oManager.oEventLogManager.LogEntry("init sDomainName variable");
                    }
                    if (String.IsNullOrEmpty(_sDomainName))
                        sDomainName = String.Empty;
                    else
                        sDomainName = _sDomainName;
                    if (_bUseLogging && _oManager.oEventLogManager != null)
                    {
                        _oManager.oEventLogManager.LogEntry("init sLastError variable");
                    }
                    if (String.IsNullOrEmpty(_sLastError))
                        sLastError = String.Empty;
                    else
                        sLastError = _sLastError;
                    if (_bUseLogging && _oManager.oEventLogManager != null)
                    {
                        _oManager.oEventLogManager.LogEntry("init sMachineSid variable");
                    }
                    if (String.IsNullOrEmpty(_sMachineSid))
                        sMachineSid = String.Empty;
                    else
                        sMachineSid = _sMachineSid;
                    if (_bUseLogging && _oManager.oEventLogManager != null)
                    {
                        _oManager.oEventLogManager.LogEntry("init sMachineSusId variable");
                    }
                    if (String.IsNullOrEmpty(_sMachineSusId))
                        sMachineSusId = String.Empty;
                    else
                        sMachineSusId = _sMachineSusId;
                    if (_bUseLogging && _oManager.oEventLogManager != null)
                    {
                        _oManager.oEventLogManager.LogEntry("init sOS variable");
                    }
                    if (String.IsNullOrEmpty(_sOS))
                        sOS = String.Empty;
                    else
                        sOS = _sOS;
                    dtEmptyDate = new DateTime(1900, 1, 1);
                    // Raises an earlier logon time to the sentinel; for example, DateTime.MinValue
                    // is sent as the sentinel. This changes the field itself, so the raised value
                    // stays after the write. A null value passes through unchanged.
                    if (_dtLastLogonTime.HasValue && _dtLastLogonTime.Value < dtEmptyDate)
                    {
                        _dtLastLogonTime = dtEmptyDate;
                    }
                    
                    if (_bUseLogging && _oManager.oEventLogManager != null)
                    {
                        _oManager.oEventLogManager.LogEntry("init sOSServicePack variable");
                    }
                    if (String.IsNullOrEmpty(_sOSServicePack))
                        sOSServicePack = String.Empty;
                    else
                        sOSServicePack = _sOSServicePack;
                    if (_bUseLogging && _oManager.oEventLogManager != null)
                    {
                        _oManager.oEventLogManager.LogEntry(String.Format("Preparing to set the data on data base for computer: {0}", _sComputerName));
                    }
                    {
                        if (_bUseLogging && _oManager.oEventLogManager != null)
                        {
                            _oManager.oEventLogManager.LogEntry(String.Format("Try to add [{0} := {1}] parameter to stored procedure usp_SetMachine ", "@MachineName", sCompName));
                        }
                        // Parameter sizes: 50 for machine name, domain, service pack and key name;
                        // 70 for SID, update id and OS; Int32.MaxValue for the error text.
                        lstParameters.Add(sxDBAccess.CreateParam(eDBType.SQLServer, "@MachineName", eDBFieldType.String, 50, System.Data.ParameterDirection.Input, sCompName));
                        if (_bUseLogging && _oManager.oEventLogManager != null)
                        {
                            _oManager.oEventLogManager.LogEntry(String.Format("Try to add [{0} := {1}] parameter to stored procedure usp_SetMachine ", "@DomainName", sDomainName));
                        }
                        lstParameters.Add(sxDBAccess.CreateParam(eDBType.SQLServer, "@DomainName", eDBFieldType.String, 50, System.Data.ParameterDirection.Input, sDomainName));
                        if (_bUseLogging && _oManager.oEventLogManager != null)
                        {
                            _oManager.oEventLogManager.LogEntry(String.Format("Try to add [{0} := {1}] parameter to stored procedure usp_SetMachine ", "@LastConnectionAttempt", Convert.ToString(_dtLastConnctionAttempt)));
                        }
                        // The nullable timestamps go in as they are. GetSidProc sets them to
                        // DateTime.Now or to the sentinel, never to null.
                        lstParameters.Add(sxDBAccess.CreateParam(eDBType.SQLServer, "@LastConnectionAttempt", eDBFieldType.DateTime, System.Data.ParameterDirection.Input, _dtLastConnctionAttempt));
                        if (_bUseLogging && _oManager.oEventLogManager != null)
                        {
                            _oManager.oEventLogManager.LogEntry(String.Format("Try to add [{0} := {1}] parameter to stored procedure usp_SetMachine ", "@LastSuccesfulConnection", Convert.ToString(_dtLastSuccesfullConnection)));
                        }
                        lstParameters.Add(sxDBAccess.CreateParam(eDBType.SQLServer, "@LastSuccesfulConnection", eDBFieldType.DateTime, System.Data.ParameterDirection.Input, _dtLastSuccesfullConnection));
                        if (_bUseLogging && _oManager.oEventLogManager != null)
                        {
                            _oManager.oEventLogManager.LogEntry(String.Format("Try to add [{0} := {1}] parameter to stored procedure usp_SetMachine ", "@LastError", sLastError));
                        }
                        lstParameters.Add(sxDBAccess.CreateParam(eDBType.SQLServer, "@LastError", eDBFieldType.String, Int32.MaxValue , System.Data.ParameterDirection.Input, sLastError));
                        if (_bUseLogging && _oManager.oEventLogManager != null)
                        {
                            _oManager.oEventLogManager.LogEntry(String.Format("Try to add [{0} := {1}] parameter to stored procedure usp_SetMachine ", "@MachineSid", sMachineSid));
                        }
                        lstParameters.Add(sxDBAccess.CreateParam(eDBType.SQLServer, "@MachineSid", eDBFieldType.String, 70, System.Data.ParameterDirection.Input, sMachineSid));
                        if (_bUseLogging && _oManager.oEventLogManager != null)
                        {
                            _oManager.oEventLogManager.LogEntry(String.Format("Try to add [{0} := {1}] parameter to stored procedure usp_SetMachine ", "@MachineSusId", sMachineSusId));
                        }
                        lstParameters.Add(sxDBAccess.CreateParam(eDBType.SQLServer, "@MachineSusId", eDBFieldType.String, 70, System.Data.ParameterDirection.Input, sMachineSusId));
                        if (_bUseLogging && _oManager.oEventLogManager != null)
                        {
                            _oManager.oEventLogManager.LogEntry(String.Format("Try to add [{0} := {1}] parameter to stored procedure usp_SetMachine ", "@LastLogonTime", Convert.ToString(_dtLastLogonTime)));
                        }
                        lstParameters.Add(sxDBAccess.CreateParam(eDBType.SQLServer, "@LastLogonTime", eDBFieldType.DateTime, System.Data.ParameterDirection.Input, _dtLastLogonTime));
                        if (_bUseLogging && _oManager.oEventLogManager != null)
                        {
                            _oManager.oEventLogManager.LogEntry(String.Format("Try to add [{0} := {1}] parameter to stored procedure usp_SetMachine ", "@OS", sOS));
                        }
                        lstParameters.Add(sxDBAccess.CreateParam(eDBType.SQLServer, "@OS", eDBFieldType.String, 70, System.Data.ParameterDirection.Input, sOS));
                        if (_bUseLogging && _oManager.oEventLogManager != null)
                        {
                            _oManager.oEventLogManager.LogEntry(String.Format("Try to add [{0} := {1}] parameter to stored procedure usp_SetMachine ", "@OSServicePack", sOSServicePack));
                        }
                        lstParameters.Add(sxDBAccess.CreateParam(eDBType.SQLServer, "@OSServicePack", eDBFieldType.String, 50, System.Data.ParameterDirection.Input, sOSServicePack));
                        if (_bUseLogging && _oManager.oEventLogManager != null)
                        {
                            _oManager.oEventLogManager.LogEntry(String.Format("Try to add [{0} := {1}] parameter to stored procedure usp_SetMachine ", "@IsAccountEnabled", Convert.ToString(this.bIsAccountEnabled)));
                        }
                        lstParameters.Add(sxDBAccess.CreateParam(eDBType.SQLServer, "@IsAccountEnabled", eDBFieldType.Boolean, System.Data.ParameterDirection.Input, this.bIsAccountEnabled));
                        // The symmetric key name from Resources is sent with the row. The call
                        // itself goes through the manager handed to ExecEncryptNonQuery.
                        lstParameters.Add(sxDBAccess.CreateParam(eDBType.SQLServer, "@SymmetricKeyName", eDBFieldType.String, 50, System.Data.ParameterDirection.Input, Resources.sSymmetricKeyName));
                        sxDSMDataBase.ExecEncryptNonQuery(_oManager, "usp_SetMachine", lstParameters);

                        if (_bUseLogging && _oManager.oEventLogManager != null)
                        {
                            _oManager.oEventLogManager.LogEntry(String.Format("Succesfully set the data on data base for computer: {0}", _sComputerName));
                        }

                    }
                }
                catch (Exception e)
                {
                    // Errors are logged, with the inner message when there is one, and never
                    // rethrown. Without verbose logging a failed write leaves no record.
                    if (_bUseLogging && _oManager.oEventLogManager != null)
                    {
                        _oManager.oEventLogManager.LogEntry("Error while trying to save in data base for: " + this._sComputerName + Environment.NewLine + e.Message);
                        if (e.InnerException != null)
                        {
                            _oManager.oEventLogManager.LogEntry("Inner Exception: " + e.InnerException.Message);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Deletes the directory account (host name plus '$') and its subtree, then the machine's
        /// database row. Any failure, including one in the database step after the directory delete
        /// worked, is rethrown with domain\name in the message.
        /// </summary>
        internal void DeleteADAccount()
        {
            try
            {
                dsComputer oComputer = new dsComputer(this.sDomainName, this.sComputerName + "$");
                oComputer.DeleteTree();
                oComputer.Dispose(false);
                sxDSMDataBase.DeleteMachine(this.sDomainName, this.sComputerName, _oManager);
            }
            catch (Exception ex)
            {
                throw new Exception("An error occured while deleting Active Directory Account '" + this.sDomainName + "\\" + this.sComputerName + "'.", ex);
            }

        }

        /// <summary>
        /// Reads the machine SID over WMI. It queries the remote root\cimv2 namespace for the local
        /// account whose SID ends in "-500" and strips that suffix. For a reply of
        /// S-1-5-21-1-2-3-500 the result is S-1-5-21-1-2-3. It returns null with an empty error
        /// when nothing matched or the impersonation password is null, and null with an error set
        /// for a malformed SID or any exception.
        /// </summary>
        string GetSID()
        {
            if (_bUseLogging && _oManager.oEventLogManager != null)
            {
                _oManager.oEventLogManager.LogEntry("Trying to get ComputerSid by name of: " + this._sComputerName);
            }
            try
            {
                // Clearing the error first keeps an earlier ping message from being stored with a
                // successful read.
                _sLastError = String.Empty;
                string sSid = null;
                ObjectQuery oObjectQuery = new ObjectQuery("select * from Win32_UserAccount WHERE SID LIKE '%-500' and LocalAccount=True");
                ConnectionOptions oOptions = new ConnectionOptions();
                // Each WMI operation on this connection gives up after 30 seconds.
                oOptions.Timeout = new TimeSpan(0,0,30);
                
                if (_bImpersonate)
                {
                    if (_bUseLogging && _oManager. oEventLogManager!=null)
                    {
                        _oManager.oEventLogManager.LogEntry("Trying to impersonate WMI: User: " + this._sUserName);
                    }
                    oOptions.Impersonation = ImpersonationLevel.Impersonate;
                    oOptions.Username = this._sUserName;
                    oOptions.Password = this._sPassword;
                    // A null password ends the lookup before any connection is made, and the error
                    // stays empty from the reset above.
                    if (this._sPassword == null)
                    {
                        if (_bUseLogging && _oManager.oEventLogManager != null)
                        {
                           _oManager.oEventLogManager.LogEntry("Password is null, cannot impersonate for " + this._sUserName);
                        }
                        return null;
                    } 
                }
                // The scope names the remote namespace; for PC01 the path is \\PC01\root\cimv2.
                ManagementScope oManScope = new ManagementScope("\\\\" + _sComputerName + "\\root\\cimv2", oOptions);

                using (ManagementObjectSearcher oSearcher = new ManagementObjectSearcher(oManScope, oObjectQuery))
                using (ManagementObjectCollection oCollection = oSearcher.Get())
                foreach (ManagementObject oObj in oCollection)
                {
                    sSid = oObj["SID"].ToString();
                }

                if (sSid == null)
                {
                    _sLastError = "";
                    if (_bUseLogging && _oManager.oEventLogManager != null)
                    {
                        _oManager.oEventLogManager.LogEntry(String.Format("Sid for {0} found as null.", this._sComputerName));
                    }
                    return null;
                }
                // Removing the last four characters drops "-500" and leaves the machine part of
                // the SID, which every local account on the computer shares.
                if (sSid.EndsWith("-500"))
                {
                    if (_bUseLogging && _oManager.oEventLogManager != null)
                    {
                        _oManager.oEventLogManager.LogEntry("Sid for " + this._sComputerName + " is: " + sSid.Substring(0, sSid.Length - 4));
                    }
                    return sSid.Substring(0, sSid.Length - 4);
                }
                _sLastError = "Retrievied SID '" + sSid + "' is not in the correct format.";
                if (_bUseLogging && _oManager.oEventLogManager != null)
                {
                    _oManager.oEventLogManager.LogEntry(this._sLastError + " Computer: " + this._sComputerName);
                }
                return null;
             }
            catch (Exception ex)
            {
                _sLastError = Resources.Error_FailedRetrieve + Environment.NewLine + ex.Message;
                if (_bUseLogging && _oManager.oEventLogManager != null)
                {
                    _oManager.oEventLogManager.LogEntry("Failed to retrieve sid for: " + this._sComputerName + Environment.NewLine + this._sLastError);
                }
                return null;
            }
        }
        /// <summary>
        /// Reads the update client id as a string from HKEY_LOCAL_MACHINE on the remote machine
        /// through sxDSMRegistry, with the key path and value name taken from Resources. A null
        /// from GetRegValue returns null with an empty error; an exception returns null with the
        /// error set.
        /// </summary>
        string GetSusId()
        {
            if (_bUseLogging && _oManager.oEventLogManager != null)
            {
                _oManager.oEventLogManager.LogEntry("Trying to get ComputerSusId by name of: " + this._sComputerName);
            }
            try
            {
                _sLastError = String.Empty;
                string sSusId = null;

                var oComputerReg = new sxDSMRegistry(_sComputerName, _sUserName, _sPassword, _oManager, _bImpersonate);
                sSusId = oComputerReg.GetRegValue(sxDSMRegistry.RegBaseKey.HKEY_LOCAL_MACHINE, Resources.sSusClientIdRegPath, Resources.sSusClientIdRegName, sxDSMRegistry.RegDataType.REG_SZ);
                if (sSusId == null)
                {
                    _sLastError = "";
                    if (_bUseLogging && _oManager.oEventLogManager != null)
                    {
                        _oManager.oEventLogManager.LogEntry(String.Format("SusId for {0} found as null.", this._sComputerName));
                    }
                    return null;
                }
                return sSusId;
            }
            catch (Exception ex)
            {
                _sLastError = Resources.Error_FailedRetrieve + Environment.NewLine + ex.Message;
                if (_bUseLogging && _oManager.oEventLogManager != null)
                {
                    _oManager.oEventLogManager.LogEntry("Failed to retrieve SusId for: " + this._sComputerName + Environment.NewLine + this._sLastError);
                }
                return null;
            }
        }
        /// <summary>
        /// Runs an executable hidden with both output streams captured, and waits up to
        /// Resources.iTimerChangeSid milliseconds. It returns true only for exit code 0 and reports
        /// the code, error and output through the out parameters. Any failure sets _sLastError with
        /// the arguments, captured streams and message, then throws a new exception carrying that
        /// text. The process object is disposed in the finally block.
        /// </summary>
        bool RunProcess(String sProc, String sArgs, out int iExitCode, out string sError, out string sOutput)
        {
            // Int32.MinValue is left as the exit code when the process never started.
            iExitCode = Int32.MinValue;
            sError = null;
            sOutput = null;
            Process oProc = null;
            try
            {
                // File.Exists returns false for a null or empty path, so an unset program path
                // also ends up here.
                if (!File.Exists(sProc))
                {
                    throw new Exception("The file '" + sProc + " was not found.");
                }
                oProc = new Process();
                // The path is passed as it is: a quoted program name is not found under Mono.
                oProc.StartInfo = new ProcessStartInfo(sProc, sArgs);
                oProc.StartInfo.UseShellExecute = false;
                oProc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                oProc.StartInfo.CreateNoWindow = true;
                oProc.StartInfo.RedirectStandardError = true;
                oProc.StartInfo.RedirectStandardOutput = true;
                oProc.Start();
                // Both streams are read while the process runs, so a full pipe does not block it;
                // the wait lasts at most iTimerChangeSid milliseconds.
                System.Threading.Tasks.Task<string> tOutput = oProc.StandardOutput.ReadToEndAsync();
                System.Threading.Tasks.Task<string> tError = oProc.StandardError.ReadToEndAsync();
                oProc.WaitForExit(Convert.ToInt32(Resources.iTimerChangeSid));
                // On timeout the stream tasks are not waited for. The output is replaced with a
                // timeout notice and the error with an empty string.
                if (oProc.HasExited)
                {
                    sOutput = tOutput.Result;
                    sError = tError.Result;
                }
                else
                {
                    sOutput = "Process is timed out";
                    sError = "";
                }
                iExitCode = oProc.ExitCode;
                return (oProc.ExitCode == 0);
            }
            catch (Exception e)
            {
                _sLastError = "An unexpected error occured while running '" + sProc + "'.\nArgs:\n" + sArgs + "\nStandard Error:\n" + sError +
                    "\nStandard Output:\n" + sOutput + "\nException:\n" + e.Message;
                throw new Exception(_sLastError);
            }
            finally
            {
                if (oProc != null) oProc.Dispose();
            }
        }

        /// <summary>
        /// Repair body run on a pool thread. It pings, maps _iDupStatus to the SID and/or update-id
        /// repairs, and runs them in that order. On success it shows a green status, clears the
        /// stored SID, stores "Pending rediscovery" when no error text exists, and writes to the
        /// database. Each failure sets a red status and returns; the finally block always sets the
        /// wait handle and raises eveRefresh.
        /// </summary>
        void ChangeSid(object oMRE)
        {
                Boolean bUpdateSid = false;
                Boolean bUpdateSusId = false;
            
            
            
                // Declared outside the try so that the update-id step's finally block can restart
                // a service it stopped. bAlteredSusService is true only between a successful stop
                // and the matching start.
                CalnoRix.Servers.sxService oSusService = null;
                bool bAlteredSusService = false;
                ManualResetEvent oManualReset = oMRE as ManualResetEvent;

                try
                {
                    // This exception reaches the outer catch, so the status becomes "Duplication
                    // resolving failed. Computer Name is not valid."
                    if (String.IsNullOrEmpty(this._sComputerName))
                    {
                        throw new Exception("Computer Name is not valid.");
                    }
                    _sStatusAfterChangingSid = "Starting duplication resolving process...";
                    // PingComp leaves its reason in _sLastError, which becomes part of the status,
                    // for example "Duplication resolving failed: PC01 does not responds to Ping."
                    if (!this.PingComp())
                    {
                        _sStatusAfterChangingSid = "Duplication resolving failed: " + _sLastError;
                        _imgStatus = Resources.RedX_16;
                        return;
                    }
                    switch (_iDupStatus)
                    {
                        // NONE gives nothing to repair and is reported as a failure without
                        // touching the machine.
                        case e_DuplicationType.NONE:
                            _sLastError = "Unknown Duplication Type";
                            _sStatusAfterChangingSid = "Duplication resolving failed: " + _sLastError;
                            _imgStatus = Resources.RedX_16;
                            return;
                        case e_DuplicationType.SID_ONLY:
                            bUpdateSid = true;
                            bUpdateSusId = false;
                            break;
                        case e_DuplicationType.SUS_ONLY:
                            bUpdateSid = false;
                            bUpdateSusId = true;
                            break;
                        case e_DuplicationType.SID_AND_SUS:
                            bUpdateSid = true;
                            bUpdateSusId = true;
                            break;
                    }
                    if (bUpdateSid)
                    {
                        // The first command is run through the program at _sPsExecPath against the
                        // target. It sets the EulaAccepted DWORD to 1 under the current user's key
                        // there, before the second command runs.
                        string sArgs = String.Format(@"\\{0} -accepteula reg add HKCU\Software\Sysinternals\NewSid /v EulaAccepted /t REG_DWORD /d 1 /f",
            this._sComputerName);
                        int iExitCode = 0;
                        string stdOut = String.Empty;
                        string stdError = String.Empty;
                        try
                        {
                            _sStatusAfterChangingSid = "Preparing computer for duplication resolving...";
                            if (_eveRefresh != null)
                            {
                                _eveRefresh(this, null);
                            }
                            // RunProcess returns false for a non-zero exit code; the status then
                            // shows the exit code and the captured text. Its exceptions are caught
                            // below.
                            if (!this.RunProcess(_sPsExecPath, sArgs, out iExitCode, out stdError, out stdOut))
                            {
                                string sError = String.Empty;
                                var astrDelimeter = new[] { "\r\n" };
                                var astrArrErrMsg = stdError.Split(astrDelimeter, StringSplitOptions.RemoveEmptyEntries);
                                // Takes the last non-empty line of standard error as the short
                                // reason, or none when standard error is empty.
                                sError = astrArrErrMsg.Length > 0 ? astrArrErrMsg[astrArrErrMsg.Length - 1] : String.Empty;
                                _sStatusAfterChangingSid = String.Format("Preparing failed. PsExecPath: {0}, ExitCode: {1}, Error: {2}, OutPut: {3}", _sPsExecPath, iExitCode.ToString(), stdError, sError);
                                _imgStatus = Resources.RedX_16;
                                return;
                            }
                        }
                        catch (Exception ex)
                        {
                            // This rethrow reaches the outer catch, so the status becomes
                            // "Duplication resolving failed. " followed by this message, and
                            // nothing is written to the database.
                            throw new Exception(String.Format("Unable to resolve duplications, PsExecPath: {0}, ExitCode: {1}, Error: {2}.", _sPsExecPath, iExitCode.ToString(), stdError + Environment.NewLine + ex.Message));
                        }
                        String sNewSidArgs;
                        // Example for computer PC01 and path C:\t\x.exe without a reboot: \\PC01
                        // -c "C:\t\x.exe" /a /n.
                        if (this._bBootAfterChange)
                        {
                            sNewSidArgs = @"\\" + sComputerName + " -c " + "\"" + this._sNewSidPath + "\"" + " /a";
                        }
                        else
                        {
                            sNewSidArgs = @"\\" + sComputerName + " -c " + "\"" + this._sNewSidPath + "\"" + " /a /n";
                        }

                        try
                        {
                            if (this._bBootAfterChange)
                            {
                                _sStatusAfterChangingSid = "Changing sid and rebooting...";
                            }
                            else
                            {
                                _sStatusAfterChangingSid = "Changing sid without rebooting...";
                            }
                            if (_eveRefresh != null)
                            {
                                _eveRefresh(this, null);
                            }

                            // Unlike the first step, failures here end the repair with a status
                            // and never reach the outer catch.
                            if (!this.RunProcess(_sPsExecPath, sNewSidArgs, out iExitCode, out stdError, out stdOut))
                            {
                                string sError2 = String.Empty;
                                var astrDelimeter = new[] { "\r\n" };
                                var astrArrErrMsg2 = stdError.Split(astrDelimeter, StringSplitOptions.RemoveEmptyEntries);
                                sError2 = astrArrErrMsg2.Length > 0 ? astrArrErrMsg2[astrArrErrMsg2.Length - 1] : String.Empty;
                                _sStatusAfterChangingSid = "Changing sid was failed. " + sError2;
                                _imgStatus = Resources.RedX_16;
                                return;
                            }
                        }
                        catch (Exception ex)
                        {
                            _sStatusAfterChangingSid = "Changing sid was failed. " + ex.Message;
                            _imgStatus = Resources.RedX_16;
                            return;
                        }
                    }
                    // Stops wuauserv unless it is already stopped, and deletes SusClientId under
                    // the WindowsUpdate key of the remote HKLM. It then starts the service unless
                    // it is running or paused, and writes a new GUID only if the value is still
                    // missing.
                    if (bUpdateSusId)
                    {
                        Boolean bAllGood = false;
                        string stdOut = String.Empty;
                        string stdError = String.Empty;
                        String sErrorMsg = String.Empty;
                        try
                        {
                            sErrorMsg = "Changing susId...";
                            // Adds to the SID step's status with ", " when there is one, for
                            // example "Changing sid without rebooting..., Changing susId...".
                            _sStatusAfterChangingSid = (!String.IsNullOrEmpty(_sStatusAfterChangingSid) ? _sStatusAfterChangingSid + ", " : "") + sErrorMsg;
                            if (_eveRefresh != null)
                            {
                                _eveRefresh(this, null);
                            }
                            var oCompSV = new CalnoRix.Servers.sxServiceCommands(this._sComputerName);
                            oSusService = oCompSV.GetService("wuauserv");
                            // A service object that carries sLastError counts as a failed lookup,
                            // and the step ends through its catch block.
                            if (oSusService != null && oSusService.sLastError != null)
                            {
                                throw new Exception(oSusService.sLastError);
                            }
                            if (oSusService != null)
                            {
                                // Only a service stopped here is marked as altered; one that was
                                // already stopped is left to the start step below.
                                if (oSusService.eServiceState != CalnoRix.Servers.e_ServiceState.stopped)
                                {
                                    // Waits up to 60000 ms, one minute, for the service to stop
                                    // before the registry is touched.
                                    oCompSV.StopServiceAndWiat("wuauserv", 60000);
                                    bAlteredSusService = true;
                                    bAllGood = true;
                                }
                                else
                                {
                                    bAllGood = true;
                                }

                            }
                            else
                            {
                                throw new Exception("Failed to find 'wuauserv' service");
                            }
                            if (bAllGood)
                            {
                                // Opens the remote machine's HKLM hive and the WindowsUpdate key
                                // with write access. A missing key is reported as a failed
                                // registry connection.
                                var rk = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, _sComputerName);
                                var wuKey = rk.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\WindowsUpdate", true);
                                if (wuKey != null)
                                {
                                    Object oSusIdValue = wuKey.GetValue("SusClientId");
                                    if (oSusIdValue != null)
                                    {
                                        try
                                        {
                                            // The value is deleted while the service is stopped.
                                            wuKey.DeleteValue("SusClientId");
                                        }
                                        catch (Exception ex)
                                        {
                                            throw new Exception("Failed to delete 'SusClientId' key from registry. " + Environment.NewLine + ex.Message);
                                        }
                                    }
                                }
                                else
                                {
                                    throw new Exception("Failed to connect to registry");
                                }
                            }
                            if (bAllGood)
                            {
                                oSusService = oCompSV.GetService("wuauserv");
                                if (oSusService != null && oSusService.sLastError != null)
                                {
                                    throw new Exception(oSusService.sLastError);
                                }
                                if (oSusService != null)
                                {
                                    // A service in any state other than running or paused is
                                    // started. The altered flag is then cleared, so the finally
                                    // block does not start it a second time.
                                    if (oSusService.eServiceState != CalnoRix.Servers.e_ServiceState.running && oSusService.eServiceState != CalnoRix.Servers.e_ServiceState.paused)
                                    {
                                        oCompSV.StartServiceAndWiat("wuauserv", 60000);
                                        bAllGood = true;
                                        bAlteredSusService = false;
                                    }
                                    else
                                    {
                                        bAllGood = true;
                                    }
                                }
                                else
                                {
                                    throw new Exception("Failed to find 'wuauserv' service");
                                }
                            }
                            if (bAllGood)
                            {
                                // Reopens the key after the restart. SetValue stores the string
                                // form of a new Guid, and only when the value is still missing.
                                var rk = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, _sComputerName);
                                var wuKey = rk.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\WindowsUpdate", true);
                                if (wuKey != null)
                                {
                                    Object oSusIdValue = wuKey.GetValue("SusClientId");
                                    if (oSusIdValue == null)
                                    {
                                        try
                                        {
                                            wuKey.SetValue("SusClientId", Guid.NewGuid());
                                        }
                                        catch (Exception ex)
                                        {
                                            throw new Exception("Failed to create 'SusClientId' key in registry. " + Environment.NewLine + ex.Message);
                                        }
                                    }
                                }
                                else
                                {
                                    throw new Exception("Failed to connect to registry");
                                }
                            }

                            if (!bAllGood)
                            {

                                String sError = String.Empty;
                                var astrDelimeter = new[] { "\r\n" };
                                var astrArrErrMsg = stdError.Split(astrDelimeter, StringSplitOptions.RemoveEmptyEntries);
                                sError = astrArrErrMsg[astrArrErrMsg.Length - 1];
                                _imgStatus = Resources.RedX_16;
                                sErrorMsg = "Changing susId was failed. " + sError;
                                _sStatusAfterChangingSid = (!String.IsNullOrEmpty(_sStatusAfterChangingSid) ? _sStatusAfterChangingSid + ", " : "") + sErrorMsg;
                                return;
                            }
                        }
                        catch (Exception ex)
                        {
                            sErrorMsg = "Changing susId was failed. " + ex.Message;
                            _sStatusAfterChangingSid = (!String.IsNullOrEmpty(_sStatusAfterChangingSid) ? _sStatusAfterChangingSid + ", " : "") + sErrorMsg;
                            _imgStatus = Resources.RedX_16;
                            return;
                        }
                        finally
                        {
                            // If the step failed between the stop and the start, this tries to
                            // start wuauserv again and ignores any error. The service object is
                            // disposed only on that path.
                            try
                            {
                                if (oSusService != null)
                                    if (bAlteredSusService)
                                    {
                                        oSusService.StartService();
                                        oSusService.Dispose();
                                    }
                            }
                            catch { }
                        }
                    }

                    _sStatusAfterChangingSid = "Duplication succesfully resolved.";
                    _imgStatus = Resources.GreenV_16;
                    // The stored SID is cleared so the saved row no longer holds the old duplicate
                    // until a later scan reads it again.
                    _sMachineSid = String.Empty;
                    // "Pending rediscovery" goes to @LastError only when no earlier message is
                    // there.
                    if (String.IsNullOrEmpty(this._sLastError))
                    { this._sLastError = "Pending rediscovery"; }

                    WriteToDB(_oManager.oSEncryptor.Decrypt(_oManager.sConnectionString));
                }
                catch (Exception ex)
                {
                    _sStatusAfterChangingSid = "Duplication resolving failed. " + ex.Message;
                    _imgStatus = Resources.RedX_16;
                }
                finally
                {
                    // The handle is set before the final eveRefresh, so a waiter can resume while
                    // the handlers are still running.
                    if (oManualReset != null)
                        oManualReset.Set();
                    if (this._eveRefresh != null)
                    {
                        _eveRefresh(this, null);
                    }
                }
        }

        /// <summary>
        /// Sends one ICMP echo with the default timeout of Ping.Send and returns true only for
        /// IPStatus.Success. Otherwise it sets _sLastError with the name and logs only when both
        /// verbose logging and _bLogIfNoPing are on. An exception, such as one for a name that
        /// cannot be resolved, also returns false with the message stored.
        /// </summary>
        bool PingComp()
        {
            try
            {
                Ping oPingSender = new Ping();
                PingReply oReply = oPingSender.Send(this._sComputerName);
                if (oReply.Status == IPStatus.Success)
                {
                    return true;
                }
                _sLastError = _sComputerName + " does not responds to Ping.";
                if (_bUseLogging && _bLogIfNoPing)
                {
                    _oManager.oEventLogManager.LogEntry("No ping from " + _sComputerName);
                }
                return false;
            }
            catch (Exception ex)
            {
                _sLastError = "Error pinging '" + _sComputerName + "'\n" + ex.Message;
                if (_bUseLogging && _bLogIfNoPing)
                {
                    _oManager.oEventLogManager.LogEntry(_sLastError);
                }
                return false;
            }
        }
        #endregion 
    }
        
}
