using System;
using License;

namespace FendaZa
{
    /// <summary>
    /// Class contain the data that is necessary for create a license
    /// </summary>
    public class sxLicenseData
    {
        #region Private & Internal Members

        /// <summary>
        /// Plain holder for license values. Nothing here validates counts, dates or names.
        /// </summary>
        private string _sIssuedTo;
        private string _sLicenseNum;
        private string _sIssuedBy;
        private string _sProductVersion;
        /// <summary>
        /// This is set only through the constructors and exposed read-only. With the parameterless
        /// constructor it stays at DateTime.MinValue.
        /// </summary>
        private DateTime _dtSubscriptionExpirationDate;
        /// <summary>
        /// Zero or negative counts are accepted as given, both by the constructors and by the
        /// setter.
        /// </summary>
        private int _iNumOfLicenses;
        private bool _bIsStandalone;

        #endregion

        #region External Members

        public int iNumOfLicenses
        {
            get { return _iNumOfLicenses; }
            set { _iNumOfLicenses = value; }
        }

        /// <summary>
        /// This is read-only from outside, so the expiration date can change only by building a new
        /// instance.
        /// </summary>
        internal DateTime dtSubscriptionExpirationDate
        {
            get { return _dtSubscriptionExpirationDate; }
        }

        /// <summary>
        /// Set and get the product version
        /// </summary>
        public string sProductVersion
        {
            get { return _sProductVersion; }
            set { _sProductVersion = value; }
        }

        /// <summary>
        /// Set and get the name of the client the license is issued to.
        /// </summary>
        public string sIssuedTo
        {
            get { return _sIssuedTo; }
            set { _sIssuedTo = value; }
        }

        /// <summary>
        /// Returns a license number
        /// </summary>
        internal string sLicenseNumber
        {
            // The license number is read-only and can only be supplied through the constructors.
            get { return _sLicenseNum; }
        }

        /// <summary>
        /// Set and get the name of the issuer of the license.
        /// </summary>
        internal string sIssuedBy
        {
            // No constructor sets the issuer, so it stays null until this setter is used.
            get { return _sIssuedBy; }
            set { _sIssuedBy = value; }
        }
        public bool bIsStandalone
        {
            get { return _bIsStandalone; }
            set { _bIsStandalone = value; }
        }

        #endregion
        #region Constructors

        /// <summary>
        /// This overload leaves the standalone flag false and the issuer null.
        /// </summary>
        internal sxLicenseData(string sLicenseNumber,string sIssuedTo, string sProductVersion,
            int iNumOfLicenses, DateTime dtExpirationDate)
        {
            _sLicenseNum = sLicenseNumber;
            _sIssuedTo = sIssuedTo;
            _sProductVersion = sProductVersion;
            _dtSubscriptionExpirationDate = dtExpirationDate;
            _iNumOfLicenses = iNumOfLicenses;
        }

        internal sxLicenseData(string sLicenseNumber, string sIssuedTo, string sProductVersion,
            int iNumOfLicenses, DateTime dtExpirationDate,bool bIsStandalone)
        {
            _sLicenseNum = sLicenseNumber;
            _sIssuedTo = sIssuedTo;
            _sProductVersion = sProductVersion;
            _dtSubscriptionExpirationDate = dtExpirationDate;
            _iNumOfLicenses = iNumOfLicenses;
            _bIsStandalone = bIsStandalone;
        }

        /// <summary>
        /// This leaves all strings null, the count 0, the date at DateTime.MinValue and the
        /// standalone flag false.
        /// </summary>
        internal sxLicenseData()
        {
        }

        #endregion

        /// <summary>
        /// This reads from the shared Status.KeyValueList rather than from this instance's fields.
        /// The value comes back as object and must be cast by the caller.
        /// </summary>
        internal object GetLicValByKey(string sKey)
        {
            return Status.KeyValueList[sKey];
        }
    }
}
