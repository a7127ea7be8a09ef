using BRASATEC.Data.Abstractions;
using System.Collections.Generic;

namespace BRASATEC.Data.VariableCoding.Abstractions
{
    /// <summary>
    /// Factory allowing to create variable coders based on the specified variable code
    /// and known values.
    /// </summary>
    public interface IVariableCoderFactory
    {
        /// <summary>
        /// Create a new variable coder, based on the specified values.
        /// The elements of "values" should be, for example : a range of contiguous age for an age ;
        /// or regions for a categorical variable (as region "0", "1" ...).
        /// </summary>
        /// <param name="dataType"></param>
        /// <param name="codingMethod"></param>
        /// <param name="values">They represent the variable categories or the notch ages, depending on the coding method.</param>
        /// <param name="notAvailableValue">The value used to represent not available variable values.</param>
        /// <returns>Returns a variable coder.</returns>
        IVariableCoder Create(VariableType dataType, VariableCodingMethod codingMethod, IList<double> values, double notAvailableValue = double.Epsilon);
    }
}
