// Stand-in for SQL Server, as DSM.Core reaches it through System.Data.SqlClient (directly and through
// sxDBAccess): a console server on 127.0.0.1 that speaks enough TDS 7.4 for Mono's SqlClient and hands
// every SQL batch, stored-procedure call and transaction to MariaDB through MySqlConnector, one MariaDB
// connection per client connection. It computes nothing itself.
// Settings (environment variables): TDS_PORT (1433), TDS_MARIADB_HOST (127.0.0.1), TDS_MARIADB_PORT (3306),
// TDS_MARIADB_USER (dsm_tds), TDS_MARIADB_PASSWORD (dsm_tds), TDS_LOG (1; 0 turns the log off).
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace DSM.Stubs.TdsServer
{
    public static class sxTdsServer
    {
        #region Fields
        private static bool _bUseLogging = true;
        private static readonly object _oLogLock = new object();
        #endregion

        #region Properties
        public static bool bUseLogging
        {
            get { return _bUseLogging; }
        }
        #endregion

        #region Main
        public static int Main(string[] args)
        {
            try
            {
                int iPort = Convert.ToInt32(GetSetting("TDS_PORT", "1433"));
                _bUseLogging = GetSetting("TDS_LOG", "1") != "0";

                sxTdsSettings oSettings = new sxTdsSettings();
                oSettings.sHost = GetSetting("TDS_MARIADB_HOST", "127.0.0.1");
                oSettings.iPort = Convert.ToInt32(GetSetting("TDS_MARIADB_PORT", "3306"));
                oSettings.sUser = GetSetting("TDS_MARIADB_USER", "dsm_tds");
                oSettings.sPassword = GetSetting("TDS_MARIADB_PASSWORD", "dsm_tds");

                TcpListener oListener = new TcpListener(IPAddress.Loopback, iPort);
                oListener.Start();
                Log("listening on 127.0.0.1:" + iPort + ", MariaDB " + oSettings.sUser + "@" + oSettings.sHost + ":" + oSettings.iPort);

                while (true)
                {
                    TcpClient oClient = oListener.AcceptTcpClient();
                    oClient.NoDelay = true;
                    sxTdsSession oSession = new sxTdsSession(oClient, oSettings);
                    Thread oThread = new Thread(oSession.Run);
                    oThread.IsBackground = true;
                    oThread.Start();
                }
            }
            catch (Exception ex)
            {
                System.Console.Error.WriteLine("An unexpected error occurred while running the TDS stand-in" + Environment.NewLine + ex.Message);
                return 1;
            }
        }
        #endregion

        #region Helpers
        private static string GetSetting(string sName, string sDefault)
        {
            string sValue = Environment.GetEnvironmentVariable(sName);
            return string.IsNullOrEmpty(sValue) ? sDefault : sValue;
        }

        public static void Log(string sMessage)
        {
            if (_bUseLogging)
            {
                lock (_oLogLock)
                {
                    System.Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " [" + Thread.CurrentThread.ManagedThreadId + "] " + sMessage);
                }
            }
        }
        #endregion
    }

    /// <summary>Where and as whom the stand-in reaches MariaDB.</summary>
    public class sxTdsSettings
    {
        public string sHost { get; set; }
        public int iPort { get; set; }
        public string sUser { get; set; }
        public string sPassword { get; set; }
    }
}
