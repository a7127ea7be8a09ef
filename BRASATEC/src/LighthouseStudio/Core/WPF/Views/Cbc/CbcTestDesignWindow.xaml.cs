/*
 * Bare code-behind for a XAML window: the constructor only loads the markup.
 */
using System.Windows;
using System.Diagnostics.CodeAnalysis;

namespace LighthouseStudio.Core.WPF.Views.Cbc
{
  [ExcludeFromCodeCoverage]
  public partial class CbcTestDesignWindow : Window
  {
    public CbcTestDesignWindow()
    {
      InitializeComponent();
    }
  }
}
