namespace LighthouseStudio.Core.Classes.Extensions
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using BRASATEC.Analysis.Utilities.MaxDiff.UtilityConversion;

    [ExcludeFromCodeCoverage]
    internal static class MaxDiffUtilityRescalingExtensions
    {
        /// <summary>
        /// Legacy indices are zero-based here, unlike the CBC response type mapping; values outside
        /// 0 to 2 throw ArgumentException.
        /// </summary>
        public static MaxDiffUnanchoredUtilityScalingMethod FromLegacyIndexToUnanchoredScaling(this int legacyIndex) =>
            legacyIndex switch
            {
                0 => MaxDiffUnanchoredUtilityScalingMethod.Anchored0To10,
                1 => MaxDiffUnanchoredUtilityScalingMethod.Logit,
                2 => MaxDiffUnanchoredUtilityScalingMethod.ProbabilityScaled,
                _ => throw new ArgumentException()
            };

        /// <summary>
        /// The same legacy index means a different method than in the unanchored mapping, so
        /// callers must pick the mapping that matches the setting being read.
        /// </summary>
        public static MaxDiffAnchoredUtilityScalingMethod FromLegacyIndexToAnchoredScaling(this int legacyIndex) =>
            legacyIndex switch
            {
                0 => MaxDiffAnchoredUtilityScalingMethod.ProbabilityLogit,
                1 => MaxDiffAnchoredUtilityScalingMethod.ProbabilityLinear,
                2 => MaxDiffAnchoredUtilityScalingMethod.Constant,
                _ => throw new ArgumentException()
            };
    }
}
