/*
 * Turns 0-based integer indices into MaxDiff utility scaling methods, with one mapping for
 * unanchored scaling and one for anchored scaling. The same index can mean a different method in
 * each mapping: ProbabilityScaled is 0 for unanchored but 2 for anchored. Any index outside 0 to 2
 * throws an ArgumentException that has no message.
 */
namespace LighthouseStudio.Core.Classes.Extensions
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using BRASATEC.Analysis.Utilities.MaxDiff.UtilityConversion;

    [ExcludeFromCodeCoverage]
    internal static class MaxDiffUtilityRescalingExtensions
    {
        public static MaxDiffUnanchoredUtilityScalingMethod FromLegacyIndexToUnanchoredScaling(this int legacyIndex) =>
            legacyIndex switch
            {
                0 => MaxDiffUnanchoredUtilityScalingMethod.ProbabilityScaled,
                1 => MaxDiffUnanchoredUtilityScalingMethod.ZeroCenteredInterval,
                2 => MaxDiffUnanchoredUtilityScalingMethod.ZeroCenteredRaw,
                _ => throw new ArgumentException()
            };

        /// <summary>
        /// Example: 1 gives ZeroAnchoredInterval here, while 1 gives ZeroCenteredInterval in the
        /// unanchored mapping.
        /// </summary>
        public static MaxDiffAnchoredUtilityScalingMethod FromLegacyIndexToAnchoredScaling(this int legacyIndex) =>
            legacyIndex switch
            {
                0 => MaxDiffAnchoredUtilityScalingMethod.ZeroAnchoredRaw,
                1 => MaxDiffAnchoredUtilityScalingMethod.ZeroAnchoredInterval,
                2 => MaxDiffAnchoredUtilityScalingMethod.ProbabilityScaled,
                _ => throw new ArgumentException()
            };
    }
}
