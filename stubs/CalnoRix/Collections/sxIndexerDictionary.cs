// Stand-in for CalnoRix.Collections.sxIndexerDictionary (the maker's dictionary that is also indexed by position),
// written from its callers: entries are kept in insertion order, this[int] is the n-th entry.
using System;
using System.Collections.Generic;

namespace CalnoRix.Collections
{
    public class sxIndexerDictionary<TKey, TValue>
    {
        #region Fields
        private readonly Dictionary<TKey, TValue> _dictValues = new Dictionary<TKey, TValue>();
        private readonly List<TKey> _lKeys = new List<TKey>();
        #endregion

        #region Properties
        public int Count
        {
            get { return _lKeys.Count; }
        }

        public TValue this[TKey key]
        {
            get { return _dictValues[key]; }
        }

        public TValue this[int iIndex]
        {
            get { return _dictValues[_lKeys[iIndex]]; }
        }

        /// <summary>
        /// The values in insertion order, the same order as this[int].
        /// </summary>
        public IEnumerable<TValue> Values
        {
            get
            {
                var lValues = new List<TValue>(_lKeys.Count);
                foreach (TKey key in _lKeys) lValues.Add(_dictValues[key]);
                return lValues;
            }
        }
        #endregion

        #region Functions
        public bool ContainsKey(TKey key)
        {
            return _dictValues.ContainsKey(key);
        }

        public void Add(TKey key, TValue value)
        {
            _dictValues.Add(key, value);
            _lKeys.Add(key);
        }

        public bool Remove(TKey key)
        {
            if (!_dictValues.Remove(key)) return false;
            _lKeys.Remove(key);
            return true;
        }
        #endregion
    }
}
