using System.Threading;
using System.Threading.Tasks;

namespace BRASATEC.Desktop.Data.Lighthouse.Publishing.HostedSurveys
{
    /// <summary>
    /// Obtains credentials for the hosted surveys REST API.
    /// </summary>
    public interface IHostedSurveysCredentialProvider
    {
        /// <returns>The OAuth access token, or <c>null</c> if the user is not signed in.</returns>
        Task<string?> GetAccessTokenAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// The signed-in user's contact id, or <c>null</c> if it is not known.
        /// </summary>
        string? ContactId { get; }
    }
}
