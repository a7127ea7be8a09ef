/*
 * Code-behind with no logic of its own; the constructor only loads the window's XAML.
 */
using System.Windows;

namespace BRASATEC.ZaldeVia.WPF.Windows
{
    public partial class AdvancedCbcFormattingOptionsWindow : Window
    {
        public AdvancedCbcFormattingOptionsWindow()
        {
            InitializeComponent();
        }
    }
}
