// Stand-in for CalnoRix.DS.dsDomain (the maker's Active Directory domain class), written from its callers; the
// domains are those of the stand-in network file.
using System;
using System.DirectoryServices;
using System.Xml.Linq;
using CalnoRix.Network;

namespace CalnoRix.DS
{
    public class dsDomain
    {
        #region Fields
        private string _sDomainName;
        private DirectoryEntry _oDE;
        #endregion

        #region Constructors
        internal dsDomain(XElement oDomain)
        {
            _sDomainName = sxNetworkFile.Attr(oDomain, "name");
        }
        #endregion

        #region Properties
        /// <summary>
        /// The DNS name of the domain, e.g. corp.test.
        /// </summary>
        public string DomainName
        {
            get { return _sDomainName; }
        }

        /// <summary>
        /// The entry of the domain's root (LDAP://name); it is not bound until used.
        /// </summary>
        public DirectoryEntry oDE
        {
            get
            {
                if (_oDE == null) _oDE = new DirectoryEntry("LDAP://" + _sDomainName);
                return _oDE;
            }
        }
        #endregion

        #region Functions
        /// <summary>
        /// Does the domain have this user? sUserName may be "user", "DOMAIN\user" or "user@domain"; a name that names
        /// another domain is not this domain's user.
        /// </summary>
        public bool IsUserExists(string sUserName)
        {
            string sUser, sDomain;
            sxNetworkFile.SplitUserName(sUserName, _sDomainName, out sUser, out sDomain);
            XElement oRoot = sxNetworkFile.Load();
            XElement oDomain = sxNetworkFile.FindDomain(oRoot, sDomain);
            return oDomain != null && sxNetworkFile.Same(sxNetworkFile.Attr(oDomain, "name"), _sDomainName)
                && sxNetworkFile.FindUser(oRoot, sDomain, sUser) != null;
        }

        /// <summary>
        /// Does the domain have this user, with this password (a logon would succeed)?
        /// </summary>
        public bool IsUserExists(string sUserName, string sPassword)
        {
            string sUser, sDomain;
            sxNetworkFile.SplitUserName(sUserName, _sDomainName, out sUser, out sDomain);
            return IsUserExists(sUserName) && sxNetworkFile.IsValidLogon(sxNetworkFile.Load(), sDomain, sUser, sPassword);
        }

        public override string ToString()
        {
            return _sDomainName;
        }
        #endregion
    }
}
