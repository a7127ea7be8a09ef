/*
 * Holds one quota cell's count against its limit and derives whether it is full and how to show
 * its progress.
 */
namespace BRASATEC.Desktop.Data.Lighthouse.Publishing.Api
{
    public class HostedSurveyQuota
    {
        public string? Name { get; set; }

        public string? CellName { get; set; }

        public int Count { get; set; }

        public int Limit { get; set; }

        /// <summary>
        /// A limit of 0 or less means no limit, so the quota is never full. For example, Count 5
        /// with Limit 5 gives true.
        /// </summary>
        public bool IsFull => this.Limit > 0 && this.Count >= this.Limit;

        /// <summary>
        /// Count 3 with Limit 10 gives "3 of 10". With no positive limit it gives just "3".
        /// </summary>
        public string ProgressText => this.Limit > 0 ? $"{this.Count} of {this.Limit}" : this.Count.ToString();
    }
}
