/*
 * Declares the read-only logit settings that ILogitDataProvider inherits, plus the report-detail
 * and estimation-outcome enums.
 */
using BRASATEC.Data.CBC;
using System.Collections.Generic;

namespace BRASATEC.Analysis.CBC
{
    /// <summary>
    /// Minimum and Basic are aliases with Minimal's value, so all three compare equal.
    /// </summary>
    public enum LogitReportDetail { Minimal, Standard, Full, Minimum = Minimal, Basic = Minimal }
    public enum LogitResult { Success, DidNotConverge, IllConditioned, Canceled }

    public interface ILogitSettings
    {
        LogitReportDetail ReportDetail { get; }
        double StepValue { get; }
        int MaxIterations { get; }
        double ConvergenceLimit { get; }
        bool UseRespondentWeights { get; }
        bool EstimateNoneIfPresent { get; }
        IEnumerable<Constraint> Constraints { get; }
    }
}
