using System.Collections.Generic;

namespace BRASATEC.Analysis.ACBC
{
    /// <summary>
    /// Settings of an aggregate logit estimation of ACBC data.
    /// </summary>
    public interface ILogitSettings
    {
        LogitReportDetail ReportDetail { get; }
        double StepValue { get; }
        int MaxIterations { get; }
        double ConvergenceLimit { get; }
        IEnumerable<Constraint> Constraints { get; }
    }
}
