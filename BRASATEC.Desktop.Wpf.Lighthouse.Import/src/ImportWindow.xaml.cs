/*
 * Code-behind for the import window; its constructor only loads the XAML-defined content through
 * InitializeComponent.
 */
using System.Windows;

namespace BRASATEC.Desktop.Wpf.Lighthouse.Import;

public partial class ImportWindow : Window
{
    public ImportWindow()
    {
        InitializeComponent();
    }
}
