using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;

using DSM.Service;

using DSM.Core.Properties;
using CalnoRix.Crypto;
using CalnoRix.General;
using Microsoft.Win32;
using FendaZa;
using System.Data.Common;

namespace DSM.Core
{
    /// <summary>
    /// Enuemration to know the application type.
    /// </summary>
    public enum e_ApplicationType
    {
        Console,
        Wizard,
        Service
    }

    /// <summary>
    /// Identifiers of the messages written to the event log.
    /// </summary>
    public enum e_InfoMessages
    {
        /// <summary>
        /// The numeric values are cast to int and logged as event ids, starting at 0 in declaration
        /// order, so inserting or reordering members changes the ids of every later message.
        /// </summary>
        ERROR_could_not_create_sxManager_Object,
        ERROR_problem_while_trying_to_encrypt_connection_string,
        ERROR_could_not_load_connection_string_from_REG,
        WARNING_no_domains_found,
        ERROR_could_not_set_computer_for_specified_domain,
        ERROR_Connection_string_is_empty,
        ERROR_Could_not_open_SQL_Connection,
        ERROR_Computer_name_is_not_valid,
        WARNING_Failed_to_retrieve_sid,
        ERROR_Key_Or_Vector_Cannot_Be_Null,
        ERROR_Couldnt_Set_SQL_Settings_Object,
        ERROR_Cannot_GetNameWithoutSufix,
        ERROR_CannotSetComputers,
        ERROR_CannotGetSids,
        ERROR_CannotCreateRemoteKey,
        ERROR_CannotDeleteRemoteKey,
        WARNING_Service_In_Progress,
        WARNING_NoPing,
        WARNING_FoundDuplicateSids,
        WARNING_ServiceIsRunning,
        WARNING_DomainDoesNotContainsAnyComputer,
        ERRO_CouldNot_CreateOSql_Or_OsettingsObjs,
        WARNING_ComputerNameCannotBeEmpty,
        ERROR_CouldntRunTheService,
        ERROR_Could_Not_Elapse_MinutesTimer
    }

    /// <summary>
    /// Manager class of SidMonitor internal dependences
    /// </summary>
    public class sxDSMManager
    {

        /// <summary>
        /// Keeps the sxDSMService class
        /// </summary>
        private sxDSMService _oDSMService;

        /// <summary>
        /// Static, so every sxDSMManager instance hands out the same lock object through oLocker.
        /// </summary>
        private static Object locker = new Object();

        /// <summary>
        /// True exactly when the constructor received a non-null event log manager; every logging
        /// call is guarded by it or by a null check.
        /// </summary>
        private Boolean _bUseLoggin;

        /// <summary>
        /// Keeps the sxEventLogManager class
        /// </summary>
        private sxDSMEventLogManager _oEventLogManager;

        private StringEncryptor _oSEncryptor;

        private String _sLastError;

        /// <summary>
        /// Keeps the sql connection string that is used in the process of authentication
        /// in order to obtain acces to the database
        /// </summary>
        private string _sConnectionString;

        private sxProductLicense _oProductLicense;

        /// <summary>
        /// Only the Console application type evaluates a license, so for Wizard and Service this
        /// stays false and _oProductLicense stays null.
        /// </summary>
        private bool _bIsLicensed;

        private e_ApplicationType _eAppType;

        /// <summary>
        /// Constructor which initializes sxSidMonitorManager class
        /// </summary>
        /// <param name="oEventLogManager"></param>
        public sxDSMManager(sxDSMEventLogManager oEventLogManager, e_ApplicationType AppType)
        {
            try
            {
                _eAppType = AppType;

                if (AppType == e_ApplicationType.Console) //We check only if the app is a console app, because this app have
                {                                         //the only responsabiligty to encrypt the connection string.

                    // Resources.sBuildDate is read as day.month.year split on '.', so index 2 is
                    // the year and index 0 the day. Fewer than three parts or a non-numeric part
                    // throws, and the catch below turns that into the constructor failure.
                    _oProductLicense = sxProductLicense.CreateProductLicense(
                                    e_CalnoRixProducts.DSM,
                                    FendaZa.e_EvaluationType.EVAL_LIMIT_BY_FUNCTIONS,
                                    null,
                                    null,
                                    null,
                                    (new DateTime(
                                        Convert.ToInt32(Resources.sBuildDate.Split('.')[2]),
                                        Convert.ToInt32(Resources.sBuildDate.Split('.')[1]),
                                        Convert.ToInt32(Resources.sBuildDate.Split('.')[0]))
                                    ), false, false);

                    if (_oProductLicense.bIsLicensed)
                    {
                        _bIsLicensed = true;
                    }
                    else
                    {
                        _bIsLicensed = false;
                    }
               }

                _oEventLogManager = oEventLogManager;

                if (_oEventLogManager != null)
                {
                    _bUseLoggin = true;
                }
                else
                {
                    _bUseLoggin = false;
                }

                // From here on the log manager is known to be non-null whenever _bUseLoggin is
                // true.
                if (_bUseLoggin) { _oEventLogManager.LogEntry("Starting sxSidMonitorManager(sxEventLogManager oEventLogManager)"); }

                _sLastError = string.Empty;
                _oSEncryptor = new StringEncryptor(EncryptionAlgorithm.Rijndael);
                // KEY_ENCRYPTION and VECTOR_ENCRYPTION are instance field initializers, which C#
                // runs before this constructor body, so both already hold their resource values
                // here.
                _oSEncryptor.sKey = KEY_ENCRYPTION;
                _oSEncryptor.sVector = VECTOR_ENCRYPTION;

                // An empty key or vector stops construction. The throw is caught below and
                // rewrapped with the Error_CannotCreateManagerObj text.
                if ((string.IsNullOrEmpty(_oSEncryptor.sKey) || string.IsNullOrEmpty(_oSEncryptor.sVector)))
                {
                    if (_bUseLoggin) { _oEventLogManager.LogEntry((int)e_InfoMessages.ERROR_Key_Or_Vector_Cannot_Be_Null,
                                                                  sxDSMEventLogManager.e_EvntLevels.ERROR,
                                                                  new string[] { "Key or vector cannot be empty." }); }

                    throw new Exception(Resources.Error_CannotEncrypt);
                }

                if (_bUseLoggin) { _oEventLogManager.LogEntry("Succesfully built Manager object."); }
            }
            catch (Exception ex)
            {
                // A failure inside the license block happens before _bUseLoggin is set, so it is
                // still false and that failure is not written to the event log.
                _sLastError = Resources.Error_CannotCreateManagerObj + Environment.NewLine + ex.Message;
                if (_bUseLoggin)
                {
                    _oEventLogManager.LogEntry((int)e_InfoMessages.ERROR_could_not_create_sxManager_Object,
                                               sxDSMEventLogManager.e_EvntLevels.ERROR, 
                                               new string[]{_sLastError});
                }
                // Callers receive only the combined message text stored in _sLastError.
                throw new Exception(_sLastError);
            }
        }


        /// <summary>
        /// Do not remove this one, because of this exception that is being throwed is advising us about 
        /// the coneection string.
        /// </summary>
        public void CreateOSqlOsettingsObjs()
        {
            try
            {
                // The service receives the connection string exactly as held, which is encrypted
                // once SetConnectionStringFromReg or SetConnectionStringFromAPI has run, so one of
                // them has to come first.
                _oDSMService = new sxDSMService(_oSEncryptor, _oEventLogManager, _sConnectionString);
            }
            catch (Exception ex)
            {
                if (_bUseLoggin) { _oEventLogManager.LogEntry((int)e_InfoMessages.ERRO_CouldNot_CreateOSql_Or_OsettingsObjs,
                                                              sxDSMEventLogManager.e_EvntLevels.ERROR, 
                                                              new string[] { "Couln't create sql or settings object.", ex.Message }); }
                _sLastError = ex.Message;
                // _sLastError keeps only the inner message, while the thrown message carries an
                // extra prefix.
                throw new Exception("An unexpected error occurred while trying to create sql settings object." + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// Get datetime value from database
        /// </summary>
        /// <param name="sDT"></param>
        /// <returns></returns>
        private DateTime GetDT(string sDT)
        {
            try
            {
                if (_bUseLoggin) { _oEventLogManager.LogEntry("Trying to get DT: " + sDT); }
                // Any failure, including a failed decrypt, a missing setting or an unparsable
                // value, yields DateTime.MinValue, which IsSameTime treats as "no interval
                // configured".
                return Convert.ToDateTime(sxDSMDataBase.GetValueFromSettings(_oSEncryptor.Decrypt(_sConnectionString), sDT));
            }
            catch
            {
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Specify if this is the same time of date2
        /// </summary>
        /// <param name="dt1"></param>
        /// <param name="dt2"></param>
        /// <returns></returns>
        private bool IsSameTime(DateTime dt1, DateTime dt2)
        {

            // This is built only for the log text; the comparison below uses hour and minute
            // alone.
            TimeSpan tmCurrent = new TimeSpan(dt2.Hour, dt2.Minute, dt2.Second);

            // TimeSpan.ToString gives "hh:mm:ss", so the first five characters are "hh:mm".
            if (dt2 != DateTime.MinValue && _oEventLogManager != null) { _oEventLogManager.LogEntry("Checking if the time is: " + tmCurrent.ToString().Substring(0, 5)); }

            // Seconds and the date part are ignored. An interval of 14:30 matches every call from
            // 14:30:00 through 14:30:59, and MinValue never matches.
            return (dt2 != DateTime.MinValue && dt1.Hour == dt2.Hour && dt1.Minute == dt2.Minute);
        }

        /// <summary>
        /// Checks of the connection string contains the default Database name, if not, this private
        /// function will make it. 
        /// </summary>
        /// <param name="sConnectionString"></param>
        private string SetConnectionStringFormat(string sConnectionString)
        {
            bool bIsDBSet = false; ;

            //We get the strings that are separated by ; from the settings object, (Server, Database, User, Password).
            string[] sConntentAr = sConnectionString.Split(';');
            string sRightFormat = string.Empty;

            //We get the Server variable and the Userint the string
            foreach (string sContent in sConntentAr)
            {
                // Any segment containing "database", compared case-insensitively, is replaced
                // whole. For example, "Server=s;Database=x;User Id=u" becomes
                // "Server=s;Database=<DataBaseName>;User Id=u;".
                if (sContent.ToLower().Contains("database"))
                {
                    sRightFormat += sContent.Replace(sContent, string.Format("Database={0};", Resources.DataBaseName));
                    bIsDBSet = true;
                }
                else
                {
                    sRightFormat += sContent + ";";
                }
            }

            if (!bIsDBSet)
            {
                // With no database segment the clause is appended, so the result always contains
                // the exact text "Database=<DataBaseName>;", which TestConnection(false) removes
                // again.
                sRightFormat += string.Format("Database={0};", Resources.DataBaseName);
            }

            return sRightFormat;
        }

        /// <summary>
        /// Returns the type of the current application.
        /// </summary>
        public e_ApplicationType eAppType
        {
            get { return _eAppType; }
        }

        /// <summary>
        /// Return bool indicating if the current appilaction is licensed.
        /// </summary>
        public bool bIsLicensed
        {
            get { return _bIsLicensed; }
        }

        /// <summary>
        /// Gets the service name. 
        /// </summary>
        public string sServiceName
        {
            get { return Resources.ServiceName; }
        }

        /// <summary>
        /// Gets the StringEncryptor object
        /// </summary>
        public StringEncryptor oSEncryptor
        {
            get { return _oSEncryptor; }
        }

        /// <summary>
        /// Get or set the connection string (Encrypted).
        /// </summary>
        public string sConnectionString
        {
            get { return _sConnectionString; }
            set { _sConnectionString = value; }
        }

        /// <summary>
        /// Gets the connec string without password.
        /// </summary>
        public string sConnectionStringWithoutPass
        {
            get
            {
                // Null or empty returns an empty string rather than throwing on Split.
                if (String.IsNullOrEmpty(sConnectionString))
                { return string.Empty; }

                string sRet = string.Empty;

                //Get connection strings contents
                string[] sConStrArr = sConnectionString.Split(';');
                //We iterate the sConStrArr
                for (int i = 0; i < sConStrArr.Length; i++)
                {
                    // The whole segment, key name included, becomes "<Password>", and only
                    // segments that begin with "pass" or "pwd" are masked. For example,
                    // "Server=s;Pwd=x" becomes "Server=s;<Password>;".
                    if (sConStrArr[i].ToLower().StartsWith("pass") || sConStrArr[i].ToLower().StartsWith("pwd"))
                    {
                        sConStrArr[i] = "<Password>";
                    }

                    sRet += sConStrArr[i] + ";";
                }

                // An input that already ends with ';' leaves an empty last segment, which produces
                // ";;". Trimming one character means the result ends with a single ';'.
                if (sRet.EndsWith(";;"))
                {
                    return sRet.Substring(0, sRet.Length - 1);
                }
                else
                {
                    return sRet;
                }
            }
        }

        /// <summary>
        /// Gets the last error message.
        /// </summary>
        public string sLastError
        {
            get { return _sLastError; }
        }

        /// <summary>
        /// Gets sql database name.
        /// </summary>
        public string sDBName
        {
            get { return Resources.DataBaseName; }
        }

        /// <summary>
        /// Gets or set the sxDSMService object.
        /// </summary>
        public sxDSMService oDSMService
        {
            get { return _oDSMService; }
            set { _oDSMService = value; }
        }

        /// <summary>
        /// Gets the locker object
        /// </summary>
        public Object oLocker
        {
            get
            { return locker; }
        }

        /// <summary>
        /// Gets the sxEventLogManager oject
        /// </summary>
        public sxDSMEventLogManager oEventLogManager
        {
            get { return _oEventLogManager; }
        }

        public sxProductLicense oProductLicense
        {
            get { return _oProductLicense; }
        }

        /// <summary>
        /// Reset's DataBase
        /// </summary>
        public void ResetDB()
        {
            try
            {
                //Execute the sql database settings override 
                sxDSMDataBase.ExecSPNonQuery(_oSEncryptor.Decrypt(_sConnectionString), "usp_ResetDB", null);
            }
            catch (Exception ex)
            {
                throw new Exception("Couldn't reset the data base." + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// Writes connection string in Rig.
        /// </summary>
        /// <param name="sEncryptedConnectionString"></param>
        public void WriteConnectionInReg(string sEncryptedConnectionString)
        {
            try
            {
                // CreateSubKey opens the key or creates it under HKEY_LOCAL_MACHINE.
                RegistryKey rk = Registry.LocalMachine.CreateSubKey(Resources.RegistryRoot);
                rk.SetValue(Resources.sConnectionString,sEncryptedConnectionString);
                rk.Close();
            }
            catch (Exception ex)
            {
                throw new Exception(Resources.Error_CannotWriteConInReg+ Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// This is the counterpart of DecryptPassword. Every segment containing "pass" is replaced
        /// by "&lt;Password&gt;", and the original segment is kept in _sPassword; with several
        /// matches, the last one wins. For example, "Server=s;Password=x" becomes
        /// "Server=s;&lt;Password&gt;".
        /// </summary>
        public string sConEncryptedPassword(string sDecConnection)
        {
            try
            {
                string[] sDecConAr = sDecConnection.Split(';');

                for (int i = 0; i < sDecConAr.Length; i++)
                {
                    if (sDecConAr[i].ToLower().IndexOf("pass") != -1)
                    {
                        // Kept so that DecryptPassword can put the password part back.
                        _sPassword = sDecConAr[i];
                        sDecConAr[i] = sDecConAr[i].Replace(sDecConAr[i], "<Password>");
                    }
                }

                string sNewCon = string.Empty;

                foreach (string str in sDecConAr)
                {
                    sNewCon += str + ";";
                }

                // Each segment gets a ';' appended, so this removes only the one added after the
                // last segment.
                if (sNewCon.EndsWith(";"))
                {
                    sNewCon = sNewCon.Substring(0, sNewCon.Length - 1);
                }
                
                return sNewCon;
            }
            catch (Exception ex)
            { 
                _sLastError = "An unexpected error occurred while trying to Encrypt the password." 
                                + Environment.NewLine + ex.Message;
                return string.Empty;
            }

        }

        /// <summary>
        /// Relies on an earlier sConEncryptedPassword call on the same instance. Until then
        /// _sPassword is empty, and "&lt;Password&gt;" is simply removed.
        /// </summary>
        public string DecryptPassword(string sEncConnection)
        {
            try
            {
                _sLastError = string.Empty;
                // Every "<Password>" occurrence is replaced with the whole saved segment, for
                // example "Password=x". A null input throws here and returns an empty string.
                return sEncConnection.Replace("<Password>", _sPassword);
            }
            catch (Exception ex)
            {
                _sLastError = "An unexpected error occurred while trying to Decrypt the password." 
                                + Environment.NewLine + ex.Message;
                return string.Empty;
            }
        }

        /// <summary>
        /// Get connection string from registry, and set the _sEncConnection private member with the string.
        /// </summary>
        public void SetConnectionStringFromReg()
        {
            try
            {
                // Any failure leaves an empty connection string instead of propagating.
                _sConnectionString = sxDSMDataBase.GetConnectionStringFromReg();
            }
            catch
            {
                _sConnectionString = string.Empty;
            }
        }

        /// <summary>
        /// Gets connection string from sql api.
        /// </summary>
        public void SetConnectionStringFromAPI()
        {
            try
            {
                SQL_Connection_Dialog.SQL_Connection_Dialog f = new SQL_Connection_Dialog.SQL_Connection_Dialog();
                f.Title = Resources.API_Title;
                f.ConnectionString = string.Empty;
                DialogResult r = f.ShowDialog();

                // On Cancel, the connection string, the registry and the service object are all
                // left unchanged.
                if (r == DialogResult.Cancel) { return; }

                //We check the connection string format, we check if database is specified.
                string sConString = SetConnectionStringFormat(f.ConnectionString);

                // The order is format, encrypt, persist, then build the service. The service is
                // created only after the registry write succeeded, and any failure is rethrown
                // with the Error_CannotConnectDataServer prefix.
                _sConnectionString = _oSEncryptor.Encrypt(sConString);
                WriteConnectionInReg(_sConnectionString);

                CreateOSqlOsettingsObjs();
            }
            catch (Exception ex)
            {
                _sLastError = Resources.Error_CannotConnectDataServer+ Environment.NewLine + ex.Message;
                throw new Exception(_sLastError);
            }
        }

        /// <summary>
        /// Test the connection
        /// </summary>
        /// <param name="bDBExists"></param>
        /// <returns></returns>
        public bool TestConnection(bool bDBExists)
        {
            if (bDBExists)
            {
                return sxDSMDataBase.TestConnection(_oSEncryptor.Decrypt(_sConnectionString));
            }

            // When the database may not exist yet, the "Database=<DataBaseName>;" clause added by
            // SetConnectionStringFormat is stripped so only the server is tested. This needs that
            // exact text to match.
            return sxDSMDataBase.TestConnection(_oSEncryptor.Decrypt(_sConnectionString).Replace(string.Format("Database={0};", Resources.DataBaseName), string.Empty));
        }

        /// <summary>
        /// Writes connection string in Reg.
        /// </summary>
        public void EncryptConnectionString()
        {
            // The field is encrypted for the registry write but is not updated itself.
            WriteConnectionInReg(_oSEncryptor.Encrypt(_sConnectionString));
        }

        /// <summary>
        /// Method that runs the process of getting all the sids and storing them in the database
        /// </summary>
        public void DiscoverSids()
        {
            try
            {
                //Get selected domains from database.
                List<sxDSMDomain> lFoundDomains = sxDSMDataBase.GetSelectedDomainsFromDB(this, true);

                if (_oEventLogManager != null) { _oEventLogManager.LogEntry("Found " + System.Convert.ToString(lFoundDomains.Count) + " Domains."); }

                SetCurrentDiscoverStatusInReg("Found " + System.Convert.ToString(lFoundDomains.Count) + " Domains.");

                //Instance ManualResetEvents array and assign it the amount of domains length
                ManualResetEvent[] doneEvs = new ManualResetEvent[lFoundDomains.Count];

                int iDomainCounter = 0;
                //For each domain, discover sids.
                foreach (sxDSMDomain Domain in lFoundDomains)
                {
                    if (_oEventLogManager != null && _oEventLogManager.bIsVerbose)
                    { _oEventLogManager.LogEntry(string.Format("Retrieve sids from domain: {0}...", Domain.sDomainName)); }


                    //Make this ManualResetEvent clinet say: "it's not done"
                    doneEvs[iDomainCounter] = new ManualResetEvent(false);

                    Domain.DiscoverSids(doneEvs[iDomainCounter]);
                    iDomainCounter++;
                }

                if (_oEventLogManager != null) { _oEventLogManager.LogEntry("Start waiting to proceces retrieving sids from all domains"); }

                //Wait until all domains are discovered
                if (doneEvs.Length > 0)
                {
                    WaitHandle.WaitAll(doneEvs);
                }

                // Reached only after every domain has signalled. After an exception, the last
                // status text stays in the registry.
                SetCurrentDiscoverStatusInReg(string.Empty);
            }
            catch(Exception ex)
            {
                if (_oEventLogManager != null)
                {
                    _oEventLogManager.LogEntry("An unexpected error occurred while trying to run the service." 
                                                + Environment.NewLine + ex.Message);
                    _oEventLogManager.LogEntry((int)e_InfoMessages.ERROR_CouldntRunTheService,
                                                sxDSMEventLogManager.e_EvntLevels.ERROR, 
                                                new string[] { "Couldnt Start the service correct." });
                }
            }
            finally
            {
                // The finally block always clears a manual run request, so a request from the
                // console runs once even when discovery fails. The inner catch keeps the finally
                // block from throwing.
                try
                {
                    if (_oEventLogManager != null) { _oEventLogManager.LogEntry("Finished to Discover all sids of all configured domains"); }
                    SetRunDiscoverFlag(0);
                }catch {}
            }
        }

        /// <summary>
        /// Determines whether is time to run the service.
        /// </summary>
        /// <returns></returns>
        public bool IsTimeToRunTheService()
        {
            try
            {
                // A manual request from the console overrides the schedule.
                if (StartedByUserFromConsole())
                {
                    return true;
                }

                // This is local time, checked against up to four configured intervals in order,
                // and the first match returns true.
                DateTime dtCurrent = DateTime.Now;

                //We get all our 4 intervals.
                DateTime dtInterval1 = GetDT(Resources.dbInterval1);
                if (_bUseLoggin) { _oEventLogManager.LogEntry("dtInterval1: " + dtInterval1.ToString()); }

                TimeSpan ts1;

                if (dtInterval1 != DateTime.MinValue)
                {
                    if (_bUseLoggin)
                    {
                        // ts1 is assigned only inside this logging branch and is used only for the
                        // log text.
                        ts1 = new TimeSpan(dtInterval1.Hour, dtInterval1.Minute, dtInterval1.Second);
                        _oEventLogManager.LogEntry("Checking if time is: " + ts1.ToString().Substring(0, 5));
                    }
                    if (IsSameTime(dtCurrent, dtInterval1)) { return true; }
                }

                DateTime dtInterval2 = GetDT(Resources.dbInterval2);
                 if (_bUseLoggin)  { _oEventLogManager.LogEntry("dtInterval2: " + dtInterval2.ToString()); }

                TimeSpan ts2;
                if (dtInterval2 != DateTime.MinValue && _bUseLoggin)
                {
                    ts2 = new TimeSpan(dtInterval2.Hour, dtInterval2.Minute, dtInterval2.Second);
                    _oEventLogManager.LogEntry("Checking if time is: " + ts2.ToString().Substring(0, 5));
                }

                // IsSameTime itself rejects DateTime.MinValue, so an unset interval needs no
                // separate check.
                if (IsSameTime(dtCurrent, dtInterval2)) { return true; }

                DateTime dtInterval3 = GetDT(Resources.dbInterval3);
                 if (_bUseLoggin)  { _oEventLogManager.LogEntry("dtInterval3: " + dtInterval3.ToString()); }

                TimeSpan ts3;
                if (dtInterval3 != DateTime.MinValue && _bUseLoggin)
                {
                    ts3 = new TimeSpan(dtInterval3.Hour, dtInterval3.Minute, dtInterval3.Second);
                    _oEventLogManager.LogEntry("Checking if time is: " + ts3.ToString().Substring(0, 5));
                }

                if (IsSameTime(dtCurrent, dtInterval3)) { return true; }

                DateTime dtInterval4 = GetDT(Resources.dbInterval4);
                 if (_bUseLoggin)  { _oEventLogManager.LogEntry("dtInterval4: " + dtInterval4.ToString()); }

                TimeSpan ts4;
                if (dtInterval4 != DateTime.MinValue && _bUseLoggin)
                {
                    ts4 = new TimeSpan(dtInterval4.Hour, dtInterval4.Minute, dtInterval4.Second);
                    _oEventLogManager.LogEntry("Checking if time is: " + ts4.ToString().Substring(0, 5));
                }

                if (IsSameTime(dtCurrent, dtInterval4)) { return true; }

                return false;
            }
            catch (Exception ex)
            {
                if (_bUseLoggin) { _oEventLogManager.LogEntry("Couldn't indicate whethear is time for running the service... " + ex.Message); }
                return false;
            }
        }

        /// <summary>
        /// Returns true if the service is going to be started by the user from the
        /// console application.
        /// </summary>
        /// <returns></returns>
        private bool StartedByUserFromConsole()
        {
            const string VALUE_RunDiscover = "RunDiscover";

            bool bRunDiscover = false;
            // The same key path and value name are used in SetRunDiscoverFlag and
            // SetCurrentDiscoverStatusInReg, and they must stay identical.
            string sKeyPath = @"SOFTWARE\CalnoRix\DuplicateSidsMonitor";

            try
            {
                RegistryKey rkBase = Registry.LocalMachine.CreateSubKey(sKeyPath);

                // A missing value falls back to 0, which converts to false.
                bRunDiscover = Convert.ToBoolean(sxRegFunctions.GetRegValueWithDefault(
                                                        rkBase,
                                                        VALUE_RunDiscover,
                                                        0,
                                                        RegistryValueKind.DWord));
                rkBase.Close();
            }
            catch (Exception ex)
            {
                _oEventLogManager.LogEntry("Couldn't indicate whethear is time for running the service, "
                                           + Environment.NewLine + "in StartedByUserFromConsole function... " + ex.Message);
            }

            return bRunDiscover;
        }
      
        /// <summary>
        /// Sets the value that represents the current status while discover is running
        /// </summary>
        public void SetCurrentDiscoverStatusInReg(string sStatus)
        {
            const string VALUE_DiscoverStatus = "DiscoverStatus";
            string sKeyPath = @"SOFTWARE\CalnoRix\DuplicateSidsMonitor";

            try
            {
                RegistryKey rkBase = Registry.LocalMachine.CreateSubKey(sKeyPath);
                if (rkBase != null)
                {
                    // An empty status writes an empty string rather than deleting the value;
                    // anything else gets the "Discovery: " prefix.
                    rkBase.SetValue(VALUE_DiscoverStatus, (sStatus == string.Empty ? string.Empty : "Discovery: " + sStatus));
                    rkBase.Close();
                }
            }
            catch (Exception ex)
            {
                _oEventLogManager.LogEntry("Failed to set Current DiscoverStatus " + Environment.NewLine + "Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Sets to 0 the Value that represents flag to run the discover sids function manually by the user.
        /// </summary>
        public void SetRunDiscoverFlag(int value)
        {
            const string VALUE_RunDiscover = "RunDiscover";

            bool bRunDiscover = false;
            string sKeyPath = @"SOFTWARE\CalnoRix\DuplicateSidsMonitor";
           
            try
            {
                RegistryKey rkBase = Registry.LocalMachine.CreateSubKey(sKeyPath);

                bRunDiscover = Convert.ToBoolean(sxRegFunctions.GetRegValueWithDefault(
                                                        rkBase,
                                                        VALUE_RunDiscover,
                                                        0,
                                                        RegistryValueKind.DWord));

                // The flag is written to 0 only when it currently reads true, and a missing or
                // zero value is left untouched.
                if (bRunDiscover && rkBase != null)
                {
                    rkBase.SetValue(VALUE_RunDiscover, 0);
                }
                rkBase.Close();
            }
            catch(Exception ex)
            {
                _oEventLogManager.LogEntry("Failed to set RunDiscoverFlag " + Environment.NewLine + "Error: " + ex.Message);
            }
        }

        #region Private component members
        /// <summary>
        /// The key used for encryption
        /// </summary>
        private string KEY_ENCRYPTION = Resources.DataBaseName;
        
        /// <summary>
        /// The vector used for encryption.
        /// </summary>
        private string VECTOR_ENCRYPTION = Resources.ServiceName;

        /// <summary>
        /// Keeps last error from getting sid service.
        /// </summary>
        private string _sSidError = string.Empty;

        /// <summary>
        ///  Keeps the amount of computers that will be included in the sid pool.
        /// </summary>
        private int _iCompsInPool = Settings.Default.iNumOfGettingSidsPool;
        #endregion

        #region Private property members.
        /// <summary>
        /// Holds the original password segment between sConEncryptedPassword and DecryptPassword on
        /// this instance.
        /// </summary>
        private string _sPassword = string.Empty;

        private List<sxDSMDomain> _lSelectedDomains = new List<sxDSMDomain>();
        #endregion
    }
}
