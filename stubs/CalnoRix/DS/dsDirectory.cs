// Stand-in support for CalnoRix.DS (no original): the directory objects (computers and users) of a domain of the
// stand-in network file, with the attributes Active Directory gives them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using CalnoRix.Network;

namespace CalnoRix.DS
{
    internal static class dsDirectory
    {
        private const int UF_ACCOUNTDISABLE = 0x2;
        private const int UF_NORMAL_ACCOUNT = 0x200;
        private const int UF_WORKSTATION_TRUST_ACCOUNT = 0x1000;
        private const int UF_SERVER_TRUST_ACCOUNT = 0x2000;
        private const int UF_TRUSTED_FOR_DELEGATION = 0x80000;

        /// <summary>
        /// The domain's objects with their attributes (names without regard to case, every value as text).
        /// </summary>
        public static IEnumerable<KeyValuePair<XElement, Dictionary<string, List<string>>>> Objects(XElement oDomain)
        {
            foreach (XElement oComputer in oDomain.Elements("computer"))
                yield return new KeyValuePair<XElement, Dictionary<string, List<string>>>(oComputer, ComputerAttributes(oDomain, oComputer));
            foreach (XElement oUser in oDomain.Elements("user"))
                yield return new KeyValuePair<XElement, Dictionary<string, List<string>>>(oUser, UserAttributes(oDomain, oUser));
        }

        public static string DomainDN(XElement oDomain)
        {
            return String.Join(",", sxNetworkFile.Attr(oDomain, "name").Split('.').Select(p => "DC=" + p));
        }

        private static Dictionary<string, List<string>> ComputerAttributes(XElement oDomain, XElement oComputer)
        {
            string sName = sxNetworkFile.Attr(oComputer, "name");
            bool bIsDC = sxNetworkFile.AttrBool(oComputer, "dc", false);
            bool bEnabled = sxNetworkFile.AttrBool(oComputer, "enabled", true);
            var dict = NewAttributes();
            Add(dict, "objectClass", "top", "person", "organizationalPerson", "user", "computer");
            Add(dict, "objectCategory", "CN=Computer,CN=Schema,CN=Configuration," + DomainDN(oDomain));
            Add(dict, "cn", sName);
            Add(dict, "name", sName);
            Add(dict, "sAMAccountName", sName + "$");
            Add(dict, "dNSHostName", sxNetworkFile.sDnsHostName(oComputer));
            Add(dict, "distinguishedName", "CN=" + sName + "," + (bIsDC ? "OU=Domain Controllers," : "CN=Computers,") + DomainDN(oDomain));
            int iUac = (bIsDC ? UF_SERVER_TRUST_ACCOUNT | UF_TRUSTED_FOR_DELEGATION : UF_WORKSTATION_TRUST_ACCOUNT) | (bEnabled ? 0 : UF_ACCOUNTDISABLE);
            Add(dict, "userAccountControl", iUac.ToString(CultureInfo.InvariantCulture));
            if (bIsDC) Add(dict, "isCriticalSystemObject", "TRUE");
            Add(dict, "operatingSystem", sxNetworkFile.Attr(oComputer, "os"));
            Add(dict, "operatingSystemServicePack", sxNetworkFile.Attr(oComputer, "servicePack"));
            Add(dict, "description", sxNetworkFile.Attr(oComputer, "description"));
            DateTime? dtLastLogon = LastLogon(oComputer);
            if (dtLastLogon.HasValue)
            {
                string sFileTime = dtLastLogon.Value.ToFileTimeUtc().ToString(CultureInfo.InvariantCulture);
                // Both timestamps get the same time here, whereas in Active Directory lastLogon is
                // kept by each domain controller and not replicated, and lastLogonTimestamp is
                // replicated only after some days, so the two can differ.
                Add(dict, "lastLogonTimestamp", sFileTime);
                Add(dict, "lastLogon", sFileTime);
            }
            return dict;
        }

        private static Dictionary<string, List<string>> UserAttributes(XElement oDomain, XElement oUser)
        {
            string sName = sxNetworkFile.Attr(oUser, "name");
            bool bEnabled = sxNetworkFile.AttrBool(oUser, "enabled", true);
            var dict = NewAttributes();
            Add(dict, "objectClass", "top", "person", "organizationalPerson", "user");
            Add(dict, "objectCategory", "CN=Person,CN=Schema,CN=Configuration," + DomainDN(oDomain));
            Add(dict, "cn", sName);
            Add(dict, "name", sName);
            Add(dict, "sAMAccountName", sName);
            Add(dict, "distinguishedName", "CN=" + sName + ",CN=Users," + DomainDN(oDomain));
            Add(dict, "userAccountControl", (UF_NORMAL_ACCOUNT | (bEnabled ? 0 : UF_ACCOUNTDISABLE)).ToString(CultureInfo.InvariantCulture));
            return dict;
        }

        /// <summary>
        /// The lastLogon attribute of the file (an ISO 8601 time, UTC unless it says otherwise) as UTC; null when unset.
        /// </summary>
        public static DateTime? LastLogon(XElement oComputer)
        {
            string sValue = sxNetworkFile.Attr(oComputer, "lastLogon");
            if (String.IsNullOrEmpty(sValue)) return null;
            return DateTime.Parse(sValue, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
        }

        private static Dictionary<string, List<string>> NewAttributes()
        {
            return new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
        }

        private static void Add(Dictionary<string, List<string>> dict, string sName, params string[] arrValues)
        {
            var lValues = arrValues.Where(v => !String.IsNullOrEmpty(v)).ToList();
            if (lValues.Count > 0) dict[sName] = lValues;
        }
    }
}
