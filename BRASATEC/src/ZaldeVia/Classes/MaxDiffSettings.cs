/*
 * Carries MaxDiff counts between callers; the constructor zeroes the totals, clears both include
 * flags and sizes both per-position arrays to the items per set.
 */
namespace BRASATEC.ZaldeVia.Classes
{
	/// <summary>
	/// A simple class for transferring max diff settings.
	/// </summary>
	public class MaxDiffSettings
	{
		public int NumItemsPerSet {get; set;}
		public int TotalBestSets {get; set;}
		public int TotalWorstSets {get; set;}
		public int TotalResps {get; set;}
		public int[] WorstByPos {get; set;}
		public int[] BestByPos {get; set;}
		public bool IncludeBest {get; set;}
		public bool IncludeWorst {get; set;}

		public MaxDiffSettings(int numItemsPerSet)
		{
			TotalBestSets = TotalWorstSets = TotalResps = 0;
			// Length equals items per set; e.g. 4 gives slots 0 to 3, each starting at 0.
			WorstByPos = new int[numItemsPerSet];
			BestByPos = new int[numItemsPerSet];
			IncludeBest = IncludeWorst = false;
			NumItemsPerSet = numItemsPerSet;
		}
	}
}
