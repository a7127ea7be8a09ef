/*
 * Code-behind for the visualizer window; its constructor only loads the XAML-defined content
 * through InitializeComponent.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;

// The cluster visualizer window
namespace BRASATEC.Desktop.Wpf.Cluster.Visualizer
{
    [ExcludeFromCodeCoverage]
    public partial class ClusterVisualizerWindow : Window
    {
        public ClusterVisualizerWindow()
        {
            InitializeComponent();
        }
    }
}
