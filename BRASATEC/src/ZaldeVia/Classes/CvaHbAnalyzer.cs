/*
 * Runs a CVA/HB estimation for one analysis model and stores its results in the project. It throws
 * if the exercise's license limit is exceeded. Otherwise it builds the estimation input through
 * CvaBuildAdapter and shows the build report, and goes on only if the user confirms with OK.
 * CvaHbEngine then estimates, writing HBU and ATT files to the temp folder and painting sheets
 * into a spreadsheet wrapper. The respondents' utilities are then read back from the engine and
 * saved, a settings summary sheet is inserted, and the workbook is stored as the "report" output
 * file.
 */
namespace BRASATEC.ZaldeVia.Classes
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Threading.Tasks;
    using System.Windows;
    using Desktop.Data.Lighthouse.Project.Abstractions;
    using Desktop.Legacy.Licensing;
    using Desktop.WinForms.Application;
    using Desktop.WinForms.Lighthouse.Core.Controls;
    using Desktop.Wpf.Lighthouse.DialogService.Core;
    using Extensions;
    using BRASATEC.Extensions.Core;
    using FarPoint.Excel;
    using Files.Writers.Conjoint.LegacyAtt;
    using Files.Writers.Conjoint.LegacyHbu;
    using Interfaces;
    using global::LighthouseStudio.Core.ViewModels;
    using Modules;
    using Prism.Common;
    using Shared.Progress.Abstractions;
    using Application = Desktop.Wpf.Application.HelpProvider;
    using ICVAHBUtilities = global::CoCVAHBEngineLib.ICVAHBUtilities;

    /// <summary>
    /// Analyzer for CVA/HB runs; the exercise and analysis model given to the constructor are
    /// passed on to the build adapter and the engine on each Run.
    /// </summary>
    public class CvaHbAnalyzer : IAnalyzer
    {
        private CvaExercise _exercise;
        private CvaExerciseAnalysisModel _analysisModel;

        public CvaHbAnalyzer(
            ILighthouseProject lighthouseProject,
            CvaExercise exercise,
            CvaExerciseAnalysisModel analysisModel)
        {
            _exercise = exercise;
            _analysisModel = analysisModel;
            LighthouseProject = lighthouseProject;
        }

        public ILighthouseProject LighthouseProject { get; }

        public async Task<Shared.OperationResult.OperationResult<AnalyzerResult>> Run(
            AnalysisManagerWindowViewModel utilityRunManagerViewModel,
            Window window)
        {
            // A license overrun throws instead of returning a failed OperationResult, so callers
            // see it as an exception.
            if (_exercise.IsLicenseExceeded(out _))
            {
                throw new Exception(string.Format(GlobalStrings.STR_FEATURE_NOT_ALLOWED_LICENSE_EXCEEDED, "CVA/HB"));
            }

            // Taken before the build, so the time in AnalyzerResult covers building, the report
            // dialog and the estimation.
            var startTime = DateTime.Now;

            // The run manager view model receives the build adapter's progress updates directly.
            IProgress<ProgressUpdate> progress = utilityRunManagerViewModel;

            var outputFolder = Path.GetTempPath();
            // Both file names come from the model name, e.g. a model named "Run1" gives
            // "<temp>\Run1 Utilities.hbu" and "<temp>\Run1 Attributes.att". Runs of models with
            // the same name therefore write to the same files.
            var hbuFile = Path.Combine(outputFolder, _analysisModel.Name) + " Utilities.hbu";
            var attFile = Path.Combine(outputFolder, _analysisModel.Name) + " Attributes.att";

            var cvaHbBuildAdapter = new CvaBuildAdapter(LighthouseProject, null);
            var buildResult = cvaHbBuildAdapter.Build(AnalysisType.CvaHb, _exercise, _analysisModel, progress);
            var buildFile = buildResult.Model.BuildFile;

            var buildReportText = buildResult.Model.BuildReport;
            var buildReportForm = new BuildReportForm();
            buildReportForm.HelpRequested += (sender, hlpevent) => Application.ShowHelpTopic("cva-estimating-part-worth-utilities");
            // The icon depends only on whether "warning" appears anywhere in the report text,
            // compared case-insensitively.
            buildReportForm.Initialize(buildReportText, null, buildReportText.Contains("warning", StringComparison.InvariantCultureIgnoreCase) ? Desktop.Application.Abstractions.UserInteractionIcon.Warning : Desktop.Application.Abstractions.UserInteractionIcon.Information);
            // Any dialog result other than OK stops the run before the engine is created, and the
            // run is reported as Canceled.
            if (buildReportForm.ShowDialog(window.GetWin32Window()) != System.Windows.Forms.DialogResult.OK)
            {
                return new Shared.OperationResult.OperationResult<AnalyzerResult>(Shared.OperationResult.OperationResultStatus.Canceled, null, null);
            }

            var engine = new CvaHbEngine();
            var resultSpreadsheet = new FarpointSpreadWrapper();
            // Every one of these properties has to be set before Estimate, because Estimate paints
            // into the spreadsheet, reads the exercise and model, and writes to both file paths.
            engine.FarPointSpreadWrapper = resultSpreadsheet;
            engine.Exercise = _exercise;
            engine.AnalysisModel = _analysisModel;
            engine.HbuFile = hbuFile;
            engine.AttFile = attFile;
            var success = engine.Estimate(buildFile, window);

            if (success)
            {
                // Estimate has already walked through the respondents with this same cursor, so
                // Reset below rewinds it before the utilities are read a second time.
                var hbEngine = (ICVAHBUtilities)engine.HbEngine;

                var utilityRecords = new List<LighthouseUtilityRecord>();

                hbEngine.Reset();
                int respondentId = 0;
                double respondentFit = 0d;
                double[] respondentUtilities = new double[0];
                while (hbEngine.GetNextRespondent(ref respondentId, ref respondentFit, ref respondentUtilities))
                {
                    // Each respondent gets weight 1.0, and its numeric ID is stored as text.
                    var utilityRecord = new LighthouseUtilityRecord
                    {
                        ID = respondentId.ToString(),
                        Fit = respondentFit,
                        Weight = 1.0,
                        Utilities = respondentUtilities,
                    };
                    utilityRecords.Add(utilityRecord);
                }
                // The respondent utilities are saved before the report, so a failure while saving
                // the workbook still leaves them stored.
                await LighthouseProject.DataManager.UpdateAnalysisRunRespondents(_analysisModel, utilityRecords).ConfigureAwait(false);

                // move the summary sheet to second place
                resultSpreadsheet.Sheets.Insert(1, FarPointExtensions.GetSettingsSummarySheet(_analysisModel, LighthouseProject.ProjectFilePath));

                // unprotect sheets
                for (int i = 0; i < resultSpreadsheet.Sheets.Count; i++)
                {
                    // Every sheet is unprotected, including the settings summary sheet just
                    // inserted, so the saved workbook can be edited.
                    resultSpreadsheet.Sheets[i].Protect = false;
                }

                // Sheet 0 is the engine's summary sheet; the order is now summary, settings
                // summary, individual utilities, individual importances.
                resultSpreadsheet.ActiveSheetIndex = 0;

                using (var memoryStream = new MemoryStream())
                {
                    // The workbook is serialized into memory, and the resulting bytes are stored
                    // under the output key "report".
                    resultSpreadsheet.SaveExcel(memoryStream, ExcelSaveFlags.SaveAsViewed | ExcelSaveFlags.NoFormulas | ExcelSaveFlags.Exchangeable);
                    await LighthouseProject.DataManager.UpdateOutputFile(_analysisModel, "report", memoryStream.ToArray()).ConfigureAwait(false);
                }

                return new Shared.OperationResult.OperationResult<AnalyzerResult>(Shared.OperationResult.OperationResultStatus.Success, null, new AnalyzerResult(startTime));
            }

            // A failed estimate is reported as Canceled, the same as declining the build report,
            // and not as an error.
            return new Shared.OperationResult.OperationResult<AnalyzerResult>(Shared.OperationResult.OperationResultStatus.Canceled, null, null);
        }
    }
}
