using System.Collections.Generic;

namespace BRASATEC.Data.VariableCoding.Abstractions
{
    /// <summary>
    /// Represents a variable coding method.
    /// </summary>
    public interface IVariableCoder
    {
        /// <summary>
        /// Gets the value encoding method.
        /// </summary>
        VariableCodingMethod Method { get; }

        /// <summary>
        /// Gets whether the variable coder supports extrapolation coding.
        /// </summary>
        bool SupportsExtrapolation { get; }

        /// <summary>
        /// Gets the number of parameters used to code a single value.
        /// </summary>
        int CodedParameterCount { get; }

        /// <summary>
        /// Gets the value returned by the variable coder for a not available value.
        /// </summary>
        double NotAvailableValue { get; }

        /// <summary>
        /// Code the specified variable value.
        /// </summary>
        /// <param name="value">The value to code.</param>
        /// <returns>Returns the list of coded parameter values.</returns>
        IList<double> CodeValue(double value);
    }
}
