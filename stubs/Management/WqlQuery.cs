// Stand-in for System.Management (WMI): parses "SELECT * FROM class [WHERE condition]" and evaluates the condition
// (=, <>, !=, <, >, <=, >=, LIKE with % and _, IS [NOT] NULL, AND, OR, NOT, parentheses; strings in '' or "",
// TRUE/FALSE, numbers) on an instance's properties, without regard to case as WMI does.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace System.Management
{
    internal class WqlQuery
    {
        private readonly List<string> _lTokens = new List<string>();
        private int _iPos;
        private readonly Func<Dictionary<string, object>, bool> _fnWhere;

        public string sClassName { get; private set; }

        public WqlQuery(string sQuery)
        {
            Tokenize(sQuery ?? String.Empty);
            // Only the SELECT form is accepted here; WQL's ASSOCIATORS OF and REFERENCES OF
            // queries give Invalid query.
            ExpectWord("SELECT");
            while (_iPos < _lTokens.Count && !IsWord("FROM")) _iPos++;
            ExpectWord("FROM");
            sClassName = Next();
            if (_iPos < _lTokens.Count)
            {
                ExpectWord("WHERE");
                _fnWhere = ParseOr();
            }
            if (_iPos < _lTokens.Count) throw new ManagementException("Invalid query ");
        }

        public bool IsMatch(Dictionary<string, object> dictRow)
        {
            return _fnWhere == null || _fnWhere(dictRow);
        }

        #region Parser
        private Func<Dictionary<string, object>, bool> ParseOr()
        {
            var fnLeft = ParseAnd();
            while (IsWord("OR"))
            {
                _iPos++;
                var fnA = fnLeft;
                var fnB = ParseAnd();
                fnLeft = r => fnA(r) || fnB(r);
            }
            return fnLeft;
        }

        private Func<Dictionary<string, object>, bool> ParseAnd()
        {
            var fnLeft = ParseNot();
            while (IsWord("AND"))
            {
                _iPos++;
                var fnA = fnLeft;
                var fnB = ParseNot();
                fnLeft = r => fnA(r) && fnB(r);
            }
            return fnLeft;
        }

        private Func<Dictionary<string, object>, bool> ParseNot()
        {
            if (IsWord("NOT"))
            {
                _iPos++;
                var fnInner = ParseNot();
                return r => !fnInner(r);
            }
            if (Peek() == "(")
            {
                _iPos++;
                var fnInner = ParseOr();
                if (Next() != ")") throw new ManagementException("Invalid query ");
                return fnInner;
            }
            string sProperty = Next();
            if (IsWord("IS"))
            {
                _iPos++;
                bool bNot = false;
                if (IsWord("NOT")) { _iPos++; bNot = true; }
                ExpectWord("NULL");
                return r => (GetValue(r, sProperty) == null) != bNot;
            }
            string sOp = Next().ToUpperInvariant();
            object oLiteral = Literal(Next());
            if (sOp == "LIKE")
            {
                var oRegex = new Regex("^" + LikeToRegex(Convert.ToString(oLiteral, CultureInfo.InvariantCulture)) + "$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                return r => { object v = GetValue(r, sProperty); return v != null && oRegex.IsMatch(Convert.ToString(v, CultureInfo.InvariantCulture)); };
            }
            return r =>
            {
                object v = GetValue(r, sProperty);
                if (v == null) return false;
                int iCmp = Compare(v, oLiteral);
                switch (sOp)
                {
                    case "=": return iCmp == 0;
                    case "<>": case "!=": return iCmp != 0;
                    case "<": return iCmp < 0;
                    case ">": return iCmp > 0;
                    case "<=": return iCmp <= 0;
                    case ">=": return iCmp >= 0;
                    default: throw new ManagementException("Invalid query ");
                }
            };
        }
        #endregion

        #region Helpers
        private static object GetValue(Dictionary<string, object> dictRow, string sProperty)
        {
            object oValue;
            if (!dictRow.TryGetValue(sProperty, out oValue)) throw new ManagementException("Invalid query ");
            return oValue;
        }

        private static int Compare(object oValue, object oLiteral)
        {
            if (oValue is bool || oLiteral is bool)
            {
                return Convert.ToBoolean(oValue, CultureInfo.InvariantCulture).CompareTo(Convert.ToBoolean(oLiteral, CultureInfo.InvariantCulture));
            }
            if (oLiteral is decimal)
            {
                return Convert.ToDecimal(oValue, CultureInfo.InvariantCulture).CompareTo((decimal)oLiteral);
            }
            return String.Compare(Convert.ToString(oValue, CultureInfo.InvariantCulture), Convert.ToString(oLiteral, CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase);
        }

        private static object Literal(string sToken)
        {
            if (sToken.Length >= 2 && (sToken[0] == '\'' || sToken[0] == '"')) return sToken.Substring(1, sToken.Length - 2);
            if (String.Equals(sToken, "TRUE", StringComparison.OrdinalIgnoreCase)) return true;
            if (String.Equals(sToken, "FALSE", StringComparison.OrdinalIgnoreCase)) return false;
            decimal dValue;
            if (Decimal.TryParse(sToken, NumberStyles.Number, CultureInfo.InvariantCulture, out dValue)) return dValue;
            throw new ManagementException("Invalid query ");
        }

        /// <summary>
        /// Only % and _ are wildcards here; WQL LIKE also treats [ ] as a character set or range,
        /// with ^ inside it as negation, and this conversion escapes those as plain characters.
        /// </summary>
        private static string LikeToRegex(string sPattern)
        {
            var sb = new StringBuilder();
            foreach (char c in sPattern)
            {
                if (c == '%') sb.Append(".*");
                else if (c == '_') sb.Append('.');
                else sb.Append(Regex.Escape(c.ToString()));
            }
            return sb.ToString();
        }

        private void Tokenize(string sQuery)
        {
            int i = 0;
            while (i < sQuery.Length)
            {
                char c = sQuery[i];
                if (Char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '\'' || c == '"')
                {
                    int iEnd = sQuery.IndexOf(c, i + 1);
                    if (iEnd < 0) throw new ManagementException("Invalid query ");
                    _lTokens.Add(sQuery.Substring(i, iEnd - i + 1));
                    i = iEnd + 1;
                    continue;
                }
                if ("()=".IndexOf(c) >= 0) { _lTokens.Add(c.ToString()); i++; continue; }
                if ("<>!".IndexOf(c) >= 0)
                {
                    string sOp = (i + 1 < sQuery.Length && (sQuery[i + 1] == '=' || (c == '<' && sQuery[i + 1] == '>'))) ? sQuery.Substring(i, 2) : c.ToString();
                    _lTokens.Add(sOp);
                    i += sOp.Length;
                    continue;
                }
                int iStart = i;
                while (i < sQuery.Length && !Char.IsWhiteSpace(sQuery[i]) && "()=<>!'\"".IndexOf(sQuery[i]) < 0) i++;
                _lTokens.Add(sQuery.Substring(iStart, i - iStart));
            }
        }

        private string Peek()
        {
            return _iPos < _lTokens.Count ? _lTokens[_iPos] : null;
        }

        private string Next()
        {
            if (_iPos >= _lTokens.Count) throw new ManagementException("Invalid query ");
            return _lTokens[_iPos++];
        }

        private bool IsWord(string sWord)
        {
            return _iPos < _lTokens.Count && String.Equals(_lTokens[_iPos], sWord, StringComparison.OrdinalIgnoreCase);
        }

        private void ExpectWord(string sWord)
        {
            if (!IsWord(sWord)) throw new ManagementException("Invalid query ");
            _iPos++;
        }
        #endregion
    }
}
