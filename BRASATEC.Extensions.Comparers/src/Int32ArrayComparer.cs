/*
 * Orders and hashes int arrays the same way as the double version: length decides first, then the
 * first differing element. Equals defers to the CompareTo extension.
 */
using System.Collections.Generic;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Extensions.Comparers
{
    public class Int32ArrayComparer : IEqualityComparer<int[]>, IComparer<int[]>
    {
        public int Compare(int[] x, int[] y)
        {
            if (x.Length < y.Length)
            {
                return -1;
            }

            if (x.Length > y.Length)
            {
                return 1;
            }

            for (var i = 0; i < x.Length; i++)
            {
                if (x[i] > y[i])
                {
                    return 1;
                }

                if (x[i] < y[i])
                {
                    return -1;
                }
            }

            return 0;
        }

        public bool Equals(int[] x, int[] y)
        {
            return x.CompareTo(y);
        }

        public int GetHashCode(int[] obj)
        {
            if (obj == null)
            {
                return 0;
            }

            unchecked
            {
                // Polynomial hash with seed 17 and factor 31, and unchecked lets it wrap on
                // overflow. For [1, 2]: 17*31+1 = 528, then 528*31+2 = 16370.
                var result = 17;
                foreach (var item in obj)
                {
                    result = (result * 31) + item.GetHashCode();
                }

                return result;
            }
        }
    }
}
