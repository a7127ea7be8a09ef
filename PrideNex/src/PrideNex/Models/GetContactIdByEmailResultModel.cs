/*
 * Result of looking up a contact by email, holding its contact id.
 */
namespace PrideNex.Models
{
    public class GetContactIdByEmailResultModel
    {
        public string ContactId { get; set; }
    }
}
