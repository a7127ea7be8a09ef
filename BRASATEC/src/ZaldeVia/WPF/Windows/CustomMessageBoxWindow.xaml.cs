/*
 * Window whose content and behaviour come entirely from its markup.
 */
using System.Windows;

namespace BRASATEC.ZaldeVia.WPF.Windows
{
    internal partial class CustomMessageBoxWindow : Window
    {
        public CustomMessageBoxWindow()
        {
            InitializeComponent();
        }
    }
}
