/*
 * Holds the user-facing messages that PrepareSearch returns for an empty find text or a pattern
 * that fails to compile.
 */
namespace BRASATEC.Desktop.Data.Lighthouse.FindAndReplace.Core
{
	public static class FindAndReplaceErrorMessages
	{
		public const string EmptyStringMessage = "Cannot search empty string.";
		public const string InvalidWildcardsMessage = "Invalid wildcards.";
		public const string InvalidRegularExpressionMessage = "Invalid regular expression.";
	}
}
