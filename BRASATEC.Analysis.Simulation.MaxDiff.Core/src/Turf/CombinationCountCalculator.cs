/*
 * Counts the portfolios of a given size that include every forced item and contain no prohibition
 * in full. A binomial over the free items and free slots gives the base count, and
 * inclusion-exclusion over every subset of prohibitions, chosen by TryIterateChoice, then
 * subtracts the prohibited ones, grouped by how many free items each subset's union fixes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Analysis.Simulation.MaxDiff.Abstractions;

namespace BRASATEC.Analysis.Simulation.MaxDiff.Core.Turf
{
    internal static class CombinationCountCalculator
    {
        /// <summary>
        /// Inclusion-exclusion visits 2^n - 1 subsets, which is 32767 at this cap; above the cap
        /// the count is returned unadjusted.
        /// </summary>
        private const Int32 MaxProhibitionsForCombinationCalculation = 15;

        public static Int64 CalculateCombinationCount(Int32 itemCount, Int32 combinationSize,
            IList<Int32> forcedItems,
            IList<MaxDiffTurfProhibition> prohibitions)
        {
            Int32 numForcedItems = forcedItems?.Count ?? 0;
            Int64 combinationCount =
                ComputeCount(itemCount - numForcedItems, combinationSize - numForcedItems);

            // Int64.MaxValue marks an overflowed base count, which is returned without adjustment.
            if (combinationCount != Int64.MaxValue && prohibitions != null && prohibitions.Count > 0 &&
                prohibitions.Count <= MaxProhibitionsForCombinationCalculation)
            {
                Int32 sign = -1;
                Int32 numProhibitions = prohibitions.Count;
                // Net signed subset counts keyed by union size; e.g. with 5 items, size 2 and one
                // prohibition {0,1}, entry 2 becomes -1, giving C(5,2) - C(3,0) = 10 - 1 = 9.
                Int32[] probIntersections = new Int32[itemCount + 1];
                for (Int32 k = 1; k <= numProhibitions; k++)
                {
                    IList<Int32> choice = Enumerable.Range(1, k).ToList();
                    do
                    {
                        Int32 combinedNumber = choice.Count == 1
                            ? prohibitions[choice[0] - 1].Where(index => forcedItems?.Contains(index) != true).Count()
                            : new HashSet<Int32>(choice.SelectMany(index => prohibitions[index - 1])
                                .Where(index => forcedItems?.Contains(index) != true)).Count;
                        // A union larger than the free slots cannot fit in any portfolio, so it
                        // contributes nothing.
                        if (combinedNumber <= combinationSize - numForcedItems)
                        {
                            probIntersections[combinedNumber] += sign;
                        }
                    } while (TryIterateChoice(choice, numProhibitions));

                    sign *= -1;
                }

                for (Int32 itemNum = 0; itemNum < probIntersections.Length; itemNum++)
                {
                    if (probIntersections[itemNum] != 0)
                    {
                        combinationCount += probIntersections[itemNum] * ComputeCount(
                                                (itemCount - numForcedItems) - itemNum,
                                                (combinationSize - numForcedItems) - itemNum);
                    }
                }
            }

            return combinationCount;
        }

        /// <summary>
        /// Builds C(n,k) as a running product in double, dividing at each step; when k exceeds n a
        /// zero factor gives 0, and a result beyond Int64 makes Convert throw, which maps to
        /// Int64.MaxValue.
        /// </summary>
        private static Int64 ComputeCount(Int64 n, Int64 k)
        {
            try
            {
                Double result = 1;
                for (Int32 i = 1; i <= k; i++)
                {
                    result *= n - (k - i);
                    result /= i;
                }

                return Convert.ToInt64(Math.Round(result));
            }
            catch (OverflowException)
            {
                return Int64.MaxValue;
            }
        }

        /// <summary>
        /// Advances a sorted subset of 1..numberOfItems to the next one in lexicographic order by
        /// raising the rightmost entry that has room and refilling the entries after it
        /// consecutively; with 4 items, [1,4] becomes [2,3], and [3,4] returns false.
        /// </summary>
        private static Boolean TryIterateChoice(IList<Int32> choice, Int32 numberOfItems)
        {
            Int32 choiceSize = choice.Count;

            for (Int32 i = 0; i < choiceSize; i++)
            {
                Int32 choiceIndex = choiceSize - i - 1;
                Int32 currentValue = choice[choiceIndex];
                if (currentValue < numberOfItems - i)
                {
                    choice[choiceIndex] = ++currentValue;
                    for (Int32 j = choiceIndex + 1; j < choiceSize; j++)
                    {
                        choice[j] = ++currentValue;
                    }

                    return true;
                }
            }

            return false;
        }
    }
}
