// Stand-in support for CalnoRix.DS (no original): evaluates an LDAP search filter (RFC 4515 with Active Directory's
// leniencies) against the attributes of a directory object of the stand-in network file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace CalnoRix.DS
{
    /// <summary>
    /// Supports &amp;, |, ! (also "(!attr=value)" without inner parentheses, as AD accepts), =, ~=, &gt;=, &lt;=,
    /// presence (attr=*), substrings with *, \XX escapes, and the extensible matches
    /// attr:1.2.840.113556.1.4.803:=n (bitwise AND) and attr:1.2.840.113556.1.4.804:=n (bitwise OR).
    /// Attribute names and string values compare without regard to case; a missing attribute makes an item false and
    /// its negation true. objectCategory=short matches the category whose first CN is that name.
    /// </summary>
    internal class dsLdapFilter
    {
        private const string RULE_BIT_AND = "1.2.840.113556.1.4.803";
        private const string RULE_BIT_OR = "1.2.840.113556.1.4.804";

        private readonly string _sFilter;
        private int _iPos;
        private readonly Func<Dictionary<string, List<string>>, bool> _fnMatch;

        public dsLdapFilter(string sFilter)
        {
            _sFilter = (sFilter ?? String.Empty).Trim();
            if (_sFilter.Length == 0) _sFilter = "(objectClass=*)";
            if (_sFilter[0] != '(') _sFilter = "(" + _sFilter + ")";
            _fnMatch = ParseFilter();
            SkipSpaces();
            if (_iPos != _sFilter.Length) throw Error("unexpected text after the filter");
        }

        public bool IsMatch(Dictionary<string, List<string>> dictAttributes)
        {
            return _fnMatch(dictAttributes);
        }

        #region Parser
        private Func<Dictionary<string, List<string>>, bool> ParseFilter()
        {
            SkipSpaces();
            Expect('(');
            SkipSpaces();
            Func<Dictionary<string, List<string>>, bool> fnResult;
            char c = Peek();
            if (c == '&' || c == '|')
            {
                _iPos++;
                var lParts = new List<Func<Dictionary<string, List<string>>, bool>>();
                SkipSpaces();
                while (Peek() == '(')
                {
                    lParts.Add(ParseFilter());
                    SkipSpaces();
                }
                if (c == '&') fnResult = a => lParts.All(p => p(a));
                else fnResult = a => lParts.Any(p => p(a));
            }
            else if (c == '!')
            {
                _iPos++;
                SkipSpaces();
                Func<Dictionary<string, List<string>>, bool> fnInner = Peek() == '(' ? ParseFilter() : ParseItem();
                fnResult = a => !fnInner(a);
            }
            else
            {
                fnResult = ParseItem();
            }
            SkipSpaces();
            Expect(')');
            return fnResult;
        }

        private Func<Dictionary<string, List<string>>, bool> ParseItem()
        {
            int iEnd = _iPos;
            while (iEnd < _sFilter.Length && _sFilter[iEnd] != ')') iEnd++;
            if (iEnd >= _sFilter.Length) throw Error("missing ')'");
            string sItem = _sFilter.Substring(_iPos, iEnd - _iPos);
            _iPos = iEnd;

            int iEq = sItem.IndexOf('=');
            if (iEq <= 0) throw Error("'" + sItem + "' is not a comparison");
            string sLeft = sItem.Substring(0, iEq);
            string sRawValue = sItem.Substring(iEq + 1);
            char cOp = '=';
            if (sLeft.EndsWith("~") || sLeft.EndsWith(">") || sLeft.EndsWith("<") || sLeft.EndsWith(":"))
            {
                cOp = sLeft[sLeft.Length - 1];
                sLeft = sLeft.Substring(0, sLeft.Length - 1);
            }
            sLeft = sLeft.Trim();

            if (cOp == ':')
            {
                // attr[:dn]:rule:=value
                string[] arrParts = sLeft.Split(':');
                string sAttr = arrParts[0];
                string sRule = arrParts[arrParts.Length - 1];
                long lMask = Convert.ToInt64(Unescape(sRawValue), CultureInfo.InvariantCulture);
                if (sRule == RULE_BIT_AND) return a => Values(a, sAttr).Any(v => { long l; return Int64.TryParse(v, out l) && (l & lMask) == lMask; });
                if (sRule == RULE_BIT_OR) return a => Values(a, sAttr).Any(v => { long l; return Int64.TryParse(v, out l) && (l & lMask) != 0; });
                // Any other rule ends the parse with an ArgumentException here, including the
                // chain rule 1.2.840.113556.1.4.1941, which Active Directory supports.
                throw Error("matching rule '" + sRule + "' is not supported");
            }
            if (cOp == '>' || cOp == '<')
            {
                string sValue = Unescape(sRawValue);
                int iSign = cOp == '>' ? 1 : -1;
                return a => Values(a, sLeft).Any(v => iSign * CompareOrdered(v, sValue) >= 0);
            }
            if (sRawValue == "*")
            {
                return a => Values(a, sLeft).Any();
            }
            if (cOp == '=' && sRawValue.Contains("*"))
            {
                string[] arrPieces = sRawValue.Split('*').Select(Unescape).ToArray();
                return a => Values(a, sLeft).Any(v => IsSubstringMatch(v, arrPieces));
            }
            string sExact = Unescape(sRawValue);
            // A short name matches only a category whose first CN is that same name, so
            // (objectCategory=user) finds nothing here. Active Directory instead maps a class name
            // to that class's default category, so there the same filter finds the CN=Person
            // objects.
            bool bCategory = String.Equals(sLeft, "objectCategory", StringComparison.OrdinalIgnoreCase) && !sExact.Contains("=");
            return a => Values(a, sLeft).Any(v => Same(v, sExact) || (bCategory && Same(FirstCN(v), sExact)));
        }
        #endregion

        #region Helpers
        private static IEnumerable<string> Values(Dictionary<string, List<string>> dictAttributes, string sAttr)
        {
            List<string> lValues;
            return dictAttributes.TryGetValue(sAttr, out lValues) ? lValues : Enumerable.Empty<string>();
        }

        private static bool Same(string sLeft, string sRight)
        {
            return String.Equals(sLeft, sRight, StringComparison.OrdinalIgnoreCase);
        }

        private static string FirstCN(string sDn)
        {
            if (!sDn.StartsWith("CN=", StringComparison.OrdinalIgnoreCase)) return null;
            int iComma = sDn.IndexOf(',');
            return iComma < 0 ? sDn.Substring(3) : sDn.Substring(3, iComma - 3);
        }

        private static int CompareOrdered(string sLeft, string sRight)
        {
            long lLeft, lRight;
            if (Int64.TryParse(sLeft, out lLeft) && Int64.TryParse(sRight, out lRight)) return lLeft.CompareTo(lRight);
            return String.Compare(sLeft, sRight, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// arrPieces are the parts between the stars: the first must start the value, the last end it, the others
        /// follow in order.
        /// </summary>
        private static bool IsSubstringMatch(string sValue, string[] arrPieces)
        {
            string sLower = sValue.ToLowerInvariant();
            int iAt = 0;
            for (int i = 0; i < arrPieces.Length; i++)
            {
                string sPiece = arrPieces[i].ToLowerInvariant();
                if (sPiece.Length == 0) continue;
                if (i == 0)
                {
                    if (!sLower.StartsWith(sPiece, StringComparison.Ordinal)) return false;
                    iAt = sPiece.Length;
                }
                else if (i == arrPieces.Length - 1)
                {
                    return sLower.Length - sPiece.Length >= iAt && sLower.EndsWith(sPiece, StringComparison.Ordinal);
                }
                else
                {
                    int iFound = sLower.IndexOf(sPiece, iAt, StringComparison.Ordinal);
                    if (iFound < 0) return false;
                    iAt = iFound + sPiece.Length;
                }
            }
            return true;
        }

        private static string Unescape(string sValue)
        {
            if (!sValue.Contains("\\")) return sValue;
            var lBytes = new List<byte>();
            var sb = new StringBuilder();
            for (int i = 0; i < sValue.Length; i++)
            {
                if (sValue[i] == '\\' && i + 2 < sValue.Length)
                {
                    lBytes.Add(Convert.ToByte(sValue.Substring(i + 1, 2), 16));
                    i += 2;
                    continue;
                }
                if (lBytes.Count > 0) { sb.Append(Encoding.UTF8.GetString(lBytes.ToArray())); lBytes.Clear(); }
                sb.Append(sValue[i]);
            }
            if (lBytes.Count > 0) sb.Append(Encoding.UTF8.GetString(lBytes.ToArray()));
            return sb.ToString();
        }

        private char Peek()
        {
            if (_iPos >= _sFilter.Length) throw Error("unexpected end");
            return _sFilter[_iPos];
        }

        private void Expect(char c)
        {
            if (Peek() != c) throw Error("'" + c + "' expected at position " + _iPos);
            _iPos++;
        }

        private void SkipSpaces()
        {
            while (_iPos < _sFilter.Length && _sFilter[_iPos] == ' ') _iPos++;
        }

        private Exception Error(string sWhat)
        {
            return new ArgumentException("The search filter is invalid: " + sWhat + " in '" + _sFilter + "'.");
        }
        #endregion
    }
}
