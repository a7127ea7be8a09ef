/*
 * Outcome of a latent class run; Success is the zero default.
 */
namespace BRASATEC.Analysis.MaxDiff
{
	public enum LClassResult
	{
		Success,
		Canceled,
		Failure,
	}
}
