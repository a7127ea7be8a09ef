/*
 * Defines the none-of-the-above conflict error, Id 12 and code none_above. Escaped quotes put the
 * option name in quotes in the default text.
 */
namespace BRASATEC.ZaldeVia.Classes
{
    public class NoneOfTheAboveErrorMessage : ErrorMessage
    {
        public override int Id { get; } = 12;

        public override string Name { get; } = "None of the Above";

        public override string QstCode { get; } = "none_above";

        public NoneOfTheAboveErrorMessage() : base("\"None of the Above\" and another option cannot both be selected.  [%ErrText()%]")
        {
        }

        /// <summary>
        /// Copies the current Message.
        /// </summary>
        public override ErrorMessage Clone()
        {
            return new NoneOfTheAboveErrorMessage()
            {
                Message = Message
            };
        }
    }
}
