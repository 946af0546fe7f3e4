// Stand-in for CalnoRix.Servers.ServiceConfigurationParameters (the maker's service install settings), written from
// its callers.
namespace CalnoRix.Servers
{
    public class ServiceConfigurationParameters
    {
        #region Fields
        private string _sServiceName;
        private e_Service_Type _eType;
        private e_Service_Start_Type _eStartType;
        private string _sBinaryPath;
        private string _sUserName;
        private string _sPassword;
        #endregion

        #region Constructors
        /// <summary>
        /// An empty sUserName means the service runs as LocalSystem.
        /// </summary>
        public ServiceConfigurationParameters(string sServiceName, e_Service_Type eType, e_Service_Start_Type eStartType, string sBinaryPath, string sUserName, string sPassword)
        {
            _sServiceName = sServiceName;
            _eType = eType;
            _eStartType = eStartType;
            _sBinaryPath = sBinaryPath;
            _sUserName = sUserName;
            _sPassword = sPassword;
        }
        #endregion

        #region Properties
        public string sServiceName { get { return _sServiceName; } }
        public e_Service_Type eType { get { return _eType; } }
        public e_Service_Start_Type eStartType { get { return _eStartType; } }
        public string sBinaryPath { get { return _sBinaryPath; } }
        public string sUserName { get { return _sUserName; } }
        public string sPassword { get { return _sPassword; } }
        #endregion
    }
}
