/*
 * Message addressed to one contact, with a subject and body text.
 */
namespace PrideNex.Models
{
    public class PostEmailContactModel
    {
        public string ContactId { get; set; }

        public string Subject { get; set; }

        public string Message { get; set; }
    }
}
