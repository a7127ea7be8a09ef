/*
 * Rescales a list of MaxDiff utilities into the scale the caller picks. Rescale copies the input
 * and, when it is exactly one score short of the expected count, appends a zero. It then passes
 * the list to either the anchored or the non-anchored rescaler from
 * BRASATEC.Analysis.MaxDiff.Core, chosen by isAnchored.
 */
using BRASATEC.Analysis.MaxDiff.Core;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LighthouseStudio.Core.UtilityClasses
{
    public static partial class BinaryFormatterModelTranslationExtensions
    {
    }

    public static class MaxDiffScoreRescaler
    {
        /// <summary>
        /// Only one of the two conversion types is read, and isAnchored decides which; itemsPerSet
        /// is used only by the probability-scaled cases.
        /// </summary>
        public static List<double> Rescale(bool isAnchored, int itemsPerSet, MaxDiffAnchoredUtilityConversionType anchoredUtilityConversionType,
            MaxDiffNotAnchoredUtilityConversionType notAnchoredUtilityConversionType, int numScoresIncludingAnchor, IList<double> utilities)
        {
            // ToList makes a copy, so the padding below never changes the caller's list.
            var value = utilities.ToList();
            // Example: numScoresIncludingAnchor 6 with five utilities appends 0, giving six; six
            // or any other count is left as is. The padding runs whether or not isAnchored is set.
            if (value.Count() == numScoresIncludingAnchor - 1)
            {
                value.Add(0);
            }

            if (isAnchored)
            {
                switch (anchoredUtilityConversionType)
                {
                    // RAW returns the padded copy unchanged.
                    case MaxDiffAnchoredUtilityConversionType.RAW:
                        
                        break;
                    case MaxDiffAnchoredUtilityConversionType.INTERVAL:
                        value = MaxDiffAnchoredScoreRescaler.ToAnchoredIntervalScores(value, addAnchor: false).Scores.ToList();
                        
                        break;
                    case MaxDiffAnchoredUtilityConversionType.PROBABILITY_SCALED:
                        value = MaxDiffAnchoredScoreRescaler.ToProbabilityScaledScores(value, itemsPerSet, addAnchor: false).Scores.ToList();
                        break;
                    default:
                        // An enum value outside the handled cases throws instead of returning
                        // unscaled scores.
                        throw new ArgumentOutOfRangeException(nameof(anchoredUtilityConversionType), anchoredUtilityConversionType, null);
                }

            }
            else
            {
                switch (notAnchoredUtilityConversionType)
                {
                    case MaxDiffNotAnchoredUtilityConversionType.PROBABILITY_SCALED:
                        // The full namespace is required because this class is also named
                        // MaxDiffScoreRescaler; an unqualified call would bind to this class,
                        // which has no such method.
                        value = BRASATEC.Analysis.MaxDiff.Core.MaxDiffScoreRescaler.ToProbabilityScaledScores(value, itemsPerSet, addReferenceItem: false).ToList();
                        break;
                    case MaxDiffNotAnchoredUtilityConversionType.ZERO_CENTERED_INTERVAL:
                        value = BRASATEC.Analysis.MaxDiff.Core.MaxDiffScoreRescaler.ToZeroCenteredIntervalScores(value, addReferenceItem: false).ToList();
                        break;
                    case MaxDiffNotAnchoredUtilityConversionType.ZERO_CENTERED:
                        value = BRASATEC.Analysis.MaxDiff.Core.MaxDiffScoreRescaler.ToZeroCenteredScores(value, addReferenceItem: false).ToList();
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(notAnchoredUtilityConversionType), notAnchoredUtilityConversionType, null);
                }
            }

            return value;
        }
    }
}
