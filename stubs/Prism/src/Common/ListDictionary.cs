// Stand-in for Prism (Prism.Common): written from the calls this code base makes (the region manager keeps
// the views registered for each region name here).
using System.Collections.Generic;

namespace Prism.Common
{
    /// <summary>A dictionary of lists: each key holds every value added under it, in order.</summary>
    public class ListDictionary<TKey, TValue>
    {
        private readonly Dictionary<TKey, List<TValue>> _inner = new Dictionary<TKey, List<TValue>>();

        public void Add(TKey key, TValue value)
        {
            if (!_inner.TryGetValue(key, out var values))
            {
                values = new List<TValue>();
                _inner.Add(key, values);
            }

            values.Add(value);
        }

        public IList<TValue> this[TKey key] => _inner.TryGetValue(key, out var values) ? values : new List<TValue>();
    }
}
