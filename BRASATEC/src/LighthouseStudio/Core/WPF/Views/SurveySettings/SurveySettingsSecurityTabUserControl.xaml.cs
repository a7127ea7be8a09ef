/*
 * Code-behind for a settings tab control; all its content and bindings come from the XAML markup.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace LighthouseStudio.Core.WPF.Views.SurveySettings
{
  [ExcludeFromCodeCoverage]
  public partial class SurveySettingsSecurityTabUserControl : UserControl
  {
    public SurveySettingsSecurityTabUserControl()
    {
      InitializeComponent();
    }
  }
}
