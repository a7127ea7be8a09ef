/*
 * On the first Loaded event the window detaches the handler and awaits InitializeAsync on a
 * HostedSurveyDetailsViewModel data context; any other data context skips initialization.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using BRASATEC.LighthouseStudio.Core.ViewModels;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;

namespace LighthouseStudio.Core.WPF.Views;

[SavesWindowStateInfo]
[ExcludeFromCodeCoverage]
public partial class HostedSurveyDetailsWindow
{
    public HostedSurveyDetailsWindow()
    {
        InitializeComponent();
        Loaded += OnLoaded;
    }

    private async void OnLoaded(object sender, RoutedEventArgs e)
    {
        Loaded -= OnLoaded;
        if (DataContext is HostedSurveyDetailsViewModel vm)
        {
            await vm.InitializeAsync();
        }
    }
}
