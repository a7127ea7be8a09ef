/*
 * Message from one contact to another, with a subject and body text.
 */
namespace PrideNex.Models
{
    public class PostEmailContactFromContactModel
    {
        public string ToContactId { get; set; }

        public string FromContactId { get; set; }

        public string Subject { get; set; }

        public string Message { get; set; }
    }
}
