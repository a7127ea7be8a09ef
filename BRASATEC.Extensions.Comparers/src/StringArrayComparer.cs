/*
 * Tests string arrays for equality through the CompareTo extension and hashes them by folding each
 * element's hash in order.
 */
using System.Collections.Generic;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Extensions.Comparers
{
    public class StringArrayComparer : IEqualityComparer<string[]>
    {
        public bool Equals(string[] x, string[] y)
        {
            return x.CompareTo(y);
        }

        public int GetHashCode(string[] obj)
        {
            if (obj == null)
            {
                return 0;
            }

            unchecked
            {
                var result = 17;
                foreach (var item in obj)
                {
                    // Null elements contribute 0, so [null] hashes to 17*31 = 527 instead of
                    // throwing.
                    result = (result * 31) + (item != null ? item.GetHashCode() : 0);
                }

                return result;
            }
        }
    }
}
