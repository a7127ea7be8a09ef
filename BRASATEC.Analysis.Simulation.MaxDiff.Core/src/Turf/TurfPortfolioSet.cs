/*
 * Keeps at most a fixed number of portfolios in sorted order, and the minimum under the portfolio
 * ordering is reported as the top one.
 */
using System.Collections.Generic;
using BRASATEC.Analysis.Simulation.MaxDiff.Abstractions;

namespace BRASATEC.Analysis.Simulation.MaxDiff.Core.Turf
{
    internal class TurfPortfolioSet
    {
        private readonly int _maximumSize;
        private readonly SortedSet<MaxDiffTurfPortfolio> _portfolios;
        public TurfPortfolioSet(int maximumSize)
        {
            _maximumSize = maximumSize;
            _portfolios = new SortedSet<MaxDiffTurfPortfolio>();
        }

        public int Count => _portfolios.Count;

        public MaxDiffTurfPortfolio TopPortfolio => _portfolios.Min;

        public IEnumerable<MaxDiffTurfPortfolio> SortedPortfolios => _portfolios;

        /// <summary>
        /// With a limit of 3, a fourth add removes whichever of the four sorts last. An entry the
        /// comparer treats as equal to an existing one is not stored.
        /// </summary>
        public void Add(MaxDiffTurfPortfolio portfolio)
        {
            _portfolios.Add(portfolio);

            while (_portfolios.Count > _maximumSize)
            {
                _portfolios.Remove(_portfolios.Max);
            }
        }
        public void Clear()
        {
            _portfolios.Clear();
        }
    }
}
