/*
 * Result of looking up an email address by contact id.
 */
namespace PrideNex.Models
{
    public class GetEmailByContactIdResultModel
    {
        public string Email { get; set; }
    }
}
