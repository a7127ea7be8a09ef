/*
 * Runs an ACBC monotone regression estimation and stores its utilities and reports in the project.
 * Run checks the license and the analysis setup, builds the input files from filtered respondent
 * records, and asks the user to confirm the build report. It then estimates, saves one utility
 * record per respondent and the none flag to the project, and writes a spreadsheet report and the
 * calibration file as project output files. PaintReport and IsColumnIncluded are helpers for the
 * report sheet and for the screener check. Temporary build and calibration files under the temp
 * folder are deleted or moved on each exit path that uses them.
 */
namespace BRASATEC.ZaldeVia.Classes;

using global::LighthouseStudio.Core.ViewModels;
using BRASATEC.Analysis.Acbc.MonotoneRegression;
using BRASATEC.Analysis.Acbc.MonotoneRegression.Abstractions;
using BRASATEC.Analysis.Acbc.MonotoneRegression.Core;
using global::LighthouseStudio.Core.WPF.Windows;
using BRASATEC.Analysis.Utilities.Abstractions;
using BRASATEC.Analysis.Utilities.Conjoint.UtilityConversion;
using BRASATEC.Data.Acbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Licensing;
using BRASATEC.Desktop.WinForms.Application;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Shared.OperationResult;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Core;

public class AcbcMonoRegAnalyzer : IAnalyzer
{
    /// <summary>
    /// Both fields are set once by the constructor and read by Run.
    /// </summary>
    private AcbcExercise _exercise;
    private AcbcExerciseAnalysisModel _analysisModel;

    public AcbcMonoRegAnalyzer(ILighthouseProject lighthouseProject, AcbcExercise exercise, AcbcExerciseAnalysisModel analysisModel)
    {
        _exercise = exercise;
        _analysisModel = analysisModel;

        LighthouseProject = lighthouseProject;
    }

    public ILighthouseProject LighthouseProject { get; }

    public async Task<OperationResult<AnalyzerResult>> Run(AnalysisManagerWindowViewModel utilityRunManagerViewModel, Window window)
    {
        // This check and the VerifyForAnalysis check below throw before the try block, so their
        // exceptions reach the caller instead of the error dialog in catch.
        if (_exercise.IsLicenseExceeded(out _))
        {
            throw new Exception(string.Format(GlobalStrings.STR_FEATURE_NOT_ALLOWED_LICENSE_EXCEEDED, "ACBC Monotone Regression"));
        }

        var startTime = DateTime.Now;

        var progress = utilityRunManagerViewModel;

        string message = "";
        if (!_exercise.VerifyForAnalysis(AnalysisType.AcbcMonotoneRegression, _analysisModel, ref message))
        {
            throw new Exception(message);
        }

        // Files are named from the exercise name in the temp folder. A calibration file from an
        // earlier run of the same exercise at strProjectCalFile is replaced further down.
        string strFilePrefix = _exercise.Name + "_monoreg";
        string strCalibrationFilePath = Path.Combine(System.IO.Path.GetTempPath(), strFilePrefix);
        var strProjectCalFile = strCalibrationFilePath + ".acbccal";
        AcbcBuild acbcBuild = new AcbcBuild(LighthouseProject, strCalibrationFilePath);

        try
        {
            var respNumberMethod = _analysisModel.RespondentNumberingMethod;
            var respNumberVariable = _analysisModel.RespondentNumberingVariable;
            RespondentRecordList respRecs = AnalysisHelpers.GetDataTable(progress, respNumberMethod, respNumberVariable, Array.Empty<string>(), Array.Empty<string>(), _analysisModel.RespondentFilters, LighthouseProject);
            acbcBuild.Build(AnalysisType.AcbcMonotoneRegression, _exercise, _analysisModel, respRecs, progress, System.Threading.CancellationToken.None);

            string strBuildReport = acbcBuild.BuildReport;

            BuildReportForm dlg = new BuildReportForm();
            dlg.HelpRequested += (sender, hlpevent) => { HelpProvider.ShowHelpTopic("acbc-hb-estimation"); };
            dlg.Initialize(strBuildReport, null, acbcBuild.HasWarningsOrErrors ? UserInteractionIcon.Warning : UserInteractionIcon.Information);
            // Any result other than OK counts as a cancel. The build and calibration files are
            // deleted and Cancelled is returned, and the finally block still clears the cursor.
            if (dlg.ShowDialog(window.GetWin32Window()) != System.Windows.Forms.DialogResult.OK)
            {
                if (!string.IsNullOrEmpty(acbcBuild.BuildFile) && File.Exists(acbcBuild.BuildFile))
                {
                    File.Delete(acbcBuild.BuildFile);
                }
                if (!string.IsNullOrEmpty(acbcBuild.CalibFile) && File.Exists(acbcBuild.CalibFile))
                {
                    File.Delete(acbcBuild.CalibFile);
                }
                return new OperationResult<AnalyzerResult>(OperationResultStatus.Cancelled, null, null);
            }

            // Set only after the dialog closes, so the wait cursor covers estimation and saving.
            // The finally block always resets it.
            Mouse.OverrideCursor = Cursors.Wait;

            AcbcMonotoneRegression monoReg = new AcbcMonotoneRegression(acbcBuild.BuildFile, _analysisModel.MonotoneRegressionSettings);
            OperationResult<AcbcMonotoneRegressionResults> results = monoReg.Estimate(progress, System.Threading.CancellationToken.None);
            strBuildReport += "\n\n" + results.Model.Results;
            // On a failed estimation the combined report is shown in a text window and only the
            // calibration file is removed before Failure is returned.
            if (results.Status != OperationResultStatus.Success)
            {
                strBuildReport += "\n\n" + results.Model.Results + "\n\nEstimation Canceled.";

                var vm = new TextReportViewModel("ACBC Monotone Regression Report", strBuildReport, "acbc-monotone-regression", true);
                var window1 = new TextReportWindow();
                window1.DataContext = vm;
                LighthouseApplicationSingleton.Instance.DialogService.Show(window1, true);

                if (!string.IsNullOrEmpty(acbcBuild.CalibFile) && File.Exists(acbcBuild.CalibFile))
                {
                    File.Delete(acbcBuild.CalibFile);
                }
                return new OperationResult<AnalyzerResult>(OperationResultStatus.Failure, "The estimation failed", null);
            }
            var respFilterHelper = new AcbcRespRecHelper { ExerciseName = _exercise.Name };
            bool noDataOnScreener = false;
            // The loop uses the same screener column for every respondent. It stops at the first
            // respondent whose value in that column is not empty, provided the column exists in
            // the schema and is included.
            for (int i = 0; !noDataOnScreener && i < respRecs.Count; i++)
            {
                RespondentRecord respRec = respRecs[i];
                var strColName = respFilterHelper.GetScreenerKey(0, 0);
                noDataOnScreener = LighthouseProject.DataManager.Schema.Columns.Contains(strColName) && IsColumnIncluded(strColName) && respRec.NotEmpty(strColName);
            }

            // hasNone is true only when the design has screeners, the analysis includes them, and
            // the loop above found a non-empty screener value.
            bool hasNone = (_exercise.DesignParams.NumScreeners > 0 && _analysisModel.IncludeScreener) && noDataOnScreener;

            var respRecords = new List<LighthouseUtilityRecord>();
            string id = null;
            double fit = 0;
            double[] utils = null;
            // id, fit and utils are out arguments reused on every pass; each record gets whatever array
            // GetUtilities leaves in utils for that respondent.
            for (int r = 0; r < results.Model.Utilities.RespondentCount; r++)
            {
                results.Model.Utilities.GetUtilities(r, out id, out fit, out utils);
                respRecords.Add(new LighthouseUtilityRecord
                {
                    ID = id,
                    Fit = fit,
                    Weight = 1.0,
                    Utilities = utils,
                });
            }

            // ConfigureAwait(true) resumes on the captured context, so the later steps run on the
            // same thread that set the cursor and owns the windows.
            await LighthouseProject.DataManager.UpdateAnalysisRunHasNoneParameter(_analysisModel, hasNone).ConfigureAwait(true);
            await LighthouseProject.DataManager.UpdateAnalysisRunRespondents(_analysisModel, respRecords).ConfigureAwait(true);
            _exercise.AttributeListManager.CreateAttributeManager(false);
            // The calibration file is renamed to the fixed .acbccal name, and an existing file at
            // that path is deleted first, because File.Move does not overwrite.
            if (!string.IsNullOrEmpty(acbcBuild.CalibFile) && File.Exists(acbcBuild.CalibFile))
            {
                if (File.Exists(strProjectCalFile))
                {
                    File.Delete(strProjectCalFile);
                }
                File.Move(acbcBuild.CalibFile, strProjectCalFile);
            }
            FarpointSpreadWrapper fpResults = new FarpointSpreadWrapper();
            IAttributeModel attributeModel = _analysisModel.GetAttributeModel(true);
            // Limited output applies in demo licensing mode unless the project is the sample ACBC
            // study. The flag is passed to the utility provider used by the report writer.
            bool isLimited = BRASATEC.Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.LicenseManager.CurrentLicensingMode == BRASATEC.Desktop.Licensing.LicenseManager.LicensingMode.Demo && !LighthouseProject.IsSampleAcbcStudy();
            IConjointUtilityProvider utilProvider = LighthouseProject.DataManager.GetUtilityProvider(_analysisModel, isLimited);
            await new UtilityReportWriter("ACBC Monotone Regression Report", _analysisModel, utilProvider, attributeModel, LighthouseProject.GetProjectLabel(), _exercise.Name, "Tau", fpResults).WriteResultsAsync().ConfigureAwait(true);

            // The build and estimation text goes onto sheet 0, after whatever UtilityReportWriter
            // already put there.
            AcbcMonoRegAnalyzer.PaintReport(fpResults, strBuildReport.Trim());

            // The settings summary becomes the second sheet, which moves the later sheets up by
            // one index.
            fpResults.Sheets.Insert(1, _analysisModel.GetSettingsSummarySheet(LighthouseProject.ProjectFilePath));

            // All sheets are unprotected before the workbook is saved, and sheet 0 is made active
            // so the saved file opens on it.
            for (int i = 0; i < fpResults.Sheets.Count; i++)
            {
                fpResults.Sheets[i].Protect = false;
            }
            fpResults.ActiveSheetIndex = 0;

            using (MemoryStream reportStream = new MemoryStream())
            {
                fpResults.SaveExcel(reportStream, FarPoint.Excel.ExcelSaveFlags.SaveAsViewed |
                                                  FarPoint.Excel.ExcelSaveFlags.UseOOXMLFormat |
                                                  FarPoint.Excel.ExcelSaveFlags.Exchangeable);

                await LighthouseProject.DataManager.UpdateOutputFile(_analysisModel, "report", reportStream.ToArray()).ConfigureAwait(true);
            }

            // Whatever file exists at the .acbccal path is stored as the "cal" output. Its whole
            // length is read in one call, with the length cast to int.
            if (File.Exists(strProjectCalFile))
            {
                BinaryReader reader;
                using (FileStream stream = new FileStream(strProjectCalFile, FileMode.Open))
                {
                    reader = new BinaryReader(stream);
                    long intFileLength = new FileInfo(strProjectCalFile).Length;
                    byte[] txtInput = reader.ReadBytes((int)intFileLength);

                    await LighthouseProject.DataManager.UpdateOutputFile(_analysisModel, "cal", txtInput).ConfigureAwait(true);
                    reader.Close();
                }
            }

            return new OperationResult<AnalyzerResult>(OperationResultStatus.Success, null, new AnalyzerResult(startTime));
        }
        catch (Exception ex)
        {
            // Failures inside the try block are shown to the user here and turned into a Failure
            // result instead of being rethrown.
            LighthouseApplicationSingleton.Instance.DialogService.Present(ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
            return new OperationResult<AnalyzerResult>(OperationResultStatus.Failure, "The estimation failed", null);
        }
        finally
        {
            Mouse.OverrideCursor = null;
        }
    }

    /// <summary>
    /// The report is split on "\n". Lines from the third one onward are written into column 1,
    /// starting three rows below the sheet's previous row count, one row per line. The first two
    /// lines are not written. RowCount is first raised by the number of lines.
    /// </summary>
    private static void PaintReport(FarpointSpreadWrapper fpResults, string strReport)
    {
        fpResults.ActiveSheetIndex = 0;
        var aryReport = strReport.Split(new string[] { "\n" }, StringSplitOptions.None);
        int intRow = fpResults.ActiveSheet.RowCount;
        fpResults.ActiveSheet.RowCount += aryReport.Length;

        intRow += 2;
        for (int i = 2; i < aryReport.Length; i++)
        {
            intRow++;
            fpResults.SetText(intRow, 1, aryReport[i]);
        }
    }

    /// <summary>
    /// A column counts as included unless it has an "Included" extended property set to false.
    /// </summary>
    private bool IsColumnIncluded(string strColumnName)
    {
        var column = LighthouseProject.DataManager.Schema.Columns[strColumnName];
        return !column.ExtendedProperties.ContainsKey("Included") || (bool)column.ExtendedProperties["Included"];
    }
}
