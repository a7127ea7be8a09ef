using System.Diagnostics.CodeAnalysis;
using global::LighthouseStudio.Core.WPF.Helpers;
using System.Windows.Controls;

namespace BRASATEC.LighthouseStudio.Core.WPF.Views
{
    /// <summary>
    /// Interaction logic for CbcDesignSettingsView.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class CbcDesignSettingsView : UserControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CbcDesignSettingsView"/> class.
        /// </summary>
        public CbcDesignSettingsView()
        {
            // The font is set before InitializeComponent so values written in the XAML still win
            // over these shared defaults.
            this.FontFamily = CompatibilityHelpers.DefaultWpfFontFamily;
            this.FontSize = CompatibilityHelpers.DefaultWpfFontSize;
            InitializeComponent();
        }

        #endregion //Constructors
    } // end of class
} // end of namespace
