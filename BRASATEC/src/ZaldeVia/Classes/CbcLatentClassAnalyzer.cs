/*
 * Runs latent class estimation for a CBC exercise and also acts as the settings object that the
 * estimator and its data provider read their options from. Run fills per-run fields (temporary
 * build file, log, output folder and FarPoint workbook) in a fixed order. It writes the build file
 * and asks the user to confirm the build report, then RunEstimationAsync estimates, stores the
 * results and fills the workbook. Run then saves per-respondent records, formats the sheets, adds
 * a settings summary and stores the workbook as the "report" output. Optional solutions and
 * membership CSV files are written when the "SOL" and "MEM" output options are selected.
 */
using FarPoint.Excel;
using BRASATEC.Analysis.Cbc.Constraints;
using BRASATEC.Analysis.Cbc.LatentClass;
using BRASATEC.Analysis.Cbc.LatentClass.Core;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Cbc.LatentClass.Project;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Application;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Core;
using BRASATEC.Extensions.Core;
using BRASATEC.LighthouseStudio.Core.Interfaces;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Shared.ReportGrid.ClosedXml;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using Cursor=System.Windows.Forms.Cursor;
using Cursors=System.Windows.Forms.Cursors;
using IWin32Window=System.Windows.Forms.IWin32Window;

namespace BRASATEC.ZaldeVia.Classes
{
    public class CbcLatentClassAnalyzer : CbcAnalyzerBase, ICbcLatentClassSettings, ISupportAdditionalOutputFiles
    {
        /// <summary>
        /// Set to a new temporary file in Run. MakeBuildFile writes it and the data provider reads
        /// it; it is deleted only when the user cancels the build report.
        /// </summary>
        private string _buildFile;
        /// <summary>
        /// Collects the build log text produced while the build file is written.
        /// </summary>
        private StringBuilder _reportLog;
        /// <summary>
        /// Workbook filled by the report generator in RunEstimationAsync, then formatted and saved
        /// by Run.
        /// </summary>
        private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FarpointSpreadWrapper _spreadResults;
        private string _outputFolder;

        /// <summary>
        /// Set only after a successful estimate. Run reads it to build respondent records, and the
        /// CSV writers read it too.
        /// </summary>
        private ICbcLatentClassResults _lclassResults;
        protected override string AnalysisType => "latent class analysis";

        protected override string EstimationType => "estimation";

        protected override bool IncludeWeight =>true;

        public CbcLatentClassAnalyzer(ILighthouseProject lighthouseProject, CbcExercise exercise,
            CbcExerciseAnalysisModel analysisModel) : base(lighthouseProject, exercise, analysisModel)
        {
        }


        public override async Task<BRASATEC.Shared.OperationResult.OperationResult<AnalyzerResult>> Run(
            global::LighthouseStudio.Core.ViewModels.AnalysisManagerWindowViewModel utilityRunManagerViewModel,
            Window window)
        {
            if (Exercise.IsLicenseExceeded(out string _))
            {
                throw new Exception(string.Format(GlobalStrings.STR_FEATURE_NOT_ALLOWED_LICENSE_EXCEEDED, "CBC Latent Class"));
            }

            var startTime = DateTime.Now;
            var previousCursor = Cursor.Current;
            var progressInterface = utilityRunManagerViewModel.StartInterfaceProgress(true, true);
            var progress = progressInterface.Progress;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                Initialize(utilityRunManagerViewModel, window);

                _buildFile = Path.GetTempFileName();
                _reportLog = new StringBuilder();
                // A run output folder is created only when at least one output option is selected;
                // otherwise the temp path is used. For example, with both "SOL" and "MEM" false,
                // nothing is created and no CSV file is written.
                _outputFolder = SelectedOutputOptions.Values.Any(x => x) ? AnalysisHelpers.CreateAnalysisRunOutputPath(AnalysisModel.Name, LighthouseProject) : Path.GetTempPath();
                _spreadResults = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FarpointSpreadWrapper();

                progress.Report(new Shared.Progress.Abstractions.ProgressUpdate(0, "Preparing to estimate...", null));
                var includedTasks = GetIncludedConjointTasks();
                CheckForNoTasks(includedTasks);
                CheckForFixedTasks(includedTasks);

                var designFile = CheckAndLoadDesignFile(includedTasks);

                // This call comes before the first await in Run, so the build file dialog runs
                // synchronously on the calling thread.
                var buildResult = MakeLatentClassBuildFile(includedTasks, designFile,window.GetWin32Window());
                if (buildResult == BRASATEC.Shared.OperationResult.OperationResultStatus.Canceled)
                    return new BRASATEC.Shared.OperationResult.OperationResult<AnalyzerResult>(BRASATEC.Shared.OperationResult.OperationResultStatus.Canceled, null, null);
                else if (buildResult == BRASATEC.Shared.OperationResult.OperationResultStatus.Error)
                    return new BRASATEC.Shared.OperationResult.OperationResult<AnalyzerResult>(BRASATEC.Shared.OperationResult.OperationResultStatus.Error,"The estimation failed", null);

                // Because of ConfigureAwait(false), code after this await may resume on a thread
                // pool thread.
                var estimationResult = await RunEstimationAsync(progress, progressInterface.CancellationToken).ConfigureAwait(false);
                if(estimationResult.Status == BRASATEC.Shared.OperationResult.OperationResultStatus.Error)
                    return new BRASATEC.Shared.OperationResult.OperationResult<AnalyzerResult>(BRASATEC.Shared.OperationResult.OperationResultStatus.Error,estimationResult.Message, null);
                else if(estimationResult.Status == BRASATEC.Shared.OperationResult.OperationResultStatus.Canceled)
                    return new BRASATEC.Shared.OperationResult.OperationResult<AnalyzerResult>(BRASATEC.Shared.OperationResult.OperationResultStatus.Canceled, null, null);

                var records = RecordsFromICbcLatentClassResults(AnalysisModel, _lclassResults);
                // The None parameter flag is true only when the exercise has a None option
                // (anything but NotPresent) and None estimation is requested.
                await LighthouseProject.DataManager.UpdateAnalysisRunHasNoneParameter(AnalysisModel, Exercise.NoneOptionSettings.NoneOption != BRASATEC.Data.Cbc.Abstractions.CbcChoiceTaskNoneOption.NotPresent && AnalysisModel.LatentClassSettings.EstimateNoneIfPresent).ConfigureAwait(false);
                await LighthouseProject.DataManager.UpdateAnalysisRunRespondents(AnalysisModel, records).ConfigureAwait(false);

                // Each results sheet gets its headers cleared, a narrow first column and
                // protection removed; columns from index 1 on are set to width 150.
                for (int i = 0; i < _spreadResults.Sheets.Count; i++)
                {
                    _spreadResults.ActiveSheetIndex = i;
                    _spreadResults.ClearHeaders();
                    _spreadResults.SetColWidth(0, 2);
                    _spreadResults.ActiveSheet.Protect = false;
                    for (int j = 1; j <= _spreadResults.ActiveSheet.ColumnCount; j++)
                    {
                        _spreadResults.SetColWidth(j, 150);
                    }
                }

                // The summary sheet is inserted after the formatting loop, so it keeps its own
                // layout. It lands second, and sheet 0 is made active so the workbook opens on the
                // first results sheet.
                _spreadResults.Sheets.Insert(1,FarPointExtensions.GetSettingsSummarySheet(AnalysisModel,LighthouseProject.ProjectFilePath));
                _spreadResults.ActiveSheetIndex = 0;

                using (var stream = new MemoryStream())
                {
                    // Saved in OOXML format with the custom column widths set above preserved.
                    _spreadResults.SaveExcel(stream,
                        ((ExcelSaveFlags.UseOOXMLFormat | ExcelSaveFlags.NoFlagsSet) | ExcelSaveFlags.SaveCustomColumnWidth));
                    await LighthouseProject.DataManager.UpdateOutputFile(AnalysisModel, "report", stream.ToArray()).ConfigureAwait(false);
                }

                var result = new AnalyzerResult(startTime);
                return new Shared.OperationResult.OperationResult<AnalyzerResult>(Shared.OperationResult.OperationResultStatus.Success, null, result);
            }
            finally
            {
                utilityRunManagerViewModel.EndInterfaceProgress();
                Cursor.Current = previousCursor;
            }
        }
  
        /// <summary>
        /// Builds one record per respondent for each solution group size. For example, group sizes
        /// 2 to 4 with 100 respondents give 300 records. Fit is fixed at -1, and group membership
        /// is shifted up by one, so a value of 0 from the results is stored as 1.
        /// </summary>
        private static List<LighthouseUtilityRecord> RecordsFromICbcLatentClassResults(CbcExerciseAnalysisModel exAna, ICbcLatentClassResults lclassResults)
        {
            var records = new List<LighthouseUtilityRecord>();
            foreach (var groupSize in lclassResults.SolutionGroupSizes)
            {
                for (int i = 0; i < lclassResults.RespondentCount; i++)
                {
                    var rInfo = lclassResults.GetRespondentResults(i, groupSize);

                    var record = new LighthouseUtilityRecord
                    {
                        ID = lclassResults.GetRespondentId(i),
                        Fit = -1,
                        Weight = lclassResults.GetRespondentWeight(i),
                        Utilities = rInfo.Utilities,
                        LatentClassSolutionSize = groupSize,
                        LatentClassGroupMembership = rInfo.GroupMembership + 1,
                    };

                    records.Add(record);
                }
            }

            return records;
        }

        public IReadOnlyDictionary<string, string> AvailableOutputOptions => AnalysisModel.LatentClassSettings.AvailableOutputOptions;

        public string UserInterfaceHeaderText => AnalysisModel.LatentClassSettings.UserInterfaceHeaderText;

        public IDictionary<string, bool> SelectedOutputOptions => AnalysisModel.LatentClassSettings.SelectedOutputOptions;

        /// <summary>
        /// Returns Error if the build file cannot be written. If it can, the log is appended to
        /// _reportLog and shown in a dialog, which uses a warning icon when the log contains
        /// "warning" in any letter case. OK returns Success; any other dialog result deletes the
        /// build file and returns Canceled.
        /// </summary>
        private BRASATEC.Shared.OperationResult.OperationResultStatus MakeLatentClassBuildFile(List<IQuestion> oConjointTasks, CbcDesignFile oDesignFile, IWin32Window window)
        {
            // Must be run on the UI thread because it shows a message box to get input from the user.
            if (!MakeBuildFile(BRASATEC.ZaldeVia.Classes.AnalysisType.CbcLatentClass, oConjointTasks, oDesignFile, AnalysisModel.LatentClassSettings.BestWorstTaskType,
                AnalysisModel.LatentClassSettings.EstimateNoneIfPresent, _buildFile, null, VariableCodingMethod.CategoricalEffects,
                false, AnalysisModel.LatentClassSettings.TaskWeight, "Latent Class", out string log, 
                out int totalCases,LighthouseProject.DataManager))
            {
                return BRASATEC.Shared.OperationResult.OperationResultStatus.Error;
            }

            _reportLog.Append(log);

            var form = new BuildReportForm();
            form.HelpRequested += (sender, hlpevent) =>
            {
                HelpProvider.ShowHelpTopic("acbc-hb-estimation");
            };
            form.Initialize(log, null, log.Contains(@"warning", StringComparison.InvariantCultureIgnoreCase) ? UserInteractionIcon.Warning : UserInteractionIcon.Information);

            if (form.ShowDialog(window) != System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    // A failed delete is ignored so that cancelling still returns Canceled.
                    File.Delete(_buildFile);
                }
                catch
                {
                    // don't care
                }

                return BRASATEC.Shared.OperationResult.OperationResultStatus.Canceled;
            }

            return BRASATEC.Shared.OperationResult.OperationResultStatus.Success;
        }

        /// <summary>
        /// Any exception becomes an Error result carrying the exception message. A non-success
        /// estimate is returned unchanged before _lclassResults is set, so Run stops without
        /// reading the results.
        /// </summary>
        private async Task<BRASATEC.Shared.OperationResult.OperationResult> RunEstimationAsync(IProgress<Shared.Progress.Abstractions.ProgressUpdate> progress, System.Threading.CancellationToken cancellationToken)
        {
            try
            {
                _progress?.Report(double.NaN, "Estimating...");

                // The provider is disposed when the using block ends, after estimation, reporting
                // and both CSV writes. This object is passed as the settings to both the provider
                // and the estimator.
                using (var provider = new CbcLatentClassBuildFileDataProvider(_buildFile, this))
                {
                    var lcm = new CbcLatentClass(provider, this);
                    var result = await lcm.Estimate(progress, cancellationToken).ConfigureAwait(false);
                    if(result.Status != BRASATEC.Shared.OperationResult.OperationResultStatus.Success)
                        return result;

                    _lclassResults = result.Model;
                    // A weight flag is passed whenever a respondent weight variable name is set.
                    CbcLatentClassReportGenerator.GenerateLatentClass(result.Model, _spreadResults,
                        this, AnalysisModel.RespondentWeightVariable != "", AnalysisModel.LatentClassSettings.DisplayRescaledUtilities, true,
                        AnalysisModel.LatentClassSettings.TabulateSolutions);

                    // The None coding passed to the solutions writer is only Present or
                    // DualResponse when estimation of None is requested; any other exercise
                    // setting falls back to Omit.
                    var noneOption = BRASATEC.Data.Cbc.Abstractions.CbcChoiceTaskNoneOption.NotPresent;
                    if (AnalysisModel.LatentClassSettings.EstimateNoneIfPresent)
                    {
                        switch (Exercise.NoneOptionSettings.NoneOption)
                        {
                            case BRASATEC.Data.Cbc.Abstractions.CbcChoiceTaskNoneOption.Present:
                                noneOption = BRASATEC.Data.Cbc.Abstractions.CbcChoiceTaskNoneOption.Present;
                                break;
                            case BRASATEC.Data.Cbc.Abstractions.CbcChoiceTaskNoneOption.DualResponse:
                                noneOption = BRASATEC.Data.Cbc.Abstractions.CbcChoiceTaskNoneOption.DualResponse;
                                break;
                        }
                    }

                    // Both CSV names start with the output folder plus the timestamped analysis
                    // name, and the suffix is appended directly to it.
                    string commonFilename = Path.Combine(_outputFolder, System.DateTime.Now.AppendTimestamp(AnalysisModel.Name));
                    // The options dictionary is indexed directly, so it must contain the "SOL" and
                    // "MEM" keys, or a KeyNotFoundException is thrown and caught below as an Error
                    // result.
                    if (SelectedOutputOptions["SOL"])
                    {
                        progress.Report(new Shared.Progress.Abstractions.ProgressUpdate(0.93, "Saving solutions file", null));
                        // The solutions file is written with invariant culture, while the
                        // membership file below uses the current culture.
                        SolutionFileWriter.Write(commonFilename + "Solutions.csv", AnalysisModel.AttributeModel,
                            noneOption, AnalysisModel.LatentClassSettings.EstimateNoneIfPresent,
                            _lclassResults, null, System.Globalization.CultureInfo.InvariantCulture);
                    }

                    if (SelectedOutputOptions["MEM"])
                    {
                        progress.Report(new Shared.Progress.Abstractions.ProgressUpdate(0.94, "Saving segment membership file", null));
                        ProbabilityFileWriter.Write(commonFilename + "Segment membership.csv", _lclassResults,
                            null, System.Globalization.CultureInfo.CurrentCulture);
                    }

                    progress.Report(new Shared.Progress.Abstractions.ProgressUpdate(1, "Finished", null));
                    // Run checks only for Error and Canceled, so this parameterless result lets it
                    // continue to save the records and report.
                    return new BRASATEC.Shared.OperationResult.OperationResult();
                }
            }
            catch(Exception exc)
            {
                return new BRASATEC.Shared.OperationResult.OperationResult(Shared.OperationResult.OperationResultStatus.Error, exc.Message);
            }
        }

        public int MaxDegreeOfParallelism => -1;
        /// <summary>
        /// Lists every group count from MinGroups to MaxGroups inclusive; for example, 2 and 5 give
        /// [2, 3, 4, 5]. If MinGroups is greater than MaxGroups, the array is empty.
        /// </summary>
        public int[] SolutionGroupSizes
        { 
            get
            {
                List<int> groupSizes = new List<int>();
                for (int i = AnalysisModel.LatentClassSettings.MinGroups; i <= AnalysisModel.LatentClassSettings.MaxGroups; ++i)
                {
                    groupSizes.Add(i);
                }
                return groupSizes.ToArray();
            } 
        }
        public int ReplicationCount => AnalysisModel.LatentClassSettings.ReplicationCount;

        public int MaxIterations => AnalysisModel.LatentClassSettings.MaxIterations;

        public double ConvergenceLimit => AnalysisModel.LatentClassSettings.ConvergenceLimit;

        public bool EstimateNoneIfPresent => AnalysisModel.LatentClassSettings.EstimateNoneIfPresent;

        /// <summary>
        /// When constraints are disabled, an empty array is returned, so the estimator sees no
        /// constraints while the stored list is left as it is.
        /// </summary>
        public IList<CbcConstraint> Constraints
        {
            get 
            {
                if (AnalysisModel.Constraints.Enabled == false)
                {
                    return new CbcConstraint[] { };
                }
                else
                {
                    return AnalysisModel.Constraints.Constraints;
                }
            }
        }

        public bool UseScaleConstraints => AnalysisModel.LatentClassSettings.UseScaleConstraints;

        public int RandomSeed => AnalysisModel.LatentClassSettings.RandomSeed;
    }
}
