using Prism.Mvvm;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using LighthouseStudio.Core.WPF.Views;
using LighthouseStudio.Core.Classes.Upload;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Publishing;
using BRASATEC.Desktop.Data.Lighthouse.Publishing.Api;
using BRASATEC.Desktop.Data.Lighthouse.Publishing.AutoUpload;
using BRASATEC.Desktop.Wpf.Lighthouse.Publishing;
using BRASATEC.Desktop.Wpf.Progress;
using BRASATEC.Extensions.File.Core;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Classes.AutoUpload;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.LighthouseStudio.Core.ViewModels
{
    /// <summary>
    /// The ported Rackspace hosting panel: sign in, pick a hosted project,
    /// upload/delete, and then show the respondent and admin links and the survey
    /// status. Upload and delete report their progress in-panel.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class LegacyHostingSectionViewModel : BindableBase, IPublishingManagerSection
    {
        // -----------------------------------------------------------------
        // Hosting site and account settings
        // -----------------------------------------------------------------

        private const string HostingLinkKey = "SawtoothHostingLink";
        private const string DefaultHostingLink = "hosting.survey-vendor.example";

        // The settings keys the old upload window used for the hosting account.
        private const string LegacySettingsPrefix = "WebUploadForm";
        private const string HostingEmailKey = "hostingemail";
        private const string HostingPasswordKey = "hostingpass";

        /// <summary>
        /// The title of the admin module row in the link list.
        /// </summary>
        private const string AdminModuleLinkTitle = "Admin Module Link";

        private readonly string _hostingSite;

        private readonly ILighthouseProject _lighthouseProject;
        private readonly ServerSettings _serverSettings;
        private readonly AdminModuleUsersSectionViewModel _adminModuleUsers;
        private readonly PublishingOptionsSectionViewModel _options;
        private readonly IExternalProcessService _externalProcessService;

        // Cancels the status read in flight when a newer one starts.
        private CancellationTokenSource _statusCancellation;
        private DispatcherTimer _statusPollTimer;

        private string _rememberedProjectName;

        private string _email;
        private string _password;
        private bool _isSignedIn;
        private LegacyHostingProjectViewModel _selectedProject;
        private string _remoteSurveyPath;
        private bool _isAdvancedExpanded;
        private bool _isBusy;
        private string _statusMessage;
        private LoggingProgressViewModel _progressVM;

        /// <summary>
        /// The status of the survey on the server. Null until it has been read for a
        /// selected project.
        /// </summary>
        private HostedSurveyStatus _surveyStatus;

        /// <summary>
        /// Why <see cref="SurveyStatus"/> could not be read, or null. Kept apart from
        /// <see cref="StatusMessage"/>, which reports on loading the project list.
        /// </summary>
        private string _statusUnavailableMessage;

        private bool _isStatusLoading;

        private IReadOnlyList<HostedSurveyLink> _surveyLinks = Array.Empty<HostedSurveyLink>();

        private LegacyHostingSectionViewModel()
        {
            Projects = new ObservableCollection<LegacyHostingProjectViewModel>();

            SignInCommand = new DelegateCommand(
                SignIn, () => !IsBusy).ObservesProperty(() => IsBusy);

            SwitchUserCommand = new DelegateCommand(
                SwitchUser, () => !IsBusy).ObservesProperty(() => IsBusy);

            CreateAccountCommand = new DelegateCommand(CreateAccount);
            AboutHostingCommand = new DelegateCommand(AboutHosting);
            MyAccountCommand = new DelegateCommand(MyAccount);
            NewProjectCommand = new DelegateCommand(NewProject);

            RefreshProjectsCommand = new DelegateCommand(
                RefreshProjects, () => !IsBusy).ObservesProperty(() => IsBusy);

            RefreshStatusCommand = new DelegateCommand(
                RefreshStatus, () => CanActOnProject)
                .ObservesProperty(() => CanActOnProject);

            UploadCommand = new DelegateCommand(
                Upload, () => CanActOnProject).ObservesProperty(() => CanActOnProject);

            DeleteFromServerCommand = new DelegateCommand(
                DeleteFromServer, () => CanActOnProject).ObservesProperty(() => CanActOnProject);

            OpenLinkCommand = new DelegateCommand<HostedSurveyLink>(OpenLink);
            CopyLinkCommand = new DelegateCommand<HostedSurveyLink>(CopyLink);
        }

        /// <param name="options">
        /// The Publish Options page. When supplied, the survey status is re-read at
        /// its polling interval. Optional.
        /// </param>
        /// <param name="externalProcessService">
        /// Opens websites and folders. Optional, falling back to a freshly
        /// constructed one.
        /// </param>
        public LegacyHostingSectionViewModel(
            ILighthouseProject lighthouseProject,
            ServerSettings serverSettings,
            AdminModuleUsersSectionViewModel adminModuleUsers,
            PublishingOptionsSectionViewModel options = null,
            IExternalProcessService externalProcessService = null) : this()
        {
            _lighthouseProject = lighthouseProject ?? throw new ArgumentNullException(nameof(lighthouseProject));
            _serverSettings = serverSettings ?? throw new ArgumentNullException(nameof(serverSettings));
            _adminModuleUsers = adminModuleUsers ?? throw new ArgumentNullException(nameof(adminModuleUsers));
            _options = options;
            _externalProcessService = externalProcessService ?? new ExternalProcessService();
            _hostingSite = ConfigurationManager.AppSettings[HostingLinkKey] ?? DefaultHostingLink;
            _remoteSurveyPath = _serverSettings.BrasatecHostRemoteStudyPath ?? string.Empty;
            _rememberedProjectName = _serverSettings.BrasatecHostSelectedAccount ?? string.Empty;

            // Expanded when a path is already set, so it is not hidden from the user.
            _isAdvancedExpanded = !string.IsNullOrWhiteSpace(_remoteSurveyPath);

            LoadSavedCredentials();

            // This reflects only that both stored values are present. They are not checked against
            // the server until InitializeAsync or SignIn.
            IsSignedIn = !string.IsNullOrWhiteSpace(Email) && !string.IsNullOrWhiteSpace(Password);
        }

        public string Title => "Rackspace Hosting";

        /// <summary>
        /// Starts status polling and fetches the project list for credentials already
        /// in the application settings, so the panel opens signed in and showing its
        /// projects. Reporting is quiet: a failure is left to surface when the user
        /// acts, rather than greeting the page with a dialog.
        /// </summary>
        public async Task InitializeAsync()
        {
            StartStatusPolling();

            // Skipped when projects are already loaded, so calling this again does not query the
            // server a second time.
            if (IsSignedIn && Projects.Count == 0)
            {
                // IsSignedIn was set from stored credentials alone. A failed quiet load turns it
                // back off, so the form is shown again.
                IsSignedIn = await LoadProjectsAsync(reportFailures: false);
            }
        }

        /// <summary>
        /// Re-reads the survey status on a timer whose interval follows the Publish
        /// Options page.
        /// </summary>
        private void StartStatusPolling()
        {
            if (_options == null)
            {
                return;
            }

            _statusPollTimer = new DispatcherTimer();
            _statusPollTimer.Tick += OnStatusPollTick;

            _options.PropertyChanged += OnOptionsChanged;

            ApplyPollingInterval();
        }

        private void OnOptionsChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(PublishingOptionsSectionViewModel.CompletesPollingIntervalMinutes))
            {
                ApplyPollingInterval();
            }
        }

        private void ApplyPollingInterval()
        {
            if (_statusPollTimer == null)
            {
                return;
            }

            // Zero, a negative value or a missing options page all stop polling. For example, 5
            // gives a tick every five minutes.
            int minutes = _options?.CompletesPollingIntervalMinutes ?? 0;

            if (minutes <= 0)
            {
                _statusPollTimer.Stop();
                return;
            }

            // Setting the interval on a running DispatcherTimer restarts its count, so a change
            // takes effect from now.
            _statusPollTimer.Interval = TimeSpan.FromMinutes(minutes);
            _statusPollTimer.Start();
        }

        /// <summary>
        /// A tick while no request is already in flight, so a slow status read cannot stack.
        /// </summary>
        private void OnStatusPollTick(object sender, EventArgs e)
        {
            // Ticks that land while an upload or delete is running, or while a read is in flight,
            // are skipped and not queued. The next tick tries again.
            if (SelectedProject != null && !IsBusy && !IsStatusLoading)
            {
                RefreshStatus();
            }
        }

        /// <summary>
        /// Stops the polling timer and cancels any in-flight status read for teardown.
        /// </summary>
        public void Shutdown()
        {
            // Unsubscribing from the options page stops it holding this panel alive, and stops it
            // restarting a timer that is being discarded.
            if (_options != null)
            {
                _options.PropertyChanged -= OnOptionsChanged;
            }

            if (_statusPollTimer != null)
            {
                _statusPollTimer.Stop();
                _statusPollTimer.Tick -= OnStatusPollTick;
                _statusPollTimer = null;
            }

            // Cancels any pending status read, so its completion changes nothing after teardown.
            _statusCancellation?.Cancel();
            _statusCancellation?.Dispose();
            _statusCancellation = null;

            // Also releases the log of the last finished operation.
            ProgressVM?.Dispose();
            ProgressVM = null;
        }

        private void LoadSavedCredentials()
        {
            var settings = LighthouseApplicationSingleton.Instance.ApplicationSettings;

            if (settings == null)
            {
                return;
            }

            var storedEmail = settings.GetSetting(LegacySettingsPrefix + "." + HostingEmailKey, string.Empty);
            var storedPassword = settings.GetSetting(LegacySettingsPrefix + "." + HostingPasswordKey, string.Empty);

            // An empty stored value is taken as no credential and is not passed to the decryptor.
            _email = string.IsNullOrEmpty(storedEmail)
                ? string.Empty
                : AdminModuleCredentialsExtensions.DecryptHostingCredential(storedEmail);

            _password = string.IsNullOrEmpty(storedPassword)
                ? string.Empty
                : AdminModuleCredentialsExtensions.DecryptHostingCredential(storedPassword);
        }

        /// <summary>
        /// Writes the account to the application settings under the old window's keys.
        /// </summary>
        public void SaveCredentials()
        {
            var settings = LighthouseApplicationSingleton.Instance.ApplicationSettings;

            if (settings == null)
            {
                return;
            }

            // Reload first so that settings saved elsewhere since they were loaded
            // are not overwritten.
            settings.Load();

            settings.SetSetting(LegacySettingsPrefix + "." + HostingEmailKey,
                AdminModuleCredentialsExtensions.EncryptHostingCredential(Email?.Trim() ?? string.Empty));
            settings.SetSetting(LegacySettingsPrefix + "." + HostingPasswordKey,
                AdminModuleCredentialsExtensions.EncryptHostingCredential(Password?.Trim() ?? string.Empty));

            settings.Save();
        }

        /// <summary>
        /// Copies the remote path and the selected project into the given server
        /// settings. Account settings are saved by SignIn.
        /// </summary>
        public void SaveTo(ServerSettings target)
        {
            if (target != null)
            {
                // Flushes this panel's current values into its own server settings first, so the
                // copy below takes the latest path and selection.
                SaveServerSettings();
                target.BrasatecHostRemoteStudyPath = _serverSettings.BrasatecHostRemoteStudyPath;
                target.BrasatecHostSelectedAccount = _serverSettings.BrasatecHostSelectedAccount;
            }
        }

        // -----------------------------------------------------------------
        // Account
        // -----------------------------------------------------------------

        public string Email
        {
            get => _email;
            set
            {
                if (SetProperty(ref _email, value))
                {
                    RaisePropertyChanged(nameof(AccountSummary));
                }
            }
        }

        public string Password
        {
            get => _password;
            set => SetProperty(ref _password, value);
        }

        public bool IsSignedIn
        {
            get => _isSignedIn;
            set => SetProperty(ref _isSignedIn, value);
        }

        /// <summary>
        /// What the signed-in state shows in place of the account form.
        /// </summary>
        public string AccountSummary
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(Email))
                {
                    return Email;
                }

                return "No account";
            }
        }

        // -----------------------------------------------------------------
        // Projects
        // -----------------------------------------------------------------

        public ObservableCollection<LegacyHostingProjectViewModel> Projects { get; }

        /// <summary>
        /// The project the Lighthouse Studio project is uploaded to.
        /// </summary>
        public LegacyHostingProjectViewModel SelectedProject
        {
            get => _selectedProject;
            set
            {
                // Every real change of selection re-reads the status and rebuilds the links.
                // Setting the same project again does neither.
                if (SetProperty(ref _selectedProject, value))
                {
                    // Remembered across sessions, including when the selection is
                    // cleared because the project is no longer in the list — that
                    // must not erase the name it is waiting for.
                    if (value != null)
                    {
                        _rememberedProjectName = value.Name;
                    }

                    RaisePropertyChanged(nameof(CanActOnProject));
                    RebuildSurveyLinks();
                    // Also clears the previous project's status straight away, even when the new
                    // value is null.
                    RefreshStatus();
                }
            }
        }

        /// <summary>
        /// The folder the survey is uploaded to on the hosting server, relative to the
        /// web root. Empty means the web root itself.
        /// </summary>
        public string RemoteSurveyPath
        {
            get => _remoteSurveyPath;
            set
            {
                if (SetProperty(ref _remoteSurveyPath, value))
                {
                    // The links embed the remote path, so they follow edits to it at once. The
                    // stored server setting changes only when SaveServerSettings runs.
                    RebuildSurveyLinks();
                }
            }
        }

        /// <summary>
        /// Upload, delete and the status refresh need a selected project and no
        /// operation in progress.
        /// </summary>
        public bool CanActOnProject => !IsBusy && SelectedProject != null;

        public bool IsAdvancedExpanded
        {
            get => _isAdvancedExpanded;
            set => SetProperty(ref _isAdvancedExpanded, value);
        }

        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                if (SetProperty(ref _isBusy, value))
                {
                    RaisePropertyChanged(nameof(CanActOnProject));
                }
            }
        }

        /// <summary>
        /// A line of status text, or null when there is nothing to report.
        /// </summary>
        public string StatusMessage
        {
            get => _statusMessage;
            set => SetProperty(ref _statusMessage, value);
        }

        /// <summary>
        /// What Upload and DeleteFromServer write lines to as they go, for the
        /// in-panel progress region. Null until the first operation, and disposed and
        /// replaced by the next operation rather than cleared, so a finished run's
        /// log stays readable.
        /// </summary>
        public LoggingProgressViewModel ProgressVM
        {
            get => _progressVM;
            private set => SetProperty(ref _progressVM, value);
        }

        /// <summary>
        /// The survey's status on the server. Null when there is no selection or the
        /// status could not be read.
        /// </summary>
        public HostedSurveyStatus SurveyStatus
        {
            get => _surveyStatus;
            private set
            {
                if (SetProperty(ref _surveyStatus, value))
                {
                    RaisePropertyChanged(nameof(HasSurveyStatus));
                    RaisePropertyChanged(nameof(OpenClosedSummary));
                }
            }
        }

        public bool HasSurveyStatus => SurveyStatus != null;

        /// <summary>
        /// "Open" or "Closed" for the header badge, or null when no status has been
        /// read.
        /// </summary>
        public string OpenClosedSummary
        {
            get
            {
                if (SurveyStatus == null)
                {
                    return null;
                }

                return SurveyStatus.IsOpen ? "Open" : "Closed";
            }
        }

        /// <summary>
        /// Why there is no status to show, or null.
        /// </summary>
        public string StatusUnavailableMessage
        {
            get => _statusUnavailableMessage;
            private set
            {
                if (SetProperty(ref _statusUnavailableMessage, value))
                {
                    RaisePropertyChanged(nameof(HasStatusUnavailableMessage));
                }
            }
        }

        public bool HasStatusUnavailableMessage => !string.IsNullOrEmpty(StatusUnavailableMessage);

        /// <summary>
        /// Whether a status read is in flight.
        /// </summary>
        public bool IsStatusLoading
        {
            get => _isStatusLoading;
            private set => SetProperty(ref _isStatusLoading, value);
        }

        public DelegateCommand RefreshStatusCommand { get; }

        /// <summary>
        /// Re-reads the survey status for the selected project, cancelling one already
        /// in flight rather than letting its result arrive after the newer one and win.
        /// </summary>
        private async void RefreshStatus()
        {
            // Cancelling before disposing makes an earlier read that is still awaiting see its
            // token as cancelled and leave the display alone.
            _statusCancellation?.Cancel();
            _statusCancellation?.Dispose();

            // The previous project's status is not left on display.
            SurveyStatus = null;
            StatusUnavailableMessage = null;

            if (SelectedProject == null)
            {
                _statusCancellation = null;
                return;
            }

            // A fresh source each time, because a cancelled one stays cancelled.
            _statusCancellation = new CancellationTokenSource();
            // Captured locally because the field may be replaced by a newer refresh before this
            // await resumes. The checks below must test this run's own token.
            var cancellation = _statusCancellation;

            try
            {
                IsStatusLoading = true;

                // The service reads the server settings, so they are saved first.
                SaveServerSettings();

                var service = new HostedSurveyStatusService(
                    _lighthouseProject, _hostingSite,
                    Email?.Trim(), Password?.Trim(),
                    _serverSettings, SelectedProject.Model);

                // The token is passed twice: Task.Run throws OperationCanceledException if it is
                // already cancelled before the read starts, and the service gets it for the read
                // itself.
                var status = await Task.Run(() => service.GetStatusAsync(cancellation.Token), cancellation.Token);

                // A result that arrives after a newer refresh has cancelled this one is dropped,
                // so the newer read alone decides what is shown.
                if (!cancellation.IsCancellationRequested)
                {
                    SurveyStatus = status;
                }
            }
            catch (OperationCanceledException)
            {
                // A newer refresh has taken over; its own completion resets these.
            }
            catch (HostedSurveyStatusException exception)
            {
                if (!cancellation.IsCancellationRequested)
                {
                    StatusUnavailableMessage = exception.Message;
                }
            }
            catch (Exception exception)
            {
                if (!cancellation.IsCancellationRequested)
                {
                    StatusUnavailableMessage = $"Survey information couldn't be read: {exception.Message}";
                }
            }
            finally
            {
                // Only the refresh that still owns the loading flag clears it. A cancelled one
                // leaves the flag to the newer read, so the indicator does not drop while that
                // read is still running.
                if (!cancellation.IsCancellationRequested)
                {
                    IsStatusLoading = false;
                }
            }
        }

        // -----------------------------------------------------------------
        // Links for the selected project
        // -----------------------------------------------------------------

        /// <summary>
        /// The respondent link, the respondent link with its variables when that
        /// differs, and the admin module link for the selected project.
        /// </summary>
        public IReadOnlyList<HostedSurveyLink> SurveyLinks
        {
            get => _surveyLinks;
            private set
            {
                if (SetProperty(ref _surveyLinks, value))
                {
                    RaisePropertyChanged(nameof(HasSurveyLinks));
                }
            }
        }

        public bool HasSurveyLinks => SurveyLinks.Count > 0;

        public DelegateCommand<HostedSurveyLink> OpenLinkCommand { get; }
        public DelegateCommand<HostedSurveyLink> CopyLinkCommand { get; }

        private void RebuildSurveyLinks()
        {
            SurveyLinks = BuildSurveyLinks();
        }

        private IReadOnlyList<HostedSurveyLink> BuildSurveyLinks()
        {
            var links = new List<HostedSurveyLink>();

            if (SelectedProject == null)
            {
                return links;
            }

            string surveyRoot = SelectedProject.Model.FtpConnectionInfo.WebRootUrl + RemotePathSegment;

            // A survey with a login question is entered through its login page.
            bool hasLogin = _lighthouseProject.QuestionManager
                .OfType<IQuestion>()
                .Any(q => q.QuestionType == QuestionType.Login);

            string respondentUrl = hasLogin ? surveyRoot + "/login.html" : surveyRoot;

            string previewUrl = SurveyAccessManager.CreatePreviewLink(
                surveyRoot,
                _lighthouseProject.GetProjectLabel(),
                _lighthouseProject.ProjectId,
                _lighthouseProject.SurveyAccessManager.RespondentIdentifiers.Select(x => x.Name),
                _lighthouseProject.SurveyAccessManager.LinkVariables.Select(x => x.Name),
                true,
                true,
                false);

            links.Add(new HostedSurveyLink { Title = "Respondent Link", Url = respondentUrl });

            // The variables link is added only when it is non-empty and differs exactly from the
            // plain respondent link, so the same URL is not listed twice.
            if (!string.IsNullOrEmpty(previewUrl)
                && !string.Equals(previewUrl, respondentUrl, StringComparison.Ordinal))
            {
                links.Add(new HostedSurveyLink { Title = "Respondent Link (w/ variables)", Url = previewUrl });
            }

            // The admin row is always last and is marked so OpenLink opens it through the admin
            // module path, not as a plain URL.
            links.Add(new HostedSurveyLink
            {
                Title = AdminModuleLinkTitle,
                Url = surveyRoot + "/admin.html",
                IsAdminModule = true,
            });

            return links;
        }

        /// <summary>
        /// The remote survey path as a URL segment, or empty for the web root.
        /// </summary>
        private string RemotePathSegment => string.IsNullOrWhiteSpace(RemoteSurveyPath)
            ? string.Empty
            : "/" + RemoteSurveyPath.Trim();

        private void OpenLink(HostedSurveyLink link)
        {
            if (string.IsNullOrEmpty(link?.Url))
            {
                return;
            }

            // The admin link goes through its own opener, not the general URL service.
            if (link.IsAdminModule)
            {
                ProjectUploadExtensions.AutoOpenAdminModule(_lighthouseProject, link.Url);
                return;
            }

            _externalProcessService.OpenUrl(link.Url);
        }

        private void CopyLink(HostedSurveyLink link)
        {
            if (!string.IsNullOrEmpty(link?.Url))
            {
                try
                {
                    Clipboard.SetText(link.Url);
                }
                catch (System.Runtime.InteropServices.ExternalException)
                {
                    // Another process holds the clipboard; the user can try again.
                }
            }
        }

        // -----------------------------------------------------------------
        // Sign in / switch user
        // -----------------------------------------------------------------

        public DelegateCommand SignInCommand { get; }

        private async void SignIn()
        {
            // A half-filled account stops here with a dialog. Both fields empty passes the check
            // and goes on to query.
            if (!VerifyCredentialsArePaired())
            {
                return;
            }

            // Trimmed before the query and the save, so what is stored is exactly what was sent.
            Email = Email?.Trim();
            Password = Password?.Trim();

            if (await LoadProjectsAsync(reportFailures: true))
            {
                // Credentials are saved only after the server returned a project list, so a failed
                // attempt does not overwrite the stored account.
                SaveCredentials();
                IsSignedIn = true;
            }
        }

        public DelegateCommand SwitchUserCommand { get; }

        private void SwitchUser()
        {
            // The selection is cleared before the list, so the status is reset while the project
            // is still in Projects. The remembered name survives for the next sign-in.
            IsSignedIn = false;
            SelectedProject = null;
            Projects.Clear();
        }

        public DelegateCommand RefreshProjectsCommand { get; }

        private async void RefreshProjects()
        {
            await LoadProjectsAsync(reportFailures: true);
        }

        /// <summary>
        /// Returns whether a project list was loaded. Failures are reported only when
        /// asked for, so initialization stays quiet while the explicit actions report them.
        /// </summary>
        private async Task<bool> LoadProjectsAsync(bool reportFailures)
        {
            // Captured before the list is rebuilt.
            string previouslySelected = _rememberedProjectName;

            try
            {
                IsBusy = true;
                StatusMessage = "Contacting the hosting server...";

                // The hosting call runs off the UI thread, and only plain data comes back from it.
                // Dialogs and bound state are handled after the await.
                var result = await Task.Run(() => QueryHostedSurveys());

                if (!result.Succeeded)
                {
                    // A null message means the failure is not worth a dialog, as with incomplete
                    // credentials, even when failures are being reported.
                    if (reportFailures && result.Message != null)
                    {
                        LighthouseApplicationSingleton.Instance.DialogService.Present(
                            result.Message,
                            "Lighthouse Studio",
                            UserInteractionOption.OK,
                            UserInteractionIcon.Alert);
                    }

                    return false;
                }

                var response = HostedSurveysResponseModel.FromXmlString(result.Output);

                // Projects is an ObservableCollection bound to the view, so it is changed here
                // after the await, back on the calling thread, not inside Task.Run.
                Projects.Clear();

                foreach (var survey in response.HostedSurveys ?? new List<HostedSurveyResponseModel>())
                {
                    Projects.Add(new LegacyHostingProjectViewModel(survey));
                }

                // Matching is by exact, case-sensitive name. No match gives null, which clears the
                // selection and with it the status and links.
                SelectedProject = Projects
                    .FirstOrDefault(x => string.Equals(x.Name, previouslySelected, StringComparison.Ordinal));

                StatusMessage = Projects.Count == 0
                    ? "This account has no hosting projects yet."
                    : null;

                return true;
            }
            catch (Exception exception)
            {
                if (reportFailures)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present(
                        $"Unable to get the list of projects from the hosting server: {exception.Message}",
                        "Lighthouse Studio",
                        UserInteractionOption.OK,
                        UserInteractionIcon.Alert);
                }

                StatusMessage = null;

                return false;
            }
            finally
            {
                // Runs on every exit, including the early failure return, so the busy-gated
                // commands are always enabled again.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Returned as data rather than reported here, because this runs on a
        /// background thread and a dialogue belongs on the UI thread.
        /// </summary>
        private readonly struct HostingQueryResult
        {
            public HostingQueryResult(bool succeeded, string output, string message)
            {
                Succeeded = succeeded;
                Output = output;
                Message = message;
            }

            public bool Succeeded { get; }

            public string Output { get; }

            public string Message { get; }
        }

        private HostingQueryResult QueryHostedSurveys()
        {
            string email = Email?.Trim() ?? string.Empty;
            string password = Password?.Trim() ?? string.Empty;

            var postData = new Dictionary<string, string>
            {
                { "email", AdminModuleCredentialsExtensions.EncryptHostingCredential(email) },
                { "password", AdminModuleCredentialsExtensions.EncryptHostingCredential(password) }
            };

            var answered = HostingServiceEndpointCalls.QueryHostedSurveys(
                _hostingSite, postData.MakePostData(), out var output);

            // A reply whose body is not the XML project list is not an answer.
            if (answered && !output.StartsWith(@"<?xml version=""1.0"" encoding=""utf-8""?>", StringComparison.Ordinal))
            {
                // Without both credentials the reply is not worth reporting.
                bool accountIncomplete = string.IsNullOrWhiteSpace(email)
                    || string.IsNullOrWhiteSpace(password);

                return new HostingQueryResult(
                    succeeded: false,
                    output: null,
                    message: accountIncomplete
                        ? null
                        : output);
            }

            // When the endpoint call itself fails, its output carries the reason and is passed up
            // as the message.
            if (!answered)
            {
                return new HostingQueryResult(succeeded: false, output: null, message: output);
            }

            return new HostingQueryResult(succeeded: true, output: output, message: null);
        }

        // -----------------------------------------------------------------
        // Create account / website links
        // -----------------------------------------------------------------

        public DelegateCommand CreateAccountCommand { get; }

        private void CreateAccount()
        {
            _externalProcessService.OpenUrl($"http://{_hostingSite}/new_account.php");
        }

        public DelegateCommand AboutHostingCommand { get; }

        private void AboutHosting()
        {
            _externalProcessService.OpenUrl("http://www.survey-vendor.example/services/hosting");
        }

        public DelegateCommand MyAccountCommand { get; }

        private void MyAccount()
        {
            OpenHostingSitePage($"https://{_hostingSite}/projects.php");
        }

        public DelegateCommand NewProjectCommand { get; }

        private void NewProject()
        {
            OpenHostingSitePage($"https://{_hostingSite}/add_project.php");
        }

        /// <summary>
        /// Signs in to a page on the hosting site without the account credentials
        /// appearing anywhere in its own address bar, by way of a throwaway HTML file
        /// that submits the form on load. The file is never removed: the browser is
        /// still loading it when this returns.
        /// </summary>
        private void OpenHostingSitePage(string url)
        {
            try
            {
                var folder = new DirectoryInfo(PathHelpers.GetUniqueTempFolder());

                if (!folder.Exists)
                {
                    folder.Create();
                }

                string filePath = Path.Combine(folder.FullName, "autoadmin.html");

                // A reused folder may still hold a file from an earlier open. It is replaced, not
                // appended to.
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }

                using (var stream = new StreamWriter(filePath))
                {
                    stream.WriteLine(@"<!DOCTYPE html>");
                    stream.WriteLine(@"<html>");
                    stream.WriteLine(@"<head>");

                    stream.WriteLine();

                    stream.WriteLine(@"<!-- Example Survey Company Web Interviewing System - Lighthouse Studio " + LighthouseApplicationSingleton.Instance.Version.FormatAsString('_', true, false, false) + " -->");
                    stream.WriteLine(@"<!-- Copyright Example Survey Company, Inc. 1998-" + DateTime.Now.ToString("yyyy") + " - " + _hostingSite + " - USA - (555) 010-0100 -->");

                    stream.WriteLine();

                    stream.WriteLine(@"</head>");
                    stream.WriteLine(@"<body>");

                    stream.WriteLine();

                    // The target page gets the credentials by POST from this local file, not in a
                    // query string.
                    stream.WriteLine(@"<form name=""mainform"" method=""post"" action=""" + url + @""">");

                    stream.WriteLine();

                    stream.WriteLine(@"<input type=""hidden"" name=""email"" value=""" + AdminModuleCredentialsExtensions.EncryptHostingCredential(Email) + @""">");
                    stream.WriteLine(@"<input type=""hidden"" name=""password"" value=""" + AdminModuleCredentialsExtensions.EncryptHostingCredential(Password) + @""">");
                    stream.WriteLine(@"<input type=""hidden"" name=""loginoverride"" value=""1"">");

                    stream.WriteLine();

                    stream.WriteLine(@"<script type=""text/javascript"">");
                    stream.WriteLine(@"<!--");

                    stream.WriteLine();

                    stream.WriteLine(@"document.mainform.submit();");

                    stream.WriteLine();

                    stream.WriteLine(@"//-->");
                    stream.WriteLine(@"</script>");

                    stream.WriteLine(@"</form>");
                    stream.WriteLine(@"</body>");
                    stream.WriteLine(@"</html>");
                }

                // The local file is opened as a URL so the default browser loads it and submits
                // the form.
                _externalProcessService.OpenUrl(filePath);
            }
            catch (Exception exception)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    $"Unable to open the hosting website: {exception.Message}",
                    "Lighthouse Studio",
                    UserInteractionOption.OK,
                    UserInteractionIcon.Exclamation);
            }
        }

        // -----------------------------------------------------------------
        // Upload / delete
        // -----------------------------------------------------------------

        /// <summary>
        /// The "Upload to Server" button, enabled while a project is selected and no
        /// other operation is running.
        /// </summary>
        public DelegateCommand UploadCommand { get; }

        private async void Upload()
        {
            if (!VerifySettings(requireSelectedProject: true)
                || !_adminModuleUsers.Verify())
            {
                return;
            }

            SaveServerSettings();

            // Started before IsBusy is set, so the previous run's log is replaced as soon as a new
            // operation begins.
            var progress = BeginOperation("Uploading survey...");

            try
            {
                IsBusy = true;

                ProjectUploadExtensions.SendUploadTelemetry(_lighthouseProject, "UploadToHosting");

                // Site checks specific to the selected project are added to the same error list,
                // so one window shows both.
                var errors = _lighthouseProject.StudyVerify(null, default, true);
                SurveyHostConnectionInfoExtensions.StudyVerify(SelectedProject.Model, _lighthouseProject, errors);

                // Warnings alone also open the window. The second argument is true only when there
                // are no errors, and closing it with false cancels the upload. The finally block
                // still ends the operation.
                if (errors.GetErrorCount() > 0 || errors.GetWarningCount() > 0)
                {
                    var errorWindow = new ErrorListWindow();
                    errorWindow.Initialize(errors, errors.GetErrorCount() == 0, true);

                    if (LighthouseApplicationSingleton.Instance.DialogService.Show(errorWindow, true) == false)
                    {
                        return;
                    }
                }

                // The uploader reads the project's server settings, so they are assigned before it
                // is built.
                _lighthouseProject.ServerSettings = _serverSettings;
                var autoUploader = new AutoUploader(_lighthouseProject, SelectedProject.Model,
                    _serverSettings.BrasatecHostRemoteStudyPath, _serverSettings.AdminUser);

                var result = await autoUploader.UploadAsync(progress.Progress, progress.CancellationToken);

                // Stored as the survey URL plus "/admin.html", the same form the admin link in the
                // list uses.
                _serverSettings.AdminModuleURL = result.SurveyUrl + "/admin.html";

                progress.AppendLine("Upload complete. The survey is published at " + result.SurveyUrl + ".");

                // The links and status are rebuilt only after a successful upload. A failed or
                // cancelled one leaves them as they were.
                RebuildSurveyLinks();
                RefreshStatus();
            }
            catch (OperationCanceledException)
            {
                progress.AppendLine("Upload cancelled.");
            }
            catch (AutoUploadException exception)
            {
                progress.AppendLine("Upload failed: " + exception.Message);
                ShowUploadError(exception);
            }
            finally
            {
                EndOperation(progress);
            }
        }

        private LoggingProgressViewModel BeginOperation(string openingLine)
        {
            // Only the previous run's log is disposed. The new one stays bound until the next
            // operation or Shutdown.
            ProgressVM?.Dispose();

            var progress = new LoggingProgressViewModel();

            progress.AppendLine(openingLine);

            ProgressVM = progress;

            return progress;
        }

        private void EndOperation(LoggingProgressViewModel progress)
        {
            // Marks the log as finished but keeps it, so the lines stay readable after the run.
            progress.Complete();
            IsBusy = false;
        }

        /// <summary>
        /// Shows the upload's own error message, with the option of opening the FTP
        /// log folder behind it.
        /// </summary>
        private void ShowUploadError(AutoUploadException exception)
        {
            var window = new AutoUploadErrorWindow
            {
                DataContext = new AutoUploadErrorViewModel(
                    exception.Message,
                    () => _externalProcessService.OpenFolder(AutoUploader.FtpLogFolderPath)),
            };

            LighthouseApplicationSingleton.Instance.DialogService.Show(window, true);
        }

        /// <summary>
        /// The "Delete Survey From Server" button. After confirmation it removes the
        /// survey's files, including its respondent data, from the server.
        /// </summary>
        public DelegateCommand DeleteFromServerCommand { get; }

        private async void DeleteFromServer()
        {
            if (!VerifySettings(requireSelectedProject: true)
                || !_adminModuleUsers.Verify())
            {
                return;
            }

            SaveServerSettings();

            // Anything but an explicit Yes, including closing the dialog, leaves the server
            // untouched and starts no progress log.
            if (LighthouseApplicationSingleton.Instance.DialogService.Present(
                    $"This will remove all files (including ALL respondent data) from the server for the '{_lighthouseProject.GetProjectLabel()}' project. Are you sure you want to continue?",
                    "Lighthouse Studio",
                    UserInteractionOption.YesNo,
                    UserInteractionIcon.Question) != UserInteractionResult.Yes)
            {
                return;
            }

            var progress = BeginOperation("Deleting survey from the server...");

            try
            {
                IsBusy = true;

                var autoUploader = new AutoUploader(_lighthouseProject, SelectedProject.Model,
                    _serverSettings.BrasatecHostRemoteStudyPath, _serverSettings.AdminUser);

                // No cancellation token is passed, so once started the delete cannot be cancelled
                // from this panel.
                await autoUploader.DeleteAsync(progress.Progress);

                progress.AppendLine("Delete complete.");
                // Re-reads the status so the panel shows what is left on the server after the
                // delete.
                RefreshStatus();
            }
            catch (OperationCanceledException)
            {
                progress.AppendLine("Delete cancelled.");
            }
            catch (AutoUploadException exception)
            {
                progress.AppendLine("Delete failed: " + exception.Message);
                ShowUploadError(exception);
            }
            finally
            {
                EndOperation(progress);
            }
        }

        /// <summary>
        /// Checks that the account fields are paired and, when asked, that a project
        /// is selected, reporting what is missing.
        /// </summary>
        /// <param name="requireSelectedProject">
        /// Whether a selected project is required, as it is for upload and delete.
        /// </param>
        public bool VerifySettings(bool requireSelectedProject = false)
        {
            if (!VerifyCredentialsArePaired())
            {
                return false;
            }

            // The project is required only when both credentials are filled in. With neither, this
            // returns true even for upload and delete.
            if (!string.IsNullOrWhiteSpace(Email)
                && !string.IsNullOrWhiteSpace(Password)
                && requireSelectedProject
                && SelectedProject == null)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    Projects.Count == 0
                        ? "Unable to load projects from the hosting server."
                        : "Please select a project to be used by the survey.",
                    "Lighthouse Studio",
                    UserInteractionOption.OK,
                    UserInteractionIcon.Alert);

                return false;
            }

            return true;
        }

        private bool VerifyCredentialsArePaired()
        {
            bool hasEmail = !string.IsNullOrWhiteSpace(Email);
            bool hasPassword = !string.IsNullOrWhiteSpace(Password);

            // Exactly one filled in is the mistake; both or neither is accepted.
            if (hasEmail != hasPassword)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    "Please enter both your Example Survey Company Hosting Account email and password.",
                    "Lighthouse Studio",
                    UserInteractionOption.OK,
                    UserInteractionIcon.Alert);

                return false;
            }

            return true;
        }

        private void SaveServerSettings()
        {
            _serverSettings.BrasatecHostRemoteStudyPath = RemoteSurveyPath?.Trim() ?? string.Empty;
            // The admin module users are copied in on every save, so the uploader and status
            // service see the current list.
            _serverSettings.Users = _adminModuleUsers.AdminModuleCredentials;
            // With a selection, its name is stored. With a loaded list but no selection, the name
            // is cleared. With no list loaded (for example, never signed in), the remembered name
            // is kept so a later load can still reselect it.
            _serverSettings.BrasatecHostSelectedAccount = SelectedProject?.Name
                                                    ?? (Projects.Count > 0 ? string.Empty : _rememberedProjectName)
                                                    ?? string.Empty;
        }
    }
}
