/*
 * Exposes read-only options for an analysis run: a parallelism limit, whether and how to bootstrap
 * (sample count, random seed, confidence interval), and whether correlations and eigen data are
 * reported.
 */
using BRASATEC.Analysis.Mathematics.Abstractions;

namespace BRASATEC.Analysis.KeyDriver.Abstractions
{
    public interface IKeyDriverAnalysisSettings
    {
        int MaxDegreeOfParallelism { get; }

        bool UseBootstrapSampling { get; }
        int BootstrapSampleCount { get; }
        int BootstrapRandomSeed { get; }
        ConfidenceIntervalPercentage BootstrapConfidenceInterval { get; }

        bool ReportCorrelations { get; }
        bool ReportEigens { get; }
    }
}
