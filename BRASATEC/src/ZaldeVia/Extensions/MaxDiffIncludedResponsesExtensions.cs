/*
 * Converts MaxDiffIncludedResponses to and from a 1-based integer: 1 for BestAndWorst, 2 for
 * BestOnly and 3 for WorstOnly.
 */
using System;
using BRASATEC.Data.MaxDiff.Abstractions;

namespace BRASATEC.ZaldeVia.Extensions
{
    internal static class MaxDiffIncludedResponsesExtensions
    {
        public static int ToLegacyIndex(this MaxDiffIncludedResponses includedResponses)
        {
            switch (includedResponses)
            {
                case MaxDiffIncludedResponses.BestAndWorst:
                    return 1;
                case MaxDiffIncludedResponses.BestOnly:
                    return 2;
                case MaxDiffIncludedResponses.WorstOnly:
                    return 3;
                default:
                    // Unlike the reverse mapping, an enum value outside the three named members,
                    // for example one cast from an integer, throws here.
                    throw new ArgumentOutOfRangeException(nameof(includedResponses), includedResponses, null);
            }
        }

        /// <summary>
        /// Any unknown stored value, 1 included, is read as BestAndWorst, so this never throws.
        /// </summary>
        public static MaxDiffIncludedResponses FromLegacyIndex(int index)
        {
            // This is a plain static method, not an extension, because it takes an int; an index
            // of 0 or 7 read here comes back as BestAndWorst and so converts back to 1.
            switch (index)
            {
                case 2:
                    return MaxDiffIncludedResponses.BestOnly;
                case 3:
                    return MaxDiffIncludedResponses.WorstOnly;
                default:
                    return MaxDiffIncludedResponses.BestAndWorst;
            }
        }
    }
}
