using System.Collections.Generic;

namespace BRASATEC.Analysis.MaxDiff.LegacyHb.Abstractions
{
    /// <summary>
    /// Read-only estimation settings. Every skip value counts iterations between retained or
    /// graphed items, and a negative NumDrawsToSave means draws are saved until convergence rather
    /// than up to a fixed count. When UseCovariates is true, the order of Covariates sets the order
    /// in which covariate parameters are estimated, so reordering the names changes which parameter
    /// belongs to which covariate. RandomSeed makes runs repeatable.
    /// </summary>
    public interface IMaxDiffHbSettings
    {
        /// <summary>
        /// Number of iterations to burn-in that are not to be retained.
        /// </summary>
        int BurnInIterations { get; }

        /// <summary>
        /// Minimum number of draws to be retained. If &lt; 0 then draws
        /// are saved until convergence.
        /// </summary>
        int NumDrawsToSave { get; }

        /// <summary>
        /// Number of iterations to run between each saved draw.
        /// </summary>
        int SkipDraws { get; }

        /// <summary>
        /// Iterations to skip between each graphed point
        /// </summary>
        int SkipGraph { get; }

        /// <summary>
        /// 'w' constraints where w is big is more important
        /// </summary>
        int[][] Constraints { get; }

        /// <summary>
        /// Prior degrees of freedom on hyper parameters
        /// </summary>
        int PriorDegreesOfFreedom { get; }

        /// <summary>
        /// Prior variance on hyper parameters
        /// </summary>
        double PriorVariance { get; }

        /// <summary>
        /// Target acceptance rate for metropolis step
        /// </summary>
        double TargetAcceptance { get; }

        /// <summary>
        /// Sets the W random number to this seed
        /// </summary>
        int RandomSeed { get; }

        /// <summary>
        /// If true then estimates covariate parameters.
        /// </summary>
        bool UseCovariates { get; }

        /// <summary>
        /// List of names of covariates, in the order to be used in estimation.
        /// </summary>
        string[] Covariates { get; }

    }
}
