using BRASATEC.Data.Conjoint.Attributes.Abstractions;

namespace BRASATEC.LighthouseStudio.Core
{
    public static class AttributeRankOrderExtensions
    {
        /// <summary>
        /// Legacy indices: 0 Undefined, 1 Descending, 2 Ascending; keep it in step with the reverse
        /// mapping below.
        /// </summary>
        public static int AttributeRankOrderToLegacyIndex(this AttributeRankOrder rankOrder)
        {
            switch (rankOrder)
            {
                case AttributeRankOrder.Undefined:
                    return 0;

                case AttributeRankOrder.Ascending:
                    return 2;

                case AttributeRankOrder.Descending:
                    return 1;

                default:
                    throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// Any index outside 0 to 2 throws.
        /// </summary>
        public static AttributeRankOrder LegacyIndexToAttributeRankOrder(int index)
        {
            switch (index)
            {
                case 0:
                    return AttributeRankOrder.Undefined;

                case 1:
                    return AttributeRankOrder.Descending;

                case 2:
                    return AttributeRankOrder.Ascending;

                default:
                    throw new System.NotImplementedException();
            }
        }
    }
}
