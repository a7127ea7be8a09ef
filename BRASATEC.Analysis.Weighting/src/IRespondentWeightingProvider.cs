using System.Threading;
using System.Threading.Tasks;

namespace BRASATEC.Analysis.Weighting
{
    /// <summary>
    /// Gives each respondent's weight.
    /// </summary>
    public interface IRespondentWeightingProvider
    {
        /// <summary>
        /// The respondent's weight, or null when the respondent has none.
        /// </summary>
        Task<double?> GetWeightAsync(string respondentId, CancellationToken cancellationToken = default);
    }
}
