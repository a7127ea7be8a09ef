using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Desktop.Data.Lighthouse.Publishing.Api;
using BRASATEC.Desktop.Data.Lighthouse.Publishing.HostedSurveys;
using BRASATEC.Desktop.Data.Lighthouse.Publishing.HostedSurveys.Models;
using BRASATEC.ZaldeVia.Classes;

namespace BRASATEC.LighthouseStudio.Core.ViewModels
{
    /// <summary>
    /// One hosted survey, as shown on the project that owns it. Everything a row needs to <i>say</i> —
    /// name, status, dates, respondent links — is a plain property here, and every command hands the
    /// survey itself to <see cref="IHostedSurveyActions"/>.
    /// </summary>
    public class HostedSurveyViewModel : BindableBase
    {
        private readonly IHostedSurveyActions _actions;

        private string _surveyName;
        private bool _belongsToThisProject;
        private bool _isOwned;
        private string _remotePath;
        private HostedSurveyDeploymentStatus _status;
        private string _deploymentError;
        private bool _isBusy;

        // Created
        private DateTime? _createdDate;

        // CAPI
        private bool _capiEnabled;
        private string _capiAccessCode;

        // Field statistics. Unknown until the Admin Module reports them.
        private bool _hasFieldStatistics;
        private int _disqualifieds;
        private bool _isClosed;
        private bool _isPaused;
        private int _completes;
        private int _incompletes;

        // Last publish
        private DateTime? _lastPublishTime;
        private string _lastPublishedBy;

        // Respondent links
        private string _respondentLinkWithVariables;

        // Collaborators
        private bool _hasCollaboratorList;

        /// <summary>
        /// This is filled only by ApplyFieldStatistics, and HasQuotas is raised there rather than
        /// by the collection.
        /// </summary>
        public ObservableCollection<HostedSurveyQuota> Quotas { get; } = new ObservableCollection<HostedSurveyQuota>();

        /// <param name="actions">Required: the handlers every command on this row calls.</param>
        public HostedSurveyViewModel(IHostedSurveyActions actions)
        {
            // Every command delegates to these handlers, so a missing one fails here rather than
            // on the first click.
            _actions = actions ?? throw new ArgumentNullException(nameof(actions));

            // These collections are created once and only cleared and refilled later, so bindings
            // to them stay valid.
            Links         = new ObservableCollection<HostedSurveyLink>();
            Collaborators = new ObservableCollection<string>();

            // ObservesProperty re-queries CanExecute whenever CanUpload is raised, which is why
            // every input to CanUpload also raises it. The same holds for the next three commands.
            UploadCommand = new DelegateCommand(
                () => _actions.Upload(this),
                () => CanUpload).ObservesProperty(() => CanUpload);

            DeleteCommand = new DelegateCommand(
                () => _actions.Delete(this),
                () => CanDelete).ObservesProperty(() => CanDelete);

            TestCommand = new DelegateCommand(
                () => _actions.Test(this),
                () => CanTest).ObservesProperty(() => CanTest);

            TogglePausedCommand = new DelegateCommand(
                () => _actions.TogglePaused(this),
                () => CanTogglePaused).ObservesProperty(() => CanTogglePaused);

            // These two commands have no CanExecute, so they are always enabled whatever the
            // status, ownership or busy state.
            EditCollaboratorsCommand = new DelegateCommand(() => _actions.EditCollaborators(this));
            EditDetailsCommand       = new DelegateCommand(() => _actions.EditDetails(this));

            // Both link commands pass the chip's link through, and the parameter may be null if
            // the binding supplies none.
            OpenLinkCommand = new DelegateCommand<HostedSurveyLink>(
                link => _actions.OpenLink(this, link));

            CopyLinkCommand = new DelegateCommand<HostedSurveyLink>(CopyLink);
        }

        /// <summary>
        /// Builds a row from the listing, before the detail call has answered; <see cref="ApplyDetail"/>
        /// fills in the rest once it has.
        /// </summary>
        /// <param name="isOwned">Whether the current user owns this survey, decided by the caller.</param>
        public static HostedSurveyViewModel FromListItem(HostedSurveyListItemModel survey,
                                                         IHostedSurveyActions      actions,
                                                         Guid                      currentProjectId,
                                                         bool                      isOwned)
        {
            // The object initializer runs after the constructor, so the commands already exist
            // when these setters raise their change notifications.
            return new HostedSurveyViewModel(actions)
            {
                Id                    = survey.Id,
                SurveyName            = survey.HostedSurveyName,
                HostedProjectId       = survey.LighthouseProjectId,
                BelongsToThisProject  = survey.LighthouseProjectId == currentProjectId
                                     && currentProjectId != Guid.Empty,
                IsOwned               = isOwned,
                Status                = survey.Status,
            };
        }

        /// <summary>
        /// Completes the row from the detail call once it has answered.
        /// </summary>
        public void ApplyDetail(HostedSurveyModel survey)
        {
            // A null detail leaves the row exactly as the listing built it.
            if (survey is null) return;

            // Name, project and status are taken again from the detail, so they replace what the
            // listing gave.
            SurveyName      = survey.HostedSurveyName;
            HostedProjectId = survey.LighthouseProjectId;
            Status          = survey.Status;
            DeploymentError = survey.DeploymentError;

            // CreatedDate is always set from the detail call, converted to local time.
            // LastPublishTime stays null when the server has no publish time.
            CreatedDate      = survey.CreatedDate.LocalDateTime;
            LastPublishTime  = survey.LastPublishTime?.LocalDateTime;
            LastPublishedBy  = survey.LastUserWhoPublished;

            CapiEnabled    = survey.CapiEnabled;
            CapiAccessCode = survey.CapiAccessCode;
        }

        /// <summary>The server's identifier for this survey.</summary>
        public Guid Id { get; private set; }

        public string SurveyName
        {
            get => _surveyName;
            set => SetProperty(ref _surveyName, value);
        }

        public Guid HostedProjectId { get; private set; }

        /// <summary>
        /// Whether this survey was published from the project that is open right now.
        /// </summary>
        public bool BelongsToThisProject
        {
            get => _belongsToThisProject;
            set
            {
                // SetProperty returns false when the value is unchanged, so the dependent
                // notifications fire only on a real change. The same pattern holds in the other
                // setters.
                if (!SetProperty(ref _belongsToThisProject, value)) return;
                RaisePropertyChanged(nameof(CanUpload));
                RaisePropertyChanged(nameof(UploadToolTip));
                RaisePropertyChanged(nameof(CanTest));
                RaisePropertyChanged(nameof(TestToolTip));
                RaisePropertyChanged(nameof(CanTogglePaused));
                RaisePropertyChanged(nameof(TogglePausedToolTip));
                // Every property that reads BelongsToThisProject is raised here. Add a new one to
                // this list when it too depends on the flag.
                RaisePropertyChanged(nameof(ShowsProjectActions));
            }
        }

        /// <summary>
        /// True when this is the user's own survey, false when it was shared with them as a
        /// collaborator.
        /// </summary>
        public bool IsOwned
        {
            get => _isOwned;
            set
            {
                if (!SetProperty(ref _isOwned, value)) return;

                RaisePropertyChanged(nameof(OwnershipText));
                RaisePropertyChanged(nameof(OwnershipAutomationName));
                RaisePropertyChanged(nameof(CanDelete));
                RaisePropertyChanged(nameof(DeleteToolTip));
            }
        }

        /// <summary>
        /// The <b>Ownership</b> grid column: tells the user's own surveys apart from the ones
        /// colleagues shared with them.
        /// </summary>
        public string OwnershipText => IsOwned ? "Owner" : "Collaborator";

        /// <summary>
        /// What a screen reader announces for the row's ownership.
        /// </summary>
        public string OwnershipAutomationName => IsOwned
            ? "You own this survey"
            : "Shared with you as a collaborator";

        /// <summary>
        /// Whether this row is the survey the open project published, and so the only one the project's
        /// own buttons may act on. <see cref="DeleteCommand"/> is not gated on it.
        /// </summary>
        public bool ShowsProjectActions => BelongsToThisProject;

        public string RemotePath
        {
            get => _remotePath;
            set => SetProperty(ref _remotePath, value);
        }

        /// <summary>
        /// Where this survey is in its deployment.
        /// </summary>
        public HostedSurveyDeploymentStatus Status
        {
            get => _status;
            set
            {
                if (!SetProperty(ref _status, value)) return;

                // Everything derived from Status is listed here. A new status-dependent property
                // has to be added, or bindings to it will go stale.
                RaisePropertyChanged(nameof(IsPublished));
                RaisePropertyChanged(nameof(IsDeploying));
                RaisePropertyChanged(nameof(StatusText));
                RaisePropertyChanged(nameof(StatusInParentheses));
                RaisePropertyChanged(nameof(HasDeploymentError));
                RaisePropertyChanged(nameof(DeploymentErrorText));
                RaisePropertyChanged(nameof(CanUpload));
                RaisePropertyChanged(nameof(UploadToolTip));
                RaisePropertyChanged(nameof(CanDelete));
                RaisePropertyChanged(nameof(HasDeployedSite));
                RaisePropertyChanged(nameof(CanTest));
                RaisePropertyChanged(nameof(TestToolTip));
                RaisePropertyChanged(nameof(DeleteToolTip));
                RaisePropertyChanged(nameof(TogglePausedText));
                RaisePropertyChanged(nameof(CanTogglePaused));
                RaisePropertyChanged(nameof(TogglePausedToolTip));

                // HasDeployedSite depends only on Status, so the links appear and disappear with
                // each status change.
                RebuildLinks();
            }
        }

        public bool IsPublished => Status == HostedSurveyDeploymentStatus.Live;

        /// <summary>
        /// Disabling counts as deploying, since both are server-side transitions still in progress.
        /// </summary>
        public bool IsDeploying =>
               Status == HostedSurveyDeploymentStatus.Deploying
            || Status == HostedSurveyDeploymentStatus.Disabling;

        /// <summary>
        /// Derived from <see cref="Status"/> rather than mirroring it.
        /// </summary>
        public string StatusText
        {
            get
            {
                switch (Status)
                {
                    case HostedSurveyDeploymentStatus.NotDeployed:          return "Not published";
                    case HostedSurveyDeploymentStatus.Deploying:            return "Deploying…";
                    case HostedSurveyDeploymentStatus.Live:              return "Live";
                    case HostedSurveyDeploymentStatus.DeployFailed:               return "Deployment failed";
                    case HostedSurveyDeploymentStatus.Disabling:             return "Disabling…";
                    case HostedSurveyDeploymentStatus.PendingDeletion:        return "Pending deletion";
                    // An unlisted status gives an empty text, so StatusInParentheses then reads
                    // "()".
                    default:                                      return string.Empty;
                }
            }
        }

        public string DeploymentError
        {
            get => _deploymentError;
            private set
            {
                if (!SetProperty(ref _deploymentError, value)) return;
                RaisePropertyChanged(nameof(HasDeploymentError));
                RaisePropertyChanged(nameof(DeploymentErrorText));
            }
        }

        /// <summary>
        /// Only ever <c>true</c> together with <see cref="HostedSurveyDeploymentStatus.DeployFailed"/>, so a
        /// stale error does not advertise a failure the survey has since recovered from.
        /// </summary>
        public bool HasDeploymentError => Status == HostedSurveyDeploymentStatus.DeployFailed && !string.IsNullOrWhiteSpace(DeploymentError);

        public string DeploymentErrorText => HasDeploymentError
            ? "The server could not deploy this survey: " + DeploymentError
            : string.Empty;

        /// <summary>
        /// <see cref="StatusText"/> wrapped in parentheses.
        /// </summary>
        public string StatusInParentheses => "(" + StatusText + ")";

        /// <summary>
        /// The Pause/Resume command's own button label: what the button will <i>do</i>, while
        /// <see cref="AcceptingResponsesText"/> says what the survey is <i>doing</i>.
        /// </summary>
        public string TogglePausedText => IsPaused ? "Resume" : "Pause";

        /// <summary>
        /// Whether a command on this row is currently running.
        /// </summary>
        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                if (!SetProperty(ref _isBusy, value)) return;
                RaisePropertyChanged(nameof(CanUpload));
                RaisePropertyChanged(nameof(UploadToolTip));
                RaisePropertyChanged(nameof(CanDelete));
                RaisePropertyChanged(nameof(DeleteToolTip));
                RaisePropertyChanged(nameof(CanTogglePaused));
                RaisePropertyChanged(nameof(TogglePausedToolTip));
            }
        }

        /// <summary>
        /// Failed, Deploying, Disabling and PendingDeletion all block uploads. Only a survey that
        /// is not yet published or already live can take one.
        /// </summary>
        public bool CanUpload =>
               !IsBusy
            && BelongsToThisProject
            && (Status == HostedSurveyDeploymentStatus.NotDeployed || Status == HostedSurveyDeploymentStatus.Live);

        public string UploadToolTip
        {
            get
            {
                if (!BelongsToThisProject)
                    return "This survey was published from a different project. Open that project to upload to it.";
                // Failed is checked before the general status test, so a failed survey gets the
                // delete-and-republish advice instead of being told to wait.
                if (Status == HostedSurveyDeploymentStatus.DeployFailed)
                    return "This survey's deployment failed, so it cannot take an upload. Delete it and publish again.";
                if (Status != HostedSurveyDeploymentStatus.NotDeployed
                    && Status != HostedSurveyDeploymentStatus.Live)
                    return "This survey is " + StatusText.TrimEnd('…') + " and cannot take an upload until that finishes.";
                return "Package this project's files and upload them to this hosted survey";
            }
        }

        /// <summary>
        /// Only the owner may delete a survey, and a survey already pending deletion cannot be deleted again.
        /// </summary>
        public bool CanDelete => !IsBusy && IsOwned && Status != HostedSurveyDeploymentStatus.PendingDeletion;

        public string TestToolTip
        {
            get
            {
                if (!BelongsToThisProject)
                    return "This survey was published from a different project. Open that project to test it.";
                if (Status == HostedSurveyDeploymentStatus.DeployFailed)
                    return "This survey's deployment failed, so there is nothing to test.";
                if (!HasDeployedSite)
                    return "This survey is " + StatusText.TrimEnd('…') + ", so there is nothing to test yet.";
                return "Open the survey in test mode";
            }
        }

        public string TogglePausedToolTip
        {
            get
            {
                if (!BelongsToThisProject)
                    return "This survey was published from a different project. Open that project to pause it.";
                if (Status == HostedSurveyDeploymentStatus.DeployFailed)
                    return "This survey's deployment failed, so it never started taking responses.";
                if (!HasDeployedSite)
                    return "This survey is " + StatusText.TrimEnd('…') + ", so it is not taking responses yet.";
                // This is checked before the paused state, because without statistics IsPaused
                // still holds only its default of false.
                if (!HasFieldStatistics)
                    return "Lighthouse Studio couldn't reach this survey's Admin Module, so it cannot tell whether the survey is running.";
                // A survey that is closed and not paused gets the Admin Module message. A survey
                // that is paused gets the Resume hint whether or not it is also closed.
                if (IsClosed && !IsPaused)
                    return "This survey was closed from its Admin Module, which shows respondents a message. Reopen it there.";
                if (!IsPaused)
                    return "Pause this survey so it stops accepting responses";
                return "Resume this survey so it accepts responses again";
            }
        }

        public string DeleteToolTip
        {
            get
            {
                if (Status == HostedSurveyDeploymentStatus.PendingDeletion)
                    return "This survey is already scheduled for deletion.";
                if (!IsOwned)
                    return "This survey belongs to someone who shared it with you. Only its owner can delete it.";
                return "Delete this survey and all of its data from the server";
            }
        }

        public DateTime? CreatedDate
        {
            get => _createdDate;
            set
            {
                if (SetProperty(ref _createdDate, value)) RaisePropertyChanged(nameof(CreatedDateText));
            }
        }

        /// <summary>A dash stands in for a date the server never returned.</summary>
        public string CreatedDateText => _createdDate?.ToShortDateString() ?? "—";

        public bool CapiEnabled
        {
            get => _capiEnabled;
            set
            {
                if (SetProperty(ref _capiEnabled, value)) RaisePropertyChanged(nameof(CapiText));
            }
        }

        /// <summary>
        /// A plain On or Off for the grid, raised whenever CapiEnabled changes.
        /// </summary>
        public string CapiText => CapiEnabled ? "On" : "Off";

        public string CapiAccessCode
        {
            get => _capiAccessCode;
            set => SetProperty(ref _capiAccessCode, value);
        }

        /// <summary>
        /// Whether field statistics have been applied, separate from whether any value in them is nonzero.
        /// </summary>
        public bool HasFieldStatistics => _hasFieldStatistics;

        public void ApplyFieldStatistics(int completes, int incompletes, int disqualifieds, bool isOpen,
                                         bool isPaused,
                                         IReadOnlyList<HostedSurveyQuota> quotas = null)
        {
            // The flag is set before the counts so that the text notifications their setters raise
            // already show numbers rather than dashes.
            _hasFieldStatistics = true;
            Completes       = completes;
            Incompletes     = incompletes;
            Disqualifieds   = disqualifieds;
            // The server reports whether the survey is open, and the row keeps the inverse, so
            // isOpen false becomes IsClosed true.
            IsClosed        = !isOpen;
            IsPaused        = isPaused;

            Quotas.Clear();
            // A null quota list counts as no quotas. The old quotas are always cleared, so quotas
            // from an earlier call never linger.
            foreach (var q in quotas ?? new List<HostedSurveyQuota>()) Quotas.Add(q);

            // HasFieldStatistics has no setter of its own, so this and everything derived from it
            // must be raised here by hand, even when every count is unchanged.
            RaisePropertyChanged(nameof(HasFieldStatistics));
            RaisePropertyChanged(nameof(CompletesText));
            RaisePropertyChanged(nameof(IncompletesText));
            RaisePropertyChanged(nameof(DisqualifiedsText));
            RaisePropertyChanged(nameof(HasQuotas));
            RaisePropertyChanged(nameof(CanTogglePaused));
            RaisePropertyChanged(nameof(TogglePausedText));
            RaisePropertyChanged(nameof(TogglePausedToolTip));
            RaisePropertyChanged(nameof(AcceptingResponsesText));
            RaisePropertyChanged(nameof(AcceptingResponsesAutomationName));

            // Measurements arrived, which the Pause/Resume command was waiting for.
            TogglePausedCommand.RaiseCanExecuteChanged();
        }

        public int Disqualifieds
        {
            get => _disqualifieds;
            set => SetProperty(ref _disqualifieds, value);
        }

        /// <summary>True when the survey has been closed from its Admin Module, which shows respondents a message rather than a blank page.</summary>
        public bool IsClosed
        {
            get => _isClosed;
            set
            {
                if (!SetProperty(ref _isClosed, value)) return;
                RaisePropertyChanged(nameof(TogglePausedText));
                RaisePropertyChanged(nameof(TogglePausedToolTip));
                RaisePropertyChanged(nameof(AcceptingResponsesText));
                RaisePropertyChanged(nameof(AcceptingResponsesAutomationName));
            }
        }

        /// <summary>True when the survey is paused and not accepting responses.</summary>
        public bool IsPaused
        {
            get => _isPaused;
            set
            {
                if (!SetProperty(ref _isPaused, value)) return;
                RaisePropertyChanged(nameof(TogglePausedText));
                RaisePropertyChanged(nameof(TogglePausedToolTip));
                RaisePropertyChanged(nameof(AcceptingResponsesText));
                RaisePropertyChanged(nameof(AcceptingResponsesAutomationName));
            }
        }

        /// <summary>
        /// Whether the Pause/Resume command may act on this row right now. Requires the measured state,
        /// not just the deployment status.
        /// </summary>
        public bool CanTogglePaused => !IsBusy && BelongsToThisProject && HasDeployedSite && HasFieldStatistics;

        public string AcceptingResponsesText => IsClosed ? "Closed" : IsPaused ? "Paused" : "Open";
        public string AcceptingResponsesAutomationName => IsClosed || IsPaused
            ? "This survey is not accepting responses"
            : "This survey is accepting responses";

        public int Completes
        {
            get => _completes;
            set
            {
                if (SetProperty(ref _completes, value)) RaisePropertyChanged(nameof(CompletesText));
            }
        }

        /// <summary>
        /// Dashes until <see cref="HasFieldStatistics"/>, so a survey whose Admin Module could
        /// not be reached is not shown as one with no completes.
        /// </summary>
        public string CompletesText => HasFieldStatistics ? Completes.ToString() : "—";

        public int Incompletes
        {
            get => _incompletes;
            set
            {
                if (SetProperty(ref _incompletes, value)) RaisePropertyChanged(nameof(IncompletesText));
            }
        }

        public string IncompletesText => HasFieldStatistics ? Incompletes.ToString() : "—";

        public string DisqualifiedsText => HasFieldStatistics ? Disqualifieds.ToString() : "—";

        /// <summary>True when the applied statistics carried at least one quota.</summary>
        public bool HasQuotas => Quotas.Count > 0;

        public DateTime? LastPublishTime
        {
            get => _lastPublishTime;
            set
            {
                if (SetProperty(ref _lastPublishTime, value)) RaisePropertyChanged(nameof(LastPublishText));
            }
        }

        public string LastPublishedBy
        {
            get => _lastPublishedBy;
            set
            {
                if (SetProperty(ref _lastPublishedBy, value)) RaisePropertyChanged(nameof(LastPublishText));
            }
        }

        /// <summary>
        /// The time and the user of the last publish, whichever are known, or a dash when neither is.
        /// </summary>
        public string LastPublishText
        {
            get
            {
                // The "g" format is the current culture's short date with short time.
                var when  = LastPublishTime.HasValue ? LastPublishTime.Value.ToString("g") : null;
                // A user name that is only whitespace counts as unknown.
                var other = !string.IsNullOrWhiteSpace(LastPublishedBy);

                // For example, a known time and user give "<time> by <user>", a time alone gives
                // just the time, a user alone gives just the user, and neither gives a dash.
                if (when != null && other) return when + " by " + LastPublishedBy;
                if (when != null)              return when;
                if (!other)                    return "—";
                return LastPublishedBy;
            }
        }

        /// <summary>
        /// What this survey's address panel lists, rebuilt from the survey's own state.
        /// </summary>
        public ObservableCollection<HostedSurveyLink> Links { get; }

        /// <summary>True when the panel has anything to show.</summary>
        public bool HasLinks => Links.Count > 0;

        /// <summary>
        /// The respondent URL decorated with the project's custom variables. A change to it rebuilds
        /// <see cref="Links"/>.
        /// </summary>
        public string RespondentLinkWithVariables
        {
            get => _respondentLinkWithVariables;
            set
            {
                if (!SetProperty(ref _respondentLinkWithVariables, value)) return;
                RebuildLinks();
            }
        }

        /// <summary>
        /// Links exist only for a survey that has a deployed site.
        /// </summary>
        private void RebuildLinks()
        {
            // Clearing first lets repeated rebuilds never duplicate rows, and it leaves the panel
            // empty for any status but Published.
            Links.Clear();

            if (HasDeployedSite)
            {
                Links.Add(new HostedSurveyLink
                {
                    Title = "Respondent Link",
                    Url   = HostedSurveyUrls.RespondentUrl(Id)
                });

                // Only worth a row when it differs from the plain respondent link.
                if (!string.IsNullOrEmpty(RespondentLinkWithVariables)
                    && !string.Equals(RespondentLinkWithVariables, HostedSurveyUrls.RespondentUrl(Id),
                                      StringComparison.Ordinal))
                    Links.Add(new HostedSurveyLink
                    {
                        Title = "Respondent Link (w/ variables)",
                        Url   = RespondentLinkWithVariables
                    });

                Links.Add(new HostedSurveyLink
                {
                    Title       = "Admin Module Link",
                    Url         = HostedSurveyUrls.AdminModuleUrl(Id),
                    IsAdminModule = true
                });
            }

            // Raised on every rebuild because Clear and Add do not notify HasLinks themselves.
            RaisePropertyChanged(nameof(HasLinks));
        }

        public ObservableCollection<string> Collaborators { get; }

        /// <summary>
        /// The Collaborators cell: a dash until the list has been fetched, then a count.
        /// </summary>
        public string CollaboratorsText
        {
            get
            {
                // The dash means the list was never fetched. Once it has been fetched, an empty
                // list reads "None".
                if (!_hasCollaboratorList) return "—";
                switch (Collaborators.Count)
                {
                    case 0: return "None";
                    case 1: return "1 person";
                    default: return $"{Collaborators.Count} people";
                }
            }
        }

        /// <summary>
        /// Replaces the list with one fetched from the server, so an empty list then means "nobody"
        /// rather than "not asked".
        /// </summary>
        public void SetCollaborators(IEnumerable<string> collaborators)
        {
            Collaborators.Clear();
            // A null sequence is taken as an empty list and still marks the list as fetched.
            foreach (var c in collaborators ?? Enumerable.Empty<string>()) Collaborators.Add(c);
            // The flag is set only after the list is filled, so the text raised next already
            // counts the new entries.
            _hasCollaboratorList = true;
            RaisePropertyChanged(nameof(CollaboratorsText));
        }

        /// <summary>Uploads this project's packaged survey to this hosted survey.</summary>
        public DelegateCommand UploadCommand { get; }

        /// <summary>Deletes this hosted survey; independent of whether the survey belongs to this project.</summary>
        public DelegateCommand DeleteCommand { get; }

        /// <summary>Opens the survey in test mode.</summary>
        public DelegateCommand TestCommand { get; }

        /// <summary>Toggles whether the survey accepts responses.</summary>
        public DelegateCommand TogglePausedCommand { get; }

        public DelegateCommand EditCollaboratorsCommand { get; }

        public DelegateCommand EditDetailsCommand { get; }

        /// <summary>Opens the given link of this survey.</summary>
        public DelegateCommand<HostedSurveyLink> OpenLinkCommand { get; }

        /// <summary>
        /// Copies a chip's link to the clipboard instead of opening it.
        /// </summary>
        public DelegateCommand<HostedSurveyLink> CopyLinkCommand { get; }

        private static void CopyLink(HostedSurveyLink link)
        {
            // A null link, or one without a URL, leaves the clipboard untouched. The copy is
            // skipped when another process holds the clipboard.
            try
            {
                if (!string.IsNullOrEmpty(link?.Url)) System.Windows.Clipboard.SetText(link.Url);
            }
            catch (System.Runtime.InteropServices.ExternalException)
            {
                // Clipboard unavailable; the user can try again.
            }
        }

        /// <summary>Whether the survey has a live site, which is what the links point at.</summary>
        public bool HasDeployedSite => Status == HostedSurveyDeploymentStatus.Live;

        /// <summary>
        /// Whether the survey can be opened in test mode from this project.
        /// </summary>
        public bool CanTest => HasDeployedSite && BelongsToThisProject;

    }

    /// <summary>
    /// One entry in the project's legacy hosting list.
    /// </summary>
    public sealed class LegacyHostingProjectViewModel
    {
        /// <param name="model">The server's record for the project, kept whole.</param>
        public LegacyHostingProjectViewModel(HostedSurveyResponseModel model)
        {
            // A null model is rejected, so Name can read Model without a null check.
            Model = model ?? throw new ArgumentNullException(nameof(model));
        }

        public HostedSurveyResponseModel Model { get; }

        /// <summary>The label the list shows it under.</summary>
        public string Name => Model.Name;
    }
}
