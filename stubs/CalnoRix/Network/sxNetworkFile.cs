// Stand-in support (no original): reads and writes the stand-in network file, the one XML file that describes the
// hosts the CalnoRix.DS / Users / Servers stand-ins and the System.Management stand-in answer for (domains, their
// users and computers, the services and registry values of each computer). Format: stubs/network.xml.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;

namespace CalnoRix.Network
{
    /// <summary>
    /// The file is named by the environment variable DSM_NETWORK_FILE, else network.xml beside the program. Every read
    /// loads the file afresh, so a change made by another process is seen at once. Changes are written to a temporary
    /// file that then replaces the original, under a lock file that other processes honour too.
    /// </summary>
    public static class sxNetworkFile
    {
        public const string ENV_NETWORK_FILE = "DSM_NETWORK_FILE";
        private static readonly object _oLocker = new object();

        #region Path
        public static string sPath
        {
            get
            {
                string sEnvPath = Environment.GetEnvironmentVariable(ENV_NETWORK_FILE);
                if (!String.IsNullOrEmpty(sEnvPath)) return sEnvPath;
                return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "network.xml");
            }
        }
        #endregion

        #region Read / write
        /// <summary>
        /// The root element (network) of a fresh copy of the file.
        /// </summary>
        public static XElement Load()
        {
            string sFile = sPath;
            for (int iTry = 0; ; iTry++)
            {
                try
                {
                    return XDocument.Load(sFile).Root;
                }
                catch (Exception ex) when ((ex is IOException || ex is System.Xml.XmlException) && iTry < 20 && File.Exists(sFile))
                {
                    Thread.Sleep(50);
                }
                catch (Exception ex)
                {
                    throw new Exception("An unexpected error occurred while reading the network file '" + sFile + "'." + Environment.NewLine + ex.Message);
                }
            }
        }

        /// <summary>
        /// Loads the file, lets fnChange alter it and writes it back; returns what fnChange returns.
        /// </summary>
        public static T Update<T>(Func<XElement, T> fnChange)
        {
            string sFile = sPath;
            string sLock = sFile + ".lock";
            lock (_oLocker)
            {
                AcquireFileLock(sLock);
                try
                {
                    XDocument oDoc = XDocument.Load(sFile, LoadOptions.PreserveWhitespace);
                    T oResult = fnChange(oDoc.Root);
                    string sTemp = sFile + "." + Guid.NewGuid().ToString("N") + ".tmp";
                    oDoc.Save(sTemp, SaveOptions.DisableFormatting);
                    File.Replace(sTemp, sFile, null);
                    return oResult;
                }
                finally
                {
                    try { File.Delete(sLock); } catch (Exception) { }
                }
            }
        }

        private static void AcquireFileLock(string sLock)
        {
            DateTime dtGiveUp = DateTime.UtcNow.AddSeconds(30);
            while (true)
            {
                try
                {
                    using (new FileStream(sLock, FileMode.CreateNew, FileAccess.Write, FileShare.None)) { }
                    return;
                }
                catch (IOException)
                {
                    // A lock left by a process that died is taken over after ten seconds.
                    try
                    {
                        if (File.Exists(sLock) && File.GetLastWriteTimeUtc(sLock) < DateTime.UtcNow.AddSeconds(-10)) File.Delete(sLock);
                    }
                    catch (Exception) { }
                    if (DateTime.UtcNow > dtGiveUp) throw new Exception("The network file is locked: " + sLock);
                    Thread.Sleep(20);
                }
            }
        }
        #endregion

        #region Look-ups
        public static string Attr(XElement oElement, string sName)
        {
            XAttribute oAttr = oElement.Attribute(sName);
            return oAttr == null ? null : oAttr.Value;
        }

        public static bool AttrBool(XElement oElement, string sName, bool bDefault)
        {
            string sValue = Attr(oElement, sName);
            return String.IsNullOrEmpty(sValue) ? bDefault : Convert.ToBoolean(sValue);
        }

        public static IEnumerable<XElement> Domains(XElement oRoot)
        {
            return oRoot.Elements("domain");
        }

        /// <summary>
        /// A domain by its DNS name or its NetBIOS name, ignoring case; null when there is none.
        /// </summary>
        public static XElement FindDomain(XElement oRoot, string sDomainName)
        {
            if (String.IsNullOrEmpty(sDomainName)) return null;
            return Domains(oRoot).FirstOrDefault(d => Same(Attr(d, "name"), sDomainName) || Same(Attr(d, "netbiosName"), sDomainName));
        }

        /// <summary>
        /// A computer of any domain, or a stand-alone server, by its name, its account name (NAME$) or its DNS name
        /// (NAME.domain); null when there is none.
        /// </summary>
        public static XElement FindComputer(XElement oRoot, string sComputerName)
        {
            if (String.IsNullOrEmpty(sComputerName)) return null;
            string sName = sComputerName.Trim().TrimStart('\\').TrimEnd('$');
            foreach (XElement oComputer in oRoot.Descendants().Where(e => e.Name == "computer" || e.Name == "server"))
            {
                if (Same(Attr(oComputer, "name"), sName) || Same(sDnsHostName(oComputer), sName)) return oComputer;
            }
            return null;
        }

        public static string sDnsHostName(XElement oComputer)
        {
            XElement oDomain = oComputer.Parent != null && oComputer.Parent.Name == "domain" ? oComputer.Parent : null;
            return oDomain == null ? Attr(oComputer, "name") : Attr(oComputer, "name") + "." + Attr(oDomain, "name");
        }

        /// <summary>
        /// A computer answers on the network when it has an address (stubs/hosts.sh maps its name to that address).
        /// </summary>
        public static bool IsAnswering(XElement oComputer)
        {
            return !String.IsNullOrEmpty(Attr(oComputer, "address"));
        }

        /// <summary>
        /// Splits DOMAIN\user or user@domain; a bare name keeps sDefaultDomain.
        /// </summary>
        public static void SplitUserName(string sFullName, string sDefaultDomain, out string sUser, out string sDomain)
        {
            sUser = sFullName ?? String.Empty;
            sDomain = sDefaultDomain;
            int iSlash = sUser.IndexOf('\\');
            int iAt = sUser.LastIndexOf('@');
            if (iSlash >= 0)
            {
                sDomain = sUser.Substring(0, iSlash);
                sUser = sUser.Substring(iSlash + 1);
            }
            else if (iAt >= 0)
            {
                sDomain = sUser.Substring(iAt + 1);
                sUser = sUser.Substring(0, iAt);
            }
        }

        /// <summary>
        /// The user of a domain (or a local user of a computer, when sDomain names a computer); null when there is none.
        /// </summary>
        public static XElement FindUser(XElement oRoot, string sDomain, string sUser)
        {
            XElement oOwner = FindDomain(oRoot, sDomain);
            IEnumerable<XElement> eUsers;
            if (oOwner != null)
            {
                eUsers = oOwner.Elements("user");
            }
            else
            {
                oOwner = FindComputer(oRoot, sDomain);
                if (oOwner == null || sDomain.Contains(".")) return null;
                eUsers = oOwner.Elements("localUser");
            }
            return eUsers.FirstOrDefault(u => Same(Attr(u, "name"), sUser));
        }

        /// <summary>
        /// True when the user exists and the password is the user's (a password is compared exactly).
        /// </summary>
        public static bool IsValidLogon(XElement oRoot, string sDomain, string sUser, string sPassword)
        {
            XElement oUser = FindUser(oRoot, sDomain, sUser);
            return oUser != null && AttrBool(oUser, "enabled", true) && (Attr(oUser, "password") ?? String.Empty) == (sPassword ?? String.Empty);
        }

        public static bool Same(string sLeft, string sRight)
        {
            return sLeft != null && sRight != null && String.Equals(sLeft, sRight, StringComparison.OrdinalIgnoreCase);
        }
        #endregion
    }
}
