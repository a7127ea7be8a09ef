/*
 * Generates neighbour portfolios of the best portfolios found so far by swapping one non-forced
 * member at a time for each included item not already in that portfolio. The constructor takes up
 * to 100 of the given portfolios that have not been swapped yet and marks them done, so later
 * iterators skip them. MoveNext steps through source portfolio, member position and replacement
 * item, and passes over repeats and prohibited results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Analysis.Simulation.MaxDiff.Abstractions;

namespace BRASATEC.Analysis.Simulation.MaxDiff.Core.Turf
{
    internal class FedorovTurfPortfolioIterator : TurfPortfolioIterator
    {
        private const Int32 MaxNumPortfoliosToUseInSwaps = 100;

        private readonly Int32[][] _portfoliosToSwap;
        private readonly Int32 _portfolioSize;

        private Int32 _currentPortfolioIndex;
        private Int32 _currentPortfolioMemberIndex;

        private List<Int32> _itemsToSwap;
        private IEnumerator<Int32> _itemsToSwapIterator;

        private HashSet<Int64> _portfoliosIterated;
        private HashSet<String> _portfolioKeysIterated;

        public FedorovTurfPortfolioIterator(IList<MaxDiffTurfPortfolio> topPortfolios, Int32 totalItems,
            IList<Int32> includedItems, IList<Int32> forcedItems, IList<MaxDiffTurfProhibition> prohibitions) : base(
            totalItems, includedItems, forcedItems, prohibitions)
        {
            // topPortfolios must hold at least one entry, because its first portfolio sets the
            // size for all of them.
            Int32 numPortfolios = Math.Min(MaxNumPortfoliosToUseInSwaps, topPortfolios.Count);

            _portfolioSize = topPortfolios[0].Count;

            List<Int32[]> toSwap = new List<Int32[]>();
            foreach (MaxDiffTurfPortfolio portfolio in topPortfolios.Take(numPortfolios))
            {
                // Setting SwapsDone changes the caller's objects, which is what stops a portfolio
                // from being swapped again by later iterators.
                if (!portfolio.SwapsDone)
                {
                    portfolio.SwapsDone = true;
                    toSwap.Add(portfolio.ToArray());
                }
            }

            NumPortfoliosToSwap = toSwap.Count;
            _portfoliosToSwap = toSwap.ToArray();

            // With no sources Reset is skipped, and MoveNext then throws unless a current
            // portfolio already exists.
            if (NumPortfoliosToSwap > 0)
            {
                Reset();
            }
        }

        public Int32 NumPortfoliosToSwap { get; }

        public override void Reset()
        {
            base.Reset();

            _currentPortfolioIndex = 0;
            // Starting at -1 makes the first MoveNext advance to member 0; the swap iterator is
            // still null at that point, so that call builds the item list for portfolio 0.
            _currentPortfolioMemberIndex = -1;

            _portfoliosIterated = new HashSet<Int64>();
            _portfolioKeysIterated = new HashSet<String>();
        }

        public override Boolean MoveNext()
        {
            void SetNextPortfolio()
            {
                // Builds a sorted copy of the source portfolio with the current member replaced by
                // the current candidate item.
                CurrentPortfolio = new Int32[_portfolioSize];
                for (Int32 i = 0; i < _portfolioSize; i++)
                {
                    CurrentPortfolio[i] = i == _currentPortfolioMemberIndex
                        ? _itemsToSwapIterator.Current
                        : _portfoliosToSwap[_currentPortfolioIndex][i];
                }

                Array.Sort(CurrentPortfolio);
            }

            void SkipUserForcedItems()
            {
                // Forced items are never swapped, so their positions are passed over; the index
                // may stop at the portfolio size.
                while (_currentPortfolioMemberIndex < _portfolioSize &&
                       ForcedItems.Contains(_portfoliosToSwap[_currentPortfolioIndex][_currentPortfolioMemberIndex]))
                {
                    _currentPortfolioMemberIndex++;
                }
            }

            void CreateItemIndicesToSwap()
            {
                _itemsToSwap = new List<Int32>();
                foreach (Int32 key in IncludedItems)
                {
                    // Binary search relies on each source portfolio being sorted in ascending
                    // order.
                    if (Array.BinarySearch(_portfoliosToSwap[_currentPortfolioIndex], key) < 0)
                    {
                        _itemsToSwap.Add(key);
                    }
                }
            }

            void RestartItemIndicesToSwapIterator()
            {
                // The list is reused while moving between members of one portfolio and is rebuilt
                // only when the source portfolio changes.
                if (_itemsToSwap == null)
                {
                    CreateItemIndicesToSwap();
                }

                _itemsToSwapIterator = _itemsToSwap.GetEnumerator();
                _itemsToSwapIterator.MoveNext();
            }

            Int64 GetPortfolioHashCode(Int32[] obj)
            {
                // Hash over the sorted items. Distinct portfolios can collide, so a duplicate is
                // confirmed by the full item key as well.
                Int64 hash = 17;
                foreach (Int32 combinedHashCode in obj)
                {
                    hash = 23 * hash + combinedHashCode;
                }

                return hash;
            }

            if (NumPortfoliosToSwap == 0)
            {
                if (CurrentPortfolio == null)
                {
                    throw new Exception(Messages.NoPortfoliosAfterSwapsMessage);
                }

                return false;
            }

            do
            {
                Boolean portfolioFound = false;
                // Try the next replacement item for the same member position.
                if (_itemsToSwapIterator?.MoveNext() == true)
                {
                    SetNextPortfolio();
                    portfolioFound = true;
                }

                if (!portfolioFound)
                {
                    // Items for this member are used up, so move to the next non-forced member, or
                    // else to the next source portfolio.
                    _currentPortfolioMemberIndex++;
                    SkipUserForcedItems();
                    if (_currentPortfolioMemberIndex < _portfolioSize)
                    {
                        RestartItemIndicesToSwapIterator();
                        SetNextPortfolio();
                        portfolioFound = true;
                    }

                    if (!portfolioFound && _currentPortfolioIndex < NumPortfoliosToSwap - 1)
                    {
                        _currentPortfolioIndex++;
                        _currentPortfolioMemberIndex = 0;
                        SkipUserForcedItems();
                        CreateItemIndicesToSwap();
                        RestartItemIndicesToSwapIterator();
                        SetNextPortfolio();
                        portfolioFound = true;
                    }
                }

                if (!portfolioFound)
                {
                    // A null current portfolio means no candidate was ever built, which is
                    // reported as an error rather than as an empty run.
                    if (CurrentPortfolio == null)
                    {
                        throw new Exception(Messages.NoPortfoliosAfterSwapsMessage);
                    }

                    return false;
                }
            } while ((!_portfoliosIterated.Add(GetPortfolioHashCode(CurrentPortfolio)) &
                      !_portfolioKeysIterated.Add(String.Join(",", CurrentPortfolio))) ||
                     IsPortfolioProhibited(CurrentPortfolio));

            return true;
        }
    }
}
