/*
 * Picks and constructs the IVariableCoder implementation for a coding method, passing the level
 * list and missing-value marker through to it. Text variables are rejected before the method is
 * looked at, and an unrecognized method throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using BRASATEC.Data.Abstractions;
using BRASATEC.Data.VariableCoding.Abstractions;

namespace BRASATEC.Data.VariableCoding.Core
{
    public class VariableCoderFactory : IVariableCoderFactory
    {
        /// <summary>
        /// Each access returns a new factory instance.
        /// </summary>
        public static VariableCoderFactory That => new VariableCoderFactory();

        /// <summary>
        /// Creates the coder for the coding method; categorical and piecewise coders take their
        /// categories or knots from values, continuous linear coders code the raw value.
        /// </summary>
        public IVariableCoder Create(VariableType dataType, VariableCodingMethod codingMethod, IList<double> values, double notAvailableValue = double.Epsilon)
        {
            // This check comes before the switch, so a text variable throws even when its method
            // is Excluded.
            if (dataType == VariableType.Text)
                throw new ArgumentException("Text variables cannot be coded.", nameof(dataType));

            // When no missing-value marker is given, double.Epsilon, the smallest positive double,
            // is used, so an input equal to it codes as missing in coders that check for the
            // marker.
            switch (codingMethod)
            {
                case VariableCodingMethod.CategoricalEffects:
                    return new CategoricalEffectsCoding(values, notAvailableValue);
                case VariableCodingMethod.CategoricalDummyLastOmitted:
                    return new CategoricalDummyLastCoding(values, notAvailableValue);
                case VariableCodingMethod.CategoricalDummyFirstOmitted:
                    return new CategoricalDummyFirstCoding(values, notAvailableValue);
                case VariableCodingMethod.CategoricalDummyFull:
                    return new CategoricalDummyFullCoding(values, notAvailableValue);
                case VariableCodingMethod.CategoricalLinear:
                    return new CategoricalLinearCoding(values, notAvailableValue);
                case VariableCodingMethod.CategoricalLogLinear:
                    return new CategoricalLogLinearCoding(values, notAvailableValue);
                // The continuous linear and log-linear coders take no level list, so values is
                // ignored for them.
                case VariableCodingMethod.ContinuousLinear:
                    return new ContinuousLinearCoding(notAvailableValue);
                case VariableCodingMethod.ContinuousLogLinear:
                    return new ContinuousLogLinearCoding(notAvailableValue);
                // The piecewise coder reads segment bounds by index, so values should be in
                // ascending order.
                case VariableCodingMethod.ContinuousPiecewise:
                    return new ContinuousPiecewiseCoding(values, notAvailableValue);
                // The excluded coder receives neither the levels nor the missing-value marker.
                case VariableCodingMethod.Excluded:
                    return new ExcludedCoder();
                default:
                    throw new NotSupportedException($"No variable coder for coding method {codingMethod}.");
            }
        }
    }
}
