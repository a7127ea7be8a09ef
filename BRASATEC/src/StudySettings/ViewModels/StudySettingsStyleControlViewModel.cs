/*
 * Groups the style tab's four editors and the state of its live preview pane. Create builds each
 * editor from the project's current format settings. The static Save pushes each editor's values
 * into a FormatSettings in the same order, and the window view model calls it with cloned settings
 * for previews. That window's refresh loop writes the preview fields: it clears Errors, hides the
 * web view and points PreviewSource at a blank page, then sets either a URL or error messages.
 */
using System.Collections.ObjectModel;
using System.Windows;
using Prism.Mvvm;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Classes;

namespace StudySettings.ViewModels
{
    public class StudySettingsStyleControlViewModel : BindableBase
    {
        #region Create method

        public static StudySettingsStyleControlViewModel Create(ILighthouseProject lighthouseProject)
        {
            return new StudySettingsStyleControlViewModel
            {
                SurveyColorViewModel = StudySettingsSurveyStyleControlViewModel.Create(lighthouseProject),
                HeaderFooterViewModel = new StudySettingsHeaderFooterControlViewModel(lighthouseProject),
                ButtonsViewModel = StudySettingsButtonsControlViewModel.Create(lighthouseProject),
                ProgressBarViewModel = StudySettingsProgressBarControlViewModel.Create(lighthouseProject,
                    lighthouseProject.FormatSettings.ProgressBarSettings)
            };
        }

        #endregion Create method

        #region Properties

        private string _previewSource;

        public string PreviewSource
        {
            get { return _previewSource; }
            set { SetProperty(ref _previewSource, value); }
        }

        private ObservableCollection<string> _errors = new ObservableCollection<string>();

        public ObservableCollection<string> Errors
        {
            get { return _errors; }
            set { SetProperty(ref _errors, value); }
        }

        private Visibility _webViewVisibility;

        public Visibility WebViewVisibility
        {
            get { return _webViewVisibility; }
            set { SetProperty(ref _webViewVisibility, value); }
        }

        /// <summary>
        /// The window's refresh loop reads this to rewrite the preview URL's query; as a plain
        /// auto-property, setting it raises no change notification.
        /// </summary>
        public string HidS { get; set; }

        public StudySettingsSurveyStyleControlViewModel SurveyColorViewModel { get; set; }

        public StudySettingsHeaderFooterControlViewModel HeaderFooterViewModel { get; set; }

        public StudySettingsButtonsControlViewModel ButtonsViewModel { get; set; }

        public StudySettingsProgressBarControlViewModel ProgressBarViewModel { get; set; }

        #endregion Properties

        #region Save Method

        public static void Save(StudySettingsStyleControlViewModel vm, FormatSettings formatSettings)
        {
            StudySettingsSurveyStyleControlViewModel.Save(vm.SurveyColorViewModel, formatSettings);
            vm.HeaderFooterViewModel.Save(formatSettings);
            StudySettingsButtonsControlViewModel.Save(vm.ButtonsViewModel, formatSettings);
            StudySettingsProgressBarControlViewModel.Save(vm.ProgressBarViewModel, formatSettings.ProgressBarSettings);
        }
        #endregion Save Method
    }
}
