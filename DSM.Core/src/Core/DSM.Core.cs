/*
 * Installs, uninstalls, starts, stops and queries a Windows service on the local or a remote
 * machine, and keeps the settings database and the target machine's registry in step with the
 * install. Every service operation resolves a target server (from the settings, from the caller or
 * from the local machine name), opens a fresh sxServiceCommands on it, looks the service up by its
 * resource-defined name and disposes the commands object in a finally block. The service that was
 * looked up stays in _oService after the call. The logon-type and display-name properties read it,
 * so they need an earlier operation that found the service. Except in IsServiceRun, which returns
 * false, failures surface as new exceptions that put a context message before the inner message.
 */
namespace DSM.Core
{
    using System;
    using System.IO;
    using CalnoRix.Servers;
    using CalnoRix.General;
    using System.Data.Common;
    using System.Data.SqlClient;
    using CalnoRix.Crypto;
    using System.Security.Principal;
    using System.Security.AccessControl;

    using Microsoft.Win32;

    using DSM.Service;

    public class sxDSMService
    {
        /// <summary>
        /// Kept encrypted; it is decrypted with _oSEncryptor for each database call and written to
        /// the remote registry as it is.
        /// </summary>
        private string _sEncConnectionString;
        /// <summary>
        /// Set by the registry helpers: CreateRemoteKey also throws it, while DeleteRemoteKey only
        /// logs it.
        /// </summary>
        private string _sLastError;

        /// <summary>
        /// True only when a logger was passed to the constructor; every LogEntry call is guarded by
        /// it, so a null logger is never used.
        /// </summary>
        private bool _bUseLog;
        private sxDSMEventLogManager _oEventLog;

        /// <summary>
        /// Target machine of the last operation; the install methods upper-case it before use.
        /// </summary>
        private string _sServer;

        private StringEncryptor _oSEncryptor;

        /// <summary>
        /// Each operation resets and reassigns both fields. The commands object is disposed when
        /// the operation ends, while the service object remains for the properties below.
        /// </summary>
        private CalnoRix.Servers.sxServiceCommands _oSrvCommand;
        private CalnoRix.Servers.sxService _oService;

        /// <summary>
        /// The logger may be null, which turns logging off.
        /// </summary>
        public sxDSMService(StringEncryptor oSEncryptor, sxDSMEventLogManager oEventLog, string sEncConnectionString)
        {
            this._sEncConnectionString = sEncConnectionString;
            this._oSEncryptor = oSEncryptor;

            this._oEventLog = oEventLog;
            this._bUseLog = (this._oEventLog != null);
        }

        /// <summary>
        /// Returns true only when the service exists on the server recorded in the settings and is
        /// running or start pending. A missing service, any other state or any exception, including
        /// a failed settings read, gives false.
        /// </summary>
        public bool IsServiceRun()
        {
            try
            {
                // The server comes from the settings database, so the check targets the machine
                // recorded there by the last install.
                _sServer = sxDSMDataBase.GetValueFromSettings(this._oSEncryptor.Decrypt(this._sEncConnectionString), Properties.Resources.dbInstalledServer);

                _oSrvCommand = null;
                _oService = null;
                _oSrvCommand = new CalnoRix.Servers.sxServiceCommands(_sServer);

                _oService = _oSrvCommand.GetService(this.sServiceName);

                if (_oService == null)
                    return false;

                if (_oService.eServiceState == e_ServiceState.running
                    || _oService.eServiceState == e_ServiceState.start_pending)
                    return true;
            }
            catch (Exception eError)
            {
                return false;
            }
            finally
            {
                if (_oSrvCommand != null)
                    _oSrvCommand.Dispose();
            }

            return false;
        }

        /// <summary>
        /// Both dereference the service cached by the last operation, so they need an earlier call
        /// that found it.
        /// </summary>
        public string sServiceLogonType { get { return _oService.sServiceLogOnType; } }
        public string sServiceDisplayName { get { return _oService.sServiceDisplayName; } }

        /// <summary>
        /// Starts the service only from stopped or stop_pending; every other state is reported as
        /// already running. Success means the state read after the start call is running or
        /// start_pending; anything else throws. If the service is not found, _oService is null and
        /// the resulting exception is wrapped like the others.
        /// </summary>
        public void StartService()
        {
            try
            {
                _sServer = sxDSMDataBase.GetValueFromSettings(this._oSEncryptor.Decrypt(this._sEncConnectionString), Properties.Resources.dbInstalledServer);

                _oSrvCommand = null;
                _oService = null;
                _oSrvCommand = new CalnoRix.Servers.sxServiceCommands(_sServer);

                _oService = _oSrvCommand.GetService(this.sServiceName);

                if (_oService.eServiceState == e_ServiceState.stopped
                    || _oService.eServiceState == e_ServiceState.stop_pending)
                {
                    // The start call reports failure through sLastError rather than by throwing,
                    // so that field is checked and turned into an exception here.
                    _oSrvCommand.StartService(this.sServiceName);
                    if (_oSrvCommand.sLastError != null)
                        throw new Exception(_oSrvCommand.sLastError);
                    if (_oSrvCommand != null)
                    {
                        // The commands object is replaced and the service is looked up again, so
                        // the state tested below is read after the start. The finally block then
                        // disposes this new instance.
                        _oSrvCommand.Dispose();
                        _oSrvCommand = new CalnoRix.Servers.sxServiceCommands(_sServer);
                        _oService = _oSrvCommand.GetService(this.sServiceName);
                    }
                    
                    if (_oService.eServiceState == e_ServiceState.running
                        || _oService.eServiceState == e_ServiceState.start_pending)
                        return;
                }
                else
                    throw new Exception("Could't start the service, the service is already running.");


                // Reached only when the state after the start is neither running nor
                // start_pending.
                throw new Exception(_oSrvCommand.sLastError ?? "The service is " + _oService.eServiceState + ".");
            }
            catch (Exception eError)
            {
                // The already-running and wrong-state exceptions thrown above are caught here too,
                // so every message the caller sees starts with the couldn't-start text.
                throw new Exception("Couldn't start the service." + Environment.NewLine +
                    eError.Message);
            }
            finally
            {
                if(_oSrvCommand != null)
                    _oSrvCommand.Dispose();
            }
        }

        /// <summary>
        /// Stops the service on the server from the settings unless it is already stopped or stop
        /// pending. The state is not read again afterwards, so success only means sLastError stayed
        /// null after the stop call.
        /// </summary>
        public void StopService()
        {
            try
            {
                _sServer = sxDSMDataBase.GetValueFromSettings(this._oSEncryptor.Decrypt(this._sEncConnectionString), Properties.Resources.dbInstalledServer);

                _oSrvCommand = null;
                _oService = null;
                _oSrvCommand = new CalnoRix.Servers.sxServiceCommands(_sServer);

                _oService = _oSrvCommand.GetService(this.sServiceName);
                if (_oService.eServiceState == e_ServiceState.stopped
                    || _oService.eServiceState == e_ServiceState.stop_pending)
                    throw new Exception("Couldn't stop the service, the service is already stopped.");

                _oSrvCommand.StopService(this.sServiceName);

                if (_oSrvCommand.sLastError != null)
                    throw new Exception(_oSrvCommand.sLastError);
            }
            catch (Exception eError)
            {
                throw new Exception("Couldn't stop the service." + Environment.NewLine +
                    eError.Message);
            }
            finally
            {
                if(_oSrvCommand != null)
                    _oSrvCommand.Dispose();
            }
        }

        /// <summary>
        /// Copies the executable to the target, registers it as an auto-start own-process service,
        /// writes the registry key and records the install in the settings. The files are in place
        /// before the service points at them, and the settings are written only after the service
        /// and key exist, so a failure partway through leaves the settings untouched.
        /// </summary>
        public void InstallService(string sServer, string sUserName, string sPassword)
        {
            try
            {
                // Gives one stored form of the server name; for example, "srv01" is stored as
                // "SRV01".
                _sServer = sServer.ToUpper();

                _oSrvCommand = null;
                _oService = null;
                _oSrvCommand = new CalnoRix.Servers.sxServiceCommands(_sServer);

                _oService = _oSrvCommand.GetService(this.sServiceName);

                // An existing service aborts the install, and the catch below wraps the message
                // with the not-installed text.
                if (_oService != null)
                    throw new Exception(Properties.Resources.Error_ServiceAlreadtExists);

                if (_oService == null)
                {
                    // A local path on the target machine. CopyFiles turns it into a share path to
                    // copy into, and the service is registered with this path as its executable.
                    string sRemoteDir = @"c:\Program Files\CalnoRix\CalnoRix D.S.M\ServiceFiles";

                    this.CopyFiles(sRemoteDir, _sServer);
                    
                    CalnoRix.Servers.ServiceConfigurationParameters oServiceParms = new CalnoRix.Servers.ServiceConfigurationParameters(sServiceName,
                        e_Service_Type.win32_own_process,
                        e_Service_Start_Type.auto,
                        sRemoteDir + @"\DSM.Service.exe",
                        sUserName,
                        sPassword);

                    // Returns null on failure and puts the reason in sLastError, which is appended
                    // to the message.
                    _oService = _oSrvCommand.InstallService(oServiceParms);

                    if (_oService == null)
                        throw new Exception(Properties.Resources.Error_ServiceAlreadtExists + _oSrvCommand.sLastError);


                    // The encrypted connection string, not the decrypted one, goes into the
                    // target's registry.
                    this.CreateRemoteKey(_sServer, _sEncConnectionString);

                    // Each setting is written twice with the same value, once by
                    // SetValueOnSettings and once by SetValueOnSettingsTemp.
                    sxDSMDataBase.SetValueOnSettings(this._oSEncryptor.Decrypt(this._sEncConnectionString), Properties.Resources.dbInstalledServer, _sServer);
                    sxDSMDataBase.SetValueOnSettingsTemp(this._oSEncryptor.Decrypt(this._sEncConnectionString), Properties.Resources.dbInstalledServer, _sServer);

                    // The flag is "false" only when both the user name and the password are null
                    // or empty; a user name with an empty password counts as another account.
                    if (string.IsNullOrEmpty(sUserName) && string.IsNullOrEmpty(sPassword))
                    {
                        sxDSMDataBase.SetValueOnSettings(this._oSEncryptor.Decrypt(this._sEncConnectionString), Properties.Resources.dbRunWithOtherAccount, "false");
                        sxDSMDataBase.SetValueOnSettingsTemp(this._oSEncryptor.Decrypt(this._sEncConnectionString), Properties.Resources.dbRunWithOtherAccount, "false");
                    }
                    else
                    {
                        sxDSMDataBase.SetValueOnSettings(this._oSEncryptor.Decrypt(this._sEncConnectionString), Properties.Resources.dbRunWithOtherAccount, "true");
                        sxDSMDataBase.SetValueOnSettingsTemp(this._oSEncryptor.Decrypt(this._sEncConnectionString), Properties.Resources.dbRunWithOtherAccount, "true");
                    }

                    sxDSMDataBase.SetValueOnSettings(this._oSEncryptor.Decrypt(this._sEncConnectionString), Properties.Resources.dbUserName, sUserName);
                    sxDSMDataBase.SetValueOnSettingsTemp(this._oSEncryptor.Decrypt(this._sEncConnectionString), Properties.Resources.dbUserName, sUserName);

                    // The password is encrypted with the same encryptor before it is stored, while
                    // the user name is stored as given.
                    sxDSMDataBase.SetValueOnSettings(this._oSEncryptor.Decrypt(this._sEncConnectionString), Properties.Resources.dbPassword, this._oSEncryptor.Encrypt(sPassword));
                    sxDSMDataBase.SetValueOnSettingsTemp(this._oSEncryptor.Decrypt(this._sEncConnectionString), Properties.Resources.dbPassword, this._oSEncryptor.Encrypt(sPassword));
                }
            }
            catch (Exception eError)
            {
                throw new Exception(Properties.Resources.Error_ServiceNotInstalled + Environment.NewLine + eError.Message);
            }
            finally
            {
                if(_oSrvCommand != null)
                    _oSrvCommand.Dispose();
            }
        }

        /// <summary>
        /// Works like InstallService for the local machine but copies no files: the executable must
        /// already be in sLocalServiceDir. If the service already exists, the install and the
        /// settings writes are skipped and only the optional start runs.
        /// </summary>
        public void InstallServiceLocal(string sLocalServiceDir, string sUserName, string sPassword, bool bStartAfterInstall)
        {
            try
            {
                // Upper-cased in the same way as the server name in InstallService.
                _sServer = System.Environment.MachineName.ToUpper();

                _oSrvCommand = null;
                _oService = null;
                _oSrvCommand = new CalnoRix.Servers.sxServiceCommands(_sServer);

                _oService = _oSrvCommand.GetService(this.sServiceName);

                if (_oService == null)
                {
                    // The file name is added after one backslash; for example, C:\Svc gives
                    // C:\Svc\DSM.Service.exe.
                    CalnoRix.Servers.ServiceConfigurationParameters oServiceParms = new CalnoRix.Servers.ServiceConfigurationParameters(sServiceName,
                        e_Service_Type.win32_own_process,
                        e_Service_Start_Type.auto,
                        sLocalServiceDir + @"\DSM.Service.exe",
                        sUserName,
                        sPassword);

                    _oService = _oSrvCommand.InstallService(oServiceParms);
                    if (_oService == null)
                        throw new Exception(Properties.Resources.Error_ServiceAlreadtExists + _oSrvCommand.sLastError);


                    this.CreateRemoteKey(_sServer, _sEncConnectionString);

                    sxDSMDataBase.SetValueOnSettings(this._oSEncryptor.Decrypt(this._sEncConnectionString), Properties.Resources.dbInstalledServer, _sServer);
                    sxDSMDataBase.SetValueOnSettingsTemp(this._oSEncryptor.Decrypt(this._sEncConnectionString), Properties.Resources.dbInstalledServer, _sServer);

                    if (string.IsNullOrEmpty(sUserName) && string.IsNullOrEmpty(sPassword))
                    {
                        sxDSMDataBase.SetValueOnSettings(this._oSEncryptor.Decrypt(this._sEncConnectionString), Properties.Resources.dbRunWithOtherAccount, "false");
                        sxDSMDataBase.SetValueOnSettingsTemp(this._oSEncryptor.Decrypt(this._sEncConnectionString), Properties.Resources.dbRunWithOtherAccount, "false");
                    }
                    else
                    {
                        sxDSMDataBase.SetValueOnSettings(this._oSEncryptor.Decrypt(this._sEncConnectionString), Properties.Resources.dbRunWithOtherAccount, "true");
                        sxDSMDataBase.SetValueOnSettingsTemp(this._oSEncryptor.Decrypt(this._sEncConnectionString), Properties.Resources.dbRunWithOtherAccount, "true");
                    }

                    sxDSMDataBase.SetValueOnSettings(this._oSEncryptor.Decrypt(this._sEncConnectionString), Properties.Resources.dbUserName, sUserName);
                    sxDSMDataBase.SetValueOnSettingsTemp(this._oSEncryptor.Decrypt(this._sEncConnectionString), Properties.Resources.dbUserName, sUserName);

                    sxDSMDataBase.SetValueOnSettings(this._oSEncryptor.Decrypt(this._sEncConnectionString), Properties.Resources.dbPassword, this._oSEncryptor.Encrypt(sPassword));
                    sxDSMDataBase.SetValueOnSettingsTemp(this._oSEncryptor.Decrypt(this._sEncConnectionString), Properties.Resources.dbPassword, this._oSEncryptor.Encrypt(sPassword));
                }

                // Starts through the service object rather than the commands object, before the
                // finally block disposes the commands. This also runs when the service already
                // existed.
                if(bStartAfterInstall)
                    this._oService.StartService();
            }
            catch (Exception eError)
            {
                throw new Exception(Properties.Resources.Error_ServiceNotInstalled + Environment.NewLine + eError.Message);
            }
            finally
            {
                if(_oSrvCommand != null)
                    _oSrvCommand.Dispose();
            }
        }

        /// <summary>
        /// Stops and removes the service on sServerName, waits, deletes its folder through the
        /// admin share, removes the registry key and clears the four install settings in both
        /// stores. A missing folder makes DeleteFiles throw, which skips the key removal and the
        /// settings reset even though the service is already gone. A registry failure is only
        /// logged, so the settings are still cleared.
        /// </summary>
        public void UninstallService(string sServerName)
        {
            _oSrvCommand = null;
            _oService = null;

            try
            {
                _oSrvCommand = new CalnoRix.Servers.sxServiceCommands(sServerName);

                _oService = _oSrvCommand.GetService(this.sServiceName);

                if (_oService == null)
                    throw new Exception(Properties.Resources.Error_ServiceNotInstalled);


                // Neither call's sLastError is checked, so the uninstall is attempted whatever the
                // stop returned.
                _oSrvCommand.StopService(this.sServiceName);
                _oSrvCommand.UnInstallService(this.sServiceName);

                // Pauses five seconds before the service folder is deleted.
                System.Threading.Thread.Sleep(5000);

                string sRemoteDir = @"c:\Program Files\CalnoRix\CalnoRix D.S.M\ServiceFiles";
                // Turns the drive colon into $ to reach the admin share; for server SRV01 the path
                // becomes \\SRV01\c$\Program Files\...
                sRemoteDir = @"\\" + sServerName + @"\" + sRemoteDir.Replace(':', '$');

                this.DeleteFiles(sRemoteDir, sServerName);
                this.DeleteRemoteKey(sServerName);

                // Clears what the install wrote. The account flag becomes "False", because
                // bool.ToString gives that capitalised form, not the "false" the install methods
                // write.
                sxDSMDataBase.SetValueOnSettings(this._oSEncryptor.Decrypt(this._sEncConnectionString), Properties.Resources.dbInstalledServer, string.Empty);
                sxDSMDataBase.SetValueOnSettings(this._oSEncryptor.Decrypt(this._sEncConnectionString), Properties.Resources.dbRunWithOtherAccount, false.ToString());
                sxDSMDataBase.SetValueOnSettings(this._oSEncryptor.Decrypt(this._sEncConnectionString), Properties.Resources.dbUserName, string.Empty);
                sxDSMDataBase.SetValueOnSettings(this._oSEncryptor.Decrypt(this._sEncConnectionString), Properties.Resources.dbPassword, string.Empty);

                sxDSMDataBase.SetValueOnSettingsTemp(this._oSEncryptor.Decrypt(this._sEncConnectionString), Properties.Resources.dbInstalledServer, string.Empty);
                sxDSMDataBase.SetValueOnSettingsTemp(this._oSEncryptor.Decrypt(this._sEncConnectionString), Properties.Resources.dbRunWithOtherAccount, false.ToString());
                sxDSMDataBase.SetValueOnSettingsTemp(this._oSEncryptor.Decrypt(this._sEncConnectionString), Properties.Resources.dbUserName, string.Empty);
                sxDSMDataBase.SetValueOnSettingsTemp(this._oSEncryptor.Decrypt(this._sEncConnectionString), Properties.Resources.dbPassword, string.Empty);
            }
            catch (Exception eError)
            {
                throw new Exception(Properties.Resources.Error_CouldntUninstall + Environment.NewLine + eError.Message);
            }
            finally
            {
                if(_oSrvCommand != null)
                    _oSrvCommand.Dispose();
            }
        }

        /// <summary>
        /// Read from the resources, so every operation looks up the same service.
        /// </summary>
        public string sServiceName
        {
            get { return Properties.Resources.ServiceName; }
        }
        /// <summary>
        /// Any value set here is replaced by the lookup in the next operation.
        /// </summary>
        public CalnoRix.Servers.sxService oService { get { return _oService; } set { _oService = value; } }

        // private Help Functions

        private void CopyFiles(string sRemoteDir, string sServer)
        {
            // Copies DSM.Service.exe from the application's startup folder to the target's share,
            // creating the folder if needed and overwriting any existing copy. Every failure,
            // including a missing executable, is rethrown with the copy-failed message.
            try
            {
                string sSource = System.Windows.Forms.Application.StartupPath;

                if (!Directory.Exists(sSource))
                    throw new Exception(Properties.Resources.Error_NoSourceFiles);

                // The server name and the directory, with the drive colon turned into $, form a
                // UNC path on the target's admin share.
                string sFullDir = string.Format(@"\\{0}\\{1}", sServer, sRemoteDir);
                sFullDir = sFullDir.Replace(':', '$');


                if (!Directory.Exists(sFullDir))
                    Directory.CreateDirectory(sFullDir);

                // Only the top level of the source folder is searched for this exact name, so at
                // most one file matches.
                string[] arrFilesToCopy = Directory.GetFiles(sSource, "DSM.Service.exe", SearchOption.TopDirectoryOnly);

                if (arrFilesToCopy.Length < 1)
                    throw new Exception("No service files found");

                string sDestinationFile;

                foreach (string I in arrFilesToCopy)
                {
                    if (I.Contains("DSM.Service.exe"))
                    {
                        sDestinationFile = sFullDir + "\\" + Path.GetFileName(I);

                        File.Copy(I, sDestinationFile, true);
                    }
                }
            }
            catch (Exception eError)
            {
                throw new Exception(Properties.Resources.Error_FailedCopyFiles + Environment.NewLine + eError.Message);
            }
        }

        /// <summary>
        /// Opens HKEY_LOCAL_MACHINE on the server remotely and, under the resource-defined root key
        /// (created if missing), writes the connection string as a string value and a verbose flag
        /// as DWORD 0. Errors are logged when a logger exists and then rethrown, which stops the
        /// install before the settings are written.
        /// </summary>
        private void CreateRemoteKey(string sServerName, string sConnectionString)
        {
            try
            {
                RegistryKey regMainKey = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, sServerName);

                regMainKey.CreateSubKey(Properties.Resources.RegistryRoot).SetValue(Properties.Resources.sConnectionString, sConnectionString, RegistryValueKind.String);

                regMainKey.CreateSubKey(Properties.Resources.RegistryRoot).SetValue(Properties.Resources.VerboseDebug, 0, RegistryValueKind.DWord);
            }
            catch (Exception eError)
            {
                this._sLastError = Properties.Resources.Error_CannotCreateKeyOn + " " + sServerName + Environment.NewLine + eError.Message;

                if (this._bUseLog == true)
                    this._oEventLog.LogEntry((int)e_InfoMessages.ERROR_CannotCreateRemoteKey, sxDSMEventLogManager.e_EvntLevels.ERROR, this._sLastError);

                throw new Exception(this._sLastError);
            }
        }

        /// <summary>
        /// Deletes the root key and all its subkeys on the server. Failures are recorded in
        /// _sLastError and logged but not thrown, so the uninstall goes on to clear the settings.
        /// </summary>
        private void DeleteRemoteKey(string sServerName)
        {
            try
            {
                this._sLastError = null;
                RegistryKey regMainKey = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, sServerName);
                regMainKey.DeleteSubKeyTree(Properties.Resources.RegistryRoot);
                regMainKey.Close();
            }
            catch (Exception eError)
            {
                this._sLastError = Properties.Resources.Error_CannotDeleteKey + " " + sServerName + Environment.NewLine + eError.Message;
                if (this._bUseLog == true)
                    this._oEventLog.LogEntry((int)e_InfoMessages.ERROR_CannotDeleteRemoteKey, sxDSMEventLogManager.e_EvntLevels.ERROR, this._sLastError);
            }
        }

        /// <summary>
        /// Deletes the folder recursively. A missing folder is treated as an error and, like any
        /// delete failure, is rethrown with the delete-failed message.
        /// </summary>
        private void DeleteFiles(string sRemoteDir, string sServer)
        {
            try
            {
                this._sLastError = null;

                if (!Directory.Exists(sRemoteDir))
                    throw new Exception(Properties.Resources.Error_DirectoryNotFound);

                Directory.Delete(sRemoteDir, true);
            }
            catch (Exception eError)
            {
                throw new Exception(Properties.Resources.Error_UnableDeleteFiles + Environment.NewLine + eError.Message);
            }
        }
    }
}
