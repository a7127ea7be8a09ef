/*
 * Converts between AttributeRankOrder and an integer index in both directions. None is 0,
 * WorstToBest is 1 and BestToWorst is 2, so each method undoes the other.
 */
using BRASATEC.Data.Conjoint.Attributes.Abstractions;

namespace BRASATEC.ZaldeVia.Extensions
{
    public static class AttributeRankOrderExtensions
    {
        /// <summary>
        /// Legacy order puts MoreIsBetter at 1 and LessIsBetter at 2, unlike the case order here.
        /// </summary>
        public static int AttributeRankOrderToLegacyIndex(this AttributeRankOrder rankOrder)
        {
            switch (rankOrder)
            {
                case AttributeRankOrder.None:
                    return 0;

                // For example, BestToWorst gives 2, and LegacyIndexToAttributeRankOrder turns 2
                // back into BestToWorst.
                case AttributeRankOrder.BestToWorst:
                    return 2;

                case AttributeRankOrder.WorstToBest:
                    return 1;

                // An enum value other than these three, such as one cast from an unlisted integer,
                // throws instead of returning an index.
                default:
                    throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// Inverse of AttributeRankOrderToLegacyIndex; any index outside 0 to 2 throws.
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

                default:
                    throw new System.NotImplementedException();
            }
        }
    }
}
