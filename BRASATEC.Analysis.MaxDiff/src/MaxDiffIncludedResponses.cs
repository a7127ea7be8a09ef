/*
 * Selects whether best choices, worst choices or both are included.
 */
namespace BRASATEC.Analysis.MaxDiff
{
	public enum MaxDiffIncludedResponses
	{
		Best,
		Worst,
		BestAndWorst
	}
}
