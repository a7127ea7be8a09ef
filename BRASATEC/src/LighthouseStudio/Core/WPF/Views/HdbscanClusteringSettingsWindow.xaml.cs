/*
 * Code-behind for the HDBSCAN clustering settings window; it only loads the XAML layout and is
 * excluded from code-coverage measurement.
 */
using BRASATEC.LighthouseStudio.Core.ViewModels;
using System.Windows;

namespace BRASATEC.LighthouseStudio.Core.WPF.Views
{
    /// <summary>
    /// Interaction logic for HdbscanClusteringSettingsWindow.xaml
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public partial class HdbscanClusteringSettingsWindow : Window
    {
        public HdbscanClusteringSettingsWindow()
        {
            InitializeComponent();
        }
    }
}
