/*
 * Defines the ACBC price-change error: Id 17, code acbc_cond_price, and a fixed default text
 * passed to the base ErrorMessage.
 */
namespace BRASATEC.ZaldeVia.Classes
{
    public class AcbcPriceAdjustmentErrorMessage : ErrorMessage
    {
        public override int Id { get; } = 17;

        public override string Name { get; } = "ACBC Price Adjustment";

        public override string QstCode { get; } = "acbc_cond_price";

        public AcbcPriceAdjustmentErrorMessage() : base("The price has changed on one or more of the items that you selected. Please review the price.")
        {
        }

        /// <summary>
        /// Copies only Message. Id, Name and QstCode come from the new instance's own initializers.
        /// </summary>
        public override ErrorMessage Clone()
        {
            return new AcbcPriceAdjustmentErrorMessage()
            {
                Message = Message
            };
        }
    }
}
