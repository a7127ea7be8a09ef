using System.ComponentModel;

namespace BRASATEC.Analysis.Mathematics.Abstractions;

/// <summary>
/// The confidence level of a two-sided confidence interval. The value is the percentage.
/// </summary>
public enum ConfidenceIntervalPercentage
{
    [Description("80%")]
    Eighty = 80,

    [Description("90%")]
    Ninety = 90,

    [Description("95%")]
    NinetyFive = 95,

    [Description("99%")]
    NinetyNine = 99
}

public static class ConfidenceIntervalPercentageExtensions
{
    /// <summary>
    /// The column label of the lower bound, e.g. "Lower 95% CI".
    /// </summary>
    public static string GetLowerCILabel(this ConfidenceIntervalPercentage percentage)
    {
        return $"Lower {(int)percentage}% CI";
    }

    /// <summary>
    /// The column label of the upper bound, e.g. "Upper 95% CI".
    /// </summary>
    public static string GetUpperCILabel(this ConfidenceIntervalPercentage percentage)
    {
        return $"Upper {(int)percentage}% CI";
    }
}
