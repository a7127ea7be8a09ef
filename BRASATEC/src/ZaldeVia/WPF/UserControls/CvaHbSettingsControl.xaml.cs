/*
 * Code-behind for the settings control; the constructor only loads its XAML-defined content.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace BRASATEC.ZaldeVia.WPF.UserControls
{
    [ExcludeFromCodeCoverage]
    public partial class CvaHbSettingsControl : UserControl
    {
        public CvaHbSettingsControl()
        {
            this.InitializeComponent();
        }
    }
}
