/*
 * Defines the JavaScript-required error, Id 21 and code javascript_required, with a fixed default
 * text passed to the base ErrorMessage.
 */
namespace BRASATEC.ZaldeVia.Classes
{
    public class RequireJavaScriptErrorMessage : ErrorMessage
    {
        public override int Id { get; } = 21;

        public override string Name { get; } = "Require JavaScript";

        public override string QstCode { get; } = "javascript_required";

        public RequireJavaScriptErrorMessage() : base("This survey requires a JavaScript-enabled browser. Please enable JavaScript for your browser and then enter the survey again.")
        {
        }

        /// <summary>
        /// The clone keeps Message; Id, Name and QstCode come from the class.
        /// </summary>
        public override ErrorMessage Clone()
        {
            return new RequireJavaScriptErrorMessage()
            {
                Message = Message
            };
        }
    }
}
