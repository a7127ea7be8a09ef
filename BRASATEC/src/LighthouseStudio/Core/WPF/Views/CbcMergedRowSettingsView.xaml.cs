using System.Diagnostics.CodeAnalysis;
using global::LighthouseStudio.Core.WPF.Helpers;
using System.Windows.Controls;

namespace BRASATEC.LighthouseStudio.Core.WPF.Views
{
    /// <summary>
    /// Interaction logic for CbcMergedRowSettingsView.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal partial class CbcMergedRowSettingsView : UserControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CbcMergedRowSettingsView"/> class.
        /// </summary>
        public CbcMergedRowSettingsView()
        {
            // The font is set before InitializeComponent so values set explicitly in XAML can
            // still override these defaults for this view.
            this.FontFamily = CompatibilityHelpers.DefaultWpfFontFamily;
            this.FontSize = CompatibilityHelpers.DefaultWpfFontSize;
            InitializeComponent();
        }

        #endregion // Constructors
    }
}
