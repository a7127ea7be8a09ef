/*
 * Builds a color picker view model preset to a color that may be null, and gives it a change
 * callback that publishes a Normal-delay RefreshStudySettingsPreviewEvent, so every color edit
 * refreshes the study preview.
 */
namespace StudySettings.Helpers;

using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.ZaldeVia.ViewModels;

using System.Windows.Media;

using Prism.Events;

public static class ColorPickerControlViewModelHelpers
{
    public static ColorPickerControlViewModel Create(IDialogService dialogService, IEventAggregator eventAggregator,
        Color? color)
    {
        return new ColorPickerControlViewModel(dialogService)
        {
            Color = color,
            ColorChangedAction = () => eventAggregator.GetEvent<RefreshStudySettingsPreviewEvent>().Publish(RefreshStudySettingsDelay.Normal),
        };
    }
}
