using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;

namespace BRASATEC.ZaldeVia.Classes
{
    [Obsolete("Change this to an extension method")]
    internal static class LoopHelpers
    {
        public static IEnumerable<int[]> IterateLoops(IEnumerable<Loop> oLoops, ILighthouseProject lighthouseProject)
        {
            var oLoopMax = oLoops.Select(l => lighthouseProject.ListManager.GetParentListByNameOrDefault(l.ListName)?.Count ?? 0).ToArray();
            if (oLoopMax.Contains(0))
                yield break;

            // Initialize the array
            var oLoopCnts = new int[oLoopMax.Length];
            for (var i = 0; i < oLoopCnts.Length; i++)
            {
                oLoopCnts[i] = 1;
            }

            // General loop idea: 
            //    Increment the rightmost loop
            //    If we go past the end of the loop:
            //       Reset the loops that went past the end and move left,
            //       then increment every loop from there to the right
            //    When the leftmost index gets too big, we must exit loops
            var index = oLoopCnts.Length - 1;
            // Every counter starts at 1 and runs up to its list count inclusive, so indices are
            // one-based; the outer loop ends once the leftmost counter passes its maximum.
            while (oLoopCnts[0] <= oLoopMax[0])
            {
                while (oLoopCnts[index] <= oLoopMax[index])
                {
                    // The same array instance is yielded each time and changed afterwards, so
                    // callers must copy it if they keep it.
                    yield return oLoopCnts;
                    oLoopCnts[index]++;
                }

                // Go to the next loop from the left, resetting every loop
                // that has gone past its end
                while (index > 0 && oLoopCnts[index] >= oLoopMax[index])
                {
                    // Reset to 0 rather than 1 because the next loop below increments every
                    // counter from index to the right, bringing this one back to 1.
                    oLoopCnts[index] = 0;
                    index--;
                }

                // Increment this loop and every loop to the right of it
                while (index < oLoopCnts.Length)
                {
                    oLoopCnts[index]++;
                    index++;
                }

                index--;
            }
        }
    }
}
