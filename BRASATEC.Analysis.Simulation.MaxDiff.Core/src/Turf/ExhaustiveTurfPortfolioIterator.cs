/*
 * Enumerates every portfolio of a fixed size from the included items in lexicographic order,
 * adding the forced items to each and skipping prohibited ones. The constructor validates the
 * sizes and splits the included items into forced ones and a pool of free ones. MoveNext advances
 * an array of increasing pool positions, and the CurrentPortfolio getter maps those positions back
 * to item numbers, merges in the forced items and sorts the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Analysis.Simulation.MaxDiff.Abstractions;

namespace BRASATEC.Analysis.Simulation.MaxDiff.Core.Turf
{
    internal class ExhaustiveTurfPortfolioIterator : TurfPortfolioIterator
    {
        /// <summary>
        /// Free slots left after the forced items are placed; the excess is how far the first
        /// position may move, so position j ranges from j up to excess + j.
        /// </summary>
        private readonly Int32 _numNeededFromPool;
        private readonly Int32 _excessNumItemsInPool;

        private readonly Int32[] _itemsToIterateOver;
        private Int32[] _currentPortfolio;

        public ExhaustiveTurfPortfolioIterator(Int32 portfolioSize, Int32 totalItems, IList<Int32> includedItems,
            IList<Int32> forcedItems = null, IList<MaxDiffTurfProhibition> prohibitions = null) : base(totalItems,
            includedItems, forcedItems, prohibitions)
        {
            if (portfolioSize <= 0)
            {
                throw new Exception(Messages.NoItemsPerPortfolioMessage);
            }

            if (portfolioSize > IncludedItems.Count)
            {
                throw new Exception(Messages.ItemsPerPortfolioGreaterThanTotalItemsMessage);
            }

            int numForcedItems = ForcedItems.Count;
            if (numForcedItems > portfolioSize)
            {
                throw new Exception(Messages.ForcedItemsGreaterThanTotalItemsMessage);
            }

            _itemsToIterateOver = IncludedItems.Except(ForcedItems).ToArray();
            Int32 numPermutableItems = _itemsToIterateOver.Length;

            _numNeededFromPool = portfolioSize - numForcedItems;
            _excessNumItemsInPool = numPermutableItems - _numNeededFromPool;
        }

        protected override Int32[] CurrentPortfolio
        {
            get
            {
                if (_currentPortfolio == null)
                {
                    return null;
                }

                // Builds a new array on each read, so callers get item numbers rather than the
                // pool positions held in the field.
                List<Int32> currentPortfolioWithForcedItems = new List<Int32>(ForcedItems);
                currentPortfolioWithForcedItems.AddRange(_currentPortfolio.Select(i => _itemsToIterateOver[i]));
                currentPortfolioWithForcedItems.Sort();

                return currentPortfolioWithForcedItems.ToArray();
            }
            set => _currentPortfolio = value;
        }

        public override Boolean MoveNext()
        {
            do
            {
                if (_currentPortfolio == null)
                {
                    // The first call starts at positions 0..m-1; when there are no free slots,
                    // this empty array yields the forced-only portfolio once and the next call
                    // stops.
                    _currentPortfolio = Enumerable.Range(0, _numNeededFromPool).ToArray();
                }
                else if (_numNeededFromPool == 0)
                {
                    return false;
                }
                else
                {
                    // An odometer step: with a pool of 4 and 2 needed (excess 2), [0,3] becomes
                    // [0,4], carries to [1,4], and the refill gives [1,2]; from [2,3] the carry
                    // reaches [3,4] and the check ends the enumeration.
                    Int32 lastIndex = _numNeededFromPool - 1;
                    _currentPortfolio[lastIndex]++;
                    while (lastIndex > 0 && _currentPortfolio[lastIndex] >= _excessNumItemsInPool + 1 + lastIndex)
                    {
                        lastIndex--;
                        _currentPortfolio[lastIndex]++;
                    }

                    if (_currentPortfolio[0] > _excessNumItemsInPool)
                    {
                        return false;
                    }

                    lastIndex++;
                    for (; lastIndex < _numNeededFromPool; lastIndex++)
                    {
                        _currentPortfolio[lastIndex] = _currentPortfolio[lastIndex - 1] + 1;
                    }
                }
            } while (IsPortfolioProhibited(CurrentPortfolio));

            return true;
        }
    }
}
