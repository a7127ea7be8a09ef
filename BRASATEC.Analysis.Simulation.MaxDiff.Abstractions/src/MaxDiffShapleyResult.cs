using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Analysis.Simulation.MaxDiff.Abstractions
{
    /// <summary>
    /// Represents the results for a MaxDiff Shapley Analysis.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class MaxDiffShapleyResult
    {
        /// <summary>
        /// The number of respondents used in the analysis.
        /// </summary>
        public int RespondentCount { get; set; }

        /// <summary>
        /// The sum of the weights used in the analysis (if weighted)
        /// </summary>
        public double? SumWeights { get; set; }

        /// <summary>
        /// The effective sample size of the weighted analysis.
        /// </summary>
        public double? EffectiveSampleSize { get; set; }

        /// <summary>
        /// The array of contribution shares for each item.
        /// </summary>
        public double[] Contributions { get; set; }

        /// <summary>
        /// The array of reach shares for each item.
        /// </summary>
        public double[] Reach { get; set; }
    }
}
