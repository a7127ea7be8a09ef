/*
 * Answers to a dual-response anchor question; Missing is the zero default.
 */
namespace BRASATEC.Analysis.MaxDiff
{
    public enum DualAnchorResponse
    {
        Missing,
        AllAreImportant,
        SomeAreImportant,
        NoneAreImportant
    }
}
