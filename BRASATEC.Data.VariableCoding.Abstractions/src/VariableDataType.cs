/*
 * Defines the data kinds for coded variables, each pinned to an explicit integer.
 */
namespace BRASATEC.Data.VariableCoding.Abstractions
{
    public enum VariableDataType
    {
        /// <summary>
        /// Being zero, Categorical is the value of any uninitialized field of this type.
        /// </summary>
        Categorical = 0,
        Continuous = 1,
        UserSpecifiedContinuous = 2,
        Text = 3,
        CategoricalLogic = 4,
        ContinuousLogic = 5,
    }
}
