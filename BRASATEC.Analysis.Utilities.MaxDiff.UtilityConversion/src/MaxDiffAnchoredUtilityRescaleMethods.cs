/*
 * Rescales MaxDiff utilities against an anchor item, which is the last entry after the list is
 * padded with zeros up to itemCount. Each method shifts every utility so the anchor sits at zero,
 * then applies its own scaling, and the enum gives display labels for the four methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Analysis.Utilities.MaxDiff.UtilityConversion
{
    public enum MaxDiffAnchoredUtilityScalingMethod
    {
        [System.ComponentModel.Description("Zero-anchored raw")]
        ZeroAnchoredRaw,

        [System.ComponentModel.Description("Zero-anchored interval")]
        ZeroAnchoredInterval,

        [System.ComponentModel.Description("Probability scaled (Anchor = 100)")]
        ProbabilityScaled,

        [System.ComponentModel.Description("Probability of choice vs. Anchor")]
        ProbabilityOfChoiceVersusAnchor
    }

    public static class MaxDiffAnchoredUtilityRescaleMethods
    {
        public static IList<double> ToZeroAnchoredRaw(IList<double> utilities, int itemCount)
        {
            utilities = utilities.AsList();

            // Zeros are appended at the end, so padding a short list makes the anchor 0 and leaves
            // the values unshifted. An empty list with itemCount 0 makes Last throw.
            while (utilities.Count < itemCount)
            {
                utilities.Add(0);
            }

            var anchor = utilities.Last();

            return utilities
                    .Select(x => x - anchor)
                    .ToArray();
        }

        public static (IList<double> rescaled, double scale) ToZeroAnchoredInterval(IList<double> utilities, int itemCount)
        {
            utilities = utilities.AsList();

            while (utilities.Count < itemCount)
            {
                utilities.Add(0);
            }

            var minimum = utilities.Min();
            var maximum = utilities.Max();
            var anchor = utilities.Last();

            var scale = .0;

            // When all values are equal, scale stays 0 and the result is all zeros instead of a
            // division by zero. For [2, 1, 0], scale is 50 and the result is [100, 50, 0].
            if (minimum != maximum)
            {
                scale = 100 / (maximum - minimum);
            }

            return (utilities.Select(x => (x - anchor) * scale).ToArray(), scale);
        }

        public static IList<double> ToProbabilityScaled(IList<double> utilities, int itemCount, int itemsPerSet)
        {
            utilities = utilities.AsList();

            while (utilities.Count < itemCount)
            {
                utilities.Add(0);
            }

            var anchor = utilities.Last();

            return utilities
                    .Select(x => x - anchor)
                    .ToProbabilityScale(itemsPerSet)
                    .Select(x => x * 100 * itemsPerSet)
                    .ToArray();
        }

        public static IList<double> ToProbabilityVersusAnchor(IList<double> utilities, int itemCount, int itemsPerSet)
        {
            utilities = utilities.AsList();

            while (utilities.Count < itemCount)
            {
                utilities.Add(0);
            }

            var anchor = utilities.Last();
            // The anchor is already shifted to zero, so its exponent is e^0 = 1 and each result is
            // 100·e^x/(e^x+1). The anchor gets 50, and x = ln 3 gets 75.
            var exponentiatedAnchor = Math.Exp(0);

            return utilities.Select(x => x - anchor)
                            .Select(x => Math.Exp(x) / (Math.Exp(x) + exponentiatedAnchor))
                            .Select(x => x * 100)
                            .ToArray();
        }
    }
}
