using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace LighthouseStudio.Core.WPF.Views.Shared
{
  [ExcludeFromCodeCoverage]
  internal partial class ManageListUserControl : UserControl
  {
    /// <summary>
    /// Builds the control from its markup; no logic lives here.
    /// </summary>
    public ManageListUserControl()
    {
      InitializeComponent();
    }
  }
}
