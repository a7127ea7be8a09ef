/*
 * Holds tallies for one MaxDiff run: the set size, whether best and worst answers are included,
 * totals of sets and respondents, and best and worst counts by position.
 */
namespace BRASATEC.ZaldeVia.Classes
{
    public class MaxDiffRunStats
    {
        public int NumItemsPerSet { get; }

        public bool IncludeBest { get; }

        public bool IncludeWorst { get; }

        public int TotalBestSets { get; set; }

        public int TotalWorstSets { get; set; }

        public int TotalResps { get; set; }

        public int[] WorstByPos { get; set; }

        public int[] BestByPos { get; set; }

        public MaxDiffRunStats(int numItemsPerSet, bool includeBest, bool includeWorst)
        {
            this.NumItemsPerSet = numItemsPerSet;
            this.IncludeBest = includeBest;
            this.IncludeWorst = includeWorst;
            // Both arrays hold one zero-filled slot per item in a set. A negative count throws
            // OverflowException.
            this.WorstByPos = new int[numItemsPerSet];
            this.BestByPos = new int[numItemsPerSet];
        }
    }
}
