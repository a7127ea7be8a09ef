using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BRASATEC.Analysis.Utilities.Abstractions
{
    /// <summary>
    /// Runs are keyed by label, and every operation after adding a run names it by that label.
    /// Adding, removing and fetching are asynchronous and cancellable because a run may hold many
    /// respondents. SelectedUtilityRun holds a label rather than a provider, so it refers to one of
    /// RunLabels.
    /// </summary>
    public interface IConjointUtilityRunManager
    {
        /// <summary>
        /// Get the current number of runs.
        /// </summary>
        int RunCount { get; }

        /// <summary>
        /// Get an enumeration of the run labels.
        /// </summary>
        IEnumerable<string> RunLabels { get; }

        /// <summary>
        /// Add a run.
        /// </summary>
        /// <param name="label">The run label.</param>
        /// <param name="provider">Run data.</param>
        /// <param name="cancellationToken">Enables cancelling the long running function.</param>
        Task AddRunAsync(string label, IConjointUtilityProvider provider, CancellationToken cancellationToken);

        /// <summary>
        /// Remove a run.
        /// </summary>
        /// <param name="label">The run label.</param>
        /// <param name="cancellationToken">Enables cancelling the long running function.</param>
        Task RemoveRunAsync(string label, CancellationToken cancellationToken);

        /// <summary>
        /// Get a run.
        /// </summary>
        /// <param name="label">The run label.</param>
        /// <param name="cancellationToken">Enables cancelling the long running function.</param>
        Task<IConjointUtilityProvider> GetRunAsync(string label, CancellationToken cancellationToken);

        /// <summary>
        /// Get or set the selected utility run label.
        /// </summary>
        string SelectedUtilityRun { get; set; }
    }
}
