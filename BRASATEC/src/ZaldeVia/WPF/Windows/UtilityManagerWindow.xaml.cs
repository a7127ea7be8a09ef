/*
 * Window code-behind that refuses to close while the view model's CloseWindowCommand cannot
 * execute, showing the view model's ErrorText instead, and restores the saved window size on load.
 * Its DataContext is cast both to UtilityRunManagerViewModel and to ValletecMemoryViewModel, so
 * the object set there must be usable as both.
 */
namespace BRASATEC.ZaldeVia.WPF.Windows
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using BRASATEC.ZaldeVia.Classes;
    using BRASATEC.ZaldeVia.ViewModels;

    /// <summary>
    /// Interaction logic for UtilityManagerWindow.xaml
    /// </summary>
    public partial class UtilityManagerWindow
    {
        #region constructors

        public UtilityManagerWindow()
        {
            this.InitializeComponent();
        }

        #endregion

        #region event handlers

        private void UtilityManagerWindow_OnClosing(object sender, CancelEventArgs e)
        {
            var vm = (UtilityRunManagerViewModel)this.DataContext;
            if (!vm.CloseWindowCommand.CanExecute(this))
            {
                // Cancel the closing event
                e.Cancel = true;

                // Show tab in case we need to show error dialog
                RunManagerControlRibbonStyle.m_bDontShowUniqueAnalysisRunMessage = true;
                // The static flag on RunManagerControlRibbonStyle stays set only while this
                // message box is open.
                MessageBox.Show(this, vm.ErrorText, "Lighthouse Studio", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                RunManagerControlRibbonStyle.m_bDontShowUniqueAnalysisRunMessage = false;
            }
        }

        private void UtilityManagerWindow_OnLoaded(Object sender, RoutedEventArgs e)
        {
            ((Shared.FormSettings.ValletecMemoryViewModel)this.DataContext).LoadWindowDimensionsCommand.Execute();
        }
        #endregion
    }
}
