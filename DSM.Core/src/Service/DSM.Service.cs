/*
 * Writes diagnostic messages to the Windows event log and, when verbose debugging is switched on
 * in the registry, to the debugger output through OutputDebugString. An instance fixes its log
 * name at construction, makes sure an event source of the same name exists and reads the verbose
 * flag once. The static WriteLog overloads build a new instance for each call, so each call reads
 * the flag again. Message parts are joined without separators before they are written.
 */
using System;
using System.Windows.Forms;
using System.Management;
using Microsoft.Win32;
using System.Reflection;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace DSM.Service
{
    public class sxDSMEventLogManager
    {
        public enum e_EvntLevels
        {
            INFORMATION,
            WARNING,
            ERROR
        }

        /// <summary>
        /// Registry value name read under _sRegPath, in both the current-user and the local-machine
        /// hive.
        /// </summary>
        const string VALUE_VERBOSE_DEBUG = "VerboseDebug";


        /// <summary>
        /// Set in Init; new StackFrame() describes the method that creates it, so this is a frame
        /// of Init itself.
        /// </summary>
        private System.Diagnostics.StackFrame _oStack;
        private string _sRegPath = @"SOFTWARE\CalnoRix\DuplicateSidsMonitor";
        private string _sLastError;
        /// <summary>
        /// Used both as the log name and as the event source name.
        /// </summary>
        private string _sEventLog = "Application";
        /// <summary>
        /// Set only by IsVerbose; it stays false unless a nonzero value is found.
        /// </summary>
        private bool _bIsVerbose;


        [DllImport("kernel32.dll", EntryPoint = "OutputDebugString")]
        private extern static void OutputDebugString(string lpOutputString);

        /// <summary>
        /// Logs to the sEventLog log, or to "Application" like the parameterless one when it is
        /// null.
        /// </summary>
        public sxDSMEventLogManager(string sEventLog)
        {
            if (sEventLog == null)
                sEventLog = "Application";
            _sEventLog = sEventLog;

            Init();
        }

        public sxDSMEventLogManager()
        {
            Init();
        }

        /// <summary>
        /// Runs from both constructors. The source is created under the same name as the log only
        /// when it does not exist yet, so later runs skip the creation.
        /// </summary>
        private void Init()
        {
            _oStack = new StackFrame();
            IsVerbose();

            if (!EventLog.SourceExists(_sEventLog))
                EventLog.CreateEventSource(_sEventLog, _sEventLog);

        }

        public string GetSignature(StackTrace oStack)
        {
            string sFullSignature = string.Empty;

            // Walks the frames from the highest index down, so the outermost caller's method comes
            // first in the joined string.
            for (int I = oStack.GetFrames().Length - 1; I >= 0; I--)
            {
                StackFrame StatFra = oStack.GetFrame(I);
                sFullSignature += StatFra.GetMethod();
            }

            MessageBox.Show(sFullSignature);

            string sFunction = MethodBase.GetCurrentMethod().ToString();
            sFunction =  _oStack.GetMethod().Name + _oStack.GetMethod().ReflectedType.ToString();


            MessageBox.Show(sFullSignature);

            return "";
        }

        /// <summary>
        /// Writes only to the debugger output, and only when verbose; nothing goes to the event
        /// log.
        /// </summary>
        public void LogEntry(string sMessage)
        {
            if (_bIsVerbose)
                OutputDebugString("[" + Application.ProductName + "]: " + sMessage);
        }

        public void LogEntry(int iEventID, e_EvntLevels eEventLevel, params string[] arrMessage)
        {
            string sMessage = string.Empty;

            // Parts are joined as they are; for example, ("Copy failed", ": ", "disk full")
            // becomes "Copy failed: disk full".
            foreach (string sCurrentMessage in arrMessage)
                sMessage += sCurrentMessage;

            if (_bIsVerbose)
                OutputDebugString("[" + Application.ProductName + "]: " + sMessage);

            // Information is the fallback for any level value outside the three enum members.
            EventLogEntryType t_EventLogEntryType = EventLogEntryType.Information;

            switch (eEventLevel)
            {
                case e_EvntLevels.INFORMATION:
                    t_EventLogEntryType = EventLogEntryType.Information;
                    break;
                case e_EvntLevels.ERROR:
                    t_EventLogEntryType = EventLogEntryType.Error;
                    break;
                case e_EvntLevels.WARNING:
                    t_EventLogEntryType = EventLogEntryType.Warning;
                    break;
            }

            EventLog.WriteEntry(_sEventLog, sMessage, t_EventLogEntryType, iEventID);
        }

        /// <summary>
        /// Each call creates a new manager, so Init checks the event source and reads the verbose
        /// flag again every time.
        /// </summary>
        public static void WriteLog(string sMessage)
        {
            sxDSMEventLogManager oEventLog = new sxDSMEventLogManager();
            oEventLog.LogEntry(sMessage);
        }

        public static void WriteLog(int iEventID, e_EvntLevels eEventLevel, params string[] arrMessage)
        {
            sxDSMEventLogManager oEventLog = new sxDSMEventLogManager();

            string sMessage = string.Empty;

            foreach (string sCurrentMessage in arrMessage)
                sMessage += sCurrentMessage;

            oEventLog.IsVerbose();

            if (oEventLog._bIsVerbose)
                OutputDebugString("[" + Application.ProductName + "]: " + sMessage);

            EventLogEntryType t_EventLogEntryType = EventLogEntryType.Information;

            switch (eEventLevel)
            {
                case e_EvntLevels.INFORMATION:
                    t_EventLogEntryType = EventLogEntryType.Information;
                    break;
                case e_EvntLevels.ERROR:
                    t_EventLogEntryType = EventLogEntryType.Error;
                    break;
                case e_EvntLevels.WARNING:
                    t_EventLogEntryType = EventLogEntryType.Warning;
                    break;
            }

            EventLog.WriteEntry(oEventLog._sEventLog, sMessage, t_EventLogEntryType, iEventID);
        }

        public bool bIsVerbose { get { return _bIsVerbose; } }

        public static string GetFunctionMembers(ParameterInfo[] arrParam)
        {
            string sMessage = string.Empty;

            // The function is the member that declares the parameters; an empty array names none.
            sMessage = "FunctionName: " + (arrParam.Length > 0 ? arrParam[0].Member.Name : string.Empty) + Environment.NewLine;

            // Each parameter adds one line; for example, Save(string path, int mode) gives
            // FunctionName: Save, Parameter: path and Parameter: mode, each followed by a newline.
            foreach (ParameterInfo I in arrParam)
                sMessage = sMessage + "Parameter: " + I.Name.ToString() + Environment.NewLine;

            return sMessage;
        }

        /// <summary>
        /// The current user's hive is checked first, and the local machine's only when that gives
        /// false, so either hive can turn verbose on. CreateSubKey creates the key if it is
        /// missing, and a missing value defaults to DWORD 0, which converts to false. Any exception
        /// is kept in _sLastError and leaves the flag at its last assigned value.
        /// </summary>
        private void IsVerbose()
        {
            try
            {
                RegistryKey oReg = Registry.CurrentUser.CreateSubKey(_sRegPath);
                _bIsVerbose = Convert.ToBoolean(CalnoRix.General.sxRegFunctions.GetRegValueWithDefault(oReg, VALUE_VERBOSE_DEBUG, 0, RegistryValueKind.DWord));
                oReg.Close();

                if (_bIsVerbose == false)
                {
                    oReg = Registry.LocalMachine.CreateSubKey(_sRegPath);
                    _bIsVerbose = Convert.ToBoolean(CalnoRix.General.sxRegFunctions.GetRegValueWithDefault(oReg, VALUE_VERBOSE_DEBUG, 0, RegistryValueKind.DWord));
                    oReg.Close();
                }
            }
            catch (System.Exception eError)
            {
                _sLastError = "An unexpected error occured while verifying verbose logging.\n" + eError.Message;
            }

        }


    }
}
