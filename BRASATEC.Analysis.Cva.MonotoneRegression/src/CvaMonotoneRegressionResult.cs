using BRASATEC.Analysis.Utilities.Abstractions;
using System.Collections.Generic;

namespace BRASATEC.Analysis.Cva.MonotoneRegression
{
    /// <summary>
    /// A class containing the result of a monotone regression CVA computation
    /// </summary>
    public class CvaMonotoneRegressionResult
    {
        /// <summary>
        /// Gets or sets the utilities container
        /// </summary>
        public IConjointUtilityProvider Utilities { get; set; }

        /// <summary>
        /// Gets or sets any warnings reported during the estimation
        /// </summary>
        public IEnumerable<string> Warnings { get; set; }

        /// <summary>
        /// Gets or sets the random seed used
        /// </summary>
        public int RandomSeedUsed { get; set; }
    }
}
