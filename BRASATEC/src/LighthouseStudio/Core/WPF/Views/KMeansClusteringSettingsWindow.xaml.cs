/*
 * Code-behind for the k-means clustering settings window; it only loads the XAML layout and is
 * excluded from code-coverage measurement.
 */
using BRASATEC.LighthouseStudio.Core.ViewModels;
using System.Windows;

namespace BRASATEC.LighthouseStudio.Core.WPF.Views
{
    /// <summary>
    /// Interaction logic for KMeansClusteringSettingsWindow.xaml
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public partial class KMeansClusteringSettingsWindow : Window
    {
        public KMeansClusteringSettingsWindow()
        {
            InitializeComponent();
        }
    }
}
