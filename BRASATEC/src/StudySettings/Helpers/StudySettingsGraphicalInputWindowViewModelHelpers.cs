/*
 * Moves the graphical radio button and checkbox images and their size between format settings and
 * the graphical input window view model. Create gives each of the four image uploaders a callback
 * that ignores its argument and publishes a Normal-delay preview refresh. Save copies the images
 * and size back.
 */
namespace StudySettings.Helpers;

using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.ViewModels;

using StudySettings.ViewModels;

using Prism.Events;

public static class StudySettingsGraphicalInputWindowViewModelHelpers
{
    /// <summary>
    /// lighthouseProject is passed only to the image uploaders.
    /// </summary>
    public static StudySettingsGraphicalInputWindowViewModel Create(ILighthouseProject lighthouseProject,
        FormatSettings formatSettings, IEventAggregator eventAggregator, IDialogService dialogService)
    {
        // SettingsChangedAction publishes the same refresh as the image callbacks, so any change
        // the window reports also updates the preview.
        return new StudySettingsGraphicalInputWindowViewModel(dialogService)
        {
            SettingsChangedAction = () => eventAggregator.GetEvent<RefreshStudySettingsPreviewEvent>().Publish(RefreshStudySettingsDelay.Normal),
            SelectedRadioButtonVm = new ImageUploadControlViewModel(lighthouseProject, "Selected Radio Button", "Select Selected Radio Button", _ => eventAggregator.GetEvent<RefreshStudySettingsPreviewEvent>().Publish(RefreshStudySettingsDelay.Normal))
            {
                Image = formatSettings.GraphicalRadioButtonSelected,
            },
            UnselectedRadioButtonVm = new ImageUploadControlViewModel(lighthouseProject, "Unselected Radio Button", "Select Unselected Radio Button", _ => eventAggregator.GetEvent<RefreshStudySettingsPreviewEvent>().Publish(RefreshStudySettingsDelay.Normal))
            {
                Image = formatSettings.GraphicalRadioButton,
            },
            SelectedCheckButtonVm = new ImageUploadControlViewModel(lighthouseProject, "Selected Checkbox Button", "Select Selected Checkbox Button", _ => eventAggregator.GetEvent<RefreshStudySettingsPreviewEvent>().Publish(RefreshStudySettingsDelay.Normal))
            {
                Image = formatSettings.GraphicalCheckboxChecked,
            },
            UnselectedCheckButtonVm = new ImageUploadControlViewModel(lighthouseProject, "Unselected Checkbox Button", "Select Unselected Checkbox Button", _ => eventAggregator.GetEvent<RefreshStudySettingsPreviewEvent>().Publish(RefreshStudySettingsDelay.Normal))
            {
                Image = formatSettings.GraphicalCheckbox,
            },
            InputWidth = formatSettings.GraphicalSelectWidth,
            InputHeight = formatSettings.GraphicalSelectHeight,
        };
    }

    public static void Save(StudySettingsGraphicalInputWindowViewModel vm, FormatSettings formatSettings)
    {
        // Each selected image maps to the Selected or Checked setting, and each unselected one
        // maps to the bare name, matching Create. Swapping a pair would save the images under the
        // opposite state.
        formatSettings.GraphicalRadioButtonSelected = vm.SelectedRadioButtonVm.Image;
        formatSettings.GraphicalRadioButton = vm.UnselectedRadioButtonVm.Image;
        formatSettings.GraphicalCheckboxChecked = vm.SelectedCheckButtonVm.Image;
        formatSettings.GraphicalCheckbox = vm.UnselectedCheckButtonVm.Image;
        // Width and height are stored as the view model holds them, with no check here.
        formatSettings.GraphicalSelectWidth = vm.InputWidth;
        formatSettings.GraphicalSelectHeight = vm.InputHeight;
    }
}
