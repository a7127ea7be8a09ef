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
            // The settings window holds only an empty tab control, which is left for other code to
            // fill.
            InitializeComponent();
        }
    }
}
