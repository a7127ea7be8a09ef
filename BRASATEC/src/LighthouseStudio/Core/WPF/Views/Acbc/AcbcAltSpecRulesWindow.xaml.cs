/*
 * Code-behind for a window declared in XAML; the constructor only calls InitializeComponent to
 * build its element tree.
 */
using System.Windows;
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;

namespace LighthouseStudio.Core.WPF.Views.Acbc
{
  [ExcludeFromCodeCoverage]
  [SavesWindowStateInfo]
  public partial class AcbcAltSpecRulesWindow : Window
  {
    public AcbcAltSpecRulesWindow()
    {
      InitializeComponent();
    }
  }
}
