/*
 * Code-behind for a XAML-defined preview window; the constructor only builds the markup's element
 * tree.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace LighthouseStudio.Core.WPF.Views
{
  [ExcludeFromCodeCoverage]
  public partial class RemoteStructurePreviewWindow : Window
  {
    public RemoteStructurePreviewWindow()
    {
      InitializeComponent();
    }
  }
}
