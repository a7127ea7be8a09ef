/*
 * Assembles the style tab view model from the survey color, header and footer, buttons and
 * progress bar view models. It saves the tab by passing the same FormatSettings to each part in
 * that order.
 */
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.ZaldeVia.Classes;

using StudySettings.ViewModels;

using System;

using Prism.Events;

namespace StudySettings.Helpers;

[Obsolete("Convert to constructor on the VM")]
public static class StudySettingsStyleControlViewModelHelpers
{
    public static StudySettingsStyleControlViewModel Create(ILighthouseProject lighthouseProject, IEventAggregator eventAggregator, IDialogService dialogService)
    {
        // The header and footer view model is constructed directly and later saves itself, unlike
        // the other three, which go through helpers.
        return new StudySettingsStyleControlViewModel()
        {
            SurveyColorViewModel = StudySettingsSurveyColorControlViewModelHelpers.Create(lighthouseProject, eventAggregator, dialogService),
            HeaderFooterViewModel = new StudySettingsHeaderFooterControlViewModel(lighthouseProject, eventAggregator, dialogService),
            ButtonsViewModel = StudySettingsButtonsControlViewModelHelpers.Create(lighthouseProject, eventAggregator, dialogService),
            ProgressBarViewModel = StudySettingsProgressBarControlViewModelHelpers.Create(lighthouseProject.FormatSettings.ProgressBarSettings, eventAggregator, lighthouseProject, dialogService),
        };
    }

    public static void Save(StudySettingsStyleControlViewModel vm, FormatSettings formatSettings)
    {
        StudySettingsSurveyColorControlViewModelHelpers.Save(vm.SurveyColorViewModel, formatSettings);
        vm.HeaderFooterViewModel.Save(formatSettings);
        StudySettingsButtonsControlViewModelHelpers.Save(vm.ButtonsViewModel, formatSettings);
        // Progress bar values go into the ProgressBarSettings of the settings passed to Save,
        // while Create read them from the project's own settings.
        StudySettingsProgressBarControlViewModelHelpers.Save(vm.ProgressBarViewModel, formatSettings.ProgressBarSettings);
    }
}
