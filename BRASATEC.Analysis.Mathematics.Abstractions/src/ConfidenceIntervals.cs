/*
 * Immutable pair of lower and upper confidence bounds, which callers can unpack with tuple syntax
 * such as var (lo, hi) = ci.
 */
namespace BRASATEC.Analysis.Mathematics.Abstractions;

public readonly struct ConfidenceIntervals
{
    public readonly double LowerCI;
    public readonly double UpperCI;

    /// <summary>
    /// Stores both bounds as given; nothing checks that the lower bound is at most the upper bound.
    /// </summary>
    public ConfidenceIntervals(double lowerCI, double upperCI)
    {
        LowerCI = lowerCI;
        UpperCI = upperCI;
    }

    public void Deconstruct(out double lowerCI, out double upperCI)
    {
        lowerCI = LowerCI;
        upperCI = UpperCI;
    }
}
