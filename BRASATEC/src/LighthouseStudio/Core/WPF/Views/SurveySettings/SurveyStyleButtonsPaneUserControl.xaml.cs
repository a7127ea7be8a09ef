/*
 * Code-behind for a style pane control whose content and bindings are all declared in XAML.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace LighthouseStudio.Core.WPF.Views.SurveySettings
{
  [ExcludeFromCodeCoverage]
  internal partial class SurveyStyleButtonsPaneUserControl : UserControl
  {
    public SurveyStyleButtonsPaneUserControl()
    {
      InitializeComponent();
    }
  }
}
