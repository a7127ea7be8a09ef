/*
 * Holds the working state of one TURF run: its item lists, prohibitions, respondents, scored
 * portfolios and stepwise report rows. Callers add respondents, request an iterator over candidate
 * portfolios of a given size, and save each scored portfolio. AddTopPortfolioToForcedItems then
 * merges the best saved portfolio into the forced items and empties the portfolio set. Iterators
 * requested after that call are built from the enlarged forced list, so a stepwise search grows
 * the forced set one step at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Analysis.Simulation.MaxDiff.Abstractions;
using BRASATEC.Analysis.Utilities.Abstractions;
using BRASATEC.Analysis.Mathematics.Statistics;

namespace BRASATEC.Analysis.Simulation.MaxDiff.Core.Turf
{
    internal class TurfRun : IMaxDiffTurfRunResult
    {
        private readonly List<int> _includedItems;
        private readonly int _totalItems;
        private readonly List<int> _forcedItems;
        private readonly List<MaxDiffTurfProhibition> _prohibitions;

        private readonly List<UtilityRecord> _respondentsList;
        private readonly TurfPortfolioSet _portfolioSet;
        private readonly List<MaxDiffTurfStepwiseReportRow> _stepwiseReportRows;

        public TurfRun(string runLabel, int totalItems, IList<int> includedItems, IList<int> forcedItems, int portfolioCount, IList<MaxDiffTurfProhibition> prohibitions)
        {
            Label = runLabel;

            _totalItems = totalItems;

            // A run without included items is rejected at construction.
            if (includedItems == null || includedItems.Count <= 0)
                throw new Exception(Messages.TurfNoIncludedItemsMessage);

            _includedItems = includedItems.ToList();

            // Empty lists stand in for null or empty inputs, so later Contains, Add and iterator
            // construction need no null checks.
            _forcedItems = new List<int>();
            if (forcedItems != null && forcedItems.Any())
                _forcedItems = forcedItems.ToList();

            _prohibitions = new List<MaxDiffTurfProhibition>();
            if (prohibitions != null && prohibitions.Any())
                _prohibitions = prohibitions.ToList();

            _respondentsList = new List<UtilityRecord>();
            _portfolioSet = new TurfPortfolioSet(portfolioCount);
            _stepwiseReportRows = new List<MaxDiffTurfStepwiseReportRow>();
        }

        public string Label { get; }
        public int RespondentCount => _respondentsList.Count;
        /// <summary>
        /// Weights are summed in ascending order, which limits floating-point rounding when small
        /// weights would otherwise be added to a large running total.
        /// </summary>
        public double SumWeights => _respondentsList.Select(x => x.Weight).OrderBy(x => x).Sum(); 
        public double EffectiveSampleSize => BRASATEC.Analysis.Mathematics.Statistics.StatisticalFunctions.EffectiveSampleSize(_respondentsList.Select(x => x.Weight));
        
        public IList<UtilityRecord> Respondents => _respondentsList;
        /// <summary>
        /// Builds a new array on each read, so callers get a snapshot of the sorted portfolios.
        /// </summary>
        public IList<MaxDiffTurfPortfolio> Portfolios => _portfolioSet.SortedPortfolios.ToArray();
        public IList<MaxDiffTurfStepwiseReportRow> StepwiseReport => _stepwiseReportRows;

        public void AddRespondent(UtilityRecord resp)
        {
            _respondentsList.Add(resp);
        }
        
        public ExhaustiveTurfPortfolioIterator GetPortfolioIterator(int portfolioSize)
        {
            // Creates a new iterator on each call from the current forced list, so it reflects any
            // items added by AddTopPortfolioToForcedItems.
            return new ExhaustiveTurfPortfolioIterator(portfolioSize, _totalItems, _includedItems, _forcedItems, _prohibitions);
        }
        
        public void SavePortfolio(IList<int> portfolio, double totalReach, double averageReach, double totalFrequency, double averageFrequency, Dictionary<string, (float, float?)> individualResults)
        {
            _portfolioSet.Add(new MaxDiffTurfPortfolio(portfolio, totalReach, averageReach, totalFrequency, averageFrequency, individualResults, false));
        }
        
        public IEnumerable<int> AddTopPortfolioToForcedItems()
        {
            foreach (var item in _portfolioSet.TopPortfolio)
            {
                // Items already forced are skipped, so the list has no duplicates and keeps its
                // earlier order.
                if (!_forcedItems.Contains(item))
                    _forcedItems.Add(item);
            }

            // Clearing lets the next step rank only portfolios saved after this point.
            _portfolioSet.Clear();

            return _forcedItems;
        }
    }
}
