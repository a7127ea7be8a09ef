/*
 * Serves as the base for TURF portfolio iterators. Derived types supply MoveNext and set
 * CurrentPortfolio, while this class checks inputs, exposes the current portfolio and tests
 * portfolios against prohibition groups. The object is its own enumerator, so a foreach consumes
 * it, and a second enumeration continues from the same position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Analysis.Simulation.MaxDiff.Abstractions;

namespace BRASATEC.Analysis.Simulation.MaxDiff.Core.Turf
{
    internal abstract partial class TurfPortfolioIterator : IEnumerable<Int32[]>, IEnumerator<Int32[]>
    {
        private readonly IList<MaxDiffTurfProhibition> _prohibitions;

        protected readonly IList<Int32> IncludedItems;
        protected readonly IList<Int32> ForcedItems;

        public abstract Boolean MoveNext();

        /// <summary>
        /// Included items must be non-null, non-empty and each in the range 0 to totalItems - 1.
        /// Forced items are range-checked the same way, and a null for forced items or prohibitions
        /// becomes an empty array.
        /// </summary>
        protected TurfPortfolioIterator(int totalItems, IList<Int32> includedItems, IList<Int32> forcedItems = null, IList<MaxDiffTurfProhibition> prohibitions = null)
        {
            IncludedItems = includedItems ?? throw new ArgumentNullException(nameof(includedItems));
            if (IncludedItems.Count == 0)
            {
                throw new Exception(Messages.TurfNoIncludedItemsMessage);
            }

            if (IncludedItems.Any(x => (x < 0 || x >= totalItems)))
            {
                throw new Exception("An included item is not within the range of the total number of items.");
            }

            ForcedItems = forcedItems ?? Array.Empty<Int32>();
            if (ForcedItems.Any(x => (x < 0 || x >= totalItems)))
            {
                throw new Exception(Messages.ForcedItemsGreaterThanTotalItemsMessage);
            }

            _prohibitions = prohibitions ?? Array.Empty<MaxDiffTurfProhibition>();
        }

        protected virtual int[] CurrentPortfolio { get; set; }

        public virtual void Reset()
        {
            CurrentPortfolio = null;
        }

        /// <summary>
        /// A portfolio is rejected if any one prohibition group matches, and never when there are
        /// no prohibitions.
        /// </summary>
        protected Boolean IsPortfolioProhibited(int[] portfolio)
        {
            return _prohibitions.Any(prohibitionGroup => IsProhibited(portfolio, prohibitionGroup));
        }
        
        public IEnumerator<int[]> GetEnumerator()
        {
            return this;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        /// <summary>
        /// Null before the first MoveNext and after Reset or Dispose.
        /// </summary>
        public int[] Current => CurrentPortfolio;

        object IEnumerator.Current => Current;

        public void Dispose()
        {
            Reset();
        }
    }
}
