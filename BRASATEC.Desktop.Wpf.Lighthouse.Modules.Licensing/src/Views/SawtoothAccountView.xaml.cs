/*
 * Code-behind for the account view; it only loads its XAML.
 */
namespace BRASATEC.Desktop.Wpf.Lighthouse.Modules.Licensing.Views
{
    public partial class SawtoothAccountView
    {
        public SawtoothAccountView() => InitializeComponent();
    }
}
