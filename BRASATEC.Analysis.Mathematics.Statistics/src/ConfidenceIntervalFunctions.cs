namespace BRASATEC.Analysis.Mathematics.Statistics
{
    /// <summary>
    /// The distribution a confidence interval takes its critical value from, under the older
    /// namespace. The values are those of <see cref="Core.Statistics.CriticalValueTable"/>.
    /// </summary>
    public enum CriticalValueTable
    {
        Normal = Core.Statistics.CriticalValueTable.Normal,

        StudentT = Core.Statistics.CriticalValueTable.StudentT
    }

    /// <inheritdoc cref="Core.Statistics.ConfidenceIntervalFunctions"/>
    public static class ConfidenceIntervalFunctions
    {
        /// <summary>
        /// <see cref="Core.Statistics.ConfidenceIntervalFunctions.FromStandardError"/> for the
        /// percentage and table of the older namespace.
        /// </summary>
        public static ConfidenceInterval FromStandardError(
            double mean,
            double standardError,
            double sampleSize,
            ConfidenceIntervalPercentage confidenceIntervalPercentage,
            CriticalValueTable criticalValueTable = CriticalValueTable.Normal,
            double lowerBound = double.MinValue,
            double upperBound = double.MaxValue)
        {
            return Core.Statistics.ConfidenceIntervalFunctions.FromStandardError(
                mean,
                standardError,
                sampleSize,
                (Abstractions.ConfidenceIntervalPercentage)confidenceIntervalPercentage,
                (Core.Statistics.CriticalValueTable)criticalValueTable,
                lowerBound,
                upperBound);
        }
    }
}
