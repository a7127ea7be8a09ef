/*
 * Holds two integer item values, ItemA and ItemB, with no validation; equal values are accepted.
 */
namespace BRASATEC.Analysis.MaxDiff.Abstractions
{
    public class MaxDiffConstraint
    {
        public int ItemA { get; set; }
        public int ItemB { get; set; }
    }
}
