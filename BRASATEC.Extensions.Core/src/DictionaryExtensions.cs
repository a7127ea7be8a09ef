/*
 * Dictionary helpers: typed field access, text dumping, merging, cloning, ordered value extraction
 * and conversion of string values to typed values. Merging always overwrites, so a later key wins.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;

namespace BRASATEC.Extensions.Core
{
    [ExcludeFromCodeCoverage]
    public static class DictionaryExtensions
    {
        /// <summary>
        /// A direct cast, so a boxed value must be exactly TValue. A missing key throws.
        /// </summary>
        public static TValue Field<TValue>(this IDictionary<string, object> dictionary, string key) { return (TValue)dictionary[key]; }

        public static string Join<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> items) { return string.Join("\n", items.Select(i => string.Format("{0}='{1}'", i.Key, i.Value))); }
        /// <summary>
        /// Uses the indexer, not Add, so existing keys are overwritten and duplicates in items keep
        /// the last value.
        /// </summary>
        public static void AddRange<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, IEnumerable<KeyValuePair<TKey, TValue>> items)
        {
            foreach (var item in items)
                dictionary[item.Key] = item.Value;
        }
        public static void AddOrSet<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, KeyValuePair<TKey, TValue> keyValuePair) { dictionary[keyValuePair.Key] = keyValuePair.Value; }

        // https://stackoverflow.com/questions/2876874/cloning-a-dictionary-in-c-sharp
        public static Dictionary<TKey, TValue> Copy<TKey, TValue>(this IDictionary<TKey, TValue> dic) where TValue : ICloneable { return dic.ToDictionary(x => x.Key, x => (TValue)x.Value.Clone()); }

        // take the values out of the dictionary as an ordered array
        public static TValue[] GetValuesAsOrderedArray<TKey, TValue>(this IDictionary<TKey, TValue> dic, IEnumerable<TKey> keys, bool throwonmissingkey = true)
        {
            // Every missing key is gathered first, so one exception lists them all.
            if (throwonmissingkey)
            {
                var missingkeys = keys.Where(k => !dic.ContainsKey(k)).ToArray();
                if (missingkeys.Any())
                {
                    var missingstr = string.Join(", ", missingkeys.Select(k => k.ToString()).ToArray());
                    throw new Exception($"The following keys could not be found in the dictionary: {missingstr}");
                }
            }
            // Without the check, missing keys yield default(TValue): keys [a,x] over {a:1} give
            // [1,0].
            return keys.Select(k =>
            {
                if (!dic.ContainsKey(k)) return default(TValue);
                return dic[k];
            }).ToArray();
        }

        /// <summary>
        /// Convert.ChangeType parses with the invariant culture, so "1.5" becomes 1.5 as a double.
        /// A missing key gives default(T).
        /// </summary>
        public static T GetValueAsType<T>(this IDictionary<string, string> dictionary, string key) { return dictionary.ContainsKey(key) ? (T)Convert.ChangeType(dictionary[key], typeof(T), CultureInfo.InvariantCulture) : (default(T)); }
        public static T GetValueAsType<T>(this IDictionary<string, string> dictionary, string key, T defaultvalue) { return dictionary.ContainsKey(key) ? (T)Convert.ChangeType(dictionary[key], typeof(T), CultureInfo.InvariantCulture) : (defaultvalue); }
    }
}
