/*
 * Applies the shared default WPF font family and size, then loads the markup that defines this
 * panel.
 */
using System.Windows.Controls;
using LighthouseStudio.Core.WPF.Helpers;

namespace BRASATEC.ZaldeVia.WPF.UserControls 
{
    public partial class WpfQuestionTextControl : UserControl 
    {
        public WpfQuestionTextControl() 
        {
            FontFamily = CompatibilityHelpers.DefaultWpfFontFamily; 
            FontSize = CompatibilityHelpers.DefaultWpfFontSize;
            InitializeComponent();
        }
    }
}
