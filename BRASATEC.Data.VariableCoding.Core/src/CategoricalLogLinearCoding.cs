/*
 * Codes a category as its natural log minus the midpoint of the logged minimum and maximum, so the
 * logged range is centred on 0. Not-available codes as 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Data.VariableCoding.Abstractions;

namespace BRASATEC.Data.VariableCoding.Core
{
    internal class CategoricalLogLinearCoding : IVariableCoder
    {
        private readonly double _shift;        

        public CategoricalLogLinearCoding(IList<double> values, double notAvailableValue)
        {
            // With categories from 1 to 100 the shift is (ln 100 + ln 1) / 2 = ln 10, so 10 → 0
            // and 100 → about 2.303.
            _shift = (Math.Log(values.Max()) + Math.Log(values.Min())) * 0.5;
            NotAvailableValue = notAvailableValue;
        }

        public VariableCodingMethod Method => VariableCodingMethod.CategoricalLogLinear;

        public bool SupportsExtrapolation => false;

        public int CodedParameterCount => 1;

        public double NotAvailableValue { get; private set; }

        public IList<double> CodeValue(double value)
        {
            if (value == NotAvailableValue) return new double[1];
            // pass through natural log transformation, then shift by the centre of the logged range
            return new[] { Math.Log(value) - _shift };
        }
    }
}
