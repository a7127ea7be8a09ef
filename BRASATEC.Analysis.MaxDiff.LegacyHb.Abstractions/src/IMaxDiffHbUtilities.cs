/*
 * Declares a contract with a single read-only member, a respondent count.
 */
namespace BRASATEC.Analysis.MaxDiff.LegacyHb.Abstractions
{
    public interface IMaxDiffHbUtilities
    {
        int RespondentCount { get; }
    }
}
