namespace BRASATEC.Data.VariableCoding.Abstractions
{
    /// <summary>
    /// Variable coding methods.
    /// </summary>
    public enum VariableCodingMethod
    {
        /// <summary>
        /// No coding.
        /// </summary>
        None,

        /// <summary>
        /// Create l-1 model parameters for l categories. The estimated parameters are the log RR compared to the reference (omitted) category.
        /// </summary>
        CategoricalEffects,

        /// <summary>
        /// Create a for l variables. 0/1 each except for the last category.
        /// </summary>
        CategoricalDummyLastOmitted,

        /// <summary>
        /// Create a for l variables. 0/1 each except for the first category.
        /// </summary>
        CategoricalDummyFirstOmitted,

        /// <summary>
        /// Create a for l variables. 0/1 each for every category.
        /// </summary>
        CategoricalDummyFull,

        /// <summary>
        /// Create data for a linear categorical effect. The value of the variable
        /// and the model parameter is attributed depending on the category of the variable.
        /// </summary>
        CategoricalLinear,

        /// <summary>
        /// Create data for a log-linear categorical effect. The value of the variable
        /// and the model parameter is attributed depending on the category of the variable.
        /// </summary>
        CategoricalLogLinear,

        /// <summary>
        /// Create one column for a linear continuous variable.
        /// </summary>
        ContinuousLinear,

        /// <summary>
        /// Create one column for a log-linear continuous variable.
        /// </summary>
        ContinuousLogLinear,

        /// <summary>
        /// Create k-1 columns for a nonlinear continuous variable with k knots.
        /// the notches are specified in the "values" parameter.
        /// </summary>
        ContinuousPiecewise,

        /// <summary>
        /// Do not take the variable into account for the model.
        /// </summary>
        Excluded,
    }
}
