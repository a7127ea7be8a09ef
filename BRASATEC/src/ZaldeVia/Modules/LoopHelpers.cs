/*
 * Enumerates every combination of positions across nested loops, each loop running from 1 to the
 * size of its parent list.
 */
using System.Collections.Generic;
using System.Linq;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;

namespace BRASATEC.ZaldeVia.Modules
{
    public static class LoopHelpers
    {
        internal static IEnumerable<int[]> IterateLoops(IEnumerable<Loop> oLoops,IEventManager eventManager )
        {
            var oListMgr = (ListManager)eventManager.GetListener("ListManager");



            var oLoopMax = oLoops.Select(l => oListMgr.GetParentListByNameOrDefault(l.ListName)?.Count ?? 0).ToArray();
            // A loop whose parent list is missing or empty means no combinations are produced at
            // all.
            if (oLoopMax.Contains(0))
                yield break;

            var oLoopCnts = new int[oLoopMax.Length];
            for (var i = 0; i < oLoopCnts.Length; i++)
                oLoopCnts[i] = 1;

            var u = oLoopCnts.Length - 1;
            while (oLoopCnts[0] <= oLoopMax[0])
            {
                while (oLoopCnts[u] <= oLoopMax[u])
                {
                    // The same array instance is yielded each time and then changed, so a caller
                    // that keeps a combination must copy it. For sizes {2,3} the order is 1,1 1,2
                    // 1,3 2,1 2,2 2,3.
                    yield return oLoopCnts;
                    oLoopCnts[u]++;
                }

                while (u >= 1 && oLoopCnts[u] >= oLoopMax[u])
                {
                    oLoopCnts[u] = 0;
                    u--;
                }

                for (; u < oLoopCnts.Length; u++)
                    oLoopCnts[u]++;
                u--;
            }
        }
    }
}
