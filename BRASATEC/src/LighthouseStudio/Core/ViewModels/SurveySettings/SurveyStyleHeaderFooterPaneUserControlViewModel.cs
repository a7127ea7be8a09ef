/*
 * Loads the page header, footer, logo and browser title from the project's format settings into
 * editor and upload view models at construction, and copies them back into those settings only
 * when Save is called. Until then, edits live only in this view model. The logo upload callback is
 * the only path here that publishes a preview refresh.
 */
using Prism.Mvvm;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;
using BRASATEC.ZaldeVia.ViewModels;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;

namespace BRASATEC.LighthouseStudio.Core.ViewModels.SurveySettings
{
    /// <summary>
    /// Pane view model for page header, footer, logo and browser title, loaded from and saved to
    /// the project's format settings.
    /// </summary>
    internal class SurveyStyleHeaderFooterPaneUserControlViewModel : BindableBase
    {
        private readonly ILighthouseProject _lighthouseProject;
        private FormattedTextEditorViewModel _pageHeader;
        private FormattedTextEditorViewModel _pageFooter;
        private string _surveyTitle;

        public SurveyStyleHeaderFooterPaneUserControlViewModel(ILighthouseProject lighthouseProject)
        {
            _lighthouseProject = lighthouseProject;

            // The header and footer editors are built once with HTML syntax. They are assigned
            // through private setters, so views bound to PageHeader or PageFooter get a change
            // notice during construction.
            this.PageHeader =
                FormattedTextEditorViewModel.Create(this._lighthouseProject, this._lighthouseProject.FormatSettings.PageHeader, LanguageSyntaxSingletons.HtmlLanguage, "Page Header");
            this.PageFooter =
                FormattedTextEditorViewModel.Create(this._lighthouseProject, this._lighthouseProject.FormatSettings.PageFooter, LanguageSyntaxSingletons.HtmlLanguage, "Page Footer");
            // The callback ignores the chosen file name and only asks for a redraw. Save later
            // reads the chosen logo back from the control's Image property.
            this.UploadLogoVm = new ImageUploadControlViewModel(this._lighthouseProject, "Survey Logo", "Select Logo", name => {
                this.RefreshPreview();
            }) { Image = this._lighthouseProject.FormatSettings.Logo };
            // Routed through the setter, which only raises PropertyChanged, so loading the title
            // publishes no preview refresh.
            this.SurveyTitle = this._lighthouseProject.FormatSettings.BrowserTitle;
        }

        public void Save()
        {
            // The header and footer store the editor's FormattedText object, whereas other panes
            // store only its Text string.
            this._lighthouseProject.FormatSettings.PageHeader = this.PageHeader.FormattedText;
            this._lighthouseProject.FormatSettings.PageFooter = this.PageFooter.FormattedText;
            this._lighthouseProject.FormatSettings.Logo = this.UploadLogoVm.Image;
            this._lighthouseProject.FormatSettings.BrowserTitle = this.SurveyTitle;
        }

        public FormattedTextEditorViewModel PageHeader
        {
            get => _pageHeader;
            // Set only in the constructor. SetProperty raises a notice only when the reference
            // differs from the current one.
            private set => SetProperty(ref _pageHeader, value);
        }

        public FormattedTextEditorViewModel PageFooter
        {
            get => _pageFooter;
            private set => SetProperty(ref _pageFooter, value);
        }

        public ImageUploadControlViewModel UploadLogoVm { get; }

        /// <summary>
        /// Unlike the other properties in these panes, changing the title does not refresh the
        /// preview.
        /// </summary>
        public string SurveyTitle
        {
            get => _surveyTitle;
            set => SetProperty(ref _surveyTitle, value);
        }
        /// <summary>
        /// Publishes the same Normal-delay refresh request as the other panes. In this class it is
        /// reached only through the logo callback.
        /// </summary>
        private void RefreshPreview()
        {
            LighthouseApplicationSingleton.Instance.EventAggregator.GetEvent<RefreshSurveySettingsPreviewEvent>().Publish(RefreshSurveySettingsDelay.Normal);
        }

    }
}
