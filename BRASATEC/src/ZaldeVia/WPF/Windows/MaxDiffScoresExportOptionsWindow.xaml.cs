/*
 * Code-behind with no logic; the constructor only loads the window's XAML.
 */
using System.Windows;

namespace BRASATEC.ZaldeVia.WPF.Windows
{
    public partial class MaxDiffScoresExportOptionsWindow : Window
    {
        public MaxDiffScoresExportOptionsWindow()
        {
            InitializeComponent();
        }
    }
}
