/*
 * Moves progress bar alignment, width and four colors between ProgressBarSettings and the advanced
 * progress bar window view model. Create wires the window's own change callback and each color
 * picker's callback to a Normal-delay preview refresh. Save copies the values back field by field.
 */
namespace StudySettings.Helpers;

using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.ZaldeVia.Classes;

using StudySettings.ViewModels;

using System.Windows;

using Prism.Events;

public static class StudySettingsAdvancedProgressBarWindowViewModelHelpers
{
    public static StudySettingsAdvancedProgressBarWindowViewModel Create(ProgressBarSettings progressBarSettings, IEventAggregator eventAggregator, IDialogService dialogService)
    {
        // Changes reported by the window itself publish through this callback, while color edits
        // reach the same event through the picker view models below.
        return new StudySettingsAdvancedProgressBarWindowViewModel(dialogService)
        {
            SettingsChangedAction = () => eventAggregator.GetEvent<RefreshStudySettingsPreviewEvent>().Publish(RefreshStudySettingsDelay.Normal),
            SelectedAlignment = progressBarSettings.Align,
            ProgressBarWidth = progressBarSettings.Width,
            BackgroundColorViewModel = ColorPickerControlViewModelHelpers.Create(dialogService, eventAggregator, progressBarSettings.BackGroundColor),
            BarColorViewModel = ColorPickerControlViewModelHelpers.Create(dialogService, eventAggregator, progressBarSettings.BarColor),
            BackgroundBarColorViewModel = ColorPickerControlViewModelHelpers.Create(dialogService, eventAggregator, progressBarSettings.BarBackGroundColor),
            TextColorViewModel = ColorPickerControlViewModelHelpers.Create(dialogService, eventAggregator, progressBarSettings.TextColor),
        };
    }

    public static void Save(StudySettingsAdvancedProgressBarWindowViewModel vm, ProgressBarSettings progressBarSettings)
    {
        progressBarSettings.Align = vm.SelectedAlignment;
        progressBarSettings.Width = vm.ProgressBarWidth;
        // BackGroundColor pairs with BackgroundColorViewModel and BarBackGroundColor pairs with
        // BackgroundBarColorViewModel. These pairings must match those in Create, or the two
        // colors swap on save.
        progressBarSettings.BackGroundColor = vm.BackgroundColorViewModel.Color;
        progressBarSettings.BarColor = vm.BarColorViewModel.Color;
        progressBarSettings.BarBackGroundColor = vm.BackgroundBarColorViewModel.Color;
        progressBarSettings.TextColor = vm.TextColorViewModel.Color;
    }
}
