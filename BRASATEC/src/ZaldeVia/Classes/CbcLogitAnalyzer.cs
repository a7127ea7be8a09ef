/*
 * Runs an aggregate logit estimation for one CBC exercise and stores its utilities and an Excel
 * report in the project. Run prepares the respondent data, then hands this object to
 * CbcLatentClass as both its settings and its data source. The estimator reads the fixed settings
 * (one group size of 1, one replication, seed 1) and pulls respondents through RespondentCount and
 * GetRespondent. PrepareLogitData must therefore fill _buildRespondents before Estimate is called.
 * The single resulting solution is saved as one utility record, and the report sheets are
 * formatted and written out as a workbook.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using FarPoint.Excel;
using LighthouseStudio.Core.ViewModels;
using BRASATEC.Analysis.Build.Cbc.Legacy;
using BRASATEC.Analysis.Cbc.Constraints;
using BRASATEC.Analysis.Cbc.LatentClass;
using BRASATEC.Analysis.Cbc.LatentClass.Core;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.LighthouseStudio.Core.Interfaces;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;

#endregion

namespace BRASATEC.ZaldeVia.Classes
{
    public class CbcLogitAnalyzer : CbcAnalyzerBase, ICbcLatentClassSettings, ICbcLatentClassDataProvider
    {
        /// <summary>
        /// Filled only by PrepareLogitData. GetRespondent and RespondentCount read it, so both fail
        /// with a null reference if the estimator asks before Run has prepared the data.
        /// </summary>
        private List<CbcBuildRespondent> _buildRespondents;
        /// <summary>
        /// A new spreadsheet is created on each Run. The report generator fills it, and it is then
        /// serialized as the "report" output.
        /// </summary>
        private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FarpointSpreadWrapper _spreadResults;

        /// <summary>
        /// Initializes a new instance of the CbcLogitAnalyzer class.
        /// </summary>
        public CbcLogitAnalyzer(ILighthouseProject lighthouseProject, CbcExercise exercise, CbcExerciseAnalysisModel analysisModel) : base(lighthouseProject, exercise, analysisModel)
        {
        }

        protected override string AnalysisType => "logit analysis";

        protected override string EstimationType => "estimation";

        protected override bool IncludeWeight => true;

        public override async Task<OperationResult<AnalyzerResult>> Run(AnalysisManagerWindowViewModel utilityRunManagerViewModel, Window window)
        {
            // The license check sits outside the try block, so its exception reaches the caller
            // directly instead of becoming an Error result, and no progress or cursor state has
            // been touched yet.
            if (Exercise.IsLicenseExceeded(out _))
            {
                throw new Exception(string.Format(Modules.GlobalStrings.STR_FEATURE_NOT_ALLOWED_LICENSE_EXCEEDED, "CBC Logit"));
            }

            // Captured before any work so that the AnalyzerResult reports when the whole run
            // started.
            var startTime = DateTime.Now;
            var previousCursor = Cursor.Current;
            var progressInterfaceResult = utilityRunManagerViewModel.StartInterfaceProgress(false, true);
            var progress = progressInterfaceResult.Progress;
            
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                Initialize(utilityRunManagerViewModel, window);
                
                progress.Report(new ProgressUpdate(0, "Preparing to estimate..."));

                // Included tasks are checked first, then the design file is loaded for them.
                // PrepareLogitData needs both.
                var conjointTasks = GetIncludedConjointTasks();

                CheckForNoTasks(conjointTasks);
                CheckForFixedTasks(conjointTasks);

                var designFile = CheckAndLoadDesignFile(conjointTasks);

                PrepareLogitData(conjointTasks, designFile);

                _spreadResults = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FarpointSpreadWrapper();

                // Wraps the outer progress so that every percentage from the estimator is shown
                // with the text "Estimating...".
                var progressReport = new Progress<ProgressUpdate>(progressUpdate =>
                                                                  progress.Report(new ProgressUpdate(progressUpdate.Value, "Estimating...")));

                // Passing this twice supplies both the ICbcLatentClassSettings values and the
                // ICbcLatentClassDataProvider respondents that PrepareLogitData built.
                var latentClass = new CbcLatentClass(this, this);

                var estimationResult = await latentClass.Estimate(progressReport, progressInterfaceResult.CancellationToken).ConfigureAwait(false);

                if (estimationResult.Status != OperationResultStatus.Success)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present(estimationResult.Message,"Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning, null);
                    return new OperationResult<AnalyzerResult>(OperationResultStatus.Error, estimationResult.Message, null);
                }                

                // These constants match SolutionGroupSizes { 1 }: the one-group solution is
                // requested and element 0 of its solutions is taken. With ReplicationCount 1, only
                // one replication exists to pick from.
                const int groupSize = 1;
                const int solutionIndex = 0;

                var solution = estimationResult.Model.GetBestReplication(groupSize).Solutions[solutionIndex];

                // An aggregate logit gives one utility vector for the whole sample, so it is
                // stored as a single pseudo-respondent with ID "1" and fit and weight both set to
                // 1.
                var utilityRecord = new LighthouseUtilityRecord
                {
                    ID = "1",
                    Fit = 1,
                    Weight = 1,
                    Utilities = solution
                };

                // The none parameter is flagged only when the exercise shows a none option and the
                // settings ask for it to be estimated.
                await LighthouseProject.DataManager.UpdateAnalysisRunHasNoneParameter(AnalysisModel, Exercise.NoneOptionSettings.NoneOption != CbcChoiceTaskNoneOption.NotPresent && (bool)AnalysisModel.LogitSettings.EstimateNoneIfPresent).ConfigureAwait(false);

                await LighthouseProject.DataManager.UpdateAnalysisRunRespondents(AnalysisModel, new List<LighthouseUtilityRecord> { utilityRecord }).ConfigureAwait(false);

                CbcLatentClassReportGenerator.GenerateLogit(estimationResult.Model, _spreadResults, this, AnalysisModel.RespondentWeightVariable != "", false, true);

                // Estimation resumed with ConfigureAwait(false), so this code may not be on the UI
                // thread. The spreadsheet edits are marshalled onto the control's thread.
                _spreadResults.InvokeIfRequired(() =>
                {
                    // The settings summary sheet is added before the formatting loop, so it gets
                    // the same column widths as the generated sheets.
                    _spreadResults.Sheets.Add(AnalysisModel.GetSettingsSummarySheet(LighthouseProject.ProjectFilePath));

                    for (int i = 0; i < _spreadResults.Sheets.Count; i++)
                    {
                        _spreadResults.ActiveSheet.Protect = false;
                        _spreadResults.ActiveSheetIndex = i;
                        _spreadResults.ClearHeaders();
                        // Column 0 is kept at width 2 as a narrow margin. Every later column is
                        // set to width 150.
                        _spreadResults.SetColWidth(0, 2);
                        for (int colnum = 1; colnum <= _spreadResults.ActiveSheet.ColumnCount; colnum++)
                        {
                            _spreadResults.SetColWidth(colnum, 150);
                        }
                    }

                    // Resets to the first sheet so that the saved workbook opens on it.
                    _spreadResults.ActiveSheetIndex = 0;
                });

                // The workbook is written to memory and its bytes are stored as the analysis run's
                // "report" output file.
                using (var stream = new MemoryStream())
                {
                    _spreadResults.SaveExcel(stream, (ExcelSaveFlags)152);
                    await LighthouseProject.DataManager.UpdateOutputFile(AnalysisModel, "report", stream.ToArray()).ConfigureAwait(false);
                }                

                return new OperationResult<AnalyzerResult>(OperationResultStatus.Success, null, new AnalyzerResult(startTime));
            }
            catch (Exception ex)
            {
                // Any failure after the license check becomes an Error result carrying the
                // exception message. The finally block still restores the UI.
                return new OperationResult<AnalyzerResult>(OperationResultStatus.Error, ex.Message, null);
            }
            finally
            {
                // Runs after success, an Error result or an exception, so the progress display is
                // closed and the cursor restored in every case.
                utilityRunManagerViewModel.EndInterfaceProgress();
                Cursor.Current = previousCursor;
            }
        }
        
        public int MaxDegreeOfParallelism => -1; //default
        public int[] SolutionGroupSizes => new[] { 1 };
        public int ReplicationCount => 1;
        public int MaxIterations => AnalysisModel.LogitSettings.MaxIterations;
        public double ConvergenceLimit => AnalysisModel.LogitSettings.ConvergenceLimit;
        public bool EstimateNoneIfPresent => AnalysisModel.LogitSettings.EstimateNoneIfPresent;
        /// <summary>
        /// A null list tells the estimator there are no constraints when constraints are disabled
        /// in the analysis model.
        /// </summary>
        public IList<CbcConstraint> Constraints => AnalysisModel.Constraints.Enabled ? AnalysisModel.Constraints.Constraints : null;
        public bool UseScaleConstraints => false;
        public int RandomSeed => 1;

        /// <summary>
        /// Builds the estimator's input in a fixed order: read task data into a table, check the
        /// answers, turn the rows into respondents, then turn those into build respondents. The
        /// same BestWorstTaskType and EstimateNoneIfPresent are passed to every stage so that their
        /// codings agree.
        /// </summary>
        private void PrepareLogitData(List<IQuestion> conjointTasks, CbcDesignFile designFile)
        {
            var conjointRespondents = GetDataTable(
                global::BRASATEC.ZaldeVia.Classes.AnalysisType.CbcLogit,
                conjointTasks,
                designFile,
                AnalysisModel.LogitSettings.BestWorstTaskType,
                AnalysisModel.LogitSettings.EstimateNoneIfPresent,
                true);

            CheckAnswers(conjointRespondents, conjointTasks, AnalysisModel.LogitSettings.BestWorstTaskType, AnalysisModel.LogitSettings.EstimateNoneIfPresent);

            var respondents = MakeRespondents(conjointTasks, conjointRespondents, designFile,
                AnalysisModel.LogitSettings.EstimateNoneIfPresent,
                AnalysisModel.LogitSettings.BestWorstTaskType);

            _buildRespondents = MakeBuildRespondents(conjointRespondents, respondents,
                AnalysisModel.RespondentWeightVariable != "",
                AnalysisModel.LogitSettings.EstimateNoneIfPresent,
                AnalysisModel.LogitSettings.BestWorstTaskType);
        }

        public IAttributeModel AttributeModel => AnalysisModel.AttributeModel;
        public CbcChoiceTaskNoneOption NoneOption => Exercise.NoneOptionSettings.NoneOption;
        public VariableCodingMethod VariableCoding => VariableCodingMethod.CategoricalEffects;
        public int RespondentCount => _buildRespondents.Count;
        public CbcBuildRespondent GetRespondent(int idx) => _buildRespondents[idx];
    }
}
