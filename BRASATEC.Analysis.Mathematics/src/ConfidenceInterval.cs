/*
 * Holds two bounds with value equality, so intervals built from the same numbers are equal and
 * hash alike.
 */
namespace BRASATEC.Analysis.Mathematics
{
    /// <summary>
    /// The bounds of a confidence interval.
    /// </summary>
    public class ConfidenceInterval
    {
        public ConfidenceInterval(double lowerBound, double upperBound)
        {
            LowerBound = lowerBound;
            UpperBound = upperBound;
        }

        public double LowerBound { get; }

        public double UpperBound { get; }

        public override bool Equals(object obj)
        {
            return obj is ConfidenceInterval other && LowerBound.Equals(other.LowerBound) && UpperBound.Equals(other.UpperBound);
        }

        public override int GetHashCode()
        {
            // Scaling by 397 before the XOR keeps swapped bounds such as (1, 2) and (2, 1) from
            // hashing alike.
            return LowerBound.GetHashCode() * 397 ^ UpperBound.GetHashCode();
        }
    }
}
