/*
 * Code-behind for a wizard window. On its first Loaded event it unhooks the handler and awaits the
 * view model's asynchronous initialization, with no cancellation. A data context of any other type
 * is skipped.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Windows;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.LighthouseStudio.Core.ViewModels;

namespace LighthouseStudio.Core.WPF.Views
{
  [ExcludeFromCodeCoverage]
  [SavesWindowStateInfo]
  public partial class PublishingWizardWindow : Window
  {
    public PublishingWizardWindow()
    {
      InitializeComponent();
      Loaded += OnLoaded;
    }

    private async void OnLoaded(object sender, RoutedEventArgs e)
    {
      Loaded -= OnLoaded;

      var viewModel = DataContext as PublishingWizardViewModel;
      if (viewModel != null)
        await viewModel.InitializeAsync(CancellationToken.None);
    }
  }
}
