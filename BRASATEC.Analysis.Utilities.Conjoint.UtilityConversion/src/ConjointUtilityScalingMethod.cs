using System.ComponentModel;

namespace BRASATEC.Analysis.Utilities.Conjoint.UtilityConversion;

/// <summary>
/// The utility scaling a conjoint analysis model keeps in its settings. Only some of them can be
/// applied by <see cref="ConjointUtilityRescaler"/>; the others are recorded settings only.
/// </summary>
public enum ConjointUtilityScalingMethod
{
    [Description("Raw")]
    Raw,
    [Description("Zero")]
    Zero,
    [Description("Zeroed")]
    Zeroed,
    [Description("Zero-Centered")]
    ZeroCentered,
    [Description("Zero-Centered Differences")]
    ZeroCenteredDiffs,
    [Description("Rescaled")]
    Rescaled,
    [Description("Fix Mean to Zero")]
    FixMeanToZero,
    [Description("Zero-Centered Normalized")]
    ZeroCenterNormalized,
    [Description("Log-Likelihood (Diagonal)")]
    LogLikelihoodDiag,
    [Description("Log-Likelihood (Normalized)")]
    LogLikelihoodNormalized,
    [Description("Terms Centered and Rescaled")]
    TermsCenterRescale,
    [Description("Utility Elasticity")]
    UtilityElasticity,
    [Description("Integer Range")]
    IntegerRange,
    [Description("Auto")]
    Auto
}
