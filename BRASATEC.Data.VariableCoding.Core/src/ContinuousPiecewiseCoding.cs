/*
 * Codes a continuous value as piecewise-linear segment amounts over its level list, with one
 * column per gap between levels. Levels and inputs are first rescaled so that the minimum maps to
 * -CodedParameterCount and the maximum to +CodedParameterCount, and CodeValue then fills the
 * columns segment by segment. Not-available returns a fresh all-zero array before the cache is
 * checked, and every other result is cached by input value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Data.VariableCoding.Core
{
    internal class ContinuousPiecewiseCoding : IVariableCoder
    {
        private readonly Dictionary<double, double[]> _patterns = new Dictionary<double, double[]>();
        private readonly double[] _values;
        private readonly double _min;
        private readonly double _max;
        private readonly double[] _rescaledValues;
        private readonly double _rescaledMin;

        public ContinuousPiecewiseCoding(IList<double> values, double notAvailableValue)
        {
            _values = values.AsArray();
            _min = _values.Min();
            _max = _values.Max();
            CodedParameterCount = _values.Length - 1;    
            _rescaledValues = values.Select(v => RescalePiecewiseTerm(v)).ToArray();
            _rescaledMin = _rescaledValues.Min();
            NotAvailableValue = notAvailableValue;
        }

        public VariableCodingMethod Method => VariableCodingMethod.ContinuousPiecewise;

        public bool SupportsExtrapolation => true;

        public int CodedParameterCount { get; private set; }

        public double NotAvailableValue { get; private set; }

        public IList<double> CodeValue(double value)
        {
            if (value == NotAvailableValue) return new double[CodedParameterCount]; 
            if (_patterns.TryGetValue(value, out var pattern)) return pattern;
            pattern = new double[CodedParameterCount];
            var rescaledValue = RescalePiecewiseTerm(value);
            if (rescaledValue < _rescaledMin)
            {
                // Below the lowest level only the first column is used, holding the rescaled
                // value itself as in the in-range code.
                pattern[0] = rescaledValue;
            }
            else
            {
                // With levels [0, 10, 20] the rescaled levels are [-2, 0, 2]. 5 rescales to -1,
                // giving [-1, 0], and 15 rescales to 1, giving [0, 1]. 25 rescales to 3, and
                // Math.Min caps the last column at 2, giving [0, 2].
                for (var index = 0; index < CodedParameterCount; index++)
                {
                    if (rescaledValue < _rescaledValues[index]) break;
                    pattern[index] = Math.Min(rescaledValue, _rescaledValues[index + 1]);
                    if (index > 0) pattern[index] -= _rescaledValues[index];
                }
            }
            _patterns[value] = pattern;
            return pattern;
        }

        /// <summary>
        /// If all levels are equal, every value rescales to 0.
        /// </summary>
        private double RescalePiecewiseTerm(double value) => _min == _max 
            ? 0 
            : 2 * (value - _min) * CodedParameterCount / (_max - _min) - CodedParameterCount;
    }
}
