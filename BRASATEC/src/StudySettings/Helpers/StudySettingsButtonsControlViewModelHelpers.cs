/*
 * Moves navigation button settings between the project's format settings and the buttons view
 * model. Create reads the live project's FormatSettings and builds HTML text editors for the
 * submit and previous labels, image upload view models that publish a Normal-delay preview refresh
 * when their image changes, and the graphical input view model. Save writes each value back into
 * the settings it is given and then hands the graphical input view model to its own helper.
 */
namespace StudySettings.Helpers;

using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.LighthouseStudio.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.ViewModels;

using StudySettings.ViewModels;

using System;

using ActiproSoftware.SyntaxEditor;

using Prism.Events;

[Obsolete("Convert to constructor on the VM")]
public static class StudySettingsButtonsControlViewModelHelpers
{
    public static StudySettingsButtonsControlViewModel Create(ILighthouseProject lighthouseProject, IEventAggregator eventAggregator, IDialogService dialogService)
    {
        // Values come from the project's own settings, while Save may be given a different
        // settings object.
        FormatSettings formatSettings = lighthouseProject.FormatSettings;
        // Both flags come from NavButtonStyle. If it holds neither BUTTONS nor GRAPHIC, both flags
        // start out false.
        return new StudySettingsButtonsControlViewModel(eventAggregator, dialogService)
        {
            UseTextNavigationButtons = formatSettings.NavButtonStyle == ESubmitStyle.Enum.BUTTONS,
            UseGraphicNavigationButtons = formatSettings.NavButtonStyle == ESubmitStyle.Enum.GRAPHIC,
            EnableTextPreviousButton = formatSettings.UsePreviousButtonText,
            TextSubmitButtonEditor = FormattedTextEditorViewModel.Create(lighthouseProject, dialogService, formatSettings.SubmitButtonText, LanguageSyntaxSingletons.HtmlLanguage, null, eventAggregator),
            TextPreviousButtonEditor = FormattedTextEditorViewModel.Create(lighthouseProject, dialogService, formatSettings.PreviousButtonText, LanguageSyntaxSingletons.HtmlLanguage, null, eventAggregator),
            EnableGraphicPreviousButton = formatSettings.UsePreviousButtonGraphic,
            GraphicSubmitButtonVm = new ImageUploadControlViewModel(lighthouseProject, "Submit Button", "Select Submit Button", _ => eventAggregator.GetEvent<RefreshStudySettingsPreviewEvent>().Publish(RefreshStudySettingsDelay.Normal))
            {
                Image = formatSettings.SubmitButtonGraphic,
            },
            GraphicPreviousButtonVm = new ImageUploadControlViewModel(lighthouseProject, null, "Select Previous Button", _ => eventAggregator.GetEvent<RefreshStudySettingsPreviewEvent>().Publish(RefreshStudySettingsDelay.Normal))
            {
                Image = formatSettings.PreviousButtonGraphic,
            },
            GraphicNavigationWidth = formatSettings.NavGraphicWidth,
            GraphicNavigationHeight = formatSettings.NavGraphicHeight,
            UseGraphicalInput = formatSettings.UseGraphicalSelect,
            GraphicalInputViewModel = StudySettingsGraphicalInputWindowViewModelHelpers.Create(lighthouseProject, formatSettings, eventAggregator, dialogService),
        };
    }

    public static void Save(StudySettingsButtonsControlViewModel vm, FormatSettings formatSettings)
    {
        // Any state other than the graphic flag saves BUTTONS, so a style outside the two compared
        // in Create is rewritten as BUTTONS.
        formatSettings.NavButtonStyle = vm.UseGraphicNavigationButtons ? ESubmitStyle.Enum.GRAPHIC : ESubmitStyle.Enum.BUTTONS;
        formatSettings.UsePreviousButtonText = vm.EnableTextPreviousButton;
        // Label text is taken from the editors' current formatted text, not from the values Create
        // passed in.
        formatSettings.SubmitButtonText = vm.TextSubmitButtonEditor.FormattedText.Text;
        formatSettings.PreviousButtonText = vm.TextPreviousButtonEditor.FormattedText.Text;
        formatSettings.UsePreviousButtonGraphic = vm.EnableGraphicPreviousButton;
        formatSettings.SubmitButtonGraphic = vm.GraphicSubmitButtonVm.Image;
        formatSettings.PreviousButtonGraphic = vm.GraphicPreviousButtonVm.Image;
        formatSettings.NavGraphicWidth = vm.GraphicNavigationWidth;
        formatSettings.NavGraphicHeight = vm.GraphicNavigationHeight;
        formatSettings.UseGraphicalSelect = vm.UseGraphicalInput;
        // UseGraphicalSelect is stored above from this view model's flag, while the graphical
        // input images and sizes are stored by the nested helper into the same settings.
        StudySettingsGraphicalInputWindowViewModelHelpers.Save(vm.GraphicalInputViewModel, formatSettings);
    }
}
