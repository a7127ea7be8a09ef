/*
 * Codes a categorical value as 0/1 indicators, one per category except the first, so the first
 * category and the not-available value both code as all zeros. The constructor seeds the _patterns
 * cache with the not-available pattern, and CodeValue adds each exact category it codes to that
 * cache. Values outside the category range, or between categories, throw instead of being coded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Data.VariableCoding.Core
{
    internal class CategoricalDummyFirstCoding : IVariableCoder
    {
        private readonly Dictionary<double, double[]> _patterns = new Dictionary<double, double[]>();
        private readonly double[] _values;
        private readonly int _categoryCount;        

        public CategoricalDummyFirstCoding(IList<double> values, double notAvailableValue)
        {
            _values = values.AsArray();
            _categoryCount = _values.Length;
            CodedParameterCount = _categoryCount - 1;
            NotAvailableValue = notAvailableValue;
            _patterns.Add(NotAvailableValue, new double[CodedParameterCount]);
        }

        public VariableCodingMethod Method => VariableCodingMethod.CategoricalDummyFirstOmitted;

        public bool SupportsExtrapolation => false;

        public int CodedParameterCount { get; private set; }

        public double NotAvailableValue { get; private set; }

        /// <summary>
        /// The cached array itself is returned, so callers share it across calls. With categories
        /// [1, 2, 3]: 1 → [0, 0], 2 → [1, 0], 3 → [0, 1]; 2.5 throws the interpolation error and 4
        /// the extrapolation error.
        /// </summary>
        public IList<double> CodeValue(double value)
        {
            if (_patterns.TryGetValue(value, out var pattern)) return pattern;
            {
                if (value < _values.Min() || value > _values.Max()) 
                    throw new ExtrapolationCodingNotSupportedException(ExtrapolationError);
                pattern = new double[CodedParameterCount];
                var index = _values.IndexOf(v => v == value);
                if (index >= 1)
                    pattern[index - 1] = 1;
                else if (index == -1)
                    throw new InterpolationCodingNotSupportedException(InterpolationError);
                _patterns[value] = pattern;
                return pattern;
            }
        }

        public const string ExtrapolationError = @"Dummy coding (with first parameter omitted) does not support extrapolation.";

        public const string InterpolationError = @"Dummy coding (with first parameter omitted) does not support interpolation at this time.";
    }
}
