/*
 * Empties a MemoryCache, copying its keys into an array first so removing entries cannot disturb
 * the enumeration.
 */
using System.Linq;
using System.Runtime.Caching;


namespace BRASATEC.ZaldeVia.Extensions
{
    public static class MemoryCacheExtensions
    {
        public static void Clear(this MemoryCache cache)
        {
            foreach (var key in cache.Select(kvp => kvp.Key).ToArray())
                cache.Remove(key);
        }
    }
}
