// Stand-in for CalnoRix.Servers.sxService (the maker's class for one installed service), written from its callers:
// a snapshot of a service of the stand-in network file, taken when it was looked up.
using System;
using System.Xml.Linq;
using CalnoRix.Network;

namespace CalnoRix.Servers
{
    public class sxService : IDisposable
    {
        #region Fields
        private string _sServerName;
        private string _sServiceName;
        private string _sServiceDisplayName;
        private string _sServiceLogOnType;
        private e_ServiceState _eServiceState;
        private string _sLastError;
        #endregion

        #region Constructors
        internal sxService(string sServerName, XElement oService)
        {
            _sServerName = sServerName;
            _sServiceName = sxNetworkFile.Attr(oService, "name");
            _sServiceDisplayName = sxNetworkFile.Attr(oService, "displayName") ?? _sServiceName;
            _sServiceLogOnType = sxNetworkFile.Attr(oService, "logOnType") ?? sxServiceCommands.LOCAL_SYSTEM;
            _eServiceState = sxServiceCommands.GetState(oService);
        }
        #endregion

        #region Properties
        public string sServiceDisplayName { get { return _sServiceDisplayName; } }
        /// <summary>
        /// The account the service logs on as (LocalSystem, or DOMAIN\user).
        /// </summary>
        public string sServiceLogOnType { get { return _sServiceLogOnType; } }
        public e_ServiceState eServiceState { get { return _eServiceState; } }
        /// <summary>
        /// Null unless the last command on this object failed.
        /// </summary>
        public string sLastError { get { return _sLastError; } }
        #endregion

        #region Functions
        public void StartService()
        {
            _sLastError = null;
            try
            {
                sxNetworkFile.Update(oRoot =>
                {
                    sxServiceCommands.Start(oRoot, _sServerName, _sServiceName);
                    return true;
                });
                _eServiceState = e_ServiceState.running;
            }
            catch (Exception ex)
            {
                _sLastError = ex.Message;
            }
        }

        public void Dispose()
        {
        }
        #endregion
    }
}
