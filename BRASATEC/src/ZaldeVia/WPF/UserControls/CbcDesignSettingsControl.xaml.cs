/*
 * Settings panel whose content comes from its markup; the code only applies the shared default WPF
 * font family and size before loading it.
 */
using System.Windows.Controls;
using LighthouseStudio.Core.WPF.Helpers;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;

namespace BRASATEC.ZaldeVia.WPF.UserControls {
/// <summary>
/// Interaction logic for CbcDesignSettingsControl.xaml
/// </summary>
public partial  class CbcDesignSettingsControl: UserControl {
    public CbcDesignSettingsControl()
    {
        FontFamily = CompatibilityHelpers.DefaultWpfFontFamily;
        FontSize = CompatibilityHelpers.DefaultWpfFontSize;
        InitializeComponent();
    }
}
}
