using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Publishing.Api;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading.Tasks;

namespace BRASATEC.Desktop.Wpf.Lighthouse.Application.ViewModels
{
    /// <summary>
    /// Drives the hosted-survey status widget: response counts (completes / incompletes /
    /// disqualifieds), per-quota counts, the survey link, and open/close control of the survey.
    /// </summary>
    public class SurveyStatusWidgetViewModel : BindableBase
    {
        private readonly ILighthouseApplicationSettings _applicationSettings;
        private readonly IDialogService _dialogService;
        private readonly Func<ILighthouseProject, IHostedSurveyStatusService> _serviceFactory;

        private ILighthouseProject _project;
        private IHostedSurveyStatusService _service;
        private bool _isBusy;
        private bool _hasLoaded;
        private string _errorMessage;
        private int _completes;
        private int _incompletes;
        private int _disqualifieds;
        private bool _isClosed;
        private string _surveyUrl;

        public SurveyStatusWidgetViewModel(
            ILighthouseApplicationSettings applicationSettings,
            IDialogService dialogService,
            Func<ILighthouseProject, IHostedSurveyStatusService> serviceFactory = null)
        {
            _applicationSettings = applicationSettings;
            _dialogService = dialogService;
            // Without an injected factory, the default service is used; tests can pass their own
            // factory.
            _serviceFactory = serviceFactory ?? (project => SawtoothHostedSurveyStatusService.Create(project));

            RefreshCommand = new DelegateCommand(
                async () => await RefreshAsync(),
                () => IsAvailable && !IsBusy);

            ToggleClosedCommand = new DelegateCommand(
                async () => await ToggleClosedAsync(),
                () => HasLoaded && !IsBusy);
        }

        /// <summary>Called when the active project changes. A new project invalidates any loaded data.</summary>
        public void SetProject(ILighthouseProject project)
        {
            _project = project;
            // The cached service belongs to the previous project, so it is dropped and rebuilt on
            // the next refresh.
            _service = null;
            ResetData();

            RaisePropertyChanged(nameof(IsAvailable));
            RaisePropertyChanged(nameof(IsProjectLoaded));
            // ToggleClosedCommand needs no raise here because ResetData clears HasLoaded, whose
            // setter raises it.
            RefreshCommand.RaiseCanExecuteChanged();
        }

        /// <summary>True once a project has been loaded, regardless of whether the widget applies to it.</summary>
        public bool IsProjectLoaded => _project != null;

        /// <summary>True when the status service can serve the current project.</summary>
        public bool IsAvailable => SawtoothHostedSurveyStatusService.CanServe(_project);

        /// <summary>True while a status request or a state change is in flight.</summary>
        public bool IsBusy
        {
            get => _isBusy;
            private set
            {
                // Both commands depend on IsBusy, so their enabled state must be re-evaluated
                // whenever it changes.
                if (SetProperty(ref _isBusy, value))
                {
                    RefreshCommand.RaiseCanExecuteChanged();
                    ToggleClosedCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>True once counts have successfully loaded for the current project (unlocks the state toggle).</summary>
        public bool HasLoaded
        {
            get => _hasLoaded;
            private set
            {
                if (SetProperty(ref _hasLoaded, value))
                    ToggleClosedCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>The last error shown to the user, or null when the last request succeeded.</summary>
        public string ErrorMessage
        {
            get => _errorMessage;
            private set
            {
                if (SetProperty(ref _errorMessage, value))
                    RaisePropertyChanged(nameof(HasError));
            }
        }

        public bool HasError => !string.IsNullOrEmpty(ErrorMessage);

        /// <summary>Number of completed interviews.</summary>
        public int Completes
        {
            get => _completes;
            private set => SetProperty(ref _completes, value);
        }

        /// <summary>Number of incomplete interviews.</summary>
        public int Incompletes
        {
            get => _incompletes;
            private set => SetProperty(ref _incompletes, value);
        }

        /// <summary>Number of disqualified interviews.</summary>
        public int Disqualifieds
        {
            get => _disqualifieds;
            private set => SetProperty(ref _disqualifieds, value);
        }

        public bool IsClosed
        {
            get => _isClosed;
            private set
            {
                if (SetProperty(ref _isClosed, value))
                {
                    RaisePropertyChanged(nameof(StateText));
                    RaisePropertyChanged(nameof(ToggleClosedText));
                }
            }
        }

        /// <summary>Survey link to copy and share. Hidden while null.</summary>
        public string SurveyUrl
        {
            get => _surveyUrl;
            private set
            {
                if (SetProperty(ref _surveyUrl, value))
                    RaisePropertyChanged(nameof(HasSurveyUrl));
            }
        }

        public bool HasSurveyUrl => !string.IsNullOrEmpty(SurveyUrl);

        /// <summary>Per-quota counts; hidden while empty.</summary>
        public ObservableCollection<HostedSurveyQuota> Quotas { get; } = new ObservableCollection<HostedSurveyQuota>();

        public bool HasQuotas => Quotas.Count > 0;

        /// <summary>Human-readable survey state ("Open" / "Closed").</summary>
        public string StateText => IsClosed ? "Closed" : "Open";

        /// <summary>Label for the survey toggle link, reflecting what it will do on click.</summary>
        public string ToggleClosedText => IsClosed ? "Open Survey" : "Close Survey";

        /// <summary>Reloads completes and the interview state from the server.</summary>
        public DelegateCommand RefreshCommand { get; }

        /// <summary>Switches the survey between open and closed after confirming.</summary>
        public DelegateCommand ToggleClosedCommand { get; }

        public async Task RefreshAsync()
        {
            // This guard repeats the command's CanExecute, because RefreshAsync is public and can
            // also be called directly.
            if (!IsAvailable || IsBusy)
                return;

            IsBusy = true;
            ErrorMessage = null;
            IHostedSurveyStatusService service = null;

            try
            {
                service = _service = _service ?? _serviceFactory(_project);
                // The request runs on a worker thread. ConfigureAwait(true) resumes on the UI
                // thread, which the property setters and the ObservableCollection below require.
                var status = await Task.Run(() => service.GetStatusAsync()).ConfigureAwait(true);
                // SetProject drops the cached service, so a changed service means this response
                // belongs to a previous project and is discarded.
                if (service != _service)
                    return;

                Completes = status.Completes;
                Incompletes = status.Incompletes;
                Disqualifieds = status.Disqualifieds;

                Quotas.Clear();
                // A null quota list from the service is treated as no quotas.
                foreach (var quota in status.Quotas ?? new System.Collections.Generic.List<HostedSurveyQuota>())
                    Quotas.Add(quota);
                // HasQuotas is computed from Quotas, so it has to be raised by hand after the
                // collection changes.
                RaisePropertyChanged(nameof(HasQuotas));

                IsClosed = !status.IsOpen;
                SurveyUrl = status.SurveyUrl;
                // HasLoaded is set last, so the toggle unlocks only after every field has been
                // filled from this response.
                HasLoaded = true;
            }
            catch (HostedSurveyStatusException ex)
            {
                if (service != _service)
                    return;
                // On failure any earlier counts are cleared, so stale numbers never show beside an
                // error.
                ResetData();
                ErrorMessage = ex.Message;
            }
            catch (Exception ex)
            {
                Trace.WriteLine($"Unexpected error loading hosted survey status: {ex}");
                if (service != _service)
                    return;
                ResetData();
                // Unexpected exceptions are traced in full, while the user sees only a generic
                // message.
                ErrorMessage = "Survey information couldn't be accessed right now. Please try again.";
            }
            finally
            {
                IsBusy = false;
            }
        }

        public async Task ToggleClosedAsync()
        {
            // _service is null after SetProject until a refresh succeeds, so toggling needs a
            // prior load for the current project.
            if (!HasLoaded || IsBusy || _service == null)
                return;

            // The target state is captured before the confirmation dialog, so the question and the
            // request always agree.
            var willClose = !IsClosed;
            var question = willClose
                ? "Close this survey? Respondents entering the survey will see the close message and will not be able to take it."
                : "Open this survey so respondents can take it again?";

            var answer = _dialogService.Present(question, "Lighthouse Studio",
                UserInteractionOption.YesNo, UserInteractionIcon.None);
            if (answer != UserInteractionResult.Yes)
                return;

            IsBusy = true;
            ErrorMessage = null;

            try
            {
                await Task.Run(() => _service.SetClosedAsync(willClose)).ConfigureAwait(true);
                // The local state flips only after the server call succeeds. On failure IsClosed
                // keeps its previous value and the loaded counts stay in place.
                IsClosed = willClose;
            }
            catch (HostedSurveyStatusException ex)
            {
                ErrorMessage = ex.Message;
            }
            catch (Exception ex)
            {
                Trace.WriteLine($"Unexpected error changing hosted survey state: {ex}");
                ErrorMessage = "The survey's open/closed state couldn't be changed right now. Please try again.";
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Returns the widget to its not-loaded state. Setting HasLoaded to false also disables the
        /// toggle through its setter.
        /// </summary>
        private void ResetData()
        {
            HasLoaded = false;
            ErrorMessage = null;
            Completes = 0;
            Incompletes = 0;
            Disqualifieds = 0;
            IsClosed = false;
            SurveyUrl = null;
            Quotas.Clear();
            RaisePropertyChanged(nameof(HasQuotas));
        }
    }
}
