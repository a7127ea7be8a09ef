/*
 * Runs a CBC latent class estimation through a licensed COM engine and turns its results into
 * stored utilities, an Excel report and optional export files. ComputeClicked checks the included
 * tasks and writes a build file whose settings block comes from CompileEngineSettings. Estimate
 * then shows a modal progress form, which calls RunEstimation. While the engine estimates, it
 * calls back into this object in two roles: as ILClassProgress it reports status, polls for cancel
 * and appends log text, and as ILClassGrid it writes report cells one at a time into the shared
 * spreadsheet wrapper. After the form closes, the same engine object is read as ILClassResults to
 * build per-respondent utility records, and the spreadsheet is reformatted and saved as the run's
 * report. The export writers all read one engine solution per group count, from the minimum to the
 * maximum, and read each respondent's probabilities as one array that holds those solutions end to
 * end.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using Alphaleonis.Win32.Filesystem;
using CoACAOLSLib;
using CoLClassEngineLib;
using CoLegacyFileLib;
using Prism.Ioc;
using ZalmeRex.Core;
using BRASATEC.Analysis;
using BRASATEC.Application.Licensing;
using BRASATEC.Data;
using BRASATEC.Data.CBC;
using BRASATEC.Data.Conjoint;
using BRASATEC.Data.IO;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Forms;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.UtilityClasses;
using BRASATEC.ZaldeVia.ViewModels;
using WellaDex;
using WPF.Core;
using Control = System.Windows.Forms.Control;
using Path = Alphaleonis.Win32.Filesystem.Path;
using File = Alphaleonis.Win32.Filesystem.File;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// ComputeClicked resets the per-run state at its start, so an instance can run again. The grid
    /// and progress callbacks depend on the spreadsheet wrapper and report log from ComputeClicked
    /// and on the progress form from Estimate.
    /// </summary>
    public class CbcLatentClass : CbcAnalysis, ILClassProgress, ILClassGrid
    {
        /// <summary>
        /// Created in Estimate and kept afterwards so ComputeClicked can read the results; the same
        /// object is cast to ILClassResults wherever results are read.
        /// </summary>
        private CoLClassEngineLib.ILClassEngine m_oEngine = null;
        /// <summary>
        /// Temporary path from Path.GetTempFileName. MakeBuildFile writes the build file to it,
        /// CompileEngineSettings embeds it with and without its extension, and the engine's
        /// Estimate reads it.
        /// </summary>
        private string m_strBuildFile;
        /// <summary>
        /// Created in Estimate. CheckCancel and SetStatus use it directly, so they can only run
        /// once Estimate has built it.
        /// </summary>
        private TextProgressForm m_oProgressForm = null;
        /// <summary>
        /// Collects the build summary first, then any text the engine sends through AppendLog, and
        /// is written out as the .log file when that option is selected.
        /// </summary>
        private StringBuilder m_oReportLog;

        // For generating the Excel report on the Estimate() method
        private FarpointSpreadWrapper _mOFpSpreadWrapper;
        /// <summary>
        /// Maps a column index on the current sheet to the widest preferred width of its DT_COLFIT
        /// cells. AddTab or FinishedWriting applies it when the sheet closes, and it is then
        /// cleared.
        /// </summary>
        private readonly Dictionary<int, int> m_oAutoWidthColumns = new Dictionary<int, int>();
        /// <summary>
        /// Works like the width map but for the row heights of DT_ROWSFIT cells, keeping the
        /// tallest preferred height per row.
        /// </summary>
        private readonly Dictionary<int, int> m_oAutoHeightRows = new Dictionary<int, int>();
        /// <summary>
        /// Rows of the current sheet that hold a DT_MERGED cell; each becomes one span across all
        /// columns when the sheet closes. A row appears once for each marked cell in it.
        /// </summary>
        private readonly List<int> m_oMergedRows = new List<int>();

        /// <summary>
        /// Serves both as the key of the utility run in the respondents table and as the stem of
        /// the export file names.
        /// </summary>
        private string m_strRunName;
        /// <summary>
        /// The analysis-manager folder when any output file is selected, otherwise the system temp
        /// path.
        /// </summary>
        private string m_strOutputFolder;

        public CbcLatentClass(IDialogService dialogService, ILicenseManager licenseManager) : base(dialogService, licenseManager)
        {
        }

        protected override string AnalysisType => "latent class analysis";

        protected override string EstimationType => "estimation";

        protected override bool IncludeWeight => true;

        /// <summary>
        /// Each Write property below checks whether its option is among the selected misc file
        /// options; RunEstimation tests them one by one to decide which exports to write.
        /// </summary>
        public bool WriteLogFile => m_oExerciseAna.LatentClassSettings.SelectedMiscFileOptions.Contains(MiscFileOptions.LC_LOG);

        public bool WritePxxFiles => m_oExerciseAna.LatentClassSettings.SelectedMiscFileOptions.Contains(MiscFileOptions.LC_P_FILES);

        public bool WriteIdFile => m_oExerciseAna.LatentClassSettings.SelectedMiscFileOptions.Contains(MiscFileOptions.LC_ID);

        public bool WriteLcuFile => m_oExerciseAna.LatentClassSettings.SelectedMiscFileOptions.Contains(MiscFileOptions.LC_LCU);

        public bool WriteIndividualUtilityFiles => m_oExerciseAna.LatentClassSettings.SelectedMiscFileOptions.Contains(MiscFileOptions.LC_GROUP_INDIVIDUAL_UTILITIES);

        public bool WriteSegmentMembershipsFile => m_oExerciseAna.LatentClassSettings.SelectedMiscFileOptions.Contains(MiscFileOptions.LC_SEGMENT_MEMBERSHIP);

        public bool WriteSolutionsFile => m_oExerciseAna.LatentClassSettings.SelectedMiscFileOptions.Contains(MiscFileOptions.LC_SOLUTIONS);

        /// <summary>
        /// Null-conditional: a null report option list gives null, and null &gt; 0 is false, so a
        /// missing list counts as no report files.
        /// </summary>
        public bool WriteAnyReportFiles => m_oExerciseAna.LatentClassSettings.SelectedReportFileOptions?.Count > 0;

        /// <summary>
        /// True when any utility, misc or report option is chosen; ComputeClicked uses it only to
        /// choose between the analysis-manager folder and the temp path.
        /// </summary>
        public bool WriteAnyFiles => m_oExerciseAna.LatentClassSettings.SelectedUtilityFileOptions.Count > 0 ||
               WriteLogFile || WritePxxFiles || WriteIdFile || WriteLcuFile || WriteIndividualUtilityFiles ||
               WriteSegmentMembershipsFile || WriteSolutionsFile || WriteAnyReportFiles;

        /// <summary>
        /// Returns the start time on success and null when the build file step or the estimation
        /// reports failure; exceptions from the checks, the engine or the writers propagate. The
        /// finally block restores the previous cursor in every case.
        /// </summary>
        public override DateTime? ComputeClicked(IExercise oExercise, IExerciseAna oExerciseAna, string strRunName, UtilityRunManagerViewModel utilityRunManagerViewModel, Window window)
        {
            var dStart = DateTime.Now;
            var cursor = System.Windows.Forms.Cursor.Current;
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

            try
            {
                // Save off progress reporting and Cancellation capability
                Initialize(oExercise, oExerciseAna, utilityRunManagerViewModel, window);

                // The temp name must exist before MakeLatentClassBuildFile runs, because
                // CompileEngineSettings writes this path into the settings block.
                m_strBuildFile = Path.GetTempFileName();
                m_strRunName = strRunName;

                // A new log for each run, so summary and engine text from earlier runs do not
                // reach this run's .log file.
                m_oReportLog = new StringBuilder();

                // The analysis-manager path is created only when something will be written there.
                m_strOutputFolder = WriteAnyFiles ? Analyzer.CreateAnalysisManagerPath(strRunName, window) : Path.GetTempPath();
                // For generating the Excel report on the Estimate() method
                _mOFpSpreadWrapper = new FarpointSpreadWrapper() { Spread = new FarPoint.Win.Spread.FpSpread() };
                // Cleared so that no layout state from a previous run is applied to this run's
                // first sheet.
                m_oMergedRows.Clear();
                m_oAutoHeightRows.Clear();
                m_oAutoWidthColumns.Clear();

                m_oReporter.SendMessage("Verifying CBC Latent Class Settings...");

                // Only the included conjoint tasks go through the checks and into the build file;
                // the loaded design file is passed on to the build step.
                List<IQuestion> oConjointTasks = GetIncludedConjointTasks();

                CheckForNoTasks(oConjointTasks);
                CheckForFixedTasks(oConjointTasks);
                CbcDesignFile oDesignFile = CheckAndLoadDesignFile(oConjointTasks);

                // False here means an earlier analysis step has to be rerun, so the run ends
                // without results.
                if (MakeLatentClassBuildFile(oConjointTasks, oDesignFile) == false)
                {
                    return null;
                }
                // False when the engine's Estimate call returns false; no utilities or report are
                // stored in that case.
                if (Estimate() == false)
                {
                    return null;
                }

                // The engine object that ran the estimation also exposes the results, so no
                // separate results object is fetched.
                var results = (CoLClassEngineLib.ILClassResults)m_oEngine;
                // Gives one record per respondent per solution; for example, solutions of 2 to 4
                // groups for 300 respondents give 900 records.
                List<LighthouseUtilityRecord> oRecords = RecordsFromILClassResults((CCbcExerciseAna)oExerciseAna, results);
                // The None parameter is flagged only when the exercise has a None alternative and
                // the settings ask for it to be estimated.
                RespondentsDataTable.ActiveRespondentsDataTable.UpdateUtilityRunNoneParameter(strRunName, m_oExercise.NoneOptionSettings.NoneOption != ENoneAlternative.Enum.DO_NOT_INCLUDE && m_oExerciseAna.LatentClassSettings.EstimateNone);
                RespondentsDataTable.ActiveRespondentsDataTable.UpdateUtilities(strRunName, oRecords, false);

                //Formatting

                _mOFpSpreadWrapper.Spread.Sheets.Move(_mOFpSpreadWrapper.Spread.Sheets.Count - 2, 0); 
                
                // Every sheet gets the same layout: headers cleared, first row set to 15.25 high,
                // column 0 narrowed to 2, and every column from 1 to MaxCols set to 150. The 150
                // setting overrides any fitted widths applied while the engine wrote.
                for (var t = 0; t < _mOFpSpreadWrapper.SheetCount; t++)
                {
                    // The wrapper works on one sheet at a time, selected by index.
                    _mOFpSpreadWrapper.Sheet = t;
                    _mOFpSpreadWrapper.ClearHeaders();
                    _mOFpSpreadWrapper.SetRowHeight(0, 15.25);
                    _mOFpSpreadWrapper.SetColWidth(0, 2);
                    _mOFpSpreadWrapper.Protect = false;
                    for (var col = 1; col <= _mOFpSpreadWrapper.MaxCols; col++)
                    { 
                        _mOFpSpreadWrapper.SetColWidth(col, 150);
                    }
                }

                // Doing settings last so we can give it a respondent count.
                var utilityRun = RespondentsDataTable.ActiveRespondentsDataTable.GetUtilityRun(strRunName);
                // Inserted after the formatting loop, so it keeps its own column widths, and
                // placed at index 1, directly after the first sheet.
                _mOFpSpreadWrapper.Spread.Sheets.Insert(1, GetSettingsSummarySheet(m_oExerciseAna, utilityRun.RespondentCountMatchingFilter , AnalysisSettingsEnum.CBC_LATENTCLASS));
                // Leaves the first sheet active in the saved workbook.
                _mOFpSpreadWrapper.Sheet = 0;

                //Write Files

                using (var stream = new MemoryStream())
                {
                    // Saved as OOXML into memory; the bytes are stored with the run under the key
                    // "report" instead of being written to disk here.
                    _mOFpSpreadWrapper.Spread.SaveExcel(stream,
                        FarPoint.Excel.ExcelSaveFlags.UseOOXMLFormat | FarPoint.Excel.ExcelSaveFlags.NoFlagsSet |
                        FarPoint.Excel.ExcelSaveFlags.SaveCustomColumnHeaders);
                    RespondentsDataTable.ActiveRespondentsDataTable.UpdateOutputFiles(strRunName, new List<KeyValuePair<string, byte[]>> { new KeyValuePair<string, byte[]>("report", stream.ToArray()) });
                }
                return dStart;
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = cursor;
            }
        }

        /// <summary>
        /// Builds one record per respondent for each solution from the minimum to the maximum group
        /// count. A respondent's utilities in a solution are the group utilities weighted by that
        /// respondent's membership probabilities. The group with the highest probability is
        /// recorded as the membership.
        /// </summary>
        private static List<LighthouseUtilityRecord> RecordsFromILClassResults(CCbcExerciseAna exAna, CoLClassEngineLib.ILClassResults lclassResults)
        {
            var oRecords = new List<LighthouseUtilityRecord>();

            var minGroupMembership = 0;
            var maxGroupMembership = 0;
            // Fills in the smallest and largest group counts for which the engine holds a
            // solution.
            lclassResults.GetNumGroups(ref minGroupMembership, ref maxGroupMembership);

            int numRespondents = lclassResults.GetNumRespondents();
            // Start of the current solution's block in each respondent's probability array; for
            // example, with 2 to 3 groups the 2-group block is indexes 0–1 and the 3-group block
            // is 2–4.
            int probOffset = 0;

            for (int groupMembership = minGroupMembership; groupMembership <= maxGroupMembership; groupMembership++)
            {
                int numVariables = 0;
                double[] pdUtil = null;
                double[] pdSS = null;
                double[] pdImp = null;

                // pdUtil holds groupMembership × numVariables values, stored group by group.
                lclassResults.GetSolution(groupMembership, ref numVariables, ref pdUtil, ref pdImp, ref pdSS);

                // 2D array, first index is group, second index is variable.
                var adUtilities = new double[groupMembership, numVariables];

                // Unpacks the flat array row by row with index = group × numVariables + variable;
                // for example, group 1, variable 3 with 10 variables is pdUtil[13].
                int index = 0;
                for (int group = 0; group < groupMembership; group++)
                {
                    for (int variableIndex = 0; variableIndex < numVariables; variableIndex++)
                    {
                        adUtilities[group, variableIndex] = pdUtil[index++];
                    }
                }

                // GetNextRespondent is called by index inside each solution's loop, so every
                // respondent is read once per solution.
                for (int respondentIndex = 0; respondentIndex < numRespondents; respondentIndex++)
                {
                    string bstrID = "";
                    double adWeight = 0;
                    double[] adProbabilities = null;

                    // The returned probabilities cover every solution for this respondent, not
                    // only the current one.
                    lclassResults.GetNextRespondent(respondentIndex, ref bstrID, ref adWeight, ref adProbabilities);

                    // Stays -1 only when there are no variables, because the group scan runs
                    // inside the variable loop; otherwise it becomes a 1-based group number. Ties
                    // keep the lower group because the comparison is strict.
                    var mostLikelyGroupMembership = -1;
                    var highestProbability = double.MinValue;
                    var util = new double[numVariables];

                    for (int variableIndex = 0; variableIndex < numVariables; variableIndex++)
                    {
                        for (int group = 0; group < groupMembership; group++)
                        {
                            var probability = adProbabilities[probOffset + group];
                            if (probability > highestProbability)
                            {
                                highestProbability = probability;
                                mostLikelyGroupMembership = group + 1; // 1-based to make callers life easier.
                            }
                            // Example: two groups with utilities 1.2 and -0.4 for this variable
                            // and probabilities 0.75 and 0.25 give 1.2×0.75 + (-0.4)×0.25 = 0.8.
                            util[variableIndex] += adUtilities[group, variableIndex] * probability;
                        }
                    }

                    // Importances are computed from the blended utilities with the exercise's
                    // attribute model, not taken from the engine's per-group importances.
                    var importances = UtilityConvert.GetImportances(exAna.GetAttributeModel(false), util);

                    // UtilityFit is fixed at -1. LatentClassGroupNumber is the group count of the
                    // solution, and LatentClassGroupMembership is the 1-based most likely group
                    // within it.
                    var record = new LighthouseUtilityRecord
                    {
                        ID = bstrID,
                        UtilityFit = -1,
                        Weight = adWeight,
                        Utilities = util,
                        LatentClassGroupNumber = groupMembership,
                        LatentClassGroupMembership = mostLikelyGroupMembership,
                        Importances = importances
                    };
                    oRecords.Add(record);
                }

                // Moves past this solution's probabilities so the next solution reads its own
                // block.
                probOffset += groupMembership;
            }

            return oRecords;
        }

        /// <summary>
        /// Only the progress form is disposed here; the engine object and the spreadsheet are not
        /// released by this method.
        /// </summary>
        public override void Dispose()
        {
            m_oProgressForm?.Dispose();
        }

        /// <summary>
        /// Offers six misc options for latent class, in a new collection on each call.
        /// </summary>
        public override ObservableCollection<MiscFileOptions> GetAvailableMiscFileOptions()
        {
            return new ObservableCollection<MiscFileOptions>(
                new []
                {
                    MiscFileOptions.LC_ID, 
                    MiscFileOptions.LC_LCU, 
                    MiscFileOptions.LC_LOG, 
                    MiscFileOptions.LC_P_FILES, 
                    MiscFileOptions.LC_SEGMENT_MEMBERSHIP, 
                    MiscFileOptions.LC_SOLUTIONS
                });
        }

        /// <summary>
        /// The three Selected properties forward to the latent class settings, so the choices are
        /// stored with the analysis and read back by the Write properties above.
        /// </summary>
        public override ObservableCollection<ReportFileOptions> SelectedReportFileOptions
        {
            get => m_oExerciseAna.LatentClassSettings.SelectedReportFileOptions;
            set => m_oExerciseAna.LatentClassSettings.SelectedReportFileOptions = value;
        }

        public override ObservableCollection<UtilityFileOptions> SelectedUtilityFileOptions
        {
            get => m_oExerciseAna.LatentClassSettings.SelectedUtilityFileOptions;
            set => m_oExerciseAna.LatentClassSettings.SelectedUtilityFileOptions = value;
        }

        public override ObservableCollection<MiscFileOptions> SelectedMiscFileOptions
        {
            get => m_oExerciseAna.LatentClassSettings.SelectedMiscFileOptions;
            set => m_oExerciseAna.LatentClassSettings.SelectedMiscFileOptions = value;
        }
        
        #region Latent Class Build Stuff

        // Generates a latent class build file and returns false if a prior step of the analysis has to be rerun.
        private bool MakeLatentClassBuildFile(List<IQuestion> oConjointTasks, CbcDesignFile oDesignFile)
        {
            // MakeBuildFile writes the build file with effects coding and the compiled settings
            // block, and returns its summary text through strSummaryMessages.
            string strSummaryMessages;
            int iNumConjointChoiceTasks;

            // The settings block is compiled at this call, so it carries the temp build file path
            // chosen in ComputeClicked.
            if (!MakeBuildFile(EAnalysisSettings.Enum.CBC_LATENTCLASS, oConjointTasks, 
                oDesignFile, m_oExerciseAna.LatentClassSettings.BestWorstTaskType, m_oExerciseAna.LatentClassSettings.EstimateNone, 
                m_strBuildFile, CompileEngineSettings(), VariableCodingMethod.VarCode_Effects, false, 
                m_oExerciseAna.LatentClassSettings.TaskWeight, "Latent Class",
                out strSummaryMessages, out iNumConjointChoiceTasks))
            {
                return false;
            }

            // The summary goes into the log before estimation, so it comes before any text the
            // engine appends.
            m_oReportLog.Append(strSummaryMessages);

            return true;
        }

        /// <summary>
        /// Runs the estimation inside a modal progress dialog, which blocks until the action ends.
        /// Any exception, including one from the engine, propagates to the caller so the user sees
        /// the error.
        /// </summary>
        private bool Estimate()
        {
            // Set from inside the action the progress form runs; it stays false unless
            // RunEstimation returns true.
            bool bSuccess = false;

            try
            {
                // A new, unlocked engine for each run replaces any engine left from an earlier
                // run.
                m_oEngine = GetEstimationEngine();

                m_oReporter.SendMessage("Estimating...");
                // The action runs with STA apartment state and a cancel button; the engine's
                // cancel checks reach this form through CheckCancel.
                m_oProgressForm = new TextProgressForm
                {
                    RunMode = ApartmentState.STA,
                    ProgressBarStyle = ProgressBarStyle.Continuous,
                    CancelEnable = true,
                    Action = new Action(() =>
                    {
                        m_oProgressForm.SendMessage("Estimating Latent Class Utilities");
                        // The result leaves the lambda through the captured local, which is read
                        // after ShowDialog returns.
                        bSuccess = RunEstimation();
                        return;
                    })
                };

                // Blocks until the action finishes; the analysis window owns the form.
                m_oProgressForm.ShowDialog(m_oWindow.GetWin32Window());
            }
            catch
            {
                throw;
            }
            
            return bSuccess;
        }

        /// <summary>
        /// Runs the engine on the build file, then writes only the export files whose options are
        /// selected. Returns false only when the engine's Estimate does; exceptions from the
        /// writers propagate.
        /// </summary>
        private bool RunEstimation()
        {
            // This object is passed twice, as the progress sink and as the report grid, so during
            // this call the engine fills the spreadsheet through the ILClassGrid methods and the
            // log through AppendLog.
            if (!m_oEngine.Estimate(m_strBuildFile, this, this))
            {
                return false;
            }

            // Only Traditional and Dual Response map to an engine None option. With EstimateNone
            // off, or with any other None setting, the exports treat None as absent.
            var enumNone = ChoiceTaskNoneOption.NoneOption_None;
            if (m_oExerciseAna.LatentClassSettings.EstimateNone)
            {
                switch (m_oExercise.NoneOptionSettings.NoneOption)
                {
                    case ENoneAlternative.Enum.TRADITIONAL:
                        enumNone = ChoiceTaskNoneOption.NoneOption_Traditional;
                        break;
                    case ENoneAlternative.Enum.DUAL_RESPONSE:
                        enumNone = ChoiceTaskNoneOption.NoneOption_DualResponse;
                        break;
                }
            }

            // One timestamped stem shared by every export of this run; suffixes are appended
            // directly, as in stem + "Solutions.csv" or stem + ".lcu".
            var strFilebaseWithTimestamp = Path.Combine(m_strOutputFolder, m_strRunName.AppendTimestamp(DateTime.Now));
            
            if (WriteSolutionsFile)
            {
                // The status fractions 0.93 to 0.99 move the bar to 93–99 percent as each export
                // starts.
                SetStatus("Saving solutions file", 0.93);
                // The CSV writers use the current culture for the list separator and for number
                // formatting.
                WriteCsv(strFilebaseWithTimestamp + "Solutions.csv", enumNone, (ILClassResults) m_oEngine, CultureInfo.CurrentCulture);
            }
            if (WriteSegmentMembershipsFile)
            {
                SetStatus("Saving segment membership file", 0.94);
                WriteSegments(strFilebaseWithTimestamp + "Segment membership.csv", (ILClassResults)m_oEngine, CultureInfo.CurrentCulture);
            }
            if (WriteIndividualUtilityFiles)
            {
                SetStatus("Saving individual utility files", 0.95);
                WriteIndividualUtilities(strFilebaseWithTimestamp, enumNone, true, (ILClassResults)m_oEngine, CultureInfo.CurrentCulture);
            }
            if (WriteLcuFile)
            {
                SetStatus("Saving lcu file", 0.96);
                WriteLcu(strFilebaseWithTimestamp + ".lcu", enumNone, (ILClassResults)m_oEngine);
            }
            if (WriteIdFile)
            {
                SetStatus("Saving id file", 0.97);
                WriteId(strFilebaseWithTimestamp + ".id", (ILClassResults)m_oEngine);
            }
            if (WritePxxFiles)
            {
                SetStatus("Saving pxx file", 0.98);
                WritePxx(strFilebaseWithTimestamp, (ILClassResults)m_oEngine);
            }
            if (WriteLogFile)
            {
                SetStatus("Saving log file", 0.99);
                // Log newlines are converted to Windows line endings, and the text is written as
                // UTF-8.
                File.WriteAllText(strFilebaseWithTimestamp + ".log", m_oReportLog.ToString().Replace("\n", "\r\n"), Encoding.UTF8);
            }

            SetStatus("Finished", 1);

            return true;
        }

        /// <summary>
        /// Creates the engine and unlocks it in steps. The engine checks a client A key, the
        /// resulting key is verified, and then the engine checks a client B key. A failure at any
        /// of these steps throws the same exception, so the method never returns an engine whose
        /// unlock failed.
        /// </summary>
        private static CoLClassEngineLib.ILClassEngine GetEstimationEngine()
        {
            var oEngine = new CoLClassEngineLib.LClassEngineClass();

            BRASATEC.Application.Licensing.UnlockModule oUnlockModule =
                LighthouseUnlockModule.CreateCOM(LighthouseUnlockModule.UnlockType.CBC_LATENT_CLASS);
            var oUnlock = (oEngine as IUnlockModule);
            int[] aiKey = null;

            // The same array is passed by reference through each step, so whatever UnlockA leaves
            // in it is what VerifyServerUnlockAKey checks.
            oUnlockModule.GenerateClientUnlockAKey(ref aiKey);
            if (oUnlock.UnlockA(ref aiKey))
            {
                if (oUnlockModule.VerifyServerUnlockAKey(aiKey))
                {
                    oUnlockModule.GenerateClientUnlockBKey(ref aiKey);
                    if (!oUnlock.UnlockB(ref aiKey))
                    {
                        throw new Exception("The engine module could not be unlocked.  Please make sure the module is the correct version.");
                    }
                }
                else
                {
                    throw new Exception("The engine module could not be unlocked.  Please make sure the module is the correct version.");
                }
            }
            else
            {
                throw new Exception("The engine module could not be unlocked.  Please make sure the module is the correct version.");
            }

            return oEngine;
        }
        
        /// <summary>
        /// Serializes the engine settings into a byte buffer in a fixed order: identifiers and file
        /// names, group range, iteration limits, None flag, task weight, constraints, then report
        /// flags and seed. The order of writes is the layout, so adding or moving a field shifts
        /// every field after it.
        /// </summary>
        private byte[] CompileEngineSettings()
        {
            var oMemoryFile = new MemoryFile();

            oMemoryFile.Write(aBFileIDnum);
            oMemoryFile.Write(iENGINE_REVISION);
            // A title that names the build file, then the build file path with its extension
            // removed.
            oMemoryFile.Write($"Estimate - {m_strBuildFile}");
            oMemoryFile.Write(Path.ChangeExtension(m_strBuildFile, null));

            // Without the license the range is capped at a minimum of 1 and a maximum of at most
            // 3. For example, a MaxGroups of 5 is written as 1 and 3, while a MaxGroups of 2 is
            // written as 1 and 2.
            if (LicenseManager.IsCbcLcLicensed)
            {
                oMemoryFile.Write(m_oExerciseAna.LatentClassSettings.MinGroups);
                oMemoryFile.Write(m_oExerciseAna.LatentClassSettings.MaxGroups);
            }
            else
            {
                oMemoryFile.Write(1);
                oMemoryFile.Write(Math.Min(m_oExerciseAna.LatentClassSettings.MaxGroups, 3));
            }

            oMemoryFile.Write(m_oExerciseAna.LatentClassSettings.NumReplications);
            oMemoryFile.Write(m_oExerciseAna.LatentClassSettings.MaxIterations);
            oMemoryFile.Write(m_oExerciseAna.LatentClassSettings.ConvergenceLimit);

            oMemoryFile.Write(m_oExerciseAna.LatentClassSettings.EstimateNone);

            // Task weight applies only to constant-sum responses; every other response type writes
            // 1.
            oMemoryFile.Write(m_oExercise.ResponseType == ECbcResponseType.Enum.CONSTANT_SUM ? 
                m_oExerciseAna.LatentClassSettings.TaskWeight : 1);

            // Constraints are written only when they are enabled and there is at least one;
            // otherwise a single Int16 zero is written as the count.
            if (m_oExerciseAna.Constraints.Enabled && m_oExerciseAna.Constraints.ConstraintCount > 0)
            {
                // The count and every constraint field are written as Int16, so Convert.ToInt16
                // throws OverflowException for values above 32767.
                oMemoryFile.Write(Convert.ToInt16(m_oExerciseAna.Constraints.ConstraintCount));
                for (var nCount = 0; nCount < m_oExerciseAna.Constraints.ConstraintCount; nCount++)
                {
                    // Each constraint starts with its type tag, followed by fields for that type.
                    // Level writes the attribute and two level indexes, Linear writes the
                    // attribute and comparator, and TwoLinear writes the first attribute,
                    // comparator and second attribute. Any other type writes only its tag.
                    oMemoryFile.Write(m_oExerciseAna.Constraints.GetConstraintType(nCount).ToInt16());
                    switch (m_oExerciseAna.Constraints.GetConstraintType(nCount))
                    {
                        case ConstraintType.Level:
                        {
                            var attributeIndex = 0;
                            var firstLevelIndex = 0;
                            var secondLevelIndex = 0;
                            m_oExerciseAna.Constraints.GetLevelConstraint(nCount, ref attributeIndex, ref firstLevelIndex, ref secondLevelIndex);
                            oMemoryFile.Write(Convert.ToInt16(attributeIndex));
                            oMemoryFile.Write(Convert.ToInt16(firstLevelIndex));
                            oMemoryFile.Write(Convert.ToInt16(secondLevelIndex));
                            continue;
                        }
                        case ConstraintType.Linear:
                        {
                            var attributeIndex = 0;
                            var comparator = ConstraintComparator.GreaterThan;
                            m_oExerciseAna.Constraints.GetLinearZeroConstraint(nCount, ref attributeIndex, ref comparator);
                            oMemoryFile.Write(Convert.ToInt16(attributeIndex));
                            oMemoryFile.Write(Convert.ToInt16(comparator));
                            continue;
                        }
                        case ConstraintType.TwoLinear:
                        {
                            var firstAttributeIndex = 0;
                            var secondAttributeIndex = 0;
                            var comparator = ConstraintComparator.GreaterThan;
                            m_oExerciseAna.Constraints.GetTwoLinearsConstraint(nCount, ref firstAttributeIndex, ref comparator,
                                ref secondAttributeIndex);
                            oMemoryFile.Write(Convert.ToInt16(firstAttributeIndex));
                            oMemoryFile.Write(Convert.ToInt16(comparator));
                            oMemoryFile.Write(Convert.ToInt16(secondAttributeIndex));
                            continue;
                        }
                    }
                }
            }
            else
            {
                oMemoryFile.Write(Convert.ToInt16(0));
            }

            // The flags and the random seed close the block in this order.
            oMemoryFile.Write(m_oExerciseAna.LatentClassSettings.UseScaleConstraints);
            oMemoryFile.Write(m_oExerciseAna.LatentClassSettings.ReportStandardErrors);
            oMemoryFile.Write(m_oExerciseAna.LatentClassSettings.TabulateSolutions);
            oMemoryFile.Write(m_oExerciseAna.LatentClassSettings.DisplayRescaledUtils);
            oMemoryFile.Write(m_oExerciseAna.LatentClassSettings.RandomSeed);

            return oMemoryFile.BufferContents;
        }

        /// <summary>
        /// Writes the solutions CSV: one header line of variable labels, then one row per group of
        /// every solution. Each row holds the group count, the group number, the group size in
        /// respondents and that group's utilities.
        /// </summary>
        private void WriteCsv(string strFile, ChoiceTaskNoneOption enumNone, ILClassResults results, CultureInfo locale)
        {
            // The culture's list separator divides fields; labels have quotes and that separator
            // replaced by underscores so they cannot break fields.
            string cs = locale.TextInfo.ListSeparator;

            var minGroupMembership = 0;
            var maxGroupMembership = 0;
            results.GetNumGroups(ref minGroupMembership, ref maxGroupMembership);
            int numRespondents = results.GetNumRespondents();

            var oAttributeModel = m_oExerciseAna.AttributeInfo;

            using (var oStream = new StreamWriter(strFile, false, Encoding.UTF8))
            {
                // Every field after the first is written as the separator plus a space, so values
                // carry a leading space.
                oStream.Write("Number of Groups{0} Group{0} Group Membership", cs);
                int numAttributes = oAttributeModel.AttributeCount;
                int[] numLevels = new int[numAttributes];
                for (var i = 0; i < numAttributes; i++)
                {
                    numLevels[i] = oAttributeModel.GetAttributeLevelCount(i);
                }
                // Interactions are stored as pairs: entries 2i and 2i+1 hold the two attribute
                // indexes of interaction i.
                int[] interactionsArray = new int[oAttributeModel.InteractionCount * 2];
                for (var i = 0; i < oAttributeModel.InteractionCount; i++)
                {
                    oAttributeModel.GetInteraction(i, ref interactionsArray[i * 2], ref interactionsArray[i * 2 + 1]);
                }

                // Header columns follow the variable order. Effects-coded attributes give one
                // column per level, linear and ordinal attributes give one column, and calibrated,
                // dummy and custom attributes give none.
                for (var i = 0; i < numAttributes; i++)
                {
                    AttributeCodingMethod oCodingMethod = oAttributeModel.GetAttributeCodingMethod(i);
                    switch (oCodingMethod)
                    {
                        case AttributeCodingMethod.VarCode_Calibrate:
                        case AttributeCodingMethod.VarCode_Dummy:
                        case AttributeCodingMethod.VarCode_Custom:
                            continue;
                        case AttributeCodingMethod.VarCode_Effects:
                            for (var j = 0; j < numLevels[i]; j++)
                            {
                                var csvLabel = oAttributeModel.GetAttributeLevelLabel(i, j);
                                oStream.Write("{0} {1}", cs, csvLabel.Replace('\"', '_').Replace(cs, "_"));
                            }
                            continue;
                        case AttributeCodingMethod.VarCode_Linear:
                        case AttributeCodingMethod.VarCode_Ordinal:
                            var label = oAttributeModel.GetAttributeLabel(i);
                            oStream.Write("{0} {1}", cs, label.Replace('\"', '_').Replace(cs, "_"));
                            continue;
                    }
                }
                // Each interaction adds one column per pair of labels from its two attributes,
                // with each label cut to 10 characters. For example, 3 levels crossed with 4
                // levels add 12 columns, and 'Premium brand' x 'Low price' becomes 'Premium br x
                // Low price'.
                for (var i = 0; i < oAttributeModel.InteractionCount; i++)
                {
                    var labels1 = new List<string>();
                    var oMethod1 = oAttributeModel.GetAttributeCodingMethod(interactionsArray[i * 2]);
                    switch (oMethod1)
                    {
                        case AttributeCodingMethod.VarCode_Effects:
                            for (var j = 0; j < numLevels[interactionsArray[i * 2]]; j++)
                            {
                                labels1.Add(oAttributeModel.GetAttributeLevelLabel(interactionsArray[i * 2], j));
                            }
                            break;
                        case AttributeCodingMethod.VarCode_Linear:
                        case AttributeCodingMethod.VarCode_Ordinal:
                            labels1.Add(oAttributeModel.GetAttributeLabel(interactionsArray[i * 2]));
                            break;
                        case AttributeCodingMethod.VarCode_Calibrate:
                        case AttributeCodingMethod.VarCode_Dummy:
                        case AttributeCodingMethod.VarCode_Custom:
                            break;
                    }

                    var labels2 = new List<string>();
                    var oMethod2 = oAttributeModel.GetAttributeCodingMethod(interactionsArray[i * 2 + 1]);
                    switch (oMethod2)
                    {
                        case AttributeCodingMethod.VarCode_Effects:
                            for (var j = 0; j < numLevels[interactionsArray[i * 2 + 1]]; j++)
                            {
                                labels2.Add(oAttributeModel.GetAttributeLevelLabel(interactionsArray[i * 2 + 1], j));
                            }
                            break;
                        case AttributeCodingMethod.VarCode_Linear:
                        case AttributeCodingMethod.VarCode_Ordinal:
                            labels2.Add(oAttributeModel.GetAttributeLabel(interactionsArray[i * 2 + 1]));
                            break;
                        case AttributeCodingMethod.VarCode_Calibrate:
                        case AttributeCodingMethod.VarCode_Dummy:
                        case AttributeCodingMethod.VarCode_Custom:
                            break;
                    }

                    foreach (var label1 in labels1)
                    {
                        foreach (var label2 in labels2)
                        {
                            var sCvsLabel = label1.Substring(0, Math.Min(label1.Length, 10)) + " x " +
                                            label2.Substring(0, Math.Min(label2.Length, 10));
                            oStream.Write("{0} {1}", cs, sCvsLabel.Replace('\"', '_').Replace(cs, "_"));
                        }
                    }
                }
                // NONE is added only when the engine was given a None option and EstimateNone is
                // on.
                if (enumNone != ChoiceTaskNoneOption.NoneOption_None && (bool)m_oExerciseAna.LatentClassSettings.EstimateNone)
                {
                    oStream.Write($"{cs} NONE");
                }
                oStream.WriteLine();

                for (var i = minGroupMembership; i <= maxGroupMembership; i++)
                {
                    int sizeArray = 0;
                    double[] utilities = null;
                    double[] proportions = null;
                    double[] importances = null;

                    // The last array receives the segment sizes; its first i entries are the group
                    // shares of this solution.
                    results.GetSolution(i, ref sizeArray, ref utilities, ref importances,
                        ref proportions);
                    // Turns the shares into respondent counts in place; for example, 0.25 of 400
                    // respondents becomes 100.
                    for (var j = 0; j < i; j++)
                    {
                        proportions[j] *= numRespondents;
                    }

                    // k runs through the flat utilities across all groups of this solution,
                    // sizeArray values per group.
                    var k = 0;
                    for (var j = 0; j < i; j++)
                    {
                        oStream.Write($"{i}{cs} {j + 1}{cs} {proportions[j].ToString(locale)}");
                        for (var l = 0; l < sizeArray; l++)
                        {
                            oStream.Write($"{cs} {utilities[k].ToString(locale)}");
                            k++;
                        }
                        oStream.WriteLine();
                    }
                }
            }
        }

        /// <summary>
        /// Writes one row per respondent with its ID, its weight, the most likely group for each
        /// solution, and then every membership probability of every solution in the engine's order.
        /// </summary>
        private void WriteSegments(string strFile, ILClassResults results, CultureInfo locale)
        {
            string cs = locale.TextInfo.ListSeparator;

            var minGroupMembership = 0;
            var maxGroupMembership = 0;
            results.GetNumGroups(ref minGroupMembership, ref maxGroupMembership);
            int numRespondents = results.GetNumRespondents();

            using (var oStream = new StreamWriter(strFile, false, Encoding.UTF8))
            {
                oStream.Write("Respondent{0} Respondent Weight", cs);
                // The header has one membership column per solution, then one 'Group j/i' column
                // per group of each solution; for example, solutions 2 to 3 give 2 membership
                // columns and 5 probability columns.
                for (var i = minGroupMembership; i <= maxGroupMembership; i++)
                {
                    oStream.Write("{1} {0} Group Membership", i, cs);
                }
                var numProbabilities = 0;
                for (var i = minGroupMembership; i <= maxGroupMembership; i++)
                {
                    for (var j = 1; j <= i; j++)
                    {
                        oStream.Write("{2} Group {0}/{1}", j, i, cs);
                        numProbabilities++;
                    }
                }
                oStream.WriteLine();

                for (var i = 0; i < numRespondents; i++)
                {
                    string sID = "";
                    double dWeight = 0;
                    double[] probabilities = null;

                    results.GetNextRespondent(i, ref sID, ref dWeight, ref probabilities);
                    oStream.Write($"{sID}{cs} {dWeight.ToString(locale)}");

                    // The most likely 1-based group per solution, in the same order as the
                    // membership header columns.
                    var clusterNumbers = GetGroupMembership(minGroupMembership, maxGroupMembership, probabilities);
                    foreach (var number in clusterNumbers)
                    {
                        oStream.Write($"{cs} {number}");
                    }

                    // Written in the order stored, which matches the 'Group j/i' header because
                    // both run solution by solution and then group by group.
                    foreach (var d in probabilities)
                    {
                        oStream.Write($"{cs} {d.ToString(locale)}");
                    }

                    oStream.WriteLine();
                }
            }
        }

        /// <summary>
        /// Writes one CSV per solution, named with its group count, holding each respondent's
        /// probability-weighted utilities; afterwards it can write one layout file for all of them.
        /// </summary>
        private void WriteIndividualUtilities(string strBaseFileName, ChoiceTaskNoneOption enumNone, bool bWriteLayFile, ILClassResults results, CultureInfo locale)
        {
            var minGroupMembership = 0;
            var maxGroupMembership = 0;
            results.GetNumGroups(ref minGroupMembership, ref maxGroupMembership);
            int numRespondents = results.GetNumRespondents();

            int probOffset = 0;

            for (var groupMembership = minGroupMembership; groupMembership <= maxGroupMembership; groupMembership++)
            {
                var iNumVariables = 0;
                double[] pdUtil = null;
                double[] pdSS = null;
                double[] pdImp = null;

                results.GetSolution(groupMembership, ref iNumVariables, ref pdUtil, ref pdImp, ref pdSS);

                // Unpacks the utilities group by group, the same way RecordsFromILClassResults
                // does.
                var adUtilities = new double[groupMembership, iNumVariables];
                int pdUtilIndex = 0;
                for (int levelIndex = 0; levelIndex < groupMembership; levelIndex++)
                {
                    for (int numVariable = 0; numVariable < iNumVariables; numVariable++)
                    {
                        adUtilities[levelIndex, numVariable] = pdUtil[pdUtilIndex++];
                    }
                }

                // For example, the 3-group solution goes to the stem plus ' 3 Groups individual
                // utilities.csv'.
                using (var oStream = new StreamWriter(strBaseFileName + $" {groupMembership} Groups individual utilities.csv", false, Encoding.UTF8))
                {
                    var labels = new List<string> {"Respondent"};
                    // Header labels come from EffectsCodingHelpers and include None when
                    // EstimateNone is on; the value count per row comes from the engine's variable
                    // count.
                    labels.AddRange(EffectsCodingHelpers.GetExpandedVariableLabels(m_oExerciseAna.AttributeInfo, m_oExerciseAna.LatentClassSettings.EstimateNone, false));
                    oStream.WriteLine(CSVFile.FormatLine(labels, locale));

                    for (var i = 0; i < numRespondents; i++)
                    {
                        string sID = "";
                        double dWeight = 0;
                        double[] probabilities = null;

                        results.GetNextRespondent(i, ref sID, ref dWeight, ref probabilities);
                        var utilities = new double[iNumVariables];
                        
                        for (int numVariables = 0; numVariables < iNumVariables; numVariables++)
                        {
                            for (int numLevels = 0; numLevels < groupMembership; numLevels++)
                            {
                                // Each variable's value is the sum over groups of the group
                                // utility times this respondent's probability for that group, read
                                // from the current solution's block.
                                utilities[numVariables] +=
                                    adUtilities[numLevels, numVariables] * probabilities[probOffset + numLevels];
                            }
                        }

                        var lineValues = new List<string> {sID};
                        lineValues.AddRange(utilities.Select(u => u.ToString(locale)));
                        oStream.WriteLine(CSVFile.FormatLine(lineValues, locale));
                    }
                }

                // The next solution reads each respondent's probability array again, starting at
                // the shifted offset.
                probOffset += groupMembership;
            }

            // The layout file includes None only when EstimateNone is on and the engine was given
            // a None option.
            if (bWriteLayFile)
            {
                OnlineSimulatorLayoutFile.Create(
                    strBaseFileName + " Utility layout.labels",
                    "Latent Class",
                    Path.GetFileNameWithoutExtension(m_oExercise.Name),
                    "Respondent",
                    null,
                    null,
                    m_oExerciseAna.AttributeInfo,
                    m_oExerciseAna.LatentClassSettings.EstimateNone && enumNone != ChoiceTaskNoneOption.NoneOption_None);
            }
        }

        /// <summary>
        /// Writes the legacy .lcu utility file. Its header describes the attributes, their coding,
        /// the interactions and the variable labels; then comes one group block per solution, with
        /// group sizes in respondents and the flat utilities.
        /// </summary>
        private void WriteLcu(string strFile, ChoiceTaskNoneOption enumNone, ILClassResults results)
        {
            var minGroupMembership = 0;
            var maxGroupMembership = 0;
            results.GetNumGroups(ref minGroupMembership, ref maxGroupMembership);
            int numRespondents = results.GetNumRespondents();

            IUtilityFile utilityFile = new CoUtilityFileClass();
            // Uses ASCII encoding with DOS line feeds, while the id and pxx files use UTF-8.
            utilityFile.CreateNew(strFile, ENUM_LEGACY_FILE_ENCODING.ENUM_LEGACY_FILE_ENCODING_ASCII, ENUM_LEGACY_FILE_LINEFEED.ENUM_LEGACY_FILE_LINEFEED_DOS);

            var oAttributeModel = m_oExerciseAna.AttributeInfo;
            int iNumAttributes = oAttributeModel.AttributeCount;
            int[] iNumLevels = new int[iNumAttributes];
            ENUM_LEGACY_FILE_ATT_CODING[] attrCoding = new ENUM_LEGACY_FILE_ATT_CODING[iNumAttributes];

            // Counts variables while recording each attribute's legacy coding: effects adds its
            // level count, linear and ordinal add one, and calibrated adds none. Calibrate breaks
            // out of the switch to reach the CALIBRATED assignment below; any other method
            // continues and keeps the array's default coding.
            int iNumVariables = 0;
            for (var i = 0; i < iNumAttributes; i++)
            {
                iNumLevels[i] = oAttributeModel.GetAttributeLevelCount(i);
                switch (oAttributeModel.GetAttributeCodingMethod(i))
                {
                    case AttributeCodingMethod.VarCode_Effects:
                        attrCoding[i] = ENUM_LEGACY_FILE_ATT_CODING.ENUM_LEGACY_FILE_ATT_CODING_EFFECT;
                        iNumVariables += iNumLevels[i];
                        continue;
                    case AttributeCodingMethod.VarCode_Linear:
                        attrCoding[i] = ENUM_LEGACY_FILE_ATT_CODING.ENUM_LEGACY_FILE_ATT_CODING_CARDINAL;
                        iNumVariables++;
                        continue;
                    case AttributeCodingMethod.VarCode_Ordinal:
                        attrCoding[i] = ENUM_LEGACY_FILE_ATT_CODING.ENUM_LEGACY_FILE_ATT_CODING_ORDINAL;
                        iNumVariables++;
                        continue;
                    case AttributeCodingMethod.VarCode_Calibrate:
                        break;
                    default:
                        continue;
                }
                attrCoding[i] = ENUM_LEGACY_FILE_ATT_CODING.ENUM_LEGACY_FILE_ATT_CODING_CALIBRATED;
            }
            int[] aiInteractions = new int[oAttributeModel.InteractionCount * 2];
            for (var i = 0; i < oAttributeModel.InteractionCount; i++)
            {
                oAttributeModel.GetInteraction(i, ref aiInteractions[i * 2], ref aiInteractions[i * 2 + 1]);
                // An interaction adds levels1 × levels2 variables, counting a linear or ordinal
                // side as 1 and any other first side as 0. For example, 3 effects levels by a
                // linear attribute add 3. When the second side is calibrated or custom, the loop
                // continues at once and adds nothing.
                int diff1 = 0;
                switch (oAttributeModel.GetAttributeCodingMethod(aiInteractions[i * 2]))
                {
                    case AttributeCodingMethod.VarCode_Effects:
                        diff1 = iNumLevels[aiInteractions[i * 2]];
                        break;
                    case AttributeCodingMethod.VarCode_Linear:
                    case AttributeCodingMethod.VarCode_Ordinal:
                        diff1 = 1;
                        break;
                }
                int diff2 = 0;
                switch (oAttributeModel.GetAttributeCodingMethod(aiInteractions[i * 2 + 1]))
                {
                    case AttributeCodingMethod.VarCode_Effects:
                        diff2 = iNumLevels[aiInteractions[i * 2 + 1]];
                        break;
                    case AttributeCodingMethod.VarCode_Linear:
                    case AttributeCodingMethod.VarCode_Ordinal:
                        diff2 = 1;
                        break;
                    case AttributeCodingMethod.VarCode_Calibrate:
                    case AttributeCodingMethod.VarCode_Custom:
                        continue;
                }
                iNumVariables += diff1 * diff2;
            }
            // Labels are filled in the same order as the count above: attribute variables first,
            // then interaction pairs with both sides cut to 10 characters.
            int iIndex = 0;
            var psVariableLabels = new string[iNumVariables];
            for (var i = 0; i < iNumAttributes; i++)
            {
                switch (oAttributeModel.GetAttributeCodingMethod(i))
                {
                    case AttributeCodingMethod.VarCode_Calibrate:
                    case AttributeCodingMethod.VarCode_Custom:
                        break;
                    case AttributeCodingMethod.VarCode_Effects:
                        for (var j = 0; j < iNumLevels[i]; j++)
                        {
                            psVariableLabels[iIndex] = oAttributeModel.GetAttributeLevelLabel(i, j);
                            iIndex++;
                        }
                        break;
                    case AttributeCodingMethod.VarCode_Linear:
                    case AttributeCodingMethod.VarCode_Ordinal:
                        psVariableLabels[iIndex] = oAttributeModel.GetAttributeLabel(i);
                        iIndex++;
                        break;
                }
            }
            for (var i = 0; i < oAttributeModel.InteractionCount; i++)
            {
                var labels1 = new List<string>();
                var oMethod1 = oAttributeModel.GetAttributeCodingMethod(aiInteractions[i * 2]);
                switch (oMethod1)
                {
                    case AttributeCodingMethod.VarCode_Effects:
                        for (var j = 0; j < iNumLevels[aiInteractions[i * 2]]; j++)
                        {
                            labels1.Add(oAttributeModel.GetAttributeLevelLabel(aiInteractions[i * 2], j));
                        }
                        break;
                    case AttributeCodingMethod.VarCode_Linear:
                    case AttributeCodingMethod.VarCode_Ordinal:
                        labels1.Add(oAttributeModel.GetAttributeLabel(aiInteractions[i * 2]));
                        break;
                    case AttributeCodingMethod.VarCode_Calibrate:
                    case AttributeCodingMethod.VarCode_Dummy:
                    case AttributeCodingMethod.VarCode_Custom:
                        break;
                }

                var labels2 = new List<string>();
                var oMethod2 = oAttributeModel.GetAttributeCodingMethod(aiInteractions[i * 2 + 1]);
                switch (oMethod2)
                {
                    case AttributeCodingMethod.VarCode_Effects:
                        for (var j = 0; j < iNumLevels[aiInteractions[i * 2 + 1]]; j++)
                        {
                            labels2.Add(oAttributeModel.GetAttributeLevelLabel(aiInteractions[i * 2 + 1], j));
                        }
                        break;
                    case AttributeCodingMethod.VarCode_Linear:
                    case AttributeCodingMethod.VarCode_Ordinal:
                        labels2.Add(oAttributeModel.GetAttributeLabel(aiInteractions[i * 2 + 1]));
                        break;
                    case AttributeCodingMethod.VarCode_Calibrate:
                    case AttributeCodingMethod.VarCode_Dummy:
                    case AttributeCodingMethod.VarCode_Custom:
                        break;
                }

                foreach (var label1 in labels1)
                {
                    foreach (var label2 in labels2)
                    {
                        psVariableLabels[iIndex] = label1.Substring(0, Math.Min(label1.Length, 10)) + " x " +
                                              label2.Substring(0, Math.Min(label2.Length, 10));
                        iIndex++;
                    }
                }
            }
            // The None variable is counted after the label array was sized, so the array holds
            // labels for attribute and interaction variables only.
            if (enumNone != ChoiceTaskNoneOption.NoneOption_None && (bool)m_oExerciseAna.LatentClassSettings.EstimateNone)
            {
                iNumVariables++;
            }
            // The None flag passed here uses the same condition as above, and the minimum and
            // maximum group counts are recorded in the header.
            utilityFile.WriteHeader(iNumAttributes, ref iNumLevels, ref attrCoding, ref aiInteractions, ref psVariableLabels, (enumNone != ChoiceTaskNoneOption.NoneOption_None && (bool)m_oExerciseAna.LatentClassSettings.EstimateNone), minGroupMembership, maxGroupMembership);
            for (var groupMembership = minGroupMembership; groupMembership <= maxGroupMembership; groupMembership++)
            {
                int iNumSizeVariables = 0;
                double[] utilities = null;
                double[] ssVector = null;
                double[] importances = null;

                results.GetSolution(groupMembership, ref iNumSizeVariables, ref utilities, ref importances, ref ssVector);
                // Group shares become respondent counts before writing, as in the solutions CSV.
                for (var j = 0; j < groupMembership; j++)
                {
                    ssVector[j] *= numRespondents;
                }
                utilityFile.AddGroup(groupMembership, ref ssVector, ref utilities);
            }
            utilityFile.Close();
        }

        /// <summary>
        /// Writes the .id file. For each respondent it records the 1-based position i + 1 as the
        /// respondent number, together with the weight and the most likely group for every
        /// solution; the engine's ID string is not written.
        /// </summary>
        private void WriteId(string strFile, ILClassResults results)
        {
            var minGroupMembership = 0;
            var maxGroupMembership = 0;
            results.GetNumGroups(ref minGroupMembership, ref maxGroupMembership);
            int numRespondents = results.GetNumRespondents();

            IIdFile idFile = new CoIdFileClass();
            idFile.CreateNew(strFile, ENUM_LEGACY_FILE_ENCODING.ENUM_LEGACY_FILE_ENCODING_UTF8, ENUM_LEGACY_FILE_LINEFEED.ENUM_LEGACY_FILE_LINEFEED_DOS);
            for (var i = 0; i < numRespondents; i++)
            {
                string sID = "";
                double dWeight = 0;
                double[] probabilities = null;

                results.GetNextRespondent(i, ref sID, ref dWeight, ref probabilities);
                var clusterNumbers = GetGroupMembership(minGroupMembership, maxGroupMembership, probabilities);
                idFile.AddRespondent(i + 1, dWeight, ref clusterNumbers);
            }
            idFile.Close();
        }

        /// <summary>
        /// Writes one .pNN file per solution, where NN is the group count padded to two digits (for
        /// example .p02 to .p05 for 2 to 5 groups). Each file holds every respondent's membership
        /// probabilities for that solution.
        /// </summary>
        private void WritePxx(string strBaseFile, ILClassResults results)
        {
            var minGroupMembership = 0;
            var maxGroupMembership = 0;
            results.GetNumGroups(ref minGroupMembership, ref maxGroupMembership);
            int numRespondents = results.GetNumRespondents();
            // One file per group count in the range, both ends included.
            var pxxFiles = new IPxxFile[maxGroupMembership - minGroupMembership + 1];

            for (var i = 0; i < pxxFiles.Length; i++)
            {
                pxxFiles[i] = new CoPxxFileClass();
                pxxFiles[i].CreateNew((strBaseFile + ".p" + (i + minGroupMembership).ToString().PadLeft(2, '0')), ENUM_LEGACY_FILE_ENCODING.ENUM_LEGACY_FILE_ENCODING_UTF8, ENUM_LEGACY_FILE_LINEFEED.ENUM_LEGACY_FILE_LINEFEED_DOS);
            }

            for (var i = 0; i < numRespondents; i++)
            {
                string sID = "";
                double dWeight = 0;
                double[] probabilities = null;

                results.GetNextRespondent(i, ref sID, ref dWeight, ref probabilities);

                // iProbIndex walks the respondent's whole probability array once, handing j values
                // to the file for j groups.
                var iProbIndex = 0;
                for (var j = minGroupMembership; j <= maxGroupMembership; j++)
                {
                    var dProbs = new double[j];
                    for (var k = 0; k < j; k++)
                    {
                        dProbs[k] = probabilities[iProbIndex];
                        iProbIndex++;
                    }
                    // IDs that parse as an int are written as the respondent number; any other ID
                    // is replaced by the 1-based position.
                    if (int.TryParse(sID, out var id))
                    {
                        pxxFiles[j - minGroupMembership].AddRespondent(id, ref dProbs);
                    }
                    else
                    {
                        pxxFiles[j - minGroupMembership].AddRespondent(i + 1, ref dProbs);
                    }
                }
            }

            // The files are closed only after all respondents are added, because each respondent
            // writes to every file.
            foreach (var file in pxxFiles)
            {
                file.Close();
            }
        }

        /// <summary>
        /// Returns, for each solution from iMinGroups to iMaxGroups, the 1-based group with the
        /// highest probability, reading the probabilities as consecutive blocks of i values. Ties
        /// keep the lower group because the comparison is strict. Example: groups 2 to 3 with
        /// probabilities [0.3, 0.7, 0.2, 0.5, 0.3] give [2, 2].
        /// </summary>
        private static int[] GetGroupMembership(int iMinGroups, int iMaxGroups, double[] adProbabilities)
        {
            var aiClusterMembership = new int[iMaxGroups - iMinGroups + 1];
            aiClusterMembership.Initialize(); // initialize to zero

            var arrayCount = 0;
            for (var i = iMinGroups; i <= iMaxGroups; i++)
            {
                // Each block starts with its first value as the maximum and group 1 as the answer;
                // the loop then checks that value again, and it cannot beat itself.
                var dMaxProb = adProbabilities[arrayCount];
                aiClusterMembership[i - iMinGroups] = 1;
                for (var j = 1; j <= i; j++)
                {
                    if (adProbabilities[arrayCount] > dMaxProb)
                    {
                        aiClusterMembership[i - iMinGroups] = j;
                        dMaxProb = adProbabilities[arrayCount];
                    }
                    arrayCount++;
                }
            }

            return aiClusterMembership;
        }
        #endregion

        #region ILClassProgress Members

        /// <summary>
        /// The engine calls this during estimation to poll the cancel button; it relies on the
        /// progress form created in Estimate.
        /// </summary>
        public bool CheckCancel()
        {
            return m_oProgressForm.CheckForCancel();
        }
        /// <summary>
        /// The progress form shown in Estimate handles showing and hiding, so these callbacks do
        /// nothing.
        /// </summary>
        public void HideProgress()
        {
        }

        public void ShowProgress(string bstrTitle)
        {
        }

        /// <summary>
        /// Progress arrives as a fraction and is sent as a whole percent; for example, 0.935 rounds
        /// to 94. Line breaks are removed so the message stays on one line.
        /// </summary>
        public void SetStatus(string bstrText, double dProgress)
        {
            m_oProgressForm.SendProgress(Convert.ToInt32(dProgress * 100));
            m_oProgressForm.SendMessage(bstrText.Replace("\n", ""));
        }

        /// <summary>
        /// Engine log text lands after the build summary and is written as the .log file when that
        /// option is selected.
        /// </summary>
        public void AppendLog(string bstrText)
        {
            m_oReportLog.Append(bstrText);
        }

        #endregion
        #region ILClassGrid Members

        /// <summary>
        /// Removes all sheets so the report starts empty, and turns off cell overflow until
        /// FinishedWriting turns it back on.
        /// </summary>
        public void BeginWriting()
		{
            _mOFpSpreadWrapper.Spread.AllowCellOverflow = false;
            _mOFpSpreadWrapper.Spread.Sheets.Clear();
		}

		/// <summary>
		/// Closes the previous sheet by applying its pending merges, widths and heights, then adds
		/// and activates a new sheet with one cell and the cursor at its origin. The pending layout
		/// has to be applied before the maps are cleared below, or it would be lost.
		/// </summary>
		public void AddTab(string bstrTitle)
		{
            // After BeginWriting there may be no active sheet, so the first tab has nothing to
            // close.
            if (_mOFpSpreadWrapper.Spread.ActiveSheet != null)
            {
                foreach (var row in m_oMergedRows)
                {
                    // Each merged row spans from column 0 across the sheet's final column count.
                    _mOFpSpreadWrapper.Spread.ActiveSheet.AddSpanCell(row, 0, 1, _mOFpSpreadWrapper.Spread.ActiveSheet.ColumnCount);
                }

                foreach (var col in m_oAutoWidthColumns.Keys)
                {
                    _mOFpSpreadWrapper.Spread.ActiveSheet.Columns[col].Width = (float)m_oAutoWidthColumns[col];
                }

                foreach (var row in m_oAutoHeightRows.Keys)
                {
                    _mOFpSpreadWrapper.Spread.ActiveSheet.Rows[row].Height = (float)m_oAutoHeightRows[row];
                }
            }

            var oSheet = new FarPoint.Win.Spread.SheetView
            {
                SheetName = bstrTitle,
                DefaultStyle =
                {
                    VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.Center
                },
                GrayAreaBackColor = System.Drawing.SystemColors.AppWorkspace,
                AutoUpdateNotes = false,
                AutoCalculation = false,
                Protect = false
            };

            _mOFpSpreadWrapper.Spread.Sheets.Add(oSheet);
            _mOFpSpreadWrapper.Spread.ActiveSheet = oSheet;

            // Each sheet starts at 1×1; Write and LineFeed grow it as cells are written.
            _mOFpSpreadWrapper.Spread.ActiveSheet.RowCount = 1;
            _mOFpSpreadWrapper.Spread.ActiveSheet.ColumnCount = 1;
            _mOFpSpreadWrapper.Spread.ActiveSheet.ActiveRowIndex = 0;
            _mOFpSpreadWrapper.Spread.ActiveSheet.ActiveColumnIndex = 0;

            m_oMergedRows.Clear();
            m_oAutoHeightRows.Clear();
            m_oAutoWidthColumns.Clear();
        }

        public void WriteString(string bstr, ENUM_STRING_ALIGNMENT alignment, ENUM_FONT_STYLE fstyle, ENUM_CELL_STYLE cstyle)
        {
            Write(bstr, alignment, fstyle, cstyle);
        }

        /// <summary>
        /// Formats the active cell as an integer with no thousands separator before writing the
        /// value.
        /// </summary>
        public void WriteInt32(int l, ENUM_STRING_ALIGNMENT alignment, ENUM_FONT_STYLE fstyle, ENUM_CELL_STYLE cstyle)
        {
            var oCell = _mOFpSpreadWrapper.Spread.ActiveSheet.ActiveCell;
            oCell.CellType = new FarPoint.Win.Spread.CellType.NumberCellType()
            {
                DecimalPlaces = 0,
                LeadingZero = FarPoint.Win.Spread.CellType.LeadingZero.Yes,
                Static = false,
                ReadOnly = false,
                EnableSubEditor = false,
                SpinButton = false,
                ShowSeparator = false
            };
            Write(l, alignment, fstyle, cstyle);
        }
		
        /// <summary>
        /// Uses a currency cell with no symbol to show five decimals, a fixed '.' separator and a
        /// leading minus, whatever the culture.
        /// </summary>
        public void WriteDouble(double d, ENUM_STRING_ALIGNMENT alignment, ENUM_FONT_STYLE fstyle, ENUM_CELL_STYLE cstyle)
        {
            var oCell = _mOFpSpreadWrapper.Spread.ActiveSheet.ActiveCell;
            oCell.CellType = new FarPoint.Win.Spread.CellType.CurrencyCellType()
            {
                DecimalPlaces = 5, 
                LeadingZero = FarPoint.Win.Spread.CellType.LeadingZero.Yes,
                Static = false,
                ReadOnly = false,
                EnableSubEditor = false,
                ShowCurrencySymbol = false, 
                SpinButton = false, 
                NegativeFormat = FarPoint.Win.Spread.CellType.CurrencyNegativeFormat.LeadingMinusSign,
                DecimalSeparator = "."
            };
            Write(d, alignment, fstyle, cstyle);
        }

        /// <summary>
        /// Moves the cursor one cell right, first adding a column when the cursor sits in the last
        /// one; for example, with 3 columns and the cursor at index 2, the sheet grows to 4 columns
        /// and the cursor moves to 3. The engine can call it to leave a cell empty, and every value
        /// write ends with it.
        /// </summary>
        public void Write()
        {
            if (_mOFpSpreadWrapper.Spread.ActiveSheet.ColumnCount == _mOFpSpreadWrapper.Spread.ActiveSheet.ActiveColumnIndex + 1)
            {
                _mOFpSpreadWrapper.Spread.ActiveSheet.ColumnCount++;
            }
            _mOFpSpreadWrapper.Spread.ActiveSheet.ActiveColumnIndex++;
        }

        /// <summary>
        /// Adds iNumRows rows, moves down by that many and returns to column 0; LineFeed(0) only
        /// returns to column 0.
        /// </summary>
        public void LineFeed(int iNumRows)
        {
            _mOFpSpreadWrapper.Spread.ActiveSheet.RowCount += iNumRows;
            _mOFpSpreadWrapper.Spread.ActiveSheet.ActiveRowIndex += iNumRows;
            _mOFpSpreadWrapper.Spread.ActiveSheet.ActiveColumnIndex = 0;
        }
		
        /// <summary>
        /// Closes the last sheet the same way AddTab closes earlier ones, then turns overflow back
        /// on and activates the first sheet.
        /// </summary>
        public void FinishedWriting()
        {
            foreach (var row in m_oMergedRows)
            {
                _mOFpSpreadWrapper.Spread.ActiveSheet.AddSpanCell(row, 0, 1, _mOFpSpreadWrapper.Spread.ActiveSheet.ColumnCount);
            }

            foreach (var col in m_oAutoWidthColumns.Keys)
            {
                _mOFpSpreadWrapper.Spread.ActiveSheet.Columns[col].Width = (float)m_oAutoWidthColumns[col];
            }

            foreach (var row in m_oAutoHeightRows.Keys)
            {
                _mOFpSpreadWrapper.Spread.ActiveSheet.Rows[row].Height = (float)m_oAutoHeightRows[row];
            }

            _mOFpSpreadWrapper.Spread.AllowCellOverflow = true;
            _mOFpSpreadWrapper.Spread.ActiveSheetIndex = 0;
        }

        /// <summary>
        /// Sets the active cell's value, alignment and font, records layout requests for when the
        /// sheet closes, draws any side lines, and then advances. Callers writing numbers set the
        /// cell type first.
        /// </summary>
        private void Write(object obj, ENUM_STRING_ALIGNMENT alignment = ENUM_STRING_ALIGNMENT.DT_LEFT, ENUM_FONT_STYLE fstyle = ENUM_FONT_STYLE.DT_NORMAL, ENUM_CELL_STYLE cstyle = ENUM_CELL_STYLE.DT_REGULAR)
		{
            var oCell = _mOFpSpreadWrapper.Spread.ActiveSheet.ActiveCell;
            oCell.Value = obj;
            int iRow = _mOFpSpreadWrapper.Spread.ActiveSheet.ActiveRowIndex;
            int iCol = _mOFpSpreadWrapper.Spread.ActiveSheet.ActiveColumnIndex;

            switch (alignment)
            {
                case ENUM_STRING_ALIGNMENT.DT_LEFT:
                    oCell.HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
                    break;
                case ENUM_STRING_ALIGNMENT.DT_CENTER:
                    oCell.HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Center;
                    break;
                case ENUM_STRING_ALIGNMENT.DT_RIGHT:
                    oCell.HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Right;
                    break;
            }

            switch (fstyle)
            {
                case ENUM_FONT_STYLE.DT_NORMAL:
                    // Each font is built from the spread's own font, changing only the style.
                    oCell.Font = new System.Drawing.Font(_mOFpSpreadWrapper.Spread.Font, System.Drawing.FontStyle.Regular);
                    break;
                case ENUM_FONT_STYLE.DT_BOLD:
                    oCell.Font = new System.Drawing.Font(_mOFpSpreadWrapper.Spread.Font, System.Drawing.FontStyle.Bold);
                    break;
                case ENUM_FONT_STYLE.DT_ITALICS:
                    oCell.Font = new System.Drawing.Font(_mOFpSpreadWrapper.Spread.Font, System.Drawing.FontStyle.Italic);
                    break;
                case ENUM_FONT_STYLE.DT_ITALICSBOLD:
                    oCell.Font = new System.Drawing.Font(_mOFpSpreadWrapper.Spread.Font, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic); 
                    break;
            }

            // Style flags combine, so one cell can ask for merge, column fit and row fit at once.
            if (cstyle.HasFlag(ENUM_CELL_STYLE.DT_MERGED))
            {
                m_oMergedRows.Add(iRow);
            }
            if (cstyle.HasFlag(ENUM_CELL_STYLE.DT_COLFIT))
            {
                // The preferred size is measured now, while the cell holds its value, but applied
                // only when the sheet closes.
                var size = _mOFpSpreadWrapper.Spread.ActiveSheet.GetPreferredCellSize(iRow, iCol);
                if (m_oAutoWidthColumns.ContainsKey(iCol))
                {
                    m_oAutoWidthColumns[iCol] = Math.Max(m_oAutoWidthColumns[iCol], size.Width);
                }
                else
                {
                    m_oAutoWidthColumns[iCol] = size.Width;
                }
            }
            if (cstyle.HasFlag(ENUM_CELL_STYLE.DT_ROWSFIT))
            {
                var size = _mOFpSpreadWrapper.Spread.ActiveSheet.GetPreferredCellSize(iRow, iCol);
                if (m_oAutoHeightRows.ContainsKey(iRow))
                {
                    m_oAutoHeightRows[iRow] = Math.Max(m_oAutoHeightRows[iRow], size.Height);
                }
                else
                {
                    m_oAutoHeightRows[iRow] = size.Height;
                }
            }
            // A one-pixel black border is set when either side-line flag is present, with each
            // side taken from its own flag.
            if (cstyle.HasFlag(ENUM_CELL_STYLE.DT_LEFTLINE) || cstyle.HasFlag(ENUM_CELL_STYLE.DT_RIGHTLINE))
            {
                _mOFpSpreadWrapper.Spread.ActiveSheet.ActiveCell.Border = new FarPoint.Win.LineBorder(System.Drawing.Color.Black, 1, false, false, cstyle.HasFlag(ENUM_CELL_STYLE.DT_LEFTLINE), cstyle.HasFlag(ENUM_CELL_STYLE.DT_RIGHTLINE));
            }

            Write();
        }
		#endregion
	}
}
