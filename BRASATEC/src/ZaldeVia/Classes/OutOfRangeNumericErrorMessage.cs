/*
 * Defines the numeric out-of-range error, Id 3 and code num_range. Its default text embeds ErrMin,
 * ErrMax and ErrText markers.
 */
namespace BRASATEC.ZaldeVia.Classes
{
    public class OutOfRangeNumericErrorMessage : ErrorMessage
    {
        public override int Id { get; } = 3;

        public override string Name { get; } = "Out of Range (Numeric)";

        public override string QstCode { get; } = "num_range";

        public OutOfRangeNumericErrorMessage() : base("The response must be between [%ErrMin()%] and [%ErrMax()%].  [%ErrText()%]")
        {
        }

        /// <summary>
        /// Clone carries Message over; the rest is fixed per class.
        /// </summary>
        public override ErrorMessage Clone()
        {
            return new OutOfRangeNumericErrorMessage()
            {
                Message = Message
            };
        }
    }
}
