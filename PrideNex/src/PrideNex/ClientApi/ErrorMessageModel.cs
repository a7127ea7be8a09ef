/*
 * Carries one error message as a plain settable text property.
 */
namespace PrideNex.ClientApi
{
    public class ErrorMessageModel
    {
        public string Message { get; set; }
    }
}
