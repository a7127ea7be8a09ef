/*
 * Maps a numeric level to a cached indicator array for dummy coding with the last level omitted.
 * The constructor sets the column count to one less than the level count and caches the
 * missing-value pattern. CodeValue checks that cache first, rejects values outside the level range
 * or between levels, and caches each new pattern.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Data.VariableCoding.Core
{
    /// <summary>
    /// Dummy coding with the last level as reference: the last level codes as all zeros, and every
    /// other level sets the indicator at its own index.
    /// </summary>
    internal class CategoricalDummyLastCoding : IVariableCoder
    {
        private readonly Dictionary<double, double[]> _patterns = new Dictionary<double, double[]>();
        private readonly double[] _values;
        private readonly int _categoryCount;        

        public CategoricalDummyLastCoding(IList<double> values, double notAvailableValue)
        {
            _values = values.AsArray();
            _categoryCount = _values.Length;
            // With levels 1, 2, 3 there are two columns: 1 codes as [1, 0], 2 as [0, 1] and 3 as
            // [0, 0], while 2.5 throws the interpolation error and 4 throws the extrapolation
            // error.
            CodedParameterCount = _categoryCount - 1;
            NotAvailableValue = notAvailableValue;
            _patterns.Add(NotAvailableValue, new double[CodedParameterCount]);
        }

        public VariableCodingMethod Method => VariableCodingMethod.CategoricalDummyLastOmitted;

        public bool SupportsExtrapolation => false;

        public int CodedParameterCount { get; private set; }

        public double NotAvailableValue { get; private set; }

        public IList<double> CodeValue(double value)
        {
            // The missing-value marker is found here before any range check, so it gets the
            // all-zero pattern even when it lies outside the levels; the returned array is shared
            // between calls and must not be modified.
            if (_patterns.TryGetValue(value, out var pattern)) return pattern;
            {
                if (value < _values.Min() || value > _values.Max())
                    throw new ExtrapolationCodingNotSupportedException(ExtrapolationError);
                pattern = new double[CodedParameterCount];
                // Only the first matching level is found, so a duplicated level codes at its first
                // position.
                var index = _values.IndexOf(v => v == value);
                // The last level has index CodedParameterCount, so it falls through both branches
                // and keeps its all-zero pattern.
                if (index >= 0 && index < CodedParameterCount)
                    pattern[index] = 1;
                else if (index == -1)
                    throw new InterpolationCodingNotSupportedException(InterpolationError);
                _patterns[value] = pattern;
                return pattern;
            }
        }

        public const string ExtrapolationError = @"Dummy coding (with last parameter omitted) does not support extrapolation.";

        public const string InterpolationError = @"Dummy coding (with last parameter omitted) does not support interpolation at this time.";
    }
}
