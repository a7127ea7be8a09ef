using BRASATEC.Desktop.ApiProvider.AdminModule;
using BRASATEC.Desktop.ApiProvider.AdminModule.Models;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Publishing;
using BRASATEC.Desktop.Data.Lighthouse.Publishing.Api;
using BRASATEC.Desktop.Data.Lighthouse.Publishing.HostedSurveys;
using BRASATEC.Desktop.Data.Lighthouse.Publishing.HostedSurveys.Models;
using BRASATEC.Desktop.LocalServer.LighthouseStudio;
using BRASATEC.Desktop.LocalServer.Perl.RestHandler;
using BRASATEC.ZaldeVia.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// The current Sawtooth Hosted survey's Admin Module.
    /// The cgi-bin URL and the study name are looked up on demand,
    /// and kept only for later calls from the same (short-lived) consumer.
    /// </summary>
    public class SawtoothHostedAdminModule
    {
        /// <summary>
        /// Built once per hosted survey by the status service, which drops and rebuilds it when the
        /// resolved survey id changes, so the cached cgi-bin URL and study name never outlive their
        /// survey.
        /// </summary>
        private readonly ILighthouseProject _project;
        private readonly string _adminModuleUrl;
        private string _cgiBinUrl;
        private string _studyName;

        /// <param name="adminModuleUrl">The resolved Admin Module URL of the current hosted survey.</param>
        public SawtoothHostedAdminModule(ILighthouseProject project, string adminModuleUrl)
        {
            _project = project ?? throw new ArgumentNullException(nameof(project));
            if (string.IsNullOrWhiteSpace(adminModuleUrl))
            {
                throw new ArgumentException("An admin module URL is required.", nameof(adminModuleUrl));
            }
            _adminModuleUrl = adminModuleUrl;
        }

        public virtual async Task<HostedSurveyStatus> GetStatusAsync(CancellationToken cancellationToken = default)
        {
            // A fresh provider per call; CreateProvider resolves the cgi-bin URL first, which also
            // fills _studyName before the provider reads it.
            using var provider = CreateProvider();
            GetStatusResponseModel status;
            try
            {
                status = await provider.GetStatus(cancellationToken).ConfigureAwait(false);
            }
            catch (HostedSurveyStatusException)
            {
                // Our own status exceptions already carry a user-facing message (for example from
                // ResolveCgiBinUrl), so they pass through unwrapped.
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure, including network errors from the provider, becomes one
                // user-facing message with the cause kept as the inner exception.
                throw new HostedSurveyStatusException(
                    "Survey information couldn't be accessed: the survey's Admin Module didn't respond. Please try again in a moment.",
                    ex);
            }

            return new HostedSurveyStatus
            {
                Completes = status.Completes,
                Incompletes = status.Incompletes,
                Disqualifieds = status.Disqualifieds,
                IsOpen = status.IsOpen,
                IsPaused = status.IsPaused,
                Quotas = (status.Quotas ?? new QuotaCellStatusModel[0])
                    .Select(quota => new HostedSurveyQuota
                    {
                        Name = quota.Name,
                        CellName = quota.CellName,
                        Count = quota.Count,
                        Limit = quota.Limit
                    })
                    .ToList()
            };
        }

        public virtual async Task SetClosedAsync(bool closed, CancellationToken cancellationToken = default)
        {
            using var provider = CreateProvider();
            try
            {
                await provider.SetSurveyClosed(closed, cancellationToken).ConfigureAwait(false);
            }
            catch (HostedSurveyStatusException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Same wrapping as GetStatusAsync; the message names the requested action,
                // "closed" or "opened".
                throw new HostedSurveyStatusException(
                    $"The survey couldn't be {(closed ? "closed" : "opened")}. Please try again in a moment.",
                    ex);
            }
        }

        /// <summary>
        /// Wires up an Admin Module API provider for the current hosted survey.
        /// </summary>
        private IAdminModuleApiProvider CreateProvider()
        {
            // Must run before _studyName is read on the next line: the study name is only set as a
            // side effect of resolving the URL.
            var cgiBinUrl = ResolveCgiBinUrl();
            var credentials = _project.ServerSettings.AdminUser;
            return new AdminModuleApiProvider(new RestHandler(), _studyName, cgiBinUrl, credentials.UserName, credentials.Password);
        }

        /// <summary>
        /// Follows the Admin Module URL's redirect to find the current survey's cgi-bin directory and study name.
        /// </summary>
        private string ResolveCgiBinUrl()
        {
            // The redirect page is fetched only on the first call; later calls reuse the cached
            // URL and the study name set with it.
            if (_cgiBinUrl != null)
            {
                return _cgiBinUrl;
            }

            if (!_project.GetWebPage(_adminModuleUrl, "GET", null, out var html, out _, out _, null, CancellationToken.None))
            {
                throw new HostedSurveyStatusException(
                    "Survey information couldn't be accessed: the survey's Admin Module couldn't be reached. The survey may still be deploying.");
            }

            // Group 1 is the redirect target up to its query string, group 3 the study name,
            // whether or not the parameter carries the "hid_" prefix.
            var extractUrlRegex = new Regex(
                "http-equiv=\"refresh\" content=\"0;url=([^?]+).*?(hid_)?studyname=([^&\"]+).*?\"",
                RegexOptions.Singleline | RegexOptions.IgnoreCase);
            var directoryRegex = new Regex("(.*)/.*$");

            // A null page body is matched as empty text, so it ends in the "couldn't be located"
            // error rather than an exception.
            var redirectMatch = extractUrlRegex.Match(html ?? string.Empty);
            if (!redirectMatch.Success)
            {
                throw new HostedSurveyStatusException(
                    "Survey information couldn't be accessed: the survey's Admin Module couldn't be located. The survey may still be deploying.");
            }

            var redirectUrl = directoryRegex.Match(_adminModuleUrl).Groups[1].Value + "/" + redirectMatch.Groups[1].Value;
            _cgiBinUrl = directoryRegex.Match(redirectUrl).Groups[1].Value;

            var studyName = Uri.UnescapeDataString(redirectMatch.Groups[3].Value ?? string.Empty);
            // An empty or blank study name in the redirect falls back to the project label.
            _studyName = string.IsNullOrWhiteSpace(studyName) ? _project.GetProjectLabel() : studyName;

            return _cgiBinUrl;
        }
    }

    /// <summary>
    /// Live hosted-survey information for the project's current Sawtooth Hosted survey, looked up via the API
    /// and its Admin Module on demand. The hosted survey is resolved again on every call, so a redeploy
    /// (which gives the project a new hosted survey id) is picked up seamlessly.
    /// </summary>
    public class SawtoothHostedSurveyStatusService : IHostedSurveyStatusService
    {
        private readonly ILighthouseProject _project;
        private readonly IHostedSurveysApiClient _client;
        /// <summary>
        /// Matched against each hosted survey's LighthouseProjectId to pick this project's survey.
        /// </summary>
        private readonly Guid _lighthouseProjectId;
        private SawtoothHostedAdminModule _adminModule;
        /// <summary>
        /// Guid.Empty until the first resolve, so the first real id always counts as a change.
        /// </summary>
        private Guid _hostedSurveyId;

        public SawtoothHostedSurveyStatusService(ILighthouseProject project, IHostedSurveysApiClient client, Guid lighthouseProjectId)
        {
            _project = project ?? throw new ArgumentNullException(nameof(project));
            _client = client ?? throw new ArgumentNullException(nameof(client));
            _lighthouseProjectId = lighthouseProjectId;
        }

        /// <summary>
        /// Convenience: a service over the user's signed-in Sawtooth Hosted session, or null where hosted-survey
        /// info can't be served at all (no usable project id).
        /// </summary>
        public static SawtoothHostedSurveyStatusService Create(ILighthouseProject project)
        {
            if (!CanServe(project))
            {
                return null;
            }
            // CanServe has already checked that ProjectId parses, so Guid.Parse cannot throw here.
            return new SawtoothHostedSurveyStatusService(project, HostedSurveysApiClientFactory.Create(), Guid.Parse(project.ProjectId));
        }

        /// <summary>Whether this project could have live hosted-survey info. Cheap; no network, no credentials needed.</summary>
        public static bool CanServe(ILighthouseProject project)
        {
            // An empty Guid is refused as well as an unparsable one, since no hosted survey can be
            // matched to it.
            return project != null && Guid.TryParse(project.ProjectId, out var projectId) && projectId != Guid.Empty;
        }

        public async Task<HostedSurveyStatus> GetStatusAsync(CancellationToken cancellationToken = default)
        {
            var hostedSurveyId = await ResolveHostedSurveyIdAsync(cancellationToken).ConfigureAwait(false);

            var status = await AdminModuleFor(hostedSurveyId).GetStatusAsync(cancellationToken).ConfigureAwait(false);
            // The respondent URL is set here because the Admin Module response doesn't carry it.
            status.SurveyUrl = HostedSurveyUrls.RespondentUrl(hostedSurveyId);
            return status;
        }

        public async Task SetClosedAsync(bool closed, CancellationToken cancellationToken = default)
        {
            var hostedSurveyId = await ResolveHostedSurveyIdAsync(cancellationToken).ConfigureAwait(false);
            await AdminModuleFor(hostedSurveyId).SetClosedAsync(closed, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// The signed-in user's not-deleted hosted survey for this Lighthouse project, a deployed one first.
        /// Re-resolved on every call so a redeploy is followed without a fresh install.
        /// The Admin Module target is rebuilt when the resolved hosted survey id changes.
        /// </summary>
        private async Task<Guid> ResolveHostedSurveyIdAsync(CancellationToken cancellationToken)
        {
            HostedSurveyListModel surveys;
            try
            {
                surveys = await _client.GetAllAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (HostedSurveysApiException ex)
            {
                // API failures are rewrapped with their own message so callers only need to handle
                // HostedSurveyStatusException.
                throw new HostedSurveyStatusException(ex.Message, ex);
            }

            // Owned and collaborated surveys are searched together. Deleted ones are skipped, and
            // a Deployed survey sorts first; among the rest the list order decides.
            var candidate = (surveys?.OwnedSurveys ?? new List<HostedSurveyListItemModel>())
                .Concat(surveys?.CollaboratedSurveys ?? new List<HostedSurveyListItemModel>())
                .Where(survey => survey.LighthouseProjectId == _lighthouseProjectId)
                .Where(survey => survey.Status != HostedSurveyDeploymentStatus.PendingDeletion)
                .OrderByDescending(survey => survey.Status == HostedSurveyDeploymentStatus.Live)
                .FirstOrDefault();

            if (candidate is null)
            {
                throw new HostedSurveyStatusException(
                    "This project has no survey on Sawtooth Hosting. Publish it, or refresh if you have just deleted one.");
            }

            // A new id, for example after a redeploy, drops the cached Admin Module, whose cgi-bin
            // URL and study name belong to the old survey.
            if (_hostedSurveyId != candidate.Id)
            {
                _hostedSurveyId = candidate.Id;
                _adminModule = null;
            }

            return _hostedSurveyId;
        }

        /// <summary>
        /// The Admin Module service for the given hosted survey, rebuilt only when the resolved hosted survey changes.
        /// </summary>
        private SawtoothHostedAdminModule AdminModuleFor(Guid hostedSurveyId)
        {
            return _adminModule ??= new SawtoothHostedAdminModule(_project, HostedSurveyUrls.AdminModuleUrl(hostedSurveyId));
        }
    }
}
