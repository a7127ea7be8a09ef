/*
 * Code-behind for the main simulator ribbon window. It renames the dock manager's close commands
 * so that closing a pane reads as deleting a scenario. It keeps the view model's selected scenario
 * in step with the active document pane and keeps the required-items menu open while its check
 * boxes are toggled. When the window closes, it saves to the project.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Windows;
using Infragistics.Windows.DockManager;
using Infragistics.Windows.Ribbon;
using Customizer = Infragistics.Windows.DockManager.Resources.Customizer;

namespace BRASATEC.Desktop.Wpf.Simulation.MaxDiff
{
    // ReSharper disable once RedundantExtendsListEntry
    [ExcludeFromCodeCoverage]
    public partial class MaxDiffSimulatorWindow : XamRibbonWindow
    {
        public MaxDiffSimulatorWindow()
        {
            InitializeComponent();
            // In the designer only the XAML is loaded, and the string customizations below are
            // skipped.
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            Customizer.SetCustomizedString("CloseAllButThisPaneMenuItem", "Delete All But This");
            Customizer.SetCustomizedString("CloseButtonToolTip", "Delete Current Scenario");
            Customizer.SetCustomizedString("ClosePaneMenuItem", "Delete Current Scenario");
            Customizer.SetCustomizedString("PositionMenuToolTip", "Scenario List");
        }

        private void DocumentContentHost_OnActiveDocumentChanged(object sender, RoutedPropertyChangedEventArgs<ContentPane> e)
        {
            // Both type checks must pass; otherwise the selection is left unchanged, for example
            // when no pane is active.
            if (DataContext is MaxDiffSimulatorWindowViewModel viewModel)
            {
                if (e.NewValue?.DataContext is ScenarioViewModel scenarioViewModel)
                {
                    viewModel.SelectedScenario = scenarioViewModel;
                }
            }
        }

        private void RequiredItem_Click(object sender, RoutedEventArgs e)
        {
            _requiredItemsMenuTool.IsOpen = true;
        }

        private void CheckBox_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Marking the key as handled stops the default Space or Enter handling, so the toggle
            // happens only once, in HandleToolItemEvent.
            if (e.Key == System.Windows.Input.Key.Space || e.Key == System.Windows.Input.Key.Enter)
            {
                e.Handled = true;
                HandleToolItemEvent(sender);
            }
        }

        private void ToolMenuItem_Click(object sender, RoutedEventArgs e)
        {
            HandleToolItemEvent(sender);
        }

        private void ToolMenuItem_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Space || e.Key == System.Windows.Input.Key.Enter)
            {
                e.Handled = true;
                HandleToolItemEvent(sender);
            }
        }

        private void MainWindow_Closing(object sender, CancelEventArgs e)
        {
            // The window closes either way; DialogResult records whether saving succeeded, and a
            // failure is shown to the user.
            try
            {
                if (DataContext is MaxDiffSimulatorWindowViewModel viewModel)
                {
                    viewModel.SaveToProject();
                    DialogResult = true;
                }
            } catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                DialogResult = false;
            }
        }

        private void HandleToolItemEvent(object sender)
        {
            // Toggles the first check box found inside the menu item; an indeterminate (null)
            // state stays null.
            if (Infragistics.Windows.Utilities.GetDescendantFromType(sender as ToolMenuItem, typeof(CheckBox), true) is CheckBox cb)
            {
                cb.IsChecked = cb.IsChecked.HasValue ? !cb.IsChecked : null;
            }
            // Reopened after every toggle so the user can tick several required items without the
            // menu closing.
            _requiredItemsMenuTool.IsOpen = true;
        }
    }
}
