/*
 * Computes first-choice reach: for each respondent it keeps the positions of the highest-utility
 * items, and a portfolio reaches that respondent in proportion to how many of those top items it
 * contains. AddRespondent must run for an id before GetReach asks for it.
 */
#nullable enable
namespace BRASATEC.Analysis.Simulation.MaxDiff.Core.Reach
{
    using System.Collections.Generic;
    using System.Linq;
    using BRASATEC.Extensions.Core;

    internal class FirstChoiceReachMethod : IReachMethod
    {
        private readonly Dictionary<string, int[]> _respondents;

        /// <summary>
        /// Initializes a new instance of the <see cref="FirstChoiceReachMethod"/>.
        /// </summary>
        public FirstChoiceReachMethod()
        {
            _respondents = new Dictionary<string, int[]>();
        }

        /// <inheritdoc />
        public bool SupportsFrequency => true;

        /// <inheritdoc />
        public void AddRespondent(string respondentId, IList<double> utilities)
        {
            var max = utilities.Max();
            // Ties all count as first choices, so utilities [1, 3, 3] store [1, 2].
            _respondents[respondentId] = utilities.IndicesOf(x => x == max).OrderBy(x => x).AsArray();
        }

        /// <inheritdoc />
        public (double Reach, double? Frequency) GetReach(string id, IList<int> portfolio)
        {
            double reach = 0.0;
            double freq = 0.0;
            int[] choices = _respondents[id];
            // Reach is split evenly over tied items: with [1, 2] stored and a portfolio holding
            // only item 2, reach is 0.5 and frequency 1.
            double portion = 1.0d / choices.Length;
            foreach (var c in choices)
            {
                if (portfolio.Contains(c))
                {
                    reach += portion;
                    freq += 1.0;
                }
            }

            return (reach, freq);
        }
    }
}
