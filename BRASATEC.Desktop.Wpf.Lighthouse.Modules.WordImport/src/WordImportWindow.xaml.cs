/*
 * Code-behind for a WPF window whose constructor only loads its XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace BRASATEC.Desktop.Wpf.Lighthouse.Modules.WordImport
{
    public partial class WordImportWindow : Window
    {
        public WordImportWindow()
        {
            InitializeComponent();
        }
    }
}
