/*
 * Runs an ACA/HB estimation for one exercise and stores its results in the project. Run first
 * rejects a license overrun and invalid settings combinations by throwing. It then builds the
 * estimation input with AcaBuildAdapter and shows the build report in a dialog. After that,
 * AcaHbEngine estimates from the build file. Per-respondent utilities read back from the engine
 * are saved through the project's data manager, together with an Excel report taken from the
 * engine's spreadsheet. Declining the dialog, or an estimate that returns false, ends with a
 * Cancelled result instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using FarPoint.Excel;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.WinForms.Application;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Core;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Holds the exercise and analysis model passed to the constructor; Run reads both and writes
    /// results through LighthouseProject.
    /// </summary>
    public class AcaHbAnalyzer : IAnalyzer
    {
        private AcaExercise _exercise = null;
        private AcaExerciseAnalysisModel _analysisModel = null;
        public AcaHbAnalyzer(Desktop.Data.Lighthouse.Project.Abstractions.ILighthouseProject lighthouseProject, AcaExercise exercise, AcaExerciseAnalysisModel analysisModel)
        {
            _exercise = exercise;
            _analysisModel = analysisModel;
            LighthouseProject = lighthouseProject;
        }

        public Desktop.Data.Lighthouse.Project.Abstractions.ILighthouseProject LighthouseProject { get; }

        public async Task<OperationResult<AnalyzerResult>> Run(global::LighthouseStudio.Core.ViewModels.AnalysisManagerWindowViewModel utilityRunManagerViewModel, Window window)
        {
            // A license overrun throws rather than returning a failed result, with "ACA/HB"
            // formatted into the shared message.
            if (_exercise.IsLicenseExceeded(out var errorMessage))
            {
                throw new Exception(string.Format(GlobalStrings.STR_FEATURE_NOT_ALLOWED_LICENSE_EXCEEDED, "ACA/HB"));
            }
            var startDateTime = DateTime.Now;
            FarpointSpreadWrapper fpspSummary;
            IProgress<ProgressUpdate> progress = utilityRunManagerViewModel;
            var fileName = _exercise.Name + "_hb";
            // The engine's output goes to a temporary file named from the exercise, e.g. exercise
            // "Cars" gives "Cars_hb.hbu" in the temp folder; the same path is shown to the user in
            // the build report.
            var hbuFile = Path.Combine(Path.GetTempPath(), fileName + ".hbu");
            // Calibrating utilities needs at least one AcaCalibration question, so a count of zero
            // makes the settings invalid.
            if (_analysisModel.CalibrateUtilities && _exercise.GetNumQuestions(QuestionType.AcaCalibration) == 0)
            {
                throw new Exception("The ACA/HB advanced settings indicate utilities should be calibrated.  However, calibration concepts were not asked.\n\nThis combination of settings is not valid.  Please change the ACA/HB settings in order to continue.");
            }
            // Both checks apply only when custom importances come from Equal or GroupMeans. Here,
            // PAIRS is rejected only together with importances as constraints.
            if (!_exercise.UseDefaultImportances)
            {
                if (_exercise.ImportancesSource == AcaImportancesSource.Equal || _exercise.ImportancesSource == AcaImportancesSource.GroupMeans)
                {
                    if (_analysisModel.HbSettings.FitModel == EAcaHbFitModel.Enum.PAIRS && _analysisModel.UseImpsAsConstraints)
                    {
                        throw new Exception("The ACA/HB advanced settings indicate importances should be used as constraints.  However, the importances source is \"Equal\" or \"Group Means.\"\n\nThis combination of settings is not valid.  Please change the ACA/HB settings in order to continue.");
                    }
                }
            }
            if (!_exercise.UseDefaultImportances)
            {
                if (_exercise.ImportancesSource == AcaImportancesSource.Equal || _exercise.ImportancesSource == AcaImportancesSource.GroupMeans)
                {
                    // PAIRS_AND_PRIORS is rejected whatever the constraints setting is.
                    if (_analysisModel.HbSettings.FitModel == EAcaHbFitModel.Enum.PAIRS_AND_PRIORS)
                    {
                        throw new Exception("The ACA/HB advanced settings indicate a fit model of \"Pairs and Priors.\"  However, the importances source is \"Equal\" or \"Group Means.\"\n\nThis combination of settings is not valid.  Please change the ACA/HB settings in order to continue.");
                    }
                }
            }
            var buildAdapter = new AcaBuildAdapter();
            // Build must run first: it supplies the report text, the warning flag, the build file
            // and the calibration data the engine uses below.
            buildAdapter.Build(AnalysisType.AcaHb, _exercise, _analysisModel, LighthouseProject, progress);
            var buildReport = buildAdapter.BuildReport;
            buildReport += "\r\nThe data will be written to the following file: " + hbuFile;
            var buildReportForm = new BuildReportForm();
            buildReportForm.HelpRequested += (sender, hlpevent) => { Desktop.Wpf.Application.HelpProvider.ShowHelpTopic("aca-hb-estimation"); };
            // Warnings or errors only change the icon; the user can still press OK and continue.
            buildReportForm.Initialize(buildReport, null, buildAdapter.HasWarningsOrErrors ? UserInteractionIcon.Warning : UserInteractionIcon.Information);
            // Only OK leads to estimation; any other dialog result returns Cancelled.
            if (buildReportForm.ShowDialog(window.GetWin32Window()) == DialogResult.OK)
            {
                var engine = new AcaHbEngine();
                // The engine fills this fresh spreadsheet wrapper, which is later saved as the
                // report.
                engine.FarPointSpreadWrapper = new FarpointSpreadWrapper();
                engine.CalibAnswers = buildAdapter.CalibAnswers;
                engine.CalibDesigns = buildAdapter.CalibDesigns;
                engine.Exercise = _exercise;
                engine.AnalysisModel = _analysisModel;
                engine.HbuFile = hbuFile;
                // A false return from Estimate ends the run as Cancelled, with nothing stored.
                if (engine.Estimate(buildAdapter.BuildFile, window))
                {
                    var utilities = (Interop.Analysis.Aca.Hb.Engine.CoAcaHbEngine.IACAHBUtilities)engine.HbEngine;
                    // Reset starts the respondent walk from the beginning before GetNextRespondent
                    // is called.
                    utilities.Reset();
                    var records = new List<LighthouseUtilityRecord>();
                    double[] respondentUtilities = new double[0];
                    int currentUtilIndex = 0;
                    double currentLogLikelihood = 0.0;
                    // Each call fills the three ref values for one respondent and returns false
                    // when none remain. Each record takes its ID from the index, its fit from the
                    // log-likelihood, and a fixed weight of 1.0.
                    while (utilities.GetNextRespondent(ref currentUtilIndex, ref currentLogLikelihood, ref respondentUtilities))
                    {
                        var newRecord = new LighthouseUtilityRecord()
                        {
                            ID = currentUtilIndex.ToString(),
                            Fit = currentLogLikelihood,
                            Weight = 1.0,
                            Utilities = respondentUtilities,
                        };

                        records.Add(newRecord);
                    }

                    // Respondent utilities are stored before the report is built, so they are
                    // saved even if report creation fails later.
                    await LighthouseProject.DataManager.UpdateAnalysisRunRespondents(_analysisModel, records).ConfigureAwait(false);
                    fpspSummary = engine.FarPointSpreadWrapper;
                    // Inserting at index 1 keeps the engine's first sheet in front and puts the
                    // settings summary second.
                    fpspSummary.Sheets.Insert(1, _analysisModel.GetSettingsSummarySheet(LighthouseProject.ProjectFilePath));
                    // Protection is cleared on every sheet, including the inserted summary, before
                    // saving.
                    for (int i = 0; i < fpspSummary.Sheets.Count; i++)
                    {
                        fpspSummary.Sheets[i].Protect = false;
                    }
                    // The first sheet is made active and the file is saved as viewed, so the
                    // workbook opens on that sheet.
                    fpspSummary.ActiveSheetIndex = 0;
                    fpspSummary.ActiveSheet = fpspSummary.Sheets[0];
                    using (var outputStream = new MemoryStream())
                    {
                        // The workbook is written in binary Excel format to memory, and its bytes
                        // are stored as the "report" output file.
                        fpspSummary.SaveExcel(outputStream, ExcelSaveFlags.SaveAsViewed | ExcelSaveFlags.NoFlagsSet | ExcelSaveFlags.SaveBinary);
                        await LighthouseProject.DataManager.UpdateOutputFile(_analysisModel, "report", outputStream.ToArray()).ConfigureAwait(false);
                    }
                    // The result carries the start time taken after the license check, not the
                    // finish time.
                    return new OperationResult<AnalyzerResult>(OperationResultStatus.Success, null, new AnalyzerResult(startDateTime));
                }
                else
                {
                    return new OperationResult<AnalyzerResult>(OperationResultStatus.Cancelled, null, null);
                }
            }
            else
            {
                return new OperationResult<AnalyzerResult>(OperationResultStatus.Cancelled, null, null);
            }
        }
    }
}
