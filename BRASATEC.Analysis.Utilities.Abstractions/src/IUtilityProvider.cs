using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BRASATEC.Analysis.Utilities.Abstractions
{
    /// <summary>
    /// One score vector per respondent, fetched by id. Callers list ids first and then request each
    /// record, so an id should come from GetRespondentIdsAsync. UtilityCount gives the expected
    /// length of the Utilities array.
    /// </summary>
    public interface IUtilityProvider
    {
        /// <summary>
        /// Get the utility type.<see cref="UtilityType"/>
        /// </summary>
        UtilityType UtilityType { get; }

        /// <summary>
        /// Get the current number of respondents.
        /// </summary>
        int RespondentCount { get; }

        /// <summary>
        /// Get the current number of utilities.
        /// </summary>
        int UtilityCount { get; }

        /// <summary>
        /// Get an enumeration of respondent ids.
        /// </summary>
        /// <param name="cancellationToken">Enables cancelling the long running function.</param>
        Task<IEnumerable<string>> GetRespondentIdsAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Get the utilities for a respondent.
        /// </summary>
        /// <param name="id">The respondent id.</param>
        /// <param name="cancellationToken">Enables cancelling the long running function.</param>
        Task<UtilityRecord> GetUtilitiesAsync(string id, CancellationToken cancellationToken);
    }
}
