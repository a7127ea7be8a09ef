using System.Collections.Generic;
using BRASATEC.Analysis.Acbc.Constraints;

namespace BRASATEC.Analysis.Acbc.LatentClass.Abstractions
{
    /// <summary>
    /// Read-only estimation options; nothing here checks that MaxIterations is positive or that
    /// StepValue and ConvergenceLimit are sensible.
    /// </summary>
    public interface IAcbcLogitSettings
    {
        /// <summary>
        /// What type of values the EstimateACBC function should return.
        /// </summary>
        AcbcLogitReportDetail ReportDetail { get; }

        /// <summary>
        /// The precision of each iteration of the PrefEstimationLoop.
        /// </summary>
        double StepValue { get; }

        /// <summary>
        /// The maximum number of iterations to allow.
        /// </summary>
        int MaxIterations { get; }

        /// <summary>
        /// The largest change in log-likelihood required to halt the PrefEstimationLoop.
        /// </summary>
        double ConvergenceLimit { get; }

        /// <summary>
        /// Constraints to apply during estimation; an empty sequence means none.
        /// </summary>
        IEnumerable<AcbcConstraint> Constraints { get; }
    }
}
