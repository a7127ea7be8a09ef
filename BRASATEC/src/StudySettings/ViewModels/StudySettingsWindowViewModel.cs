/*
 * Drives the study settings window: one view model per tab, saving them into settings objects, and
 * a live preview of the survey style. Create clones the project, its managers and its format and
 * server settings, so previews run on copies while the tabs start from the real project. Each
 * RefreshStudySettingsPreviewEvent cancels the refresh in progress and queues its delay on a
 * channel. A read loop started in the constructor then saves the tabs into the clones, verifies
 * the study, and shows either the preview URL or error messages on the style tab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using System.Windows;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using StudySettings.Helpers;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.LocalServer.Perl.RestHandler;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Shared.CalvaVel.PerlWriter;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;
using CoreLighthouseStudio = BRASATEC.Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton;

namespace StudySettings.ViewModels
{
    internal class StudySettingsWindowViewModel : BindableBase
    {
        private const int StyleTabIndex = 0;

        private const int ErrorMessagesTabIndex = 1;

        private const int SecurityTabIndex = 2;

        private const int HtmlHeadIndex = 3;

        private const int AdvancedTabIndex = 4;

        /// <summary>
        /// After saving the tabs into the cloned settings, this opens the cloned study with
        /// ShowPreview; PreviewCommand invokes it.
        /// </summary>
        private readonly Action _previewStudyLauncher;

        /// <summary>
        /// This produces the URL for the embedded style preview, or the errors that prevent one,
        /// and its token lets a newer refresh cancel it.
        /// </summary>
        private readonly Func<CancellationToken, Task<PreviewStudyGetterResult>> _previewStudyUrlGetter;

        /// <summary>
        /// This holds pending refresh requests; within this class the event handler writes to it
        /// and SetupChannelReading reads from it.
        /// </summary>
        private readonly Channel<RefreshStudySettingsDelay> _previewChannel;

        /// <summary>
        /// This is the token source of the refresh currently running; the event handler cancels it
        /// so that a newer request supersedes the one in flight.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        private SubscriptionToken _eventSubscriptionToken;

        private int _selectedStudySettingsIndex;

        /// <summary>
        /// This backs PreviewCommand's CanExecute and stays false while a refresh is being
        /// processed.
        /// </summary>
        private bool _previewCanExecute = true;

        public StudySettingsWindowViewModel(Action previewStudyLauncher, Func<CancellationToken, Task<PreviewStudyGetterResult>> previewStudyUrlGetter,
            Channel<RefreshStudySettingsDelay> previewChannel)
        {
            PreviewCommand = new DelegateCommand(PreviewExecute, () => _previewCanExecute);
            SaveCommand = new DelegateCommand(SaveExecute);
            CloseCommand = new DelegateCommand(CloseExecute);

            _previewStudyLauncher = previewStudyLauncher;
            _previewStudyUrlGetter = previewStudyUrlGetter;
            _previewChannel = previewChannel;

            // The read loop is started without awaiting it; it hands control back to the
            // constructor at its first incomplete await, then resumes whenever the channel has
            // items.
            SetupChannelReading();

            // Each refresh request first cancels whatever refresh is running and then queues its
            // delay, so the loop moves on to the newest request.
            _eventSubscriptionToken = CoreLighthouseStudio.Instance.EventAggregator.GetEvent<RefreshStudySettingsPreviewEvent>().Subscribe(delay =>
            {
                _cancellationTokenSource?.Cancel();
                _previewChannel.Writer.TryWrite(delay);
            });
        }

        public static StudySettingsWindowViewModel Create(
            ILighthouseProject lighthouseProject, Channel<RefreshStudySettingsDelay> previewChannel,
            WritePerlSymbolTable authoringSymbolTable, ICalvaVelConfiguration authoringConfiguration)
        {
            // Previews work on these clones: the closures below save the tabs into
            // formatSettingsClone and serverSettingsClone and attach them to studyClone, not to
            // lighthouseProject.
            var studyClone = lighthouseProject.Clone();
            studyClone.ListManager = lighthouseProject.ListManager.Clone();
            studyClone.QuestionManager = lighthouseProject.QuestionManager.Clone();
            studyClone.MaxDiffManager = lighthouseProject.MaxDiffManager.Clone();
            studyClone.CbcManager = lighthouseProject.CbcManager.Clone();
            studyClone.AcbcManager = lighthouseProject.AcbcManager.Clone();
            studyClone.AcaManager = lighthouseProject.AcaManager.Clone();
            studyClone.CvaManager = lighthouseProject.CvaManager.Clone();

            var formatSettingsClone = lighthouseProject.FormatSettings.Clone();
            var serverSettingsClone = lighthouseProject.ServerSettings.Clone();

            // The closures capture the variable, not its value, so once this assignment completes
            // they see the finished view model.
            StudySettingsWindowViewModel vm = null;
            vm = new StudySettingsWindowViewModel(
                previewStudyLauncher: () =>
                {
                    Save(vm, formatSettingsClone, serverSettingsClone);
                    studyClone.FormatSettings = formatSettingsClone;
                    studyClone.ServerSettings = serverSettingsClone;
                    studyClone.ShowPreview(PreviewType.Project, 0, false);
                },
                previewStudyUrlGetter: async cancellationToken =>
                {
                    // Save runs before Task.Run, on the calling thread, because it reads the tab
                    // view models; only applying the clones, verification and the preview request
                    // move to the thread pool.
                    Save(vm, formatSettingsClone, serverSettingsClone);

                    return await Task.Run(() =>
                    {
                        studyClone.FormatSettings = formatSettingsClone;
                        studyClone.ServerSettings = serverSettingsClone;
                        var error = studyClone.StudyVerify(null, default(CancellationToken), false);

                        // Only entries of type Error block the preview, and entries of other types
                        // are ignored here; for example, one Error among two other entries gives a
                        // failed result carrying that single message.
                        if (error != null && error.Any(x => x.Type == ErrorQueryType.Error))
                        {
                            IEnumerable<string> errors = error
                                .Where(x => x.Type == ErrorQueryType.Error)
                                .Select(x => x.Message);

                            return new PreviewStudyGetterResult
                            {
                                Success = false,
                                Errors = errors
                            };
                        }

                        try
                        {
                            string url = studyClone.RunPreviewStudyForStudySettings(cancellationToken);
                            return new PreviewStudyGetterResult
                            {
                                Success = true,
                                Url = url
                            };
                        }
                        catch (RestHandlerException e)
                        {
                            // A preview server failure becomes one error message prefixed with
                            // "Preview server error: " instead of an exception; any other
                            // exception propagates to the read loop's catch-all.
                            return new PreviewStudyGetterResult
                            {
                                Success = false,
                                Errors = new[] { "Preview server error: " + e.Message }
                            };
                        }
                    }).ConfigureAwait(false);
                },
                previewChannel)
            {
                // The tab view models are built from the original project and its FormatSettings,
                // not from the clones; Save copies their values into whichever settings objects it
                // is given.
                StyleControlViewModel = StudySettingsStyleControlViewModel.Create(lighthouseProject),
                ErrorsControlViewModel = StudySettingsErrorsControlViewModel.Create(lighthouseProject, lighthouseProject.FormatSettings),
                SecuritySettingsVM = new SurveySecuritySettingsViewModel(lighthouseProject.FormatSettings.SecuritySettings),
                HtmlHeadControlViewModel = new StudySettingsHtmlHeadControlViewModel(lighthouseProject, lighthouseProject.FormatSettings, LanguageSyntaxSingletons.HtmlLanguage),
                AdvancedControlViewModel = StudySettingsAdvancedControlViewModel.Create(
                    lighthouseProject.FormatSettings, lighthouseProject.ServerSettings)
            };

            // Publishing only after the initializer has set the tab view models queues an
            // immediate first preview, and the read loop needs StyleControlViewModel to process
            // it.
            CoreLighthouseStudio.Instance.EventAggregator.GetEvent<RefreshStudySettingsPreviewEvent>().Publish(RefreshStudySettingsDelay.None);

            return vm;
        }

        #region Tab Properties

        public StudySettingsStyleControlViewModel StyleControlViewModel { get; set; }

        public StudySettingsErrorsControlViewModel ErrorsControlViewModel { get; set; }

        public SurveySecuritySettingsViewModel SecuritySettingsVM { get; set; }

        public StudySettingsHtmlHeadControlViewModel HtmlHeadControlViewModel { get; set; }

        public StudySettingsAdvancedControlViewModel AdvancedControlViewModel { get; set; }

        #endregion Tab Properties

        #region Event Helpers

        /// <summary>
        /// Because the token is cleared, a second call does nothing; after the first call, refresh
        /// events no longer cancel or queue previews.
        /// </summary>
        public void UnsubscribeEvents()
        {
            if (_eventSubscriptionToken != null)
            {
                CoreLighthouseStudio.Instance.EventAggregator.GetEvent<RefreshStudySettingsPreviewEvent>().Unsubscribe(_eventSubscriptionToken);
                _eventSubscriptionToken = null;
            }
        }

        #endregion Event Helpers

        #region Properties

        public int SelectedStudySettingsIndex
        {
            get { return _selectedStudySettingsIndex; }
            set { SetProperty(ref _selectedStudySettingsIndex, value); }
        }

        #endregion Properties

        #region Commands

        public DelegateCommand PreviewCommand { get; private set; }

        private void PreviewExecute()
        {
            _previewStudyLauncher?.Invoke();
        }

        public DelegateCommand SaveCommand { get; private set; }

        private void SaveExecute()
        {
            // Setting DialogResult to true marks the window as accepted for whoever showed it;
            // this command writes no settings itself, while CloseCommand closes without setting
            // it.
            CoreLighthouseStudio.Instance.DialogService.CurrentWindow.DialogResult = true;
            CoreLighthouseStudio.Instance.DialogService.CurrentWindow.Close();
        }

        public DelegateCommand CloseCommand { get; private set; }

        private void CloseExecute()
        {
            CoreLighthouseStudio.Instance.DialogService.CurrentWindow.Close();
        }

        #endregion Methods

        #region Preview Helpers

        private async Task SetupChannelReading()
        {
            // The inner loop drains every queued request with TryRead, then the outer loop waits
            // for more; it ends only when WaitToReadAsync reports the channel completed and empty.
            while (true)
            {
                // Reading
                while (_previewChannel.Reader.TryRead(out var delay))
                {
                    try
                    {
                        // Even though this is hitting localhost and may be super fast, still has enough time
                        // for an extra mouse click to get captured. Only let the client click once.
                        _previewCanExecute = false;
                        PreviewCommand.RaiseCanExecuteChanged();

                        StyleControlViewModel.Errors.Clear();

                        // This is necessary so that WebView.CanGoBack returns false even if the previous and
                        // current URL have different hid_s parameters.
                        StyleControlViewModel.WebViewVisibility = Visibility.Hidden;
                        StyleControlViewModel.PreviewSource = "about:blank";

                        // Each request gets a new token source; the event handler cancels
                        // whichever one is current, which aborts this request's delay or URL
                        // fetch.
                        _cancellationTokenSource = new CancellationTokenSource();

                        // Cancellation during the delay throws OperationCanceledException, which
                        // is handled below; for example, with two Normal requests 200 ms apart,
                        // the first one's 500 ms wait is cancelled, its finally still waits 1500
                        // ms, and then the second request is read and waits its own 500 ms.
                        await DelayAccordingToRefreshStudySettings(delay, _cancellationTokenSource.Token);

                        var result = await _previewStudyUrlGetter(_cancellationTokenSource.Token);

                        if (result.Success)
                        {
                            string url = result.Url;

                            if (!string.IsNullOrEmpty(StyleControlViewModel.HidS))
                            {
                                // Strip off any pre-existing hid_s parameter (i.e. previously opened study
                                // has already navigated off of the original URL).
                                int questionMarkIndex = url.IndexOf('?');

                                // For example, a URL ending in page?a=1&hid_s=old with HidS xyz
                                // becomes page?hid_s=xyz, so every other query parameter is
                                // dropped as well.
                                if (questionMarkIndex != -1)
                                {
                                    url = url.Substring(0, questionMarkIndex);
                                }

                                // Then add the hid_s parameter learned when opening the WebView (which is
                                // different from the one that's there at the end of the URL).
                                url = url + "?hid_s=" + StyleControlViewModel.HidS;
                            }

                            // If different from the previous URL, even just the hid_s parameter, WebView2 will
                            // remember all the pages WebView2 previously navigated and not display the final
                            // result. A problem exists where clicking on progress bar style results in an actual
                            // progress bar to appear in the Preview window, hence advancing to the next page,
                            // leaving an unwanted "back" stack.
                            StyleControlViewModel.PreviewSource = url;
                        }
                        else
                        {
                            // These errors come from the getter's failed result: either
                            // verification messages or the preview server message.
                            StyleControlViewModel.Errors.AddRange(result.Errors);
                        }
                    }
                    catch (OperationCanceledException)
                    {
                        // The preview task was canceled.
                        continue;
                    }
                    catch (Exception e)
                    {
                        // Any other failure, including an unhandled delay value thrown by
                        // DelayAccordingToRefreshStudySettings, is shown as its message in the
                        // style tab's error list.
                        StyleControlViewModel.Errors.AddRange(new[] { e.Message });
                    }
                    finally
                    {
                        // The finally block also runs for cancelled requests, so every processed
                        // request ends with a 1.5 second pause before the web view is shown and
                        // PreviewCommand is enabled again; requests queued meanwhile wait in the
                        // channel.
                        await Task.Delay(millisecondsDelay: 1500);
                        StyleControlViewModel.WebViewVisibility = Visibility.Visible;
                        _previewCanExecute = true;
                        PreviewCommand.RaiseCanExecuteChanged();
                    }
                }

                if (!await _previewChannel.Reader.WaitToReadAsync())
                {
                    break;
                }
            }
        }

        #endregion Preview Helpers

        #region Save Method

        /// <summary>
        /// Writes every tab into the given settings, and the preview closures pass the clones here;
        /// HtmlHead is taken from the editor's formatted text.
        /// </summary>
        public static void Save(StudySettingsWindowViewModel vm, FormatSettings formatSettings, ServerSettings serverSettings)
        {
            StudySettingsStyleControlViewModel.Save(vm.StyleControlViewModel, formatSettings);
            StudySettingsErrorsControlViewModel.Save(vm.ErrorsControlViewModel, formatSettings);
            formatSettings.SecuritySettings = vm.SecuritySettingsVM.GetSettings();
            formatSettings.HtmlHead = vm.HtmlHeadControlViewModel.HtmlHead.FormattedText.Text;
            StudySettingsAdvancedControlViewModel.Save(vm.AdvancedControlViewModel, formatSettings, serverSettings);
        }

        #endregion Save Method

        /// <summary>
        /// None returns at once, Normal waits 500 ms unless cancelled, and any other value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        internal static async ValueTask DelayAccordingToRefreshStudySettings(
            RefreshStudySettingsDelay delay, CancellationToken cancellationToken)
        {
            switch (delay)
            {
                case RefreshStudySettingsDelay.None:
                    break;

                case RefreshStudySettingsDelay.Normal:
                    await Task.Delay(millisecondsDelay: 500, cancellationToken);
                    break;

                default:
                    throw new ArgumentOutOfRangeException(
                        nameof(delay), delay, "Unhandled delay value.");
            }
        }
    }
}
