using System.Windows;

namespace BRASATEC.ZaldeVia.WPF.Windows
{
    internal partial class DeleteOrDuplicateAnalysisResultsWindow : Window
    {
        public DeleteOrDuplicateAnalysisResultsWindow()
        {
            InitializeComponent();
        }
    }
}
