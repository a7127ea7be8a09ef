using System.Threading;
using System.Threading.Tasks;

namespace BRASATEC.Analysis.Weighting
{
    /// <summary>
    /// No weighting: every respondent weighs 1.
    /// </summary>
    public class DefaultRespondentWeightingProvider : IRespondentWeightingProvider
    {
        /// <summary>
        /// Never null and independent of the ID, so unknown respondents also weigh 1.
        /// </summary>
        public Task<double?> GetWeightAsync(string respondentId, CancellationToken cancellationToken = default)
        {
            return Task.FromResult<double?>(1.0);
        }
    }
}
