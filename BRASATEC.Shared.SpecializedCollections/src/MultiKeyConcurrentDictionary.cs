using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Shared.SpecializedCollections
{
    [ExcludeFromCodeCoverage]
    public class MultiKeyConcurrentDictionary<TKey, TValue> : ConcurrentDictionary<TKey[], TValue>
    {
        /// <summary>
        /// Uses the element-by-element comparer; the default comparer for arrays compares
        /// references, so two equal keys held in separate arrays would never match.
        /// </summary>
        public MultiKeyConcurrentDictionary() : base(new MultiKeyDictionary<TKey, TValue>.KeyEqualityComparer())
        {
        }

        public MultiKeyConcurrentDictionary(IEqualityComparer<TKey[]> comparer) : base(comparer)
        {
        }

        public MultiKeyConcurrentDictionary(int capacity)
        : base(System.Environment.ProcessorCount, capacity, new MultiKeyDictionary<TKey, TValue>.KeyEqualityComparer())
        {
        }

        /// <summary>
        /// Gets or sets the value of a given key in the dictionary.
        /// </summary>
        /// <param name="key">Key that the value is being returned for</param>
        /// <returns>Value in dictionary that has the provided key</returns>
        public new TValue this[params TKey[] key]
        {
            //Returns a value from the dictionary iven a key for any given proivder
            get => base[key];

            //Sets a value from in the dictionary given a key for any given proivder
            set => base[key] = value;
        }
    }
}
