/*
 * Holds two public, mutable double fields, with no logic of its own.
 */
#nullable enable

namespace BRASATEC.Analysis.MaxDiff.LegacyHb.Core
{
    internal class ReportingHelpers
    {
        public double TotalRLH;
        public double AvgTotalRLH;
    }
}
