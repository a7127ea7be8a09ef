/*
 * Defines the invalid-login error with Id 9 and code invalid_pass, and its fixed default text.
 */
namespace BRASATEC.ZaldeVia.Classes
{
    public class InvalidLoginErrorMessage : ErrorMessage
    {
        public override int Id { get; } = 9;

        public override string Name { get; } = "Invalid Login";

        public override string QstCode { get; } = "invalid_pass";

        public InvalidLoginErrorMessage() : base("Invalid login.  Access denied.")
        {
        }

        /// <summary>
        /// Copies Message; everything else comes from the class itself.
        /// </summary>
        public override ErrorMessage Clone()
        {
            return new InvalidLoginErrorMessage()
            {
                Message = Message
            };
        }
    }
}
