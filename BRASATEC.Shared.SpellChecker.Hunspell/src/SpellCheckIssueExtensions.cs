/*
 * Two issues count as the same when offset, length and text all match exactly. The text comparison
 * is case-sensitive, and a null other issue never matches.
 */
using BRASATEC.Shared.SpellChecker.Abstractions;

namespace BRASATEC.Shared.SpellChecker.Hunspell
{
    internal static class SpellCheckIssueExtensions
    {
        public static bool IsMatch(this SpellCheckIssue issue, SpellCheckIssue otherIssue)
        {
            if (otherIssue == null)
                return false;

            return (issue.Offset == otherIssue.Offset &&
                        issue.Length == otherIssue.Length &&
                        issue.Text == otherIssue.Text);
        }
    }
}
