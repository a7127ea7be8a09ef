/*
 * Backs the survey style tab. It creates the colour, header/footer, buttons and progress-bar pane
 * view models over the same project and saves them in that order. It also exposes the preview
 * address, error list and loading flag that the settings window's preview loop writes. HasErrors
 * and IsPreviewReady are computed, so change notification for them is raised by hand.
 */
using Prism.Mvvm;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using System.Collections.ObjectModel;

namespace BRASATEC.LighthouseStudio.Core.ViewModels.SurveySettings
{
    internal class SurveySettingsStyleTabUserControlViewModel : BindableBase
    {
        private readonly ILighthouseProject _lighthouseProject;

        private string _previewSource;

        private ObservableCollection<string> _errors = [];

        /// <summary>
        /// Starts true, so IsPreviewReady stays false until the first preview attempt finishes.
        /// </summary>
        private bool _isLoadingPreview = true;

        // *********************
        // * Constructors      *
        // *********************

        public SurveySettingsStyleTabUserControlViewModel(ILighthouseProject lighthouseProject)
        {
            _lighthouseProject = lighthouseProject;
            SurveyColorViewModel = new SurveyStyleSelectionPaneUserControlViewModel(_lighthouseProject);
            HeaderFooterViewModel = new SurveyStyleHeaderFooterPaneUserControlViewModel(_lighthouseProject);
            ButtonsViewModel = new SurveyStyleButtonsPaneUserControlViewModel(_lighthouseProject);
            ProgressBarViewModel = new SurveyStyleProgressBarPaneUserControlViewModel(_lighthouseProject);

            // The computed properties depend on Errors.Count, so every add, remove or clear on
            // this collection must announce both of them.
            _errors.CollectionChanged += (s, e) =>
            {
                RaisePropertyChanged(nameof(HasErrors));
                RaisePropertyChanged(nameof(IsPreviewReady));
            };
        }

        public void Save()
        {
            SurveyColorViewModel.Save();
            HeaderFooterViewModel.Save();
            ButtonsViewModel.Save();
            ProgressBarViewModel.Save();
        }

        public SurveyStyleSelectionPaneUserControlViewModel SurveyColorViewModel { get; }

        public SurveyStyleHeaderFooterPaneUserControlViewModel HeaderFooterViewModel { get; }

        public SurveyStyleButtonsPaneUserControlViewModel ButtonsViewModel { get; }

        public SurveyStyleProgressBarPaneUserControlViewModel ProgressBarViewModel { get; }

        public string PreviewSource
        {
            get => _previewSource;
            set => SetProperty(ref _previewSource, value);
        }

        public ObservableCollection<string> Errors
        {
            get => _errors;
            set => SetProperty(ref _errors, value);
        }
        public bool HasErrors => Errors.Count > 0;

        public bool IsLoadingPreview
        {
            get => _isLoadingPreview;
            set
            {
                // SetProperty returns true only on an actual change, so IsPreviewReady is
                // announced only when loading really toggles.
                if (SetProperty(ref _isLoadingPreview, value))
                {
                    RaisePropertyChanged(nameof(IsPreviewReady));
                }
            }
        }

        /// <summary>
        /// Ready means loading has finished and no error is recorded. For example, a failed preview
        /// leaves errors behind, so this stays false even after loading ends.
        /// </summary>
        public bool IsPreviewReady => !IsLoadingPreview && !HasErrors;
    }
}
