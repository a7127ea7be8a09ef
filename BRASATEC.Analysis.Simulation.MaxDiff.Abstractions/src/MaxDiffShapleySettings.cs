using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Analysis.Simulation.MaxDiff.Abstractions
{
    /// <summary>
    /// Shapley analysis settings.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class MaxDiffShapleySettings
    {
        /// <summary>
        /// The default number of items that can be included in a Full Shapley calculation
        /// </summary>
        public const int DefaultFullShapleyLimit = 8;

        /// <summary>
        /// The default Threshold value
        /// </summary>
        public const double DefaultThresholdValue = 0.80;

        /// <summary>
        /// The default post thresholding value
        /// </summary>
        public const double DefaultPostThresholdingValue = 0.90;
        
        /// <summary>
        /// Creates a new <see cref="MaxDiffShapleySettings"/>.
        /// </summary>
        public MaxDiffShapleySettings()
        {
            // Every instance starts with the default constants, so a caller only needs to set the
            // values it wants to change. FullShapleyLimit is used as given and is not checked
            // against zero or negative values here.
            FullShapleyLimit = DefaultFullShapleyLimit;
            ThresholdValue = DefaultThresholdValue;
            // ThresholdValue and PostThresholdingValue are separate settings with different
            // defaults (0.80 and 0.90). They are kept apart from the TURF settings, so changing
            // one class does not change the other.
            PostThresholdingValue = DefaultPostThresholdingValue;
        }

        /// <summary>
        /// The number of items that can be included in a Full Shapley calculation
        /// </summary>
        public int FullShapleyLimit { get; set; }

        /// <summary>
        /// The threshold value.
        /// </summary>
        public double ThresholdValue { get; set; }

        /// <summary>
        /// The post thresholding value.
        /// </summary>
        public double PostThresholdingValue { get; set; }
    }
}
