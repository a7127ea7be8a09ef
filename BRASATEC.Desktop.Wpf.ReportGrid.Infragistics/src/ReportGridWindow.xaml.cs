/*
 * Code-behind for the report window: it builds the XAML-defined content and closes the window when
 * Close_Click is raised.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace BRASATEC.Desktop.Wpf.ReportGrid.Infragistics {
    [ExcludeFromCodeCoverage]
    public partial class ReportGridWindow : Window {
        public ReportGridWindow() {
            InitializeComponent();
        }

        private void Close_Click(object sender, RoutedEventArgs e) {
            Close();
        }
    }
}
