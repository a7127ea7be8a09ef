/*
 * Code-behind for the survey settings window; the constructor only builds the element tree
 * declared in XAML.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;

namespace LighthouseStudio.Core.WPF.Views.SurveySettings
{
  [ExcludeFromCodeCoverage]
  [SavesWindowStateInfo]
  internal partial class SurveySettingsWindow : Window
  {
    public SurveySettingsWindow()
    {
      InitializeComponent();
    }
  }
}
