/*
 * Gives fractional reach by summing the portfolio's stored values into p and dividing p by p plus
 * an adjustment. No frequency is produced, so the result carries null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Analysis.Mathematics;

namespace BRASATEC.Analysis.Simulation.MaxDiff.Core.Turf
{
    internal class WeightedByProbabilityReachMethod : ITurfReachMethod
    {
        private readonly double _denominatorAdjustment; 
        private readonly bool _containsAnchor;
        private readonly Dictionary<string, IList<double>> _respondents;

        public WeightedByProbabilityReachMethod(int itemsPerSet, bool containsAnchor)
        {
            if (itemsPerSet <= 0) throw new Exception(Messages.NoItemsPerSetMessage);

            // The adjustment is 1 with an anchor and itemsPerSet − 1 otherwise, so itemsPerSet 4
            // gives 3.
            _denominatorAdjustment = containsAnchor ? 1.0 : itemsPerSet - 1;
            _containsAnchor = containsAnchor;
            _respondents = new Dictionary<string, IList<double>>();
        }

        public bool SupportsFrequency => false;

        public void AddRespondent(TurfRespondentRecord turfRespondent)
        {
            if (_containsAnchor)
            {
                _respondents[turfRespondent.RespondentId] = turfRespondent.Utilities.Exp();
            }
            else
            {
                // Without an anchor, the utilities pass through ZeroCenter before Exp; with an
                // anchor they go to Exp directly.
                _respondents[turfRespondent.RespondentId] = turfRespondent.Utilities.ZeroCenter().Exp();
            }
        }

        public (double reach, double? frequency) GetTurfResult(string id, int[] portfolio)
        {
            IList<double> exponentiatedUtilities = _respondents[id];
            double p = portfolio.Select(x => exponentiatedUtilities[x]).Sum();
            // For p = 3 and an adjustment of 3, reach is 3/6 = 0.5. A repeated portfolio index
            // adds its value again.
            double reach = p / (p + _denominatorAdjustment);
            return (reach, null);
        }
    }
}
