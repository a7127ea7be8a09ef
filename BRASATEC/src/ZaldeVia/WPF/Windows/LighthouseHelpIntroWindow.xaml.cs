/*
 * A modal window whose code-behind only sets the default WPF font family before
 * InitializeComponent loads the XAML, so values set in the markup take precedence over it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using LighthouseStudio.Core.WPF.Helpers;

namespace BRASATEC.ZaldeVia.WPF.Windows
{
    /// <summary>
    /// Interaction logic for LighthouseHelpIntroWindow.xaml
    /// </summary>
    public partial class LighthouseHelpIntroWindow : BRASATEC.Desktop.Wpf.Application.ModalWindowBase
    {
        #region constructors

        public LighthouseHelpIntroWindow()
        {
            this.FontFamily = CompatibilityHelpers.DefaultWpfFontFamily;

            this.InitializeComponent();
        }

        #endregion
    }
}
