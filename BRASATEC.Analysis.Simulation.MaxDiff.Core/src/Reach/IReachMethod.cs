#nullable enable
namespace BRASATEC.Analysis.Simulation.MaxDiff.Core.Reach
{
    using System.Collections.Generic;

    /// <summary>
    /// Turns one respondent's item utilities into a reach value for any portfolio of item indices.
    /// </summary>
    internal interface IReachMethod
    {
        /// <summary>
        /// Gets a value indicating whether this instance supports frequency.
        /// </summary>
        bool SupportsFrequency { get; }

        /// <summary>
        /// Called once for each respondent, which can be used for preprocessing.
        /// </summary>
        void AddRespondent(string respondentId, IList<double> utilities);

        /// <summary>
        /// Gets the reach.
        /// </summary>
        /// <param name="id">The respondent id.</param>
        /// <param name="portfolio">The item portfolio.</param>
        (double Reach, double? Frequency) GetReach(string id, IList<int> portfolio);
    }
}
