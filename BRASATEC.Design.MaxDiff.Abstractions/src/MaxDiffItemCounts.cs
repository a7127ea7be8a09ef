/*
 * Holds per-item and per-item-pair tallies, sized by the item count.
 */
using System;
using System.Linq;

namespace BRASATEC.Design.MaxDiff.Abstractions
{
    public class MaxDiffItemCounts
    {
        public double[] OneWay { get; set; }
        public double[][] TwoWay { get; set; }

        /// <summary>
        /// Creates a zero array of length itemCount and an itemCount-by-itemCount zero matrix with
        /// separate row arrays. For example, 3 items give 3 single counts and 9 pair cells.
        /// </summary>
        public MaxDiffItemCounts(int itemCount)
        {
            OneWay = new double[itemCount];
            TwoWay = Enumerable.Range(0, itemCount).Select(x => Enumerable.Range(0, itemCount).Select(y => 0.0).ToArray()).ToArray();
        }
    }
}
