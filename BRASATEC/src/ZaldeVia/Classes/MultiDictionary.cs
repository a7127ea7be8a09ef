/*
 * Maps each key to a list of values, and Add appends to the key's list instead of rejecting a
 * repeated key. Lists are stored and handed out by reference, so changes made through the indexer,
 * TryGetValue or Values alter the contents. Count counts keys, while ValueCount totals the values
 * across all lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.ZaldeVia.Classes
{
    [Obsolete("Refactor this out")]
    public class MultiDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, List<TValue>>>
    {
        #region - INVARIANTS -

        [System.Diagnostics.DebuggerStepThrough]
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void ObjectInvariant()
        {
        }

        #endregion - INVARIANTS -

        private readonly Dictionary<TKey, List<TValue>> m_oDictionary = new Dictionary<TKey, List<TValue>>();

        #region =============== IDictionary members ===============

        /// <summary>
        /// The first value for a key creates its list; equal values are kept as separate entries.
        /// </summary>
        public void Add(TKey key, TValue value)
        {
            if (m_oDictionary.ContainsKey(key)) { m_oDictionary[key].Add(value); }
            else { m_oDictionary[key] = new List<TValue> { value }; }
        }

        public bool ContainsKey(TKey key) { return m_oDictionary.ContainsKey(key); }

        public ICollection<TKey> Keys => m_oDictionary.Keys;

        public bool RemoveKey(TKey key) { return m_oDictionary.Remove(key); }

        /// <summary>
        /// Removes every entry equal to value and returns true only if something was removed. The
        /// key stays even when its list becomes empty, so ContainsKey remains true.
        /// </summary>
        public bool RemoveValue(TKey key, TValue value)
        {
            return m_oDictionary.ContainsKey(key) && m_oDictionary[key].RemoveAll(v => v.Equals(value)) > 0;
        }

        public bool TryGetValue(TKey key, out List<TValue> value)
        {
            return m_oDictionary.TryGetValue(key, out value);
        }

        public ICollection<List<TValue>> Values => m_oDictionary.Values;

        /// <summary>
        /// The getter throws KeyNotFoundException for an absent key; the setter replaces the key's
        /// whole list.
        /// </summary>
        public List<TValue> this[TKey key]
        {
            get { return m_oDictionary[key]; }
            set { m_oDictionary[key] = value; }
        }

        #endregion =============== IDictionary members ===============

        #region =============== ICollection members ===============

        public void Add(KeyValuePair<TKey, TValue> item) { Add(item.Key, item.Value); }

        public void Clear() { m_oDictionary.Clear(); }

        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            return KeyContainsValue(item.Key, item.Value);
        }

        public bool KeyContainsValue(TKey key, TValue value)
        {
            return m_oDictionary.ContainsKey(key) && m_oDictionary[key].Contains(value);
        }

        /// <summary>
        /// Copies key-to-list pairs, so the array needs room for Count entries starting at
        /// arrayIndex.
        /// </summary>
        public void CopyTo(KeyValuePair<TKey, List<TValue>>[] array, int arrayIndex)
        {
            Array.Copy(m_oDictionary.ToArray(), 0, array, arrayIndex, m_oDictionary.Count);
        }

        public int Count => m_oDictionary.Count;

        public int ValueCount => m_oDictionary.Sum(kvp => kvp.Value.Count);

        public bool IsReadOnly => false;

        /// <summary>
        /// Removes the key with all its values, not just item.Value, and reports whether the key
        /// existed.
        /// </summary>
        public bool Remove(KeyValuePair<TKey, TValue> item) { return RemoveKey(item.Key); }

        #endregion =============== ICollection members ===============

        #region =============== IEnumerable members ===============

        public IEnumerator<KeyValuePair<TKey, List<TValue>>> GetEnumerator()
        {
            return m_oDictionary.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        #endregion =============== IEnumerable members ===============
    }
}
