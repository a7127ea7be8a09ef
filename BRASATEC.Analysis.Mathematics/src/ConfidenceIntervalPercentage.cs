using System.ComponentModel;

namespace BRASATEC.Analysis.Mathematics
{
    /// <summary>
    /// The confidence level of a two-sided confidence interval, under the older namespace. The
    /// values are those of <see cref="Abstractions.ConfidenceIntervalPercentage"/>, so one converts
    /// to the other by casting.
    /// </summary>
    public enum ConfidenceIntervalPercentage
    {
        [Description("80%")]
        Eighty = Abstractions.ConfidenceIntervalPercentage.Eighty,

        [Description("90%")]
        Ninety = Abstractions.ConfidenceIntervalPercentage.Ninety,

        [Description("95%")]
        NinetyFive = Abstractions.ConfidenceIntervalPercentage.NinetyFive,

        [Description("99%")]
        NinetyNine = Abstractions.ConfidenceIntervalPercentage.NinetyNine
    }

    public static class ConfidenceIntervalPercentageExtensions
    {
        public static string GetLowerCILabel(this ConfidenceIntervalPercentage percentage)
        {
            return Abstractions.ConfidenceIntervalPercentageExtensions.GetLowerCILabel((Abstractions.ConfidenceIntervalPercentage)percentage);
        }

        public static string GetUpperCILabel(this ConfidenceIntervalPercentage percentage)
        {
            return Abstractions.ConfidenceIntervalPercentageExtensions.GetUpperCILabel((Abstractions.ConfidenceIntervalPercentage)percentage);
        }
    }
}
