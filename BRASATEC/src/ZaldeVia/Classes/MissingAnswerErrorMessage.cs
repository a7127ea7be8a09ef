/*
 * Defines the missing-answer error, code missing, with an [%ErrText()%] marker in its default
 * text.
 */
namespace BRASATEC.ZaldeVia.Classes
{
    public class MissingAnswerErrorMessage : ErrorMessage
    {
        /// <summary>
        /// This property has no initializer, so Id keeps the int default of 0.
        /// </summary>
        public override int Id { get; }

        public override string Name { get; } = "Missing Answer";

        public override string QstCode { get; } = "missing";

        public MissingAnswerErrorMessage() : base("A response is required.  [%ErrText()%]")
        {
        }

        public override ErrorMessage Clone()
        {
            return new MissingAnswerErrorMessage()
            {
                Message = Message
            };
        }
    }
}
