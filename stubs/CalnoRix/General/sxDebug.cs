// Stand-in for CalnoRix.General.sxDebug (the maker's debugging helpers), written from its callers.
using System;
using System.Text;

namespace CalnoRix.General
{
    public class sxDebug
    {
        /// <summary>
        /// The messages of an exception and all its inner exceptions, outermost first, joined by sSeparator.
        /// </summary>
        public static string GetRecursiveException(Exception ex, string sSeparator)
        {
            var sbMessages = new StringBuilder();
            for (Exception oCurrent = ex; oCurrent != null; oCurrent = oCurrent.InnerException)
            {
                if (sbMessages.Length > 0) sbMessages.Append(sSeparator);
                sbMessages.Append(oCurrent.Message);
            }
            return sbMessages.ToString();
        }
    }
}
