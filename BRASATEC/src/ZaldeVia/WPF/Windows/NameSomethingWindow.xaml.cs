/*
 * Code-behind with no logic; the constructor only loads the XAML.
 */
using System.Windows;

namespace BRASATEC.ZaldeVia.WPF.Windows
{
    public partial class NameSomethingWindow : Window
    {
        public NameSomethingWindow()
        {
            InitializeComponent();
        }
    }
}
