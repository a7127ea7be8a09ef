/*
 * Code-behind for the analysis run view; the constructor only loads its XAML-defined content.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace BRASATEC.ZaldeVia.WPF.UserControls
{
    [ExcludeFromCodeCoverage]
    internal partial class AnalysisRunView : UserControl
    {
        public AnalysisRunView()
        {
            this.InitializeComponent();
        }
    }
}
