using System;
using System.Collections.Specialized;
using System.Runtime.Caching;

namespace BRASATEC.Shared.SpecializedCollections
{
    public class MemoryCacheDictionary<TKey, TValue> : IDisposable where TKey : IComparable<TKey>
    {
        private MemoryCache _cache;

        private readonly CacheItemPolicy _policy = new CacheItemPolicy();

        /// <summary>
        /// Keys are stored as their string form, so two keys with the same ToString text share one
        /// cache entry; a missing or evicted key returns default(TValue), for reference and value
        /// types alike.
        /// </summary>
        public TValue this[TKey k] =>
            (TValue)(_cache.Get(Convert.ToString(k)) ?? default(TValue));

        public long Count => _cache.GetCount();

        public MemoryCacheDictionary(int maxsize)
        {
            // maxsize is given in bytes and converted to whole megabytes, with a floor of 1 MB;
            // for example 134217728 bytes becomes 128 MB.
            maxsize = Math.Max(maxsize / 1048576, 1);
            var config = new NameValueCollection
            {
                {"CacheMemoryLimitMegabytes", Convert.ToString(maxsize)},
                {"PollingInterval", "00:00:10"}
            };
            _cache = new MemoryCache("TestCache", config);
        }

        public void Add(TKey k, TValue v)
        {
            // MemoryCache.Add does not replace an entry that already exists, and the cache may
            // evict entries at any time under memory pressure.
            _cache.Add(Convert.ToString(k), v, _policy);
        }

        public void Remove(TKey k)
        {
            _cache.Remove(Convert.ToString(k));
        }

        public void Dispose()
        {
            if (_cache == null)
                return;
            _cache.Dispose();
            _cache = null;
        }
    }
}
