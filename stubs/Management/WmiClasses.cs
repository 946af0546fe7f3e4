// Stand-in for System.Management (WMI): the classes the stand-in answers, built from the stand-in network file.
//   root\cimv2 Win32_UserAccount: the computer's local accounts (SID = machineSid-rid, LocalAccount TRUE; the
//     localUser elements, or Administrator 500 and Guest 501 when it lists none) and, on a domain member, the domain's
//     users (SID = domain sid-rid, LocalAccount FALSE).
//   root\default StdRegProv Get*Value: the computer's registryValue elements; its susClientId attribute is the value
//     SusClientId of HKLM\SOFTWARE\Microsoft\Windows\CurrentVersion\WindowsUpdate.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using CalnoRix.Network;

namespace System.Management
{
    internal static class WmiClasses
    {
        public const uint HKEY_CLASSES_ROOT = 0x80000000;
        public const uint HKEY_CURRENT_USER = 0x80000001;
        public const uint HKEY_LOCAL_MACHINE = 0x80000002;
        public const uint HKEY_USERS = 0x80000003;
        public const uint HKEY_CURRENT_CONFIG = 0x80000005;

        public const string WINDOWS_UPDATE_KEY = @"SOFTWARE\Microsoft\Windows\CurrentVersion\WindowsUpdate";
        public const string SUS_CLIENT_ID = "SusClientId";

        // StdRegProv return values.
        private const uint ERROR_SUCCESS = 0;
        private const uint ERROR_VALUE_NOT_FOUND = 1;
        private const uint ERROR_KEY_NOT_FOUND = 2;
        private const uint WBEM_E_TYPE_MISMATCH = 0x80041005;

        #region Win32_UserAccount
        public static IEnumerable<Dictionary<string, object>> Instances(XElement oRoot, XElement oComputer, string sNamespace, string sClassName)
        {
            if (String.Equals(sNamespace, "root\\cimv2", StringComparison.OrdinalIgnoreCase) && String.Equals(sClassName, "Win32_UserAccount", StringComparison.OrdinalIgnoreCase))
            {
                return UserAccounts(oComputer);
            }
            // Any class other than Win32_UserAccount in root\cimv2 gives Invalid class here,
            // though WMI serves many other classes in both namespaces.
            throw new ManagementException("Invalid class ");
        }

        private static IEnumerable<Dictionary<string, object>> UserAccounts(XElement oComputer)
        {
            string sComputerName = sxNetworkFile.Attr(oComputer, "name").ToUpperInvariant();
            string sMachineSid = sxNetworkFile.Attr(oComputer, "machineSid");
            if (!String.IsNullOrEmpty(sMachineSid))
            {
                List<XElement> lLocal = oComputer.Elements("localUser").ToList();
                if (lLocal.Count == 0)
                {
                    lLocal.Add(new XElement("localUser", new XAttribute("name", "Administrator"), new XAttribute("rid", "500")));
                    lLocal.Add(new XElement("localUser", new XAttribute("name", "Guest"), new XAttribute("rid", "501"), new XAttribute("enabled", "false")));
                }
                foreach (XElement oUser in lLocal) yield return Account(sComputerName, sMachineSid, oUser, 1000 + lLocal.IndexOf(oUser), true);
            }
            XElement oDomain = oComputer.Parent != null && oComputer.Parent.Name == "domain" ? oComputer.Parent : null;
            string sDomainSid = oDomain == null ? null : sxNetworkFile.Attr(oDomain, "sid");
            if (!String.IsNullOrEmpty(sDomainSid))
            {
                List<XElement> lUsers = oDomain.Elements("user").ToList();
                string sNetBios = (sxNetworkFile.Attr(oDomain, "netbiosName") ?? sxNetworkFile.Attr(oDomain, "name")).ToUpperInvariant();
                foreach (XElement oUser in lUsers) yield return Account(sNetBios, sDomainSid, oUser, 1100 + lUsers.IndexOf(oUser), false);
            }
        }

        private static Dictionary<string, object> Account(string sDomain, string sBaseSid, XElement oUser, int iDefaultRid, bool bLocal)
        {
            string sName = sxNetworkFile.Attr(oUser, "name");
            string sRid = sxNetworkFile.Attr(oUser, "rid") ?? iDefaultRid.ToString(CultureInfo.InvariantCulture);
            // Only these eight properties exist here; the WMI class has more, such as FullName,
            // Description and AccountType, which here give Not found when read and Invalid query
            // when named in a WHERE clause. Status is OK for every account here, while WMI reports
            // Degraded for a disabled one.
            return new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
            {
                { "Caption", sDomain + "\\" + sName },
                { "Domain", sDomain },
                { "Name", sName },
                { "SID", sBaseSid + "-" + sRid },
                { "SIDType", (byte)1 },
                { "LocalAccount", bLocal },
                { "Disabled", !sxNetworkFile.AttrBool(oUser, "enabled", true) },
                { "Status", "OK" }
            };
        }
        #endregion

        #region StdRegProv
        public static bool IsStdRegProvMethod(string sMethodName)
        {
            // Only these five readers exist here; StdRegProv also has others, such as EnumKey,
            // EnumValues, GetQWORDValue and the Set methods, which give Method not implemented in
            // this stub.
            return new[] { "GetStringValue", "GetExpandedStringValue", "GetDWORDValue", "GetBinaryValue", "GetMultiStringValue" }
                .Contains(sMethodName, StringComparer.OrdinalIgnoreCase);
        }

        public static ManagementBaseObject InvokeStdRegProv(XElement oComputer, string sMethodName, ManagementBaseObject oInParams)
        {
            uint uiHive = Convert.ToUInt32(oInParams["hDefKey"] ?? HKEY_LOCAL_MACHINE);
            string sKey = Convert.ToString(oInParams["sSubKeyName"]) ?? String.Empty;
            string sValueName = Convert.ToString(oInParams["sValueName"]) ?? String.Empty;
            string sWantedType = WantedType(sMethodName);
            string sOutName = sWantedType == "REG_DWORD" || sWantedType == "REG_BINARY" ? "uValue" : "sValue";

            var oOut = new ManagementBaseObject();
            oOut[sOutName] = null;
            List<RegValue> lValues = RegistryValues(oComputer).Where(v => v.uiHive == uiHive).ToList();
            string sKeyTrim = sKey.Trim('\\');
            // A key counts as present only when a listed value sits in it or below it, so an empty
            // key that exists on Windows gives 2 (key not found) here instead of 1 (value not
            // found).
            bool bKeyExists = lValues.Any(v => v.sKey.Equals(sKeyTrim, StringComparison.OrdinalIgnoreCase) || v.sKey.StartsWith(sKeyTrim + "\\", StringComparison.OrdinalIgnoreCase));
            RegValue oValue = lValues.FirstOrDefault(v => v.sKey.Equals(sKeyTrim, StringComparison.OrdinalIgnoreCase) && v.sName.Equals(sValueName, StringComparison.OrdinalIgnoreCase));
            if (!bKeyExists)
            {
                oOut["ReturnValue"] = ERROR_KEY_NOT_FOUND;
            }
            else if (oValue == null)
            {
                oOut["ReturnValue"] = ERROR_VALUE_NOT_FOUND;
            }
            else if (!String.Equals(oValue.sType, sWantedType, StringComparison.OrdinalIgnoreCase))
            {
                oOut["ReturnValue"] = WBEM_E_TYPE_MISMATCH;
            }
            else
            {
                oOut["ReturnValue"] = ERROR_SUCCESS;
                oOut[sOutName] = ToData(oValue);
            }
            return oOut;
        }

        private static string WantedType(string sMethodName)
        {
            switch (sMethodName.ToLowerInvariant())
            {
                case "getexpandedstringvalue": return "REG_EXPAND_SZ";
                case "getdwordvalue": return "REG_DWORD";
                case "getbinaryvalue": return "REG_BINARY";
                case "getmultistringvalue": return "REG_MULTI_SZ";
                default: return "REG_SZ";
            }
        }

        private static object ToData(RegValue oValue)
        {
            switch (oValue.sType.ToUpperInvariant())
            {
                case "REG_DWORD":
                    return oValue.sData.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
                        ? UInt32.Parse(oValue.sData.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture)
                        : UInt32.Parse(oValue.sData, CultureInfo.InvariantCulture);
                case "REG_BINARY":
                    return oValue.sData.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries).Select(b => Byte.Parse(b, NumberStyles.HexNumber, CultureInfo.InvariantCulture)).ToArray();
                case "REG_MULTI_SZ":
                    return oValue.sData.Split('|');
                default:
                    return oValue.sData;
            }
        }

        private class RegValue
        {
            public uint uiHive;
            public string sKey;
            public string sName;
            public string sType;
            public string sData;
        }

        private static IEnumerable<RegValue> RegistryValues(XElement oComputer)
        {
            string sSusClientId = sxNetworkFile.Attr(oComputer, "susClientId");
            if (!String.IsNullOrEmpty(sSusClientId))
            {
                yield return new RegValue { uiHive = HKEY_LOCAL_MACHINE, sKey = WINDOWS_UPDATE_KEY, sName = SUS_CLIENT_ID, sType = "REG_SZ", sData = sSusClientId };
            }
            foreach (XElement oValue in oComputer.Elements("registryValue"))
            {
                yield return new RegValue
                {
                    uiHive = Hive(sxNetworkFile.Attr(oValue, "hive") ?? "HKEY_LOCAL_MACHINE"),
                    sKey = (sxNetworkFile.Attr(oValue, "key") ?? String.Empty).Trim('\\'),
                    sName = sxNetworkFile.Attr(oValue, "name") ?? String.Empty,
                    sType = sxNetworkFile.Attr(oValue, "type") ?? "REG_SZ",
                    sData = sxNetworkFile.Attr(oValue, "value") ?? String.Empty
                };
            }
        }

        private static uint Hive(string sHive)
        {
            switch (sHive.ToUpperInvariant())
            {
                case "HKCR": case "HKEY_CLASSES_ROOT": return HKEY_CLASSES_ROOT;
                case "HKCU": case "HKEY_CURRENT_USER": return HKEY_CURRENT_USER;
                case "HKU": case "HKEY_USERS": return HKEY_USERS;
                case "HKCC": case "HKEY_CURRENT_CONFIG": return HKEY_CURRENT_CONFIG;
                default: return HKEY_LOCAL_MACHINE;
            }
        }
        #endregion
    }
}
