/*
 * Runs a hierarchical Bayes (HB) estimation of MaxDiff scores and turns the per-respondent results
 * into a spreadsheet report. ComputeClicked gathers respondents and design data and codes them
 * into an estimator data set. It shows a build report that the coder fills through this class's
 * IReportGrid Write/AddTab methods, then runs MaxDiffHB.Estimate with this object supplying the
 * IHBSettings values. On success it stores the utilities, paints raw, probability-scaled and
 * interval-scaled sheets plus a summary sheet, and saves the workbook as an Excel file in memory.
 * The m_bAnchored flag, set at the start of each run, decides whether an extra "Anchor" item
 * column and row appear throughout.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ZalmeRex.Core;
using BRASATEC.Analysis;
using BRASATEC.Analysis.HB;
using BRASATEC.Analysis.MaxDiff;
using BRASATEC.Analysis.Sampler;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Forms;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.UtilityClasses;
using BRASATEC.ZaldeVia.ViewModels;
using WPF.Core;
using BRASATEC.Analysis.CBC;
using BRASATEC.Data.HB;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Acts as both the HB settings source and the report-grid writer for the estimation, so its
    /// property getters read m_oExerciseAna and its writer methods need m_oBuildReport to exist;
    /// both are set inside ComputeClicked before the estimator or the build report use them.
    /// </summary>
    public class MaxDiffScoresHb : MaxDiffAnalysis, BRASATEC.Analysis.MaxDiff.IHBSettings, BRASATEC.Analysis.IReportGrid
    {
        /// <summary>
        /// Decimal places for every score, fit and average written to the result sheets and for
        /// double cells in the build report; also returned as Precision to the estimator.
        /// </summary>
        private const int NumDecimalPlaces = 5;
        /// <summary>
        /// Created in ComputeClicked before BeginWriting, because every IReportGrid method writes
        /// to its ReportFPGrid; shown as a dialog and disposed once the user closes it.
        /// </summary>
        private BuildReport m_oBuildReport;
        private readonly List<int> m_oMergedRows;            // Rows with Span cell - for Report
        private readonly Dictionary<int, int> m_oAutoWidthColumns;         // Columns to update Width - for Report
        private readonly Dictionary<int, int> m_oAutoHeightRows;        // Rows to update Height - for Report
        /// <summary>
        /// True when indirect scaling is set on the exercise and used in analysis, or when direct
        /// logic is used; adds an "Anchor" item to headers, raw scores and averages, and switches
        /// to the anchored rescalers.
        /// </summary>
        private bool m_bAnchored;
        /// <summary>
        /// Result workbook; its sheets are filled by PaintResults, extended with a settings summary
        /// sheet and saved as the "report" output file.
        /// </summary>
        private FarpointSpreadWrapper _mOFpSpreadWrapper;

        /// <summary>
        /// Only creates the three collections that track merged rows, auto widths and auto heights
        /// for the build-report sheet currently being written.
        /// </summary>
        public MaxDiffScoresHb(IDialogService dialogService, ILicenseManager licenseManager)
            : base(dialogService, licenseManager)
        {
            m_oMergedRows = new List<int>();
            m_oAutoHeightRows = new Dictionary<int, int>();
            m_oAutoWidthColumns = new Dictionary<int, int>();
        }

        /// <summary>
        /// Returns the start time when estimation succeeds and results are saved; returns null when
        /// there are no respondents, when the user declines the empty-covariates warning, cancels
        /// the build report or cancels estimation; throws with the estimator's message when
        /// estimation fails.
        /// </summary>
        public override DateTime? ComputeClicked(IExercise oExercise, IExerciseAna oExerciseAna, string strRunName, UtilityRunManagerViewModel utilityRunManagerViewModel, System.Windows.Window window)
        {
            var dTime = DateTime.Now;

            m_oExercise = (MaxDiffExercise)oExercise;
            m_oExerciseAna = (CMaxDiffExerciseAna)oExerciseAna;
            var oReporter = (IReporter)utilityRunManagerViewModel;
            Initialize(oExercise, oExerciseAna, oReporter, BRASATEC.ZaldeVia.Modules.EAnalysisSettings.Enum.MAXDIFF_HB, window.GetWin32Window());
            
            // && binds tighter than ||, so this reads (indirect scaling on the exercise and in
            // analysis) or direct logic in analysis; either case makes the run anchored.
            m_bAnchored = m_oExercise.UseIndirectScaling && m_oExerciseAna.UseIndirectInAnalysis || m_oExerciseAna.UseDirectLogicInAnalysis;

            // The analysis output path is created only when utility or report file options are
            // selected.
            if (WriteAnyFiles)
            {
                Analyzer.CreateAnalysisManagerPath(strRunName, window);
            }

            oReporter.SendMessage("Preparing Respondent ");

            // Get the input variables - general
            var strNetworkName = m_oExercise.Name;
            var lExerciseId = m_oExercise.ExerciseId;
            long lDesignId = m_oExercise.DesignParams.DesignId;
            var designItemsPerSet = m_oExercise.DesignParams.NumItemsPerSet;
            // Both flags are true for any task type other than the two single-sided ones:
            // WORST_ONLY drops best choices and BEST_ONLY drops worst choices.
            var includeBest = !(m_oExerciseAna.HBSettings.BestWorstTaskType == BestWorstBuildOptions.WORST_ONLY);
            var includeWorst = !(m_oExerciseAna.HBSettings.BestWorstTaskType == BestWorstBuildOptions.BEST_ONLY);

            // Get the Items and Levels Data
            PredefinedList oPList;
            // oPList receives the predefined item list whose labels later head the item columns;
            // its count is the number of items shown in every sheet.
            IList oILevels = GetList(out oPList);

            // Get the number of sets
            var numSets = ((MaxDiffManager)GlobalVariablesSingleton.EventManager.GetListener("MaxDiffManager")).GetNumSetsById(lExerciseId);
            // Design file information (id and designer version)
            var oDesignFile = GetDesignFile(lDesignId);
            var strDesignFileId = oDesignFile.DesignId.ToString(System.Globalization.CultureInfo.InvariantCulture);
            var strSysVersionCBCFile = oDesignFile.DesignerVersion.ToString(System.Globalization.CultureInfo.InvariantCulture);


            // Reads the respondent data for the HB analysis of this exercise.
            var oDataView = GetDataTable(BRASATEC.ZaldeVia.Modules.EAnalysisSettings.Enum.MAXDIFF_HB, strNetworkName, oILevels, false); //HB

            // database for anchored scaling and direct logic
            PrepDbAnchoredScalingDirectLogic();

            var colSet = new System.Collections.Specialized.StringCollection();
            // GetRespondents fills this object with respondent totals, best/worst counts and
            // per-position counts, which PaintDataSummary prints later.
            var maxDiffSettings = new MaxDiffSettings(designItemsPerSet)
            {
                IncludeBest = includeBest,
                IncludeWorst = includeWorst
            };
            var colRespNums = new List<string>();
            // Build the respondent definitions and convert data to input file that is completes only
            var allRespondents = GetRespondents(oILevels, "Preparing Respondent ", oDesignFile, strSysVersionCBCFile, strDesignFileId, strNetworkName, oDataView, colSet, maxDiffSettings, out colRespNums);

            // do a final check to make sure there were sets to analyze
            if (maxDiffSettings.TotalResps == 0)
            {
                // A zero TotalResps also keeps the per-respondent averages in PaintDataSummary
                // from dividing by zero.
                MessageBox.Show("No respondents or sets were included.  Please check your Scores settings and/or data file.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return null;
            }

            // Covariates
            if (m_oExerciseAna.HBSettings.CovariatesSettings.AlphaMatrixInfo.XmlType == AlphaMatrixType.Covariate)
            {
                // Covariates are on but none is marked Include; answering Yes continues with
                // UseCovariates still true while Covariates returns only the intercept name.
                if (!m_oExerciseAna.HBSettings.CovariatesSettings.AlphaMatrixInfo.XmlCovariates.Any(v => v.Include))
                {
                    if (MessageBox.Show(
                        "\"Use Covariates\" was checked, but no variables have been specified.  If you proceed, no Covariates will be used in the estimation.  Are you sure you want to proceed?",
                        "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == System.Windows.Forms.DialogResult.No)
                    {
                        return null;
                    }
                }
            }

            // Item labels fix the item count used by both the coder and the data provider, so they
            // must come from the same list.
            var itemLabels = oPList.Select(x => x.FriendlyLabelOrDisplayTextIfNone).ToArray();
            var anchorMethod = GetAnchorMethod();
            var responseConstraints = GetIncludedResponses();
            // The coder turns each respondent's answers into estimator tasks, applying the anchor
            // method and the best/worst response constraints.
            var utilArgsBuild = Build.Create(itemLabels.Length, anchorMethod, responseConstraints);

            // The data provider receives coded respondents in order; that order defines the
            // respondent index used later by GetUtilities.
            var data = DataProvider.Create(itemLabels, designItemsPerSet, anchorMethod);
            // The writer is disposed at the end of the using block, so all respondents must be
            // added inside it.
            using (var respondentCoder = data.GetRespondentWriter())
            {
                var iKeptResp = 0;
                foreach (var respondent in allRespondents)
                {
                    var codedRespondent = utilArgsBuild.Code(respondent);
                    // Respondents with no coded tasks are skipped, so the estimator may hold fewer
                    // respondents than allRespondents. Their labels are removed from colSet so it
                    // stays aligned with the estimator order.
                    if (codedRespondent.Tasks != null && codedRespondent.Tasks.Length > 0)
                    {
                        respondentCoder.Add(codedRespondent);
                        iKeptResp++;
                    }
                    else
                    {
                        // iKeptResp, not the loop position, is used as the index because entries
                        // before it that were kept still occupy their slots; e.g. with respondents
                        // A, B, C where B has no tasks, A stays at 0 and B's entry at index 1 is
                        // removed, leaving C at 1.
                        colSet.RemoveAt(iKeptResp);
                    }
                }
            }

            // The build report must exist before BeginWriting, since every report-grid call writes
            // to its grid.
            m_oBuildReport = new BuildReport();
            this.BeginWriting(false, "Analysis Report");
            // The coder writes its build report through this class's IReportGrid methods (AddTab,
            // Write, LineFeed), so span, width and height tracking happens during this call.
            utilArgsBuild.GetBuildReport(this, GetDualAnchorText());
            this.FinishedWriting();

            Wpf32Window wpfWindow = new Wpf32Window(window);
            // Cancel abandons the run before estimation; the dialog is disposed on both paths.
            if (m_oBuildReport.ShowDialog(wpfWindow) == System.Windows.Forms.DialogResult.Cancel)
            {
                m_oBuildReport.Dispose();
                return null;
            }
            m_oBuildReport.Dispose();

            // Out values filled by MaxDiffHB.Estimate; only read when it reports Success.
            IHBUtilities resultsEstimator = null;
            var strErrMsg = "";

            var resultIters = 0;
            double resultLLK = 0, resultItersPerSec = 0;

            // A utility graph component is parented to the main window and wrapped for the
            // estimator, although GraphData returns None.
            var iUtilCalc = (IUtilityGraph3)new CoUtilGraphLib.UtilityGraphClass();
            iUtilCalc.SetParentWindow(wpfWindow.Handle.ToInt32());
            var graphAdapter = UtilityGraphAdapter.Create(iUtilCalc, null);
            _mOFpSpreadWrapper = new FarpointSpreadWrapper {Spread = new FarPoint.Win.Spread.FpSpread()};

            // this is passed as the settings object, so the estimator reads the IHBSettings
            // properties defined below during the run.
            var utilStatus = MaxDiffHB.Estimate(
                data, this, graphAdapter,
                out resultsEstimator, out resultIters, out resultLLK, out resultItersPerSec, out strErrMsg);

            // Focus returns to the main window before any message or result handling.
            window.Activate();
            switch (utilStatus)
            {
                #region Cancel

                case EstimationResult.Canceled:
                    return null;

                #endregion

                #region Failure

                case EstimationResult.Failed:

                    // The estimator's error text becomes the exception message; nothing is saved.
                    throw new Exception(strErrMsg);


                #endregion

                #region Success

                case EstimationResult.Success:

                    // One record per estimated respondent, in estimator order, which matches
                    // colSet after the respondents without tasks were removed.
                    var lluUtilList = new List<LighthouseUtilityRecord>();

                    for (var i = 0; i < resultsEstimator.RespondentCount; i++)
                    {
                        string strID = null;
                        double dFit = 0.0;
                        double[] adUtils = new double[] { };

                        // Each index yields the respondent id, its fit statistic and its raw
                        // utility vector.
                        resultsEstimator.GetUtilities(i, out strID, out dFit, out adUtils);

                        // Every HB build is a single utility vector
                        LighthouseUtilityRecord cLLURecord = new LighthouseUtilityRecord();
                        cLLURecord.ID = strID;
                        cLLURecord.UtilityFit = dFit;
                        cLLURecord.Weight = 1.0; // Old HB 3.2 expects a weight value with each utility vector
                        cLLURecord.Utilities = adUtils;
                        cLLURecord.LatentClassGroupNumber = -1; // Always -1 for HB

                        lluUtilList.Add(cLLURecord);
                    }

                    // save runtime specific parameters value to file string
                    var dbRespData = RespondentsDataTable.ActiveRespondentsDataTable;
                    // The none-parameter flag is saved with the run before the utility records,
                    // which replace the run's stored utilities.
                    dbRespData.UpdateUtilityRunNoneParameter(strRunName, (bool)m_oExerciseAna.HBSettings.EstimateNoneIfPresent);
                    dbRespData.UpdateUtilities(strRunName, lluUtilList, true);

                    // colSet is passed as the respondent label list so sheet rows line up with
                    // estimator indices.
                    PaintResults(resultsEstimator, m_oExerciseAna, oPList, colSet, _mOFpSpreadWrapper, maxDiffSettings, numSets, resultIters, resultLLK, resultItersPerSec);

                    // Inserting at index 1 places the settings summary right after the Summary
                    // sheet and shifts the three per-respondent sheets one position right.
                    _mOFpSpreadWrapper.Spread.Sheets.Insert(1,
                        GetSettingsSummarySheet(m_oExerciseAna, allRespondents.Count.ToString(), AnalysisSettingsEnum.MAXDIFF_HB));

                    // unprotect spread sheets so users can copy and insert from excel
                    for (var i = 0; i < _mOFpSpreadWrapper.SheetCount; i++)
                    {
                        _mOFpSpreadWrapper.Spread.Sheets[i].Protect = false;
                    }

                    // Selecting sheet 0 makes the Summary sheet the one open when the saved
                    // workbook is opened.
                    _mOFpSpreadWrapper.Sheet = 0;

                    using (var xlsMemoryStream = new MemoryStream())
                    {
                        // The whole workbook is written as OOXML into memory and stored as a
                        // single output file named "report" for this run.
                        _mOFpSpreadWrapper.Spread.SaveExcel(xlsMemoryStream, FarPoint.Excel.ExcelSaveFlags.UseOOXMLFormat
                            | FarPoint.Excel.ExcelSaveFlags.SaveAsFiltered 
                            | FarPoint.Excel.ExcelSaveFlags.SaveAsViewed
                            );
                        var reportFiles = new List<KeyValuePair<string, byte[]>>() { new KeyValuePair<string, byte[]>("report", xlsMemoryStream.ToArray()) };
                        RespondentsDataTable.ActiveRespondentsDataTable.UpdateOutputFiles(strRunName, reportFiles);
                    }

                    // Only the Success path reaches this return with a value.
                    return dTime;

                #endregion

                default:
                    break;
            }

            // Reached only for an estimation result that is none of the three handled cases.
            return null;
        }

        /// <summary>
        /// Releases the build report dialog if a run created one.
        /// </summary>
        public override void Dispose()
        {
            m_oBuildReport?.Dispose();
        }

        /// <summary>
        /// No miscellaneous file options are offered for this analysis.
        /// </summary>
        public override ObservableCollection<MiscFileOptions> GetAvailableMiscFileOptions()
        {
            return new ObservableCollection<MiscFileOptions>();
        }

        #region IHBSettings implementation

        /// <summary>
        /// Decimal places the estimator is told to use, equal to NumDecimalPlaces (5).
        /// </summary>
        public int Precision
        {
            get { return NumDecimalPlaces; }
        }

        /// <summary>
        /// The burn-in, draws, prior and seed values come straight from the analysis
        /// ScoresSettings, so the estimator sees whatever the user saved.
        /// </summary>
        public int BurnInIterations
        {
            get { return m_oExerciseAna.ScoresSettings.NumBurnInIters; }
        }

        public int NumDrawsToSave
        {
            get { return m_oExerciseAna.ScoresSettings.NumDraws; }
        }

        public int SkipDraws
        {
            get
            {
                //We are not currently using skip draws because we don't display the option to the user.
                return 1;
            }
        }

        public int SkipGraph
        {
            get
            {
                //We are not currently using skip graph because we don't display the option to the user.
                return 1;
            }
        }

        /// <summary>
        /// Converts each saved row to a pair: column 0 becomes ItemA and column 1 becomes ItemB;
        /// extra columns are ignored.
        /// </summary>
        public int[][] Constraints
        {
            get
            {
                // The constraint setting is turned into a jagged array whose rows each hold at
                // least two item indexes.
                int[][] raw = m_oExerciseAna.ScoresSettings.Constraints.To2DArray();
                var constraints = new List<Constraint>();
                for (int i = 0; i < raw.Length; i++)
                {
                    var constraint = new Constraint() { ItemA = raw[i][0], ItemB = raw[i][1] };
                    constraints.Add(constraint);
                }

                // The pairs are coded for the estimator using the base class's m_iNumItems and the
                // same anchor method as the data coder, so constraint positions match the coded
                // parameters.
                return ConstraintCoder.Code(constraints, m_iNumItems, this.GetAnchorMethod()); 
            }
        }

        public int PriorDegreesOfFreedom
        {
            get { return m_oExerciseAna.ScoresSettings.PriorDegreesOfFreedom; }
        }

        public double PriorVariance
        {
            get { return m_oExerciseAna.ScoresSettings.PriorVariance; }
        }

        /// <summary>
        /// Fixed target acceptance rate of 30% handed to the estimator.
        /// </summary>
        public double TargetAcceptance
        {
            get
            {
                return .30;
            }
        }

        public int RandomSeed
        {
            get { return m_oExerciseAna.ScoresSettings.RandomStartingSeed; }
        }

        public GraphData GraphData
        {
            get
            { 
                // The graph is not shown for maxdiff HB; the parameter is still passed to the HB estimation engine.
                return GraphData.None;
            }
        }

        /// <summary>
        /// True whenever the alpha matrix type is Covariate, even if no covariate is included.
        /// </summary>
        public bool UseCovariates
        {
            get
            {
                return m_oExerciseAna.HBSettings.CovariatesSettings.AlphaMatrixInfo.XmlType == AlphaMatrixType.Covariate;
            }
        }

        /// <summary>
        /// Returns parameter names in estimator order: the intercept first, then one name per
        /// included numeric covariate and NumCategories - 1 names per included categorical one.
        /// </summary>
        public string[] Covariates
        {
            get
            {
                // The intercept name is always present, so the array is never empty.
                var listCovariates = new List<string> {"Intercept"};

                foreach (var cov in m_oExerciseAna.HBSettings.CovariatesSettings.AlphaMatrixInfo.XmlCovariates)
                {
                    if (cov.Include)
                    {
                        // A categorical covariate with three categories labeled "Region" adds
                        // "Region (1)" and "Region (2)"; any other type adds just its label once.
                        for (var i = 0; i < (cov.Type == CovariateType.Categorical ? cov.NumCategories - 1 : 1); i++)
                        {
                            listCovariates.Add(
                                cov.Type == CovariateType.Categorical ? $"{cov.Label} ({(i + 1)})" :
                                cov.Label);
                        }
                    }
                }

                return listCovariates.ToArray();
            }
        }

        #endregion

        #region IReportGrid implementation
        
        #region Simple Printing to AnalysisReport

        #region Public fields

        /// <summary>
        /// Both file flags are read from the same utility option.
        /// </summary>
        public bool WriteLay
        {
            get { return m_oExerciseAna.HBSettings.FileWriteUtilityOptions.Contains(UtilityFileOptions.UTILITIES_ONLINE_SIM); }
        }

        public bool WriteCsv
        {
            get { return m_oExerciseAna.HBSettings.FileWriteUtilityOptions.Contains(UtilityFileOptions.UTILITIES_ONLINE_SIM); }
        }

        /// <summary>
        /// False when the report option collection is null or empty.
        /// </summary>
        public bool WriteAnyReportFiles
        {
            get { return m_oExerciseAna.HBSettings.FileWriteReportOptions?.Count > 0; }
        }

        /// <summary>
        /// Any utility or report file option makes ComputeClicked create the analysis output path.
        /// </summary>
        public bool WriteAnyFiles
        {
            get { return (WriteLay || WriteCsv || WriteAnyReportFiles); }
        }

        /// <summary>
        /// The selected-option properties read and write the HB settings' collections directly, so
        /// changes persist on the analysis object.
        /// </summary>
        public override ObservableCollection<ReportFileOptions> SelectedReportFileOptions
        {
            get { return m_oExerciseAna.HBSettings.FileWriteReportOptions; }
            set { m_oExerciseAna.HBSettings.FileWriteReportOptions = value; }
        }

        public override ObservableCollection<UtilityFileOptions> SelectedUtilityFileOptions
        {
            get { return m_oExerciseAna.HBSettings.FileWriteUtilityOptions; }
            set { m_oExerciseAna.HBSettings.FileWriteUtilityOptions = value; }
        }

        public override ObservableCollection<MiscFileOptions> SelectedMiscFileOptions
        {
            get { return m_oExerciseAna.HBSettings.FileWriteMiscOptions; }
            set { m_oExerciseAna.HBSettings.FileWriteMiscOptions = value; }
        }

        #endregion


        /// <summary>
        /// Appends one row per item, plus an "Anchor" row when anchored, with label, item number,
        /// average and the 95% bounds in columns 5 and 6; bounds are clamped to [dMin, dMax] only
        /// when bEnforceConfidenceBounds is true.
        /// </summary>
        private void PaintAverageScores(FarpointSpreadWrapper fpResults, PredefinedList oPList, ScoresSummary oAvgScoreCalc, bool bEnforceConfidenceBounds, double dMin = 0, double dMax = 0)
        {
            var cNumItems = oPList.Count;
            var iRow = fpResults.MaxRows;

            // cNumItems + 1 rows are reserved, enough for the anchor row in the anchored case.
            fpResults.MaxRows = iRow + cNumItems + 1;

            // for every row we update, we'll also set the Item Number column to the right item number (row order)
            var oldUseDoubleArithmeticError = fpResults.UseDoubleArithmeticError;
            var oldDoubleArithmeticError = fpResults.DoubleArithmeticError;

            // the databinder is doing a direct double compare so if the database read in the double value as 0.1000000001 from the file and we write out 0.1000000002
            // it will mark the dataset as not saved due to value change.  This will eliminate that issue.
            fpResults.UseDoubleArithmeticError = true;
            fpResults.DoubleArithmeticError = Double.MinValue;
            var adAverages = oAvgScoreCalc.Averages;
            var aadConfidences = oAvgScoreCalc.Confidences;
            // Clamping edits the Confidences array in place; Double.MinValue entries are left as
            // they are, so that marker value is never pulled into the range.
            if (bEnforceConfidenceBounds)
            {
                for (var i = 0; i < cNumItems; i++)
                {
                    // With dMin 0 and dMax 100, a lower bound of -3.2 becomes 0 and an upper bound
                    // of 104.7 becomes 100.
                    if (aadConfidences[i, 0] != Double.MinValue)
                    {
                        if (aadConfidences[i, 0] < dMin) aadConfidences[i, 0] = dMin;
                        if (aadConfidences[i, 0] > dMax) aadConfidences[i, 0] = dMax;
                    }
                    if (aadConfidences[i, 1] != Double.MinValue)
                    {
                        if (aadConfidences[i, 1] < dMin) aadConfidences[i, 1] = dMin;
                        if (aadConfidences[i, 1] > dMax) aadConfidences[i, 1] = dMax;
                    }
                }
            }

            // The upper limit is inclusive: with 10 items the loop runs 0..9 when not anchored and
            // 0..10 when anchored, the last index being the anchor, which matches the
            // ScoresSummary size of cNumItems + 1.
            for (var iItem = 0; iItem <= cNumItems - (m_bAnchored ? 0 : 1); iItem++)
            {
                iRow++;
                // Only the extra final index of an anchored run is labeled "Anchor"; every other
                // row takes its label from oPList.
                fpResults.SetText(iRow, 1, (iItem == cNumItems - (m_bAnchored ? 0 : 1)) && m_bAnchored ? "Anchor" : oPList[iItem].FriendlyLabelOrDisplayTextIfNone);
                fpResults.SetLong(iRow, 2, iItem + 1);
                fpResults.SetDouble(iRow, 3, adAverages[iItem], NumDecimalPlaces);
                // The anchor row gets Double.MinValue in both bound columns instead of computed
                // confidences.
                if (m_bAnchored && (iItem == (cNumItems - (m_bAnchored ? 0 : 1))))
                {
                    fpResults.SetDouble(iRow, 5, double.MinValue, NumDecimalPlaces);
                    fpResults.SetDouble(iRow, 6, double.MinValue, NumDecimalPlaces);
                }
                else
                {
                    fpResults.SetDouble(iRow, 5, aadConfidences[iItem, 0], NumDecimalPlaces);
                    fpResults.SetDouble(iRow, 6, aadConfidences[iItem, 1], NumDecimalPlaces);
                }
            }
            // The wrapper's previous comparison settings are restored so later writes behave as
            // before.
            fpResults.UseDoubleArithmeticError = oldUseDoubleArithmeticError;
            fpResults.DoubleArithmeticError = oldDoubleArithmeticError;
        }

        /// <summary>
        /// Adds two rows: a header spanning six columns, then a banner row whose columns match the
        /// ones PaintAverageScores fills; column 4 is left without a banner.
        /// </summary>
        private void PaintAverageScoresHeader(FarpointSpreadWrapper fpResults, string strHeader)
        {
            var iRow = fpResults.MaxRows;
            fpResults.MaxRows = iRow + 2; // there is no extra blank line between summary average score sections

            // add final summary averages (both count and probability scaled)
            iRow++;
            fpResults.SetHeader(iRow, 1, strHeader);
            // Spans the header cell from column 1 across six columns in one row.
            fpResults.AddCellSpan(iRow, 1, 1, 6);
            iRow++;

            // Banner order must match PaintAverageScores: label 1, item number 2, average 3, lower
            // bound 5, upper bound 6.
            fpResults.SetBanner(iRow, 1, "Label");
            fpResults.SetBanner(iRow, 2, "Item Number");
            fpResults.SetBanner(iRow, 3, "Average");
            fpResults.SetBanner(iRow, 5, "95% Lower");
            fpResults.SetBanner(iRow, 6, "95% Upper");
        }

        /// <summary>
        /// Appends the respondent totals, best/worst choice counts, per-respondent averages and
        /// per-position percentages, printing only the sides enabled in oSettings; MaxRows is
        /// raised before each row it writes.
        /// </summary>
        private void PaintDataSummary(FarpointSpreadWrapper fpResults, MaxDiffSettings oSettings)
        {
            var bOutputBest = oSettings.IncludeBest;
            var bOutputWorst = oSettings.IncludeWorst;

            // Writing starts after the last existing row, so this section follows whatever the
            // summary sheet already holds.
            var iRow = fpResults.MaxRows;

            // setting up fpResults data summary
            fpResults.MaxRows = iRow + 2;
            iRow++;
            fpResults.SetHeader(iRow, 1, "Data Summary");
            fpResults.AddCellSpan(iRow, 1, 1, 6);
            iRow++;
            fpResults.SetText(iRow, 1, "Total Respondents");
            fpResults.SetLongLeft(iRow, 2, oSettings.TotalResps);
            if (bOutputBest)
            {
                fpResults.MaxRows = iRow + 1;
                iRow++;
                fpResults.SetText(iRow, 1, "Total 'Best' Choices");
                fpResults.SetLongLeft(iRow, 2, oSettings.TotalBestSets);
            }
            if (bOutputWorst)
            {
                fpResults.MaxRows = iRow + 1;
                iRow++;
                fpResults.SetText(iRow, 1, "Total 'Worst' Choices");
                fpResults.SetLongLeft(iRow, 2, oSettings.TotalWorstSets);
            }
            if (bOutputBest)
            {
                fpResults.MaxRows = iRow + 1;
                iRow++;
                fpResults.SetText(iRow, 1, "Average 'Best' Choices per Respondent");
                // Averages use two decimals; for example 300 best choices over 100 respondents
                // shows 3.00. TotalResps is nonzero here because ComputeClicked stops earlier when
                // it is zero.
                fpResults.SetDoubleLeft(iRow, 2, (double)(oSettings.TotalBestSets) / (double)(oSettings.TotalResps), 2);
            }
            if (bOutputWorst)
            {
                fpResults.MaxRows = iRow + 1;
                iRow++;
                fpResults.SetText(iRow, 1, "Average 'Worst' Choices per Respondent");
                fpResults.SetDoubleLeft(iRow, 2, (double)(oSettings.TotalWorstSets) / (double)(oSettings.TotalResps), 2);
            }
            if (bOutputBest)
            {
                // Two rows are added and iRow moves twice, leaving a blank row before each
                // by-position block.
                fpResults.MaxRows = iRow + 2;
                iRow++;
                iRow++;
                fpResults.SetText(iRow, 1, "'Best' Responses by Position");
                for (var i = 0; i < oSettings.NumItemsPerSet; i++)
                {
                    fpResults.MaxRows = iRow + 1;
                    iRow++;
                    fpResults.SetLong(iRow, 1, i + 1);
                    // Share of best choices made at position i + 1; for example 75 of 300 best
                    // choices gives 25%.
                    var dPercentage = (double)(oSettings.BestByPos[i]) / (double)(oSettings.TotalBestSets);
                    fpResults.SetPercent(iRow, 2, dPercentage, 2);
                }
            }
            if (bOutputWorst)
            {
                fpResults.MaxRows = iRow + 2;
                iRow++;
                iRow++;
                fpResults.SetText(iRow, 1, "'Worst' Responses by Position");
                for (var i = 0; i < oSettings.NumItemsPerSet; i++)
                {
                    fpResults.MaxRows = iRow + 1;
                    iRow++;
                    fpResults.SetLong(iRow, 1, i + 1);
                    var dPercentage = (double)(oSettings.WorstByPos[i]) / (double)(oSettings.TotalWorstSets);
                    fpResults.SetPercent(iRow, 2, dPercentage, 2);
                }
            }
        }

        /// <summary>
        /// Builds four sheets: Summary at index 0, and per-respondent Probability Scale (1),
        /// Zero-Anchored Interval Scale (2) and raw scores (3); colRespNums supplies row labels in
        /// estimator order and the ScoresSummary accumulators collect scores for the summary
        /// averages.
        /// </summary>
        private void PaintResults(IHBUtilities oUtils, CMaxDiffExerciseAna oExerciseAna, PredefinedList oPList,
            System.Collections.Specialized.StringCollection colRespNums, FarpointSpreadWrapper oFpResults, MaxDiffSettings oSettings,
            int lNumSets, int iTotalIters, double dFitOverall, double dItersPerSec)
        {
            int cNumItems;
            int iRow = 0;
            int iCol;
            int i;
            int iItem;

            double dFitIndResp = 0.0D;
            string strColHeader;

            cNumItems = oPList.Count;
            // Four sheets: index 0 is filled last as the summary, indexes 1 to 3 hold
            // per-respondent tables.
            oFpResults.SheetCount = 4;
            oFpResults.Protect = false;
            // Sized with one extra slot when anchored so the appended anchor score fits; the
            // interval accumulator is sized the same way.
            var oAverageScoresProbScale = ScoresSummary.Create(m_bAnchored ? cNumItems + 1 : cNumItems);
            var oAverageScoresIntervalScale = ScoresSummary.Create(m_bAnchored ? cNumItems + 1 : cNumItems);
            // Sets up the header row on each per-respondent sheet before any respondent rows are
            // written.
            for (i = 1; i <= 3; i++)
            {
                oFpResults.Sheet = i;
                if (i == 1)
                {
                    oFpResults.SheetName = "Probability Scale";
                }
                else if (i == 3)
                {
                    oFpResults.SheetName = m_bAnchored ? "Raw Scores" : "Zero-Centered Raw Scores";
                }
                else if (i == 2)
                {
                    oFpResults.SheetName = "Zero-Anchored Interval Scale";
                }

                // Rows and columns are sized for the respondent count and the two structural
                // columns (id and fit) plus one per item.
                oFpResults.MaxRows = colRespNums.Count + 1;
                oFpResults.MaxCols = cNumItems + 2;

                oFpResults.SetRowHeight(0, 15.25);
                oFpResults.SetColWidth(0, 2);
                oFpResults.ClearHeaders();
                oFpResults.ColsFrozen = 2;
                oFpResults.RowsFrozen = 1;

                iRow = 0;
                iCol = 0;

                // The id column heading is the numbering option's description, or the chosen
                // variable name when numbering is OTHER.
                strColHeader = oExerciseAna.RespNumbering != ERespondentNumbering.Enum.OTHER ? oExerciseAna.RespNumbering.ToDescription() : oExerciseAna.RespNumVar;


                iRow++;
                iCol = 1;
                oFpResults.SetText(iRow, iCol, strColHeader);

                iCol++;
                //we need to add the literal fit statistics now (otherwise we'll end up with out of range error)
                oFpResults.SetText(iRow, iCol, "Fit Statistic");

                for (iItem = 0; iItem < cNumItems; iItem++)
                {
                    iCol++;

                    oFpResults.SetText(iRow, iCol, oPList[iItem].FriendlyLabelOrDisplayTextIfNone);
                }

                // Anchor
                if (m_bAnchored)
                {
                    iCol++;
                    // The column count is raised before writing the anchor heading.
                    oFpResults.MaxCols++; //one more column only for anchored scale
                    oFpResults.SetText(iRow, iCol, "Anchor");
                }
            }
                       
            // Each respondent writes one row on all three detail sheets, with the id in column 1,
            // fit in column 2 and item scores from column 3 on.
            for (var lResp = 0; lResp < oUtils.RespondentCount; lResp++)
            {
                var dColWidth = 135.0;

                // Resp Num column
                iRow++;
                iCol = 1;


                oFpResults.Sheet = 3;
                // After the header row iRow is 1, so the first respondent reaches row 2 and reads
                // label index 0; the index always equals lResp.
                oFpResults.SetText(iRow, iCol, colRespNums[(iRow - 1) - 1]);
                oFpResults.SetColWidth(iCol, dColWidth);

                oFpResults.Sheet = 1;
                oFpResults.SetText(iRow, iCol, colRespNums[(iRow - 1) - 1]);
                oFpResults.SetColWidth(iCol, dColWidth);

                oFpResults.Sheet = 2;
                oFpResults.SetText(iRow, iCol, colRespNums[(iRow - 1) - 1]);
                oFpResults.SetColWidth(iCol, dColWidth);
                

                // Get raw scores into one array
                double[] aRawUtils = null;
                string strUID = null;
                // Reads the same respondent index used in ComputeClicked, so the fit and utilities
                // match the row label.
                oUtils.GetUtilities(lResp, out strUID, out dFitIndResp, out aRawUtils);

                // Anchored raw scores get an extra 0.0 for the anchor item; otherwise the scores
                // are zero-centered with the intercept added, keeping the item count unchanged.
                var lluUtils = new List<double>(aRawUtils);
                if (m_bAnchored)
                    lluUtils.Add(0.0);
                else
                    lluUtils = new List<double>(ScoreRescaler.ToZeroCenteredScores(lluUtils, addInterceptToCenteredScores: true));



                dColWidth = 90.0;

                // Fit Statistic
                iCol = iCol + 1;

                oFpResults.Sheet = 3;
                oFpResults.SetDouble(iRow, iCol, dFitIndResp, NumDecimalPlaces);
                oFpResults.SetColWidth(iCol, dColWidth);

                oFpResults.Sheet = 1;
                oFpResults.SetDouble(iRow, iCol, dFitIndResp, NumDecimalPlaces);
                oFpResults.SetColWidth(iCol, dColWidth);

                oFpResults.Sheet = 2;
                oFpResults.SetDouble(iRow, iCol, dFitIndResp, NumDecimalPlaces);
                oFpResults.SetColWidth(iCol, dColWidth);
                

                oFpResults.Sheet = 3;
                // Raw scores tab
                iCol = 2; // 2 structural columns
                foreach (var dScore in lluUtils)
                {
                    iCol = iCol + 1;
                    oFpResults.SetDouble(iRow, iCol, dScore, NumDecimalPlaces);
                    oFpResults.SetColWidth(iCol, dColWidth);
                }

                // Probability scale tab
                var llRawScoresCentered = m_bAnchored ? 
                    AnchoredScoreRescaler.ToProbabilityScaledScores(aRawUtils, m_oExercise.DesignParams.NumItemsPerSet, doublePrecision: true).ToList() 
                    : ScoreRescaler.ToProbabilityScaledScores(aRawUtils, m_oExercise.DesignParams.NumItemsPerSet, doublePrecision: true).ToList();

                // Probability-scaled scores come from the unmodified utilities, not the
                // zero-centered or anchor-extended list, and are accumulated for the summary
                // averages.
                oAverageScoresProbScale.AddScores(llRawScoresCentered);

                oFpResults.Sheet = 1;
                iCol = 2; // 2 structural columns
                foreach (var dScore in llRawScoresCentered)
                {
                    iCol = iCol + 1;
                    oFpResults.SetDouble(iRow, iCol, dScore, NumDecimalPlaces);
                    oFpResults.SetColWidth(iCol, dColWidth);
                }


                // Interval scale tab
                if (m_bAnchored)
                {
                    // Anchored runs use anchored interval scores; their values feed the interval
                    // accumulator printed on the summary sheet only when anchored.
                    var zeroAnchoredIntervals = AnchoredScoreRescaler.ToAnchoredIntervalScores(aRawUtils, doublePrecision: true).ToList();

                    oAverageScoresIntervalScale.AddScores(zeroAnchoredIntervals);

                    oFpResults.Sheet = 2;
                    iCol = 2; // 2 structural columns
                    foreach (var dScore in zeroAnchoredIntervals)
                    {
                        iCol = iCol + 1;
                        oFpResults.SetDouble(iRow, iCol, dScore, NumDecimalPlaces);
                        oFpResults.SetColWidth(iCol, dColWidth);
                    }
                }
                else
                {
                    // Unanchored interval scores are computed and accumulated, but only the
                    // anchored branch prints an interval section on the summary sheet.
                    var zeroCenteredIntervalScores = ScoreRescaler.ToZeroCenteredIntervalScores(aRawUtils, doublePrecision: true).ToList();

                    oAverageScoresIntervalScale.AddScores(zeroCenteredIntervalScores);

                    oFpResults.Sheet = 2;
                    iCol = 2; // 2 structural columns
                    foreach (var dScore in zeroCenteredIntervalScores)
                    {
                        iCol = iCol + 1;
                        oFpResults.SetDouble(iRow, iCol, dScore, NumDecimalPlaces);
                        oFpResults.SetColWidth(iCol, dColWidth);
                    }
                }

            }

            // set up summary sheet with header, average for anchored HB... and individual utility scores
            oFpResults.Sheet = 0;
            // The summary sheet is cleared by setting MaxRows to 0 and rebuilt with six columns;
            // each section then appends rows after the current MaxRows.
            oFpResults.SheetName = "Summary";

            // clear any banner information
            oFpResults.MaxRows = 0;
            // Six columns match the header spans and the bound columns 5 and 6 used by the average
            // sections.
            oFpResults.MaxCols = 6;

            var dSummaryColWidth = 100.0;
            oFpResults.SetRowHeight(0, 15.25);
            oFpResults.SetColWidth(0, 2);
            //Label
            oFpResults.SetColWidth(1, 240.0);
            oFpResults.SetColWidth(2, dSummaryColWidth);
            oFpResults.SetColWidth(3, dSummaryColWidth);
            oFpResults.SetColWidth(4, dSummaryColWidth);
            oFpResults.SetColWidth(5, dSummaryColWidth);
            oFpResults.SetColWidth(6, dSummaryColWidth);

            iRow = 0;

            // The header text depends on the anchoring mode, since anchored probability scores are
            // relative to the anchor rather than to a 0-to-100 range.
            var strHeader = m_bAnchored ? "Probability Scale (Anchor = 100)" : "Rescaled Scores (0 to 100 scaling)";
            PaintAverageScoresHeader(oFpResults, strHeader);
            // Only unanchored probability averages have their confidence bounds clamped to 0..100;
            // anchored ones are printed unclamped.
            if (!m_bAnchored) PaintAverageScores(oFpResults, oPList, oAverageScoresProbScale, true, 0, 100);
            else PaintAverageScores(oFpResults, oPList, oAverageScoresProbScale, false, 0, 0);

            // Second Tab Interval Scale, where 0-Anchored is the equivalent output to Zero-Centered
            if (m_bAnchored)
            {
                // Adds a blank row between the probability and interval sections.
                oFpResults.MaxRows++;
                iRow++;
                strHeader = "Zero-Anchored Interval Scale";
                PaintAverageScoresHeader(oFpResults, strHeader);
                PaintAverageScores(oFpResults, oPList, oAverageScoresIntervalScale, false, 0, 0);
            }

            // data summary
            oFpResults.MaxRows++;
            iRow++;
            PaintDataSummary(oFpResults, oSettings);

            // settings summary
            oFpResults.MaxRows++;
            iRow++;
            PaintSettingsSummary(oFpResults, oExerciseAna, lNumSets);

            // estimation summary
            oFpResults.MaxRows++;
            iRow++;
            PaintEstimationSummary(oFpResults, iTotalIters, dFitOverall, dItersPerSec);

            // Clears the headers after all sheets are filled.
            oFpResults.ClearHeaders();
        }

        /// <summary>
        /// Appends a six-column header and three label/value rows for total iterations, overall fit
        /// and iteration speed, with values to three decimals.
        /// </summary>
        private static void PaintEstimationSummary(FarpointSpreadWrapper fpResults, int lTotalIterations,
            double dFitStatistic, double dItersPerSec)
        {
            // MaxRows + 1 becomes both the new row count and the row written, so each block
            // appends one row at the end.
            var iRow = fpResults.MaxRows + 1;
            fpResults.MaxRows = iRow;
            fpResults.SetHeader(iRow, 1, "Estimation Summary");
            fpResults.AddCellSpan(iRow, 1, 1, 6);

            iRow = fpResults.MaxRows + 1;
            fpResults.MaxRows = iRow;
            fpResults.SetText(iRow, 1, "Total Iterations");
            fpResults.SetLongLeft(iRow, 2, lTotalIterations);

            iRow = fpResults.MaxRows + 1;
            fpResults.MaxRows = iRow;
            fpResults.SetText(iRow, 1, "Fit Statistic (Root Likelihood)");
            fpResults.SetDoubleLeft(iRow, 2, dFitStatistic, 3);

            iRow = fpResults.MaxRows + 1;
            fpResults.MaxRows = iRow;
            fpResults.SetText(iRow, 1, "Iterations per Second");
            fpResults.SetDoubleLeft(iRow, 2, dItersPerSec, 3);
        }

        /// <summary>
        /// Writes only settings that differ from a freshly built default analysis, so an unchanged
        /// run produces no Settings Summary section at all, not even its header.
        /// </summary>
        private void PaintSettingsSummary(FarpointSpreadWrapper fpResults, CMaxDiffExerciseAna oExerciseAna, int lNumSets)
        {
            string strValue;
            // A new analysis object supplies the default values each setting is compared against.
            var oDefaultSettings = new CMaxDiffExerciseAna(this.DialogService, this.LicenseManager);
            var oSettings = oExerciseAna.ScoresSettings;
            var bShownTitle = false;

            // no need to paint settings if a setting is default to reduce the total size of the settings output
            if (oExerciseAna.RespNumbering != oDefaultSettings.RespNumbering)
            {
                strValue = oExerciseAna.RespNumbering.ToDescription();
                if (oExerciseAna.RespNumbering == ERespondentNumbering.Enum.OTHER)
                    strValue = strValue + " (" + oExerciseAna.RespNumVar + ")";

                PaintSettingsSummaryText(fpResults, ref bShownTitle, "Respondent Numbering",
                    strValue);
            }

            if (oSettings.NumBurnInIters != oDefaultSettings.ScoresSettings.NumBurnInIters)
            {
                strValue = "Number of Iterations before using results";
                PaintSettingsSummaryText(fpResults, ref bShownTitle, strValue, oSettings.NumBurnInIters.ToString());
            }

            if (oSettings.Constraints.Count != oDefaultSettings.ScoresSettings.Constraints.Count)
            {
                strValue = "Number of Constraints";
                PaintSettingsSummaryText(fpResults, ref bShownTitle, strValue, oSettings.Constraints.Count.ToString());
            }

            if (oSettings.NumDraws != oDefaultSettings.ScoresSettings.NumDraws)
            {
                strValue = "Number of Draws to be used for each Respondent";
                PaintSettingsSummaryText(fpResults, ref bShownTitle, strValue, oSettings.NumDraws.ToString());
            }

            if (oSettings.PriorDegreesOfFreedom != oDefaultSettings.ScoresSettings.PriorDegreesOfFreedom)
            {
                strValue = "Prior Degrees of Freedom";
                PaintSettingsSummaryText(fpResults, ref bShownTitle, strValue, oSettings.PriorDegreesOfFreedom.ToString());
            }

            if (oSettings.PriorVariance != oDefaultSettings.ScoresSettings.PriorVariance)
            {
                strValue = "Prior Variance";
                PaintSettingsSummaryText(fpResults, ref bShownTitle, strValue, oSettings.PriorVariance.ToFloatingPointString());
            }

            if (oSettings.RandomStartingSeed != oDefaultSettings.ScoresSettings.RandomStartingSeed)
            {
                strValue = "Random starting Seed";
                PaintSettingsSummaryText(fpResults, ref bShownTitle, strValue, oSettings.RandomStartingSeed.ToString());
            }

            // Shown when the included set count differs from the exercise's set count; for example
            // 8 of 10 sets prints "8 / 10".
            if (oExerciseAna.SetsIncluded.Count != lNumSets)
            {
                strValue = "Sets to Include";
                PaintSettingsSummaryText(fpResults, ref bShownTitle, strValue, oExerciseAna.SetsIncluded.Count + " / " + lNumSets);
            }

            // Filter changes print a readable description produced by FilterManager.
            if (oExerciseAna.RespFilter != oDefaultSettings.RespFilter)
            {
                strValue = "Respondents to Include";
                PaintSettingsSummaryText(fpResults, ref bShownTitle, strValue, FilterManager.GetRespFilterDescription(oExerciseAna.RespFilter));
            }

            if (oExerciseAna.HBSettings.BestWorstTaskType != oDefaultSettings.HBSettings.BestWorstTaskType)
            {
                strValue = "Responses to Include";
                PaintSettingsSummaryText(fpResults, ref bShownTitle, strValue, BestWorstTaskTypeToString(oExerciseAna.HBSettings.BestWorstTaskType));
            }
        }

        /// <summary>
        /// Appends one header row spanning six columns; called at most once per settings summary
        /// through PaintSettingsSummaryText.
        /// </summary>
        private void PaintSettingsSummaryHeader(FarpointSpreadWrapper fpResults)
        {
            var lRow = fpResults.MaxRows + 1;
            fpResults.MaxRows = lRow;
            fpResults.SetHeader(lRow, 1, "Settings Summary");
            fpResults.AddCellSpan(lRow, 1, 1, 6);
        }

        /// <summary>
        /// Appends a label/value row, writing the section header first the first time a row is
        /// added; bShownTitle carries that state across calls.
        /// </summary>
        private void PaintSettingsSummaryText(FarpointSpreadWrapper fpResults, ref bool bShownTitle,
            string strText, string strValue)
        {
            if (!bShownTitle)
            {
                PaintSettingsSummaryHeader(fpResults);
                bShownTitle = true;
            }
            // The value cell spans from column 2 to the last column so long descriptions are not
            // cut off.
            var lRow = fpResults.MaxRows + 1;
            fpResults.MaxRows = lRow;
            fpResults.SetText(lRow, 1, strText);
            fpResults.SetText(lRow, 2, strValue);
            fpResults.AddCellSpanMaxCols(lRow, 2);
        }

        #endregion

        #region IReportGrid Members

        /// <summary>
        /// Before starting a new tab, applies the pending merged rows, column widths and row
        /// heights to the sheet that was active, then adds a one-cell sheet and resets the tracking
        /// collections for the new tab.
        /// </summary>
        public void AddTab(string strTitle = "")
        {
            //Get the previous tab and add spancells for inserted spacer rows - for Report
            if (m_oBuildReport.ReportFPGrid.ActiveSheet != null)
            {
                // Each recorded row is merged across every column the sheet has grown to.
                foreach (int iRow in m_oMergedRows)
                {
                    m_oBuildReport.ReportFPGrid.ActiveSheet.AddSpanCell(iRow, 0, 1,
                                                                       m_oBuildReport.ReportFPGrid.ActiveSheet.ColumnCount);
                }

                foreach (int iColumn in m_oAutoWidthColumns.Keys)
                {
                    m_oBuildReport.ReportFPGrid.ActiveSheet.Columns[iColumn].Width = m_oAutoWidthColumns[iColumn];
                }

                foreach (int iRow in m_oAutoHeightRows.Keys)
                {
                    m_oBuildReport.ReportFPGrid.ActiveSheet.Rows[iRow].Height = m_oAutoHeightRows[iRow];
                }
            }

            // New tabs have notes and calculation switched off and are left unprotected.
            var oSheetView = new FarPoint.Win.Spread.SheetView();
            oSheetView.SheetName = strTitle;
            oSheetView.DefaultStyle.VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.Center;
            oSheetView.GrayAreaBackColor = System.Drawing.SystemColors.AppWorkspace;

            oSheetView.AutoUpdateNotes = false;
            oSheetView.AutoCalculation = false;
            oSheetView.Protect = false;
            m_oBuildReport.ReportFPGrid.Sheets.Add(oSheetView);
            m_oBuildReport.ReportFPGrid.ActiveSheet = oSheetView;
            m_oBuildReport.ReportFPGrid.ActiveSheet.RowCount = 1;
            m_oBuildReport.ReportFPGrid.ActiveSheet.ColumnCount = 1;

            m_oBuildReport.ReportFPGrid.ActiveSheet.ActiveRowIndex = 0;
            m_oBuildReport.ReportFPGrid.ActiveSheet.ActiveColumnIndex = 0;

            // Tracking is per sheet; clearing here keeps one tab's rows and columns from being
            // applied to the next.
            m_oMergedRows.Clear();
            m_oAutoHeightRows.Clear();
            m_oAutoWidthColumns.Clear();
        }

        /// <summary>
        /// Writes a value to the active cell, applies alignment, font and style flags, records
        /// merges and sizes to apply later, then moves one column right through Write().
        /// </summary>
        public void Write(object obj, ReportGridAlignment alignment = ReportGridAlignment.Near, ReportGridFontStyle fstyle = ReportGridFontStyle.Regular, ReportGridCellStyles cstyle = ReportGridCellStyles.None)
        {
            // The active cell is the write position that LineFeed and Write() advance.
            var cell = m_oBuildReport.ReportFPGrid.ActiveSheet.ActiveCell;
            cell.Value = obj;

            // Doubles are shown with NumDecimalPlaces decimals, no currency symbol, a leading zero
            // and "." as separator; other values are stored as given.
            if (obj is double)
            {
                var celltype = new FarPoint.Win.Spread.CellType.CurrencyCellType();
                celltype.DecimalPlaces = NumDecimalPlaces;
                celltype.Static = false;
                celltype.ReadOnly = false;
                celltype.EnableSubEditor = false;
                celltype.ShowCurrencySymbol = false;
                celltype.SpinButton = false;
                celltype.NegativeFormat = FarPoint.Win.Spread.CellType.CurrencyNegativeFormat.LeftParenMinus;
                celltype.LeadingZero = FarPoint.Win.Spread.CellType.LeadingZero.Yes;
                celltype.DecimalSeparator = ".";
                cell.CellType = celltype;
            }

            var row = m_oBuildReport.ReportFPGrid.ActiveSheet.ActiveRowIndex;
            var column = m_oBuildReport.ReportFPGrid.ActiveSheet.ActiveColumnIndex;

            //Cell Alignment and font
            switch (alignment)
            {
                case ReportGridAlignment.Near:
                    cell.HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
                    break;
                case ReportGridAlignment.Center:
                    cell.HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Center;
                    break;
                case ReportGridAlignment.Far:
                    cell.HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Right;
                    break;
            }

            // Only one style can be applied; the enum value maps one to one to the drawing font
            // style.
            var fontstyle = System.Drawing.FontStyle.Regular;
            switch (fstyle)
            {
                case ReportGridFontStyle.Regular:
                    fontstyle = System.Drawing.FontStyle.Regular;
                    break;
                case ReportGridFontStyle.Bold:
                    fontstyle = System.Drawing.FontStyle.Bold;
                    break;
                case ReportGridFontStyle.Italic:
                    fontstyle = System.Drawing.FontStyle.Italic;
                    break;
                case ReportGridFontStyle.Underline:
                    fontstyle = System.Drawing.FontStyle.Underline;
                    break;
                case ReportGridFontStyle.Strikeout:
                    fontstyle = System.Drawing.FontStyle.Strikeout;
                    break;
                default:
                    // A font style outside the listed values stops the write with an exception
                    // before the cell is styled further.
                    throw new ArgumentOutOfRangeException(nameof(fstyle), fstyle, null);
            }
            cell.Font = new System.Drawing.Font(m_oBuildReport.ReportFPGrid.Font, fontstyle);

            //Cell Style
            if (cstyle.HasFlag(ReportGridCellStyles.Merged))
            {
                // The whole row is merged later, when the tab is finished or the next tab is
                // added.
                m_oMergedRows.Add(row);
            }
            // Keeps the largest preferred width seen per column; for example cells needing 80 and
            // then 120 leave 120.
            if (cstyle.HasFlag(ReportGridCellStyles.AutoWidth))
            {
                var preferredSize = m_oBuildReport.ReportFPGrid.ActiveSheet.GetPreferredCellSize(row, column);

                if (m_oAutoWidthColumns.ContainsKey(column))
                {
                    // Check if previous preferredwidth is bigger than current preferredwidth
                    if (m_oAutoWidthColumns[column] < preferredSize.Width)
                    {
                        m_oAutoWidthColumns[column] = preferredSize.Width;
                    }
                }
                else
                {
                    m_oAutoWidthColumns[column] = preferredSize.Width;
                }
            }
            // Keeps the largest preferred height seen per row, applied when the tab is closed.
            if (cstyle.HasFlag(ReportGridCellStyles.AutoHeight))
            {
                var preferredSize = m_oBuildReport.ReportFPGrid.ActiveSheet.GetPreferredCellSize(row, column);

                if (m_oAutoHeightRows.ContainsKey(row))
                {
                    // Check if previous preferredheight is bigger than current preferredheight
                    if (m_oAutoHeightRows[row] < preferredSize.Height)
                    {
                        m_oAutoHeightRows[row] = preferredSize.Height;
                    }
                }
                else
                {
                    m_oAutoHeightRows[row] = preferredSize.Height;
                }
            }

            // Only left and right borders are drawn, each one when its flag is set.
            if (cstyle.HasFlag(ReportGridCellStyles.BorderLeft) || cstyle.HasFlag(ReportGridCellStyles.BorderRight))
            {
                m_oBuildReport.ReportFPGrid.ActiveSheet.ActiveCell.Border = new FarPoint.Win.LineBorder(System.Drawing.Color.Black, 1, false, false,
                    cstyle.HasFlag(ReportGridCellStyles.BorderLeft), cstyle.HasFlag(ReportGridCellStyles.BorderRight));
            }
            // Advances to the next column, growing the sheet if needed.
            Write();
        }

        /// <summary>
        /// Clears all sheets and turns cell overflow off while writing; ComputeClicked passes
        /// false, so the first tab comes from the coder's own AddTab call.
        /// </summary>
        public void BeginWriting(bool bAddTab, string strTitle = "")
        {
            m_oBuildReport.ReportFPGrid.AllowCellOverflow = false;
            m_oBuildReport.ReportFPGrid.Sheets.Clear();
            if (bAddTab)
            {
                AddTab(!string.IsNullOrEmpty(strTitle) ? strTitle : "Summary");
            }
        }

        /// <summary>
        /// Removes all sheets without resetting the tracked rows and columns.
        /// </summary>
        public void Clear()
        {
            m_oBuildReport.ReportFPGrid.Sheets.Clear();
        }

        /// <summary>
        /// Applies the tracked merges and sizes to the last written tab, which AddTab never did,
        /// then reenables overflow and formats the first sheet.
        /// </summary>
        public void FinishedWriting()
        {
            // Add SpanCells to the previously not yet updated tab
            foreach (int iRow in m_oMergedRows)
            {
                m_oBuildReport.ReportFPGrid.ActiveSheet.AddSpanCell(iRow, 0, 1,
                                                                    m_oBuildReport.ReportFPGrid.ActiveSheet.ColumnCount);
            }
            foreach (int iColumn in m_oAutoWidthColumns.Keys)
            {
                m_oBuildReport.ReportFPGrid.ActiveSheet.Columns[iColumn].Width = m_oAutoWidthColumns[iColumn];
            }

            foreach (int iRow in m_oAutoHeightRows.Keys)
            {
                m_oBuildReport.ReportFPGrid.ActiveSheet.Rows[iRow].Height = m_oAutoHeightRows[iRow];
            }

            // Switching to sheet 0 comes after the pending sizes are applied, so the header and
            // column settings below apply to the first sheet only.
            m_oBuildReport.ReportFPGrid.AllowCellOverflow = true;
            m_oBuildReport.ReportFPGrid.ActiveSheetIndex = 0;

            // Make the rowheader narrow
            m_oBuildReport.ReportFPGrid.ActiveSheet.RowHeader.Columns[0].Width = 2;

            //Make the ColumnHeader (Banner) have the same look, width, height, autotext
            m_oBuildReport.ReportFPGrid.ActiveSheet.ColumnHeader.Rows[0].Height = 15.25F;
            m_oBuildReport.ReportFPGrid.ActiveSheet.RowHeader.AutoText = FarPoint.Win.Spread.HeaderAutoText.Blank;
            m_oBuildReport.ReportFPGrid.ActiveSheet.ColumnHeader.AutoText = FarPoint.Win.Spread.HeaderAutoText.Blank;

            // Equation - column width
            m_oBuildReport.ReportFPGrid.ActiveSheet.Columns[2].Width = 240;
        }

        /// <summary>
        /// Adds rows and returns to column 0 of the next line.
        /// </summary>
        public void LineFeed(int iNumRows = 1)
        {
            m_oBuildReport.ReportFPGrid.ActiveSheet.RowCount += iNumRows;
            m_oBuildReport.ReportFPGrid.ActiveSheet.ActiveRowIndex += iNumRows;
            m_oBuildReport.ReportFPGrid.ActiveSheet.ActiveColumnIndex = 0;
        }

        /// <summary>
        /// Moves the active cell one column right, adding a column first when it is already in the
        /// last one.
        /// </summary>
        public void Write()
        {
            // Move to the next column, adding one if the active cell is in the last column
            if (m_oBuildReport.ReportFPGrid.ActiveSheet.ColumnCount == m_oBuildReport.ReportFPGrid.ActiveSheet.ActiveColumnIndex + 1)
            {
                // With two columns and the active cell in column 1, the count becomes three before
                // the move.
                m_oBuildReport.ReportFPGrid.ActiveSheet.ColumnCount++;
            }
            m_oBuildReport.ReportFPGrid.ActiveSheet.ActiveColumnIndex++;
        }

        #endregion

        #region IReporter Members

        /// <summary>
        /// Same steps as the ReportGridAlignment overload but takes drawing alignment and font
        /// style types, so any font style is applied directly without the enum mapping.
        /// </summary>
        public void Write(object obj, StringAlignment alignment = StringAlignment.Near, System.Drawing.FontStyle fstyle = System.Drawing.FontStyle.Regular,
            ReportGridCellStyles cstyle = ReportGridCellStyles.None)
        {
            var cell = m_oBuildReport.ReportFPGrid.ActiveSheet.ActiveCell;

            cell.Value = obj;

            if (obj is double)
            {
                var oCellType = new FarPoint.Win.Spread.CellType.CurrencyCellType();
                oCellType.DecimalPlaces = NumDecimalPlaces;
                oCellType.Static = false;
                oCellType.ReadOnly = false;
                oCellType.EnableSubEditor = false;
                oCellType.ShowCurrencySymbol = false;
                oCellType.SpinButton = false;
                oCellType.NegativeFormat = FarPoint.Win.Spread.CellType.CurrencyNegativeFormat.LeftParenMinus;
                oCellType.LeadingZero = FarPoint.Win.Spread.CellType.LeadingZero.Yes;
                oCellType.DecimalSeparator = ".";
                cell.CellType = oCellType;
            }
            var row = m_oBuildReport.ReportFPGrid.ActiveSheet.ActiveRowIndex;
            var column = m_oBuildReport.ReportFPGrid.ActiveSheet.ActiveColumnIndex;

            //Cell Alignment and font
            switch (alignment)
            {
                case StringAlignment.Near:
                    cell.HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
                    break;
                case StringAlignment.Center:
                    cell.HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Center;
                    break;
                case StringAlignment.Far:
                    cell.HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Right;
                    break;
            }

            // The given font style is applied as-is, including combined flags.
            cell.Font = new System.Drawing.Font(m_oBuildReport.ReportFPGrid.Font, fstyle);
            //Cell Style
            if (cstyle.HasFlag(ReportGridCellStyles.Merged))
            {
                m_oMergedRows.Add(row);
            }
            if (cstyle.HasFlag(ReportGridCellStyles.AutoWidth))
            {
                var preferredSize = m_oBuildReport.ReportFPGrid.ActiveSheet.GetPreferredCellSize(row, column);

                if (m_oAutoWidthColumns.ContainsKey(column))
                {
                    // Check if previous preferredwidth is bigger than current preferredwidth
                    if (m_oAutoWidthColumns[column] < preferredSize.Width)
                    {
                        m_oAutoWidthColumns[column] = preferredSize.Width;
                    }
                }
                else
                {
                    m_oAutoWidthColumns[column] = preferredSize.Width;
                }
            }
            if (cstyle.HasFlag(ReportGridCellStyles.AutoHeight))
            {
                var preferredSize = m_oBuildReport.ReportFPGrid.ActiveSheet.GetPreferredCellSize(row, column);

                if (m_oAutoHeightRows.ContainsKey(row))
                {
                    // Check if previous preferredheight is bigger than current preferredheight
                    if (m_oAutoHeightRows[row] < preferredSize.Height)
                    {
                        m_oAutoHeightRows[row] = preferredSize.Height;
                    }
                }
                else
                {
                    m_oAutoHeightRows[row] = preferredSize.Height;
                }
            }

            if (cstyle.HasFlag(ReportGridCellStyles.BorderLeft) || cstyle.HasFlag(ReportGridCellStyles.BorderRight))
            {
                m_oBuildReport.ReportFPGrid.ActiveSheet.ActiveCell.Border = new FarPoint.Win.LineBorder(System.Drawing.Color.Black, 1, false, false,
                    cstyle.HasFlag(ReportGridCellStyles.BorderLeft), cstyle.HasFlag(ReportGridCellStyles.BorderRight));
            }
            // Advances to the next column after writing, as the other overload does.
            Write();
        }

        #endregion

        #endregion
    }
}
