/*
 * Creates an empty message list under a key on first use, so callers can append to a key-to-list
 * map without checking for the key first.
 */
using System.Collections.Generic;

namespace Web.Shared.Validation.Extensions
{
    public static class DictionaryExtensions
    {
        /// <summary>
        /// Returns the stored list itself, so adding to it changes the dictionary.
        /// </summary>
        public static IList<string> GetOrAdd(this IDictionary<string, IList<string>> dictionary, string key)
        {
            if(!dictionary.TryGetValue(key, out IList<string> value))
            {
                dictionary[key] = value = new List<string>();
            }
            return value;
        }

        public static void AddOrUpdate(this IDictionary<string, IList<string>> dictionary, string key, string value)
        {
            if (!dictionary.TryGetValue(key, out IList<string> existingValue))
            {
                dictionary[key] = existingValue = new List<string>();
            }

            // Duplicates are kept.
            existingValue.Add(value);
        }
    }
}
