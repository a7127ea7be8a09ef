/*
 * Defines the unsupported-browser error, Id 22 and code unsupported_browser, whose fixed default
 * text goes to the base ErrorMessage constructor.
 */
namespace BRASATEC.ZaldeVia.Classes
{
    public class UnsupportedBrowserErrorMessage : ErrorMessage
    {
        public override int Id { get; } = 22;

        public override string Name { get; } = "Unsupported Browser";

        public override string QstCode { get; } = "unsupported_browser";

        public UnsupportedBrowserErrorMessage() : base("You are using a web browser that is not supported by this survey. Please update your web browser (or use a different one) and try again.")
        {
        }

        /// <summary>
        /// Only Message carries over, so an edited text survives cloning.
        /// </summary>
        public override ErrorMessage Clone()
        {
            return new UnsupportedBrowserErrorMessage()
            {
                Message = Message
            };
        }
    }
}
