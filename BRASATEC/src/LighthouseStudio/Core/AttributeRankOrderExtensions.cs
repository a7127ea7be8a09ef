/*
 * Converts in both directions between AttributeRankOrder and the legacy integer indices 0 to 2.
 * Each named value maps to exactly one index and back again, so a value that goes through both
 * methods comes back unchanged.
 */
using BRASATEC.Data.Conjoint.Attributes.Abstractions;

namespace BRASATEC.LighthouseStudio.Core
{
    public static class AttributeRankOrderExtensions
    {
        /// <summary>
        /// Legacy indices: 0 None, 1 WorstToBest, 2 BestToWorst; keep it in step with the reverse
        /// mapping below.
        /// </summary>
        public static int AttributeRankOrderToLegacyIndex(this AttributeRankOrder rankOrder)
        {
            switch (rankOrder)
            {
                case AttributeRankOrder.None:
                    return 0;

                case AttributeRankOrder.WorstToBest:
                    return 1;

                case AttributeRankOrder.BestToWorst:
                    return 2;

                // Any other enum value, including an undefined number cast to AttributeRankOrder,
                // throws instead of falling back to None.
                default:
                    throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// Any index outside 0 to 2 throws.
        /// </summary>
        public static AttributeRankOrder LegacyIndexToAttributeRankOrder(this int index)
        {
            switch (index)
            {
                case 0:
                    return AttributeRankOrder.None;

                case 1:
                    return AttributeRankOrder.WorstToBest;

                case 2:
                    return AttributeRankOrder.BestToWorst;

                // Negative and out-of-range indices throw as well; nothing is clamped or
                // defaulted.
                default:
                    throw new System.NotImplementedException();
            }
        }
    }
}
