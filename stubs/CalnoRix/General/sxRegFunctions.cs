// Stand-in for CalnoRix.General.sxRegFunctions (the maker's registry helpers), written from its callers.
using System;
using Microsoft.Win32;

namespace CalnoRix.General
{
    public class sxRegFunctions
    {
        /// <summary>
        /// Returns the named value of the key, or oDefault when the key is null or the value is missing. A DWord or
        /// QWord value is handed back as a number, a String as text.
        /// </summary>
        public static object GetRegValueWithDefault(RegistryKey oKey, string sValueName, object oDefault, RegistryValueKind eKind)
        {
            try
            {
                if (oKey == null) return oDefault;
                object oValue = oKey.GetValue(sValueName);
                if (oValue == null) return oDefault;
                switch (eKind)
                {
                    case RegistryValueKind.DWord:
                        return Convert.ToInt32(oValue);
                    case RegistryValueKind.QWord:
                        return Convert.ToInt64(oValue);
                    case RegistryValueKind.String:
                    case RegistryValueKind.ExpandString:
                        return Convert.ToString(oValue);
                    default:
                        return oValue;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("An unexpected error occurred while reading the registry value '" + sValueName + "'." + Environment.NewLine + ex.Message);
            }
        }
    }
}
