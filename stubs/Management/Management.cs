// Stand-in for System.Management (WMI), written from its callers in DSM.Core (sxDSMComputer, sxDSMRegistry): a WQL
// query of Win32_UserAccount in root\cimv2 and the StdRegProv registry readers in root\default, answered from the
// stand-in network file. A machine that is not there or does not answer fails as WMI does (RPC server unavailable),
// and wrong credentials give access denied.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using CalnoRix.Network;

namespace System.Management
{
    public enum ImpersonationLevel
    {
        Impersonate = 3
    }

    public class ConnectionOptions
    {
        public TimeSpan Timeout { get; set; }
        public ImpersonationLevel Impersonation { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
    }

    public class ObjectGetOptions
    {
    }

    public class InvokeMethodOptions
    {
    }

    public class ManagementException : SystemException
    {
        public ManagementException(string sMessage) : base(sMessage)
        {
        }
    }

    public class ManagementPath
    {
        public string Path { get; set; }

        public ManagementPath(string sPath)
        {
            Path = sPath;
        }
    }

    public class ObjectQuery
    {
        public string QueryString { get; set; }

        public ObjectQuery(string sQuery)
        {
            QueryString = sQuery;
        }
    }

    /// <summary>
    /// \\computer\namespace. Connect checks that the computer answers and that the credentials of the options are
    /// valid there.
    /// </summary>
    public class ManagementScope
    {
        public ManagementPath Path { get; set; }
        public ConnectionOptions Options { get; set; }

        public ManagementScope(string sPath, ConnectionOptions oOptions)
        {
            Path = new ManagementPath(sPath);
            Options = oOptions ?? new ConnectionOptions();
        }

        internal string sServer
        {
            get
            {
                string sPath = Path.Path ?? String.Empty;
                if (!sPath.StartsWith(@"\\")) return ".";
                int iEnd = sPath.IndexOf('\\', 2);
                return iEnd < 0 ? sPath.Substring(2) : sPath.Substring(2, iEnd - 2);
            }
        }

        internal string sNamespace
        {
            get
            {
                string sPath = Path.Path ?? String.Empty;
                if (!sPath.StartsWith(@"\\")) return sPath.Trim('\\');
                int iEnd = sPath.IndexOf('\\', 2);
                return iEnd < 0 ? "root\\cimv2" : sPath.Substring(iEnd + 1).Trim('\\');
            }
        }

        public void Connect()
        {
            Connect(sxNetworkFile.Load());
        }

        /// <summary>
        /// The computer's element of the network file.
        /// </summary>
        internal XElement Connect(XElement oRoot)
        {
            XElement oComputer = sxNetworkFile.FindComputer(oRoot, sServer);
            if (oComputer == null || !sxNetworkFile.IsAnswering(oComputer))
            {
                throw new COMException("The RPC server is unavailable. (Exception from HRESULT: 0x800706BA)", unchecked((int)0x800706BA));
            }
            if (!String.IsNullOrEmpty(Options.Username))
            {
                XElement oDomain = oComputer.Parent != null && oComputer.Parent.Name == "domain" ? oComputer.Parent : null;
                string sUser, sDomain;
                sxNetworkFile.SplitUserName(Options.Username, oDomain == null ? sxNetworkFile.Attr(oComputer, "name") : sxNetworkFile.Attr(oDomain, "name"), out sUser, out sDomain);
                if (sDomain == ".") sDomain = sxNetworkFile.Attr(oComputer, "name");
                if (!sxNetworkFile.IsValidLogon(oRoot, sDomain, sUser, Options.Password))
                {
                    throw new UnauthorizedAccessException("Access is denied. (Exception from HRESULT: 0x80070005 (E_ACCESSDENIED))");
                }
            }
            if (!String.Equals(sNamespace, "root\\cimv2", StringComparison.OrdinalIgnoreCase) && !String.Equals(sNamespace, "root\\default", StringComparison.OrdinalIgnoreCase))
            {
                throw new ManagementException("Invalid namespace ");
            }
            return oComputer;
        }
    }

    public class PropertyData
    {
        public object Value { get; set; }

        internal PropertyData(object oValue)
        {
            Value = oValue;
        }
    }

    public class PropertyDataCollection
    {
        private readonly Dictionary<string, PropertyData> _dictProperties = new Dictionary<string, PropertyData>(StringComparer.OrdinalIgnoreCase);

        public PropertyData this[string sName]
        {
            get
            {
                PropertyData oProperty;
                if (!_dictProperties.TryGetValue(sName, out oProperty)) throw new ManagementException("Not found ");
                return oProperty;
            }
        }

        internal void Set(string sName, object oValue)
        {
            PropertyData oProperty;
            if (_dictProperties.TryGetValue(sName, out oProperty)) oProperty.Value = oValue;
            else _dictProperties[sName] = new PropertyData(oValue);
        }
    }

    public class ManagementBaseObject : IDisposable
    {
        private readonly PropertyDataCollection _oProperties = new PropertyDataCollection();

        public PropertyDataCollection Properties
        {
            get { return _oProperties; }
        }

        public object this[string sPropertyName]
        {
            get { return _oProperties[sPropertyName].Value; }
            // Setting a name the object lacks adds it in this stub, whereas in System.Management
            // only properties that the WMI object defines can be set, and any other name throws a
            // ManagementException (Not found).
            set { _oProperties.Set(sPropertyName, value); }
        }

        /// <summary>
        /// Dispose does nothing in this stub, whereas in System.Management it releases the
        /// underlying WMI object.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class ManagementObject : ManagementBaseObject
    {
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private readonly List<ManagementBaseObject> _lObjects;

        internal ManagementObjectCollection(List<ManagementBaseObject> lObjects)
        {
            _lObjects = lObjects;
        }

        public IEnumerator GetEnumerator()
        {
            return _lObjects.GetEnumerator();
        }

        /// <summary>
        /// Dispose does nothing here, whereas the System.Management collection releases its WMI
        /// enumerator.
        /// </summary>
        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Runs "SELECT * FROM class [WHERE ...]" on the scope's computer; see WmiClasses for the classes it knows.
    /// </summary>
    public class ManagementObjectSearcher : IDisposable
    {
        public ManagementScope Scope { get; set; }
        public ObjectQuery Query { get; set; }

        public ManagementObjectSearcher(ManagementScope oScope, ObjectQuery oQuery)
        {
            Scope = oScope;
            Query = oQuery;
        }

        public ManagementObjectCollection Get()
        {
            XElement oRoot = sxNetworkFile.Load();
            XElement oComputer = Scope.Connect(oRoot);
            var oQuery = new WqlQuery(Query.QueryString);
            var lResult = new List<ManagementBaseObject>();
            foreach (Dictionary<string, object> dictRow in WmiClasses.Instances(oRoot, oComputer, Scope.sNamespace, oQuery.sClassName))
            {
                if (!oQuery.IsMatch(dictRow)) continue;
                var oObject = new ManagementObject();
                foreach (KeyValuePair<string, object> oPair in dictRow) oObject[oPair.Key] = oPair.Value;
                lResult.Add(oObject);
            }
            return new ManagementObjectCollection(lResult);
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// A WMI class with methods; StdRegProv in root\default is the one it knows.
    /// </summary>
    public class ManagementClass : ManagementObject
    {
        public ManagementScope Scope { get; set; }
        public ManagementPath Path { get; set; }

        /// <summary>
        /// The get options are ignored in this stub, whereas System.Management uses them when it
        /// binds to the class.
        /// </summary>
        public ManagementClass(ManagementScope oScope, ManagementPath oPath, ObjectGetOptions oOptions)
        {
            Scope = oScope;
            Path = oPath;
        }

        public ManagementBaseObject GetMethodParameters(string sMethodName)
        {
            Scope.Connect();
            CheckMethod(sMethodName);
            var oParams = new ManagementBaseObject();
            foreach (string sName in new[] { "hDefKey", "sSubKeyName", "sValueName" }) oParams[sName] = null;
            oParams["hDefKey"] = WmiClasses.HKEY_LOCAL_MACHINE;
            return oParams;
        }

        /// <summary>
        /// The invoke options, such as a timeout, are ignored here, unlike in System.Management.
        /// </summary>
        public ManagementBaseObject InvokeMethod(string sMethodName, ManagementBaseObject oInParams, InvokeMethodOptions oOptions)
        {
            XElement oRoot = sxNetworkFile.Load();
            XElement oComputer = Scope.Connect(oRoot);
            CheckMethod(sMethodName);
            return WmiClasses.InvokeStdRegProv(oComputer, sMethodName, oInParams);
        }

        private void CheckMethod(string sMethodName)
        {
            if (!String.Equals(Path.Path, "StdRegProv", StringComparison.OrdinalIgnoreCase) || !String.Equals(Scope.sNamespace, "root\\default", StringComparison.OrdinalIgnoreCase))
            {
                throw new ManagementException("Invalid class ");
            }
            if (!WmiClasses.IsStdRegProvMethod(sMethodName)) throw new ManagementException("Method not implemented ");
        }
    }
}
