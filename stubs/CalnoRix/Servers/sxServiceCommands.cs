// Stand-in for CalnoRix.Servers.sxServiceCommands (the maker's service control class for one server), written from
// its callers: the services of each server are those listed in the stand-in network file, and starting, stopping,
// installing and uninstalling change them in that file, where every other process sees the change.
using System;
using System.Linq;
using System.Xml.Linq;
using CalnoRix.Network;

namespace CalnoRix.Servers
{
    /// <summary>
    /// Commands never throw: a failure leaves its message in sLastError (null after a command that succeeded).
    /// </summary>
    public class sxServiceCommands : IDisposable
    {
        internal const string LOCAL_SYSTEM = "LocalSystem";

        #region Fields
        private string _sServerName;
        private string _sLastError;
        #endregion

        #region Constructors
        public sxServiceCommands(string sServerName)
        {
            _sServerName = sServerName;
        }
        #endregion

        #region Properties
        public string sLastError
        {
            get { return _sLastError; }
        }
        #endregion

        #region Functions
        /// <summary>
        /// The service as it is now, or null when it is not installed or the server cannot be reached.
        /// </summary>
        public sxService GetService(string sServiceName)
        {
            return Run(oRoot =>
            {
                XElement oService = FindService(FindServer(oRoot, false), sServiceName);
                return oService == null ? null : new sxService(_sServerName, oService);
            }, false);
        }

        public void StartService(string sServiceName)
        {
            Run(oRoot => { Start(oRoot, _sServerName, sServiceName); return true; }, true);
        }

        public void StopService(string sServiceName)
        {
            Run(oRoot => { Stop(oRoot, _sServerName, sServiceName); return true; }, true);
        }

        /// <summary>
        /// Starts the service and waits until it runs or iTimeoutMs passes.
        /// </summary>
        public void StartServiceAndWiat(string sServiceName, int iTimeoutMs)
        {
            StartService(sServiceName);
            WaitFor(sServiceName, e_ServiceState.running, iTimeoutMs);
        }

        public void StopServiceAndWiat(string sServiceName, int iTimeoutMs)
        {
            StopService(sServiceName);
            WaitFor(sServiceName, e_ServiceState.stopped, iTimeoutMs);
        }

        /// <summary>
        /// Registers the service (stopped); returns it, or null when it already exists or the server cannot be reached.
        /// </summary>
        public sxService InstallService(ServiceConfigurationParameters oParams)
        {
            return Run(oRoot =>
            {
                XElement oServer = FindServer(oRoot, true);
                if (FindService(oServer, oParams.sServiceName) != null)
                {
                    throw new Exception("The specified service already exists: '" + oParams.sServiceName + "'.");
                }
                var oService = new XElement("service",
                    new XAttribute("name", oParams.sServiceName),
                    new XAttribute("displayName", oParams.sServiceName),
                    new XAttribute("state", e_ServiceState.stopped.ToString()),
                    new XAttribute("startType", oParams.eStartType.ToString()),
                    new XAttribute("type", oParams.eType.ToString()),
                    new XAttribute("binaryPath", oParams.sBinaryPath ?? String.Empty),
                    new XAttribute("logOnType", String.IsNullOrEmpty(oParams.sUserName) ? LOCAL_SYSTEM : oParams.sUserName));
                if (!String.IsNullOrEmpty(oParams.sUserName)) oService.Add(new XAttribute("password", oParams.sPassword ?? String.Empty));
                oServer.Add(oService);
                return new sxService(_sServerName, oService);
            }, true);
        }

        public void UnInstallService(string sServiceName)
        {
            Run(oRoot =>
            {
                XElement oService = FindService(FindServer(oRoot, false), sServiceName);
                if (oService == null) throw new Exception("The specified service does not exist as an installed service: '" + sServiceName + "'.");
                oService.Remove();
                return true;
            }, true);
        }

        public void Dispose()
        {
        }

        private T Run<T>(Func<XElement, T> fnCommand, bool bChanges)
        {
            _sLastError = null;
            try
            {
                return bChanges ? sxNetworkFile.Update(fnCommand) : fnCommand(sxNetworkFile.Load());
            }
            catch (Exception ex)
            {
                _sLastError = ex.Message;
                return default(T);
            }
        }

        private void WaitFor(string sServiceName, e_ServiceState eState, int iTimeoutMs)
        {
            if (_sLastError != null) return;
            DateTime dtGiveUp = DateTime.UtcNow.AddMilliseconds(iTimeoutMs);
            while (true)
            {
                sxService oService = GetService(sServiceName);
                if (oService != null && oService.eServiceState == eState) return;
                if (DateTime.UtcNow >= dtGiveUp)
                {
                    _sLastError = "The service '" + sServiceName + "' did not reach the state '" + eState + "' in time.";
                    return;
                }
                System.Threading.Thread.Sleep(100);
            }
        }
        #endregion

        #region Service control manager of the network file
        /// <summary>
        /// The server's element. This machine is always reachable: when the file does not list it, bCreate adds it as
        /// a stand-alone server.
        /// </summary>
        private XElement FindServer(XElement oRoot, bool bCreate)
        {
            return FindServer(oRoot, _sServerName, bCreate);
        }

        internal static XElement FindServer(XElement oRoot, string sServerName, bool bCreate)
        {
            XElement oServer = sxNetworkFile.FindComputer(oRoot, sServerName);
            bool bLocal = IsLocalMachine(sServerName);
            if (oServer != null && (bLocal || sxNetworkFile.IsAnswering(oServer))) return oServer;
            if (oServer == null && bLocal)
            {
                if (!bCreate) return new XElement("server");
                oServer = new XElement("server", new XAttribute("name", Environment.MachineName));
                oRoot.Add(oServer);
                return oServer;
            }
            throw new Exception("Cannot open Service Control Manager on computer '" + sServerName + "'. The RPC server is unavailable.");
        }

        internal static bool IsLocalMachine(string sServerName)
        {
            string sName = (sServerName ?? String.Empty).TrimStart('\\');
            return sName.Length == 0 || sName == "." || sxNetworkFile.Same(sName, "localhost") || sxNetworkFile.Same(sName, Environment.MachineName);
        }

        internal static XElement FindService(XElement oServer, string sServiceName)
        {
            return oServer.Elements("service").FirstOrDefault(s => sxNetworkFile.Same(sxNetworkFile.Attr(s, "name"), sServiceName));
        }

        internal static e_ServiceState GetState(XElement oService)
        {
            return (e_ServiceState)Enum.Parse(typeof(e_ServiceState), sxNetworkFile.Attr(oService, "state") ?? "stopped", true);
        }

        /// <summary>
        /// A service that runs under an account starts only when that account's password is the one stored with it.
        /// </summary>
        internal static void Start(XElement oRoot, string sServerName, string sServiceName)
        {
            XElement oService = FindService(FindServer(oRoot, sServerName, false), sServiceName);
            if (oService == null) throw new Exception("Cannot open service '" + sServiceName + "' on computer '" + sServerName + "'.");
            if (GetState(oService) == e_ServiceState.running) throw new Exception("An instance of the service is already running.");
            if (sxNetworkFile.Attr(oService, "startType") == e_Service_Start_Type.disabled.ToString()) throw new Exception("The service cannot be started because it is disabled.");
            string sLogOn = sxNetworkFile.Attr(oService, "logOnType") ?? LOCAL_SYSTEM;
            if (!sLogOn.Equals(LOCAL_SYSTEM, StringComparison.OrdinalIgnoreCase) && !sLogOn.StartsWith("NT AUTHORITY\\", StringComparison.OrdinalIgnoreCase))
            {
                string sUser, sDomain;
                sxNetworkFile.SplitUserName(sLogOn, sServerName, out sUser, out sDomain);
                if (sDomain == ".") sDomain = sServerName;
                if (!sxNetworkFile.IsValidLogon(oRoot, sDomain, sUser, sxNetworkFile.Attr(oService, "password")))
                {
                    throw new Exception("The service did not start due to a logon failure.");
                }
            }
            // The state becomes running at once, so WaitFor succeeds on its first look; under the
            // Windows service control manager a service that was just started first reports
            // start_pending.
            oService.SetAttributeValue("state", e_ServiceState.running.ToString());
        }

        internal static void Stop(XElement oRoot, string sServerName, string sServiceName)
        {
            XElement oService = FindService(FindServer(oRoot, sServerName, false), sServiceName);
            if (oService == null) throw new Exception("Cannot open service '" + sServiceName + "' on computer '" + sServerName + "'.");
            if (GetState(oService) == e_ServiceState.stopped) throw new Exception("The service has not been started.");
            // Stopping likewise goes straight to stopped, where Windows first reports
            // stop_pending.
            oService.SetAttributeValue("state", e_ServiceState.stopped.ToString());
        }
        #endregion
    }
}
