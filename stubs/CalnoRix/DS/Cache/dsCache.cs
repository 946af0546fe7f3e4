// Stand-in for CalnoRix.DS.Cache.dsCache (the maker's directory cache), written from its callers: the domains of the
// stand-in network file, and searches of a domain's objects by an LDAP filter.
using System;
using System.Collections;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using CalnoRix.Network;

namespace CalnoRix.DS.Cache
{
    public static class dsCache
    {
        private static readonly dsDomains _oDomains = new dsDomains();
        private static readonly Dictionary<string, dsObjectsCache> _dictInstances = new Dictionary<string, dsObjectsCache>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The domains of the network.
        /// </summary>
        public static dsDomains Domains
        {
            get { return _oDomains; }
        }

        /// <summary>
        /// Searches the domain's objects with sLdapFilter and keeps the result as the cache instance of that domain and
        /// filter, keyed by the sIndexAttribute value of each object, with the arrAttributes values it has (attribute
        /// names in lower case, as a directory search returns them). The search is run afresh on every call unless
        /// bUseExisting is set and the instance is already there. oRoot is the domain's root entry; the domain is
        /// taken from sDomainName.
        /// </summary>
        public static dsObjectsCache AddObjectsCacheInstance(bool bUseExisting, string sDomainName, string sIndexAttribute, string[] arrAttributes, DirectoryEntry oRoot, string sLdapFilter, SearchScope eScope)
        {
            string sKey = sDomainName + "|" + sIndexAttribute + "|" + sLdapFilter;
            lock (_dictInstances)
            {
                dsObjectsCache oCache;
                if (bUseExisting && _dictInstances.TryGetValue(sKey, out oCache)) return oCache;

                XElement oDomain = sxNetworkFile.FindDomain(sxNetworkFile.Load(), sDomainName);
                if (oDomain == null)
                {
                    throw new Exception("The specified domain either does not exist or could not be contacted: '" + sDomainName + "'.");
                }
                var oFilter = new dsLdapFilter(sLdapFilter);
                oCache = new dsObjectsCache();
                foreach (var oObject in dsDirectory.Objects(oDomain))
                {
                    List<string> lIndex;
                    if (!oFilter.IsMatch(oObject.Value) || !oObject.Value.TryGetValue(sIndexAttribute, out lIndex)) continue;
                    var dictValues = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                    foreach (string sAttribute in (arrAttributes ?? new string[0]).Concat(new[] { sIndexAttribute }))
                    {
                        List<string> lValues;
                        if (oObject.Value.TryGetValue(sAttribute, out lValues)) dictValues[sAttribute.ToLowerInvariant()] = ToValue(sAttribute, lValues);
                    }
                    oCache.dictObjectsCache[lIndex[0]] = new dsCachedObject(lIndex[0], dictValues);
                }
                _dictInstances[sKey] = oCache;
                return oCache;
            }
        }

        /// <summary>
        /// Time stamps come back as numbers (file times), as Active Directory gives them; a multi-valued attribute as
        /// an array.
        /// </summary>
        private static object ToValue(string sAttribute, List<string> lValues)
        {
            if (sAttribute.Equals("lastLogonTimestamp", StringComparison.OrdinalIgnoreCase) || sAttribute.Equals("lastLogon", StringComparison.OrdinalIgnoreCase))
            {
                return Int64.Parse(lValues[0], CultureInfo.InvariantCulture);
            }
            return lValues.Count == 1 ? (object)lValues[0] : lValues.ToArray();
        }
    }

    /// <summary>
    /// The domains of the network; GetDomain finds one by its DNS or NetBIOS name.
    /// </summary>
    public class dsDomains : IEnumerable<dsDomain>
    {
        public dsDomain GetDomain(string sDomainName)
        {
            XElement oDomain = sxNetworkFile.FindDomain(sxNetworkFile.Load(), sDomainName);
            if (oDomain == null)
            {
                throw new Exception("The specified domain either does not exist or could not be contacted: '" + sDomainName + "'.");
            }
            return new dsDomain(oDomain);
        }

        public dsDomain[] GetDomains()
        {
            return sxNetworkFile.Domains(sxNetworkFile.Load()).Select(d => new dsDomain(d)).ToArray();
        }

        public IEnumerator<dsDomain> GetEnumerator()
        {
            return ((IEnumerable<dsDomain>)GetDomains()).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// One search result set: the objects keyed by their index attribute value.
    /// </summary>
    public class dsObjectsCache
    {
        private readonly Dictionary<string, dsCachedObject> _dictObjectsCache = new Dictionary<string, dsCachedObject>(StringComparer.OrdinalIgnoreCase);

        public Dictionary<string, dsCachedObject> dictObjectsCache
        {
            get { return _dictObjectsCache; }
        }
    }

    /// <summary>
    /// One object of a search: its index value and the attribute values it has (keys in lower case).
    /// </summary>
    public class dsCachedObject
    {
        private readonly string _sIndexValue;
        private readonly Dictionary<string, object> _dictValues;

        public dsCachedObject(string sIndexValue, Dictionary<string, object> dictValues)
        {
            _sIndexValue = sIndexValue;
            _dictValues = dictValues;
        }

        public string sIndexValue
        {
            get { return _sIndexValue; }
        }

        public Dictionary<string, object> dictValues
        {
            get { return _dictValues; }
        }
    }
}
