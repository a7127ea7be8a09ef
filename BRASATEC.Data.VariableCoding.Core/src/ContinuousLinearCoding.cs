/*
 * Passes a continuous value through unchanged as a single coded parameter, substituting 0 for the
 * not-available value.
 */
using System.Collections.Generic;
using BRASATEC.Data.VariableCoding.Abstractions;

namespace BRASATEC.Data.VariableCoding.Core
{
    internal class ContinuousLinearCoding : IVariableCoder
    {
        public ContinuousLinearCoding(double notAvailableValue)
        {
            NotAvailableValue = notAvailableValue;
        }

        public VariableCodingMethod Method => VariableCodingMethod.ContinuousLinear;

        public bool SupportsExtrapolation => true;

        public int CodedParameterCount => 1;

        public double NotAvailableValue { get; private set; }

        public IList<double> CodeValue(double value)
        {
            // A new array is built on every call and nothing is cached. A real value of 0 codes
            // the same as not-available.
            if (value == NotAvailableValue) return new double[1];
            return new[] { value };
        }
    }
}
