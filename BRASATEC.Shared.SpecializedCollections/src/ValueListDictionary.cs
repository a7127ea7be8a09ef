namespace BRASATEC.Shared.SpecializedCollections
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    /// <summary>
    /// Represents a Collection that maps a Key to a Collection (Non-Unique)
    /// </summary>
    public class ValueListDictionary<TKey, TValue> : Dictionary<TKey, List<TValue>>, IEqualityComparer<ValueListDictionary<TKey, TValue>>
    {

        /// <summary>
        /// Default Constructor
        /// </summary>
        public ValueListDictionary()
        {

        }

        /// <summary>
        /// Creates a deep copy of this object.
        /// </summary>
        public ValueListDictionary<TKey, TValue> Clone()
        {
            var copy = new ValueListDictionary<TKey, TValue>();
            foreach (var kvp in this)
            {
                // Each list is copied, but the keys and the values inside are shared references,
                // so mutable elements stay linked between the two dictionaries.
                copy[kvp.Key] = new List<TValue>( kvp.Value );
            }
            return copy;
        }

        /// <summary>
        /// Adds a key value pair to this Dictionary.
        /// </summary>
        public void Add(TKey key, TValue value)
        {
            // Check if Key Exists
            if (this.ContainsKey(key))
            {
                // Update Entry
                this[key].Add(value);
            }
            else
            {
                // Add a new Entry
                this[key] = new List<TValue> { value };
            }
        }

        /// <summary>
        /// Removes the Specified Value for the Specified Key
        /// </summary>
        public bool RemoveValue(TKey key, TValue value)
        {
            // RemoveAll drops every matching occurrence, not only the first; the null check lets a
            // null value match null entries without calling Equals on null. The key stays present
            // even when its list becomes empty.
            return this.ContainsKey(key) && ((this[key].RemoveAll(v => v == null ? value == null : v.Equals(value))) > 0);
        }

        /// <summary>
        /// Returns true if the specified key contains the specified value.
        /// </summary>
        public bool KeyContainsValue(TKey key, TValue value)
        {
            // A key left with an empty list still counts for ContainsKey, Count and equality, so
            // such dictionaries differ from ones without that key.
            return this.ContainsKey(key) && this[key].Contains(value);
        }

        /// <summary>
        /// Equality Operator, compares to another ValueListDictionary
        /// </summary>
        public override bool Equals(object obj)
        {
            var compareObj = obj as ValueListDictionary<TKey, TValue>;
            return compareObj != null && this.Equals(this, compareObj);
        }

        /// <summary>
        /// Iterates through the dictionary, and combines the hashcodes of it's keys and values.
        /// </summary>
        public override int GetHashCode()
        {
            // Each key's hash is summed, so the result does not depend on the enumeration order
            // of the underlying Dictionary.
            var hashCode = 17;
            foreach (var set in this)
            {
                var setHash = 17;
                setHash = (setHash * 31) + (set.Key == null ? 0 : set.Key.GetHashCode());
                foreach (var entry in set.Value)
                {
                    // Multiplying by 31 keeps value order significant, matching the ordered
                    // SequenceEqual check below; overflow wraps silently in an unchecked context.
                    setHash = (setHash * 31) + (entry == null ? 0 : entry.GetHashCode());
                }
                hashCode += setHash;
            }
            return hashCode;
        }

        /// <summary>
        /// Returns true if both ValueListDictionaries are equal, and false otherwise.
        /// </summary>
        public bool Equals(ValueListDictionary<TKey, TValue> x, ValueListDictionary<TKey, TValue> y)
        {
            // Unlike the object override, this comparer method throws on null arguments instead of
            // returning false.
            if (x == null)
            {
                throw new ArgumentNullException("x");
            }
            if (y == null)
            {
                throw new ArgumentNullException("y");
            }
            if (x.Count != y.Count)
            {
                return false;
            }
            foreach (var set in x)
            {
                List<TValue> values;
                // Check if the set in y has the key
                if (!y.TryGetValue(set.Key, out values))
                {
                    return false;
                }

                // Check if they have the same values.
                if (!Enumerable.SequenceEqual(set.Value, values))
                {
                    return false;
                }
            }
            // Everything is equal.
            return true;
        }

        /// <summary>
        /// Gets a hash code for the given object.
        /// </summary>
        public int GetHashCode(ValueListDictionary<TKey, TValue> obj)
        {
            // A null dictionary hashes to 0 here, although Equals on nulls throws.
            if (obj == null)
            {
                return 0;
            }
            return obj.GetHashCode();
        }
    }
}
