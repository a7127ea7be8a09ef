namespace BRASATEC.Data.Abstractions;

using System.ComponentModel;

/// <summary>
/// Specifies the different variable types.
/// </summary>
public enum VariableType
{
    /// <summary>
    /// Discrete categories.
    /// </summary>
    [Description("Categorical")]
    Categorical = 0,

    /// <summary>
    /// Continuous values.
    /// </summary>
    [Description("Continuous")]
    Continuous = 1,

    /// <summary>
    /// Continuous values with user-specified levels.
    /// </summary>
    [Description("User-specified continuous")]
    UserSpecifiedContinuous = 2,

    /// <summary>
    /// Free text.
    /// </summary>
    [Description("Text")]
    Text = 3,

    /// <summary>
    /// Categorical logic variable.
    /// </summary>
    [Description("Categorical logic")]
    CategoricalLogic = 4,

    /// <summary>
    /// Continuous logic variable.
    /// </summary>
    [Description("Continuous logic")]
    ContinuousLogic = 5,

    /// <summary>
    /// Numeric values.
    /// </summary>
    [Description("Numeric")]
    Numeric = 6,

    /// <summary>
    /// Unordered categories.
    /// </summary>
    [Description("Nominal")]
    Nominal = 7,

    /// <summary>
    /// Ordered categories.
    /// </summary>
    [Description("Ordinal")]
    Ordinal = 8,

    /// <summary>
    /// Categorical variable that cannot be edited.
    /// </summary>
    [Description("Categorical (read only)")]
    CategoricalReadOnly = 9,

    /// <summary>
    /// Scale variable that cannot be edited.
    /// </summary>
    [Description("Scale (read only)")]
    ScaleReadOnly = 10,
}
