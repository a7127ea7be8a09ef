using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.Analysis.Simulation.MaxDiff.Abstractions
{
    /// <summary>
    /// Represents a TURF prohibition set -- a collection of item indexes (0-based) that should not all be shown together in a portfolio
    /// </summary>
    public class MaxDiffTurfProhibition: SortedSet<int>, IEqualityComparer<MaxDiffTurfProhibition>
    {
        /// <summary>
        /// Constructs a new <see cref="MaxDiffTurfProhibition"/>
        /// </summary>
        /// <param name="items">The item indexes that are unable to all appear together in a portfolio.</param>
        public MaxDiffTurfProhibition(IEnumerable<int> items)
            : base(items)
        {
        }

        /// <summary>
        /// Constructs a new <see cref="MaxDiffTurfProhibition"/>
        /// </summary>
        /// <param name="items">The item indexes that are unable to all appear together in a portfolio.</param>
        public MaxDiffTurfProhibition(params int[] items)
            : base(items)
        {
        }

        /// <summary>
        /// Indicates if two <see cref="MaxDiffTurfProhibition"/> values are the same.
        /// </summary>
        /// <param name="x">The value to compare</param>
        /// <param name="y">The comparison criteria</param>
        /// <returns>True if they are equal, false otherwise.</returns>
        public bool Equals(MaxDiffTurfProhibition x, MaxDiffTurfProhibition y)
        {
            // Because both sets are sorted, comparing them element by element amounts to set
            // equality. A null x or y will throw.
            return x.SequenceEqual(y);
        }

        /// <summary>
        /// Creates a hash code to help identify the hash.
        /// </summary>
        /// <param name="prohibition">The hashable value.</param>
        /// <returns>The hash code.</returns>
        public int GetHashCode(MaxDiffTurfProhibition prohibition)
        {
            // https://stackoverflow.com/questions/1646807/quick-and-simple-hash-code-combinations
            var hash = 17;
            // The hash matches the ordering used by Equals. An int's GetHashCode is the value
            // itself, so the result equals the portfolio hash for the same items.
            foreach (var item in prohibition)
                hash = hash * 31 + item.GetHashCode();
            return hash;
        }
    }
}
