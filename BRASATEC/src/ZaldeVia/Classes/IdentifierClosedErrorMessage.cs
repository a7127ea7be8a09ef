/*
 * Defines the closed-identifier error, Id 7 with code password_closed, and its fixed default text
 * for the base ErrorMessage.
 */
namespace BRASATEC.ZaldeVia.Classes
{
    public class IdentifierClosedErrorMessage : ErrorMessage
    {
        public override int Id { get; } = 7;

        public override string Name { get; } = "Identifier Closed";

        public override string QstCode { get; } = "password_closed";

        public IdentifierClosedErrorMessage() : base("No additional interviewing permitted using this identifier.")
        {
        }

        /// <summary>
        /// Clone preserves Message. Id, Name and QstCode are fixed per class.
        /// </summary>
        public override ErrorMessage Clone()
        {
            return new IdentifierClosedErrorMessage()
            {
                Message = Message
            };
        }
    }
}
