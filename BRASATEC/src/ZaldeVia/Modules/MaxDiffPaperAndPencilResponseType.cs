/*
 * Two response types valued 1 and 2, so the default 0 matches neither.
 */
namespace BRASATEC.ZaldeVia.Modules
{
    public enum MaxDiffPaperAndPencilResponseType
    {
        AlternativeIndices = 1,
        ItemNumbers,
    }
}
