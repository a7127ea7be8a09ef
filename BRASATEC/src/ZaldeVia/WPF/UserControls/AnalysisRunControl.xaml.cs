/*
 * Code-behind for AnalysisRunControl; it only loads the control's markup-defined layout.
 */
using System.Windows.Controls;

namespace BRASATEC.ZaldeVia.WPF.UserControls
{
    public partial class AnalysisRunControl : UserControl
    {
        public AnalysisRunControl()
        {
            InitializeComponent();
        }
    }
}
