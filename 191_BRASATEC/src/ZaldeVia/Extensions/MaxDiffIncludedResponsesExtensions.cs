using System;
using BRASATEC.Data.MaxDiff.Abstractions;

namespace BRASATEC.ZaldeVia.Extensions
{
    internal static class MaxDiffIncludedResponsesExtensions
    {
        /// <summary>
        /// Maps to the stored values 1, 2 and 3; other enum values throw.
        /// </summary>
        public static int ToLegacyIndex(this MaxDiffIncludedResponses includedResponses)
        {
            switch (includedResponses)
            {
                case MaxDiffIncludedResponses.Completed:
                    return 1;
                case MaxDiffIncludedResponses.Valid:
                    return 2;
                case MaxDiffIncludedResponses.BestAndWorst:
                    return 3;
                default:
                    throw new ArgumentOutOfRangeException(nameof(includedResponses), includedResponses, null);
            }
        }

        /// <summary>
        /// Any unknown stored value, 1 included, is read as Completed, so this never throws.
        /// </summary>
        public static MaxDiffIncludedResponses FromLegacyIndex(int index)
        {
            switch (index)
            {
                case 2:
                    return MaxDiffIncludedResponses.Valid;
                case 3:
                    return MaxDiffIncludedResponses.BestAndWorst;
                default:
                    return MaxDiffIncludedResponses.Completed;
            }
        }
    }
}
