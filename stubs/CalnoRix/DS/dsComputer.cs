// Stand-in for CalnoRix.DS.dsComputer (the maker's Active Directory computer account class), written from its
// callers; the accounts are the computers of the stand-in network file.
using System;
using System.Xml.Linq;
using CalnoRix.Network;

namespace CalnoRix.DS
{
    public class dsComputer
    {
        #region Fields
        private string _sDomainName;
        private string _sSamAccountName;
        private DateTime? _dtLastLogonTimeStamp;
        private bool _bIsEnabled;
        #endregion

        #region Constructors
        /// <summary>
        /// Binds to the account sSamAccountName (NAME$) of the domain; throws when the domain or the account is not
        /// there.
        /// </summary>
        public dsComputer(string sDomainName, string sSamAccountName)
        {
            _sDomainName = sDomainName;
            _sSamAccountName = sSamAccountName;
            XElement oComputer = Find(sxNetworkFile.Load());
            DateTime? dtLastLogon = dsDirectory.LastLogon(oComputer);
            _dtLastLogonTimeStamp = dtLastLogon.HasValue ? dtLastLogon.Value.ToLocalTime() : (DateTime?)null;
            _bIsEnabled = sxNetworkFile.AttrBool(oComputer, "enabled", true);
        }
        #endregion

        #region Properties
        /// <summary>
        /// The last logon (local time), null when the computer never logged on.
        /// </summary>
        public DateTime? LastLogonTimeStamp
        {
            get { return _dtLastLogonTimeStamp; }
        }

        public bool IsEnabled
        {
            get { return _bIsEnabled; }
        }
        #endregion

        #region Functions
        /// <summary>
        /// Deletes the computer account with everything under it (its services and registry values go with it).
        /// </summary>
        public void DeleteTree()
        {
            try
            {
                sxNetworkFile.Update(oRoot =>
                {
                    Find(oRoot).Remove();
                    return true;
                });
            }
            catch (Exception ex)
            {
                throw new Exception("An unexpected error occurred while deleting the computer account '" + _sDomainName + "\\" + _sSamAccountName + "'." + Environment.NewLine + ex.Message);
            }
        }

        public void Dispose(bool bDisposing)
        {
        }

        private XElement Find(XElement oRoot)
        {
            XElement oDomain = sxNetworkFile.FindDomain(oRoot, _sDomainName);
            if (oDomain == null)
            {
                throw new Exception("The specified domain either does not exist or could not be contacted: '" + _sDomainName + "'.");
            }
            foreach (XElement oComputer in oDomain.Elements("computer"))
            {
                if (sxNetworkFile.Same(sxNetworkFile.Attr(oComputer, "name") + "$", _sSamAccountName)) return oComputer;
            }
            throw new Exception("There is no such object on the server: computer account '" + _sSamAccountName + "' in '" + _sDomainName + "'.");
        }
        #endregion
    }
}
