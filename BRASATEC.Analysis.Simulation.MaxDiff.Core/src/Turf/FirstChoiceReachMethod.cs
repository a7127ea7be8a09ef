/*
 * Scores a portfolio by whether it holds a respondent's top-utility item, splitting the credit
 * equally among tied top items. AddRespondent must run for an id before GetTurfResult can look
 * that id up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Analysis.Simulation.MaxDiff.Core.Turf
{
    internal class FirstChoiceReachMethod : ITurfReachMethod
    {
        private readonly Dictionary<string, int[]> _respondents;

        public FirstChoiceReachMethod()
        {
            _respondents = new Dictionary<string, int[]>();
        }
        
        public bool SupportsFrequency => true;

        public void AddRespondent(TurfRespondentRecord turfRespondent)
        {
            var maxUtility = turfRespondent.Utilities.Max();
            // Ties are kept, so utilities {3, 5, 5} store indices 1 and 2. A repeated respondent
            // id replaces the earlier entry.
            _respondents[turfRespondent.RespondentId] = turfRespondent.Utilities.IndicesOf(x => x == maxUtility).OrderBy(x => x).AsArray();
        }

        public (double reach, double? frequency) GetTurfResult(string id, int[] portfolio)
        {
            double reach = 0.0;
            double frequency = 0.0;
            int[] respondentBestItems = _respondents[id];
            // With two tied best items and only one of them in the portfolio, reach is 0.5 and
            // frequency is 1.
            double reachValue = 1 / (double) respondentBestItems.Length;

            foreach (var bestItemIndex in respondentBestItems)
            {
                if (portfolio.Contains(bestItemIndex))
                {
                    reach += reachValue;
                    frequency++;
                }
            }

            return (reach, frequency);
        }
    }
}
