using System;
using System.ServiceProcess;
using System.Threading;
using DSM.Core;

namespace DSM.Service
{
    /// <summary>
    /// The DSM service: every minute it asks the manager whether it is time to discover
    /// (a stored interval or the console's RunDiscover flag) and, if so, discovers the sids.
    /// The connection string is the one the wizard (or a caller) stored in the registry.
    /// </summary>
    public class sxDSMWindowsService : ServiceBase
    {
        #region Members

        private sxDSMEventLogManager _oEventLogManager;
        private sxDSMManager _oManager;
        private Timer _oMinutesTimer;

        /// <summary>
        /// 1 while a discovery runs, so that a timer tick never starts a second one.
        /// </summary>
        private int _iInProgress;

        private const int MINUTE_MS = 60000;

        #endregion

        #region Constructors

        /// <summary>
        /// The name sxDSMService installs the service under (DSM.Core's ServiceName resource).
        /// </summary>
        public sxDSMWindowsService()
        {
            this.ServiceName = "DSMService";
        }

        static void Main()
        {
            ServiceBase.Run(new sxDSMWindowsService());
        }

        #endregion

        #region Service events

        protected override void OnStart(string[] args)
        {
            try
            {
                _oEventLogManager = new sxDSMEventLogManager();
                _oManager = new sxDSMManager(_oEventLogManager, e_ApplicationType.Service);
                _oManager.SetConnectionStringFromReg();

                if (string.IsNullOrEmpty(_oManager.sConnectionString))
                {
                    _oEventLogManager.LogEntry((int)e_InfoMessages.ERROR_Connection_string_is_empty,
                                               sxDSMEventLogManager.e_EvntLevels.ERROR,
                                               new string[] { "The connection string is empty." });
                }

                // The first tick comes at once, so a RunDiscover request waiting at start is served.
                _oMinutesTimer = new Timer(MinutesTimer_Elapsed, null, 0, MINUTE_MS);
            }
            catch (Exception ex)
            {
                throw new Exception("An unexpected error occurred while trying to start the service." + Environment.NewLine + ex.Message);
            }
        }

        protected override void OnStop()
        {
            if (_oMinutesTimer != null)
            {
                _oMinutesTimer.Dispose();
            }
        }

        #endregion

        #region Timer

        private void MinutesTimer_Elapsed(object oState)
        {
            if (Interlocked.Exchange(ref _iInProgress, 1) == 1)
            {
                _oEventLogManager.LogEntry((int)e_InfoMessages.WARNING_Service_In_Progress,
                                           sxDSMEventLogManager.e_EvntLevels.WARNING,
                                           new string[] { "The previous discovery is still in progress." });
                return;
            }

            try
            {
                if (_oManager.IsTimeToRunTheService())
                {
                    _oManager.DiscoverSids();
                }
            }
            catch (Exception ex)
            {
                _oEventLogManager.LogEntry((int)e_InfoMessages.ERROR_Could_Not_Elapse_MinutesTimer,
                                           sxDSMEventLogManager.e_EvntLevels.ERROR,
                                           new string[] { "An unexpected error occurred while running the minutes timer." + Environment.NewLine, ex.Message });
            }
            finally
            {
                Interlocked.Exchange(ref _iInProgress, 0);
            }
        }

        #endregion
    }
}
