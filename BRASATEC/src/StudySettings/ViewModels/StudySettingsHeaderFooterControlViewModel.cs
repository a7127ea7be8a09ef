/*
 * Edits the page header and footer HTML, the survey logo and the browser title. The constructor
 * reads all four from lighthouseProject.FormatSettings, while Save writes them into whatever
 * FormatSettings it is given. A logo change publishes a preview refresh on its own; RefreshPreview
 * performs the same publish on request.
 */
using Prism.Mvvm;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.ViewModels;
using LighthouseStudio.Core;
using BRASATEC.CBC.Web.ViewModels.SurveySettings;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;

namespace StudySettings.ViewModels
{
    public class StudySettingsHeaderFooterControlViewModel : BindableBase
    {
        FormattedTextEditorViewModel _pageHeader;

        FormattedTextEditorViewModel _pageFooter;

        public FormattedTextEditorViewModel PageHeader
        {
            get => _pageHeader;
            private set => SetProperty(ref _pageHeader, value);
        }

        public FormattedTextEditorViewModel PageFooter
        {
            get => _pageFooter;
            private set => SetProperty(ref _pageFooter, value);
        }

        public ImageUploadControlViewModel UploadLogoVm { get; private set; }

        string _surveyTitle;

        public string SurveyTitle
        {
            get => _surveyTitle;
            set => SetProperty(ref _surveyTitle, value);
        }

        public StudySettingsHeaderFooterControlViewModel(ILighthouseProject lighthouseProject)
        {
            // Values are read once here, so later changes to the project's settings do not reach
            // this view model.
            var format = lighthouseProject.FormatSettings;

            PageHeader = FormattedTextEditorViewModel.Create(lighthouseProject, format.PageHeader, LanguageSyntaxSingletons.HtmlLanguage, "Page Header");

            PageFooter = FormattedTextEditorViewModel.Create(lighthouseProject, format.PageFooter, LanguageSyntaxSingletons.HtmlLanguage, "Page Footer");

            // The upload callback ignores its argument and publishes the same Normal-delay refresh
            // event as RefreshPreview.
            UploadLogoVm = new ImageUploadControlViewModel(lighthouseProject, "Survey Logo", "Select Logo", _ => LighthouseApplicationSingleton.Instance.EventAggregator.GetEvent<RefreshStudySettingsPreviewEvent>().Publish(RefreshStudySettingsDelay.Normal) ) { Image = format.Logo };

            SurveyTitle = format.BrowserTitle;
        }

        public void RefreshPreview()
        {
            LighthouseApplicationSingleton.Instance.EventAggregator.GetEvent<RefreshStudySettingsPreviewEvent>()
                .Publish(RefreshStudySettingsDelay.Normal);
        }

        public void Save(FormatSettings formatSettings)
        {
            // Header and footer are stored as the editors' FormattedText values, not just their
            // Text strings.
            formatSettings.PageHeader = PageHeader.FormattedText;
            formatSettings.PageFooter = PageFooter.FormattedText;
            formatSettings.Logo = UploadLogoVm.Image;
            formatSettings.BrowserTitle = SurveyTitle;
        }
    }
}
