/*
 * Yields every combination of 1-based item positions across a set of loops as one int array per
 * combination, with the last loop varying fastest, like an odometer. Each loop's range is the
 * Count of the parent list named by its ListName, or 0 when no list is found. No loops, or any
 * loop with a range of zero, yields nothing. Each yielded array is produced by Copy of the working
 * array.
 */
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Classes;

namespace BRASATEC.ZaldeVia.Extensions
{
    internal static class LoopExtensions
    {
        public static IEnumerable<int[]> IterateLoops(this IEnumerable<Loop> loops, IListManager listManager)
        {
            var loopListItemCounts = loops.Select(l => listManager.GetParentListByNameOrDefault(l.ListName)?.Count ?? 0).ToArray();

            if (loopListItemCounts.Length == 0 || loopListItemCounts.Contains(0))
                yield break;

            var currentLoopIteration = new int[loopListItemCounts.Length];
            for (var i = 0; i < currentLoopIteration.Length; i++)
            {
                currentLoopIteration[i] = 1;
            }

            var idx = currentLoopIteration.Length - 1;
            while (currentLoopIteration[0] <= loopListItemCounts[0])
            {
                while (currentLoopIteration[idx] <= loopListItemCounts[idx])
                {
                    yield return currentLoopIteration.Copy();

                    currentLoopIteration[idx]++;
                }

                // Carry step: trailing positions that reached their maximum are set to 0, and the
                // loop after this raises every position from idx onward by one, so each carried
                // position becomes 1 and the first unfinished position advances. Example with
                // counts [2,3]: after [1,3] is yielded, the array becomes [2,1].
                for (; idx >= 1; idx--)
                {
                    if (currentLoopIteration[idx] >= loopListItemCounts[idx])
                    {
                        currentLoopIteration[idx] = 0;
                    }
                    else
                    {
                        break;
                    }
                }

                for (; idx < currentLoopIteration.Length; idx++)
                {
                    currentLoopIteration[idx]++;
                }

                idx--;
            }
        }
    }
}
