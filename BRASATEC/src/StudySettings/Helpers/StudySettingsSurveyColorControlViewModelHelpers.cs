/*
 * Moves the survey style, survey color and custom style between the project's format settings and
 * the survey style view model. Create reads from the project, while Save writes into the
 * FormatSettings it is given, which can be a different object, such as a clone.
 */
namespace StudySettings.Helpers;

using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.ViewModels;

using StudySettings.ViewModels;

using System;

using Prism.Events;

[Obsolete("Convert to constructor on the VM")]
public static class StudySettingsSurveyColorControlViewModelHelpers
{
    public static StudySettingsSurveyStyleControlViewModel Create(ILighthouseProject lighthouseProject, IEventAggregator eventAggregator, IDialogService dialogService)
    {
        // The color picker publishes a Normal-delay preview refresh whenever the color changes.
        return new StudySettingsSurveyStyleControlViewModel(eventAggregator, lighthouseProject, dialogService)
        {
            SelectedSurveyStyle = lighthouseProject.FormatSettings.SurveyStyle,
            SurveyColorViewModel = ColorPickerControlViewModelHelpers.Create(dialogService, eventAggregator, lighthouseProject.FormatSettings.SurveyColor),
            CustomStyle = lighthouseProject.FormatSettings.CustomStyle,
        };
    }

    public static void Save(StudySettingsSurveyStyleControlViewModel vm, FormatSettings formatSettings)
    {
        formatSettings.SurveyStyle = vm.SelectedSurveyStyle;
        formatSettings.SurveyColor = vm.SurveyColorViewModel.Color;
        formatSettings.CustomStyle = vm.CustomStyle;
    }
}
