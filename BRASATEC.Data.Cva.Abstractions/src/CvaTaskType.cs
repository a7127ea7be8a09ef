/*
 * Tells pairwise comparison tasks from single-concept ones; members start at 1, so the default
 * value 0 matches neither.
 */
namespace BRASATEC.Data.Cva.Abstractions
{
    public enum CvaTaskType
    {
        PairwiseComparison = 1,
        SingleConcept = 2
    }
}
