using System.Threading;
using System.Threading.Tasks;

namespace BRASATEC.Desktop.Data.Lighthouse.Publishing.Api
{
    /// <summary>
    /// Polls the status of a hosted survey and toggles whether the live instance accepts responses.
    /// </summary>
    public interface IHostedSurveyStatusService
    {
        Task<HostedSurveyStatus> GetStatusAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// Passing true stops the live survey accepting responses. Passing false reopens it.
        /// </summary>
        Task SetClosedAsync(bool closed, CancellationToken cancellationToken = default);
    }
}
