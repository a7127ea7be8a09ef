using System.Collections.Generic;
using System.Threading;

namespace BRASATEC.Analysis.Simulation.Conjoint.Abstractions
{
    /// <summary>
    /// Turns each respondent's option totals into shares. The simulator calls Initialize once per
    /// run, AdjustShares once per respondent (possibly from several threads at once) and
    /// FinalProcessing once after all respondents were added to the segment buckets.
    /// </summary>
    public interface ISimulationMethod
    {
        SimulationMethod Type { get; }

        bool AllowsExtrapolation();

        bool AllowsExponent();

        /// <summary>
        /// options: the option values (one row per option); codedOptions: the coded rows the
        /// utilities are multiplied with, the none row last when included.
        /// </summary>
        void Initialize(double[][] options, double[][] codedOptions, int respondentCount, double exponent, bool individualResults);

        /// <summary>
        /// Replaces the respondent's option totals (one per coded row) with the respondent's shares.
        /// </summary>
        void AdjustShares(string respondentId, double weight, ref double[] shares, CancellationToken cancellationToken);

        void FinalProcessing(ref SimulationShareInfo[] buckets, ref Dictionary<string, object> info);
    }
}
