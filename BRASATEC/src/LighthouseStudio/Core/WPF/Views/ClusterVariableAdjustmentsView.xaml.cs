/*
 * Code-behind for the cluster variable adjustments user control; it only loads the XAML layout and
 * is excluded from code-coverage measurement.
 */
using BRASATEC.LighthouseStudio.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace BRASATEC.LighthouseStudio.Core.WPF.Views
{
    /// <summary>
    /// Interaction logic for ClusterVariableAdjustmentsView.xaml
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public partial class ClusterVariableAdjustmentsView : UserControl
    {
        public ClusterVariableAdjustmentsView()
        {
            InitializeComponent();
        }
    }
}
