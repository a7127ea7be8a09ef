using System.Collections.Generic;

namespace BRASATEC.Shared.SpecializedCollections
{
    public partial class MemoryMappedList<T>
    {
        /// <summary>
        /// Reads the items in order through the indexer, so each goes through the cache.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            for (var i = 0; i < Count; i++)
            {
                yield return this[i];
            }
        }
    }
}
