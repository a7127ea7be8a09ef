/*
 * Code-behind for the report settings window; its constructor only loads the XAML-defined layout
 * through InitializeComponent.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace BRASATEC.Desktop.Wpf.Simulation.MaxDiff;

/// <summary>
/// Interaction logic for PowerPointReportSettingsWindow.xaml
/// </summary>
[ExcludeFromCodeCoverage]
internal partial class PowerPointReportSettingsWindow : Window
{
    public PowerPointReportSettingsWindow()
    {
        this.InitializeComponent();
    }
}
