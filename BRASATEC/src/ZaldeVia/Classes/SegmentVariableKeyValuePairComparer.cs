/*
 * Compares long-keyed segment variable pairs by key alone, so pairs with equal keys count as
 * duplicates even when their variables differ.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using SegmentVariables = System.Collections.Generic.KeyValuePair<long, BRASATEC.ZaldeVia.Classes.SegmentVariable>;

namespace BRASATEC.ZaldeVia.Classes
{
    [ExcludeFromCodeCoverage]
    public class SegmentVariableKeyValuePairComparer : IEqualityComparer<SegmentVariables>
    {
        public bool Equals(SegmentVariables x, SegmentVariables y) { return x.Key == y.Key; }
        /// <summary>
        /// Hashes only the key, matching Equals.
        /// </summary>
        public int GetHashCode(SegmentVariables kvp) { return kvp.Key.GetHashCode(); }
    }
}
