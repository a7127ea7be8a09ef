/*
 * Code-behind for the auto-upload error window; its constructor only loads the content the
 * window's XAML declares.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace BRASATEC.Desktop.Wpf.Lighthouse.Publishing
{
    /// <summary>
    /// Interaction logic for AutoUploadErrorWindow.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class AutoUploadErrorWindow : Window
    {
        public AutoUploadErrorWindow()
        {
            // Builds the elements declared in the XAML markup.
            InitializeComponent();
        }
    }
}
