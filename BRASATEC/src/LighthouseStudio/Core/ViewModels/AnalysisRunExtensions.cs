/*
 * Rebuilds an AnalysisRunViewModel from a stored UtilityRunModel. It first creates the exercise
 * analysis view model, then the run view model with the stored run values copied in. Next it
 * selects the stored analysis option with the change flag set around the selection. Last, if the
 * data manager holds an Excel report for the run name, it loads that report as the results
 * workbook.
 */
using Infragistics.Documents.Excel;
using CalvaVel.Tools.PerlWriter.Visitors;
using CalvaVel.Tools.Visitors;
using BRASATEC.Desktop.Licensing.Abstractions;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.ViewModels;
using System.IO;
using System.Linq;

namespace LighthouseStudio.Core.ViewModels
{
    public static class AnalysisRunExtensions
    {
        public static AnalysisRunViewModel ToViewModel(
            this UtilityRunModel runModel,
            IDialogService dialogService,
            ILicenseManager licenseManager,
            WritePerlSymbolTable symbolTable,
            ICalvaVelConfiguration configuration,
            DataManager dataManager)
        {
            // SelectedAnalysisOption starts as null here. The stored option is chosen further
            // down, once the run view model owns this exercise.
            var exerciseVm = new ExerciseAnaViewModel(
                runModel.Exercise.ExerciseAna,
                runModel.Exercise.ExerciseName,
                dialogService,
                licenseManager,
                symbolTable,
                configuration,
                dataManager)
            {
                RunName = runModel.RunName,
                SelectedAnalysisOption = null,
            };

            // This instance only supplies the list of rescaling methods. Single throws if the
            // stored method matches no entry or more than one, and the match is cloned before it
            // is assigned.
            var exportSettingsVm = new UtilityExportSettingsViewModel();
            var runVm = new AnalysisRunViewModel(
                dialogService,
                licenseManager,
                runModel.RunName,
                exerciseVm,
                symbolTable,
                configuration,
                dataManager)
            {
                RespondentCountMatchingFilter = runModel.RespondentCountMatchingFilter,
                CompletedRunContainedNoneParameter = runModel.CompletedRunContainedNoneParameter,
                PreferredUtilityRescalingMethod = exportSettingsVm.RescalingMethods.Single(v => v.Value == runModel.PreferredUtilityRescalingMethod)
                    .Clone(),
                PreferredMaxDiffAnchoredScoresRescalingMethod = runModel.PreferredMaxDiffAnchoredScoresRescalingMethod,
                PreferredMaxDiffNotAnchoredScoresRescalingMethod = runModel.PreferredMaxDiffNotAnchoredScoresRescalingMethod,
                ReasonNeedsRefresh = runModel.ReasonNeedsRefresh,
            };
            runVm.Date = runModel.Date;

            // set analysis option
            runVm.Exercise.IgnoreSelectedAnalysisOptionChange = true;
            // An unknown stored analysis type falls back to the first option. An empty
            // AnalysisOptions list would throw at index 0.
            runVm.Exercise.SelectedAnalysisOption =
                runVm.Exercise.AnalysisOptions.SingleOrDefault(v => v.AnalysisType == runModel.Exercise.SelectedAnalysisOption)
                ?? runVm.Exercise.AnalysisOptions[0];
            // The handler is called explicitly while the flag is still true. The flag is then
            // cleared so that later selections go through the normal path.
            runVm.Exercise.SelectedAnalysisOptionChanged(runVm.Exercise.IgnoreSelectedAnalysisOptionChange);
            runVm.Exercise.IgnoreSelectedAnalysisOptionChange = false;

            if (dataManager.HasReport(runVm.RunName))
            {
                // The using declaration disposes the stream at the end of this block, after
                // Workbook.Load has read it.
                using var stream = new MemoryStream(dataManager.GetExcelReport(runVm.RunName));
                runVm.ResultsWorkbook = Workbook.Load(stream);
            }

            return runVm;
        }
    }
}
