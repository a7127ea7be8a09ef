using System.ComponentModel;

namespace BRASATEC.Analysis.Utilities.UtilityConversion.Abstractions;

/// <summary>
/// How conjoint utilities are rescaled for reports and exports.
/// </summary>
public enum UtilityScalingMethod
{
    /// <summary>
    /// The utilities as estimated.
    /// </summary>
    [Description("Raw")]
    Raw,
    /// <summary>
    /// The levels of each level-coded attribute shifted to sum to zero, with no change of scale.
    /// </summary>
    [Description("Zero-Centered")]
    ZeroCentered,
    /// <summary>
    /// Zero-centered, then scaled so the attribute ranges (best minus worst level) average 100.
    /// </summary>
    [Description("Zero-Centered Differences")]
    ZeroCenteredDifferences
}
