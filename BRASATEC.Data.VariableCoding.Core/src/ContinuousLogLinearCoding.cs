/*
 * Codes a continuous value as its natural log in a single parameter, with 0 for the not-available
 * value.
 */
using System;
using System.Collections.Generic;
using BRASATEC.Data.VariableCoding.Abstractions;

namespace BRASATEC.Data.VariableCoding.Core
{
    internal class ContinuousLogLinearCoding : IVariableCoder
    {
        public ContinuousLogLinearCoding(double notAvailableValue)
        {
            NotAvailableValue = notAvailableValue;
        }

        public VariableCodingMethod Method => VariableCodingMethod.ContinuousLogLinear;

        public bool SupportsExtrapolation => true;

        public int CodedParameterCount => 1;

        public double NotAvailableValue { get; private set; }

        public IList<double> CodeValue(double value)
        {
            if (value == NotAvailableValue) return new double[1];
            // Math.Log returns negative infinity for 0 and NaN for negative input, and these pass
            // through unchecked. A value of 1 codes as 0, the same as not-available.
            return new[] { Math.Log(value) };
        }
    }
}
