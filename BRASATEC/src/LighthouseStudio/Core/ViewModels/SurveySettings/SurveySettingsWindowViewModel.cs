/*
 * Drives the survey settings window: it owns the view models of the style, errors, security, HTML
 * head and advanced tabs, writes them back into the project, and keeps a live preview of the
 * survey. Preview requests arrive as RefreshSurveySettingsPreviewEvent messages that carry a
 * delay. Each request cancels the attempt in progress and is queued in a one-slot channel. A
 * single reader loop, started by the constructor, turns queued requests into a saved and verified
 * preview, and sends its address or errors to the style tab. Dispose unsubscribes from the event
 * and completes the channel, which ends the loop.
 */
using System.Threading.Tasks;
using System;
using System.Collections.Generic;
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.LocalServer.Perl.RestHandler;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;
using System.Threading.Channels;
using System.Threading;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using Prism.Events;
using BRASATEC.Extensions.Core;


namespace BRASATEC.LighthouseStudio.Core.ViewModels.SurveySettings
{
    internal class SurveySettingsWindowViewModel : BindableBase, IDisposable
    {
        private readonly ILighthouseProject _lighthouseProject;

        private Channel<RefreshSurveySettingsDelay> _previewChannel;
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Backs PreviewCommand's can-execute check; it is cleared while a preview attempt runs.
        /// </summary>
        private bool _previewCanExecute = true;
        private SubscriptionToken _eventSubscriptionToken;
        private bool _disposed;

        // *********************
        // * Constructors      *
        // *********************

        private SurveySettingsWindowViewModel()
        {
            // *********************
            // * Commands          *
            // *********************

            PreviewCommand = new DelegateCommand(PreviewExecute, () => _previewCanExecute);
            SaveCommand = new DelegateCommand(SaveExecute);
            CloseCommand = new DelegateCommand(CloseExecute);
        }

        public SurveySettingsWindowViewModel(ILighthouseProject lighthouseProject) : this()
        {
            _lighthouseProject = lighthouseProject;
            // The channel holds at most one pending request. When a newer one is written while it
            // is full, the older one is dropped, so a burst of requests collapses to the latest
            // delay. The single reader and single writer settings match the one loop and the one
            // event handler.
            _previewChannel = Channel.CreateBounded<RefreshSurveySettingsDelay>(new BoundedChannelOptions(1)
            {
                AllowSynchronousContinuations = false,
                FullMode = BoundedChannelFullMode.DropOldest,
                SingleReader = true,
                SingleWriter = true
            });

            StyleControlViewModel = new SurveySettingsStyleTabUserControlViewModel(lighthouseProject);
            ErrorsControlViewModel = new SurveySettingsErrorsTabUserControlViewModel(lighthouseProject);
            SecuritySettingsVM = new SurveySettingsSecurityTabUserControlViewModel(lighthouseProject.FormatSettings.SecuritySettings);
            HtmlHeadControlViewModel = new SurveySettingsHtmlHeadTabUserControlViewModel(lighthouseProject);
            AdvancedControlViewModel = new SurveySettingsAdvancedTabUserControlViewModel(lighthouseProject);

            // Starts the reader loop, which waits on the channel and keeps running asynchronously
            // after the constructor returns.
            SetupChannelReading();
            _eventSubscriptionToken = LighthouseApplicationSingleton.Instance.EventAggregator.GetEvent<RefreshSurveySettingsPreviewEvent>().Subscribe(delay =>
            {
                // Cancelling first aborts any delay or preview run in progress, so the loop moves
                // on to this newer request quickly.
                _cancellationTokenSource?.Cancel();
                _previewChannel.Writer.TryWrite(delay);
            });

            // Publishing at once requests the first preview as soon as the window model is built.
            LighthouseApplicationSingleton.Instance.EventAggregator.GetEvent<RefreshSurveySettingsPreviewEvent>().Publish(RefreshSurveySettingsDelay.None);
        }

        public void Save()
        {
            StyleControlViewModel.Save();
            ErrorsControlViewModel.Save();
            // The security tab returns a fresh dictionary that replaces the project's one, while
            // the HTML head is taken as the text of the tab's formatted document.
            _lighthouseProject.FormatSettings.SecuritySettings = SecuritySettingsVM.GetSettings();
            _lighthouseProject.FormatSettings.HtmlHead = HtmlHeadControlViewModel.HtmlHead.FormattedText.Text;
            AdvancedControlViewModel.Save();
        }

        // *********************
        // * Public properties *
        // *********************
        public SurveySettingsStyleTabUserControlViewModel StyleControlViewModel { get; }

        public SurveySettingsErrorsTabUserControlViewModel ErrorsControlViewModel { get; }

        public SurveySettingsSecurityTabUserControlViewModel SecuritySettingsVM { get; }

        public SurveySettingsHtmlHeadTabUserControlViewModel HtmlHeadControlViewModel { get; }

        public SurveySettingsAdvancedTabUserControlViewModel AdvancedControlViewModel { get; }

        // *********************
        // * Commands          *
        // *********************

        public DelegateCommand PreviewCommand { get; }

        private void PreviewExecute()
        {
            _lighthouseProject.ShowPreview(PreviewType.Project);
        }

        public DelegateCommand SaveCommand { get; }

        /// <summary>
        /// Only marks the dialog as accepted and closes it; the tab state is written by Save, which
        /// this method does not call.
        /// </summary>
        private void SaveExecute()
        {
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = true;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }

        public DelegateCommand CloseCommand { get; }

        private void CloseExecute()
        {
            // Closes without setting DialogResult.
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }

        #region IDisposable
        /// <summary>
        /// Completing the writer makes WaitToReadAsync return false once the channel is empty,
        /// which ends the reader loop; the _disposed flag also stops it between reads.
        /// </summary>
        public void Dispose()
        {
            if (!_disposed)
            {
                // Unsubscribe from event to prevent memory leaks
                if (_eventSubscriptionToken is not null)
                {
                    LighthouseApplicationSingleton.Instance.EventAggregator.GetEvent<RefreshSurveySettingsPreviewEvent>().Unsubscribe(_eventSubscriptionToken);
                    _eventSubscriptionToken = null;
                }

                // Close channel
                _previewChannel?.Writer.Complete();

                // Mark as disposed
                _disposed = true;
            }
        }
        #endregion

        #region Private Methods

        private async Task SetupChannelReading()
        {
            // The outer loop waits for data, and the inner loop drains whatever is queued, one
            // request at a time.
            while (!_disposed && await _previewChannel.Reader.WaitToReadAsync())
            {
                while (!_disposed && _previewChannel?.Reader.TryRead(out var delay) is true)
                {
                    try
                    {
                        // Disabling Preview and blanking the page first shows that a new attempt
                        // is running and clears results from the previous one.
                        _previewCanExecute = false;
                        PreviewCommand.RaiseCanExecuteChanged();

                        StyleControlViewModel.Errors.Clear();
                        StyleControlViewModel.IsLoadingPreview = true;
                        StyleControlViewModel.PreviewSource = "about:blank";

                        _cancellationTokenSource = new CancellationTokenSource();
                        // The enum value is used as a delay in milliseconds. A cancellation here
                        // or in GetPreviewUrl throws OperationCanceledException, which is
                        // swallowed so the next queued request can run.
                        await Task.Delay((int)delay, _cancellationTokenSource.Token);

                        PreviewStudyGetterResult result = await GetPreviewUrl(_cancellationTokenSource.Token);

                        if (result.Success)
                        {
                            StyleControlViewModel.PreviewSource = result.Url;
                        }
                        else
                        {
                            // Validation or server errors are listed on the style tab in place of
                            // a preview address.
                            StyleControlViewModel.Errors.AddRange(result.Errors);
                        }
                    }
                    catch (OperationCanceledException)
                    {
                    }
                    catch (Exception e)
                    {
                        // Any other failure is shown by its message.
                        StyleControlViewModel.Errors.AddRange(new[] { e.Message });
                    }
                    finally
                    {
                        // Always waits 1.5 seconds before clearing the loading flag and
                        // re-enabling Preview, including after a cancellation.
                        await Task.Delay(1500);
                        StyleControlViewModel.IsLoadingPreview = false;
                        _previewCanExecute = true;
                        PreviewCommand.RaiseCanExecuteChanged();
                    }
                }
            }
        }

        private async Task<PreviewStudyGetterResult> GetPreviewUrl(CancellationToken cancellationToken)
        {
            // Writes every tab's current values into the project first, so verification and the
            // preview run see the edits not yet confirmed.
            Save();

            return await Task.Run(() =>
            {
                // Verification and the preview run happen on a thread-pool thread.
                ErrorQueryResultList errorResults = _lighthouseProject.StudyVerify();
                if (errorResults is not null)
                {
                    // Only entries of type Error block the preview; other entry types are ignored,
                    // and a null result counts as no errors.
                    bool validationErrorsExist = errorResults.Any(x => x.Type == ErrorQueryResultType.Error);
                    if (validationErrorsExist)
                    {
                        var validationErrors = errorResults.Where(x => x.Type == ErrorQueryResultType.Error).Select(x => x.Message);
                        return new PreviewStudyGetterResult
                        {
                            Success = false,
                            Errors = validationErrors
                        };
                    }
                }

                try
                {
                    // The token is passed on so a newer request can cancel the run. Preview server
                    // failures become an error result, and any other exception reaches the reader
                    // loop's catch.
                    string url = _lighthouseProject.RunPreviewStudyForStudySettings(cancellationToken);
                    return new PreviewStudyGetterResult
                    {
                        Success = true,
                        Url = url
                    };
                }
                catch (RestHandlerException e)
                {
                    return new PreviewStudyGetterResult
                    {
                        Success = false,
                        Errors = [$"Preview server error: {e.Message}"]
                    };
                }
            }).ConfigureAwait(false);
        }

        [ExcludeFromCodeCoverage]
        public class PreviewStudyGetterResult
        {
            public bool Success { get; set; }

            public string Url { get; set; }

            public IEnumerable<string> Errors { get; set; }
        }
        #endregion
    }
}
