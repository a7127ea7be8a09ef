using System;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.Data.MaxDiff
{
    /// <summary>
    /// The class to create a new instance of a MaxDiff Designer class
    /// </summary>
    public class MaxDiffDesignerFactory : IMaxDiffDesignerFactory
    {
        /// <summary>
        /// Constant for the designer version
        /// </summary>
        public const int DesignerVersion = 4;

        private static readonly int[,] _maxDiffDesignerV3 =
        {
            {19697, 45389, 35677, 51719},
            {16433, 99787, 31817, 14221},
            {18041, 57089, 62549, 78007}
        };

        /// <summary>
        /// Allocates an object of the appropriate MaxDiff designer
        /// </summary>
        /// <param name="itemcount">The number of items in the design</param>
        /// <param name="setcount">The number of sets per version</param>
        /// <param name="itemsperset">The number of items in each set</param>
        /// <param name="versioncount">The number of versions to generate</param>
        /// <param name="iterationcount">The max number of iterations before restarting</param>
        /// <param name="permitindeterminant">If false, creates designs that allow for ANOVA-based utilities.</param>
        /// <param name="randomseed">A seed for the random number generator</param>
        /// <param name="prohibitions">Any prohibitions that we should account for</param>
        /// <returns>Any object that inherits from IMaxDiffDesigner</returns>
        public static IMaxDiffDesigner Create(int itemcount, int setcount, int itemsperset, int versioncount,
             int iterationcount, bool permitindeterminant, int randomseed, IEnumerable<Prohibition> prohibitions)
        {
            // Every count must be positive; zero or negative values are rejected before any
            // designer is built.
            if (itemcount <= 0 || setcount <= 0 || itemsperset <= 0 || versioncount <= 0 || iterationcount <= 0)
            {
                throw new Exception("One or more of the parameters are invalid.");
            }

            // Sets of two without prohibitions use the dedicated pairwise designer; with any
            // prohibition, sets of two fall through to the general designer, which can handle
            // them.
            if (itemsperset == 2 && ((prohibitions is null) || !prohibitions.Any()))
            {
                return new PairwiseDesign(itemcount, setcount, itemsperset, versioncount, iterationcount, permitindeterminant, randomseed, prohibitions);
            }

            return new MaxDiffDesign(itemcount, setcount, itemsperset, versioncount, iterationcount, permitindeterminant, randomseed, prohibitions);
        }

        /// <summary>
        /// Allocates an object that conforms to the IMaxDiffDesigner interface suitable for generating maxdiff designs
        /// </summary>
        /// <param name="itemcount">The number of items in the design</param>
        /// <param name="setcount">The number of sets per version</param>
        /// <param name="itemsperset">The number of items in each set</param>
        /// <param name="versioncount">The number of versions to generate</param>
        /// <param name="iterationcount">The max number of iterations before restarting</param>
        /// <param name="permitindeterminant">If false, creates designs that allow for ANOVA-based utilities.</param>
        /// <param name="randomseed">A seed for the random number generator</param>
        /// <param name="prohibitions">Any prohibitions that we should account for</param>
        /// <returns>Any object that inherits from IMaxDiffDesigner</returns>
        IMaxDiffDesigner IMaxDiffDesignerFactory.Create(int itemcount, int setcount, int itemsperset, int versioncount,
            int iterationcount, bool permitindeterminant, int randomseed, IEnumerable<Prohibition> prohibitions)
        {
            return MaxDiffDesignerFactory.Create(itemcount, setcount, itemsperset, versioncount, iterationcount, permitindeterminant, randomseed, prohibitions);
        }
    }
}
