/*
 * Runs ACBC/HB estimation for one exercise. It checks the license and the analysis settings,
 * builds the engine input, and shows the build report for the user to confirm. It then drives the
 * COM engine and stores the results in the analysis run: each respondent's ID, fit and utilities,
 * whether a None parameter was modeled, an Excel report, and the calibration file. Build files are
 * removed when the run is cancelled, and the moved calibration file is deleted once it is stored.
 * A user cancel or a failed estimate returns Cancelled; other exceptions inside the try are shown
 * in an error dialog and return Failure.
 */
namespace BRASATEC.ZaldeVia.Classes;

using global::LighthouseStudio.Core.ViewModels;
using BRASATEC.Analysis.LegacyHb;
using BRASATEC.Analysis.Utilities.Abstractions;
using BRASATEC.Data.Acbc.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Legacy.Licensing;
using BRASATEC.Desktop.WinForms.Application;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Core;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Shared.OperationResult;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using global::Interop.Analysis.Acbc.Hb.Engine.CoAcbcHbEngine;
using CoUtilGraph = global::Interop.Legacy.CoUtilGraph;

/// <summary>
/// Runs HB estimation for one ACBC exercise on the COM ACBC/HB engine and writes utilities, the Excel
/// report and calibration data into the project's analysis run.
/// </summary>
public class AcbcHbAnalyzer : IAnalyzer
{
    private AcbcExercise _exercise;
    private AcbcExerciseAnalysisModel _analysisModel;

    public AcbcHbAnalyzer(ILighthouseProject lighthouseProject, AcbcExercise exercise, AcbcExerciseAnalysisModel analysisModel)
    {
        _exercise = exercise;
        _analysisModel = analysisModel;

        LighthouseProject = lighthouseProject;
    }

    public ILighthouseProject LighthouseProject { get; }

    public async Task<OperationResult<AnalyzerResult>> Run(AnalysisManagerWindowViewModel utilityRunManagerViewModel, Window window)
    {
        if (_exercise.IsLicenseExceeded(out _))
        {
            throw new Exception(string.Format(GlobalStrings.STR_FEATURE_NOT_ALLOWED_LICENSE_EXCEEDED, "ACBC/HB"));
        }

        // Taken before verification and the confirmation dialog, so the result's start time covers
        // the whole run.
        var startTime = DateTime.Now;

        // The view model itself is the progress sink for loading data and for the build.
        var progress = utilityRunManagerViewModel;

        string message = "";
        // VerifyForAnalysis fills message when it fails, and the message becomes the exception
        // text; this throw, like the license check, is outside the try and reaches the caller.
        if (!_exercise.VerifyForAnalysis(AnalysisType.AcbcHb, _analysisModel, ref message))
        {
            throw new Exception(message);
        }

        // The engine writes its own files (draws, log, restart...) next to this base path; they go to the
        // run's output folder only when some of them were asked for.
        var outputFolder = _analysisModel.HbSettings.SelectedOutputOptions.Values.Any(x => x) ? AnalysisHelpers.CreateAnalysisRunOutputPath(_analysisModel.Name, LighthouseProject) : Path.GetTempPath();
        // The exercise name plus "_hb", with a timestamp added, is the base for the build and for
        // the .acbccal path below.
        var baseName = Path.Combine(outputFolder, DateTime.Now.AppendTimestamp(_exercise.Name + "_hb"));
        var strProjectCalFile = baseName + ".acbccal";
        AcbcBuild acbcBuild = new AcbcBuild(LighthouseProject, baseName);

        try
        {
            // No extra columns are requested; the records are shaped only by the model's
            // respondent numbering and filters.
            RespondentRecordList respRecs = AnalysisHelpers.GetDataTable(progress, _analysisModel.RespondentNumberingMethod, _analysisModel.RespondentNumberingVariable, Array.Empty<string>(), Array.Empty<string>(), _analysisModel.RespondentFilters, LighthouseProject);
            acbcBuild.Build(AnalysisType.AcbcHb, _exercise, _analysisModel, respRecs, progress, System.Threading.CancellationToken.None);

            // The count picks the plural, e.g. 1 gives "1 respondent included" and 12 gives "12
            // respondents included".
            string strBuildReport = acbcBuild.BuildReport + string.Format("\r\n{0} respondent{1} included for estimation\n\n", acbcBuild.NumRespsIncluded, acbcBuild.NumRespsIncluded == 1 ? "" : "s");

            BuildReportForm dlg = new BuildReportForm();
            dlg.HelpRequested += (sender, hlpevent) => { HelpProvider.ShowHelpTopic("acbc-hb-estimation"); };
            dlg.Initialize(strBuildReport, null, acbcBuild.HasWarningsOrErrors ? UserInteractionIcon.Warning : UserInteractionIcon.Information);
            // Any result other than OK removes the build files and returns Cancelled before the
            // engine is created.
            if (dlg.ShowDialog(window.GetWin32Window()) != System.Windows.Forms.DialogResult.OK)
            {
                DeleteBuildFiles(acbcBuild);
                return new OperationResult<AnalyzerResult>(OperationResultStatus.Cancelled, null, null);
            }

            // The wait cursor covers the blocking engine call; the finally block clears it on
            // every exit from the try.
            Mouse.OverrideCursor = Cursors.Wait;

            var engine = GetEstimationEngine();
            var evaluator = (IUtilityGraph3)(CoUtilGraph.UtilityGraph)new CoUtilGraph.UtilityGraphClass();
            // The utility graph object is parented to this window's native handle and then handed
            // to the engine with the build file.
            evaluator.SetParentWindow(new WindowInteropHelper(window).Handle.ToInt32());
            var success = engine.Estimate(acbcBuild.BuildFile, evaluator);
            window.Activate();
            // A false result from Estimate is handled as a cancellation, not as an error.
            if (!success)
            {
                DeleteBuildFiles(acbcBuild);
                return new OperationResult<AnalyzerResult>(OperationResultStatus.Cancelled, null, null);
            }

            // The results are read from the same engine object; Reset comes before respondents are
            // read by index, from 0 to the count minus 1.
            var hbUtilities = (IACBCHBUtilities)engine;
            var respRecords = new List<LighthouseUtilityRecord>();
            hbUtilities.Reset();
            int respondentCount = hbUtilities.GetNumRespondents();
            for (int r = 0; r < respondentCount; r++)
            {
                // The engine replaces utils and fit through ref; each record gets a weight of 1.
                double[] utils = new double[0];
                double fit = 0;
                string id = hbUtilities.GetRespondentID(r);
                hbUtilities.GetUtilities(r, ref fit, ref utils);
                respRecords.Add(new LighthouseUtilityRecord { ID = id, Fit = fit, Weight = 1.0, Utilities = utils });
            }

            // The None parameter is modeled only when the design has screeners, the model includes them,
            // and some respondent has data in the first screener column.
            var respFilterHelper = new AcbcRespRecHelper { ExerciseName = _exercise.Name };
            // Key for screener 0, column 0: the first screener column, which is tested below.
            var screenerKey = respFilterHelper.GetScreenerKey(0, 0);
            // The conditions are evaluated in order, so the schema is checked for the column
            // before IsColumnIncluded indexes it.
            bool hasNone = _exercise.DesignParams.NumScreeners > 0 && _analysisModel.IncludeScreener
                && LighthouseProject.DataManager.Schema.Columns.Contains(screenerKey) && IsColumnIncluded(screenerKey)
                && respRecs.Any(respRec => respRec.NotEmpty(screenerKey));

            // The None flag is stored before the respondents; each await resumes on the captured
            // context, so the later UI and report work keeps that context.
            await LighthouseProject.DataManager.UpdateAnalysisRunHasNoneParameter(_analysisModel, hasNone).ConfigureAwait(true);
            await LighthouseProject.DataManager.UpdateAnalysisRunRespondents(_analysisModel, respRecords).ConfigureAwait(true);
            if (!string.IsNullOrEmpty(acbcBuild.CalibFile) && File.Exists(acbcBuild.CalibFile))
            {
                // File.Move fails when the destination exists, so an earlier .acbccal at this path
                // is deleted first.
                if (File.Exists(strProjectCalFile))
                {
                    File.Delete(strProjectCalFile);
                }
                File.Move(acbcBuild.CalibFile, strProjectCalFile);
            }

            FarpointSpreadWrapper fpResults = new FarpointSpreadWrapper();
            // A demo license gets a limited utility provider, except for the sample ACBC study.
            bool isLimited = LighthouseApplicationSingleton.Instance.LicenseManager.CurrentLicensingMode == BRASATEC.Desktop.Licensing.LicenseManager.LicensingMode.Demo && !LighthouseProject.IsSampleAcbcStudy();
            IConjointUtilityProvider utilProvider = LighthouseProject.DataManager.GetUtilityProvider(_analysisModel, isLimited);
            await new UtilityReportWriter("ACBC/HB Report", _analysisModel, utilProvider, _analysisModel.GetAttributeModel(true), LighthouseProject.GetProjectLabel(), _exercise.Name, "RLH", fpResults).WriteResultsAsync().ConfigureAwait(true);

            // The settings summary is inserted as the second sheet, after the first report sheet.
            fpResults.Sheets.Insert(1, _analysisModel.GetSettingsSummarySheet(LighthouseProject.ProjectFilePath));
            // Every sheet is unprotected before the workbook is saved.
            for (int i = 0; i < fpResults.Sheets.Count; i++)
            {
                fpResults.Sheets[i].Protect = false;
            }
            fpResults.ActiveSheetIndex = 0;

            using (MemoryStream reportStream = new MemoryStream())
            {
                // The workbook is saved to memory and stored as the run's "report" output, so no
                // report file is written to disk.
                fpResults.SaveExcel(reportStream, FarPoint.Excel.ExcelSaveFlags.SaveAsViewed | FarPoint.Excel.ExcelSaveFlags.NoFormulas | FarPoint.Excel.ExcelSaveFlags.Exchangeable);
                await LighthouseProject.DataManager.UpdateOutputFile(_analysisModel, "report", reportStream.ToArray()).ConfigureAwait(true);
            }

            if (File.Exists(strProjectCalFile))
            {
                // The calibration file is stored as the run's "cal" output and then deleted from
                // disk.
                await LighthouseProject.DataManager.UpdateOutputFile(_analysisModel, "cal", File.ReadAllBytes(strProjectCalFile)).ConfigureAwait(true);
                File.Delete(strProjectCalFile);
            }

            return new OperationResult<AnalyzerResult>(OperationResultStatus.Success, null, new AnalyzerResult(startTime));
        }
        catch (IgnoredException)
        {
            // The user declined to go on without Otter's method: nothing is estimated.
            DeleteBuildFiles(acbcBuild);
            return new OperationResult<AnalyzerResult>(OperationResultStatus.Cancelled, null, null);
        }
        catch (Exception ex)
        {
            // The error is shown to the user here and not rethrown; the caller gets only Failure
            // with a short message.
            LighthouseApplicationSingleton.Instance.DialogService.Present(ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
            return new OperationResult<AnalyzerResult>(OperationResultStatus.Failure, "The estimation failed", null);
        }
        finally
        {
            Mouse.OverrideCursor = null;
        }
    }

    /// <summary>
    /// Creates the COM ACBC/HB engine and unlocks it with the A and then B key exchange; any failed
    /// step throws.
    /// </summary>
    private static ACBCHBEngine GetEstimationEngine()
    {
        int[] key = null;
        var unlockModule = new UnlockModule();
        unlockModule.SetPrimes(new int[3, 4]);
        // key is filled through ref with the client's A key.
        unlockModule.GenerateClientUnlockAKey(ref key);

        // The engine is created from its COM class ID.
        var engine = (ACBCHBEngine)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("CBC01B01-5205-11D1-A694-444553540000")));

        var engineUnlock = (WellaDex.IUnlockModule)engine;
        // Step A must pass on both sides: the engine accepts the client key, and the client
        // verifies the key the engine returned through ref. The B key is then generated into the
        // same variable.
        if (!engineUnlock.UnlockA(ref key) || !unlockModule.VerifyServerUnlockAKey(key))
        {
            throw new Exception("The ACBC HB Engine could not be unlocked.");
        }

        unlockModule.GenerateClientUnlockBKey(ref key);
        if (!engineUnlock.UnlockB(ref key))
        {
            throw new Exception("The ACBC HB Engine could not be unlocked.");
        }

        return engine;
    }

    private static void DeleteBuildFiles(AcbcBuild acbcBuild)
    {
        // Each file is deleted only if its path is set and the file exists; this runs on each
        // cancel path, where nothing from the run is kept.
        if (!string.IsNullOrEmpty(acbcBuild.BuildFile) && File.Exists(acbcBuild.BuildFile))
        {
            File.Delete(acbcBuild.BuildFile);
        }
        if (!string.IsNullOrEmpty(acbcBuild.CalibFile) && File.Exists(acbcBuild.CalibFile))
        {
            File.Delete(acbcBuild.CalibFile);
        }
    }

    private bool IsColumnIncluded(string strColumnName)
    {
        var column = LighthouseProject.DataManager.Schema.Columns[strColumnName];
        // A column without an Included property counts as included; otherwise the stored flag
        // decides.
        return !column.ExtendedProperties.ContainsKey("Included") || (bool)column.ExtendedProperties["Included"];
    }
}
