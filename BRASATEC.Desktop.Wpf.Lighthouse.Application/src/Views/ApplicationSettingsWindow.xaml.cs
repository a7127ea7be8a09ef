using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace BRASATEC.Desktop.Wpf.Lighthouse.Application.Views
{
    /// <summary>
    /// Interaction logic for ApplicationSettingsWindow.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal partial class ApplicationSettingsWindow : Window
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationSettingsWindow"/> class.
        /// </summary>
        public ApplicationSettingsWindow()
        {
            // The window's tabs bind the settings view model given as its DataContext.
            InitializeComponent();
        }
    }
}
