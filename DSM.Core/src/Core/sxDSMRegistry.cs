/*
 * Reads data from a Windows computer over WMI, either the local one (".") or a named host,
 * optionally with explicit credentials. ExecuteQuery fills caption, size, status and related
 * properties from the Win32_Registry class in root\cimv2. GetRegValue reads one registry value
 * through the StdRegProv class in root\default and turns it into a string. Both methods build the
 * same connection options and clear _sLastError on entry; they store a message there instead of
 * throwing, so callers check sLastError after each call. The constructors only set the target,
 * credentials and logging, and no connection is made until one of the methods runs.
 */
using System;
using System.Management;

namespace DSM.Core
{
    public class sxDSMRegistry
    {
        private sxDSMManager _oManager;
        /// <summary>
        /// Log entries are written only when this is true and a manager was supplied; the
        /// constructors without a manager leave it false.
        /// </summary>
        private bool _bUseLogging;
        public bool bUseLogging
        {
            get { return _bUseLogging; }
        }
        public string sComputer
        {
            get { return _sComputer; }
        }
        public string sCaption
        {
            get { return _sCaption; }
        }
        public string sCurrentSize
        {
            get { return _sCurrentSize; }
        }
        public string sDescription
        {
            get { return _sDescription; }
        }
        public string sInstallDate
        {
            get { return _sInstallDate; }
        }
        public string sMaximumSize
        {
            get { return _sMaximumSize; }
        }
        public string sName
        {
            get { return _sName; }
        }
        public string sProposedSize
        {
            get { return _sProposedSize; }
        }
        public string sStatus
        {
            get { return _sStatus; }
        }
        public string sLastError
        {
            get { return _sLastError; }
        }
        public bool bImpersonate
        {
            get { return _bImpersonate; }
        }
        public string sUserName
        {
            get { return _sUserName; }
        }
        public string sPassword
        {
            get { return _sPassword; }
        }

        /// <summary>
        /// Every property starts as an empty string, so values read before a successful
        /// ExecuteQuery are empty rather than null.
        /// </summary>
        private string _sComputer = String.Empty;
        private string _sCaption = String.Empty;
        private string _sCurrentSize = String.Empty;
        private string _sDescription = String.Empty;
        private string _sInstallDate = String.Empty;
        private string _sMaximumSize = String.Empty;
        private string _sName = String.Empty;
        private string _sProposedSize = String.Empty;
        private string _sStatus = String.Empty;
        private string _sUserName = String.Empty;
        private string _sPassword = String.Empty;
        private string _sLastError = String.Empty;
                
        public sxDSMRegistry()
        {  
            // "." names the local computer, so the scope paths become \\.\root\cimv2 and
            // \\.\root\default.
            _sComputer = ".";
        }

        public sxDSMRegistry(sxDSMManager oManager, bool bUseLogging)
        {
            _oManager = oManager;
            _bUseLogging = bUseLogging;
            _sComputer = ".";
        }
        
        public sxDSMRegistry(string sComputer)
        {
            // A host name such as SRV01 gives the scope paths \\SRV01\root\cimv2 and
            // \\SRV01\root\default. This constructor sets no manager, so logging stays off.
            _sComputer = sComputer;
        }

        public sxDSMRegistry(string sComputer, sxDSMManager oManager, bool bUseLogging)
        {
            _oManager = oManager;
            _bUseLogging = bUseLogging;
            _sComputer = sComputer;
        }

        /// <summary>
        /// Set only by the credentialed constructor, and only when both the user name and the
        /// password are non-empty. Otherwise WMI connects with the caller's own identity.
        /// </summary>
        bool _bImpersonate;
        public sxDSMRegistry(string sComputer, string sUserName, string sPassword, sxDSMManager oManager, bool bUseLogging)
        { 
            _oManager = oManager;
            _sComputer = sComputer;
            _bUseLogging = bUseLogging;
            if (!string.IsNullOrEmpty(sUserName) && !string.IsNullOrEmpty(sPassword))
            {
                _bImpersonate = true;
                _sUserName = sUserName;
                _sPassword = sPassword;
            }
        }

        public void ExecuteQuery()
        {
            try
            {
                // Cleared first, so sLastError reflects only this call.
                _sLastError = String.Empty;
                //Create an object query and pass the WMI Class as argument.      
                ObjectQuery oObjectQuery = new ObjectQuery("SELECT * FROM Win32_Registry");

                ConnectionOptions oConnectionOptions = new ConnectionOptions();
                // A 30-second timeout applies to the WMI connection for this query.
                oConnectionOptions.Timeout = new TimeSpan(0, 0, 30);
                if (_bImpersonate)
                {
                    if (_bUseLogging && _oManager != null)
                    {
                        _oManager.oEventLogManager.LogEntry("Trying to impersonate WMI: User: " + _sUserName);
                    }
                    oConnectionOptions.Impersonation = ImpersonationLevel.Impersonate;
                    oConnectionOptions.Username = _sUserName;
                    oConnectionOptions.Password = _sPassword;
                    if (_sPassword == null)
                    {
                        if (_bUseLogging && _oManager != null)
                        {
                            _oManager.oEventLogManager.LogEntry("Password is null, cannot impersonate for " + _sUserName);
                        }
                        throw new Exception("Password is null, cannot impersonate for " + _sUserName);
                    }
                }
                ManagementScope oManagementScopeResult = new ManagementScope(@"\\" + _sComputer + @"\root\cimv2", oConnectionOptions);

                //Create the ManagementObjectSearcher and pass-in two arguments
                //the scope and query object
                using (ManagementObjectSearcher oObjectSearcher = new ManagementObjectSearcher(oManagementScopeResult, oObjectQuery))
                //Call the Get method of ManagementObjectSearcher class to retrieve the registry information
                using (ManagementObjectCollection oObjectCollection = oObjectSearcher.Get())

                //loop through the collection to get the values
                foreach (ManagementObject oManagementObject in oObjectCollection)
                {
                    // Each pass overwrites the fields, so if several instances come back, the last
                    // one's values remain.
                    _sCaption = Convert.ToString(oManagementObject["Caption"]);
                    _sCurrentSize = Convert.ToString(oManagementObject["CurrentSize"]);
                    _sDescription = Convert.ToString(oManagementObject["Description"]);
                    _sInstallDate = Convert.ToString(oManagementObject["InstallDate"]);
                    _sMaximumSize = Convert.ToString(oManagementObject["MaximumSize"]);
                    _sName = Convert.ToString(oManagementObject["Name"]);
                    _sProposedSize = Convert.ToString(oManagementObject["ProposedSize"]);
                    _sStatus = Convert.ToString(oManagementObject["Status"]);
                }
            }
            catch (Exception e)
            {
                // Properties assigned before the exception keep their values; the failure is
                // reported only through sLastError.
                _sLastError = "Error was occured during ExecuteQuery." + Environment.NewLine +
                                                e.Message;
            }
        }

        /// <summary>
        /// The values are the predefined Windows root key handles and are passed to StdRegProv as
        /// hDefKey.
        /// </summary>
        public enum RegBaseKey : uint
        {
            HKEY_CLASSES_ROOT = 0x80000000,
            HKEY_CURRENT_USER = 0x80000001,
            HKEY_LOCAL_MACHINE = 0x80000002,
            HKEY_USERS = 0x80000003,
            HKEY_CURRENT_CONFIG = 0x80000005
        }

        /// <summary>
        /// Used only to choose the StdRegProv getter and its output property; these numeric values
        /// are never sent to WMI.
        /// </summary>
        public enum RegDataType
        {
	        REG_SZ = 1,
	        REG_EXPAND_SZ = 2,
	        REG_BINARY = 3,
	        REG_DWORD = 4,
	        REG_MULTI_SZ = 5
        }

        /// <summary>
        /// Returns the value as a string on success, or null on any failure with the reason in
        /// sLastError. For example, a REG_DWORD request calls GetDWORDValue and turns a uValue of
        /// 255 into "255".
        /// </summary>
        public string GetRegValue(RegBaseKey baseKey, string sKeyPath, string sValueName, RegDataType valueType)
        {
            string sResult = null;

            string sCPMethodName = null;
            string sValueType = null;

            ManagementPath oManagementPath = null;
            ManagementScope manScope = null;
            ManagementBaseObject oInParams = null;
            ManagementBaseObject oOutParams = null;
            
            try
            {
                _sLastError = String.Empty;

                ConnectionOptions oConnectionOptions = new ConnectionOptions();
                oConnectionOptions.Timeout = new TimeSpan(0, 0, 30);
                if (_bImpersonate)
                {
                    if (_bUseLogging && _oManager != null)
                    {
                        _oManager.oEventLogManager.LogEntry("Trying to impersonate WMI: User: " + _sUserName);
                    }
                    oConnectionOptions.Impersonation = ImpersonationLevel.Impersonate;
                    oConnectionOptions.Username = _sUserName;
                    oConnectionOptions.Password = _sPassword;
                    if (_sPassword == null)
                    {
                        if (_bUseLogging && _oManager != null)
                        {
                            _oManager.oEventLogManager.LogEntry("Password is null, cannot impersonate for " + _sUserName);
                        }
                        throw new Exception("Password is null, cannot impersonate for " + _sUserName);
                    }
                }

                
                oManagementPath = new ManagementPath("StdRegProv");
                // StdRegProv lives in root\default, unlike Win32_Registry, which ExecuteQuery
                // reads from root\cimv2.
                manScope = new ManagementScope(@"\\" + _sComputer + @"\root\default", oConnectionOptions);

                using (ManagementClass registry = new ManagementClass(manScope, oManagementPath, null))
                {
                    switch (valueType)
                    {
                        case RegDataType.REG_SZ:
                            sCPMethodName = "GetStringValue";
                            // The output property is sValue for the string types and uValue for
                            // DWORD and binary; binary and multi-string results come back as arrays.
                            sValueType = "sValue";
                            break;
                        case RegDataType.REG_EXPAND_SZ:
                            sCPMethodName = "GetExpandedStringValue";
                            sValueType = "sValue";
                            break;
                        case RegDataType.REG_BINARY:
                            sCPMethodName = "GetBinaryValue";
                            sValueType = "uValue";
                            break;
                        case RegDataType.REG_DWORD:
                            sCPMethodName = "GetDWORDValue";
                            sValueType = "uValue";
                            break;
                        case RegDataType.REG_MULTI_SZ:
                            sCPMethodName = "GetMultiStringValue";
                            sValueType = "sValue";
                            break;
                        default: 
                            // Reached only for a value outside the enum, such as a cast integer.
                            // The exception is caught below and becomes sLastError.
                            throw new Exception("Unsupported option passed:" + valueType.ToString());
                    }

                    oInParams = registry.GetMethodParameters(sCPMethodName);
                    oInParams["hDefKey"] = baseKey;
                    oInParams["sSubKeyName"] = sKeyPath;
                    oInParams["sValueName"] = sValueName;

                    oOutParams = registry.InvokeMethod(sCPMethodName, oInParams, null);
                    // StdRegProv reports failure through ReturnValue rather than an exception.
                    // Zero means success; any other code, such as the one for a missing key or
                    // value, is turned into an exception that the catch below records.
                    UInt32 uiErrorCode = (UInt32) oOutParams.Properties["ReturnValue"].Value;
                    if (uiErrorCode == 0)
                    {
                        // REG_MULTI_SZ strings are returned one per line and REG_BINARY bytes as
                        // hex pairs, e.g. "01-2A-FF".
                        object oValue = oOutParams.Properties[sValueType].Value;
                        // Arrays are detected by runtime type, so a DWORD arrives as a number and
                        // falls through to Convert.ToString.
                        sResult = oValue is string[] ? String.Join(Environment.NewLine, (string[])oValue)
                            : oValue is byte[] ? BitConverter.ToString((byte[])oValue) : Convert.ToString(oValue);
                    }
                    else
                    {
                        throw new Exception("Failed with error code:" + Convert.ToString(uiErrorCode));
                    }
                }
                return sResult;
            }
            catch (Exception e)
            {
                _sLastError = "Error was occured during GetValue " + sValueName + " from " + sKeyPath + "." + Environment.NewLine +
                                                e.Message;
                // Null signals failure, so callers must tell it apart from a successfully read
                // empty string.
                return null;
            }
            finally
            {
                // The parameter objects are disposed on every path, including the return and the
                // catch; the ManagementClass is disposed by its using block.
                if (oOutParams != null)
                {
                    oOutParams.Dispose();
                }
                if (oInParams != null)
                {
                    oInParams.Dispose();
                }
            }
        }
    }
}
