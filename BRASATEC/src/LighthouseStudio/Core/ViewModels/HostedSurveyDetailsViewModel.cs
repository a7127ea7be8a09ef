/*
 * Lets the user rename a hosted survey. The constructor seeds the name from the caller, and
 * InitializeAsync then replaces it with the server's current name and records that as the
 * baseline. SaveAsync sends the trimmed name only when it differs from the baseline and passes
 * validation. A successful save closes the window with a true result; failures are shown in
 * StatusMessage and leave the dialog open.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

using Prism.Commands;
using Prism.Mvvm;

using BRASATEC.Desktop.Data.Lighthouse.Publishing.HostedSurveys;
using BRASATEC.Desktop.Data.Lighthouse.Publishing.HostedSurveys.Models;

namespace BRASATEC.LighthouseStudio.Core.ViewModels
{
    /// <summary>
    /// Backs the details dialog. It loads current details rather than trusting the copy the grid is holding, so a
    /// rename made elsewhere is not overwritten by a stale name on the way back.
    /// </summary>
    public class HostedSurveyDetailsViewModel : BindableBase
    {
        /// <summary>
        /// Counted in UTF-16 characters of the untrimmed text, since ValidationMessage checks
        /// Length before any trim.
        /// </summary>
        private const int MaximumNameLength = 128;

        private readonly IHostedSurveysApiClient _client;
        private readonly Guid _hostedSurveyId;

        // What the server had when this dialog opened, for spotting whether anything was changed.
        private string _loadedName;
        private string _surveyName;
        private bool _isBusy;
        private string _statusMessage;

        public HostedSurveyDetailsViewModel(
            IHostedSurveysApiClient client,
            Guid hostedSurveyId,
            string surveyName)
        {
            _client = client ?? throw new ArgumentNullException(nameof(client));
            _hostedSurveyId = hostedSurveyId;
            _surveyName = surveyName ?? string.Empty;
            // Until InitializeAsync succeeds the caller's name is the baseline, so Save stays
            // disabled until the user edits it.
            _loadedName = _surveyName;

            SaveCommand = new DelegateCommand<Window>(
                    async window => await SaveAsync(window).ConfigureAwait(continueOnCapturedContext: false),
                    _ => CanSave)
                .ObservesProperty(() => CanSave);
            CloseCommand = new DelegateCommand<Window>(Close);
        }

        /// <summary>
        /// Loads the hosted survey so the dialog is not showing the copy the grid was holding from whenever someone
        /// last refreshed it.
        /// </summary>
        public async Task InitializeAsync(CancellationToken cancellationToken = default)
        {
            IsBusy = true;

            try
            {
                HostedSurveyModel current = await _client
                    .GetAsync(_hostedSurveyId, cancellationToken)
                    .ConfigureAwait(true);

                // SurveyName is set before the baseline, so HasChanges may briefly be true.
                // CanSave is still false because IsBusy is set. The finally block then clears busy
                // and re-raises CanSave against the new baseline.
                SurveyName = current.HostedSurveyName;
                _loadedName = SurveyName;
                StatusMessage = string.Empty;
            }

            catch (OperationCanceledException)
            {
                // The dialog closed before the details arrived. There is nobody to tell.
            }

            catch (HostedSurveysApiException ex)
            {
                // On failure the name and baseline keep their constructor values.
                StatusMessage = ex.Message;
            }

            finally
            {
                IsBusy = false;
            }
        }

        public string SurveyName
        {
            get => _surveyName;
            set
            {
                // Each property that reads the name is re-raised here; CanSave also drives the
                // Save command through ObservesProperty.
                if (SetProperty(ref _surveyName, value))
                {
                    RaisePropertyChanged(nameof(CanSave));
                    RaisePropertyChanged(nameof(ValidationMessage));
                    RaisePropertyChanged(nameof(HasValidationMessage));
                }
            }
        }

        /// <summary>
        /// Why the name will not be accepted, for the dialog to show beside the box.
        /// </summary>
        public string ValidationMessage
        {
            get
            {
                // Checked in order, so an empty or whitespace-only name reports only the first
                // message. Null means the name is acceptable.
                if (string.IsNullOrWhiteSpace(SurveyName))
                {
                    return "Enter a name for the hosted survey.";
                }

                if (SurveyName.Length > MaximumNameLength)
                {
                    return $"The name must be {MaximumNameLength} characters or fewer.";
                }

                return null;
            }
        }

        public bool HasValidationMessage => ValidationMessage is not null;

        /// <summary>
        /// Ordinal and untrimmed: with baseline "Q1", typing "Q1 " counts as a change, and Save
        /// then sends "Q1".
        /// </summary>
        private bool HasChanges =>
            !string.Equals(SurveyName, _loadedName, StringComparison.Ordinal);

        public bool IsBusy
        {
            get => _isBusy;
            private set
            {
                if (SetProperty(ref _isBusy, value))
                {
                    RaisePropertyChanged(nameof(CanSave));
                }
            }
        }

        public string StatusMessage
        {
            get => _statusMessage;
            private set
            {
                if (SetProperty(ref _statusMessage, value))
                {
                    RaisePropertyChanged(nameof(HasStatusMessage));
                }
            }
        }

        public bool HasStatusMessage => !string.IsNullOrEmpty(StatusMessage);

        public DelegateCommand<Window> SaveCommand { get; }

        public bool CanSave => !IsBusy && !HasValidationMessage && HasChanges;

        public async Task SaveAsync(Window window)
        {
            if (!CanSave)
            {
                return;
            }

            IsBusy = true;
            StatusMessage = "Saving...";

            try
            {
                // The name is trimmed before sending. The await resumes on the captured context,
                // so the window is closed there.
                await _client.EditAsync(
                    _hostedSurveyId,
                    new EditHostedSurveyRequestModel { HostedSurveyName = SurveyName.Trim() }).ConfigureAwait(true);

                CloseWithResult(window, true);
            }

            catch (HostedSurveysApiException ex)
            {
                // The dialog stays open with the edited name, and the finally block clears busy so
                // Save can be retried.
                StatusMessage = ex.Message;
            }

            finally
            {
                IsBusy = false;
            }
        }

        public DelegateCommand<Window> CloseCommand { get; }

        private void Close(Window window) => CloseWithResult(window, false);

        /// <summary>
        /// With no window passed nothing happens; otherwise the window's DialogResult is set before
        /// it is closed.
        /// </summary>
        private static void CloseWithResult(Window window, bool result)
        {
            if (window is not null)
            {
                window.DialogResult = result;
                window.Close();
            }
        }
    }
}
