/*
 * Counts a respondent as reached when at least one portfolio item's stored score meets a fixed
 * threshold, and frequency counts those items. With an anchor the stored scores are the raw
 * utilities; otherwise each transformed utility x becomes x/(x + itemsPerSet − 1).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Analysis.Mathematics;

namespace BRASATEC.Analysis.Simulation.MaxDiff.Core.Turf
{
    internal class ThresholdReachMethod : ITurfReachMethod
    {
        private readonly int _itemsPerSetMinusOne; 
        private readonly double _thresholdLimit;
        private readonly bool _containsAnchor;
        private readonly Dictionary<string, double[]> _respondents;

        public ThresholdReachMethod(int itemsPerSet, double thresholdLimit, bool containsAnchor)
        {
            // itemsPerSet must be positive, so the stored offset is zero or more.
            if (itemsPerSet <= 0) throw new Exception(Messages.NoItemsPerSetMessage);

            _itemsPerSetMinusOne = itemsPerSet - 1;
            _thresholdLimit = thresholdLimit;
            _containsAnchor = containsAnchor;
            _respondents = new Dictionary<string, double[]>();
        }

        public bool SupportsFrequency => true;

        public void AddRespondent(TurfRespondentRecord turfRespondent)
        {
            if (_containsAnchor)
            {
                _respondents[turfRespondent.RespondentId] = turfRespondent.Utilities;
            }
            else
            {
                var zeroCenteredUtilities = turfRespondent.Utilities.ZeroCenter();
                var expUtilities = zeroCenteredUtilities.Exp();
                // With itemsPerSet 4 and a transformed value of 3, the score is 3/(3+3) = 0.5.
                _respondents[turfRespondent.RespondentId] = expUtilities.Select(x => x / (x + _itemsPerSetMinusOne)).ToArray();
            }
        }

        public (double reach, double? frequency) GetTurfResult(string id, int[] portfolio)
        {
            double reach = 0.0;
            double frequency = 0.0;

            foreach (var item in portfolio)
            {
                // Portfolio indices must fall within the stored array, and a repeated index is
                // counted each time.
                if (_respondents[id][item] >= _thresholdLimit) frequency++;
            }

            // Reach is all-or-nothing: 1 if any item meets the threshold, else 0.
            if (frequency > 0) reach = 1.0;

            return (reach, frequency);
        }
    }
}
