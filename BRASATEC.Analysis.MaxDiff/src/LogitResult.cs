/*
 * Outcome of a logit estimation, including non-convergence and ill-conditioning.
 */
namespace BRASATEC.Analysis.MaxDiff
{
    public enum LogitResult
	{
		Success,
		DidNotConverge,
		IllConditioned,
		Canceled
	}
}
