/*
 * Code-behind for a WPF window whose constructor only loads its XAML-defined content.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace BRASATEC.ZaldeVia.WPF.Windows
{
    [ExcludeFromCodeCoverage]
    public partial class WhatsNewWindow : Window
    {
        public WhatsNewWindow()
        {
            InitializeComponent();
        }
    }
}
