/*
 * Drives a four-step publish wizard whose order comes from the Steps array: details, offline
 * surveys, collaborators, then publish. Each input setter raises change notices for the computed
 * CanGoBack, CanGoNext, CanPublish and Summary properties, and the Prism commands observe those to
 * enable or disable themselves. InitializeAsync can run first to replace the default name with one
 * not already used by the user's owned surveys. PublishAsync then creates the survey through the
 * API client, shares it with any parsed collaborator addresses, and packages and uploads the
 * project. It reports each stage to a fresh progress view model and turns failures into
 * ErrorMessage.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

using Prism.Commands;
using Prism.Mvvm;

using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Publishing.HostedSurveys;
using BRASATEC.Desktop.Data.Lighthouse.Publishing.HostedSurveys.Models;
using BRASATEC.Desktop.Wpf.Progress;
using BRASATEC.Shared.UniqueLabelManager;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;

namespace BRASATEC.LighthouseStudio.Core.ViewModels
{
    /// <summary>
    ///     Turns the open project into a hosted survey, in one pass: gather the name, whether "Offline Surveys" can be turned on, who can see
    ///     the survey once it is live, then create it on the server, share it, package it, and upload it.
    /// </summary>
    public class PublishingWizardViewModel : BindableBase
    {
        /// <summary>
        /// The client and the packager are required. The project may be null and is handed to the
        /// packager as is.
        /// </summary>
        private readonly IHostedSurveysApiClient _client;
        private readonly IHostedSurveyPackager _packager;
        private readonly ILighthouseProject? _project;
        private readonly Guid _projectId;

        /// <summary>
        /// A null defaultSurveyName becomes an empty string, which fails the Details check until a
        /// name is typed. Each command's can-execute delegate reads a computed property, and
        /// ObservesProperty re-queries it whenever that property's change notice is raised.
        /// </summary>
        public PublishingWizardViewModel(
            IHostedSurveysApiClient client,
            IHostedSurveyPackager packager,
            Guid projectId,
            string defaultSurveyName,
            ILighthouseProject? project = null)
        {
            _client = client ?? throw new ArgumentNullException(nameof(client));
            _packager = packager ?? throw new ArgumentNullException(nameof(packager));
            _project = project;
            _projectId = projectId;
            _surveyName = defaultSurveyName ?? string.Empty;

            BackCommand = new DelegateCommand(Back, () => CanGoBack)
                .ObservesProperty(() => CanGoBack);
            NextCommand = new DelegateCommand(Next, () => CanGoNext)
                .ObservesProperty(() => CanGoNext);
            PublishCommand = new DelegateCommand(async () => await PublishAsync().ConfigureAwait(false), () => CanPublish)
                .ObservesProperty(() => CanPublish);
            CloseCommand = new DelegateCommand<Window>(Close);
        }

        /// <summary>
        ///     The Lighthouse project's name for the hosted survey, and its linked id when its id is a guid.
        /// </summary>
        public static PublishingWizardViewModel ForProject(
            IHostedSurveysApiClient client,
            IHostedSurveyPackager packager,
            ILighthouseProject project)
        {
            if (project == null)
            {
                throw new ArgumentNullException(nameof(project));
            }

            // A project id that is not a guid is only traced. The wizard is still built with
            // whatever value TryParse left in projectId, so publishing is not blocked.
            if (!Guid.TryParse(project.ProjectId, out var projectId))
            {
                Trace.WriteLine($"{DateTime.Now} - The open project's id ('{project.ProjectId}') is not a guid; publishing without a project association.");
            }

            return new PublishingWizardViewModel(client, packager, projectId, project.GetProjectLabel(), project);
        }

        /// <summary>
        ///     Suggests an unused name up front so the user does not type one the server will refuse.
        /// </summary>
        public async Task InitializeAsync(CancellationToken cancellationToken = default)
        {
            IsLoading = true;

            try
            {
                // ConfigureAwait(true) resumes on the captured context, so the SurveyName change
                // below raises its notice there.
                var allSurveys = await _client.GetAllAsync(cancellationToken).ConfigureAwait(true);
                // Only the names of surveys the user owns are fed in, so Uniqueify adjusts
                // SurveyName against those names alone.
                var labeler = new UniqueLabelManager(allSurveys.OwnedSurveys.Select(survey => survey.HostedSurveyName), true, false, null);
                SurveyName = labeler.Uniqueify(SurveyName, false);
            }
            catch (OperationCanceledException)
            {
                // Nothing to suggest.
            }
            catch (HostedSurveysApiException e)
            {
                // A cancelled lookup silently keeps the current name. An API failure also keeps
                // the name but shows the message. Other exceptions are not caught; they reach the
                // caller after IsLoading has been reset.
                ErrorMessage = e.Message;
            }
            finally
            {
                IsLoading = false;
            }
        }

        #region Steps

        public PublishingWizardStep CurrentStep
        {
            get => _currentStep;
            private set
            {
                // SetProperty returns false when the value is unchanged, so the notices below are
                // raised only on a real step change. Without them, the tab flags and the commands
                // observing CanGoBack, CanGoNext and CanPublish would keep stale values.
                if (SetProperty(ref _currentStep, value))
                {
                    RaisePropertyChanged(nameof(IsDetailsStep));
                    RaisePropertyChanged(nameof(IsCapiStep));
                    RaisePropertyChanged(nameof(IsCollaboratorsStep));
                    RaisePropertyChanged(nameof(IsPublishStep));
                    RaisePropertyChanged(nameof(SelectedTabIndex));
                    RaisePropertyChanged(nameof(CanGoBack));
                    RaisePropertyChanged(nameof(CanGoNext));
                    RaisePropertyChanged(nameof(CanPublish));
                }
            }
        }

        public bool IsDetailsStep => CurrentStep == PublishingWizardStep.Details;
        public bool IsCapiStep => CurrentStep == PublishingWizardStep.Capi;
        public bool IsCollaboratorsStep => CurrentStep == PublishingWizardStep.Collaborators;
        public bool IsPublishStep => CurrentStep == PublishingWizardStep.Publish;

        /// <summary>
        ///     The TabControl in the view is bound to this, the same way the Publishing Manager does it.
        /// </summary>
        public int SelectedTabIndex
        {
            // The tab index is the step's underlying integer value.
            get => (int)CurrentStep;
            set
            {
                // An index outside 0 to 3, such as -1, is ignored and leaves the step as is.
                // Picking a tab this way skips Next's validation, which is why CanPublish rechecks
                // every step.
                if (value >= 0 && value <= 3)
                {
                    CurrentStep = (PublishingWizardStep)value;
                }
            }
        }

        /// <summary>
        /// Back, Next, CanGoBack and FirstUnsatisfiedStep all use this order. Reordering it changes
        /// both the navigation and which failing step is reported first.
        /// </summary>
        private static readonly PublishingWizardStep[] Steps =
        {
            PublishingWizardStep.Details,
            PublishingWizardStep.Capi,
            PublishingWizardStep.Collaborators,
            PublishingWizardStep.Publish
        };

        #endregion

        #region Inputs

        private bool _isLoading;

        private string _collaboratorEmails = string.Empty;
        private PublishingWizardStep _currentStep;

        public bool IsLoading
        {
            get => _isLoading;
            private set => SetProperty(ref _isLoading, value);
        }

        #endregion

        private string _surveyName;

        public string SurveyName
        {
            get => _surveyName;
            set
            {
                // CanGoNext, CanPublish and Summary all read the inputs on every get, so each
                // input change re-raises all three.
                if (SetProperty(ref _surveyName, value))
                {
                    RaisePropertyChanged(nameof(CanGoNext));
                    RaisePropertyChanged(nameof(CanPublish));
                    RaisePropertyChanged(nameof(Summary));
                }
            }
        }

        private bool _capiEnabled;

        public bool CapiEnabled
        {
            get => _capiEnabled;
            set
            {
                if (SetProperty(ref _capiEnabled, value))
                {
                    RaisePropertyChanged(nameof(CanGoNext));
                    RaisePropertyChanged(nameof(CanPublish));
                    RaisePropertyChanged(nameof(Summary));
                }
            }
        }

        /// <summary>
        ///     One email address per line; commas and semicolons separate the same way. Leave empty to publish on its own.
        /// </summary>
        public string CollaboratorEmails
        {
            get => _collaboratorEmails;
            set
            {
                // Changing the list also changes the Collaborators step's validation result, which
                // feeds CanGoNext and CanPublish.
                if (SetProperty(ref _collaboratorEmails, value))
                {
                    RaisePropertyChanged(nameof(CanGoNext));
                    RaisePropertyChanged(nameof(CanPublish));
                    RaisePropertyChanged(nameof(Summary));
                }
            }
        }

        private List<string> ParsedCollaborators => (_collaboratorEmails ?? string.Empty)
            .Split(new[] { '\r', '\n', ',', ';' }, StringSplitOptions.RemoveEmptyEntries)
            .Select(email => email.Trim())
            .Where(email => email.Length > 0)
            .ToList();

        #region Progress

        private LoggingProgressViewModel _progressVM;

        /// <summary>
        ///     Null until publishing has started.
        /// </summary>
        public LoggingProgressViewModel ProgressVM
        {
            get => _progressVM;
            private set => SetProperty(ref _progressVM, value);
        }

        #endregion

        private bool _isBusy;

        public bool IsBusy
        {
            get => _isBusy;
            private set
            {
                // Being busy disables back, next and publish, so a change here re-queries all
                // three commands.
                if (SetProperty(ref _isBusy, value))
                {
                    RaisePropertyChanged(nameof(CanGoBack));
                    RaisePropertyChanged(nameof(CanGoNext));
                    RaisePropertyChanged(nameof(CanPublish));
                }
            }
        }

        private bool _isFinished;

        public bool IsFinished
        {
            get => _isFinished;
            private set
            {
                // Once finished, back and publish stay off and the close button's text switches.
                if (SetProperty(ref _isFinished, value))
                {
                    RaisePropertyChanged(nameof(CanGoBack));
                    RaisePropertyChanged(nameof(CanPublish));
                    RaisePropertyChanged(nameof(CloseButtonText));
                }
            }
        }

        private HostedSurveyModel _publishedSurvey;

        /// <summary>
        ///     Null until publishing has succeeded; a failure leaves this null so the caller never shows success for a
        ///     survey that did not make it to the server.
        /// </summary>
        public HostedSurveyModel PublishedSurvey
        {
            get => _publishedSurvey;
            private set => SetProperty(ref _publishedSurvey, value);
        }

        #region Summary

        private string _errorMessage;

        /// <summary>
        ///     A failure in plain language; the log has the technical detail. Empty while things are going well.
        /// </summary>
        public string ErrorMessage
        {
            get => _errorMessage;
            private set
            {
                if (SetProperty(ref _errorMessage, value))
                {
                    RaisePropertyChanged(nameof(HasError));
                }
            }
        }

        public bool HasError => !string.IsNullOrEmpty(ErrorMessage);

        public string Summary
        {
            get
            {
                // Example: name Q1, offline surveys off and no addresses give three lines: Create
                // "Q1"., Offline Surveys is off., No collaborators.
                var lines = new List<string>
                {
                    $"Create \"{SurveyName}\".",
                    CapiEnabled ? "Offline Surveys is on." : "Offline Surveys is off.",
                };

                var collaborators = ParsedCollaborators;
                lines.Add(collaborators.Count == 0
                    ? "No collaborators."
                    : $"Shared with {string.Join(", ", collaborators)}.");

                return string.Join(Environment.NewLine, lines);
            }
        }

        #endregion

        #region Commands

        public DelegateCommand BackCommand { get; }
        public DelegateCommand NextCommand { get; }
        public DelegateCommand PublishCommand { get; }

        /// <summary>
        /// False on the first step, while busy, and after a successful publish.
        /// </summary>
        public bool CanGoBack => !IsBusy && !IsFinished && CurrentStep != Steps[0];

        /// <summary>
        /// Evaluates the current step's rules on each query, so an invalid input disables Next
        /// without Next having to run. It is always false on the last step.
        /// </summary>
        public bool CanGoNext => !IsBusy && !IsPublishStep && ValidateCurrentStep() == null;

        /// <summary>
        ///     Every step's own rules are checked at publish time too, so reaching the last step by other means can never
        ///     skip them.
        /// </summary>
        public bool CanPublish => !IsBusy && !IsFinished && IsPublishStep && FirstUnsatisfiedStep() == null;

        #endregion

        #region Validation / navigation

        /// <summary>
        ///     The first step whose rules fail, or null when the wizard can publish. Every step's own rules are checked at
        ///     publish time, so reaching the last step by other means can never skip them.
        /// </summary>
        public PublishingWizardStep? FirstUnsatisfiedStep()
        {
            // Walks Steps in order. With a blank name and a bad address, the Details step is
            // returned, not Collaborators.
            foreach (var step in Steps)
            {
                if (Validate(step) != null)
                {
                    return step;
                }
            }

            return null;
        }

        private void Back()
        {
            // The index is 0 on the first step and -1 for a value not in Steps. Both leave the
            // step unchanged.
            var index = Array.IndexOf(Steps, CurrentStep);
            if (index <= 0)
            {
                return;
            }

            // Clears any message left by a failed Next or publish before moving.
            ErrorMessage = null;
            CurrentStep = Steps[index - 1];
        }

        private void Next()
        {
            // A failing check writes its message to ErrorMessage and stays on the step. So even if
            // Next executes anyway, invalid input still cannot pass.
            var error = ValidateCurrentStep();
            if (error != null)
            {
                ErrorMessage = error;
                return;
            }

            var index = Array.IndexOf(Steps, CurrentStep);
            // There is no move from the last step or from an unknown one. Publishing, not Next, is
            // what finishes the final step.
            if (index < 0 || index >= Steps.Length - 1)
            {
                return;
            }

            ErrorMessage = null;
            CurrentStep = Steps[index + 1];
        }

        public string ValidateCurrentStep() => Validate(CurrentStep);

        private string Validate(PublishingWizardStep step)
        {
            switch (step)
            {
                case PublishingWizardStep.Details:
                    // Example: a 129-character name passes the blank check and fails the length
                    // check. A name of only whitespace fails the first check.
                    if (string.IsNullOrWhiteSpace(SurveyName))
                    {
                        return "Enter a name for the hosted survey.";
                    }

                    if (SurveyName.Length > 128)
                    {
                        return "The name must be 128 characters or fewer.";
                    }

                    return null;

                case PublishingWizardStep.Capi:
                    // Offline surveys is a yes/no choice with no rule to break.
                    return null;

                case PublishingWizardStep.Collaborators:
                    // Every parsed entry must pass the shape check. All failures are listed
                    // together, and an empty list passes.
                    var malformed = ParsedCollaborators.Where(email => !IsProbablyAnEmailAddress(email)).ToArray();
                    return malformed.Length > 0
                        ? $"These do not look like email addresses: {string.Join(", ", malformed)}"
                        : null;

                default:
                    return null;
            }
        }

        private static bool IsProbablyAnEmailAddress(string email)
        {
            // A cheap check, not an anticipation of what the server decides is well formed.
            if (string.IsNullOrWhiteSpace(email) || email.Any(char.IsWhiteSpace))
            {
                return false;
            }

            var at = email.IndexOf('@');
            return at > 0 && at == email.LastIndexOf('@') && email.IndexOf('.', at) > at + 1 && !email.EndsWith(".", StringComparison.Ordinal);
        }

        #endregion

        public async Task PublishAsync()
        {
            // IsBusy is set before the first await, so a second call made while a run is in
            // progress returns here.
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            ErrorMessage = null;

            // Each run gets a new progress view model whose cancellation token drives every step.
            // Cancelling from the progress view, or from Close, stops this run.
            var progress = new LoggingProgressViewModel();
            ProgressVM = progress;
            try
            {
                var cancellationToken = progress.CancellationToken;
                // Creation and sharing complete before packaging begins. The survey id returned by
                // creation is what UploadAsync sends the files to.
                var survey = await CreateSurveyAsync(progress, cancellationToken).ConfigureAwait(true);
                await UploadAsync(survey, progress, cancellationToken).ConfigureAwait(true);

                PublishedSurvey = survey;
                IsFinished = true;

                progress.AppendLine("Publishing finished. The survey goes live once the server has deployed the files.");
            }
            catch (OperationCanceledException)
            {
                progress.AppendLine("Publishing was cancelled.");
                ErrorMessage = "Publishing was cancelled.";
            }
            catch (HostedSurveysApiException e)
            {
                // API errors carry a message meant for the user, so it goes both to the log and to
                // ErrorMessage. Any other exception is traced in full and replaced by a generic
                // message.
                progress.AppendLine(e.Message);
                ErrorMessage = e.Message;
            }
            catch (Exception e)
            {
                Trace.WriteLine($"{DateTime.Now} - Publishing to Sawtooth hosting failed: {e}");
                progress.AppendLine("Publishing failed.");
                ErrorMessage = "Something went wrong while publishing. The log below has the details.";
            }
            finally
            {
                // Runs on success and on every failure: the progress view is marked complete and
                // IsBusy clears. Because IsFinished stays false after a failure, CanPublish turns
                // back on.
                progress.Complete();
                IsBusy = false;
            }
        }

        /// <summary>
        ///     Creates the survey, and shares it if collaborators were listed.
        /// </summary>
        private async Task<HostedSurveyModel> CreateSurveyAsync(LoggingProgressViewModel progress, CancellationToken cancellationToken)
        {
            progress.AppendLine($"Creating \"{SurveyName}\"...");

            var survey = await _client.CreateAsync(
                new CreateHostedSurveyRequestModel
                {
                    HostedSurveyName = SurveyName,
                    LighthouseProjectId = _projectId,
                    CapiEnabled = CapiEnabled,
                },
                cancellationToken).ConfigureAwait(true);

            progress.AppendLine("Created the hosted survey.");
            // The access code is logged only when the server reports offline surveys on and
            // returns a non-blank code.
            if (survey.CapiEnabled && !string.IsNullOrWhiteSpace(survey.CapiAccessCode))
            {
                progress.AppendLine($"Offline Surveys access code: {survey.CapiAccessCode}");
            }

            // Re-parsed here. With no addresses, the share call is skipped.
            var collaborators = ParsedCollaborators;
            if (collaborators.Count > 0)
            {
                await ShareAsync(survey, collaborators, progress, cancellationToken).ConfigureAwait(true);
            }

            return survey;
        }

        /// <summary>
        ///     An address with no Sawtooth account is surfaced rather than failing the share - the survey is created either way.
        /// </summary>
        private async Task ShareAsync(
            HostedSurveyModel survey,
            List<string> collaborators,
            LoggingProgressViewModel progress,
            CancellationToken cancellationToken)
        {
            progress.AppendLine($"Sharing with {collaborators.Count} collaborator(s)...");

            try
            {
                // One request sends all the addresses, and result.Accepted lists those the server
                // added.
                var result = await _client.AddCollaboratorsAsync(
                    survey.Id,
                    new AddCollaboratorsRequestModel { Emails = collaborators },
                    cancellationToken).ConfigureAwait(true);

                var unmatched = collaborators
                    .Where(email => !result.Accepted.Any(added => string.Equals(added, email, StringComparison.OrdinalIgnoreCase)))
                    .ToArray();

                progress.AppendLine($"Shared the survey with {result.Accepted.Count} collaborator(s).");
                if (unmatched.Length > 0)
                {
                    progress.AppendLine($"These addresses have no Sawtooth account with hosting, and were not added: {string.Join(", ", unmatched)}");
                }
            }
            catch (HostedSurveysApiException e)
            {
                // An API error while sharing is logged and swallowed, so the upload still runs.
                // Cancellation and other exceptions propagate to PublishAsync.
                progress.AppendLine($"The survey was created but could not be shared: {e.Message}");
            }
        }

        /// <summary>
        ///     Packages the project and uploads the archive as a stream.
        /// </summary>
        private async Task UploadAsync(HostedSurveyModel survey, LoggingProgressViewModel progress, CancellationToken cancellationToken)
        {
            // The using declaration disposes the package when the method exits, after the upload.
            // Packaging reports to the progress view's Progress reporter.
            using var package = await _packager.CreateAsync(_project, progress.Progress, cancellationToken).ConfigureAwait(true);
            // Stops before uploading if cancellation arrived while packaging was finishing.
            cancellationToken.ThrowIfCancellationRequested();

            // Integer division rounds down: 1536 bytes prints 1 KB, and anything under 1024 bytes
            // prints 0 KB.
            progress.AppendLine($"Uploading {package.SizeInBytes / 1024} KB...");
            // The read stream is disposed as soon as the upload call completes, before the package
            // itself.
            using (var archive = package.OpenRead())
            {
                await _client.UploadAsync(survey.Id, archive, package.FileName, cancellationToken).ConfigureAwait(true);
            }

            progress.AppendLine("Uploaded the survey files.");
        }

        #region Close

        public DelegateCommand<Window> CloseCommand { get; }

        /// <summary>
        ///     "Cancel" until there is something worth not losing; afterwards simply "Close".
        /// </summary>
        public string CloseButtonText => IsFinished ? "_Close" : "_Cancel";

        public void Close(Window window)
        {
            if (window == null)
            {
                return;
            }

            // A running publish is asked to cancel through its progress view model. The window
            // closes right away without waiting for the run to stop.
            if (IsBusy)
            {
                ProgressVM?.CancelCommand.Execute();
            }

            // True only after a successful publish, so the caller can tell success apart from a
            // cancel or a failure.
            window.DialogResult = IsFinished;
            window.Close();
        }

        #endregion
    }
}
