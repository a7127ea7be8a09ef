/*
 * Converts a stored UtilityRunModel into a UtilityRunViewModel. It builds an exercise view model
 * from the model's exercise and the global study's data managers, copies the run settings, and
 * then restores the saved analysis option while the exercise ignores selection changes. Finally it
 * loads the run's saved Excel report, if one exists.
 */
using System;
using System.Linq;
using Infragistics.Documents.Excel;
using ZalmeRex.Core;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.ViewModels;
using WPF.Core;

namespace LighthouseStudio.Core.ViewModels
{
    public static class UtilityRunExtensions
    {
		public static UtilityRunViewModel ToViewModel(this UtilityRunModel runModel, IDialogService dialogService, ILicenseManager licenseManager)
		{
			// The selection starts as null and the stored analysis option is applied only after
			// the run view model exists.
			ExerciseAnaViewModel exerciseViewModel = new ExerciseAnaViewModel(runModel.Exercise.ExerciseAna, runModel.Exercise.ExerciseName, LighthouseApplicationSingleton.Instance.DialogService, licenseManager,
				GlobalVariablesSingleton.Study.CalvaVelManager.DataManagerSymbolTable, GlobalVariablesSingleton.Study.CalvaVelManager.DataManagerConfiguration, GlobalVariablesSingleton.Study.DataManager)
			{
				RunName = runModel.RunName, 
				SelectedAnalysisOption = null
			};
			
			// This new instance is used only for its list of rescaling methods; Single throws if
			// the stored method matches no entry or more than one.
			var exportSettingsViewModel = new BRASATEC.ZaldeVia.ViewModels.UtilityExportSettingsViewModel();
			
			UtilityRunViewModel runViewModel = new UtilityRunViewModel(dialogService, licenseManager, runModel.RunName, exerciseViewModel)
			{
				RespondentCountMatchingFilter = runModel.RespondentCountMatchingFilter,
				CompletedRunContainedNoneParameter = runModel.CompletedRunContainedNoneParameter,
				PreferredUtilityRescalingMethod = exportSettingsViewModel.RescalingMethods.Single(v => v.Value == runModel.PreferredUtilityRescalingMethod).Clone(),
				PreferredMaxDiffAnchoredScoresRescalingMethod = runModel.PreferredMaxDiffAnchoredScoresRescalingMethod,
				PreferredMaxDiffNotAnchoredScoresRescalingMethod = runModel.PreferredMaxDiffNotAnchoredScoresRescalingMethod,
				ReasonNeedsRefresh = runModel.ReasonNeedsRefresh
			};
			
			runViewModel.Date = runModel.Date;
			
			// The flag is raised while the selection is set, the change handler is then invoked
			// once with that flag, and the flag is cleared again.
			runViewModel.Exercise.IgnoreSelectedAnalysisOptionChange = true;
			// An unknown stored option falls back to the first option; an empty option list makes
			// the indexer throw.
			runViewModel.Exercise.SelectedAnalysisOption = runViewModel.Exercise.AnalysisOptions.SingleOrDefault(v => v.AnalysisType == runModel.Exercise.SelectedAnalysisOption) ?? runViewModel.Exercise.AnalysisOptions[0];
			runViewModel.Exercise.SelectedAnalysisOptionChanged.Invoke(runViewModel.Exercise.IgnoreSelectedAnalysisOptionChange);
			runViewModel.Exercise.IgnoreSelectedAnalysisOptionChange = false;

			// Reports are keyed by run name; without one, ResultsWorkbook is not assigned.
			if (RespondentsDataTable.ActiveRespondentsDataTable.HasReport(runViewModel.RunName))
			{
				// The stored bytes are read through a stream that is disposed once Workbook.Load
				// returns.
				using (var reportsStream = new System.IO.MemoryStream(RespondentsDataTable.ActiveRespondentsDataTable.GetExcelReport(runViewModel.RunName)))
				{
					runViewModel.ResultsWorkbook = Workbook.Load(reportsStream);
				}
			}
			
            return runViewModel;
        }
    }
}
