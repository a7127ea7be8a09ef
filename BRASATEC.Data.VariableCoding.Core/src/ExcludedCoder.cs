/*
 * Codes an excluded variable as zero parameters, returning one shared empty array for every input.
 * Its not-available marker is double.Epsilon, which ValueCodeMapping passes through unchanged.
 */
using System;
using System.Collections.Generic;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Data.VariableCoding.Core
{
    internal class ExcludedCoder : IVariableCoder
    {
        private static readonly double[] _empty = Array.Empty<double>();

        public VariableCodingMethod Method => VariableCodingMethod.Excluded;

        public bool SupportsExtrapolation => true;

        public int CodedParameterCount => 0;

        public double NotAvailableValue => double.Epsilon;

        public IList<double> CodeValue(double value) => _empty;
    }
}
