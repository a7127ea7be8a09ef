using System;
using BRASATEC.Analysis.Mathematics.Abstractions;

namespace BRASATEC.Analysis.Mathematics.Core.Statistics
{
    /// <summary>
    /// Builds confidence intervals from a mean and its standard error.
    /// </summary>
    public static class ConfidenceIntervalFunctions
    {
        /// <summary>
        /// The two-sided interval mean ± c·standardError, where c is the critical value of the
        /// table for the percentage (Student's t with sampleSize - 1 degrees of freedom). The
        /// bounds are clamped to [lowerBound, upperBound].
        /// </summary>
        public static ConfidenceInterval FromStandardError(
            double mean,
            double standardError,
            double sampleSize,
            Abstractions.ConfidenceIntervalPercentage confidenceIntervalPercentage,
            CriticalValueTable criticalValueTable = CriticalValueTable.Normal,
            double lowerBound = double.MinValue,
            double upperBound = double.MaxValue)
        {
            double criticalValue = GetCriticalValue(confidenceIntervalPercentage, criticalValueTable, sampleSize);
            double halfWidth = criticalValue * standardError;
            return new ConfidenceInterval(
                Math.Max(lowerBound, mean - halfWidth),
                Math.Min(upperBound, mean + halfWidth));
        }

        /// <summary>
        /// The critical value of a two-sided interval, e.g. 1.96 for 95% from the normal table.
        /// </summary>
        private static double GetCriticalValue(Abstractions.ConfidenceIntervalPercentage confidenceIntervalPercentage, CriticalValueTable criticalValueTable, double sampleSize)
        {
            // Two-sided: half of the probability outside the interval lies above it, e.g. 0.975 for 95%.
            double p = 1.0 - (1.0 - (int)confidenceIntervalPercentage / 100.0) / 2.0;
            if (criticalValueTable == CriticalValueTable.StudentT && sampleSize > 1.0)
            {
                return StatisticalFunctions.StudentTQuantile(p, sampleSize - 1.0);
            }
            return StatisticalFunctions.NormalQuantile(p);
        }
    }
}
