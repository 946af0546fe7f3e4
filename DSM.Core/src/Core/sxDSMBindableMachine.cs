using System;

using CalnoRix.General;

namespace DSM.Core{

    /// <summary>
    /// Represents a machine mapped to each row of the DataGridView in sxDSMComputersList
    /// </summary>
    public class sxDSMBindableMachine : sxDSMComputer{

        private DateTime? _dtLastConnectionAttempt;
        private DateTime? _dtLastSuccesfullAttempt;
        private string _sLastError;
        /// <summary>
        /// 1900-01-01 marks an empty date; the two date getters below return null in its place.
        /// </summary>
        private DateTime _dtmNullDate = new DateTime(1900, 1, 1);

        /// <summary>
        /// Constructor with all the possible initializations. (Retrieved from database).
        /// </summary>
        /// <param name="oManager"></param>
        public sxDSMBindableMachine(
                sxDSMManager oManager, 
                DateTime LastConnectionAttempt,
                DateTime LastSuccessfullAttempt,
                string MachineSid,
                string LastError,
                string MachineName,
                string DomainName,
                string MachineSusId,
                int DupStatus,
                DateTime LastLogonTime,
                string OS,
                string OSServicePack,
                bool IsAccountEnabled) : base(oManager, MachineName, DomainName){

            // Dates are stored exactly as passed, sentinel included; the translation to null
            // happens only when reading.
            _dtLastConnectionAttempt = LastConnectionAttempt;
            _dtLastSuccesfullAttempt = LastSuccessfullAttempt;
            
            sMachineSid = MachineSid;
            sMachineSusId = MachineSusId;
            dtLastLogonTime = LastLogonTime;
            sOS = OS;
            sOSServicePack = OSServicePack;
            bIsAccountEnabled = IsAccountEnabled;
            // The cast does not check the value, so an int outside e_DuplicationType is kept as an
            // undefined enum value.
            iDupStatus = (e_DuplicationType)DupStatus;
            
            _sLastError = LastError;
        }

        /// <summary>
        /// Simplified constructor with initializations not related with the DB.
        /// </summary>
        public sxDSMBindableMachine(sxDSMManager oManager, DateTime LastConnectionAttempt, DateTime LastSuccessfullAttempt, string LastError, string MachineName, string DomainName) : base(oManager, MachineName, DomainName) {
            //Only set the following properties because other are initialized by base constructor.
            _dtLastConnectionAttempt = LastConnectionAttempt;
            _dtLastSuccesfullAttempt = LastSuccessfullAttempt;
            _sLastError = LastError;
        }

        /// <summary>
        /// Alias for bBootAfterChange; reads and writes pass straight through with no extra state.
        /// </summary>
        public bool bReboot
        {
            get { return bBootAfterChange; }
            set { bBootAfterChange = value; }
        }

        /// <summary>
        /// Returns dtLastConnAttempt if its not empty, if its empty returns null.
        /// </summary>
        public DateTime? dtLastConnectionAttempt
        {
            // A null field also returns null, because null compared with the sentinel is unequal.
            // Setting the sentinel date reads back as null.
            get { return ((_dtLastConnectionAttempt != _dtmNullDate) ? (_dtLastConnectionAttempt) : (null)); }
            set { _dtLastConnectionAttempt = value; }
        }

        /// <summary>
        /// Returns dtLastSuccConnAttempt if its not empty, if its empty returns null.
        /// </summary>
        public DateTime? dtLastSuccesfullAttempt
        {
            get { return ((_dtLastSuccesfullAttempt != _dtmNullDate) ? (_dtLastSuccesfullAttempt) : (null)); }
            set { _dtLastSuccesfullAttempt = value;}
        }

        /// <summary>
        /// Get or set the last error that appears when trying to connect with the machine
        /// </summary>
        public string sLastError
        {
            get { return (_sLastError) ;}
            set { _sLastError = value;}
        }

    }//class
}//namespace
