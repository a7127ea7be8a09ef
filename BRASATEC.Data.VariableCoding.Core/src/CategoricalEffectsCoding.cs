/*
 * Codes a categorical value with effects coding, one column per category except the last. A
 * category's own column holds 1, while the last category is coded through Initialize(-1.0) so that
 * it contrasts against all the others. The not-available value is pre-cached as all zeros, and
 * each other category is cached on first use. Values outside the category range, or inside it but
 * not an exact category, throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Data.VariableCoding.Core
{
    internal class CategoricalEffectsCoding : IVariableCoder
    {
        private readonly Dictionary<double, double[]> _patterns = new Dictionary<double, double[]>();
        private readonly double[] _values;
        private readonly int _categoryCount;        

        public CategoricalEffectsCoding(IList<double> values, double notAvailableValue)
        {
            _values = values.AsArray();
            _categoryCount = _values.Length;
            CodedParameterCount = _categoryCount - 1;
            NotAvailableValue = notAvailableValue;
            _patterns.Add(NotAvailableValue, new double[CodedParameterCount]);
        }

        public VariableCodingMethod Method => VariableCodingMethod.CategoricalEffects;

        public bool SupportsExtrapolation => false;

        public int CodedParameterCount { get; private set; }

        public double NotAvailableValue { get; private set; }

        public IList<double> CodeValue(double value)
        {
            if (_patterns.TryGetValue(value, out var pattern)) return pattern;
            {
                if (value < _values.Min() || value > _values.Max())
                    throw new ExtrapolationCodingNotSupportedException(ExtrapolationError);
                pattern = new double[CodedParameterCount];
                var index = _values.IndexOf(v => v == value);
                if (index == -1)
                    throw new InterpolationCodingNotSupportedException(InterpolationError);
                // With categories [1, 2, 3] the count is 2, so 1 → [1, 0] and 2 → [0, 1]. Category
                // 3 has index 2, which fails this test and takes the else branch.
                if (index >= 0 && index < CodedParameterCount)
                    pattern[index] = 1;
                else
                    pattern.Initialize(-1.0);
                _patterns[value] = pattern;
                return pattern;
            }
        }

        public const string ExtrapolationError = @"Effects coding does not support extrapolation.";

        public const string InterpolationError = @"Effects coding does not support interpolation at this time.";
    }
}
