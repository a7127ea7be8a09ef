using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Extensions.Comparers
{
    /// <summary>
    /// Values within the 1e-10 tolerance passed to AlmostEquals count as equal.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class DoubleAlmostEqualComparer : IEqualityComparer<double>
    {
        public bool Equals(double x, double y)
        {
            return x.AlmostEquals(y, 1e-10);
        }

        public int GetHashCode(double value)
        {
            // Tolerance-based equality has no consistent bucketing, so all values share one hash code.
            return 0;
        }
    }
}
