/*
 * Code-behind for a WPF dialog window; it only loads the layout defined in XAML.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace BRASATEC.Desktop.Wpf.Simulation.MaxDiff
{
    [ExcludeFromCodeCoverage]
    internal partial class ItemInfoWindow : Window
    {
        public ItemInfoWindow()
        {
            InitializeComponent();
        }
    }
}
