/*
 * Code-behind for a dialog window; its constructor only loads the XAML-defined content through
 * InitializeComponent.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace BRASATEC.Desktop.Wpf.Simulation.MaxDiff;

/// <summary>
/// Interaction logic for ExcelReportSettingsWindow.xaml
/// </summary>
[ExcludeFromCodeCoverage]
internal partial class ExcelReportSettingsWindow : Window
{
    public ExcelReportSettingsWindow()
    {
        InitializeComponent();
    }
}
