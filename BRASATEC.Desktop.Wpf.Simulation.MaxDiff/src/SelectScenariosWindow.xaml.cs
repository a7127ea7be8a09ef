/*
 * Loads the window's XAML-defined content through InitializeComponent and adds no behaviour of its
 * own.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace BRASATEC.Desktop.Wpf.Simulation.MaxDiff;

[ExcludeFromCodeCoverage]
internal partial class SelectScenariosWindow : Window
{
    public SelectScenariosWindow()
    {
        InitializeComponent();
    }
}
