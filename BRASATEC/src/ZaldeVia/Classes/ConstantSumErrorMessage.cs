/*
 * Defines the constant-sum error, Id 13 and code cons_sum. Its default text embeds three markers:
 * ErrTotal, ErrCurSum and ErrText.
 */
namespace BRASATEC.ZaldeVia.Classes
{
    public class ConstantSumErrorMessage : ErrorMessage
    {
        public override int Id { get; } = 13;

        public override string Name { get; } = "Constant Sum";

        public override string QstCode { get; } = "cons_sum";

        public ConstantSumErrorMessage() : base("The responses need to sum to [%ErrTotal()%]. Their current sum is [%ErrCurSum()%].  [%ErrText()%]")
        {
        }

        /// <summary>
        /// The clone keeps any edited Message text.
        /// </summary>
        public override ErrorMessage Clone()
        {
            return new ConstantSumErrorMessage()
            {
                Message = Message
            };
        }
    }
}
