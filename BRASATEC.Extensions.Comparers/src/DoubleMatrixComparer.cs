/*
 * Compares jagged double matrices row by row. Row counts must match, then each row pair goes
 * through the CompareTo extension, stopping at the first mismatch.
 */
using System.Collections.Generic;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Extensions.Comparers
{
    public class DoubleMatrixComparer : IEqualityComparer<double[][]>
    {
        public bool Equals(double[][] x, double[][] y)
        {
            if (x.RowCount() != y.RowCount())
            {
                return false;
            }

            for (int i = 0; i < x.RowCount(); i++)
            {
                if (!x[i].CompareTo(y[i]))
                {
                    return false;
                }
            }

            return true;
        }

        public int GetHashCode(double[][] obj)
        {
            if (obj == null)
            {
                return 0;
            }

            unchecked
            {
                // Null rows add nothing, so a null row and an empty row hash alike. Values fold in
                // row order, so {{1},{2}} and {{1,2}} share a hash.
                var result = 17;
                foreach (var item in obj)
                {
                    if (item != null)
                    {
                        foreach (var item2 in item)
                        {
                            result = (result * 31) + item2.GetHashCode();
                        }
                    }
                }

                return result;
            }
        }
    }
}
