/*
 * Runs a MaxDiff hierarchical Bayes analysis from start to finish and also serves as the
 * estimator's settings source. Run checks the license, loads and filters respondents, and codes
 * each one into a data provider. It then shows the build report for confirmation, estimates with a
 * COM utility graph attached, and stores the per-respondent utilities and an Excel report in the
 * project. The estimator is given this object, so the properties below are read from the analysis
 * model while estimation runs. The class keeps no state between runs apart from the anchor flag
 * that Run recomputes.
 */
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using LighthouseStudio.Core.ViewModels;
using BRASATEC.Analysis.Build.MaxDiff.Legacy;
using BRASATEC.Analysis.LegacyHb;
using BRASATEC.Analysis.MaxDiff.Abstractions;
using BRASATEC.Analysis.MaxDiff.Core;
using BRASATEC.Analysis.MaxDiff.LegacyHb;
using BRASATEC.Analysis.Utilities.Abstractions;
using BRASATEC.Analysis.Utilities.MaxDiff.UtilityReport;
using BRASATEC.Data.MaxDiff.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Core;
using BRASATEC.Shared.Extensions;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Shared.ReportGrid.ClosedXml;
using BRASATEC.Shared.ReportGrid.Core;
using BRASATEC.Shared.SpecializedCollections;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using CoUtilGraph = global::Interop.Legacy.CoUtilGraph;
using System.Windows.Interop;

namespace BRASATEC.ZaldeVia.Classes
{
    public class MaxDiffHbAnalyzer : MaxDiffAnalyzerBase, IMaxDiffHbSettings
    {
        public MaxDiffHbAnalyzer(ILighthouseProject lighthouseProject, MaxDiffExercise exercise, MaxDiffExerciseAnalysisModel analysisModel)
            : base(lighthouseProject, exercise, analysisModel)
        {

        }

        private const int NumDecimalPlaces = 5;

        private bool _isAnchorPresent = false;

        public override async Task<Shared.OperationResult.OperationResult<AnalyzerResult>> Run(AnalysisManagerWindowViewModel utilityRunManagerViewModel, Window window)
        {
            string message;
            // The license check comes before any progress or data work, so an over-limit exercise
            // fails with an exception rather than a result.
            if (Exercise.IsLicenseExceeded(out message))
                throw new Exception(String.Format(Modules.GlobalStrings.STR_FEATURE_NOT_ALLOWED_LICENSE_EXCEEDED, "MaxDiff/HB"));

            // Taken before any preparation so that the elapsed time reported in the result at the
            // end includes data loading and the dialogs.
            DateTime startTime = DateTime.Now;
            IProgress<ProgressUpdate> compositeProgress = utilityRunManagerViewModel;

            // Initialize the progress
            Initialize(compositeProgress, window.GetWin32Window());
            _isAnchorPresent = ((Exercise.UseIndirectScaling && AnalysisModel.UseIndirectInAnalysis) || AnalysisModel.UseDirectLogicInAnalysis);
            string tempPath = Path.GetTempPath();

            // NaN is passed as the progress value alongside the status text.
            if (compositeProgress != null) compositeProgress.Report(Double.NaN, "Preparing Respondent ");

            int lNumItemsPerSet = Exercise.DesignParams.NumItemsPerSet;
            // Each flag is false only for the response type it excludes: BestOnly turns off
            // least-anchoring and WorstOnly turns off most-anchoring. Any other setting leaves
            // both true.
            bool bLeastAnchored = (AnalysisModel.HbSettings.IncludedResponses != MaxDiffIncludedResponses.BestOnly);
            bool bMostAnchored = (AnalysisModel.HbSettings.IncludedResponses != MaxDiffIncludedResponses.WorstOnly);

            IQList theList = GetList(out PredefinedList listLegacy);
            int lNumQuestions = Exercise.GetNumQuestions();

            RespondentRecordList resps = GetDataTable(AnalysisType.MaxDiffHb, theList);

            PrepDbAnchoredScalingDirectLogic();

            StringCollection respList = new StringCollection();
            MaxDiffRunStats stats = new MaxDiffRunStats(lNumItemsPerSet, bLeastAnchored, bMostAnchored);
            List<string> unusableRespDataAlerts = new List<string>();
            // This call fills respList, stats and unusableRespDataAlerts as side effects, and the
            // zero-respondent check below reads stats.
            List<MaxDiffRespondent> respondents = GetRespondents(theList, "Preparing Respondent ", resps, respList, stats, ref unusableRespDataAlerts, compositeProgress, System.Threading.CancellationToken.None);

            // A run in which no respondent produced MaxDiff data stops here as a Failure, before
            // any dialog or estimation.
            if (stats.TotalResps == 0)
                return new Shared.OperationResult.OperationResult<AnalyzerResult>(Shared.OperationResult.OperationResultStatus.Failure,
                    "No respondents with MaxDiff data were found. Please check your settings and/or respondent data.", null);

            bool useCovariates = (AnalysisModel.HbSettings.PopulationModelSettings.AlphaMatrixInfo.XmlType == Desktop.Data.AlphaMatrixInfo.AlphaMatrixType.Covariates);
            // When covariates are selected but none is included, the user must confirm. If they
            // proceed, UseCovariates stays true and the Covariates property returns only
            // "Intercept".
            if (useCovariates && !AnalysisModel.HbSettings.PopulationModelSettings.AlphaMatrixInfo.XmlCovariates.Any(v => v.Include))
            {
                UserInteractionResult interactionResult = LighthouseApplicationSingleton.Instance.DialogService.Present("\"Use Covariates\" was checked, but no variables have been specified.  If you proceed, no Covariates will be used in the estimation.  Are you sure you want to proceed?",
                    "Lighthouse Studio", UserInteractionOption.OKCancel, UserInteractionIcon.None, null);
                if (interactionResult == UserInteractionResult.Cancel)
                    return new Shared.OperationResult.OperationResult<AnalyzerResult>(Shared.OperationResult.OperationResultStatus.Cancelled, null, null);
            }

            // Create the MaxDiffCodedDataProvider to store the build data
            List<string> itemList = listLegacy.Select(x => x.GetInternalLabelOrDisplayText()).ToList();

            MaxDiffAnchorMethod anchorMethod = GetAnchorMethod();
            MaxDiffIncludedResponses includedResponses = GetIncludedResponses();

            // Create our build
            MaxDiffCodedBuild build = new MaxDiffCodedBuild(itemList.Count, anchorMethod, includedResponses, MissingItemInfo);
            MaxDiffCodedDataProvider codedDataProvider = new MaxDiffCodedDataProvider(itemList, lNumItemsPerSet, anchorMethod, MissingItemInfo);

            // Code each respondent into the data provider
            using (var w = codedDataProvider.GetWriter())
            {
                // Respondents are coded one at a time and in order. The writer is disposed at the
                // end of this block, before the provider is handed to the estimator.
                foreach (var respondent in respondents)
                {
                    // Because of ConfigureAwait(false), the rest of Run may continue off the UI
                    // thread.
                    var codedRespondent = await build.CodeAsync(respondent).ConfigureAwait(false);

                    // Ignore respondents with no tasks
                    if (codedRespondent.Tasks != null && codedRespondent.Tasks.Length > 0)
                        w.Add(codedRespondent);
                }
            }

            // Retrieve our build report
            ReportGridData reportGrid = new ReportGridData();
            // The report is read only after every respondent has been coded.
            build.BuildReport.GetBuildReport(reportGrid, GetDualAnchorText());

            // Show our build report
            Desktop.WinForms.Application.BuildReportGridForm buildDialog = new Desktop.WinForms.Application.BuildReportGridForm();
            buildDialog.Initialize(reportGrid, CultureInfo.InvariantCulture);
	        var result = buildDialog.ShowDialog(window.GetWin32Window());
            // Any dialog result other than OK, including closing the window, ends the run as
            // Cancelled without estimating.
            if (result != System.Windows.Forms.DialogResult.OK)
                return new Shared.OperationResult.OperationResult<AnalyzerResult>(Shared.OperationResult.OperationResultStatus.Cancelled, null, null);

            // Launch the utility graph
            IUtilityGraph3 utilityGraph = (IUtilityGraph3)(CoUtilGraph.UtilityGraph)new CoUtilGraph.UtilityGraphClass();
            utilityGraph.SetParentWindow(new WindowInteropHelper(window).Handle.ToInt32());
            var legacyUtilitiesProvider = new Desktop.WinForms.Analysis.MaxDiff.UtilityGraphAdapter(utilityGraph);

            // Create our estimator
            MaxDiffHb maxDiffHb = new MaxDiffHb(codedDataProvider, MissingItemInfo, this);
            var estimationResult = await maxDiffHb.EstimateAsync(legacyUtilitiesProvider).ConfigureAwait(false);
            // Estimation may finish on a thread-pool thread, so activating the window is
            // marshalled back to the window's dispatcher.
            window.Dispatcher.Invoke(() => window.Activate());

            if (estimationResult.Status == Shared.OperationResult.OperationResultStatus.Success)
            {
                var records = new List<LighthouseUtilityRecord>();

                // The IDs are fetched once and indexed by position, which assumes the array has at
                // least RespondentCount entries.
                var respondentIds = (await estimationResult.Utilities.GetRespondentIdsAsync(default).ConfigureAwait(false)).ToArray();

                for (int i = 0; i < estimationResult.Utilities.RespondentCount; i++)
                {
                    // Only the ID, fit, weight and utilities of each estimated record are carried
                    // into the project's utility record.
                    var utilityRecord = await estimationResult.Utilities.GetUtilitiesAsync(respondentIds[i], default).ConfigureAwait(false);
                    LighthouseUtilityRecord lighthouseRecord =
                        new LighthouseUtilityRecord
                        {
                            ID = utilityRecord.ID,
                            Fit = utilityRecord.Fit,
                            Weight = utilityRecord.Weight,
                            Utilities = utilityRecord.Utilities
                        };

                    records.Add(lighthouseRecord);
                }

                // Prepare our raw utility report
                var utilityReport = new MaxDiffUtilityReportInfo(itemList, lNumItemsPerSet, estimationResult.Utilities);
                // The raw utility report is built from the estimation's utilities and the item
                // labels in list order.
                utilityReport.Generate(true, default);

                // Prepare our report grid
                ClosedXmlReportGrid rcxReportGrid = new ClosedXmlReportGrid(CultureInfo.InvariantCulture);
                // Writing must end with FinishedWriting before the workbook is saved below.
                rcxReportGrid.BeginWriting(false, "");

                // Write our utilities
                MaxDiffUtilityReportGenerator.Generate(rcxReportGrid, utilityReport);

                // Save the settings summary sheet.
                AnalysisHelpers.GetSettingsSummarySheet(rcxReportGrid, AnalysisModel, LighthouseProject);

                rcxReportGrid.FinishedWriting();

                // The per-respondent records are stored first; the workbook bytes are then saved
                // as the analysis output named "report".
                await LighthouseProject.DataManager.UpdateAnalysisRunRespondents(AnalysisModel, records).ConfigureAwait(false);

                using (var output = new MemoryStream())
                {
                    rcxReportGrid.Workbook.SaveAs(output);
                    await LighthouseProject.DataManager.UpdateOutputFile(AnalysisModel, "report", output.ToArray()).ConfigureAwait(false);
                }

                // Success carries only the start time; the results themselves have already been
                // written to the project.
                return new Shared.OperationResult.OperationResult<AnalyzerResult>(Shared.OperationResult.OperationResultStatus.Success, null, new AnalyzerResult(startTime));
            }
            else if (estimationResult.Status == Shared.OperationResult.OperationResultStatus.Cancelled)
            {
                return new Shared.OperationResult.OperationResult<AnalyzerResult>(Shared.OperationResult.OperationResultStatus.Cancelled, null, null);
            }
            else
            {

                // Any status other than Success or Cancelled is reported as Failure, with the
                // estimator's message passed through.
                return new Shared.OperationResult.OperationResult<AnalyzerResult>(Shared.OperationResult.OperationResultStatus.Failure, estimationResult.Message, null);
            }
        }

        /// <summary>
        /// The estimator receives the model's burn-in and saved-draw counts cast to int.
        /// </summary>
        public int BurnInIterations => (int)AnalysisModel.HbSettings.BurnInIterations;

        public int NumDrawsToSave => (int)AnalysisModel.HbSettings.SavedDraws;

        /// <summary>
        /// Skipping for draws and for the graph is fixed at 1 and cannot be set from the model.
        /// </summary>
        public int SkipDraws => 1;

        public int SkipGraph => 1;

        public int[][] Constraints
        {
            get
            {
                // Each constraint is turned into an array, and only its first two elements are
                // used. For example, [3, 5] becomes ItemA = 3 and ItemB = 5.
                int[][] pairs = AnalysisModel.Constraints.Select(x => x.ToArray()).ToArray();
                List<MaxDiffConstraint> constraints = new List<MaxDiffConstraint>();
                for (int i = 0; i < pairs.Length; i++)
                {
                    constraints.Add(new MaxDiffConstraint { ItemA = pairs[i][0], ItemB = pairs[i][1] });
                }

                // The pairs are coded against the item count and the current anchor method, and
                // the list is rebuilt on every read.
                return MaxDiffConstraintCoder.Code(constraints, ItemCount, GetAnchorMethod());
            }
        }

        public int PriorDegreesOfFreedom => (int)AnalysisModel.HbSettings.PopulationModelSettings.PriorDegreesOfFreedom;

        public double PriorVariance => (double)AnalysisModel.HbSettings.PopulationModelSettings.PriorVariance;

        /// <summary>
        /// The target acceptance rate is fixed and is not taken from the analysis model.
        /// </summary>
        public double TargetAcceptance => 0.30;

        public int RandomSeed => (int)AnalysisModel.HbSettings.RandomSeed;

        public GraphData GraphData => GraphData.PopulationAverages;

        public bool UseCovariates => AnalysisModel.HbSettings.PopulationModelSettings.AlphaMatrixInfo.XmlType == Desktop.Data.AlphaMatrixInfo.AlphaMatrixType.Covariates;

        public string[] Covariates
        {
            get
            {
                // "Intercept" is always the first column, so the list has at least one entry even
                // when no variable is included.
                List<string> covariates = new List<string>() { "Intercept" };
                foreach (var v in AnalysisModel.HbSettings.PopulationModelSettings.AlphaMatrixInfo.XmlCovariates)
                {
                    if (v.Include)
                    {
                        // A nominal variable adds one column fewer than its number of categories,
                        // and any other type adds exactly one. For example, a nominal variable
                        // with 4 categories adds 3 columns, and one with a single category adds
                        // none.
                        int numVariables = (v.Type == BRASATEC.Data.Abstractions.VariableType.Nominal) ? v.CategoryCount - 1 : 1;
                        for (int i = 0; i < numVariables; i++)
                        {
                            // Nominal columns are numbered from 1. A nominal "Region" with 4
                            // categories gives "Region (1)", "Region (2)" and "Region (3)", while
                            // any other variable uses its bare label.
                            covariates.Add((v.Type == BRASATEC.Data.Abstractions.VariableType.Nominal) ? String.Format("{0} ({1})", v.Label, i + 1) : v.Label);
                        }
                    }
                }

                return covariates.ToArray();
            }
        }
    }
}
