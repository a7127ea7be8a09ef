using System;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.Shared.CombinationEnumerator
{
    /// <summary>
    /// Enumerates every combination that takes one value from each position's list (the
    /// cartesian product), in order with the last position changing fastest. For example the
    /// lists {2, 3} and {1, 2} give {2,1}, {2,2}, {3,1}, {3,2}.
    /// </summary>
    public class CombinationEnumerator<T>
    {
        private readonly T[][] _values;

        private CombinationEnumerator(T[][] values)
        {
            _values = values;
        }

        public static CombinationEnumerator<T> Create(params T[][] values)
        {
            if (values == null) throw new ArgumentNullException(nameof(values));
            return new CombinationEnumerator<T>(values.Select(v => v ?? throw new ArgumentNullException(nameof(values))).ToArray());
        }

        /// <summary>
        /// One position per count, taking the indexes 0..count-1.
        /// </summary>
        public static CombinationEnumerator<int> Create(int[] counts)
        {
            if (counts == null) throw new ArgumentNullException(nameof(counts));
            return CombinationEnumerator<int>.Create(counts.Select(c => Enumerable.Range(0, c).ToArray()).ToArray());
        }

        /// <summary>
        /// Each combination is a new array. No position, or a position with no values, gives no
        /// combinations.
        /// </summary>
        public IEnumerable<T[]> GetCombinations()
        {
            if (_values.Length == 0 || _values.Any(v => v.Length == 0)) yield break;

            var indexes = new int[_values.Length];
            while (true)
            {
                var combination = new T[_values.Length];
                for (var i = 0; i < _values.Length; i++)
                {
                    combination[i] = _values[i][indexes[i]];
                }
                yield return combination;

                // Advance like an odometer: the last position first, carrying to the left.
                var position = _values.Length - 1;
                while (position >= 0 && ++indexes[position] == _values[position].Length)
                {
                    indexes[position] = 0;
                    position--;
                }
                if (position < 0) yield break;
            }
        }
    }
}
