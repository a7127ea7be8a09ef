/*
 * Loads a markup-defined panel after setting the shared default font, so child elements inherit it
 * and any font set in the markup overrides it.
 */
using System.Windows;
using System.Windows.Controls;
using LighthouseStudio.Core.WPF.Helpers;

namespace BRASATEC.ZaldeVia.WPF.UserControls {
/// <summary>
/// Interaction logic for WpfMergedRowsControl.xaml
/// </summary>
internal partial  class WpfMergedRowsControl: UserControl {
    public WpfMergedRowsControl()
    {
        FontFamily = CompatibilityHelpers.DefaultWpfFontFamily;
        FontSize = CompatibilityHelpers.DefaultWpfFontSize;
        InitializeComponent();
    }
}
}
