// Stand-in for CalnoRix.Users.sxImpersonator (the maker's Windows impersonation class), written from its callers:
// the logon is checked against the users of the stand-in network file; the impersonated context itself changes
// nothing on this machine.
using System;
using System.Runtime.InteropServices;
using System.Security;
using CalnoRix.Network;

namespace CalnoRix.Users
{
    public class sxImpersonator : IDisposable
    {
        #region Fields
        private string _sUserName;
        private string _sDomain;
        private SecureString _ssPassword;
        #endregion

        #region Constructors
        public sxImpersonator(string sUserName, string sDomain, SecureString ssPassword)
        {
            _sUserName = sUserName;
            _sDomain = sDomain;
            _ssPassword = ssPassword;
        }
        #endregion

        #region Functions
        public static SecureString StringToSecureString(string sValue)
        {
            var ssResult = new SecureString();
            foreach (char c in sValue ?? String.Empty) ssResult.AppendChar(c);
            ssResult.MakeReadOnly();
            return ssResult;
        }

        /// <summary>
        /// Logs the user on (domain user, or local user when sDomain names a computer); throws on a logon failure.
        /// </summary>
        public void Impersonate()
        {
            if (!sxNetworkFile.IsValidLogon(sxNetworkFile.Load(), _sDomain, _sUserName, ToPlain(_ssPassword)))
            {
                throw new Exception("An unexpected error occurred while impersonating '" + _sDomain + "\\" + _sUserName + "'." + Environment.NewLine + "Logon failure: unknown user name or bad password.");
            }
        }

        public void UndoImpersonation()
        {
        }

        public void Dispose()
        {
            UndoImpersonation();
        }

        private static string ToPlain(SecureString ssValue)
        {
            if (ssValue == null) return String.Empty;
            IntPtr pValue = Marshal.SecureStringToGlobalAllocUnicode(ssValue);
            try
            {
                return Marshal.PtrToStringUni(pValue);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(pValue);
            }
        }
        #endregion
    }
}
