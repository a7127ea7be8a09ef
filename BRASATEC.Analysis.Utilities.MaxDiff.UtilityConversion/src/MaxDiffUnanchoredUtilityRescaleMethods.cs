/*
 * Rescales MaxDiff utilities without an anchor: each method pads the list with zeros up to
 * itemCount, then centers and scales it by its own rule. The probability method relies on
 * ToProbabilityScale, which gives each exponentiated utility its share against itemsPerSet − 1
 * competitors whose exponentiated value is 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Analysis.Mathematics;
using BRASATEC.Analysis.Mathematics.Statistics;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Analysis.Utilities.MaxDiff.UtilityConversion
{
    public enum MaxDiffUnanchoredUtilityScalingMethod
    {
        [System.ComponentModel.Description("Zero-centered raw")]
        ZeroCenteredRaw,

        [System.ComponentModel.Description("Zero-centered interval")]
        ZeroCenteredInterval,

        [System.ComponentModel.Description("Probability scaled (0 to 100 scaling)")]
        ProbabilityScaled
    }

    public static class MaxDiffUnanchoredUtilityRescaleMethods
    {
        public static IList<double> ToZeroCenteredRaw(IList<double> utilities, int itemCount)
        {
            utilities = utilities.AsList();

            while (utilities.Count < itemCount)
            {
                utilities.Add(0);
            }

            return utilities.ZeroCenter();
        }

        public static IList<double> ToZeroCenteredInterval(IList<double> utilities, int itemCount)
        {
            utilities = utilities.AsList();

            while (utilities.Count < itemCount)
            {
                utilities.Add(0);
            }

            var minimum = utilities.Min();
            var maximum = utilities.Max();
            // Centering on the mean and scaling by 100/(max − min) gives a spread of exactly 100.
            // For [3, 1, 2], the mean is 2 and the scale is 50, giving [50, −50, 0]; equal values
            // give scale 0 and all zeros.
            var average = utilities.Average();
            var scale = .0;

            if (minimum != maximum)
            {
                scale = 100 / (maximum - minimum);
            }

            return utilities.Select(x => (x - average) * scale).ToArray();
        }

        public static IList<double> ToProbabilityScaled(IList<double> utilities, int itemCount, int itemsPerSet)
        {
            utilities = utilities.AsList();

            while (utilities.Count < itemCount)
            {
                utilities.Add(0);
            }

            return utilities
                    .ZeroCenter()
                    .ToProbabilityScale(itemsPerSet)
                    .Normalize()
                    .Select(x => x * 100)
                    .ToArray();
        }
    }

    internal static class MaxDiffUtilityRescaleExtensions
    {
        public static IList<double> ToProbabilityScale(this IEnumerable<double> raw, int itemsPerSet)
        {
            // Each exponentiated value v becomes v/(v + itemsPerSet − 1), which always lies
            // between 0 and 1 for positive v. With itemsPerSet 4, v = 1 gives 0.25 and v = 3 gives
            // 0.5.
            return raw.Exp()
                .Select(x => x / (x + itemsPerSet - 1))
                .ToArray();
        }
    }
}
