/*
 * Moves progress bar position, start and end values and the seen-percentage option between
 * ProgressBarSettings and the progress bar view model. The advanced window's alignment, width and
 * colors are handled by its own helper. Create builds HTML editors for the start and end percent
 * values, and Save reads their text back.
 */
namespace StudySettings.Helpers;

using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.LighthouseStudio.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.ViewModels;

using StudySettings.ViewModels;

using Prism.Events;

public static class StudySettingsProgressBarControlViewModelHelpers
{
    public static StudySettingsProgressBarControlViewModel Create(ProgressBarSettings progressBarSettings, IEventAggregator eventAggregator, ILighthouseProject lighthouseProject, IDialogService dialogService)
    {
        // IsBasedUponPosition and IsBasedUponSeen start as opposites of UsePercentToSee. Save
        // stores only IsBasedUponSeen, so the position flag has no effect on what is saved.
        return new StudySettingsProgressBarControlViewModel(eventAggregator, dialogService)
        {
            SelectedPosition = progressBarSettings.Position,
            StartValueEditor = FormattedTextEditorViewModel.Create(lighthouseProject, dialogService, progressBarSettings.StartPercent, LanguageSyntaxSingletons.HtmlLanguage, "Start Value (%)", eventAggregator: eventAggregator),
            EndValueEditor = FormattedTextEditorViewModel.Create(lighthouseProject, dialogService, progressBarSettings.EndPercent, LanguageSyntaxSingletons.HtmlLanguage, "End Value (%)", eventAggregator: eventAggregator),
            IsBasedUponPosition = !progressBarSettings.UsePercentToSee,
            IsBasedUponSeen = progressBarSettings.UsePercentToSee,
            SeenPercentage = progressBarSettings.PercentToSee,
            AdvancedViewModel = StudySettingsAdvancedProgressBarWindowViewModelHelpers.Create(progressBarSettings, eventAggregator, dialogService),
        };
    }

    public static void Save(StudySettingsProgressBarControlViewModel vm, ProgressBarSettings progressBarSettings)
    {
        progressBarSettings.Position = vm.SelectedPosition;
        // Start and end values are saved as the editors' text.
        progressBarSettings.StartPercent = vm.StartValueEditor.FormattedText.Text;
        progressBarSettings.EndPercent = vm.EndValueEditor.FormattedText.Text;
        progressBarSettings.UsePercentToSee = vm.IsBasedUponSeen;
        progressBarSettings.PercentToSee = vm.SeenPercentage;
        // The advanced values are saved into the same ProgressBarSettings after the fields above.
        StudySettingsAdvancedProgressBarWindowViewModelHelpers.Save(vm.AdvancedViewModel, progressBarSettings);
    }
}
