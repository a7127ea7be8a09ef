/*
 * Builds an HTML-syntax editor view model over the project's FormatSettings.HtmlHead text for the
 * HTML head tab; unlike the other tabs, it has no Save method.
 */
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.ViewModels;
using Prism.Mvvm;

namespace BRASATEC.LighthouseStudio.Core.ViewModels.SurveySettings
{
  [ExcludeFromCodeCoverage]
  public class SurveySettingsHtmlHeadTabUserControlViewModel : BindableBase
  {
    public SurveySettingsHtmlHeadTabUserControlViewModel(ILighthouseProject lighthouseProject)
    {
      HtmlHead = FormattedTextEditorViewModel.Create(lighthouseProject, lighthouseProject.FormatSettings.HtmlHead, LanguageSyntaxSingletons.HtmlLanguage, null, true);
    }

    public FormattedTextEditorViewModel HtmlHead { get; }
  }
}
