/*
 * Window that loads its markup-defined content in the constructor and closes itself when the close
 * button is clicked.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace BRASATEC.Desktop.Wpf.Lighthouse.Application.Views
{
    /// <summary>
    /// Interaction logic for WhatsNewWindow.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal partial class WhatsNewWindow : Window
    {
        public WhatsNewWindow()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Closes the window directly, setting no dialog result.
        /// </summary>
        private void CloseWindowButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
