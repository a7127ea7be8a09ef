/*
 * Builds the header/footer settings view model from FormatSettings and copies it back on Save. The
 * page header and footer become syntax editors in HTML. They are made through the obsolete helper,
 * so each editor works on a clone and publishes a preview refresh on edit. The logo upload control
 * publishes the same refresh whenever its callback fires. Save copies header, footer, logo and
 * browser title from the view model into FormatSettings.
 */
using ActiproSoftware.SyntaxEditor.Addons.Dynamic;
using BRASATEC.LighthouseStudio.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.ViewModels;

namespace StudySettings.Helpers
{
    public static class StudySettingsHeaderFooterControlViewModelHelpers
    {
        public static StudySettings.ViewModels.StudySettingsHeaderFooterControlViewModel Create(FormatSettings formatSettings, Prism.Events.IEventAggregator eventAggregator, BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions.IDialogService dialogService)
        {
            return new StudySettings.ViewModels.StudySettingsHeaderFooterControlViewModel(eventAggregator)
            {
                PageHeader = LargeSyntaxEditorControlViewModelHelpers.Create(dialogService, formatSettings.PageHeader, (DynamicOutliningSyntaxLanguage)LanguageSyntaxSingletons.HtmlLanguage, "Page Header", eventAggregator),
                PageFooter = LargeSyntaxEditorControlViewModelHelpers.Create(dialogService, formatSettings.PageFooter, (DynamicOutliningSyntaxLanguage)LanguageSyntaxSingletons.HtmlLanguage, "Page Footer", eventAggregator),
                UploadLogoVm = new ImageUploadControlViewModel(dialogService, "Survey Logo", "Select Logo", _ =>
                {
                    // The callback ignores its argument and only asks the preview to refresh with
                    // the normal delay.
                    eventAggregator.GetEvent<RefreshStudySettingsPreviewEvent>().Publish(RefreshStudySettingsDelay.Normal);
                })
                {
                    Image = formatSettings.Logo
                },
                SurveyTitle = formatSettings.BrowserTitle,
            };
        }
        public static void Save(StudySettings.ViewModels.StudySettingsHeaderFooterControlViewModel vm, BRASATEC.ZaldeVia.Classes.FormatSettings formatSettings)
        {
            // The editors hold the edited text in FormattedText, so these assignments are where
            // header and footer edits reach the model.
            formatSettings.PageHeader = vm.PageHeader.FormattedText;
            formatSettings.PageFooter = vm.PageFooter.FormattedText;
            formatSettings.Logo = vm.UploadLogoVm.Image;
            formatSettings.BrowserTitle = vm.SurveyTitle;
        }
    }
}
