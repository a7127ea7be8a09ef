using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Threading;
using LighthouseStudio.Core.WPF.Views;
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Publishing.Api;
using BRASATEC.Desktop.Data.Lighthouse.Publishing.HostedSurveys;
using BRASATEC.Desktop.Data.Lighthouse.Publishing.HostedSurveys.Models;
using BRASATEC.Shared.UniqueLabelManager;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;

namespace BRASATEC.LighthouseStudio.Core.ViewModels
{
    /// <summary>
    /// Drives the Sawtooth Hosting tab of the project publishing manager: the cards for the hosted
    /// surveys, the actions available on them, and the polling that keeps what they show current.
    /// </summary>
    public class SawtoothHostingSectionViewModel : BindableBase, IPublishingManagerSection, IHostedSurveyActions
    {
        private readonly ILighthouseProject _lighthouseProject;
        private readonly PublishingOptionsSectionViewModel _options;
        private readonly IHostedSurveysApiClient _client;
        private readonly IHostedSurveyPackager _packager;
        private readonly Func<Guid, SawtoothHostedAdminModule> _adminModuleFactory;
        private readonly Dictionary<Guid, SawtoothHostedAdminModule> _adminModules = new Dictionary<Guid, SawtoothHostedAdminModule>();
        private readonly Guid _currentProjectId;
        private readonly DispatcherTimer _pollTimer;
        private readonly SemaphoreSlim _refreshGate = new SemaphoreSlim(1, 1);

        private HostedSurveyViewModel _currentProjectSurvey;
        private bool _isBusy;
        private string _statusMessage;
        private CancellationTokenSource _shutdown = new CancellationTokenSource();
        private string _otherProjectsFilter = string.Empty;

        public SawtoothHostingSectionViewModel(ILighthouseProject lighthouseProject = null,
            PublishingOptionsSectionViewModel options = null,
            IHostedSurveysApiClient client = null,
            IHostedSurveyPackager packager = null,
            Func<Guid, SawtoothHostedAdminModule> adminModuleFactory = null)
        {
            _lighthouseProject = lighthouseProject;
            _options = options ?? new PublishingOptionsSectionViewModel();
            _client = client ?? HostedSurveysApiClientFactory.Create();
            _packager = packager ?? new HostedSurveyPackager();
            // The default factory captures the project field, which may be null. The project is
            // checked before the factory is used in EnrichAsync and TogglePausedAsync.
            _adminModuleFactory = adminModuleFactory ?? new Func<Guid, SawtoothHostedAdminModule>(hostedSurveyId => new SawtoothHostedAdminModule(
                _lighthouseProject, HostedSurveyUrls.AdminModuleUrl(hostedSurveyId)));

            // A missing or unparsable project id becomes Guid.Empty, and BelongsToOpenProject
            // treats that as matching nothing, so every survey lands in the "other projects"
            // section.
            _currentProjectId = Guid.TryParse(lighthouseProject?.ProjectId ?? string.Empty, out var projectId)
                ? projectId
                : Guid.Empty;

            ThisProjectSurveys = new System.Collections.ObjectModel.ObservableCollection<HostedSurveyViewModel>();
            OtherProjectSurveys = new System.Collections.ObjectModel.ObservableCollection<HostedSurveyViewModel>();

            OtherProjectSurveysView = CollectionViewSource.GetDefaultView(OtherProjectSurveys);
            OtherProjectSurveysView.Filter = MatchesOtherProjectsFilter;

            // One click publish is recomputed whenever the busy flag or the current project's
            // survey changes, so the button follows the state instead of being polled for it.
            OneClickPublishCommand = new DelegateCommand(OneClickPublish, () => CanOneClickPublish)
                .ObservesProperty(() => CanOneClickPublish);

            PublishingWizardCommand = new DelegateCommand(PublishingWizard, () => !IsBusy)
                .ObservesProperty(() => IsBusy);

            RefreshCommand = new DelegateCommand(() => RefreshAsync(), () => !IsBusy)
                .ObservesProperty(() => IsBusy);

            _pollTimer = new DispatcherTimer();
            _pollTimer.Tick += OnPollTick;

            _options.PropertyChanged += OnOptionsChanged;
        }

        public string Title => "Sawtooth Hosting";

        /// <summary>
        /// Brings the cards up to date and starts the polling loop.
        /// </summary>
        public async Task InitializeAsync()
        {
            await RefreshAsync().ConfigureAwait(true);

            ApplyPollingInterval();
            _pollTimer.Start();
        }

        /// <summary>
        /// Stops polling, detaches from the options and cancels any request still in flight.
        /// </summary>
        public void Shutdown()
        {
            _pollTimer.Stop();
            _pollTimer.Tick -= OnPollTick;
            _options.PropertyChanged -= OnOptionsChanged;

            // Cancelling before the field is nulled lets in-flight requests observe the
            // cancellation through the tokens they already hold. Later calls see null and return
            // without doing anything.
            _shutdown.Cancel();
            _shutdown.Dispose();
            _shutdown = null;
        }

        /// <summary>
        /// How long to wait between refreshes. While a deployment is in progress the manager polls
        /// at the faster creation interval; otherwise it uses the slower completes interval.
        /// </summary>
        public TimeSpan PollingInterval => HasDeploymentInProgress
            ? TimeSpan.FromSeconds(Math.Max(1, _options.ProjectCreationPollingIntervalSeconds))
            : TimeSpan.FromMinutes(Math.Max(1, _options.CompletesPollingIntervalMinutes));

        private bool HasDeploymentInProgress =>
            ThisProjectSurveys.Concat(OtherProjectSurveys).Any(survey => survey.IsDeploying);

        private void ApplyPollingInterval()
        {
            var interval = PollingInterval;
            // The timer is only touched when the interval really changes, because restarting it
            // resets the countdown; doing that on every refresh would keep pushing a long
            // completes poll further away.
            if (_pollTimer.Interval != interval)
            {
                _pollTimer.Interval = interval;

                // The timer is restarted only if it is already running. Before InitializeAsync
                // starts it, setting the interval is enough.
                if (_pollTimer.IsEnabled)
                {
                    _pollTimer.Stop();
                    _pollTimer.Start();
                }
            }
        }

        /// <summary>
        /// Fire and forget: any exception not caught inside RefreshAsync is lost with the discarded
        /// task, so RefreshAsync has to handle its own failures.
        /// </summary>
        private void OnPollTick(object sender, EventArgs e) => _ = RefreshAsync(isAutomatic: true);

        private void OnOptionsChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(PublishingOptionsSectionViewModel.CompletesPollingIntervalMinutes) ||
                e.PropertyName == nameof(PublishingOptionsSectionViewModel.ProjectCreationPollingIntervalSeconds))
            {
                ApplyPollingInterval();
            }
        }

        /// <summary>Hosted surveys whose id the server has associated with the open project.</summary>
        public System.Collections.ObjectModel.ObservableCollection<HostedSurveyViewModel> ThisProjectSurveys { get; }

        /// <summary>Every other hosted survey the user owns or is a collaborator on.</summary>
        public System.Collections.ObjectModel.ObservableCollection<HostedSurveyViewModel> OtherProjectSurveys { get; }

        /// <summary>The filtered view over <see cref="OtherProjectSurveys"/>.</summary>
        public ICollectionView OtherProjectSurveysView { get; }

        /// <summary>
        /// The text typed into the "other projects" filter box. Filtering is only applied to that
        /// section.
        /// </summary>
        public string OtherProjectsFilter
        {
            get => _otherProjectsFilter;
            set
            {
                if (SetProperty(ref _otherProjectsFilter, value))
                {
                    OtherProjectSurveysView.Refresh();
                }
            }
        }

        private bool MatchesOtherProjectsFilter(object item)
        {
            if (string.IsNullOrWhiteSpace(OtherProjectsFilter))
            {
                return true;
            }

            // The filter is trimmed here but the whitespace-only case is handled above. A survey
            // with no name never matches a non-blank filter.
            return item is HostedSurveyViewModel survey && survey.SurveyName != null &&
                   survey.SurveyName.IndexOf(OtherProjectsFilter.Trim(), StringComparison.CurrentCultureIgnoreCase) >= 0;
        }

        /// <summary>
        /// The hosted survey belonging to the open project, if any. This is what one click publish
        /// updates.
        /// </summary>
        public HostedSurveyViewModel CurrentProjectSurvey
        {
            get => _currentProjectSurvey;
            set
            {
                if (SetProperty(ref _currentProjectSurvey, value))
                {
                    RaisePropertyChanged(nameof(CanOneClickPublish));
                }
            }
        }

        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                if (SetProperty(ref _isBusy, value))
                {
                    RaisePropertyChanged(nameof(CanOneClickPublish));
                }
            }
        }

        public string StatusMessage
        {
            get => _statusMessage;
            set => SetProperty(ref _statusMessage, value);
        }

        public DelegateCommand RefreshCommand { get; }

        /// <summary>Re-reads the user's hosted surveys and rebuilds the two sections from them.</summary>
        public async Task RefreshAsync(bool isAutomatic = false)
        {
            // The token source is copied to a local because Shutdown sets the field to null; every
            // await below keeps using this copy, so a shutdown mid-refresh cancels it instead of
            // causing a null dereference.
            var shutdown = _shutdown;
            // WaitAsync(0) never waits: if a refresh already holds the gate, this call returns at
            // once instead of queuing, so a poll tick that lands during a manual refresh is
            // dropped rather than run twice. A null token source means Shutdown has run, and
            // nothing may start after that.
            if (shutdown == null || !await _refreshGate.WaitAsync(0).ConfigureAwait(true))
            {
                return;
            }

            try
            {
                if (!isAutomatic)
                {
                    IsBusy = true;
                    StatusMessage = "Refreshing...";
                }

                var surveys = await _client.GetAllAsync(shutdown.Token).ConfigureAwait(true);

                RebuildFromListing(surveys);
                // The first card is taken as the project's survey. If the server associates more
                // than one hosted survey with the project, one click publish only ever targets
                // whichever sorts first by name.
                CurrentProjectSurvey = ThisProjectSurveys.FirstOrDefault();

                // The listing carries no deployment detail, so each of the project's own surveys is
                // asked for it.
                await EnrichThisProjectSurveysAsync(shutdown.Token).ConfigureAwait(true);

                if (!isAutomatic)
                {
                    StatusMessage = string.Empty;
                }

                // Re-evaluated after each refresh because the interval depends on whether any card
                // is deploying. For example, with creation polling at 5 seconds and completes at
                // 10 minutes, a deployment that starts drops the next wait from 10 minutes to 5
                // seconds.
                ApplyPollingInterval();
            }
            catch (OperationCanceledException)
            {
                // The project closed while the request was in flight.
            }
            catch (HostedSurveysApiException exception)
            {
                // The next tick tries again, so a transient failure is not treated as fatal.
                if (isAutomatic)
                {
                    // Automatic refreshes leave the status line alone, so the failure is traced instead.
                    System.Diagnostics.Trace.WriteLine($"{DateTime.Now} - Automatic hosted survey refresh failed: {exception.Message}");
                }
                else
                {
                    StatusMessage = exception.Message;
                }
            }
            finally
            {
                // Automatic refreshes never set IsBusy, so they must not clear it either;
                // otherwise a poll finishing during a publish or upload would re-enable the
                // buttons while that work is still running.
                if (!isAutomatic)
                {
                    IsBusy = false;
                }

                // The gate is released only by a call that acquired it, since a call that failed
                // to acquire returned before the try block. Releasing anywhere else would let two
                // refreshes rebuild the collections at once.
                _refreshGate.Release();
            }
        }

        /// <summary>
        /// The Admin Module reader for a hosted survey, created the first time the survey is read
        /// and reused for later reads.
        /// </summary>
        private SawtoothHostedAdminModule AdminModuleFor(Guid hostedSurveyId)
        {
            if (!_adminModules.TryGetValue(hostedSurveyId, out var adminModule))
            {
                adminModule = _adminModuleFactory(hostedSurveyId);
                _adminModules[hostedSurveyId] = adminModule;
            }

            return adminModule;
        }

        /// <summary>
        /// Reads each of the project's own cards' server detail and, once a site is deployed, its live
        /// statistics, one card after another.
        /// </summary>
        private async Task EnrichThisProjectSurveysAsync(CancellationToken cancellationToken)
        {
            foreach (var card in ThisProjectSurveys.ToList())
            {
                await EnrichAsync(card, cancellationToken).ConfigureAwait(true);
            }
        }

        /// <summary>
        /// Enriches one card, swallowing a failure to fetch anything beyond the listing: a card
        /// without the detail or statistics still names the survey's status, so the list degrades
        /// to something readable rather than failing as a whole.
        /// </summary>
        private async Task EnrichAsync(HostedSurveyViewModel card, CancellationToken cancellationToken)
        {
            if (card == null || _lighthouseProject == null)
            {
                return;
            }

            // Only a deployed site, or a failed deployment, has detail worth reading.
            if (!card.HasDeployedSite && card.Status != HostedSurveyDeploymentStatus.DeployFailed)
            {
                return;
            }

            try
            {
                var detail = await _client.GetAsync(card.Id, cancellationToken).ConfigureAwait(true);
                card.ApplyDetail(detail);
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown so RefreshAsync stops the whole loop. Every other
                // failure is only traced, so one bad card does not block the rest.
                throw; // the caller gave up on this refresh; no point moving on to the next card.
            }
            catch (Exception exception)
            {
                System.Diagnostics.Trace.WriteLine($"{DateTime.Now} - Could not read the hosted survey's detail for {card.Id}: {exception.Message}");
            }

            // Checked again after ApplyDetail because the detail may have changed whether a site
            // is deployed.
            if (!card.HasDeployedSite)
            {
                return; // the Admin Module has nothing to report until the site is deployed.
            }

            try
            {
                var status = await AdminModuleFor(card.Id).GetStatusAsync(cancellationToken).ConfigureAwait(true);
                card.ApplyFieldStatistics(status.Completes, status.Incompletes, status.Disqualifieds, status.IsOpen, status.IsPaused, status.Quotas);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exception)
            {
                System.Diagnostics.Trace.WriteLine($"{DateTime.Now} - Could not read the Admin Module statistics for {card.Id}: {exception.Message}");
            }
        }

        private void RebuildFromListing(HostedSurveyListModel surveys)
        {
            var incoming = new List<HostedSurveyEntry>();

            // A null listing or a null list is treated as empty, which removes every card from
            // both sections.
            foreach (var survey in surveys?.OwnedSurveys ?? new List<HostedSurveyListItemModel>())
            {
                incoming.Add(new HostedSurveyEntry(survey, true));
            }

            foreach (var survey in surveys?.CollaboratedSurveys ?? new List<HostedSurveyListItemModel>())
            {
                incoming.Add(new HostedSurveyEntry(survey, false));
            }

            Rebuild(ThisProjectSurveys, incoming.Where(entry => BelongsToOpenProject(entry.Survey)).ToList());
            Rebuild(OtherProjectSurveys, incoming.Where(entry => !BelongsToOpenProject(entry.Survey)).ToList());
        }

        private bool BelongsToOpenProject(HostedSurveyListItemModel survey) =>
            _currentProjectId != Guid.Empty && survey.LighthouseProjectId == _currentProjectId;

        /// <summary>
        /// Brings <paramref name="cards"/> into line with <paramref name="incoming"/>: stale cards are
        /// removed, surviving cards are updated in place (so a polling refresh never flashes the
        /// whole list), new ones appended, and the collection ordered by survey name.
        /// </summary>
        private void Rebuild(System.Collections.ObjectModel.ObservableCollection<HostedSurveyViewModel> cards,
            List<HostedSurveyEntry> incoming)
        {
            // Cards are matched by survey id, so a card whose id no longer appears in the listing
            // is removed even if another survey now has the same name.
            foreach (var existing in cards.Where(card => incoming.All(entry => entry.Survey.Id != card.Id)).ToList())
            {
                cards.Remove(existing);
            }

            foreach (var entry in incoming)
            {
                var card = cards.FirstOrDefault(existing => existing.Id == entry.Survey.Id);
                if (card == null)
                {
                    // New cards are created with the section's own link; existing cards below have
                    // every listing field refreshed, including which project they belong to.
                    var newCard = HostedSurveyViewModel.FromListItem(entry.Survey, this, _currentProjectId, entry.IsOwned);
                    newCard.RespondentLinkWithVariables = RespondentLinkWithVariablesFor(newCard);
                    cards.Add(newCard);
                }
                else
                {
                    card.SurveyName = entry.Survey.HostedSurveyName;
                    card.Status = entry.Survey.Status;
                    card.IsOwned = entry.IsOwned;
                    card.BelongsToThisProject = BelongsToOpenProject(entry.Survey);
                    card.RespondentLinkWithVariables = RespondentLinkWithVariablesFor(card);
                }
            }

            // The order is applied with Move rather than by clearing and re-adding, so bound views
            // keep their items and selection. Each pass puts the right item at the index, so
            // earlier positions are never disturbed again.
            var ordered = cards.OrderBy(card => card.SurveyName, StringComparer.CurrentCultureIgnoreCase).ToList();
            for (var index = 0; index < ordered.Count; index++)
            {
                var currentIndex = cards.IndexOf(ordered[index]);
                if (currentIndex != index)
                {
                    cards.Move(currentIndex, index);
                }
            }
        }

        /// <summary>
        /// The card's "with variables" respondent link, built from the Lighthouse project's
        /// respondent identifiers and link variables.
        /// </summary>
        private string RespondentLinkWithVariablesFor(HostedSurveyViewModel card)
        {
            // Only the open project's cards get a "with variables" link, because it is built from
            // this project's respondent identifiers and link variables.
            if (_lighthouseProject == null || card == null || !card.BelongsToThisProject)
            {
                return null;
            }

            var baseLink = HostedSurveyUrls.BaseUrl(card.Id).TrimEnd('/');
            return SurveyAccessManager.CreatePreviewLink(
                baseLink,
                _lighthouseProject.GetProjectLabel(),
                _lighthouseProject.ProjectId,
                _lighthouseProject.SurveyAccessManager.RespondentIdentifiers.Select(identifier => identifier.Name),
                _lighthouseProject.SurveyAccessManager.LinkVariables.Select(variable => variable.Name),
                includeRespIds: true,
                includeLinkVariables: true);
        }

        public DelegateCommand OneClickPublishCommand { get; }

        public bool CanOneClickPublish =>
            !IsBusy && _lighthouseProject != null && (CurrentProjectSurvey == null || CurrentProjectSurvey.Status == HostedSurveyDeploymentStatus.NotDeployed);

        private void OneClickPublish() => _ = OneClickPublishAsync();

        /// <summary>
        /// Provisions the open project's hosted survey if it does not have one, then uploads the
        /// project's files to it.
        /// </summary>
        public async Task OneClickPublishAsync()
        {
            var shutdown = _shutdown;
            // The IsBusy check stops a second publish from starting while the first is still
            // running.
            if (shutdown == null || _lighthouseProject == null || IsBusy)
            {
                return;
            }

            IsBusy = true;

            try
            {
                var hostedSurveyId = CurrentProjectSurvey?.Id ?? Guid.Empty;

                if (hostedSurveyId == Guid.Empty)
                {
                    StatusMessage = "Creating the hosted survey...";

                    var created = await _client.CreateAsync(
                        new CreateHostedSurveyRequestModel
                        {
                            HostedSurveyName = await UniqueSurveyNameAsync(shutdown.Token).ConfigureAwait(true),
                            LighthouseProjectId = _currentProjectId,
                            // One click publish creates the survey without CAPI.
                            CapiEnabled = false
                        }, shutdown.Token).ConfigureAwait(true);

                    hostedSurveyId = created.Id;
                }

                await PackageAndUploadAsync(hostedSurveyId, shutdown.Token).ConfigureAwait(true);
                StatusMessage = "Published. The survey goes live once the server has deployed the files.";
            }
            catch (OperationCanceledException)
            {
                // The project closed while the publish was in flight.
            }
            catch (HostedSurveysApiException exception)
            {
                StatusMessage = exception.Message;
            }
            catch (Exception exception)
            {
                System.Diagnostics.Trace.WriteLine($"{DateTime.Now} - One click publish failed: {exception}");
                StatusMessage = "Something went wrong while publishing this project.";
            }
            finally
            {
                IsBusy = false;
                // The refresh runs after IsBusy is cleared and as automatic, so a manual refresh
                // still in flight is not blocked behind it and the publish's status message is
                // kept.
                await RefreshAsync(isAutomatic: true).ConfigureAwait(true);
            }
        }

        /// <summary>
        /// A name derived from the Lighthouse project's label, made unique against the names of the
        /// hosted surveys the user already owns.
        /// </summary>
        private async Task<string> UniqueSurveyNameAsync(CancellationToken cancellationToken)
        {
            // The listing is fetched again here instead of reusing the cards, so a survey created
            // elsewhere since the last refresh still counts when the name is made unique.
            var listing = await _client.GetAllAsync(cancellationToken).ConfigureAwait(true);
            // Only owned survey names are considered, so a name may repeat one of a survey the
            // user only collaborates on.
            return new UniqueLabelManager(listing.OwnedSurveys.Select(survey => survey.HostedSurveyName), allowBlanks: true)
                .Uniqueify(_lighthouseProject.GetProjectLabel())!;
        }

        public DelegateCommand PublishingWizardCommand { get; }

        private void PublishingWizard()
        {
            if (_lighthouseProject == null)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    "Open a project before publishing it.", "Publishing Wizard");
                return;
            }

            var viewModel = PublishingWizardViewModel.ForProject(_client, _packager, _lighthouseProject);
            var window = new PublishingWizardWindow { DataContext = viewModel };

            if (LighthouseApplicationSingleton.Instance.DialogService.Show(window, true) == true)
            {
                _ = RefreshAsync();
            }
        }

        /// <summary>Uploads the project's current files to <paramref name="survey"/>'s hosted site.</summary>
        public void Upload(HostedSurveyViewModel survey)
        {
            if (survey == null || _lighthouseProject == null)
            {
                return;
            }

            _ = UploadAsync(survey);
        }

        private async Task UploadAsync(HostedSurveyViewModel survey)
        {
            var shutdown = _shutdown;
            if (shutdown == null)
            {
                return;
            }

            survey.IsBusy = true;
            IsBusy = true;

            // The status is captured before uploading because the refresh in finally may change it
            // before the message is built.
            var wasLive = survey.Status == HostedSurveyDeploymentStatus.Live;

            try
            {
                await PackageAndUploadAsync(survey.Id, shutdown.Token).ConfigureAwait(true);
                StatusMessage = wasLive
                    ? "Uploaded. The survey stayed live and is now serving the new files."
                    : "Uploaded. The survey goes live once the server has deployed the files.";
            }
            catch (OperationCanceledException)
            {
                // The project closed while the upload was in flight.
            }
            catch (HostedSurveysApiException exception)
            {
                StatusMessage = exception.Message;
            }
            catch (Exception exception)
            {
                System.Diagnostics.Trace.WriteLine($"{DateTime.Now} - Uploading to Sawtooth hosting failed: {exception}");
                StatusMessage = "Something went wrong while uploading the survey.";
            }
            finally
            {
                survey.IsBusy = false;
                IsBusy = false;
                await RefreshAsync(isAutomatic: true).ConfigureAwait(true);
            }
        }

        private async Task PackageAndUploadAsync(Guid hostedSurveyId, CancellationToken cancellationToken)
        {
            StatusMessage = "Packaging survey files...";

            // The archive stream is disposed before the package because using declarations are
            // disposed in reverse order, so the package still exists while its stream is being
            // read.
            using var package = await _packager.CreateAsync(_lighthouseProject, cancellationToken: cancellationToken).ConfigureAwait(true);

            // Integer division rounds down, so a package of 1,500 bytes reports 1 KB and one under
            // 1,024 bytes reports 0 KB.
            StatusMessage = $"Uploading {package.SizeInBytes / 1024} KB...";

            using var archive = package.OpenRead();
            await _client.UploadAsync(hostedSurveyId, archive, package.FileName, cancellationToken).ConfigureAwait(true);
        }

        /// <summary>Deletes <paramref name="survey"/> after it has been confirmed.</summary>
        public void Delete(HostedSurveyViewModel survey)
        {
            if (survey == null)
            {
                return;
            }

            var choice = LighthouseApplicationSingleton.Instance.DialogService.Present(
                $"Delete \"{survey.SurveyName}\" and its collected data from Sawtooth Hosting?{Environment.NewLine}{Environment.NewLine}" +
                "It can be recovered by support for 90 days, after which it is permanently removed.",
                "Sawtooth Hosting",
                BRASATEC.Desktop.Application.Abstractions.UserInteractionOption.YesNo,
                BRASATEC.Desktop.Application.Abstractions.UserInteractionIcon.Warning);

            if (choice == BRASATEC.Desktop.Application.Abstractions.UserInteractionResult.Yes)
            {
                _ = DeleteAsync(survey);
            }
        }

        private async Task DeleteAsync(HostedSurveyViewModel survey)
        {
            var shutdown = _shutdown;
            if (shutdown == null)
            {
                return;
            }

            survey.IsBusy = true;
            IsBusy = true;

            try
            {
                StatusMessage = $"Deleting \"{survey.SurveyName}\"...";
                await _client.DeleteAsync(survey.Id, shutdown.Token).ConfigureAwait(true);
                StatusMessage = string.Empty;
            }
            catch (OperationCanceledException)
            {
                // The project closed while the request was in flight.
            }
            catch (HostedSurveysApiException exception)
            {
                StatusMessage = exception.Message;
            }
            finally
            {
                survey.IsBusy = false;
                IsBusy = false;
                await RefreshAsync(isAutomatic: true).ConfigureAwait(true);
            }
        }

        public void Test(HostedSurveyViewModel survey)
        {
            if (survey == null || _lighthouseProject == null)
            {
                return;
            }

            var testUrl = HostedSurveyUrls.TestUrl(survey.Id, _lighthouseProject.GetProjectLabel(), _lighthouseProject.ProjectId);
            OpenUrl(testUrl);
        }

        public void TogglePaused(HostedSurveyViewModel survey) => _ = TogglePausedAsync(survey);

        /// <summary>
        /// Pauses or resumes <paramref name="survey"/> by telling its Admin Module to close or reopen
        /// the survey, then reads the survey's status back to confirm the change.
        /// </summary>
        public async Task TogglePausedAsync(HostedSurveyViewModel survey)
        {
            if (survey == null || !survey.CanTogglePaused || _lighthouseProject == null)
            {
                return;
            }

            var pausing = !survey.IsPaused;
            var applied = false;

            try
            {
                survey.IsBusy = true;
                StatusMessage = pausing ? "Pausing the survey..." : "Resuming the survey...";

                var adminModule = AdminModuleFor(survey.Id);

                // The token may be null after shutdown; default then means the request cannot be
                // cancelled rather than throwing.
                await adminModule.SetClosedAsync(pausing, _shutdown?.Token ?? default).ConfigureAwait(true);
                // Set as soon as the close or open call succeeds, so the catch blocks can tell a
                // change that was applied but not confirmed from one that was never applied.
                applied = true;

                var status = await adminModule.GetStatusAsync(_shutdown?.Token ?? default).ConfigureAwait(true);
                survey.ApplyFieldStatistics(status.Completes, status.Incompletes, status.Disqualifieds, status.IsOpen, status.IsPaused, status.Quotas);

                // The returned status is compared with the request because acceptance alone does
                // not prove the survey actually switched.
                if (survey.IsPaused != pausing)
                {
                    // The Admin Module accepted the request but the survey's own status still
                    // disagrees; tracing it tells this case apart from a call that failed.
                    System.Diagnostics.Trace.WriteLine($"{DateTime.Now} - The Admin Module accepted '{(pausing ? "pause" : "unpause")}' for {survey.Id} but still reports the survey as {(survey.IsPaused ? "paused" : "running")}.");

                    StatusMessage = pausing
                        ? "The survey's Admin Module accepted the request but still reports the survey as running."
                        : "The survey's Admin Module accepted the request but still reports the survey as paused.";
                }
                else
                {
                    StatusMessage = string.Empty;
                }
            }
            catch (OperationCanceledException)
            {
                // The project closed while the request was in flight.
            }
            catch (HostedSurveyStatusException exception)
            {
                // A status error after the request was applied means the read-back failed, not the
                // change, so the card is shown in the requested state.
                if (applied)
                {
                    ReportUnconfirmedToggle(survey, pausing);
                }
                else
                {
                    StatusMessage = exception.Message;
                }
            }
            catch (Exception exception)
            {
                System.Diagnostics.Trace.WriteLine($"{DateTime.Now} - Could not change the paused state of {survey.Id}: {exception.Message}");

                if (applied)
                {
                    ReportUnconfirmedToggle(survey, pausing);
                }
                else
                {
                    StatusMessage = pausing
                        ? "The survey couldn't be paused. Please try again in a moment."
                        : "The survey couldn't be resumed. Please try again in a moment.";
                }
            }
            finally
            {
                survey.IsBusy = false;
            }
        }

        /// <summary>
        /// Records the outcome the toggle was asking for, for display purposes only. Used when the
        /// survey accepted the open/close request but its own status could not be read back: the
        /// card mustn't keep attempting to toggle to the state it is already in. The next successful
        /// refresh overwrites this either way.
        /// </summary>
        private void ReportUnconfirmedToggle(HostedSurveyViewModel survey, bool pausing)
        {
            // Resuming does not set IsClosed to false, since an open request is not enough to tell
            // whether the survey is otherwise closed.
            survey.IsPaused = pausing;

            if (pausing)
            {
                survey.IsClosed = true;
            }

            StatusMessage = pausing
                ? "The survey was paused, but Lighthouse Studio couldn't confirm its new state. The card will catch up on the next refresh."
                : "The survey was resumed, but Lighthouse Studio couldn't confirm its new state. The card will catch up on the next refresh.";
        }

        public void EditDetails(HostedSurveyViewModel survey)
        {
            if (survey == null)
            {
                return;
            }

            var viewModel = new HostedSurveyDetailsViewModel(_client, survey.Id, survey.SurveyName);
            var window = new HostedSurveyDetailsWindow { DataContext = viewModel };

            if (LighthouseApplicationSingleton.Instance.DialogService.Show(window, true) == true)
            {
                _ = RefreshAsync();
            }
        }

        public void EditCollaborators(HostedSurveyViewModel survey)
        {
            if (survey == null)
            {
                return;
            }

            var viewModel = new HostedSurveyCollaboratorsViewModel(_client, survey.Id, survey.SurveyName, survey.IsOwned);
            var window = new HostedSurveyCollaboratorsWindow { DataContext = viewModel };

            LighthouseApplicationSingleton.Instance.DialogService.Show(window, true);

            // The card shows the collaborators as the dialog left them.
            survey.SetCollaborators(viewModel.Collaborators);
        }

        public void OpenLink(HostedSurveyViewModel survey, HostedSurveyLink link)
        {
            if (string.IsNullOrWhiteSpace(link?.Url))
            {
                return;
            }

            // The open project's own Admin Module is opened through the project rather than the browser.
            if (link.IsAdminModule && survey?.BelongsToThisProject == true && _lighthouseProject != null)
            {
                _lighthouseProject.AutoOpenAdminModule(link.Url);
                return;
            }

            OpenUrl(link.Url);
        }

        private static void OpenUrl(string url)
        {
            if (!string.IsNullOrWhiteSpace(url))
            {
                new ExternalProcessService().OpenUrl(url);
            }
        }

        private readonly struct HostedSurveyEntry
        {
            public HostedSurveyEntry(HostedSurveyListItemModel survey, bool isOwned)
            {
                Survey = survey;
                IsOwned = isOwned;
            }

            public HostedSurveyListItemModel Survey { get; }

            public bool IsOwned { get; }
        }
    }
}
