/*
 * Defines the non-numeric input error, Id 4 and code not_numeric. The default text ends with an
 * [%ErrText()%] marker.
 */
namespace BRASATEC.ZaldeVia.Classes
{
    public class InvalidInputNumericErrorMessage : ErrorMessage
    {
        public override int Id { get; } = 4;

        public override string Name { get; } = "Invalid Input (Numeric)";

        public override string QstCode { get; } = "not_numeric";

        public InvalidInputNumericErrorMessage() : base("The response must be a number.  [%ErrText()%]")
        {
        }

        /// <summary>
        /// Only the Message value carries over to the copy.
        /// </summary>
        public override ErrorMessage Clone()
        {
            return new InvalidInputNumericErrorMessage()
            {
                Message = Message
            };
        }
    }
}
