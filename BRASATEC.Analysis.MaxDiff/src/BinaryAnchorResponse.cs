/*
 * Answers to a binary anchor question; Unknown is the zero default.
 */
namespace BRASATEC.Analysis.MaxDiff
{
	public enum BinaryAnchorResponse
	{
		Unknown,
		GreaterThan,
		LessThan
	}
}
