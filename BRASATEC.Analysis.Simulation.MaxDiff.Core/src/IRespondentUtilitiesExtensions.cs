/*
 * Loads one respondent's utility record through the provider, optionally zero-centers it, and
 * returns the record's weight with the utilities of only the requested item indices.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Analysis.Mathematics;
using BRASATEC.Analysis.Utilities.Abstractions;

namespace BRASATEC.Analysis.Simulation.MaxDiff.Core
{
    internal static class IRespondentUtilitiesExtensions
    {
        public static async Task<(double, double[])> GetUtilitiesForItems(this IUtilityProvider provider,
            string respondentId, System.Collections.Generic.IList<int> requestedItems, bool zeroCenter,
            CancellationToken cancellationToken)
        {
            var utilityRecord = await provider.GetUtilitiesAsync(respondentId, cancellationToken).ConfigureAwait(false);

            var utilitiesToUse = utilityRecord.Utilities;
            if (zeroCenter)
            {
                // Centering runs over the full vector before filtering, so the centered values
                // depend on every item, not only the requested ones.
                utilitiesToUse = MathFunctions.ZeroCenter(utilitiesToUse).ToArray();
            }

            // Results keep the original index order, so requesting [3,1] returns the utilities at
            // 1 then 3, and a repeated index still yields one value.
            var filteredUtilities = utilitiesToUse.Where((x, i) => requestedItems.Contains(i)).ToArray();

            return (utilityRecord.Weight, filteredUtilities);
        }
    }
}
