/*
 * Contract for stepping through one text's spelling issues and ignoring or replacing each one.
 */
namespace BRASATEC.Shared.SpellChecker.Abstractions
{
    public interface ISingleTextSpellChecker
    {
        string CurrentFullText { get; }
        int GetIssueCount();
        SpellCheckIssue GetNextIssue();
        void Ignore(SpellCheckIssue issue, bool ignoreAll);
        void Change(SpellCheckIssue issue, string newText);
    }
}
