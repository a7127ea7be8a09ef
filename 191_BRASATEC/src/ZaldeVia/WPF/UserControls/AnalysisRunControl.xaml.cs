using System.Windows.Controls;
using BRASATECAnalysis;
using BRASATECAnalysis.RunConfigs;

namespace BRASATEC.ZaldeVia.WPF.UserControls
{
    public partial class AnalysisRunControl : UserControl
    {
        /// <summary>
        /// Has no content or behaviour beyond its generated initialization.
        /// </summary>
        public AnalysisRunControl()
        {
            InitializeComponent();
        }
    }
}
