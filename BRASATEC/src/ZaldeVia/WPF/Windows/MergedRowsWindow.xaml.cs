/*
 * Window whose layout comes from its markup; the shared default font family and size are set
 * before InitializeComponent so its elements inherit them unless the markup sets its own.
 */
using System.Windows;
using System.Windows.Controls;
using LighthouseStudio.Core.WPF.Helpers;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.WPF.Windows {
/// <summary>
/// Interaction logic for MergedRowsWindow.xaml
/// </summary>
internal partial  class MergedRowsWindow: Window {
    public MergedRowsWindow()
    {
        FontFamily = CompatibilityHelpers.DefaultWpfFontFamily;
        FontSize = CompatibilityHelpers.DefaultWpfFontSize;
        InitializeComponent();
    }
}
}
