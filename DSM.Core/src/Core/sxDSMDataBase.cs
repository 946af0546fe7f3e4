/*
 * Acts as the static data-access layer over a SQL Server database. It keeps the connection string
 * in the local-machine registry and builds the database from embedded scripts. It reads and writes
 * the settings, interval and domain tables, most of which have a live and a temp form, and reads
 * machine counts and machine lists. Most methods open a short-lived sxDBAccess or SqlConnection
 * for the one call and rethrow failures as a new Exception carrying the message. Methods that take
 * an sxDSMManager decrypt its stored connection string through oSEncryptor. GetMachineCounter
 * stores counts in a static field that the two machine-list methods read, so it has to run before
 * them.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using DSM.Console;
using DSM.Core.Properties;
using CalnoRix.General;
using CalnoRix.DataBase;
using DSM.Service;

namespace DSM.Core
{
    /// <summary>
    /// Static and stateless apart from _oMachineCounter, so every caller in the process shares that
    /// one counter.
    /// </summary>
    public static class sxDSMDataBase
    {
        /// <summary>
        /// Set only by GetMachineCounter and read by GetAllMachinesDS and GetDuplicatedMachinesDS.
        /// It stays null until the first count, and a list call made before then fails with a null
        /// reference that the list method's generic catch rewraps.
        /// </summary>
        private static sxDSMMachineCounter _oMachineCounter;

        /// <summary>
        /// Returns the stored connection string exactly as stored; decrypting it is left to the
        /// caller. Returns an empty string when the key holds no values at all.
        /// </summary>
        public static String GetConnectionStringFromReg()
        {

            try
            {
                // CreateSubKey opens the key with write access, or creates it if it is missing.
                // Even a read therefore needs rights to write under HKEY_LOCAL_MACHINE, and the
                // first read leaves an empty key behind.
                RegistryKey regkey = Registry.LocalMachine.CreateSubKey(Resources.RegistryRoot);
                string sTempConStr = string.Empty;

                // An empty key means nothing has been configured yet, which callers see as an
                // empty string rather than an error.
                if (regkey.ValueCount == 0)
                {
                    regkey.Close();
                    return string.Empty;
                }

                // If the key has other values but not this one, GetValue returns null, and
                // Convert.ToString turns that null into an empty string.
                sTempConStr = Convert.ToString(regkey.GetValue(Resources.sConnectionString));
                regkey.Close();

                return sTempConStr;
            }
            catch (Exception ex)
            {
                // Registry failures such as access denied come back as a plain Exception whose
                // text is the resource message followed by the original message on a new line.
                throw new Exception(Resources.Error_CannotLoadConString + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// Writes the given string as-is under the same registry value that
        /// GetConnectionStringFromReg reads, so any encryption has to be applied by the caller
        /// before this call.
        /// </summary>
        public static void SetConnectionStringIntoReg(string sConnectionString, bool bSetEncripted)
        {
            try
            {
                RegistryKey regKey = Registry.LocalMachine.CreateSubKey(Resources.RegistryRoot);
                regKey.SetValue(Resources.sConnectionString, sConnectionString);
                regKey.Close();
            }
            catch (Exception ex)
            {
                throw new Exception(Resources.Error_CannotLoadConString + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// Opens a connection with the given string and asks sxDBAccess whether a database of that
        /// name exists; the original error is kept as the inner exception.
        /// </summary>
        public static bool IsDBExists(string sConnectionString, string sDBName)
        {
            sxDBAccess oDB = null;

            try
            {
                using (oDB = new sxDBAccess(sConnectionString, eDBType.SQLServer))
                {
                    return oDB.IsExists(sDBName);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("An unexpected error occurred while trying to check if the data base {0} is exist.", sDBName), ex);
            }
        }

        /// <summary>
        /// Runs the named stored procedure and returns the whole DataSet. Once the using block ends
        /// the data is disconnected, so the caller can read it after the connection is gone.
        /// </summary>
        public static DataSet GetDataSet(string sConnectionString, string sSPName, List<DbParameter> lParams)
        {
            sxDBAccess oDB = null;

            try
            {
                using (oDB = new sxDBAccess(sConnectionString, eDBType.SQLServer))
                {
                    return oDB.GetDataSet(sSPName, lParams, CommandType.StoredProcedure);
                }
            }
            catch (Exception exc)
            {
                if (oDB != null) oDB.Dispose();
                // Only the original message text is carried forward; the original exception and
                // its stack trace are not attached as the inner exception.
                throw new Exception("An unexpected error occurred while trying to get the data set." + Environment.NewLine + exc.Message);
            }
            
        }

        /// <summary>
        /// Replaces the contents of the temp interval table: it first clears it, then inserts one
        /// row per entry of hours, numbered from 1.
        /// </summary>
        public static void SetIntervalTemp(string sConnectionString, params string[] hours)
        {
            sxDBAccess oDB = null;

            // The clear runs on its own connection and outside the try, so a failure here surfaces
            // with ExecSPNonQuery's wording instead of the interval message. With an empty hours
            // array the clear is the only effect.
            ExecSPNonQuery(sConnectionString, "usp_ClearIntervalsTemp", null);

            try
            {
                DbParameter oParam;
                List<DbParameter> lParams = new List<DbParameter>();

                using (oDB = new sxDBAccess(sConnectionString, eDBType.SQLServer))
                {
                    // The loop is 1-based so the interval number matches the position the caller
                    // gave. For example, hours "08:00" and "20:00" produce the pairs (1, "08:00")
                    // and (2, "20:00").
                    for (int i = 1; i <= hours.Length; i++)
                    {
                        oParam = sxDBAccess.CreateParam(eDBType.SQLServer,"@IntervalNum", eDBFieldType.Byte, 1, ParameterDirection.Input, i);
                        lParams.Add(oParam);

                        // Interval text is sent as a string parameter sized 10, so longer time
                        // strings are bounded by that size.
                        oParam = sxDBAccess.CreateParam(eDBType.SQLServer,"@IntervalTime", eDBFieldType.String, 10, ParameterDirection.Input, hours[i - 1]);
                        lParams.Add(oParam);

                        // One stored procedure call per interval, all on the same open connection.
                        oDB.ExecSPNonQuery("usp_SetIntervalTemp", lParams);

                        // The list is reused across iterations, so it must be emptied. Otherwise
                        // the second call would carry two parameters named @IntervalNum.
                        lParams.Clear();
                    }
                }
            }
            catch (SqlException exc1)
            {
                if (oDB != null) oDB.Dispose();
                throw new Exception("An error occurred while trying to set intervalTemp" + Environment.NewLine + exc1.Message);
            }
            catch (Exception exc2)
            {
                if (oDB != null) oDB.Dispose();
                throw new Exception("An error occurred while trying to set intervalTemp" + Environment.NewLine + exc2.Message);
            }
        }

        /// <summary>
        /// Writes intervals straight into the live table without clearing it first, unlike
        /// SetIntervalTemp. Rows for numbers beyond hours.Length are left untouched here.
        /// </summary>
        public static void SetInterval(string sConnectionString, params string[] hours)
        {
            sxDBAccess oDB = null;
            

            try
            {

                using (oDB = new sxDBAccess(sConnectionString, eDBType.SQLServer))
                {
                    for (int i = 1; i <= hours.Length; i++)
                    {
                        DbParameter oPram1 = sxDBAccess.CreateParam(eDBType.SQLServer,"@IntervalNum", eDBFieldType.Byte, 1, ParameterDirection.Input, i);
                        DbParameter oParam2 = sxDBAccess.CreateParam(eDBType.SQLServer,"@IntervalTime", eDBFieldType.String, 10, ParameterDirection.Input, hours[i - 1]);
                        // A fresh parameter list is built for each interval, so nothing carries
                        // over between calls.
                        List<DbParameter> lParams = new List<DbParameter>();
                        lParams.Add(oPram1);
                        lParams.Add(oParam2);

                        oDB.ExecSPNonQuery("usp_SetInterval", lParams);
                    }
                }
            }
            catch (SqlException sqlExc)
            {
                // Only SqlException is caught and rewrapped here. Any other exception reaches the
                // caller exactly as it was thrown.
                if (oDB != null) oDB.Dispose();
                throw new Exception("An error occurred while trying to set interval" + Environment.NewLine + sqlExc.Message);
            }
        }

        public static string GetValueFromSettingsTemp(string sConnectionString, string sValueToGet)
        {
            sxDBAccess oDB = null;
            string sToReturn = string.Empty;
             

            try
            {
                DbParameter oParam1 = sxDBAccess.CreateParam(eDBType.SQLServer,"@ParamName", eDBFieldType.String, 50, ParameterDirection.Input, sValueToGet);
                // sToReturn is still empty at this point; it only fills the output parameter's
                // initial value, and the result is read back after the call.
                DbParameter oParam2 = sxDBAccess.CreateParam(eDBType.SQLServer,"@ParamValue", eDBFieldType.String, 100, ParameterDirection.Output, sToReturn);
                List<DbParameter> lParams = new List<DbParameter>();
                lParams.Add(oParam1);
                lParams.Add(oParam2);

                using (oDB = new sxDBAccess(sConnectionString, eDBType.SQLServer))
                {
                    // GetRetValFromSP runs the procedure and returns the value of oParam2, which
                    // Convert.ToString turns into text.
                    sToReturn = Convert.ToString(oDB.GetRetValFromSP("usp_SelectFromSettingsTemp", lParams, oParam2));

                }

                // The text "null", in any casing, is treated as missing. For example, "NULL"
                // returns an empty string, so callers cannot tell a stored "null" from an absent
                // value.
                if (sToReturn.ToLower() == "null") 
                    return string.Empty;

                return sToReturn;
            }

            catch (Exception exc)
            {
                if (oDB != null) oDB.Dispose();
                throw new Exception(exc.Message);
            }
           
        }

        /// <summary>
        /// Same lookup as GetValueFromSettingsTemp, but against the live settings table through
        /// usp_SelectFromSettings.
        /// </summary>
        public static string GetValueFromSettings(string sConnectionString, string sValueToGet)
        {
            sxDBAccess oDB = null;
            string sToReturn = string.Empty;

            try
            {
                DbParameter oParam1 = sxDBAccess.CreateParam(eDBType.SQLServer,"@ParamName", eDBFieldType.String, 50, ParameterDirection.Input, sValueToGet);
                DbParameter oParam2 = sxDBAccess.CreateParam(eDBType.SQLServer,"@ParamValue", eDBFieldType.String, 100, ParameterDirection.Output, sToReturn);
                List<DbParameter> lParams = new List<DbParameter>();
                lParams.Add(oParam1);
                lParams.Add(oParam2);

                using (oDB = new sxDBAccess(sConnectionString, eDBType.SQLServer))
                {
                    sToReturn = Convert.ToString(oDB.GetRetValFromSP("usp_SelectFromSettings", lParams, oParam2));
                }

                // Compared case-insensitively through ToLower, so "Null" and "NULL" both map to an
                // empty string.
                if (sToReturn.ToLower() == "null")
                    return string.Empty;

                return sToReturn;
            }
            catch (Exception exc)
            {
                if (oDB != null) oDB.Dispose();
                throw new Exception(exc.Message);
            }
        }

        /// <summary>
        /// Builds a domain object for each row returned by usp_GetSelectedDomains, with credentials
        /// and the LDAP filter. bEnumerateComputers is passed on to each sxDSMDomain.
        /// </summary>
        public static List<sxDSMDomain> GetSelectedDomainsFromDB(sxDSMManager oManager, bool bEnumerateComputers)
        {
            // Verbose logging needs both an event log manager and its verbose flag. The per-row
            // checks below test the manager again before using it.
            bool bLogVerbose = oManager.oEventLogManager != null && oManager.oEventLogManager.bIsVerbose;

            List<sxDSMDomain> lDomains;

            sxDBAccess oDB = null;
            DataSet ds = null;
            DataTable dt = null;
            try
            {
                lDomains = new List<sxDSMDomain>();

                //verify that we have domains
                if (lDomains.Count == 0)
                {
                    if (bLogVerbose)
                    {
                        sxDSMEventLogManager.WriteLog(e_InfoMessages.WARNING_no_domains_found.GetHashCode(), sxDSMEventLogManager.e_EvntLevels.WARNING, 
                            "Class: " + MethodBase.GetCurrentMethod().ReflectedType.FullName,
                            "Function: " + MethodBase.GetCurrentMethod().ToString()
                            );

                        sxDSMEventLogManager.WriteLog("Trying to execute stored procedure: usp_GetSelectedDomains...");
                    }
                }//END: verify that we have domains

                // The manager's connection string is stored encrypted and is decrypted for every
                // new connection. The connection closes before the rows are read, because the
                // DataSet is already filled.
                using (oDB = new sxDBAccess(oManager.oSEncryptor.Decrypt(oManager.sConnectionString), eDBType.SQLServer))
                {
                    ds = oDB.GetDataSet("usp_GetSelectedDomains", null, CommandType.StoredProcedure);
                }

                // Only the first result table is used; its rows must have the columns DomainName,
                // Impersonated, UserName, Password and LastError.
                dt = ds.Tables[0];

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    if (bLogVerbose && oManager.oEventLogManager != null)
                    {
                        oManager.oEventLogManager.LogEntry("Start reading data from tblDomains dataTable in loop.");
                    }
                    // Every row from this procedure is marked selected; the unselected loader
                    // below sets the same flag to false.
                    bool bSelected = true;
                    string sDomainName = Convert.ToString(dt.Rows[i]["DomainName"]);
                    bool bImpersonated = Convert.ToBoolean(dt.Rows[i]["Impersonated"]);
                    string sUserName = Convert.ToString(dt.Rows[i]["UserName"]);
                    // Passwords are stored encrypted in the table and decrypted here before being
                    // handed to sxDSMDomain.
                    string sPassword = oManager.oSEncryptor.Decrypt(Convert.ToString(dt.Rows[i]["Password"]));
                    string sLastErr = Convert.ToString(dt.Rows[i]["LastError"]);
                    // The registry is read again for each row, so every domain in one call gets
                    // the filter as it stands at that moment.
                    string sLDAPFilter = GetLDAPFilterFromRegistry();
                    

                    if (bLogVerbose && oManager.oEventLogManager != null)
                    {
                        oManager.oEventLogManager.LogEntry(string.Format("Creating domain object of: {0}.", sDomainName));
                    }

                    try
                    {
                        // A domain whose construction throws is left out of the list, and the loop
                        // goes on with the next row instead of failing the whole load.
                        sxDSMDomain oDom = new sxDSMDomain(oManager, sDomainName, bSelected, bImpersonated,
                            sUserName, sPassword, sLDAPFilter, sLastErr, bEnumerateComputers);
                        lDomains.Add(oDom);


                        if (bLogVerbose && oManager.oEventLogManager != null)
                        {
                            oManager.oEventLogManager.LogEntry(sDomainName + " succesfully added to domainList");
                        }
                    }

                    catch (Exception ex)
                    {
                        // The failure text is built every time, but it is written only when
                        // verbose logging is on. Otherwise a skipped domain leaves no trace.
                        string sLog = string.Empty;
                        sLog = "Failed to add " + sDomainName + " to domainList" + Environment.NewLine + "Error was occured:" + ex.Message;

                        if (bLogVerbose && oManager.oEventLogManager != null)
                        {
                            oManager.oEventLogManager.LogEntry(sLog);
                        }
                    }
                }

                // The list is returned before the finally block disposes ds and dt; the domain
                // objects were built from copied values, so the disposal does not affect them.
                return lDomains;
            }

            catch (Exception exc)
            {
                if (oDB != null) oDB.Dispose();
                throw new Exception("An unexpected error occurred to save while trying to get the data from the DB.\r\n" + exc.Message);
            }
            finally
            {
                // Runs on success and on failure. ds stays null if the query itself failed, which
                // the null checks allow for.
                if (ds != null) ds.Dispose();
                if (dt != null) dt.Dispose();
            }
            
        }
        /// <summary>
        /// Loads domains that are not selected, with no credentials, by using the four-argument
        /// sxDSMDomain constructor.
        /// </summary>
        public static List<sxDSMDomain> GetUnSelectedDomainsFromDB(sxDSMManager oManager)
        {
            bool bLogVerbose = oManager.oEventLogManager != null && oManager.oEventLogManager.bIsVerbose;

            List<sxDSMDomain> lDomains;

            sxDBAccess oDB = null;
            DataSet ds = null;
            DataTable dt = null;
            try
            {
                lDomains = new List<sxDSMDomain>();

                //verify that we have domains
                if (lDomains.Count == 0)
                {
                    if (bLogVerbose)
                    {
                        sxDSMEventLogManager.WriteLog(e_InfoMessages.WARNING_no_domains_found.GetHashCode(), sxDSMEventLogManager.e_EvntLevels.WARNING,
                            "Class: " + MethodBase.GetCurrentMethod().ReflectedType.FullName,
                            "Function: " + MethodBase.GetCurrentMethod().ToString()
                            );

                        sxDSMEventLogManager.WriteLog("Trying to execute stored procedure: usp_GetSelectedDomains...");
                    }
                }//END: verify that we have domains

                using (oDB = new sxDBAccess(oManager.oSEncryptor.Decrypt(oManager.sConnectionString), eDBType.SQLServer))
                {
                    ds = oDB.GetDataSet("usp_GetUnSelectedDomains", null, CommandType.StoredProcedure);
                }

                dt = ds.Tables[0];

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    if (bLogVerbose && oManager.oEventLogManager != null)
                    {
                        oManager.oEventLogManager.LogEntry("Start reading data from tblDomains dataTable in loop.");
                    }
                    // Unselected domains are never impersonated, and no user name, password, LDAP
                    // filter or last error is read for them.
                    bool bSelected = false;
                    string sDomainName = Convert.ToString(dt.Rows[i]["DomainName"]);
                    bool bImpersonated = false;

                    if (bLogVerbose && oManager.oEventLogManager != null)
                    {
                        oManager.oEventLogManager.LogEntry(string.Format("Creating domain object of: {0}.", sDomainName));
                    }

                    try
                    {
                        sxDSMDomain oDom = new sxDSMDomain(oManager, sDomainName, bSelected, bImpersonated);
                        // List.Contains compares with sxDSMDomain's Equals, so whether repeated
                        // domain names are dropped depends on how that type defines equality.
                        if (!lDomains.Contains(oDom))
                        {
                            lDomains.Add(oDom);

                            if (bLogVerbose && oManager.oEventLogManager != null)
                            {
                                oManager.oEventLogManager.LogEntry(sDomainName + " succesfully added to domainList");
                            }
                        }

                    }

                    catch (Exception ex)
                    {
                        // As in the selected loader, a domain that fails to construct is skipped,
                        // and the failure is logged only in verbose mode.
                        if (bLogVerbose && oManager.oEventLogManager != null)
                        {
                            oManager.oEventLogManager.LogEntry(sDomainName + " failed to add domain to domainList" + Environment.NewLine + ex.Message);
                        }
                    }
                }

                return lDomains;
            }

            catch (Exception exc)
            {
                if (oDB != null) oDB.Dispose();
                throw new Exception("An unexpected error occurred while trying to get the data from the DB.\r\n" + exc.Message);
            }
            finally
            {
                if (ds != null) ds.Dispose();
                if (dt != null) dt.Dispose();
            }
            
        }

        /// <summary>
        /// Runs usp_CopyDomainsTempToDomains with no parameters, so whatever the temp domain table
        /// holds when this is called is what gets copied.
        /// </summary>
        public static void CopyTblDomains(string sConnectionString)
        {
            sxDBAccess oDB = null;

            try
            {
                using (oDB = new sxDBAccess(sConnectionString, eDBType.SQLServer))
                {
                    oDB.ExecSPNonQuery("usp_CopyDomainsTempToDomains", null);
                }

            }
            catch (Exception exc)
            {
                if (oDB != null) oDB.Dispose();
                throw new Exception("An unexpected error occurred while trying to copy tblDomains." + Environment.NewLine + exc.Message);
            }
        }

        /// <summary>
        /// Writes one domain row into the temp domain table, with the password encrypted by the
        /// manager's encryptor before it is stored.
        /// </summary>
        public static void SetDomainsTemp(sxDSMManager oManager, string sDomainName, bool bSelected, string sUserName, string sPassword, bool bImpersonated)
        {
            sxDBAccess oDB = null;

            try
            {
                string sDomain;
                string sUser;

                // A null domain name is sent as an empty string, so the procedure never receives a
                // null parameter for it.
                if (string.IsNullOrEmpty(sDomainName))
                {
                    sDomain = string.Empty;
                }
                else
                {
                    sDomain = sDomainName;
                }

                // A null user name is normalized to an empty string in the same way.
                if (string.IsNullOrEmpty(sUserName))
                {
                    sUser = string.Empty;
                }
                else
                {
                    sUser = sUserName;
                }


                // The password is encrypted before it is sent, and a null result becomes an empty
                // string. The loaders above decrypt it again when they read the row back.
                string sEncryptedPassword = oManager.oSEncryptor.Encrypt(sPassword);
                if (sEncryptedPassword == null)
                {
                    sEncryptedPassword = string.Empty;
                }

                // The string parameters are sized 50, so a domain name, a user name or an
                // encrypted password longer than that is bounded by the parameter size.
                List<DbParameter> lParameters = new List<DbParameter>();

                lParameters.Add(sxDBAccess.CreateParam(eDBType.SQLServer, "@DomainName", eDBFieldType.String, 50, ParameterDirection.Input, sDomain));
                lParameters.Add(sxDBAccess.CreateParam(eDBType.SQLServer, "@userName", eDBFieldType.String, 50, ParameterDirection.Input, sUser));
                lParameters.Add(sxDBAccess.CreateParam(eDBType.SQLServer, "@Selected", eDBFieldType.Boolean, ParameterDirection.Input, bSelected));
                lParameters.Add(sxDBAccess.CreateParam(eDBType.SQLServer, "@password", eDBFieldType.String, 50, ParameterDirection.Input, sEncryptedPassword));
                lParameters.Add(sxDBAccess.CreateParam(eDBType.SQLServer, "@impersonated", eDBFieldType.Boolean, ParameterDirection.Input, bImpersonated));

                // The stored connection string is decrypted for the connection, the same way the
                // loaders do it.
                using (oDB = new sxDBAccess(oManager.oSEncryptor.Decrypt(oManager.sConnectionString), eDBType.SQLServer))
                {
                    oDB.ExecSPNonQuery("usp_SetDomainsTemp", lParameters);
                }
            }
            catch (SqlException exc)
            {
                // Only SqlException is rewrapped; failures in the encryptor or the parameters
                // reach the caller unchanged.
                if (oDB != null) oDB.Dispose();
                throw new Exception("An error occurred while trying to execute the sp: usp_SetDomainsTemp" + Environment.NewLine + exc.Message);
            }
        }

        /// <summary>
        /// Sets one named value in the live settings table. A null value is sent as an empty
        /// string, and the value parameter is sized 50.
        /// </summary>
        public static void SetValueOnSettings(string sConnectionString, string sParam, string sValue)
        {
            sxDBAccess oDB = null;

            try
            {
                List<DbParameter> lParam = new List<DbParameter>();

                // Turning null into empty means a later GetValueFromSettings for this name returns
                // an empty string.
                if (sValue == null) sValue = string.Empty;

                lParam.Add(sxDBAccess.CreateParam(eDBType.SQLServer, "@ParamName", eDBFieldType.String, 50, ParameterDirection.Input, sParam));
                lParam.Add(sxDBAccess.CreateParam(eDBType.SQLServer, "@paramValue", eDBFieldType.String, 50, ParameterDirection.Input, sValue));

                using (oDB = new sxDBAccess(sConnectionString, eDBType.SQLServer))
                {
                    oDB.ExecSPNonQuery("usp_SetSettings", lParam);
                }
            }
            catch (SqlException exc)
            {
                if (oDB != null) oDB.Dispose();
                throw new Exception("An error occurred while trying to execute the SP: usp_SetSettings" + Environment.NewLine + exc.Message);
            }
        }

        /// <summary>
        /// Temp-table counterpart of SetValueOnSettings, with the same null-to-empty rule and the
        /// same size of 50 for the value.
        /// </summary>
        public static void SetValueOnSettingsTemp(string sConnectionString, string sParam, string sValue)
        {
            sxDBAccess oDB = null;

            try
            {
                List<DbParameter> lParams = new List<DbParameter>();
                // The name parameter is added before the value is normalized, but parameter order
                // does not affect the result because both are named.
                lParams.Add(sxDBAccess.CreateParam(eDBType.SQLServer, "@ParamName", eDBFieldType.String, 50, ParameterDirection.Input, sParam));

                if (sValue == null) sValue = string.Empty;
                lParams.Add(sxDBAccess.CreateParam(eDBType.SQLServer, "@ParamValue", eDBFieldType.String, 50, ParameterDirection.Input, sValue));

                using (oDB = new sxDBAccess(sConnectionString, eDBType.SQLServer))
                {
                    oDB.ExecSPNonQuery("usp_SetSettingsTemp", lParams);
                }
            }
            catch (SqlException exc)
            {
                if (oDB != null) oDB.Dispose();
                throw new Exception("An error occurred while trying to execute the SP: usp_SetSettingsTemp" + Environment.NewLine + exc.Message);
            }
        }

        /// <summary>
        /// Creates the database if it is missing, then runs every table script, stored procedure
        /// script and the symmetric key script, and seeds the default intervals and settings. Any
        /// failure drops the database if this call created it, and rethrows the message.
        /// </summary>
        public static void CreateDB(sxDSMManager oManager)
        {
            sxDBAccess oDB = null;
            // Works on the decrypted connection string; the same plain text is used for the
            // database connection and for the server-level one derived from it.
            string sConnectionString = oManager.oSEncryptor.Decrypt(oManager.sConnectionString);
            // Removes the exact text "Database=<name>;" so the connection lands on the server
            // rather than the database. The match is case-sensitive and needs the trailing
            // semicolon; if that text is not present, sServer is the full connection string.
            string sServer = sConnectionString.Replace(string.Format("Database={0};", Resources.DataBaseName), string.Empty);
            bool bCreated = false;

            try
            {
                using (oDB = new sxDBAccess(sServer,eDBType.SQLServer))
                {
                    // The database is created only when it is missing, and bCreated records that
                    // this call created it.
                    if (!oDB.IsExists(Resources.DataBaseName))
                    {
                        oDB.ExecTextCommand(Resources.dbScriptCreateDB);
                        bCreated = true;
                    }
                }

                // The second connection targets the database itself. Tables are scripted before
                // the stored procedures, and the procedures before the key and the seed data.
                using (oDB = new sxDBAccess(sConnectionString, eDBType.SQLServer))
                {
                    // Table scripts run first, so the procedures created next can refer to them.
                    oDB.ExecTextCommand(Resources.dbScriptTblDomains);
                    oDB.ExecTextCommand(Resources.dbScriptTblMachine);
                    oDB.ExecTextCommand(Resources.dbScriptTblSettings);
                    oDB.ExecTextCommand(Resources.dbScriptTblSettingsTemp);
                    oDB.ExecTextCommand(Resources.dbScriptTblDomainsTemp);

                    // The stored procedure scripts run one after another on the same connection;
                    // if any of them throws, the rest are not run and the catch below takes over.
                    oDB.ExecTextCommand(Resources.dbScriptSPAddDomainTempEnc);
                    oDB.ExecTextCommand(Resources.dbScriptSPAddToSettingsEnc);
                    oDB.ExecTextCommand(Resources.dbScriptSPAddToSettingsTempEnc);
                    oDB.ExecTextCommand(Resources.dbScriptSPCopyDomainsTempToDomainsEnc);
                    oDB.ExecTextCommand(Resources.dbScriptSPCopyTempToTblSettingsEnc);
                    oDB.ExecTextCommand(Resources.dbScriptSPCopyTblSettingsToTempEnc);
                    oDB.ExecTextCommand(Resources.dbScriptSPClearTblSettingsEnc);
                    oDB.ExecTextCommand(Resources.dbScriptSPClearDomainsEnc);
                    oDB.ExecTextCommand(Resources.dbScriptSPClearDomainsTempEnc);
                    oDB.ExecTextCommand(Resources.dbScriptSPClearIntervalsTempEnc);
                    oDB.ExecTextCommand(Resources.dbScriptSPClearComputersEnc);
                    oDB.ExecTextCommand(Resources.dbScriptSPDeleteSettingsTempEnc);
                    oDB.ExecTextCommand(Resources.dbScriptSPGetDuplicatedEnc);
                    oDB.ExecTextCommand(Resources.dbScriptSPGetSelectedDomainsEnc);
                    oDB.ExecTextCommand(Resources.dbScriptSPCountMachinesEnc);
                    oDB.ExecTextCommand(Resources.dbScriptSPDeleteMachineEnc);
                    oDB.ExecTextCommand(Resources.dbScriptSPGetUnselectedDomainsEnc);
                    oDB.ExecTextCommand(Resources.dbScriptSPResetDBEnc);
                    oDB.ExecTextCommand(Resources.dbScriptSPSelectDomainsTempEnc);
                    oDB.ExecTextCommand(Resources.dbScriptSPSelectMachinesEnc);
                    oDB.ExecTextCommand(Resources.dbScriptSPSetDomainsTempEnc);
                    oDB.ExecTextCommand(Resources.dbScriptSPSetMachineEnc);
                    oDB.ExecTextCommand(Resources.dbScriptSpSetIntervalTempEnc);
                    oDB.ExecTextCommand(Resources.dbScriptSPSetIntervalEnc);
                    oDB.ExecTextCommand(Resources.dbScriptSPSelectDomainsEnc);
                    oDB.ExecTextCommand(Resources.dbScriptSPSetDefaultIntervalsEnc);
                    oDB.ExecTextCommand(Resources.dbScriptSPSetSettingsEnc);
                    oDB.ExecTextCommand(Resources.dbScriptSPSetSettingsTempEnc);
                    oDB.ExecTextCommand(Resources.dbScriptSPSelectFromSettingsTempEnc);
                    oDB.ExecTextCommand(Resources.dbScriptSPSelectFromSettingsEnc);
                    oDB.ExecTextCommand(Resources.dbScriptSPUpdateDomainsTempEnc);
                    oDB.ExecTextCommand(Resources.dbScriptSPSelectOneDomainEnc);
                    oDB.ExecTextCommand(Resources.dbScriptSPSetDefaultArgsForSettingsEnc);

                    // Creates the symmetric key in the new database; its password comes from an
                    // encrypted resource that is decrypted on the spot. The open-key commands used
                    // by the machine methods need this key.
                    oDB.ExecTextCommand(string.Format(Resources.dbCreateSymmetricKey, Resources.DataBaseName, Resources.sSymmetricKeyName, Resources.sAlgorithmName, oManager.oSEncryptor.Decrypt(Resources.sPasswordForSymmetricKey)));
                    // Seeds the temp interval table with two default intervals from the settings.
                    // SetIntervalTemp opens its own connections, so it needs the procedures
                    // created just above.
                    SetIntervalTemp(sConnectionString, Settings.Default.DefaultInterval1.ToString(), Settings.Default.DefaultInterval2.ToString());
                    // Seeds default settings through a procedure created earlier in this method,
                    // so this call has to stay after the procedure scripts.
                    ExecSPNonQuery(sConnectionString, "usp_SetDefaultArgsForSettings",null);
                }

            }
            catch (Exception exc)
            {
                // DropDB opens a separate server-level connection, so the database connection is
                // disposed first.
                if (oDB != null) oDB.Dispose();

                // Rolls back a half-built install: only a database this call created is dropped,
                // through the server connection, so a database that already held data is kept.
                if (bCreated) DropDB(sServer);
                
                // Only the message text is kept. If DropDB itself throws, that error replaces this
                // one.
                throw new Exception(exc.Message);
            }
        }

        /// <summary>
        /// Returns whatever sxDBAccess.TestConnection reports; an exception while opening or
        /// testing is rewrapped with the connection string included in the message.
        /// </summary>
        public static bool TestConnection(string sConnectionString)
        {
            sxDBAccess oDB = null;

            try
            {
                using (oDB = new sxDBAccess(sConnectionString, eDBType.SQLServer))
                {
                    return oDB.TestConnection();
                }
            }
            catch (Exception exc)
            {
                if (oDB != null) oDB.Dispose();
                throw new Exception(string.Format("An unexpected error occurred while trying to Test the connection connection string: {0}", sConnectionString) + Environment.NewLine + exc.Message);
            }
        }

        /// <summary>
        /// Runs a stored procedure with no result on its own connection. lParams may be null, as
        /// several callers in this class pass.
        /// </summary>
        public static void ExecSPNonQuery(string sConnectionString, string sSPName, List<DbParameter> lParams)
        {
            sxDBAccess oDB = null;

            try
            {
                using (oDB = new sxDBAccess(sConnectionString, eDBType.SQLServer))
                {
                    oDB.ExecSPNonQuery(sSPName, lParams);
                }
            }
            catch (Exception exc)
            {
                // The procedure name and the original message are joined with no separator between
                // them, and the original exception is not attached.
                throw new Exception(string.Format("An unexpected error occurred while trying to execute the stored procudre {0}.", sSPName) + exc.Message);
            }
        }

        /// <summary>
        /// Overload that returns the value of oRetParam after the procedure runs. oRetParam has to
        /// be one of the parameters in lParams for a value to come back.
        /// </summary>
        public static object ExecSPNonQuery(string sConnectionString, string sSPName, List<DbParameter> lParams, DbParameter oRetParam)
        {
            sxDBAccess oDB = null;

            try
            {
                using (oDB = new sxDBAccess(sConnectionString, eDBType.SQLServer))
                {
                    return oDB.ExecSPNonQuery(sSPName, lParams, oRetParam);
                }
            }
            catch (Exception exc)
            {
                throw new Exception(string.Format("An unexpected error occurred while trying to execute the stored procudre {0}.", sSPName) + exc.Message);
            }
        }

        /// <summary>
        /// Runs a stored procedure inside a transaction with the symmetric key open, for procedures
        /// that encrypt or decrypt data with that key.
        /// </summary>
        public static void ExecEncryptNonQuery(sxDSMManager oManager, string sSPName, List<DbParameter> lParams)
        {
            sxDBAccess oDB = null;

            try
            {
                using (oDB = new sxDBAccess(oManager.oSEncryptor.Decrypt(oManager.sConnectionString), eDBType.SQLServer))
                {
                    // The open-key command, the procedure and the close-key command all run on one
                    // connection and one transaction, so the procedure sees the key as open.
                    oDB.BeginTransaction();

                    // The key password is decrypted from resources for each call and placed into
                    // the command text by string formatting.
                    oDB.ExecTextCommand(string.Format(Resources.dbOpenSymmetricKey, Resources.sSymmetricKeyName, oManager.oSEncryptor.Decrypt(Resources.sPasswordForSymmetricKey)));
                    oDB.ExecSPNonQuery(sSPName, lParams);
                    oDB.ExecTextCommand(string.Format(Resources.dbCloseSymmetricKey, Resources.sSymmetricKeyName));

                    // Commit is reached only if all three commands succeed; a failure skips it and
                    // goes to the catch blocks.
                    oDB.CommitTransaction();
                }

            }
            catch (SqlException exc1)
            {
                // Both catch blocks keep the original exception as the inner exception, unlike
                // most methods in this class.
                throw new Exception(string.Format("An unexpected error occurred while trying to execute the stored procedure {0}.", sSPName), exc1);
            }
            catch (Exception exc2)
            {
                throw new Exception(string.Format("An unexpected error occurred while trying to execute the stored procedure {0}.", sSPName), exc2);
            }
        }

        /// <summary>
        /// Asks usp_CountMachines for the total and duplicate machine counts through two output
        /// parameters, and stores the result in _oMachineCounter for the list methods.
        /// </summary>
        public static sxDSMMachineCounter GetMachineCounter(sxDSMManager oManager)
        {

            SqlConnection oConn = null;
            SqlCommand oCMD = null;
            int numMachines;
            int numDups;
            try
            {
                // Uses SqlConnection and SqlCommand directly rather than sxDBAccess, so the output
                // values can be read from the command's parameters.
                using (oConn = new SqlConnection(oManager.oSEncryptor.Decrypt(oManager.sConnectionString)))
                {
                    using (oCMD = new SqlCommand("usp_CountMachines", oConn))
                    {
                        oConn.Open();
                        oCMD.CommandType = CommandType.StoredProcedure;

                        DbParameter oParam1 = sxDBAccess.CreateParam(eDBType.SQLServer,"@SymmetricKeyName", eDBFieldType.String, 50, ParameterDirection.Input, Resources.sSymmetricKeyName);
                        DbParameter oParam2 = sxDBAccess.CreateParam(eDBType.SQLServer,"@NumOfTotalMachines", eDBFieldType.Int, ParameterDirection.Output, null);
                        DbParameter oParam3 = sxDBAccess.CreateParam(eDBType.SQLServer,"@NumOfDuplicated", eDBFieldType.Int, ParameterDirection.Output, null);

                        // The parameters are added in the order 1, 3, 2; with a stored procedure
                        // command they are matched by name, and the values are read back by name
                        // below.
                        oCMD.Parameters.Add(oParam1);
                        oCMD.Parameters.Add(oParam3);
                        oCMD.Parameters.Add(oParam2);

                        oCMD.ExecuteNonQuery();
                        // Convert.ToInt32 turns a DBNull output into an exception, so a procedure
                        // that leaves a count unset ends in the generic catch.
                        numMachines = Convert.ToInt32(oCMD.Parameters["@NumOfTotalMachines"].Value);
                        numDups = Convert.ToInt32(oCMD.Parameters["@NumOfDuplicated"].Value);

                        oConn.Close();
                    }
                }
                // The counter is replaced only after both values were read, so a failed call
                // leaves the previous counter in place.
                _oMachineCounter = new sxDSMMachineCounter(numMachines, numDups);
                return _oMachineCounter;
            }
            catch (SqlException exc1)
            {
                // Closes and disposes whatever was created before the failure; both catch blocks
                // do the same cleanup and differ only in the exception type they catch.
                if (oConn != null && oConn.State != ConnectionState.Closed) oConn.Close();
                if (oConn != null) oConn.Dispose();
                if (oCMD != null) oCMD.Dispose();

                throw new Exception("An unexpected error occurred while trying to count the machines." + Environment.NewLine + exc1.Message);
            }
            catch (Exception exc2)
            {
                if (oConn != null && oConn.State != ConnectionState.Closed) oConn.Close();
                if (oConn != null) oConn.Dispose();
                if (oCMD != null) oCMD.Dispose();

                throw new Exception("An unexpected error occurred while trying to count the machines." + Environment.NewLine + exc2.Message);
            }
        }

        /// <summary>
        /// Loads the machine list in one transaction with the symmetric key open, capped at the
        /// licensed count, or at the evaluation limit when there is no license.
        /// </summary>
        public static sxDSMMachineList GetAllMachinesDS(sxDSMManager oManager)
        {
            SqlConnection oConn = null;
            SqlCommand oSelectCmd = null;
            SqlCommand oOpenKeyCmd = null;
            SqlCommand oCloseKeyCmd = null;
            int iTopAmount = 0;
            SqlDataAdapter adpInstance = null;
            // This runs before the try, so a missing license object or an evaluation limit that is
            // not a number surfaces unwrapped.
            if (oManager.bIsLicensed)
            {
                iTopAmount = oManager.oProductLicense.oLicenseData.iNumOfLicenses;
            }
            else
            {
                iTopAmount = Convert.ToInt32(Resources.iMaxMachinesToShowEval);
            }
            // Created before the try so the catch blocks can dispose it when the load fails.
            DataSet ds = new DataSet();
            try
            {

                using (oConn = new SqlConnection(oManager.oSEncryptor.Decrypt(oManager.sConnectionString)))
                {
                    using (oSelectCmd = new SqlCommand("usp_SelectMachines", oConn))
                    {
                        // Both key commands are built from resource templates; the open command
                        // carries the decrypted key password.
                        string sSQLText1 = string.Format(Resources.dbOpenSymmetricKey, Resources.sSymmetricKeyName,oManager.oSEncryptor.Decrypt(Resources.sPasswordForSymmetricKey));
                        string sSQLText2 = string.Format(Resources.dbCloseSymmetricKey, Resources.sSymmetricKeyName);

                        using (oOpenKeyCmd = new SqlCommand(sSQLText1, oConn))
                        {
                            using (oCloseKeyCmd = new SqlCommand(sSQLText2, oConn))
                            {

                                oOpenKeyCmd.CommandType = CommandType.Text;
                                oSelectCmd.CommandType = CommandType.StoredProcedure;
                                oCloseKeyCmd.CommandType = CommandType.Text;

                                DbParameter oParam1 = sxDBAccess.CreateParam(eDBType.SQLServer,"@SymmetricKeyName", eDBFieldType.String, 50, ParameterDirection.Input, Resources.sSymmetricKeyName);
                                DbParameter oParam2 = sxDBAccess.CreateParam(eDBType.SQLServer,"@Top", eDBFieldType.Int, ParameterDirection.Input, iTopAmount);

                                oSelectCmd.Parameters.Add(oParam1);
                                oSelectCmd.Parameters.Add(oParam2);

                                // The adapter wraps the select command, which already carries its
                                // transaction by the time Fill runs.
                                adpInstance = new SqlDataAdapter(oSelectCmd);

                                // The connection is opened before Fill, so Fill uses it as it is
                                // and leaves it open for the close-key command.
                                oConn.Open();
                                // The key is opened for the session, so the open, the select and
                                // the close must share this connection, and all three commands are
                                // enlisted in one transaction.
                                SqlTransaction transaction = oConn.BeginTransaction();
                                oOpenKeyCmd.Transaction = transaction;
                                oSelectCmd.Transaction = transaction;
                                oCloseKeyCmd.Transaction = transaction;

                                // Order matters: the key must be open while usp_SelectMachines
                                // runs, and it is closed only after the rows are in ds.
                                oOpenKeyCmd.ExecuteNonQuery();
                                adpInstance.Fill(ds);
                                oCloseKeyCmd.ExecuteNonQuery();

                                transaction.Commit();
                                
                                oConn.Close();
                            }
                        }
                             
                    }
                }
                
                // The total passed on comes from the last GetMachineCounter call, not from the
                // rows just loaded, so the counter has to be fresh first.
                sxDSMMachineList oMachLst = new sxDSMMachineList(oManager, ds, _oMachineCounter.iNumOfTotalMachines);
                return oMachLst;

            }
            catch (SqlException exc1)
            {
                // Cleanup is the same in both catches: the connection is closed only if it is
                // open, and every command, the adapter and the DataSet are disposed when present.
                if (oConn != null)
                {
                    if (oConn.State == ConnectionState.Open) oConn.Close();
                    oConn.Dispose();
                }
                if (oOpenKeyCmd != null) oOpenKeyCmd.Dispose();
                if (oCloseKeyCmd != null) oCloseKeyCmd.Dispose();
                if (oSelectCmd != null) oSelectCmd.Dispose();
                if (adpInstance != null) adpInstance.Dispose();
                if (ds != null) ds.Dispose();
                throw new Exception("An unexpected error occurred while trying to Create machineDS object" + Environment.NewLine + exc1.Message);
            }
            catch (Exception exc2)
            {
                if (oConn != null)
                {
                    if (oConn.State == ConnectionState.Open) oConn.Close();
                    oConn.Dispose();
                }
                if (oOpenKeyCmd != null) oOpenKeyCmd.Dispose();
                if (oCloseKeyCmd != null) oCloseKeyCmd.Dispose();
                if (oSelectCmd != null) oSelectCmd.Dispose();
                if (adpInstance != null) adpInstance.Dispose();
                if (ds != null) ds.Dispose();
                throw new Exception("An unexpected error occurred while trying to Create machineDS object" + Environment.NewLine + exc2.Message);
            }
            finally
            {
                // The adapter is disposed here on every path, success included.
                if (adpInstance != null) adpInstance.Dispose();
            }
        }

        /// <summary>
        /// Loads duplicated machines in one key-open transaction. The row cap scales the license
        /// count by the share of duplicates found in the last GetMachineCounter call.
        /// </summary>
        public static sxDSMMachineList GetDuplicatedMachinesDS(sxDSMManager oManager)
        {   
            SqlConnection oConn = null;
            SqlCommand oOpenKeyCmd = null;
            SqlCommand oSelectCmd = null;
            SqlCommand oCloseKeyCmd = null;
            SqlDataAdapter adpInstance = null;
            int iTopAmount = 0;
            DataSet ds = new DataSet();

            try
            {
                #region getTotalDuplicated Amount
                if (oManager.bIsLicensed)
                {
                    // With no duplicates counted, the cap is 0, so the procedure is asked for no
                    // rows.
                    if (_oMachineCounter.iNumOfDuplicatedMachines != 0)
                    {
                        try
                        {
                            // The cap is duplicates divided by the total, then multiplied by the
                            // license count. For example, 20 duplicates among 200 machines with 50
                            // licenses gives 20/200*50 = 5, and 7 among 30 with 10 licenses gives
                            // 2.33, which rounds to 2.
                            iTopAmount = Convert.ToInt32((Convert.ToDouble(_oMachineCounter.iNumOfDuplicatedMachines / (Convert.ToDouble(_oMachineCounter.iNumOfTotalMachines)) * oManager.oProductLicense.oLicenseData.iNumOfLicenses)));
                        }
                        catch
                        {
                            // If the total is 0 while duplicates are not, the division gives
                            // infinity, Convert.ToInt32 overflows, and the cap becomes
                            // int.MaxValue.
                            iTopAmount = int.MaxValue;
                        }

                    }
                    else
                    {
                        iTopAmount = 0;
                    }
                    
                }
                else
                {
                    // Without a license the cap is the evaluation limit from resources, whatever
                    // the counts are.
                    iTopAmount = Convert.ToInt32(Resources.iMaxDuplicatedToShowEval);
                }
                #endregion

                // The same single-connection, single-transaction pattern as GetAllMachinesDS,
                // because the symmetric key is open only within this session.
                using (oConn = new SqlConnection(oManager.oSEncryptor.Decrypt(oManager.sConnectionString)))
                {
                    string sSQLText1 = string.Format(Resources.dbOpenSymmetricKey, Resources.sSymmetricKeyName,oManager.oSEncryptor.Decrypt(Resources.sPasswordForSymmetricKey));
                    string sSQLText2 = string.Format(Resources.dbCloseSymmetricKey, Resources.sSymmetricKeyName);

                    using (oOpenKeyCmd = new SqlCommand(sSQLText1, oConn))
                    {
                        using (oSelectCmd = new SqlCommand("usp_GetDuplicated", oConn))
                        {
                            using (oCloseKeyCmd = new SqlCommand(sSQLText2, oConn))
                            {

                                oOpenKeyCmd.CommandType = CommandType.Text;
                                oSelectCmd.CommandType = CommandType.StoredProcedure;
                                oCloseKeyCmd.CommandType = CommandType.Text;

                                // @NumOfDuplicated is declared as an output here, but the count
                                // used below comes from the stored counter, not from this
                                // parameter.
                                DbParameter oParam1 = sxDBAccess.CreateParam(eDBType.SQLServer,"@Top", eDBFieldType.Int, ParameterDirection.Input, iTopAmount);
                                DbParameter oParam2 = sxDBAccess.CreateParam(eDBType.SQLServer,"@SymmetricKeyName", eDBFieldType.String, 50, ParameterDirection.Input, Resources.sSymmetricKeyName);
                                DbParameter oParam3 = sxDBAccess.CreateParam(eDBType.SQLServer,"@NumOfDuplicated", eDBFieldType.Int, ParameterDirection.Output, null);

                                oSelectCmd.Parameters.Add(oParam1);
                                oSelectCmd.Parameters.Add(oParam2);
                                oSelectCmd.Parameters.Add(oParam3);

                                oConn.Open();
                                SqlTransaction transaction = oConn.BeginTransaction();
                                oOpenKeyCmd.Transaction = transaction;
                                oSelectCmd.Transaction = transaction;
                                oCloseKeyCmd.Transaction = transaction;

                                oOpenKeyCmd.ExecuteNonQuery();
                                // Here the adapter is created after the key is opened, on a
                                // command that already has the connection open and the transaction
                                // set.
                                adpInstance = new SqlDataAdapter(oSelectCmd);
                                adpInstance.Fill(ds);
                                oCloseKeyCmd.ExecuteNonQuery();

                                transaction.Commit();

                                oConn.Close();
                            }
                        }
                    }
                }
                // The list is given the duplicate count from _oMachineCounter, so
                // GetMachineCounter must have run before this call.
                sxDSMMachineList oMachLst = new sxDSMMachineList(oManager, ds, _oMachineCounter.iNumOfDuplicatedMachines);
                return oMachLst;

            }
            catch (SqlException exc1)
            {
                if (oConn != null)
                {
                    if (oConn.State == ConnectionState.Open) oConn.Close();
                    oConn.Dispose();
                }
                if (oOpenKeyCmd != null) oOpenKeyCmd.Dispose();
                if (oCloseKeyCmd != null) oCloseKeyCmd.Dispose();
                if (oSelectCmd != null) oSelectCmd.Dispose();
                if (adpInstance != null) adpInstance.Dispose();
                if (ds != null) ds.Dispose();
                throw new Exception("An unexpected error occurred while trying to Create machineDS object" + Environment.NewLine + exc1.Message);
            }
            catch (Exception exc2)
            {
                if (oConn != null)
                {
                    if (oConn.State == ConnectionState.Open) oConn.Close();
                    oConn.Dispose();
                }
                if (oOpenKeyCmd != null) oOpenKeyCmd.Dispose();
                if (oCloseKeyCmd != null) oCloseKeyCmd.Dispose();
                if (oSelectCmd != null) oSelectCmd.Dispose();
                if (adpInstance != null) adpInstance.Dispose();
                if (ds != null) ds.Dispose();
                throw new Exception("An unexpected error occurred while trying to Create machineDS object" + Environment.NewLine + exc2.Message);
            }
            finally
            {
                if (adpInstance != null) adpInstance.Dispose();
            }
             
        }

        /// <summary>
        /// Returns the LDAP filter for computer searches. It reads the value from the registry,
        /// falls back to a built-in default, and makes sure the critical-system-object exclusion is
        /// present.
        /// </summary>
        private static string GetLDAPFilterFromRegistry()
        {
            string sToReturn = string.Empty;
            // Uses its own hard-coded registry path rather than Resources.RegistryRoot.
            string RegistryRoot = "SOFTWARE\\CalnoRix\\DuplicateSidsMonitor";

            try
            {
                RegistryKey regKey = Registry.LocalMachine.CreateSubKey(RegistryRoot);
                // If the LDAPFilter value is absent, the default filter string shown here is
                // returned in its place.
                sToReturn = Convert.ToString(sxRegFunctions.GetRegValueWithDefault(regKey, "LDAPFilter", "(&(objectclass=computer)(!IsCriticalSystemObject=TRUE)(!userAccountControl:1.2.840.113556.1.4.803:=2))", RegistryValueKind.String));
                regKey.Close();

                // The check ignores case. For example, a stored "(objectclass=computer)" becomes
                // "(&(!IsCriticalSystemObject=TRUE)(objectclass=computer))", while a filter that
                // already has the term is kept as it is.
                if (!sToReturn.ToLower().Contains("!IsCriticalSystemObject=TRUE".ToLower()))
                {
                    sToReturn = "(&(!IsCriticalSystemObject=TRUE)" + sToReturn + ")";
                }
            }

            catch (Exception exc)
            {
                throw new Exception("Failed to get LDAPFilter value from registry" + Environment.NewLine + "Error Occured: " + exc.Message);
            }

            return sToReturn;
        }

        /// <summary>
        /// Runs the drop script over the connection it is given; CreateDB passes the server-level
        /// string, because a database cannot be dropped while connected to it.
        /// </summary>
        private static void DropDB(string sConnectionString)
        {
            sxDBAccess oDB = null;

            try
            {
                using (oDB = new sxDBAccess(sConnectionString, eDBType.SQLServer))
                {
                    // The drop script comes from resources and takes no parameters, so it acts on
                    // the database named in that script.
                    oDB.ExecTextCommand(Resources.dbScriptDropDB);
                }
            }
            catch (Exception exc)
            {
                if (oDB != null) oDB.Dispose();
                throw new Exception(exc.Message);
            }
        }

        /// <summary>
        /// Deletes one machine row by domain and machine name through usp_DeleteMachine; the
        /// symmetric key name is passed to the procedure as a parameter.
        /// </summary>
        internal static void DeleteMachine(string sDomainName, string sComputerName, sxDSMManager oManager)
        {
            SqlConnection oConn = null;
            SqlCommand oCMD = null;

            try
            {
                using (oConn = new SqlConnection(oManager.oSEncryptor.Decrypt(oManager.sConnectionString)))
                {
                    using (oCMD = new SqlCommand("usp_DeleteMachine", oConn))
                    {
                        oConn.Open();
                        oCMD.CommandType = CommandType.StoredProcedure;

                        // The domain and machine name parameters are sized 70, larger than the 50
                        // used for domain names in SetDomainsTemp.
                        DbParameter oParam1 = sxDBAccess.CreateParam(eDBType.SQLServer,"@SymmetricKeyName", eDBFieldType.String, 50, ParameterDirection.Input, Resources.sSymmetricKeyName);
                        DbParameter oParam2 = sxDBAccess.CreateParam(eDBType.SQLServer,"@DomainName", eDBFieldType.String, 70, ParameterDirection.Input, sDomainName);
                        DbParameter oParam3 = sxDBAccess.CreateParam(eDBType.SQLServer,"@MachineName", eDBFieldType.String, 70, ParameterDirection.Input, sComputerName);

                        oCMD.Parameters.Add(oParam1);
                        oCMD.Parameters.Add(oParam2);
                        oCMD.Parameters.Add(oParam3);

                        // The command is executed without opening the key first, so any key
                        // handling is left to usp_DeleteMachine.
                        oCMD.ExecuteNonQuery();

                        oConn.Close();
                    }
                }
            }
            catch (SqlException exc1)
            {
                if (oConn != null && oConn.State != ConnectionState.Closed) oConn.Close();
                if (oConn != null) oConn.Dispose();
                if (oCMD != null) oCMD.Dispose();

                // The message names the machine as domain\machine, for example "CORP\PC01", so the
                // failing row can be identified from the text alone.
                throw new Exception("An unexpected error occurred while delete '" + sDomainName + "\\" + sComputerName + "' machine from Machines table." + Environment.NewLine + exc1.Message);
            }
            catch (Exception exc2)
            {
                if (oConn != null && oConn.State != ConnectionState.Closed) oConn.Close();
                if (oConn != null) oConn.Dispose();
                if (oCMD != null) oCMD.Dispose();
                throw new Exception("An unexpected error occurred while delete '" + sDomainName + "\\" + sComputerName + "' machine from Machines table." + Environment.NewLine + exc2.Message);
            }
            
        }

        /// <summary>
        /// A public mutable field set once from the resource database name when the class is first
        /// used; CreateDB reads the resource directly, not this field.
        /// </summary>
        public static string sDBName = Resources.DataBaseName;
    }
}
