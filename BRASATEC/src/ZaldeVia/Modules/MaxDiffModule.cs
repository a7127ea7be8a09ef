/*
 * Utility rescaling choices for MaxDiff results, not anchored and anchored; Description attributes
 * give display text for some members.
 */
using System.ComponentModel;

namespace BRASATEC.ZaldeVia.Modules
{
    public enum MaxDiffNotAnchoredUtilityConversionType
    {
        // ReSharper disable once InconsistentNaming
        [Description("Probability scaled")]
        PROBABILITY_SCALED,
        [Description("Zero-centered interval")]
        ZERO_CENTERED_INTERVAL,
        [Description("Zero-centered raw")]
        ZERO_CENTERED,
        /// <summary>
        /// Members from RAW on carry no Description attribute.
        /// </summary>
        RAW,
        ZERO_CENTERED_DIFFS,
        HIT_RATE_MINUS_CHANCE
    }

    /// <summary>
    /// Shared names differ in value: RAW is 3 above but 0 here, so casting between the two enums
    /// changes meaning.
    /// </summary>
    public enum MaxDiffAnchoredUtilityConversionType
    {
        // ReSharper disable once InconsistentNaming
        [Description("Raw")]
        RAW,
        [Description("Interval")]
        INTERVAL,
        [Description("Probability scaled")]
        PROBABILITY_SCALED,
        LOGIT_WITH_ANCHOR,
        HIT_RATE_MINUS_CHANCE,
    }
}
