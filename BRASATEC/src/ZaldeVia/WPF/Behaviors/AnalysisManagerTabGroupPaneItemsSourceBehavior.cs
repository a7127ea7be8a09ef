/*
 * Handles tab-pane events for analysis runs in a docked window. Opening a tab's menu switches the
 * run into label editing. Closing a tab asks the user to confirm deletion, then deletes the run
 * and refreshes the window's run list.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Wpf.InfragisticsExtensions;
using LighthouseStudio.Core.ViewModels;

namespace BRASATEC.ZaldeVia.WPF.Behaviors
{
    [ExcludeFromCodeCoverage]
    internal class AnalysisManagerTabGroupPaneItemsSourceBehavior : TabGroupPaneItemsSourceBehavior
    {
        protected override void OnMenuOpening(object item)
        {
            if (item is AnalysisRunViewModel analysisRun)
            {
                analysisRun.IsEditingLabel = true;
            }
        }
        
        /// <summary>
        /// Returns true only when the item is an analysis run and the user answers Yes; any other
        /// item, or a No, keeps the tab open.
        /// </summary>
        protected override bool OnConfirmClose(object item)
        {
            var result = false;
            if (item is AnalysisRunViewModel analysisRun)
            {
                var message = $"Are you sure you want to delete the analysis run '{analysisRun.RunName}'?";
                if (analysisRun.HasConjointUtilities)
                {
                    message += " (The run will no longer be available for use in the Choice Simulator.)";
                }

                result = LighthouseApplicationSingleton.Instance.DialogService.Present(
                    message, "Delete analysis run",
                    UserInteractionOption.YesNo, UserInteractionIcon.Question) == UserInteractionResult.Yes;

                if (result)
                {
                    analysisRun.DeleteAnalysisRun();
                    ((AnalysisManagerWindowViewModel)DockManager.DataContext).RefreshRuns();
                }
            }
            return result;
        }
    }
}
