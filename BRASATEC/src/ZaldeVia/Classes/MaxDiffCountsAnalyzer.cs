/*
 * Runs a MaxDiff counts analysis for an exercise and stores the result as an Excel workbook. Run
 * checks the license, loads respondent records through base-class helpers, and feeds each prepared
 * respondent into a MaxDiffCounts accumulator. It then writes the counts report and a settings
 * sheet with ClosedXML and saves the workbook bytes as the analysis model's "report" output. A
 * wait cursor is shown while data is prepared and restored in a finally block whatever the
 * outcome.
 */
using LighthouseStudio.Core.ViewModels;
using BRASATEC.Analysis.MaxDiff.Core;
using BRASATEC.Data.MaxDiff.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Core;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Shared.ReportGrid.ClosedXml;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;

namespace BRASATEC.ZaldeVia.Classes
{
    public class MaxDiffCountsAnalyzer : MaxDiffAnalyzerBase
    {
        public MaxDiffCountsAnalyzer(ILighthouseProject lighthouseProject, MaxDiffExercise exercise, MaxDiffExerciseAnalysisModel analysisModel) :
            base(lighthouseProject, exercise, analysisModel)
        { }

        public async override Task<OperationResult<AnalyzerResult>> Run(AnalysisManagerWindowViewModel utilityRunManagerViewModel, Window window)
        {
            // Exceeding the license throws instead of returning a failed result.
            if (Exercise.IsLicenseExceeded(out var _))
            {
                throw new Exception(string.Format(GlobalStrings.STR_FEATURE_NOT_ALLOWED_LICENSE_EXCEEDED, "MaxDiff Counts"));
            }

            var startTime = DateTime.Now;

            // The run manager view model doubles as the progress sink for every step.
            IProgress<ProgressUpdate> progress = utilityRunManagerViewModel;
            Initialize(progress, window.GetWin32Window());

            var realPointer = Cursor.Current;
            try
            {
                var temporaryPath = Path.GetTempPath();

                progress?.Report(Double.NaN, "Preparing Respondent ");

                Cursor.Current = Cursors.WaitCursor;

                var numberOfItemsPerSets = Exercise.DesignParams.NumItemsPerSet;

                // Construct database query to return a DataTable for this analysis
                var quickestPredefinedList = GetList(out PredefinedList predefinedList);
                var numberOfSets = Exercise.GetNumQuestions();
                var respondentRecordList = GetDataTable(AnalysisType.MaxDiffCounts, quickestPredefinedList, true);

                // Prepares the anchor logic before GetRespondents reads respondents.
                PrepDbAnchoredScalingDirectLogic();

                var missingRespondents = new StringCollection();
                var runStats = new MaxDiffRunStats(numberOfItemsPerSets, true, true);
                var masterRespondentList = new List<string>();
                var respondents = GetRespondents(quickestPredefinedList, "Preparing Respondent ", respondentRecordList, missingRespondents, runStats, ref masterRespondentList, progress, System.Threading.CancellationToken.None);

                // With no usable respondents a warning is returned and no report is written.
                if (runStats.TotalResps == 0)
                {
                    return new OperationResult<AnalyzerResult>(OperationResultStatus.Warning, "No respondents with MaxDiff data were found. Please check your settings and/or respondent data.", null);
                }

                // Item count, anchor method and included responses all come from the base class's
                // view of the exercise settings.
                var analysis = new MaxDiffCounts(ItemCount, GetAnchorMethod(), GetIncludedResponses());
                foreach (var respondent in respondents)
                {
                    analysis.AddRespondent(respondent);
                }

                // The cursor is restored before report writing; the finally block restores it
                // again on every exit path.
                Cursor.Current = realPointer;

                //Report to Excel:

                var includedSetsDescription = DescribeIncludedSets(IncludedTasks, numberOfSets);
                var fullFilterDescription = FilterList.GetRespFilterDescription(AnalysisModel.RespondentFilters);
                // Weighting is reported as used whenever a weight variable name is set.
                bool usedWeighting = !String.IsNullOrEmpty(AnalysisModel.RespondentWeightVariable);

                var reporter = new ClosedXmlReportGrid(CultureInfo.InvariantCulture);

                reporter.BeginWriting(false, string.Empty);

                MaxDiffCountsReportGenerator.Generate(
                    reporter, analysis, GetItemLabels(), Exercise.Name,
                    includedSetsDescription, fullFilterDescription, masterRespondentList, usedWeighting);

                AnalysisHelpers.GetSettingsSummarySheet(reporter, AnalysisModel, LighthouseProject);

                reporter.FinishedWriting();

                // The workbook is serialized in memory and passed to the data manager as a byte
                // array.
                using (var memoryStream = new MemoryStream())
                {
                    reporter.Workbook.SaveAs(memoryStream);

                    await LighthouseProject.DataManager.UpdateOutputFile(AnalysisModel, "report", memoryStream.ToArray()).ConfigureAwait(false);
                }

                return new OperationResult<AnalyzerResult>(OperationResultStatus.Success, null, new AnalyzerResult(startTime));
            }
            finally
            {
                Cursor.Current = realPointer;
            }
        }

        /// <summary>
        /// Labels follow parent list order, so index i labels zero-based item i; null is returned
        /// when the parent list cannot be found.
        /// </summary>
        private IReadOnlyList<string> GetItemLabels()
        {
            var parentList = LighthouseProject.ListManager.GetParentListByNameOrDefault(Exercise.ListName);
            if (parentList == null)
            {
                return null;
            }

            var itemLabels = new List<string>(parentList.Count);

            for (int i = 0; i < parentList.Count; i++)
            {
                itemLabels.Add(parentList[i].GetInternalLabelOrDisplayText());
            }

            return itemLabels;
        }

        /// <summary>
        /// Zero-based set indexes are shown one-based: [0,2,4] of 6 gives "1, 3, 5" and [3] gives
        /// "Set 4"; the "All" check runs first, so zero sets with none included gives "All".
        /// </summary>
        private static string DescribeIncludedSets(IReadOnlyList<int> includedSets, int totalSets)
        {
            if (includedSets.Count == totalSets)
            {
                return "All";
            }
            if (includedSets.Count == 0)
            {
                return "None";
            }
            if (includedSets.Count == 1)
            {
                return "Set " + (includedSets[0] + 1).ToString();
            }

            var sb = new StringBuilder();
            for (var i = 0; i < includedSets.Count; i++)
            {
                if (i > 0)
                {
                    sb.Append(", ");
                }
                sb.Append(includedSets[i] + 1);
            }
            return sb.ToString();
        }
    }
}
