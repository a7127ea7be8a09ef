using BRASATEC.Analysis.LegacyHb;

namespace BRASATEC.Analysis.MaxDiff.LegacyHb
{
    /// <summary>
    /// Interface with all legacy HB estimation parameters.
    /// 
    /// BurnInIterations: number of burn-in iterations not saved to final
    /// draws file.
    /// 
    /// NumDrawsToSave: The number of draws to save.
    /// 
    /// SkipDraws: Skip factor for the number of draws.
    /// 
    /// SkipGraph : Skip factor for graphing the number of draws.
    /// 
    /// PriorDegreesOfFreedom: Degrees of freedom for the prior estimate.
    /// 
    /// PriorVariance: Estimated variance.
    /// 
    /// TargetAcceptance: Targeted acceptance rate for the acceptance
    /// algorithm.
    /// 
    /// RandomSeed: Seed for random number generation.
    /// </summary>
    public interface IMaxDiffHbSettings
    {
        int BurnInIterations { get; }
        int NumDrawsToSave { get; }
        int SkipDraws { get; }
        /// <summary>
        /// SkipGraph sets how often draws are plotted, separately from SkipDraws, which sets how
        /// often they are saved.
        /// </summary>
        int SkipGraph { get; }

        /// <summary>
        /// Constraints is a jagged array, so each row may differ in length.
        /// </summary>
        int[][] Constraints { get; }
        int PriorDegreesOfFreedom { get; }
        double PriorVariance { get; }
        double TargetAcceptance { get; }
        /// <summary>
        /// A fixed seed gives repeatable draws for the same data and settings.
        /// </summary>
        int RandomSeed { get; }
        GraphData GraphData { get; }

        // Added for legacy BRASATEC file format output support.
        bool UseCovariates { get; }
        /// <summary>
        /// Covariates is listed apart from the UseCovariates flag, so the two values are not tied
        /// together by this interface.
        /// </summary>
        string[] Covariates { get; }
    }
}
