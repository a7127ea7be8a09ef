/*
 * Codes a categorical value as one weight per category. An exact category gets a single 1, and any
 * other value is split linearly between two neighbouring categories, or pushed past the end pair
 * when outside the range, so the weights sum to 1. The constructor picks an ascending or
 * descending handler by comparing the first and last categories, and seeds the _patterns cache
 * with an all-zero not-available pattern. CodeValue checks the cache, then an exact match, then
 * the handler, and caches every new result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Data.VariableCoding.Core
{
    internal class CategoricalDummyFullCoding : IVariableCoder
    {
        private readonly Dictionary<double, double[]> _patterns = new Dictionary<double, double[]>();
        private readonly double[] _values;
        private readonly double _min;
        private readonly double _max;
        private readonly CodeValueHandler _codeValueHandler;

        public CategoricalDummyFullCoding(IList<double> values, double notAvailableValue)
        {
            _values = values.AsArray();
            _min = _values.Min();
            _max = _values.Max();
            CodedParameterCount = _values.Length;
            NotAvailableValue = notAvailableValue;
            // If the first and last categories are equal, as with a single category, the
            // descending handler is chosen.
            _codeValueHandler = _values.First() < _values.Last() ? (CodeValueHandler)CodeValueAscending : CodeValueDescending;
            _patterns.Add(NotAvailableValue, new double[CodedParameterCount]);
        }

        public VariableCodingMethod Method => VariableCodingMethod.CategoricalDummyFull;

        public bool SupportsExtrapolation => true;

        public int CodedParameterCount { get; private set; }

        public double NotAvailableValue { get; private set; }

        public IList<double> CodeValue(double value)
        {
            // A cached array is returned as is, so callers share it between calls.
            if (_patterns.TryGetValue(value, out var pattern)) return pattern;
            pattern = new double[CodedParameterCount];
            var index = _values.IndexOf(v => v == value);
            if (index >= 0)
                pattern[index] = 1;
            else
                pattern = _codeValueHandler(value);
            _patterns[value] = pattern;
            return pattern;
        }

        private delegate double[] CodeValueHandler(double value);

        /// <summary>
        /// With ascending categories [10, 20, 30], 15 gives [0.5, 0.5, 0]. For 5, which is below
        /// the range, lambda = (10 - 5) / (20 - 10) = 0.5, giving [1.5, -0.5, 0]. For 35, lambda is
        /// 0.5 over the last gap, giving [0, -0.5, 1.5].
        /// </summary>
        private double[] CodeValueAscending(double value)
        {
            var pattern = new double[CodedParameterCount];
            if (value.IsBetween(_min, _max))
            {
                for (var index = 0; index < _values.Length - 1; index++)
                {
                    if (!value.IsBetween(_values[index], _values[index + 1])) continue;
                    var deltaInValues = _values[index + 1] - _values[index];
                    var lambda = (value - _values[index]) / deltaInValues;
                    pattern[index] = 1.0 - lambda;
                    pattern[index + 1] = lambda;
                    break;
                }
            }
            else if (value < _min)
            {
                // Extrapolation reads _values[1] and the last two entries, so at least two
                // categories are needed on these branches.
                var lambda = (_values[0] - value) / (_values[1] - _values[0]);
                pattern[0] = 1.0 + lambda;
                pattern[1] -= lambda;
            }
            else if (value > _max)
            {
                var lambda = (value - _values[CodedParameterCount - 1]) / (_values[CodedParameterCount - 1] - _values[CodedParameterCount - 2]);
                pattern[CodedParameterCount - 2] -= lambda;
                pattern[CodedParameterCount - 1] = 1.0 + lambda;
            }
            return pattern;
        }

        /// <summary>
        /// Mirrors CodeValueAscending, with the first entry as the highest category. With [30, 20,
        /// 10]: for 25, lambda = (25 - 20) / (30 - 20) = 0.5, giving [0.5, 0.5, 0]. 35 gives [1.5,
        /// -0.5, 0] and 5 gives [0, -0.5, 1.5].
        /// </summary>
        private double[] CodeValueDescending(double value)
        {
            var pattern = new double[CodedParameterCount];
            if (value.IsBetween(_min, _max))
            {
                for (var index = 0; index < _values.Length - 1; index++)
                {
                    if (!value.IsBetween(_values[index], _values[index + 1])) continue;
                    var deltaInValues = _values[index] - _values[index + 1];
                    var lambda = (value - _values[index + 1]) / deltaInValues;
                    pattern[index] = lambda;
                    pattern[index + 1] = 1.0 - lambda;
                    break;
                }
            }
            else if (value < _min)
            {
                var lambda = (_values[CodedParameterCount - 1] - value) / (_values[CodedParameterCount - 2] - _values[CodedParameterCount - 1]);
                pattern[CodedParameterCount - 1] = 1.0 + lambda;
                pattern[CodedParameterCount - 2] -= lambda;
            }
            else if (value > _max)
            {
                var lambda = (value - _values[0]) / (_values[0] - _values[1]);
                pattern[0] = 1.0 + lambda;
                pattern[1] -= lambda;
            }
            return pattern;
        }
    }
}
