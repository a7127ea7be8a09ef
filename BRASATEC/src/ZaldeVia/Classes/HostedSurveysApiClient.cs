using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Desktop.Data.Lighthouse.Publishing.HostedSurveys;
using BRASATEC.Desktop.Data.Lighthouse.Publishing.HostedSurveys.Models;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Plain stand-in for the client of the hosted surveys service. That service is the maker's web
    /// hosting server, which cannot be had here, so this client sends nothing to any address: every
    /// call fails as a call to an unreachable host does, with a
    /// <see cref="HostedSurveysApiErrorKind.Network"/> <see cref="HostedSurveysApiException"/>, which
    /// the Publishing Manager reports to the user like any other refused or failed call.
    /// </summary>
    public class HostedSurveysApiClient : IHostedSurveysApiClient
    {
        private readonly Uri _baseAddress;
        private readonly IHostedSurveysCredentialProvider _credentials;

        public HostedSurveysApiClient(Uri baseAddress, IHostedSurveysCredentialProvider credentials)
        {
            _baseAddress = baseAddress ?? throw new ArgumentNullException(nameof(baseAddress));
            _credentials = credentials ?? throw new ArgumentNullException(nameof(credentials));
        }

        public string ContactId => _credentials.ContactId;

        public Task<HostedSurveyModel> CreateAsync(CreateHostedSurveyRequestModel request, CancellationToken cancellationToken = default)
            => Task.FromException<HostedSurveyModel>(Unreachable());

        public Task<HostedSurveyListModel> GetAllAsync(CancellationToken cancellationToken = default)
            => Task.FromException<HostedSurveyListModel>(Unreachable());

        public Task<HostedSurveyModel> GetAsync(Guid hostedSurveyId, CancellationToken cancellationToken = default)
            => Task.FromException<HostedSurveyModel>(Unreachable());

        public Task EditAsync(Guid hostedSurveyId, EditHostedSurveyRequestModel request, CancellationToken cancellationToken = default)
            => Task.FromException(Unreachable());

        public Task DeleteAsync(Guid hostedSurveyId, CancellationToken cancellationToken = default)
            => Task.FromException(Unreachable());

        public Task<HostedSurveyCollaboratorsModel> GetCollaboratorsAsync(Guid hostedSurveyId, CancellationToken cancellationToken = default)
            => Task.FromException<HostedSurveyCollaboratorsModel>(Unreachable());

        public Task<AddCollaboratorsResultModel> AddCollaboratorsAsync(Guid hostedSurveyId, AddCollaboratorsRequestModel request, CancellationToken cancellationToken = default)
            => Task.FromException<AddCollaboratorsResultModel>(Unreachable());

        public Task<RemoveCollaboratorsResultModel> RemoveCollaboratorsAsync(Guid hostedSurveyId, RemoveCollaboratorsRequestModel request, CancellationToken cancellationToken = default)
            => Task.FromException<RemoveCollaboratorsResultModel>(Unreachable());

        public Task UploadAsync(Guid hostedSurveyId, Stream archive, string fileName, CancellationToken cancellationToken = default)
            => Task.FromException(Unreachable());

        /// <summary>
        /// The failure of a call whose host cannot be reached: the network kind, with the cause kept
        /// as the inner exception.
        /// </summary>
        private HostedSurveysApiException Unreachable()
        {
            return new HostedSurveysApiException(HostedSurveysApiErrorKind.Network,
                "The hosting service couldn't be reached. Check the internet connection and try again.",
                null,
                new HttpRequestException($"The hosting service at {_baseAddress} could not be reached."));
        }
    }
}
