/*
 * Loads the window's XAML-defined content through InitializeComponent; the window has no logic of
 * its own.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace BRASATEC.Desktop.Wpf.Simulation.MaxDiff;

/// <summary>
/// Interaction logic for TurfProhibitionsWindow.xaml
/// </summary>
[ExcludeFromCodeCoverage]
internal partial class TurfProhibitionsWindow : Window
{
    public TurfProhibitionsWindow()
    {
        InitializeComponent();
    }
}
