/*
 * Code-behind for the main window; it only loads its XAML and carries the SavesWindowStateInfo
 * attribute.
 */
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using System.Windows;

namespace LighthouseShellWpf.Views
{
    [SavesWindowStateInfo]
    public partial class ApplicationWindow : Window
    {
        public ApplicationWindow() => InitializeComponent();
    }
}
