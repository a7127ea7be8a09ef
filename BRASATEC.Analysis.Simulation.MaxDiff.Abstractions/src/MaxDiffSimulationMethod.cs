using System.ComponentModel;

using BRASATEC.Extensions.Core;

namespace BRASATEC.Analysis.Simulation.MaxDiff.Abstractions
{
    /// <summary>
    /// Specifies a MaxDiff simulation method.
    /// </summary>
    public enum MaxDiffSimulationMethod
    {
        /// <summary>
        /// First choice.
        /// </summary>
        [Description("First Choice")]
        FirstChoice,

        /// <summary>
        /// Share of preference.
        /// </summary>
        [Description("Share of Preference")]
        ShareOfPreference,

        /// <summary>
        /// TURF (weighted by probability)
        /// </summary>
        [Description("TURF (Weighted by Probability)")]
        TurfWeightedByProbability,

        /// <summary>
        /// TURF (first choice)
        /// </summary>
        [Description("TURF (First Choice)")]
        TurfFirstChoice,

        /// <summary>
        /// TURF (thresholding)
        /// </summary>
        [Description("TURF (Threshold)")]
        TurfThreshold,

        /// <summary>
        /// TURF (post-thresholding)
        /// </summary>
        [Description("TURF (Post-Thresholding)")]
        TurfWeightedByProbabilityPostThreshold,
        
        /// <summary>
        /// Shapley Contribution (weighted by probability)
        /// </summary>
        [Description("Shapley Contribution (Weighted by Probability)")]
        ShapleyWeightedByProbability,

        /// <summary>
        /// Shapley Contribution (First choice)
        /// </summary>
        [Description("Shapley Contribution (First Choice)")]
        ShapleyFirstChoice,

        /// <summary>
        /// Shapley Contribution (thresholding)
        /// </summary>
        [Description("Shapley Contribution (Threshold)")]
        ShapleyThreshold,

        /// <summary>
        /// Shapley Contribution (post-thresholding)
        /// </summary>
        [Description("Shapley Contribution (Post-Thresholding)")]
        ShapleyWeightedByProbabilityPostThreshold
    }

    /// <summary>
    /// Provides extensions for <see cref="MaxDiffSimulationMethod"/>.
    /// </summary>
    public static class MaxDiffSimulationMethodExtensions
    {
        /// <summary>
        /// Checks if the simulation method is a TURF style simulation
        /// </summary>
        /// <param name="method">The <see cref="MaxDiffSimulationMethod"/> of the simulation</param>
        /// <returns>True if the method is TURF-related, false otherwise.</returns>
        public static bool IsTurf(this MaxDiffSimulationMethod method)
        {
            // IsTurf and IsShapley cover disjoint groups of members, and FirstChoice and
            // ShareOfPreference belong to neither. A new enum member is in no group until it is
            // added to one of these lists.
            return method.IsOneOf(
                MaxDiffSimulationMethod.TurfWeightedByProbability,
                MaxDiffSimulationMethod.TurfFirstChoice,
                MaxDiffSimulationMethod.TurfThreshold,
                MaxDiffSimulationMethod.TurfWeightedByProbabilityPostThreshold);
        }

        /// <summary>
        /// Checks if the simulation method is a Shapley style simulation
        /// </summary>
        /// <param name="method">The <see cref="MaxDiffSimulationMethod"/> of the simulation</param>
        /// <returns>True if the method is Shapley-related, false otherwise.</returns>
        public static bool IsShapley(this MaxDiffSimulationMethod method)
        {
            // This is the Shapley counterpart of IsTurf. Each TURF variant has a Shapley variant
            // with the same name suffix, so the two lists should stay in step.
            return method.IsOneOf(               
                MaxDiffSimulationMethod.ShapleyWeightedByProbability,
                MaxDiffSimulationMethod.ShapleyFirstChoice,
                MaxDiffSimulationMethod.ShapleyThreshold,
                MaxDiffSimulationMethod.ShapleyWeightedByProbabilityPostThreshold);
        }
        
        /// <summary>
        /// Checks if the simulation method supports frequency.
        /// </summary>
        /// <param name="method">The <see cref="MaxDiffSimulationMethod"/> of the simulation</param>
        /// <returns>True if the method supports frequency, false otherwise.</returns>
        public static bool SupportsFrequency(this MaxDiffSimulationMethod method)
        {
            // Only TurfFirstChoice and TurfThreshold report frequency. The probability-weighted
            // TURF variants and every Shapley method return false, so callers should expect the
            // frequency fields to be unused for them.
            return method.IsOneOf(
                MaxDiffSimulationMethod.TurfFirstChoice,
                MaxDiffSimulationMethod.TurfThreshold);
        }
    }
}
