namespace BRASATEC.LighthouseStudio.BinaryFormatter
{
    /// <summary>
    ///     Describes the matrix type for AlphaMatrixInfo
    /// </summary>
    public enum AlphaMatrixTypeBinaryFormatter
    {
        /// <summary>
        ///     Default matrix type. A null matrix will be built.
        /// </summary>
        Default,

        /// <summary>
        ///     Prior means and variances have been defined.
        /// </summary>
        CustomPrior,

        /// <summary>
        ///     Covariates have been defined.
        /// </summary>
        Covariates
    }

    /// <summary>
    ///     How a design variable is to be coded.
    /// </summary>
    public enum CovariateTypeBinaryFormatter
    {
        /// <summary>
        ///     Categorical types.
        /// </summary>
        Categorical,

        /// <summary>
        ///     Continuous types.
        /// </summary>
        Continuous
    }

    /// <summary>
    ///     Data Characteristics of a variable
    /// </summary>
    public enum VariableDataTypeBinaryFormatter
    {
        /// <summary>
        ///     Variables with Categorical Text values.
        /// </summary>
        Categorical,

        /// <summary>
        ///     Variables with Continuous (numeric) values.
        /// </summary>
        Continuous,

        /// <summary>
        ///     Variables with Continuous user specified (numeric) values.
        /// </summary>
        UserSpecifiedContinuous,

        /// <summary>
        ///     Variables with Text values.
        /// </summary>
        Text,

        /// <summary>
        ///     Variables with Categorical defined by a logic value.
        /// </summary>
        CategoricalLogic,

        /// <summary>
        ///     Variables with Continuous defined by a logic value.
        /// </summary>
        ContinuousLogic
    }

    /// <summary>
    ///     Coding of the variable.
    /// </summary>
    public enum VariableCodingMethodBinaryFormatter
    {
        /// <summary>
        ///     No coding.
        /// </summary>
        None,

        /// <summary>
        ///     Effects coding.
        /// </summary>
        CategoricalEffects, // 1

        /// <summary>
        ///     Dummy coding (last level is omitted from model).
        /// </summary>
        CategoricalDummyLastOmitted, // 2

        /// <summary>
        ///     Dummy coding (first level is omitted from model).
        /// </summary>
        CategoricalDummyFirstOmitted, // 3

        /// <summary>
        ///     Dummy coding (all levels are included in the model).
        /// </summary>
        CategoricalDummyFull, // 4

        /// <summary>
        ///     Linear coding.
        /// </summary>
        CategoricalLinear, // 5

        /// <summary>
        ///     Log-linear coding.
        /// </summary>
        CategoricalLogLinear, // 6

        /// <summary>
        ///     Linear coding.
        /// </summary>
        ContinuousLinear, // 7

        /// <summary>
        ///     Log-linear coding.
        /// </summary>
        ContinuousLogLinear, // 8

        /// <summary>
        ///     Piecewise coding.
        /// </summary>
        ContinuousPiecewise, // 9

        /// <summary>
        ///     Excluded from the analysis.
        /// </summary>
        Excluded // 10
    }
}
