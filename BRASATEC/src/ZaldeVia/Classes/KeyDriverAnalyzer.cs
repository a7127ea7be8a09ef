/*
 * Runs a key driver analysis on the project's data and stores the result as an Excel report built
 * with ClosedXML, saved into a memory stream and handed to the project's DataManager as the
 * "report" output. Run chooses one of two paths from the model: a single analysis for one
 * dependent variable, or a stacked analysis that runs an aggregate model and optionally one model
 * per dependent variable. Each analysis gets its own data provider and KeyDriverAnalysis instance.
 * An error or cancellation returns early without saving a report. The progress interface is
 * started before any work and ended in a finally block on every exit path.
 */
using BRASATEC.Analysis.KeyDriver;
using BRASATEC.LighthouseStudio.Core.Interfaces;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Shared.ReportGrid.ClosedXml;
using System;
using System.IO;
using System.Linq;
using System.Windows;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Shared.OperationResult;
using BRASATEC.ZaldeVia.Interfaces;

namespace BRASATEC.ZaldeVia.Classes
{
    internal class KeyDriverAnalyzer : IAnalyzer
    {
        readonly KeyDriverAnalysisModel _analysisModel;

        public KeyDriverAnalyzer(ILighthouseProject lighthouseProject, KeyDriverAnalysisModel keyDriverAnalysisModel)
        {
            LighthouseProject = lighthouseProject;
            _analysisModel = keyDriverAnalysisModel;
        }

        public ILighthouseProject LighthouseProject { get; }

        public async System.Threading.Tasks.Task<OperationResult<AnalyzerResult>> Run(global::LighthouseStudio.Core.ViewModels.AnalysisManagerWindowViewModel analysisManagerWindowViewModel, Window ownerWindow)
        {
            UIServices.SetBusyState();
            // Taken before any work starts and returned in the AnalyzerResult on success.
            var startTime = DateTime.Now;

            // Supplies the progress reporter and the cancellation token shared by every analysis
            // below; EndInterfaceProgress in the finally block closes it.
            var progressInterfaceResult = analysisManagerWindowViewModel.StartInterfaceProgress(true, true);
            var progress = progressInterfaceResult.Progress;

            // The invariant culture keeps report formatting independent of the user's regional
            // settings.
            var reportGrid = new ClosedXmlReportGrid(System.Globalization.CultureInfo.InvariantCulture);

            try
            {
                progress.Report(new ProgressUpdate(0, "Preparing to run..."));

                // A stacked analysis with exactly one dependent variable also takes this branch,
                // so it runs as a single analysis without an aggregate model. Either way the map
                // needs at least one entry, because First throws on an empty sequence.
                if (_analysisModel.AnalysisType == AnalysisType.KeyDriverAnalysis ||
                    _analysisModel.DependentToIndependentVariables.Count == 1)
                {
                    // Perform single KDA for the first dependent variable
                    var dependentToIndependentVariableMap = _analysisModel.DependentToIndependentVariables.First();
                    var dependentVariableName = dependentToIndependentVariableMap.Key;

                    var keyDriverAnalysisDataProvider = new KeyDriverAnalysisDataProvider(
                        LighthouseProject, _analysisModel, dependentVariableName);

                    // The shared progress reporter is passed in, so the analysis reports its own
                    // fine-grained progress. After ConfigureAwait(false) the rest of Run may
                    // continue off the UI thread.
                    var analyzeResult = await new KeyDriverAnalysis(keyDriverAnalysisDataProvider, _analysisModel).DoAnalysisAsync(
                        progress,
                        progressInterfaceResult.CancellationToken).ConfigureAwait(false);

                    // Error and Canceled both return before any report is built. The finally block
                    // still ends the progress interface. Any other status falls through to report
                    // generation.
                    if (analyzeResult.Status == OperationResultStatus.Error)
                        return new OperationResult<AnalyzerResult>(OperationResultStatus.Error, analyzeResult.Message, null);

                    if (analyzeResult.Status == OperationResultStatus.Canceled)
                        return new OperationResult<AnalyzerResult>(OperationResultStatus.Canceled, "The run was canceled.", null);

                    var analysisResult = analyzeResult.Model;

                    // Generate output report based on single KDA
                    KeyDriverAnalysisReportGenerator.Generate(
                        reportGrid,
                        analysisResult,
                        keyDriverAnalysisDataProvider,
                        _analysisModel,
                        _analysisModel.IncludeDataTabInReport);

                    // Save
                    using (var rsReport = new MemoryStream())
                    {
                        // The workbook is written to memory first, and ToArray hands its bytes to
                        // the project as the "report" output file.
                        reportGrid.Workbook.SaveAs(rsReport);
                        await LighthouseProject.DataManager.UpdateOutputFile(this._analysisModel, "report", rsReport.ToArray()).ConfigureAwait(false);
                    }
                }
                else if (_analysisModel.AnalysisType == AnalysisType.StackedKeyDriverAnalysis)
                {
                    // First run a stacked KDA across all dependent variables, then run individual KDAs for each dependent variable if configured in the preferences
                    var analysisResults = new System.Collections.Generic.List<(KeyDriverAnalysisResult, IKeyDriverAnalysisDataProvider)>();

                    // One aggregate model plus one per dependent variable; with 3 dependent
                    // variables the total is 4. The total stays the same when individual models
                    // are turned off.
                    var totalAnalyses = _analysisModel.DependentToIndependentVariables.Count + 1;

                    progress?.Report(0, 0, totalAnalyses, "Running aggregate analysis...");

                    // A null dependent variable name gives the data provider for the aggregate
                    // model across all dependent variables.
                    var keyDriverAnalysisDataProvider = new KeyDriverAnalysisDataProvider(
                        LighthouseProject, _analysisModel, null);

                    // Inner progress is suppressed here; the outer reporter counts whole analyses
                    // against totalAnalyses instead.
                    var analyzeResult = await new KeyDriverAnalysis(keyDriverAnalysisDataProvider, _analysisModel).DoAnalysisAsync(
                        null /* progress, do not report progress from this analysis*/,
                        progressInterfaceResult.CancellationToken).ConfigureAwait(false);

                    if (analyzeResult.Status == OperationResultStatus.Error)
                        return new OperationResult<AnalyzerResult>(OperationResultStatus.Error, analyzeResult.Message, null);

                    if (analyzeResult.Status == OperationResultStatus.Canceled)
                        return new OperationResult<AnalyzerResult>(OperationResultStatus.Canceled, "The run was canceled.", null);

                    var analysisResult = analyzeResult.Model;
                    // Counts finished analyses, starting at 1 for the aggregate. With 3 dependent
                    // variables the loop reports 1, 2 and 3 of 4, and the report step reports 4 of
                    // 4.
                    var completedCount = 1;

                    // The aggregate result is always first in the list, followed by per-variable
                    // results in the order the map's keys enumerate.
                    analysisResults.Add((analysisResult, keyDriverAnalysisDataProvider));

                    // With this flag off, only the aggregate result reaches the report generator,
                    // and the report step reports 1 of totalAnalyses.
                    if (_analysisModel.RunIndividualModelsInStack)
                    {
                        // also run individual models
                        foreach (var dependentVariableName in _analysisModel.DependentToIndependentVariables.Keys)
                        {
                            progress?.Report(completedCount, 0, totalAnalyses, $"Running analysis for '{dependentVariableName}'...");

                            keyDriverAnalysisDataProvider = new KeyDriverAnalysisDataProvider(
                                LighthouseProject, _analysisModel, dependentVariableName);

                            analyzeResult = await new KeyDriverAnalysis(keyDriverAnalysisDataProvider, _analysisModel).DoAnalysisAsync(
                                null /* progress, do not report progress from this analysis*/,
                                progressInterfaceResult.CancellationToken).ConfigureAwait(false);

                            if (analyzeResult.Status == OperationResultStatus.Error)
                                return new OperationResult<AnalyzerResult>(OperationResultStatus.Error, analyzeResult.Message, null);

                            if (analyzeResult.Status == OperationResultStatus.Canceled)
                                return new OperationResult<AnalyzerResult>(OperationResultStatus.Canceled, "The run was canceled.", null);

                            analysisResult = analyzeResult.Model;
                            analysisResults.Add((analysisResult, keyDriverAnalysisDataProvider));

                            // Add to completed count
                            System.Threading.Interlocked.Increment(ref completedCount);
                        }
                    }

                    // Progress stays within totalAnalyses here because completedCount grows by
                    // exactly one per dependent variable.
                    progress?.Report(completedCount, 0, totalAnalyses, "Generating report...");

                    // Generate output report with current AnalysisResults, either one aggregate LH, or one aggregate LH and one per dependent variable
                    KeyDriverAnalysisReportGenerator.Generate(reportGrid, analysisResults, _analysisModel);

                    // Save
                    using (var rsReport = new MemoryStream())
                    {
                        reportGrid.Workbook.SaveAs(rsReport);
                        await LighthouseProject.DataManager.UpdateOutputFile(this._analysisModel, "report", rsReport.ToArray()).ConfigureAwait(false);
                    }
                }
                else throw new Exception("unknown KDA algorithm");
            }
            finally
            {
                // Runs on early returns and on exceptions, including the one thrown for an unknown
                // analysis type.
                analysisManagerWindowViewModel.EndInterfaceProgress();
            }

            // Finally, mark as complete
            return new OperationResult<AnalyzerResult>(OperationResultStatus.Success, null, new AnalyzerResult(startTime));
        }
    }
}
