/*
 * Code-behind for the automatic upload window, which only loads its XAML content and is excluded
 * from coverage.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace BRASATEC.ZaldeVia.WPF.Windows
{
    [ExcludeFromCodeCoverage]
    internal partial class AutoUploadWindow : Window
    {
        public AutoUploadWindow()
        {
            InitializeComponent();
        }
    }
}
