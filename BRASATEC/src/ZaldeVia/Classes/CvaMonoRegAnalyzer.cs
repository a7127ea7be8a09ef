/*
 * Runs one CVA monotone regression analysis for an exercise and its analysis model, reporting
 * progress through the analysis manager view model. The steps go in a fixed order: a license
 * check, building the estimation input with CvaBuildAdapter, showing the build report for the user
 * to confirm, estimating, writing a report grid, and then storing per-respondent utilities and the
 * report bytes through the project's data manager. A failed or canceled build or estimation, or a
 * declined dialog, returns early with a matching status, and the finally block ends interface
 * progress on every exit after progress has started.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using LighthouseStudio.Core.ViewModels;
using BRASATEC.Analysis.Cva.MonotoneRegression;
using BRASATEC.Analysis.Utilities.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.LighthouseStudio.Core.Analysis;
using BRASATEC.Desktop.WinForms.Application;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Extensions.Core;
using BRASATEC.LighthouseStudio.Core.Interfaces;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.ReportGrid.ClosedXml;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    public class CvaMonoRegAnalyzer : IAnalyzer
    {
        /// <summary>
        /// The exercise and analysis model are fixed for the analyzer's lifetime and are passed to
        /// the build step; the model also keys the uploaded respondents and output file.
        /// </summary>
        private readonly CvaExercise _exercise;
        private readonly CvaExerciseAnalysisModel _analysisModel;
        public ILighthouseProject LighthouseProject { get; }
        public CvaMonoRegAnalyzer(ILighthouseProject lighthouseProject, CvaExercise exercise,
            CvaExerciseAnalysisModel analysisModel)
        {
            _exercise = exercise;
            _analysisModel = analysisModel;
            LighthouseProject = lighthouseProject;
        }

        public async Task<OperationResult<AnalyzerResult>> Run(AnalysisManagerWindowViewModel utilityRunManagerViewModel, Window window)
        {
            if (_exercise.IsLicenseExceeded(out var errorMessage))
            {
                // A license overrun throws instead of returning a Failure result, and it happens
                // before progress starts, so no progress cleanup is needed.
                throw new Exception(string.Format(GlobalStrings.STR_FEATURE_NOT_ALLOWED_LICENSE_EXCEEDED, "CVA Monotone Regression"));
            }
            // Captured before the build and the confirmation dialog, so the time passed to
            // AnalyzerResult covers the whole run, including time spent waiting on the user.
            var startTime = DateTime.Now;

            ProgressInterfaceResult progressInterfaceResult = utilityRunManagerViewModel.StartInterfaceProgress(true, false);

            try
            {
                UIServices.SetBusyState();

                // Get the .HB2 (CVA) or .SU2 (CVA MONOREG)
                var cvaPartWorthAdaptor = new CvaBuildAdapter(LighthouseProject);

                // The monotone regression analysis type selects which build the adapter produces,
                // and the same adapter is later handed to the estimator.
                OperationResult<CvaBuildResult> buildResult = cvaPartWorthAdaptor.Build(
                    AnalysisType.CvaMonotoneRegression, _exercise, _analysisModel, progressInterfaceResult.Progress);
                // Failure and Canceled each return their own status with the build's message, and
                // any other status goes on to the report dialog.
                if (buildResult.Status == OperationResultStatus.Failure)
                {
                    return new OperationResult<AnalyzerResult>(OperationResultStatus.Failure, buildResult.Message, null);
                }
                if (buildResult.Status == OperationResultStatus.Canceled)
                {
                    return new OperationResult<AnalyzerResult>(OperationResultStatus.Canceled, buildResult.Message, null);
                }
                var lighthouseProject = LighthouseProject;

                // Display the BLD file
                string report = buildResult.Model.BuildReport;
                var form = new BuildReportForm();
                form.HelpRequested += (sender, hlpevent) => HelpProvider.ShowHelpTopic("cva-monotone-regression");
                // The icon comes from a case-insensitive search for "warning" anywhere in the
                // report text, so a report with the line "Warning: ..." shows the warning icon and
                // one without that word shows none.
                form.Initialize(report, null, report.Contains("warning", StringComparison.InvariantCultureIgnoreCase)
                    ? UserInteractionIcon.Warning
                    : UserInteractionIcon.None);

                // Show returns a nullable bool, so both false and null count as the user backing
                // out, giving Canceled with no message.
                if (LighthouseApplicationSingleton.Instance.DialogService.Show(form, true) != true)
                {
                    return new OperationResult<AnalyzerResult>(OperationResultStatus.Canceled, null, null);
                }

                var monoRegResult = new CvaMonotoneRegression(buildResult.Model.BuildFile, cvaPartWorthAdaptor);

                OperationResult<CvaMonotoneRegressionResult> result =
                    monoRegResult.Estimate(progressInterfaceResult.Progress, progressInterfaceResult.CancellationToken);

                if (result.Status == OperationResultStatus.Failure)
                {
                    return new OperationResult<AnalyzerResult>(OperationResultStatus.Failure, result.Message, null);
                }
                if (result.Status == OperationResultStatus.Canceled)
                {
                    // The estimator's own message is replaced by fixed cancel text.
                    return new OperationResult<AnalyzerResult>(OperationResultStatus.Canceled, "The estimation was canceled.", null);
                }

                // Create and upload the report
                IConjointUtilityProvider utilityProvider = monoRegResult;
                // Invariant culture keeps numbers in the report formatted the same whatever the
                // user's locale.
                var reportGrid = new ClosedXmlReportGrid(CultureInfo.InvariantCulture);
                await ConjointUtilityReportGenerator.GenerateReport(
                        "CVA MonoReg Report", utilityProvider, lighthouseProject.GetProjectLabel(), _exercise.Name, "Tau", reportGrid)
                    .ConfigureAwait(false);
                // Writing is finished before the workbook is saved to the stream further down.
                reportGrid.FinishedWriting();

                // Upload the utilities.
                var records = new List<LighthouseUtilityRecord>();
                // The respondent ids are read once into an array and indexed by position, so the
                // nth id drives the nth utility lookup.
                string[] respondentIds = (await utilityProvider.GetRespondentIdsAsync(progressInterfaceResult.CancellationToken).ConfigureAwait(false)).ToArray();
                for (int n = 0; n < utilityProvider.RespondentCount; n++)
                {
                    UtilityRecord utilityRecord = await utilityProvider.GetUtilitiesAsync(respondentIds[n], progressInterfaceResult.CancellationToken)
                        .ConfigureAwait(false);

                    var lightHouseUtilityRecord = new LighthouseUtilityRecord
                    {
                        ID = utilityRecord.ID,
                        Fit = utilityRecord.Fit,
                        Weight = utilityRecord.Weight,
                        Utilities = utilityRecord.Utilities
                    };

                    records.Add(lightHouseUtilityRecord);
                }

                // All records are gathered first and then uploaded in one call for this analysis
                // model.
                await lighthouseProject.DataManager.UpdateAnalysisRunRespondents(_analysisModel, records)
                    .ConfigureAwait(false);

                using (var stream = new MemoryStream())
                {
                    // The workbook is serialized to memory, and its bytes are stored as the
                    // model's "report" output file.
                    reportGrid.Workbook.SaveAs(stream);
                    await lighthouseProject.DataManager.UpdateOutputFile(_analysisModel, "report", stream.ToArray())
                        .ConfigureAwait(false);
                }

                return new OperationResult<AnalyzerResult>(OperationResultStatus.Success, null, new AnalyzerResult(startTime));
            }
            finally
            {
                utilityRunManagerViewModel.EndInterfaceProgress();
            }
        }
    }
}
