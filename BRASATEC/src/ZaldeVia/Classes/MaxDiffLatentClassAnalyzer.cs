/*
 * Runs a MaxDiff latent class estimation for one exercise and stores its report and per-respondent
 * results in the project. Run checks the license, collects respondent data through base-class
 * helpers and builds an uncoded data provider. It then shows a build report for the user to
 * confirm and estimates asynchronously, passing this object in as the settings source. The
 * settings properties read AnalysisModel.LatentClassSettings on each access. SolutionGroupSizes is
 * used again afterwards to turn results into utility records, and the report workbook is saved as
 * bytes under the "report" output name.
 */
extern alias MaxDiffLatentClassLib;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BRASATEC.LighthouseStudio.Core.Interfaces;
using LighthouseStudio.Core.ViewModels;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Core;
using BRASATEC.Analysis.MaxDiff.Abstractions;
using BRASATEC.Data.MaxDiff.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Wpf.Application;
using MaxDiffLatentClassLib::BRASATEC.Analysis.MaxDiff.LatentClass;
using BRASATEC.Shared.OperationResult;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.ReportGrid.ClosedXml;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Shared.ReportGrid.Core;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.WinForms.Application;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.Analysis.Build.MaxDiff.Uncoded;
using BRASATEC.Analysis.MaxDiff.Core;
using System.Windows;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Analysis.MaxDiff;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Implements the latent class settings interface itself, so the estimator reads its options
    /// straight from the analysis model rather than from a copied snapshot.
    /// </summary>
    public class MaxDiffLatentClassAnalyzer : MaxDiffAnalyzerBase, IMaxDiffLatentClassSettings
    {
        public MaxDiffLatentClassAnalyzer(ILighthouseProject lighthouseProject, MaxDiffExercise exercise, MaxDiffExerciseAnalysisModel analysisModel) : base(lighthouseProject, exercise, analysisModel)
        {

        }

        public override async Task<OperationResult<AnalyzerResult>> Run(AnalysisManagerWindowViewModel utilityRunManagerViewModel, Window window)
        {
            // The license check throws rather than returning an error result, and it runs before
            // any progress UI or cursor change, so nothing needs undoing.
            if (Exercise.IsLicenseExceeded(out _))
            {
                throw new Exception(string.Format(GlobalStrings.STR_FEATURE_NOT_ALLOWED_LICENSE_EXCEEDED, "MaxDiff Latent Class"));
            }

            // Taken before the build report dialog, so the start time given to AnalyzerResult on
            // success includes the time the user spends confirming.
            DateTime startTime = DateTime.Now;
            System.Windows.Forms.Cursor previousCursor = System.Windows.Forms.Cursor.Current;
            // Progress starts before the try block, so the finally block's EndInterfaceProgress
            // runs on every exit path after this point, including early returns.
            ProgressInterfaceResult progressInterface = utilityRunManagerViewModel.StartInterfaceProgress(true, true);
            var progress = progressInterface.Progress;

            try
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                Initialize(utilityRunManagerViewModel, window.GetWin32Window());

                int nItemsPerSet = Exercise.DesignParams.NumItemsPerSet;
                // WorstOnly turns off positive votes and BestOnly turns off negative votes; any
                // other IncludedResponses value keeps both flags true.
                bool includePosVotesForItems = AnalysisModel.LatentClassSettings.IncludedResponses != BRASATEC.Data.MaxDiff.Abstractions.MaxDiffIncludedResponses.WorstOnly;
                bool includeNegVotesForItems = AnalysisModel.LatentClassSettings.IncludedResponses != BRASATEC.Data.MaxDiff.Abstractions.MaxDiffIncludedResponses.BestOnly;
                IQList list = GetList(out PredefinedList predefinedList);
                progress.Report(new ProgressUpdate(0.0, "Preparing to estimate..."));
                RespondentRecordList resparray = GetDataTable(AnalysisType.MaxDiffLatentClass, list, false);
                this.PrepDbAnchoredScalingDirectLogic();
                System.Collections.Specialized.StringCollection messages = new System.Collections.Specialized.StringCollection();
                var runStats = new MaxDiffRunStats(nItemsPerSet, includePosVotesForItems, includeNegVotesForItems);
                List<string> messagesList = new List<string>();
                // Fills messages, messagesList and runStats as a side effect; runStats.TotalResps
                // is checked right after to detect an empty data set.
                List<MaxDiffRespondent> respondents = GetRespondents(list, "Preparing Respondent ", resparray, messages, runStats, ref messagesList, progress, progressInterface.CancellationToken);

                // No usable respondents gives an Error result instead of an exception; the finally
                // block still clears progress and restores the cursor.
                if (runStats.TotalResps == 0)
                {
                    return new OperationResult<AnalyzerResult>(OperationResultStatus.Error, "No respondents with MaxDiff data were found. Please check your settings and/or respondent data.", null);
                }

                // Item names are taken in the order of the predefined list's items.
                string[] itemNames = predefinedList.Cast<ListItem>().Select(x => x.GetInternalLabelOrDisplayText()).ToArray();
                var anchorMethod = GetAnchorMethod();

                var includedResponses = GetIncludedResponses();
                IMaxDiffUncodedDataProvider dataProvider = new MaxDiffUncodedDataProvider(itemNames, nItemsPerSet, anchorMethod, respondents, includedResponses, MissingItemInfo);

                var buildReport = new ReportGridData();
                dataProvider.BuildReport.GetBuildReport(buildReport, GetDualAnchorText());

                var dlg = new BuildReportGridForm();
                dlg.Initialize(buildReport, System.Globalization.CultureInfo.InvariantCulture);

                // Any dialog result other than OK stops the run as Cancelled before estimation, so
                // nothing is written to the project.
                if (dlg.ShowDialog(window.GetWin32Window()) != System.Windows.Forms.DialogResult.OK)
                {
                    return new OperationResult<AnalyzerResult>(OperationResultStatus.Cancelled, null, null);
                }

                var latentClass = new MaxDiffLatentClassLib::BRASATEC.Analysis.MaxDiff.LatentClass.MaxDiffLatentClass(dataProvider, MissingItemInfo, this);

                // ConfigureAwait(false) means the rest of Run, including the finally block, may
                // continue off the calling thread.
                var results = await latentClass.EstimateAsync(progress, progressInterface.CancellationToken).ConfigureAwait(false);

                // An Error status keeps the estimator's message, while a Cancelled status is
                // replaced with fixed text; any other status falls through to report writing.
                if (results.Status == OperationResultStatus.Error)
                {
                    return new OperationResult<AnalyzerResult>(OperationResultStatus.Error, results.Message, null);
                }
                else if (results.Status == OperationResultStatus.Cancelled)
                {
                    return new OperationResult<AnalyzerResult>(OperationResultStatus.Cancelled, "The estimation was canceled.", null);
                }

                var reportGrid = new ClosedXmlReportGrid(System.Globalization.CultureInfo.InvariantCulture);
                reportGrid.BeginWriting(false, "");

                // The weighting flag is true only when a respondent weight variable name is set,
                // i.e. not null or empty.
                MaxDiffLatentClassReportGenerator.GenerateLatentClass(results.Model, reportGrid, this, !string.IsNullOrEmpty(AnalysisModel.RespondentWeightVariable), true, AnalysisModel.LatentClassSettings.TabulateSolutions);

                AnalysisHelpers.GetSettingsSummarySheet(reportGrid, AnalysisModel, LighthouseProject);

                reportGrid.FinishedWriting();

                // Respondent records are saved before the report file, so a failure while saving
                // the workbook can leave updated respondents without a matching report.
                var utilityRecords = RecordsFromLatentClassResults(results.Model);

                await LighthouseProject.DataManager.UpdateAnalysisRunRespondents(AnalysisModel, utilityRecords).ConfigureAwait(false);

                // The whole workbook is serialized into memory and handed over as one byte array.
                using (var reportStream = new MemoryStream())
                {
                    reportGrid.Workbook.SaveAs(reportStream);
                    await LighthouseProject.DataManager.UpdateOutputFile(AnalysisModel, "report", reportStream.ToArray()).ConfigureAwait(false);
                }

                return new OperationResult<AnalyzerResult>(OperationResultStatus.Success, null, new AnalyzerResult(startTime));
            }
            finally
            {
                utilityRunManagerViewModel.EndInterfaceProgress();
                System.Windows.Forms.Cursor.Current = previousCursor;
            }
        }

        /// <summary>
        /// Flattens the results into one record per respondent per solution size, ordered by size
        /// and then by respondent index. For example, MinGroups 2, MaxGroups 4 and 100 respondents
        /// give 300 records.
        /// </summary>
        private IList<LighthouseUtilityRecord> RecordsFromLatentClassResults(IMaxDiffLatentClassResults latentClassResults)
        {
            List<LighthouseUtilityRecord> records = new List<LighthouseUtilityRecord>();

            foreach (int solutionGroupSize in SolutionGroupSizes)
            {
                for (int i = 0; i < latentClassResults.RespondentCount; i++)
                {
                    string respondentId = null;
                    double weight = 0.0;
                    double[] probabilities = new double[0];
                    double[] utils = new double[0];

                    // The empty arrays are only starting values; GetRespondent replaces them
                    // through the ref parameters for the given respondent and solution size.
                    latentClassResults.GetRespondent(i, solutionGroupSize, ref respondentId, ref weight, ref probabilities, ref utils);

                    // Membership is the 1-based position of the highest class probability, so
                    // probabilities {0.2, 0.7, 0.1} give 2. Max recomputes for each element, and
                    // it throws if probabilities is still empty.
                    int membership = probabilities.IndexOf(v => v == probabilities.Max()) + 1;

                    // Fit is fixed at 1.0 for every latent class record.
                    var record = new LighthouseUtilityRecord
                    {
                        ID = respondentId,
                        Fit = 1.0,
                        Weight = weight,
                        Utilities = utils,
                        LatentClassSolutionSize = solutionGroupSize,
                        LatentClassGroupMembership = membership
                    };

                    records.Add(record);
                }
            }

            return records;
        }

        public int MaxDegreeOfParallelism => -1;

        /// <summary>
        /// Inclusive range from MinGroups to MaxGroups, so 2 and 5 give {2, 3, 4, 5}. If MaxGroups
        /// equals MinGroups minus one, the array is empty; if it is lower than that,
        /// Enumerable.Range throws.
        /// </summary>
        public int[] SolutionGroupSizes => Enumerable.Range(AnalysisModel.LatentClassSettings.MinGroups, AnalysisModel.LatentClassSettings.MaxGroups - AnalysisModel.LatentClassSettings.MinGroups + 1).ToArray();

        public int ReplicationCount => AnalysisModel.LatentClassSettings.ReplicationCount;

        public int MaxIterations => AnalysisModel.LatentClassSettings.MaxIterations;

        public double ConvergenceLimit => AnalysisModel.LatentClassSettings.ConvergenceLimit;

        /// <summary>
        /// Rebuilt on every read: each stored constraint's first two elements become ItemA and
        /// ItemB. The list is then coded against ItemCount and the current anchor method, so an
        /// entry with fewer than two elements throws here.
        /// </summary>
        public int[][] Constraints
        {
            get
            {
                int[][] constraintItemPairs = AnalysisModel.Constraints.Select(x => x.ToArray()).ToArray();
                List<MaxDiffConstraint> allConstraints = new List<MaxDiffConstraint>();

                for (int i = 0; i < constraintItemPairs.Length; i++)
                {
                    MaxDiffConstraint constraint = new MaxDiffConstraint
                    {
                        ItemA = constraintItemPairs[i][0],
                        ItemB = constraintItemPairs[i][1]
                    };

                    allConstraints.Add(constraint);
                }

                return MaxDiffConstraintCoder.Code(allConstraints, ItemCount, GetAnchorMethod());
            }
        }

        public bool UseScaleConstraints => AnalysisModel.LatentClassSettings.UseScaleConstraints;

        public int RandomSeed => AnalysisModel.LatentClassSettings.RandomSeed;
    }
}
