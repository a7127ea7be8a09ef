/*
 * Runs an ACA ordinary-least-squares utility estimation for one exercise and stores the results in
 * the project. Run first checks the license and warns the user when default importances are not
 * used. It then builds the estimation input and shows its build report, and AcaOlsEngine estimates
 * and calibrates utilities while filling a spreadsheet wrapper. The per-respondent utilities are
 * written to the project's analysis run, and the spreadsheet, with a settings sheet added, is
 * saved as an Excel report. Any exception becomes an Error result rather than escaping.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Input;
using FarPoint.Excel;
using LighthouseStudio.Core.ViewModels;
using BRASATEC.Analysis.Aca.Ols;
using BRASATEC.Desktop.Application;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.WinForms.Application;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Core;
using BRASATEC.LighthouseStudio.Core.Interfaces;
using BRASATEC.Shared.OperationResult;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using Attribute = BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Holds the project, exercise and analysis model given at construction, and uses them for one
    /// estimation run per call to Run.
    /// </summary>
    public class AcaOlsAnalyzer : IAnalyzer
    {
        private readonly AcaExercise _exercise;
        private readonly AcaExerciseAnalysisModel _analysisModel;
        public BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.ILighthouseProject LighthouseProject { get; }

        public AcaOlsAnalyzer(BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.ILighthouseProject lighthouseProject, AcaExercise exercise, AcaExerciseAnalysisModel analysisModel)
        {
            _exercise = exercise;
            _analysisModel = analysisModel;
            LighthouseProject = lighthouseProject;
        }

        /// <summary>
        /// Each early exit returns a result instead of throwing: user refusal at either dialog or
        /// cancellation during estimation gives Canceled, and any exception, including the license
        /// one, gives Error with the exception message. Only a full pass gives Success.
        /// </summary>
        public async Task<OperationResult<AnalyzerResult>> Run(AnalysisManagerWindowViewModel utilityRunManagerViewModel, Window window)
        {
            try
            {
                string sExcessMessage;
                // The excess message is not used; a license overrun throws, and the catch below
                // turns it into an Error result.
                if(_exercise.IsLicenseExceeded(out sExcessMessage))
                throw new Exception(string.Format(BRASATEC.ZaldeVia.Modules.GlobalStrings.STR_FEATURE_NOT_ALLOWED_LICENSE_EXCEEDED, "ACA/OLS"));

                // Taken before any dialog is shown, so the recorded start includes the time the
                // user spends in the dialogs.
                var startOfAnalysis = DateTime.Now;

                ProgressInterfaceResult progressInterfaceResult = utilityRunManagerViewModel.StartInterfaceProgress(true, true);
                IProgress<Shared.Progress.Abstractions.ProgressUpdate> progress = progressInterfaceResult.Progress;

                // Without the default importance questions, OLS may not suit the data, so the user
                // must confirm before any build or estimation work begins.
                if (!_exercise.UseDefaultImportances)
                {
                    const string txt = @"This function relies on importance data provided by each individual respondent in the default ACA Importance questions.  If you have not provided alternate importance scores for each respondent using ""Set Prior Importances Based on other Questions"", the Calculate ACA Utilities using Ordinary Least Squares function is not appropriate.  You must use ACA/HB to estimate utilities.  ACA/HB is not included in the standard ACA license and requires an additional licensing fee.  If you do not have a license for ACA/HB, please contact Northwind Research for further assistance.";

                    // ReSharper disable once LocalizableElement
                    var result = LighthouseApplicationSingleton.Instance.DialogService
                        .Present(txt + "\n\nAre you sure you want to continue?", "Lighthouse Studio",
                            Desktop.Application.Abstractions.UserInteractionOption.OKCancel,
                            Desktop.Application.Abstractions.UserInteractionIcon.Warning);

                    if (result == Desktop.Application.Abstractions.UserInteractionResult.Cancel)
                    {
                        return new OperationResult<AnalyzerResult>(OperationResultStatus.Canceled, null, null);
                    }
                }

                AcaBuildAdapter acaBuildAdapter = new AcaBuildAdapter();

                // Produces the build file, the calibration designs and answers, and the report
                // shown next, all of which the engine below uses.
                acaBuildAdapter.Build(AnalysisType.AcaOls, _exercise, _analysisModel, LighthouseProject, utilityRunManagerViewModel);

                string buildReport = acaBuildAdapter.BuildReport;
                var buildReportForm = new BuildReportForm();
                buildReportForm.HelpRequested += (sender, hlpevent) => BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic("aca-computing-utilities");
                // The report uses a warning icon when the build found warnings or errors, and an
                // information icon otherwise.
                buildReportForm.Initialize(buildReport, null, acaBuildAdapter.HasWarningsOrErrors
                    ? Desktop.Application.Abstractions.UserInteractionIcon.Warning
                    : Desktop.Application.Abstractions.UserInteractionIcon.Information);
                    
                var dialogResult = buildReportForm.ShowDialog(window.GetWin32Window());

                // Anything but OK, including closing the form, cancels before estimation starts.
                if (dialogResult != DialogResult.OK)
                {
                    return new OperationResult<AnalyzerResult>(OperationResultStatus.Canceled, null, null);
                }

                FarpointSpreadWrapper farPointSpreadWrapper = new FarpointSpreadWrapper();

                // The engine writes its sheets into this wrapper, which is then saved below as the
                // report.
                AcaOlsEngine olsEngine = new AcaOlsEngine(acaBuildAdapter.BuildFile, _exercise, _analysisModel,
                    acaBuildAdapter.CalibDesigns, acaBuildAdapter.CalibAnswers, farPointSpreadWrapper);

                // estimate!
                if (!olsEngine.Estimate(progress, progressInterfaceResult.CancellationToken, out var respondentResults))
                {
                    // Estimate returns false only when the user cancels; estimation errors come
                    // back as exceptions and reach the catch.
                    return new OperationResult<AnalyzerResult>(OperationResultStatus.Canceled, "The estimation was canceled", null);
                }

                // Update Lighthouse Studio project data.
                List<LighthouseUtilityRecord> utilities = new List<LighthouseUtilityRecord>();
                _analysisModel.GetAttributeModel();
                // Each pair holds a respondent number and that respondent's calibrated fit and
                // utilities, all with equal weight 1.0.
                foreach (KeyValuePair<int, (double, double[])> respondentResult in respondentResults)
                {
                    var (fit, utilityArray) = respondentResult.Value;
                    var utility = new LighthouseUtilityRecord
                    {
                        ID = respondentResult.Key.ToString(),
                        Fit = fit,
                        Weight = 1.0,
                        Utilities = utilityArray
                    };
                    utilities.Add(utility);
                }
                // ConfigureAwait(false) lets the rest of the method continue without returning to
                // the caller's context.
                await LighthouseProject.DataManager.UpdateAnalysisRunRespondents(_analysisModel, utilities).ConfigureAwait(false);

                // The engine leaves Summary, Individual Utilities and Individual Importances at
                // indices 0 to 2, so inserting at 1 puts the settings sheet right after Summary.
                farPointSpreadWrapper.Sheets.Insert(1,
                    _analysisModel.GetSettingsSummarySheet(LighthouseProject.ProjectFilePath));

                // Every sheet is unprotected before saving.
                for (int i = 0; i < farPointSpreadWrapper.Sheets.Count; i++)
                {
                    farPointSpreadWrapper.Sheets[i].Protect = false;
                }

                // SaveAsViewed keeps the view state, so setting the active sheet to 0 makes the
                // workbook open on the Summary sheet.
                farPointSpreadWrapper.ActiveSheetIndex = 0;

                using (var stream = new MemoryStream())
                {
                    farPointSpreadWrapper.SaveExcel(stream, ExcelSaveFlags.SaveCustomColumnWidth
                                                                   | ExcelSaveFlags.UseOOXMLFormat
                                                                   | ExcelSaveFlags.SaveAsViewed);

                    // The workbook is saved into memory as an OOXML file, and its bytes are stored
                    // as the analysis output named "report".
                    await LighthouseProject.DataManager.UpdateOutputFile(_analysisModel, "report",
                        stream.ToArray()).ConfigureAwait(false);
                }

                // The result carries the start time taken before the dialogs.
                return new OperationResult<AnalyzerResult>(OperationResultStatus.Success, null, new AnalyzerResult(startOfAnalysis));
            }
            catch (Exception ex)
            {
                // Any failure in the steps above, such as the license check, build, estimation, or
                // project update, ends here as an Error with the exception message.
                return new OperationResult<AnalyzerResult>(OperationResultStatus.Error, ex.Message, null);
            }
        }

    }
}
