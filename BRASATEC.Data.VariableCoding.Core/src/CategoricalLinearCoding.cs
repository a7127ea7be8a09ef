/*
 * Codes a category as a single number, its distance from the mean of all categories, and codes
 * not-available as 0.
 */
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Data.VariableCoding.Abstractions;

namespace BRASATEC.Data.VariableCoding.Core
{
    internal class CategoricalLinearCoding : IVariableCoder
    {
        private readonly double _shift;        

        public CategoricalLinearCoding(IList<double> values, double notAvailableValue)
        {
            _shift = values.Average();
            NotAvailableValue = notAvailableValue;
        }

        public VariableCodingMethod Method => VariableCodingMethod.CategoricalLinear;

        public bool SupportsExtrapolation => false;

        public int CodedParameterCount => 1;

        public double NotAvailableValue { get; private set; }

        public IList<double> CodeValue(double value)
        {
            // A category equal to the mean also codes as 0. With [1, 2, 3, 6] the shift is 3, so 6
            // → 3 and 1 → -2. A new array is built on every call.
            if (value == NotAvailableValue) return new double[1];
            // code the mean of the values as zero and shift all others accordingly
            return new[] { value - _shift };
        }
    }
}
