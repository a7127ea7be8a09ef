/*
 * Computes probability-weighted reach: the respondent's stored exponentiated utilities are summed
 * over the portfolio and turned into a share s / (s + adjustment). A post threshold can optionally
 * cut that share to 0 or 1. No frequency is produced, and GetReach always returns null for it.
 */
#nullable enable
namespace BRASATEC.Analysis.Simulation.MaxDiff.Core.Reach
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BRASATEC.Analysis.Mathematics;

    internal class WeightedByProbabilityReachMethod : IReachMethod
    {
        private readonly double _denominatorAdjustment;
        private readonly bool _containsAnchor;
        private readonly double? _postThresholdTransform = null;
        private readonly Dictionary<string, IList<double>> _respondents;

        /// <summary>
        /// Initializes a new instance of the <see cref="WeightedByProbabilityReachMethod"/>.
        /// </summary>
        public WeightedByProbabilityReachMethod(int itemsPerSet, bool containsAnchor, double? postThresholdTransform = null)
        {
            if (itemsPerSet <= 0)
            {
                throw new Exception(Messages.NoItemsPerSetMessage);
            }

            // The adjustment is 1 with an anchor and itemsPerSet - 1 otherwise. Non-anchored
            // utilities are also zero-centered before exponentiation in AddRespondent.
            _denominatorAdjustment = containsAnchor ? 1.0 : itemsPerSet - 1.0;
            _containsAnchor = containsAnchor;
            _postThresholdTransform = postThresholdTransform;
            _respondents = new Dictionary<string, IList<double>>();
        }

        /// <inheritdoc />
        public bool SupportsFrequency => false;

        /// <inheritdoc />
        public void AddRespondent(string respondentId, IList<double> utilities)
        {
            _respondents[respondentId] = _containsAnchor ? utilities.Exp() : utilities.ZeroCenter().Exp();
        }

        /// <inheritdoc />
        public (double Reach, double? Frequency) GetReach(string id, IList<int> portfolio)
        {
            IList<double> exponentiatedUtilities = _respondents[id];
            double sumExponentiatedUtils = portfolio.Sum(x => exponentiatedUtilities[x]);
            // Example without an anchor, with itemsPerSet 4 and two portfolio items each stored as
            // 1: 2 / (2 + 3) = 0.4. With an anchor, an empty portfolio gives 0 / (0 + 1) = 0.
            double reach = sumExponentiatedUtils / (sumExponentiatedUtils + _denominatorAdjustment);

            // Do we only consider reachers with an occurence greater than a post trasntform value
            if (_postThresholdTransform != null)
            {
                // A post threshold of 0.5 would turn that 0.4 into 0, and any share at or above
                // 0.5 into 1.
                if (reach >= _postThresholdTransform)
                {
                    reach = 1;
                }
                else
                {
                    reach = 0;
                }
            }

            return (reach, null);
        }
    }
}
