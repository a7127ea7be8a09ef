using System.Diagnostics.CodeAnalysis;
using global::LighthouseStudio.Core.WPF.Helpers;
using System.Windows.Controls;

namespace BRASATEC.LighthouseStudio.Core.WPF.Views
{
    /// <summary>
    /// Interaction logic for CbcAttributesView.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal partial class CbcAttributesView : UserControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CbcAttributesView"/> class.
        /// </summary>
        public CbcAttributesView()
        {
            // The font is set before InitializeComponent so values set explicitly in XAML can
            // still override these defaults.
            this.FontFamily = CompatibilityHelpers.DefaultWpfFontFamily;
            this.FontSize = CompatibilityHelpers.DefaultWpfFontSize;
            InitializeComponent();
        }

        #endregion // Constructors
    }
}
