using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Analysis.Simulation.MaxDiff.Abstractions
{
    /// <summary>
    /// TURF analysis settings.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class MaxDiffTurfSettings
    {
        /// <summary>
        /// The default size for a portfolio.
        /// </summary>
        public const int DefaultPortfolioSize = 5;

        /// <summary>
        /// The default portfolio sample count.
        /// </summary>
        public const int DefaultPortfolioCount = 100;

        /// <summary>
        /// The default Threshold value
        /// </summary>
        public const double DefaultThresholdValue = 0.80;

        /// <summary>
        /// The default post thresholding value
        /// </summary>
        public const double DefaultPostThresholdingValue = 0.90;

        /// <summary>
        /// Creates a new <see cref="MaxDiffTurfSettings"/>.
        /// </summary>
        public MaxDiffTurfSettings()
        {
            // PortfolioCount defaults to 100 sampled portfolios. RequiredItems and Prohibitions
            // are left null rather than empty, so consumers need to handle null.
            PortfolioSize = DefaultPortfolioSize;
            PortfolioCount = DefaultPortfolioCount;
            ThresholdValue = DefaultThresholdValue;
            // These duplicate the Shapley defaults but are set on their own, so TURF and Shapley
            // thresholds can differ.
            PostThresholdingValue = DefaultPostThresholdingValue;
        }

        /// <summary>
        /// The size of each portfolio
        /// </summary>
        public int PortfolioSize { get; set; }

        /// <summary>
        /// The number of sample portfolios to generate.
        /// </summary>
        public int PortfolioCount { get; set; }

        /// <summary>
        /// The threshold value.
        /// </summary>
        public double ThresholdValue { get; set; }

        /// <summary>
        /// The post thresholding value.
        /// </summary>
        public double PostThresholdingValue { get; set; }

        /// <summary>
        /// The set of items that should appear in every portfolio (by index, 0-based)
        /// </summary>
        public IList<int> RequiredItems { get; set; }

        /// <summary>
        /// The set of item prohibitions, consisting of groups of item indexes that should not 
        /// all appear together in a portfolio.
        /// </summary>
        public IList<MaxDiffTurfProhibition> Prohibitions { get; set; }
    }
}
