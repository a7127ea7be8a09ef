/*
 * Defines the generic page error, Id 18 and code page_error, with a fixed default text given to
 * the base ErrorMessage.
 */
namespace BRASATEC.ZaldeVia.Classes
{
    public class PageErrorErrorMessage : ErrorMessage
    {
        public override int Id { get; } = 18;

        public override string Name { get; } = "Page Error";

        public override string QstCode { get; } = "page_error";

        public PageErrorErrorMessage() : base("An error has occurred on this page.  Please fix this error and try again.")
        {
        }

        /// <summary>
        /// Only Message is copied to the clone.
        /// </summary>
        public override ErrorMessage Clone()
        {
            return new PageErrorErrorMessage()
            {
                Message = Message
            };
        }
    }
}
