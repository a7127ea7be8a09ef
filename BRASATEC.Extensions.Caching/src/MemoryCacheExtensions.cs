/*
 * Empties a MemoryCache by removing its entries one key at a time.
 */
using System.Linq;
using System.Runtime.Caching;

namespace BRASATEC.Extensions.Caching
{
    public static class MemoryCacheExtensions
    {
        public static void Clear(this MemoryCache cache)
        {
            // Keys are copied to an array first, so removals only start once enumeration has
            // finished.
            foreach (var key in cache
                                .Select(kv => kv.Key)
                                .ToArray())
            {
                cache.Remove(key);
            }
        }
    }
}
