/*
 * Defines the already-submitted error with Id 8 and code finished, passing its fixed text to the
 * base ErrorMessage.
 */
namespace BRASATEC.ZaldeVia.Classes
{
    public class FinishedErrorMessage : ErrorMessage
    {
        public override int Id { get; } = 8;

        public override string Name { get; } = "Finished";

        public override string QstCode { get; } = "finished";

        public FinishedErrorMessage() : base("Your survey has already been submitted.  Thank you.")
        {
        }

        /// <summary>
        /// Only Message is copied across.
        /// </summary>
        public override ErrorMessage Clone()
        {
            return new FinishedErrorMessage()
            {
                Message = Message
            };
        }
    }
}
