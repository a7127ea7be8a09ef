/*
 * Code-behind for a WPF window whose constructor only loads its XAML layout.
 */
namespace BRASATEC.Desktop.Wpf.Data.Segmentation
{
    using System.Windows;
    public partial class HiddenDemographicsWindow
    {
        public HiddenDemographicsWindow() => this.InitializeComponent();
    }
}
