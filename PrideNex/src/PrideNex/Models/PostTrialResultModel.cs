/*
 * Result of a trial request, holding only a success flag.
 */
namespace PrideNex.Models
{
    public class PostTrialResultModel
    {
        public bool IsSuccess { get; set; }
    }
}
