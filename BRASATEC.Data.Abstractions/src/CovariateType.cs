namespace BRASATEC.Data.Abstractions;

using System;
using System.ComponentModel;

/// <summary>
/// Specifies the different variable types.
/// </summary>
[Obsolete("Refactor to use VariableType")]
public enum CovariateType
{
    /// <summary>
    /// Discrete regime.
    /// </summary>
    [Description("Categorical")]
    Categorical = 0,

    /// <summary>
    /// Continuous regime.
    /// </summary>
    [Description("Continuous")]
    Continuous,
}
