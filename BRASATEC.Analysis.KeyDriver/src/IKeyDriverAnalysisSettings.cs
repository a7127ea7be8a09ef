namespace BRASATEC.Analysis.KeyDriver
{
    using BRASATEC.Analysis.Mathematics;

    /// <summary>
    /// BootstrapSampleCount and BootstrapRandomSeed only matter when UseBootstrapSampling is true.
    /// When sampling is not used, the successful-sample percentage in the result is reported as
    /// 100%.
    /// </summary>
    public interface IKeyDriverAnalysisSettings
    {
        /// <summary>
        /// Gets the maximum degree of parallelism to use in multithreaded processing.
        /// </summary>
        int MaxDegreeOfParallelism { get; }

        /// <summary>
        /// Gets a value indicating whether to use bootstrap sampling.
        /// </summary>
        bool UseBootstrapSampling { get; }

        /// <summary>
        /// Gets the number of sample sets to generate if bootstrap sampling is used.
        /// </summary>
        int BootstrapSampleCount { get; }

        /// <summary>
        /// Gets an initial random seed for bootstrap sampling.
        /// </summary>
        int BootstrapRandomSeed { get; }

        /// <summary>
        /// Gets the confidence interval percentage to use to compute standard errors.
        /// </summary>
        ConfidenceIntervalPercentage BootstrapConfidenceInterval { get; }

        /// <summary>
        /// Gets a value indicating whether to report correlations.
        /// </summary>
        bool ReportCorrelations { get; }

        /// <summary>
        /// Gets a value indicating whether to report eigens (partial principle component analysis results.)
        /// </summary>
        bool ReportEigens { get; }
    }
}
