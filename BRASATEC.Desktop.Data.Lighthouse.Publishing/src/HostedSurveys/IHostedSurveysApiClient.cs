using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

using BRASATEC.Desktop.Data.Lighthouse.Publishing.HostedSurveys.Models;

namespace BRASATEC.Desktop.Data.Lighthouse.Publishing.HostedSurveys
{
    /// <summary>
    /// Client for the hosted surveys service API.
    /// </summary>
    public interface IHostedSurveysApiClient
    {
        /// <summary>
        /// Gets the signed-in user's contact id.
        /// </summary>
        string ContactId { get; }

        /// <summary>
        /// Creates a hosted survey, ready for its archive to be uploaded.
        /// </summary>
        Task<HostedSurveyModel> CreateAsync(CreateHostedSurveyRequestModel request, CancellationToken cancellationToken = default);

        /// <summary>Lists the hosted surveys accessible to the current user.</summary>
        Task<HostedSurveyListModel> GetAllAsync(CancellationToken cancellationToken = default);

        /// <summary>Gets the metadata for a single hosted survey.</summary>
        Task<HostedSurveyModel> GetAsync(Guid hostedSurveyId, CancellationToken cancellationToken = default);

        /// <summary>Updates the hosted survey metadata.</summary>
        Task EditAsync(Guid hostedSurveyId, EditHostedSurveyRequestModel request, CancellationToken cancellationToken = default);

        /// <summary>
        /// Deletes a hosted survey.
        /// </summary>
        Task DeleteAsync(Guid hostedSurveyId, CancellationToken cancellationToken = default);

        /// <summary>Gets the collaborators invited to a hosted survey.</summary>
        Task<HostedSurveyCollaboratorsModel> GetCollaboratorsAsync(Guid hostedSurveyId, CancellationToken cancellationToken = default);

        /// <summary>Invites a batch of collaborator email addresses to a hosted survey.</summary>
        Task<AddCollaboratorsResultModel> AddCollaboratorsAsync(Guid hostedSurveyId, AddCollaboratorsRequestModel request, CancellationToken cancellationToken = default);

        /// <summary>Removes a batch of collaborators from a hosted survey.</summary>
        Task<RemoveCollaboratorsResultModel> RemoveCollaboratorsAsync(Guid hostedSurveyId, RemoveCollaboratorsRequestModel request, CancellationToken cancellationToken = default);

        /// <summary>Uploads the archive for a hosted survey.</summary>
        Task UploadAsync(Guid hostedSurveyId, Stream archive, string fileName, CancellationToken cancellationToken = default);
    }
}
