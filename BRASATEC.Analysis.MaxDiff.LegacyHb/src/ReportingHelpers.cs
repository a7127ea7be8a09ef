namespace BRASATEC.Analysis.MaxDiff.LegacyHb
{
    /// <summary>
    /// Provides common functionality for outputting fit statistics.
    /// </summary>
    internal class ReportingHelpers
    {
        /// <summary>
        /// Fit totals are public fields with no validation, so callers may write them directly.
        /// </summary>
        public double TotalRLH;
        public double AvgTotalRLH;

        public ReportingHelpers()
        {
        }
    }
}
