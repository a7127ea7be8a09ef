using System.Collections.Generic;

namespace BRASATEC.Analysis.Simulation.MaxDiff.Abstractions
{
    /// <summary>
    /// Describes a specific TURF simulation run
    /// </summary>
    public interface IMaxDiffTurfRunResult
    {
        /// <summary>
        /// The label of the simulation run
        /// </summary>
        string Label { get; }

        /// <summary>
        /// The number of respondents factored into the simulations
        /// </summary>
        int RespondentCount { get; }
        
        /// <summary>
        /// The sum of the weights associated with the simulation run
        /// </summary>
        double SumWeights { get; }

        /// <summary>
        /// The effective sample size of the weights (if weights were applied)
        /// </summary>
        double EffectiveSampleSize { get; }

        /// <summary>
        /// The portfolios resulting from the simulation run
        /// </summary>
        IList<MaxDiffTurfPortfolio> Portfolios { get; }

        /// <summary>
        /// The stepwise report information 
        /// </summary>
        IList<MaxDiffTurfStepwiseReportRow> StepwiseReport { get; }
    }
}
