/*
 * Request for a trial of a product, lasting a given number of days.
 */
namespace PrideNex.Models
{
    public class PostTrialModel
    {
        public string ContactId { get; set; }
        public string ProductId { get; set; }
        public int NumberOfDays { get; set; }
    }
}
