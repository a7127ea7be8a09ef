using System.Diagnostics.CodeAnalysis;
using global::LighthouseStudio.Core.WPF.Helpers;
using System.Windows;

namespace BRASATEC.LighthouseStudio.Core.WPF.Views
{
    /// <summary>
    /// Interaction logic for CbcAddEditMergedRowWindow.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal partial class CbcAddEditMergedRowWindow : Window
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CbcAddEditMergedRowWindow"/> class.
        /// </summary>
        public CbcAddEditMergedRowWindow()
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
