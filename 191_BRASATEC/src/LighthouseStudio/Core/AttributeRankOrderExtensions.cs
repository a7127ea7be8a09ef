using BRASATEC.Data.Conjoint.Attributes.Abstractions;

namespace BRASATEC.LighthouseStudio.Core
{
    public static class AttributeRankOrderExtensions
    {
        /// <summary>
        /// Legacy indices: 0 None, 1 BestToWorst, 2 WorstToBest; keep it in step with the reverse
        /// mapping below.
        /// </summary>
        public static int AttributeRankOrderToLegacyIndex(this AttributeRankOrder rankOrder)
        {
            switch (rankOrder)
            {
                case AttributeRankOrder.None:
                    return 0;

                case AttributeRankOrder.WorstToBest:
                    return 2;

                case AttributeRankOrder.BestToWorst:
                    return 1;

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
                    return AttributeRankOrder.BestToWorst;

                case 2:
                    return AttributeRankOrder.WorstToBest;

                default:
                    throw new System.NotImplementedException();
            }
        }
    }
}
