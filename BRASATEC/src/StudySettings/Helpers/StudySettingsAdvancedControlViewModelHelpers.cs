/*
 * Builds the advanced tab view model around a single additional settings view model and saves it
 * back. Create and Save only delegate to the additional settings helpers with the same format and
 * server settings, so changes to what the advanced tab stores belong in that helper.
 */
namespace StudySettings.Helpers;

using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.ZaldeVia.Classes;

using StudySettings.ViewModels;

using Prism.Events;

public static class StudySettingsAdvancedControlViewModelHelpers
{
    public static StudySettingsAdvancedControlViewModel Create(FormatSettings formatSettings,
        BRASATEC.ZaldeVia.Classes.ServerSettings serverSettings, IEventAggregator eventAggregator, IDialogService dialogService)
    {
        return new StudySettingsAdvancedControlViewModel(eventAggregator, dialogService)
        {
            AdditionalSettingsControlViewModel = StudySettingsAdditionalSettingsControlViewModelHelpers.Create(formatSettings, serverSettings, eventAggregator, dialogService),
        };
    }

    public static void Save(StudySettingsAdvancedControlViewModel vm, FormatSettings formatSettings, ServerSettings serverSettings)
    {
        StudySettingsAdditionalSettingsControlViewModelHelpers.Save(vm.AdditionalSettingsControlViewModel, formatSettings, serverSettings);
    }
}
