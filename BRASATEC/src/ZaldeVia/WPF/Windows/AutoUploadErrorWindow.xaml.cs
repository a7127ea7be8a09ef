/*
 * Code-behind for the automatic upload error window, which only loads its XAML-defined content and
 * is excluded from code coverage.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace BRASATEC.ZaldeVia.WPF.Windows
{
    /// <summary>
    /// Interaction logic for AutoUploadErrorWindow.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal partial class AutoUploadErrorWindow : Window
    {
        public AutoUploadErrorWindow()
        {
            InitializeComponent();
        }
    }
}
