/*
 * Code-behind for an internal Window marked SavesWindowStateInfo; its constructor only loads the
 * XAML markup and adds no logic.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;

namespace LighthouseStudio.Core.WPF.Windows ;

[SavesWindowStateInfo]
[ExcludeFromCodeCoverage]
internal partial class TextReportWindow : Window
{
    public TextReportWindow()
    {
        InitializeComponent();
    }
}
