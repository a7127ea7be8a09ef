/*
 * Extension methods for a dictionary of string keys to string lists, which create an empty list
 * the first time a key is looked up.
 */
using System.Collections.Generic;

namespace BRASATEC.Shared.Validation
{
    public static class DictionaryExtensions
    {
        public static IList<string> GetOrAdd(this IDictionary<string, IList<string>> dictionary, string key)
        {
            IList<string> item;
            if (!dictionary.TryGetValue(key, out item))
            {
                var dicKey = key;
                // Storing the new list lets later calls with the same key reuse this instance.
                dictionary[dicKey] = item = new List<string>();
            }

            return item;
        }
        public static void AddOrUpdate(this IDictionary<string, IList<string>> dictionary, string key, string value)
        {
            IList<string> item;
            if (!dictionary.TryGetValue(key, out item))
            {
                var dicKey = key;
                dictionary[dicKey] = item = new List<string>();
            }

            // Duplicates are kept, so adding "x" twice for one key gives a list of two entries.
            item.Add(value);
        }
    }
}
