using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BRASATEC.Analysis.Utilities.Abstractions
{
    /// <summary>
    /// Unlike IUtilityProvider, each respondent has DrawCount score vectors, read one at a time by
    /// index. UtilityCount is the length of each record's Utilities array, and RespondentCount
    /// matches the ids returned. Reading every respondent and every draw takes respondents times
    /// draws calls, for example 500 times 5000, or 2.5 million.
    /// </summary>
    public interface IUtilityDrawsProvider
    {
        /// <summary>
        /// Get the utility type.
        /// </summary>
        UtilityType UtilityType { get; }

        /// <summary>
        /// Get the current number of respondents.
        /// </summary>
        int RespondentCount { get; }

        /// <summary>
        /// Get the current number of draws.
        /// </summary>
        int DrawCount { get; }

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
        /// Get a draw for a respondent.
        /// </summary>
        /// <param name="id">The respondent Id.</param>
        /// <param name="draw">The draw.</param>
        /// <param name="cancellationToken">Enables cancelling the long running function.</param>
        Task<UtilityRecord> GetDrawAsync(string id, int draw, CancellationToken cancellationToken);
    }
}
