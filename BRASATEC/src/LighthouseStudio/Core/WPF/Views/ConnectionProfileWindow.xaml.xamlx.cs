/*
 * Code-behind for a Window marked with SavesWindowStateInfo and excluded from coverage; the
 * constructor only loads its XAML markup.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;

using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;

namespace LighthouseStudio.Core.WPF.Views;

[SavesWindowStateInfo]
[ExcludeFromCodeCoverage]
public partial class ConnectionProfileWindow : Window
{
    public ConnectionProfileWindow()
    {
        InitializeComponent();
    }
}
