/*
 * Tailors tab-pane behaviour for scenario tabs. Opening a tab's menu puts its ScenarioViewModel
 * into label-editing mode, and closing a tab asks the user to confirm deleting the scenario.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using BRASATEC.Desktop.Wpf.InfragisticsExtensions;

namespace BRASATEC.Desktop.Wpf.Simulation.MaxDiff;

[ExcludeFromCodeCoverage]
internal class ScenarioViewModelTabGroupPaneItemsSourceBehavior : TabGroupPaneItemsSourceBehavior
{
    /// <inheritdoc />
    protected override void OnMenuOpening(object item)
    {
        if (item is ScenarioViewModel viewModel)
        {
            viewModel.IsEditingLabel = true;
        }
    }

    /// <inheritdoc />
    protected override bool OnConfirmClose(object item)
    {
        // Items that are not a ScenarioViewModel never show the prompt, so false is returned for
        // them.
        bool result = false;
        if (item is ScenarioViewModel viewModel)
        {
            result = MessageBox.Show($"Are you sure you want to delete this scenario '{viewModel.Label}'?", "Delete scenario", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
            if(result)
            {
                // Saved results are removed only after a Yes answer, before true is returned.
                viewModel.RemoveSavedResults();
            }
        }

        return result;
    }
}
