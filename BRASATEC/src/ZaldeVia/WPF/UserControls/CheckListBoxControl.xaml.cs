/*
 * Code-behind for the CheckListBoxControl user control; the constructor only loads the XAML markup
 * through InitializeComponent.
 */
namespace BRASATEC.ZaldeVia.WPF.UserControls;

using System.Windows;
using System.Windows.Controls;
using BRASATEC.Desktop.Application.Abstractions;

/// <summary>
/// Interaction logic for CheckListBoxControl.xaml
/// </summary>
public partial class CheckListBoxControl {
    public CheckListBoxControl() {
        this.InitializeComponent();
    }
}
