/*
 * Reports whether a chosen set of items breaks any design prohibition of an exercise, that is,
 * whether it contains both items of some prohibited pair.
 */
using System.Linq;
using BRASATEC.Analysis.Simulation.MaxDiff.Abstractions;

namespace BRASATEC.Analysis.Simulation.MaxDiff.Core
{
    internal static class DesignProhibitionsExtensions
    {
        public static bool IncludesProhibitedCombinations(this IMaxDiffExerciseInfo exerciseInfo,
            System.Collections.Generic.IEnumerable<int> includedItems)
        {
            // A null exercise, or a null or empty prohibition list, means nothing is prohibited.
            if (exerciseInfo?.DesignProhibitions == null || exerciseInfo.DesignProhibitions.Count == 0)
            {
                return false;
            }

            foreach (var p in exerciseInfo.DesignProhibitions)
            {
                if (includedItems.Contains(p.FirstItem) && includedItems.Contains(p.SecondItem))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
