using System;
using System.Linq;
using BRASATEC.Analysis.Simulation.MaxDiff.Abstractions;

namespace BRASATEC.Analysis.Simulation.MaxDiff.Core.Turf
{
    internal abstract partial class TurfPortfolioIterator
    {
        /// <summary>
        /// A portfolio matches a prohibition group when it holds every item of the group.
        /// </summary>
        private static Boolean IsProhibited(int[] portfolio, MaxDiffTurfProhibition prohibitionGroup)
        {
            return prohibitionGroup.All(portfolio.Contains);
        }
    }
}
