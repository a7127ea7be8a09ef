/*
 * Window code-behind that applies the shared default WPF font family and size, loads its XAML
 * layout, then calls RegisterMVVMHandlers.Register, adding no other behaviour.
 */
using System.Diagnostics.CodeAnalysis;
using global::LighthouseStudio.Core.WPF.Helpers;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Windows.DataPresenter;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Desktop.Wpf.AltSpecRules;

namespace BRASATEC.LighthouseStudio.Core.WPF.Views
{
    /// <summary>
    /// Interaction logic for CbcExerciseSettingsWindow.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    [SavesWindowStateInfo]
    internal partial class CbcExerciseSettingsWindow : Window
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CbcExerciseSettingsWindow"/> class.
        /// </summary>
        public CbcExerciseSettingsWindow()
        {
            // The fonts are set before InitializeComponent, so any font values the XAML assigns to
            // the window itself replace these defaults.
            this.FontFamily = CompatibilityHelpers.DefaultWpfFontFamily;
            this.FontSize = CompatibilityHelpers.DefaultWpfFontSize;
            InitializeComponent();
            // Runs once for each new window, after the XAML layout has loaded.
            RegisterMVVMHandlers.Register();
        }

        #endregion //Constructors
    }
}
