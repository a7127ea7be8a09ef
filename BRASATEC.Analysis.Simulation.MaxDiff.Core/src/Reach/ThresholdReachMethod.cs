/*
 * Computes threshold reach: a portfolio reaches a respondent when at least one of its items scores
 * at or above a fixed limit, and frequency counts how many items do. AddRespondent stores the
 * scores once per respondent, and GetReach then reads them by item position.
 */
#nullable enable
namespace BRASATEC.Analysis.Simulation.MaxDiff.Core.Reach
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BRASATEC.Analysis.Mathematics;

    internal class ThresholdReachMethod : IReachMethod
    {
        private readonly double _itemsPerSetMinusOne;
        private readonly double _thresholdLimit;
        private readonly bool _containsAnchor;
        private readonly Dictionary<string, double[]> _respondents;

        public ThresholdReachMethod(int itemsPerSet, double thresholdLimit, bool containsAnchor)
        {
            if (itemsPerSet <= 0)
            {
                throw new Exception(Messages.NoItemsPerSetMessage);
            }

            _itemsPerSetMinusOne = itemsPerSet - 1;
            _thresholdLimit = thresholdLimit;
            _containsAnchor = containsAnchor;
            _respondents = new Dictionary<string, double[]>();
        }

        /// <inheritdoc />
        public bool SupportsFrequency => true;

        public void AddRespondent(string respondentId, IList<double> utilities)
        {
            if (_containsAnchor)
            { // easy to interpret
                _respondents[respondentId] = utilities.ToArray();
                return;
            }

            // Without an anchor, utilities are zero-centered and exponentiated, then mapped to x /
            // (x + itemsPerSet - 1). With itemsPerSet 4, an item at 0 after centering scores 1 /
            // (1 + 3) = 0.25.
            var exponentiatedUtilities = utilities.ZeroCenter().Exp();
            _respondents[respondentId] = exponentiatedUtilities.Select(x => x / (x + _itemsPerSetMinusOne)).ToArray();
        }

        public (double Reach, double? Frequency) GetReach(string id, IList<int> portfolio)
        {
            double reach = 0;
            double freq = 0.0;
            foreach (int index in portfolio)
            {
                if (_respondents[id][index] >= _thresholdLimit)
                {
                    freq++;
                }
            }

            // Reach is all-or-nothing per respondent: one qualifying item is enough for 1.
            if (freq > 0.0)
            {
                reach = 1;
            }

            return (reach, freq);
        }
    }
}
