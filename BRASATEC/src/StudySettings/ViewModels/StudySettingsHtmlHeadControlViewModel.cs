/*
 * Exposes the format settings' HTML head content through a formatted text editor built with the
 * caller's HTML syntax language rather than LanguageSyntaxSingletons.HtmlLanguage.
 */
using Prism.Mvvm;
using BRASATEC.CBC.Web.ViewModels.SurveySettings;
using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.ViewModels;

namespace StudySettings.ViewModels
{
    public class StudySettingsHtmlHeadControlViewModel : BindableBase
    {
        public FormattedTextEditorViewModel HtmlHead { get; set; }

        public StudySettingsHtmlHeadControlViewModel(ILighthouseProject lighthouseProject, FormatSettings formatSettings, HtmlDynamicSyntaxLanguage htmlLanguage)
        {
            HtmlHead = FormattedTextEditorViewModel.Create(lighthouseProject, formatSettings.HtmlHead, htmlLanguage);
        }
    }
}
