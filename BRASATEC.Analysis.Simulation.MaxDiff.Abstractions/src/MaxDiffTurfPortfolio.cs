using System;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.Analysis.Simulation.MaxDiff.Abstractions
{
    /// <summary>
    /// Represents a specific portfolio used for MaxDiff Turf simulation
    /// </summary>
    public class MaxDiffTurfPortfolio : SortedSet<int>, IEquatable<MaxDiffTurfPortfolio>, IComparable<MaxDiffTurfPortfolio>
    {
        /// <summary>
        /// Creates a new <see cref="MaxDiffTurfPortfolio"/>.
        /// </summary>
        /// <param name="portfolioItems">The set of items for the portfolio</param>
        /// <param name="totalReach">The total reach percentage for this portfolio</param>
        /// <param name="averagePercentReached">The average percent reach</param>
        /// <param name="totalFrequency">The total frequency</param>
        /// <param name="averageFrequency">The average frequency</param>
        /// <param name="individualResults">The set of individual results</param>
        /// <param name="swapsDone">Whether or not swaps had been performed on this portfolio during stepwise analysis</param>
        public MaxDiffTurfPortfolio(
            IEnumerable<int> portfolioItems, 
            double totalReach, 
            double averagePercentReached,
            double totalFrequency,
            double averageFrequency,
            Dictionary<string, (float reach, float? frequency)> individualResults = null,
            bool swapsDone = false)
            : base(portfolioItems)
        {
            // The base SortedSet has already ordered the items and dropped duplicates by the time
            // these metrics are stored. Equality, hashing and formatting all depend on that sorted
            // order.
            TotalReach = totalReach;
            AveragePercentReached = averagePercentReached;
            TotalFrequency = totalFrequency;
            AverageFrequency = averageFrequency;
            // IndividualResults may be null when the caller gives no per-respondent data. The
            // dictionary is stored by reference, not copied.
            IndividualResults = individualResults;
            SwapsDone = swapsDone;
        }

        /// <summary>
        /// Gets the total reach for this portfolio.
        /// </summary>
        public double TotalReach { get; }

        /// <summary>
        /// Gets the average percent reached for this portfolio.
        /// </summary>
        public double AveragePercentReached { get; }

        /// <summary>
        /// Gets the total frequency for this portfolio.
        /// </summary>
        public double TotalFrequency { get; }

        /// <summary>
        /// Gets the average frequency for this portfolio.
        /// </summary>
        public double AverageFrequency { get; }

        /// <summary>
        /// The individual results, by respondent, for this portfolio.
        /// </summary>
        public Dictionary<string, (float reach, float? frequency)> IndividualResults { get; }

        /// <summary>
        /// Whether item swaps were attempted for this portfolio during stepwise analysis.
        /// </summary>
        public bool SwapsDone { get; set; }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            // This handles both null and any other type by returning false. Only another portfolio
            // reaches the item-by-item comparison.
            var comp = obj as MaxDiffTurfPortfolio;
            return comp != null && Equals(comp);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current <see cref="object"/>.</returns>
        public override int GetHashCode()
        {
            // https://stackoverflow.com/questions/1646807/quick-and-simple-hash-code-combinations
            var hash = 17;
            // The hash depends only on the items, in sorted order, and ignores the metrics. This
            // keeps it consistent with Equals. For example, {0,2} hashes to (17*31+0)*31+2 =
            // 16339.
            foreach (var item in this)
                hash = hash * 31 + item;
            return hash;
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // The numbers shown are 1-based, while the stored items are 0-based.
            return FormatPortfolio(this);
        }

        /// <summary>
        /// Formats the given items as a portfolio set string
        /// </summary>
        /// <param name="items">The items to format</param>
        /// <returns>The string representation of the portfolio</returns>
        public static string FormatPortfolio(IEnumerable<int> items)
        {
            // Each 0-based index is shifted by one for display, so items {0,3} format as "{1,4}".
            // A null input gives "{}".
            return items == null ? "{}" : $"{{{string.Join(",", items.Select(i => i + 1))}}}";
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>True if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.</returns>
        public bool Equals(MaxDiffTurfPortfolio other)
        {
            // Two portfolios are equal when they hold the same items, whatever their reach,
            // frequency or SwapsDone. A null other will throw here.
            return this.SequenceEqual(other);
        }

        /// <summary>
        /// Compares the current object with another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns></returns>
        public int CompareTo(MaxDiffTurfPortfolio other)
        {
            var thisValue = AveragePercentReached;
            var otherValue = other.AveragePercentReached;

            // Sorting puts the portfolio with the highest AveragePercentReached first.
            var result = otherValue.CompareTo(thisValue); // bigger is better here, so flipped comparison

            if (result != 0)
                return result;

            // AverageFrequency breaks ties in reach, again with the higher value first.
            thisValue = AverageFrequency;
            otherValue = other.AverageFrequency;

            result = otherValue.CompareTo(thisValue); // bigger is better here, so flipped comparison

            if (result != 0)
                return result;

            // When reach and frequency are both tied, the first differing item decides. If one set
            // is a prefix of the other, Zip stops at the shorter set and the result is 0.
            return this.Zip(other, (xi, yi) => xi.CompareTo(yi)).FirstOrDefault(c => c != 0);
        }
    }
}
