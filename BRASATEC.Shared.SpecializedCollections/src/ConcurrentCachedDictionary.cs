/*
 * Keeps values in a thread-safe map, building a missing one on read through the supplied factory
 * and dropping entries that have gone unread for longer than the expiration. Each entry records
 * its last access time in UTC. The indexer getter, TryGetValue, Contains and enumeration refresh
 * that time, while ContainsKey, Keys, Values and CopyTo do not. A timer calls Cleanup once every
 * cleanup interval to remove stale entries, and Remove, Clear and Cleanup dispose any removed
 * value that implements IDisposable.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;

namespace BRASATEC.Shared.SpecializedCollections
{
    [ExcludeFromCodeCoverage]
    public class ConcurrentCachedDictionary<TKey, TValue> : IDictionary<TKey, TValue>
    {
        private readonly ConcurrentDictionary<TKey, CacheEntry> _cache;
        private readonly Func<TKey, TValue> _valueFactory;
        private readonly TimeSpan _expiration;
        private readonly Timer _cleanupTimer;

        private class CacheEntry
        {
            /// <summary>
            /// Wraps a value that is already computed, so reading Value only returns the captured
            /// object.
            /// </summary>
            public Lazy<TValue> Value { get; }
            /// <summary>
            /// Cleanup compares this time against the expiration; it is set when the entry is
            /// created and by UpdateAccessTime.
            /// </summary>
            public DateTime LastAccessed { get; private set; }

            public CacheEntry(TValue value)
            {
                Value = new Lazy<TValue>(() => value);
                LastAccessed = DateTime.UtcNow;
            }

            public void UpdateAccessTime()
            {
                LastAccessed = DateTime.UtcNow;
            }
        }

        public ConcurrentCachedDictionary(Func<TKey, TValue> valueFactory, TimeSpan expiration, TimeSpan cleanupInterval)
        {
            _cache = new ConcurrentDictionary<TKey, CacheEntry>();
            _valueFactory = valueFactory ?? throw new ArgumentNullException(nameof(valueFactory));
            _expiration = expiration;

            // Set up the cleanup timer
            var weakSelf = new WeakReference<ConcurrentCachedDictionary<TKey, TValue>>(this);
            // The callback reaches the dictionary only through the weak reference, so the timer
            // does not keep it reachable. After it is collected, ticks do nothing until the
            // finalizer disposes the timer. The first tick comes after one cleanupInterval.
            _cleanupTimer = new Timer(_ =>
            {
                if (weakSelf.TryGetTarget(out var self))
                {
                    self.Cleanup();
                }
            }, null, cleanupInterval, cleanupInterval);
        }

        ~ConcurrentCachedDictionary()
        {
            // Stops the timer and then disposes any disposable values still held.
            _cleanupTimer.Dispose();
            Clear();
        }


        public int Count => _cache.Count;

        public ICollection<TKey> Keys => _cache.Keys;

        /// <summary>
        /// Builds a new list snapshot on each call, so later changes are not reflected, and access
        /// times are not refreshed.
        /// </summary>
        public ICollection<TValue> Values => _cache.Values.Select(entry => entry.Value.Value).ToList();

        public bool IsReadOnly => false;

        public TValue this[TKey key]
        {
            get
            {
                // On a miss the factory runs and its result is stored. Under contention,
                // ConcurrentDictionary may run the factory more than once for the same key and
                // keeps one result.
                var entry = _cache.GetOrAdd(key, k => new CacheEntry(_valueFactory(k)));
                entry.UpdateAccessTime();
                return entry.Value.Value;
            }
            set
            {
                // Replaces any existing entry outright, giving it a fresh access time.
                _cache[key] = new CacheEntry(value);
            }
        }

        public bool ContainsKey(TKey key)
        {
            return _cache.ContainsKey(key);
        }

        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            // Goes through TryGetValue, so a match also refreshes the entry's access time. Values
            // are compared with the default equality comparer.
            return TryGetValue(item.Key, out var value) && EqualityComparer<TValue>.Default.Equals(value, item.Value);
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            if (_cache.TryGetValue(key, out var entry))
            {
                entry.UpdateAccessTime();
                value = entry.Value.Value;
                return true;
            }

            value = default;
            return false;
        }

        public void Add(TKey key, TValue value)
        {
            // If the key already exists, the stored value is kept and only its access time is
            // refreshed; no exception is thrown for the duplicate.
            _cache.GetOrAdd(key, _ => new CacheEntry(value)).UpdateAccessTime();
        }

        public void Add(KeyValuePair<TKey, TValue> pair)
        {
            Add(pair.Key, pair.Value);
        }

        public bool Remove(TKey key)
        {
            if (_cache.TryRemove(key, out var entry))
            {
                // Dispose of the value if it's disposable
                if (entry.Value.Value is IDisposable disposable)
                {
                    disposable.Dispose();
                }
                return true;
            }

            return false;
        }


        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            // Removes the entry only when both the key and the value match.
            return Contains(item) && Remove(item.Key);
        }

        /// <summary>
        /// Values builds a list first, so disposal runs over a snapshot before the map is emptied.
        /// </summary>
        public void Clear()
        {
            // Dispose of all disposable values
            foreach (var value in Values)
            {
                if (value is IDisposable disposable)
                {
                    disposable.Dispose();
                }
            }

            _cache.Clear();
        }

        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            if (array == null)
                throw new ArgumentNullException(nameof(array));

            foreach (var kvp in _cache)
            {
                // kvp.Value is the CacheEntry, the next .Value is its Lazy, and the last .Value is
                // the stored item.
                array[arrayIndex++] = new KeyValuePair<TKey, TValue>(kvp.Key, kvp.Value.Value.Value);
            }
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            foreach (var kvp in _cache)
            {
                kvp.Value.UpdateAccessTime();
                yield return new KeyValuePair<TKey, TValue>(kvp.Key, kvp.Value.Value.Value);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private void Cleanup()
        {
            var now = DateTime.UtcNow;

            // Stale keys are gathered into a list before any removal. Example: with a 5-minute
            // expiration, an entry last read 6 minutes ago is removed and one read 4 minutes ago
            // stays.
            foreach (var key in _cache.Where(kvp => now - kvp.Value.LastAccessed > _expiration).Select(kvp => kvp.Key).ToList())
            {
                // TryRemove returns false if another thread removed the key first, so this loop
                // disposes a given value at most once.
                if (_cache.TryRemove(key, out var entry))
                {
                    if (entry.Value.Value is IDisposable disposable)
                    {
                        disposable.Dispose();
                    }
                }
            }
        }
    }
}
