/*
 * Code-behind with no logic; the constructor only loads the control's XAML.
 */
using System.Windows.Controls;

namespace BRASATEC.ZaldeVia.WPF.UserControls
{
    public partial class ColorPickerControl : UserControl
    {
        public ColorPickerControl()
        {
            InitializeComponent();
        }
    }
}
