using System.Threading;
using System.Threading.Tasks;

namespace BRASATEC.Analysis.Weighting
{
    /// <summary>
    /// The weights stored with the utility run's records. Callers that see this provider take each
    /// respondent's weight from the utility record, so the provider itself has none to give.
    /// </summary>
    public class UtilityRunRespondentWeighting : IRespondentWeightingProvider
    {
        public Task<double?> GetWeightAsync(string respondentId, CancellationToken cancellationToken = default)
        {
            return Task.FromResult<double?>(null);
        }
    }
}
