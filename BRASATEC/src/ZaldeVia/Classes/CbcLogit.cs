/*
 * Runs an aggregate logit estimation for a choice-based conjoint exercise and keeps its utilities,
 * optional utility files and an Excel report. ComputeClicked checks the tasks and builds
 * respondent data through PrepareLogitSettings, then hands this same object to Logit.Estimate,
 * which reads data and settings from it and sends progress back to it. The object also implements
 * a report grid: BeginWriting, AddTab, Write, LineFeed and FinishedWriting fill a FarPoint
 * spreadsheet one cell at a time. Sizing and spanning requests collect in per-sheet collections
 * and are applied when a sheet is closed. When estimation finishes, the single utility vector is
 * stored under the run name, written to .hbu and .csv files on request, and the workbook is saved
 * into the run's output files.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using Alphaleonis.Win32.Filesystem;
using FarPoint.Excel;
using FarPoint.Win;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using ZalmeRex.Core;
using BRASATEC.Analysis;
using BRASATEC.Analysis.CBC;
using BRASATEC.Data;
using BRASATEC.Data.CBC;
using BRASATEC.Data.Conjoint;
using BRASATEC.Data.Legacy;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.UtilityClasses;
using BRASATEC.ZaldeVia.ViewModels;
using WPF.Core;
using BRASATEC.Data.IO;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Acts as the estimator's data source, settings source, progress sink and report grid all at
    /// once, so its state is shared between those roles during one ComputeClicked call.
    /// </summary>
    public class CbcLogit : CbcAnalysis, ILogitDataProvider, ILogitSettings, ILogitProgress, IReportGrid
    {
        /// <summary>
        /// Maps a column index on the sheet being written to the largest preferred cell width asked
        /// for there; it is applied and cleared when the sheet is closed.
        /// </summary>
        private readonly Dictionary<int, int> m_oAutoWidthColumns = new Dictionary<int, int>();
        /// <summary>
        /// Maps a row index on the sheet being written to the largest preferred cell height asked
        /// for there, applied on sheet close like the widths.
        /// </summary>
        private readonly Dictionary<int, int> m_oAutoHeightRows = new Dictionary<int, int>();
        /// <summary>
        /// Rows whose first cell is spanned across every column once the sheet is closed, after the
        /// final column count is known.
        /// </summary>
        private readonly List<int> m_oMergedRows = new List<int>();
        /// <summary>
        /// Respondents prepared by PrepareLogitSettings; GetRespondent and NumRespondents read from
        /// this list, so it must be filled before estimation starts.
        /// </summary>
        private List<BuildRespondent> m_oBuildRespondents;
        /// <summary>
        /// Workbook that receives the estimation report. ComputeClicked creates a new one for each
        /// run, before any grid method can use it.
        /// </summary>
        private FarpointSpreadWrapper m_oFpResults;

        public CbcLogit(IDialogService dialogService, ILicenseManager licenseManager) : base(dialogService, licenseManager)
        {}

        protected override string AnalysisType => "logit analysis";
        protected override string EstimationType => "estimation";

        protected override bool IncludeWeight => true;

        /// <summary>
        /// Online simulator output is asked for through the UTILITIES_ONLINE_SIM utility option and
        /// leads to the .csv and layout files.
        /// </summary>
        public bool WriteCsv => m_oExerciseAna.LogitSelectedFileWriteUtilityOptions.Contains(UtilityFileOptions.UTILITIES_ONLINE_SIM);

        public bool WriteHbu => m_oExerciseAna.LogitSelectedFileWriteUtilityOptions.Contains(UtilityFileOptions.UTILITIES_HBU);

        /// <summary>
        /// A null report option list gives a null count, and that compares false, so a missing list
        /// means no report files.
        /// </summary>
        public bool WriteAnyReportFiles => m_oExerciseAna.LogitSelectedFileWriteReportOptions?.Count > 0;

        public bool WriteAnyFiles => WriteCsv || WriteHbu || WriteAnyReportFiles;

        /// <summary>
        /// Returns the start time that stamps the run and its file names, or null when the logit
        /// fit fails and the warning has been shown.
        /// </summary>
        public override DateTime? ComputeClicked(IExercise oExercise, IExerciseAna oExerciseAna, string strRunName, UtilityRunManagerViewModel utilityRunManagerViewModel, Window window)
        {
            DateTime dtStart = DateTime.Now;
            Cursor currentCursor = Cursor.Current;

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // Runs before anything else here, because the file-option properties and the
                // checks below read the exercise analysis settings.
                Initialize(oExercise, oExerciseAna, utilityRunManagerViewModel, window);

                string strOutPath;
                if (!WriteAnyFiles)
                {
                    // If no files are requested, the temp folder only serves as a base path and no
                    // run folder is created.
                    strOutPath = Alphaleonis.Win32.Filesystem.Path.GetTempPath();
                }
                else
                {
                    strOutPath = Analyzer.CreateAnalysisManagerPath(strRunName, window);
                }

                m_oReporter.SendMessage("Verifying CBC Logit Settings...");
                var oConjointTasks = GetIncludedConjointTasks();

                // The two checks run before the design file is loaded, so a bad task selection
                // stops the run before any data is built.
                CheckForNoTasks(oConjointTasks);
                CheckForFixedTasks(oConjointTasks);

                var oDesignFile = CheckAndLoadDesignFile(oConjointTasks);
                // Fills the respondent list, NumVariables and VariableLabels, which the estimator
                // reads through this object.
                PrepareLogitSettings(oConjointTasks, oDesignFile);

                double[] adUtilities = null;
                double[] adUtilitySEs = null;
                var aOptionNames = new Dictionary<string, double>();
                var strLogitErrorMessage = string.Empty;

                // Sizing state from an earlier run is cleared, and a new spreadsheet is made, so a
                // rerun starts with an empty report.
                m_oMergedRows.Clear();
                m_oAutoHeightRows.Clear();
                m_oAutoWidthColumns.Clear();

                m_oFpResults = new FarpointSpreadWrapper { Spread = new FpSpread() };
                // This object is passed in three argument positions and serves as data provider,
                // settings and progress sink. The utilities, standard errors, option names and
                // error text come back through the ref parameters.
                var eResult = Logit.Estimate(this, this, this, ref adUtilities, ref adUtilitySEs, ref aOptionNames, ref strLogitErrorMessage);
                // The run stops here only for FitFailed. Any other result goes on and stores the
                // returned utilities.
                if (eResult > LogitResult.Converged && eResult == LogitResult.FitFailed)
                {
                    System.Windows.Forms.MessageBox.Show(strLogitErrorMessage, "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    return null;
                }

                // Aggregate logit yields one utility vector for the whole sample, so it is stored
                // as a single record with fit and weight of 1.
                var oUtility = new LighthouseUtilityRecord
                {
                    ID = "1",
                    UtilityFit = 1,
                    Weight = 1,
                    Utilities = adUtilities,
                    LatentClassGroupNumber = -1
                };

                // The None flag stored with the run is set only when the exercise has a None
                // alternative and None estimation is turned on, which is the same test used for
                // NumVariables.
                RespondentsDataTable.ActiveRespondentsDataTable.UpdateUtilityRunNoneParameter(
                    strRunName, m_oExercise.NoneOptionSettings.NoneOption != ENoneAlternative.Enum.DO_NOT_INCLUDE && EstimateNoneIfPresent);
                RespondentsDataTable.ActiveRespondentsDataTable.UpdateUtilities(strRunName, new List<LighthouseUtilityRecord> { oUtility }, false);

                // The requested utility files share one timestamped base name in the output folder.
                var strFileBase = DateTimeHelpers.AppendTimestamp(Alphaleonis.Win32.Filesystem.Path.Combine(strOutPath, strRunName), dtStart);
                if (WriteHbu)
                {
                    WriteHbuFile(strFileBase + ".hbu", adUtilities);
                }
                if (WriteCsv)
                {
                    WriteCsvFile(strFileBase, adUtilities);
                }

                // The cursor is reset before the report is built; the finally block resets it
                // again on every exit, including exceptions from the checks.
                Cursor.Current = currentCursor;

                // The settings summary sheet goes in at index 1, right after the first sheet the
                // estimator wrote.
                m_oFpResults.Spread.Sheets.Insert(1, GetSettingsSummarySheet(m_oExerciseAna, NumRespondents.ToString(), AnalysisSettingsEnum.CBC_LOGIT));

                // Each sheet gets the same layout: protection off, headers cleared, a 15.25 high
                // first row, a 2 wide spacer column 0, and width 150 for every used column from 1
                // on.
                for (int i = 0; i < m_oFpResults.SheetCount; ++i)
                {
                    m_oFpResults.Protect = false;
                    m_oFpResults.Sheet = i;
                    m_oFpResults.ClearHeaders();
                    m_oFpResults.SetRowHeight(0, 15.25);
                    m_oFpResults.SetColWidth(0, 2);

                    for (int nCols = 1; nCols <= m_oFpResults.MaxCols; ++nCols)
                    {
                        m_oFpResults.SetColWidth(nCols, 150);
                    }
                }

                // Sheet 0 is made active again so the saved workbook opens on the first report
                // sheet.
                m_oFpResults.Sheet = 0;

                using (var memoryStream = new MemoryStream())
                {
                    // The workbook is saved as OOXML to memory, and the bytes are stored under the
                    // "report" key for this run, not as a file on disk.
                    m_oFpResults.Spread.SaveExcel(memoryStream, ExcelSaveFlags.UseOOXMLFormat | ExcelSaveFlags.KeepOriginalValueForCoreCells | ExcelSaveFlags.PerfectFormulaCalcOnLoad);

                    RespondentsDataTable.ActiveRespondentsDataTable.UpdateOutputFiles(
                        strRunName,
                        new List<KeyValuePair<string, byte[]>> { new KeyValuePair<string, byte[]>("report", memoryStream.ToArray()) });
                }

                return dtStart;
            }
            finally
            {
                Cursor.Current = currentCursor;
            }
        }

        public override void Dispose()
        {
        }

        public override ObservableCollection<MiscFileOptions> GetAvailableMiscFileOptions()
        {
            return new ObservableCollection<MiscFileOptions>();
        }

        public override ObservableCollection<ReportFileOptions> SelectedReportFileOptions
        {
            get { return m_oExerciseAna.LogitSelectedFileWriteReportOptions; }
            set { m_oExerciseAna.LogitSelectedFileWriteReportOptions = value; }
        }

        public override ObservableCollection<UtilityFileOptions> SelectedUtilityFileOptions
        {
            get { return m_oExerciseAna.LogitSelectedFileWriteUtilityOptions; }
            set { m_oExerciseAna.LogitSelectedFileWriteUtilityOptions = value; }
        }

        public override ObservableCollection<MiscFileOptions> SelectedMiscFileOptions
        {
            get { return m_oExerciseAna.LogitSelectedFileWriteMiscOptions; }
            set { m_oExerciseAna.LogitSelectedFileWriteMiscOptions = value; }
        }

        #region ILogitDataProvider interface

        public IAttributeModel AttributeModel => m_oExerciseAna.AttributeInfo;

        /// <summary>
        /// Index is zero-based into the list built by PrepareLogitSettings; an index at or past
        /// NumRespondents fails in the list indexer.
        /// </summary>
        public BuildRespondent GetRespondent(int idx)
        {
            return m_oBuildRespondents[idx];
        }

        /// <summary>
        /// Maps the exercise None setting onto the estimator's enum: traditional gives REGULAR,
        /// dual response gives DUAL, and any other value gives NONE.
        /// </summary>
        public ChoiceTaskNoneOption NoneOption
        {
            get
            {
                switch (m_oExercise.NoneOptionSettings.NoneOption)
                {
                    case ENoneAlternative.Enum.TRADITIONAL:
                        return ChoiceTaskNoneOption.REGULAR;
                    case ENoneAlternative.Enum.DUAL_RESPONSE:
                        return ChoiceTaskNoneOption.DUAL;
                    default:
                        return ChoiceTaskNoneOption.NONE;
                }
            }
        }

        public int NumRespondents => m_oBuildRespondents.Count;

        public int NumVariables { get; private set; }

        public IEnumerable<string> VariableLabels { get; private set; }
        #endregion

        #region ILogitSettings interface

        /// <summary>
        /// Gives null, not an empty sequence, when constraints are turned off in the analysis.
        /// </summary>
        public IEnumerable<Constraint> Constraints => !m_oExerciseAna.Constraints.Enabled ? null : m_oExerciseAna.Constraints.Constraints;

        public double ConvergenceLimit => m_oExerciseAna.LogitSettings.ConvergenceLimit;

        public bool EstimateNoneIfPresent => m_oExerciseAna.LogitSettings.EstimateNoneIfPresent;

        public int MaxIterations => m_oExerciseAna.LogitSettings.MaxIterations;

        public LogitReportDetail ReportDetail => m_oExerciseAna.LogitSettings.ReportDetail;
        public double StepValue => m_oExerciseAna.LogitSettings.StepValue;
        public bool UseRespondentWeights => m_oExerciseAna.WeightField != "";

        #endregion

        #region ILogitProgress interface

        /// <summary>
        /// The progress value is appended as a percentage, so ("Iterating", 45) sends "Iterating
        /// (45%)".
        /// </summary>
        public void AddMessage(string strText, double dProgress)
        {
            m_oReporter.SendMessage(strText + " (" + dProgress + "%)");
        }

        public bool CheckForCancel()
        {
            return false;
        }

        /// <summary>
        /// The final report goes to the reporter as a message at 100 percent.
        /// </summary>
        public void SetFinalReport(bool bCompleted, string strReport)
        {
            AddMessage(strReport, 100);
        }

        public void ShowProgress()
        {
        }

        #endregion

        /// <summary>
        /// Must run before Logit.Estimate. It builds the data table, checks answers, and turns
        /// respondents into build respondents, with the best-worst task type and None setting from
        /// the logit settings.
        /// </summary>
        private void PrepareLogitSettings(List<IQuestion> oConjointTasks, CbcDesignFile oDesignFile)
        {
            var oDataTable = GetDataTable(EAnalysisSettings.Enum.CBC_LOGIT, oConjointTasks, oDesignFile, m_oExerciseAna.LogitSettings.BestWorstTaskType,
                m_oExerciseAna.LogitSettings.EstimateNoneIfPresent, true);
            CheckAnswers(oDataTable, oConjointTasks, m_oExerciseAna.LogitSettings.BestWorstTaskType, m_oExerciseAna.LogitSettings.EstimateNoneIfPresent);

            var oRespondents = MakeRespondents(oConjointTasks, oDataTable, oDesignFile, m_oExerciseAna.LogitSettings.EstimateNoneIfPresent, m_oExerciseAna.LogitSettings.BestWorstTaskType);
            m_oBuildRespondents = MakeBuildRespondents(oDataTable, oRespondents, UseRespondentWeights, m_oExerciseAna.LogitSettings.EstimateNoneIfPresent, m_oExerciseAna.LogitSettings.BestWorstTaskType);

            var oAttributeInfo = m_oExerciseAna.AttributeInfo;
            // Effects-coded parameter count. It includes a None parameter only when the exercise
            // has a None alternative and EstimateNoneIfPresent is set.
            NumVariables = oAttributeInfo.GetCodedParameterCount(VariableCodingMethod.Effects, false, m_oExercise.NoneOptionSettings.NoneOption != ENoneAlternative.Enum.DO_NOT_INCLUDE && m_oExerciseAna.LogitSettings.EstimateNoneIfPresent);
            var bIsDummyCoding = false;

            // Labels use dummy coding for the None column only when a traditional or dual-response
            // None is present and is being estimated; otherwise they stay plain.
            switch (m_oExercise.NoneOptionSettings.NoneOption)
            {
                case ENoneAlternative.Enum.DUAL_RESPONSE:
                    bIsDummyCoding = m_oExerciseAna.LogitSettings.EstimateNoneIfPresent;
                    break;
                case ENoneAlternative.Enum.TRADITIONAL:
                    bIsDummyCoding = m_oExerciseAna.LogitSettings.EstimateNoneIfPresent;
                    break;
                case ENoneAlternative.Enum.DO_NOT_INCLUDE:
                    // none options do not affect the calc
                    break;
            }

            // These labels name the estimated variables in the order the estimator reads them.
            VariableLabels = EffectsCodingHelpers.GetExpandedVariableLabels(m_oExerciseAna.AttributeInfo, bIsDummyCoding, false);
        }

        /// <summary>
        /// Writes a legacy utility file with a header that describes the attribute design, followed
        /// by one record that holds the pooled utilities.
        /// </summary>
        private void WriteHbuFile(string strHbuFileName, double[] adUtilities)
        {
            var bIsNoneDummyCoded = false;
            var oAttributeInfo = m_oExerciseAna.AttributeInfo;

            switch (m_oExercise.NoneOptionSettings.NoneOption)
            {
                case ENoneAlternative.Enum.DUAL_RESPONSE:
                    bIsNoneDummyCoded = m_oExerciseAna.LogitSettings.EstimateNoneIfPresent;
                    break;
                case ENoneAlternative.Enum.TRADITIONAL:
                    bIsNoneDummyCoded = m_oExerciseAna.LogitSettings.EstimateNoneIfPresent;
                    break;
                case ENoneAlternative.Enum.DO_NOT_INCLUDE:
                    // none options do not affect the calc
                    break;
            }

            using (var oWriter = LegacyUtilityFileWriter.Create(strHbuFileName))
            {
                // Level counts and codings are gathered per attribute, in attribute manager order,
                // so header entry i describes attribute i.
                var nLevels = new int[m_oExercise.AttManager.Count];
                var eCoding = new AttributeCodingMethod[m_oExercise.AttManager.Count];

                for (var i = 0; i < m_oExercise.AttManager.Count; ++i)
                {
                    nLevels[i] = m_oExercise.AttManager[i].LevelCount;
                    eCoding[i] = m_oExerciseAna.AttributeInfo.Codings[i];
                }

                // Each interaction is written as a pair of attribute references taken from the
                // analysis attribute info.
                var nInts = new int[oAttributeInfo.InteractionCount][];
                for (int i = 0; i < oAttributeInfo.InteractionCount; ++i)
                {
                    nInts[i] = new[] { m_oExerciseAna.AttributeInfo.Interactions[i].Attribute1, m_oExerciseAna.AttributeInfo.Interactions[i].Attribute2 };
                }

                // Same test as the None flag stored with the run: None estimation is on and the
                // exercise has a None alternative.
                var bIsUtilityDummyCoded = m_oExerciseAna.LogitSettings.EstimateNoneIfPresent && m_oExercise.NoneOptionSettings.NoneOption != ENoneAlternative.Enum.DO_NOT_INCLUDE;

                oWriter.WriteHeader(
                    nAttributes: m_oExercise.AttManager.Count,
                    nLevels: nLevels,
                    nCodings: eCoding,
                    interactions: nInts,
                    dummyCodedUtilities: bIsUtilityDummyCoded,
                    labels: EffectsCodingHelpers.GetExpandedVariableLabels(m_oExerciseAna.AttributeInfo, bIsNoneDummyCoded, false).ToArray());

                // A single respondent with ID 1 holds the pooled utility vector, matching the one
                // record stored in the respondents table.
                oWriter.WriteRespondent(1, -1, bIsUtilityDummyCoded, adUtilities);
            }
        }

        private void WriteCsvFile(string strBaseFileName, IEnumerable<double> adUtilities)
        {
            // Stays NONE unless None estimation is on and the exercise uses a traditional or
            // dual-response None.
            var noneOption = ChoiceTaskNoneOption.NONE;
            if (m_oExerciseAna.LogitSettings.EstimateNoneIfPresent)
            {
                switch (m_oExercise.NoneOptionSettings.NoneOption)
                {
                    case ENoneAlternative.Enum.TRADITIONAL:
                        noneOption = ChoiceTaskNoneOption.REGULAR;
                        break;
                    case ENoneAlternative.Enum.DUAL_RESPONSE:
                        noneOption = ChoiceTaskNoneOption.DUAL;
                        break;
                }
            }


            // The file is overwritten if present and written as UTF-8. Its header row starts with
            // "Respondent", then one label per utility.
            using (var oWriter = new StreamWriter(strBaseFileName + ".csv", false, System.Text.Encoding.UTF8))
            {
                var asLabels = new List<string> { "Respondent" };
                asLabels.AddRange(EffectsCodingHelpers.GetExpandedVariableLabels(m_oExerciseAna.AttributeInfo, noneOption != ChoiceTaskNoneOption.NONE, false));
                oWriter.WriteLine(CSVFile.FormatLine(asLabels, CultureInfo.CurrentCulture, true));

                var values = new List<string> { "1" };
                // Values use the current culture, the same culture passed to the line formatter
                // for both rows.
                values.AddRange(adUtilities.Select(u => u.ToString(CultureInfo.CurrentCulture)));
                oWriter.WriteLine(CSVFile.FormatLine(values, CultureInfo.CurrentCulture, true));
            }

            // The layout file sits beside the CSV as base plus "_utility_layout.labels". It
            // carries the exercise name without its extension and "RespID" as the ID column label.
            OnlineSimulatorLayoutFile.Create(strBaseFileName + "_utility_layout.labels", "Logit", Alphaleonis.Win32.Filesystem.Path.GetFileNameWithoutExtension(m_oExercise.Name), "RespID", null, null, m_oExerciseAna.AttributeInfo, m_oExerciseAna.LogitSettings.EstimateNoneIfPresent && noneOption != ChoiceTaskNoneOption.NONE);
        }

        /// <summary>
        /// Closes the current sheet, if there is one, by applying its pending spans, widths and
        /// heights, then opens a new sheet as a 1 by 1 grid with the cursor at the origin.
        /// </summary>
        public void AddTab(string strTitle = "")
        {
            if (m_oFpResults.Spread.ActiveSheet != null)
            {
                // Spans run from column 0 across the column count at close time, so columns added
                // after the row was written are still covered.
                foreach (var nRow in m_oMergedRows)
                {
                    m_oFpResults.Spread.ActiveSheet.AddSpanCell(nRow, 0, 1, m_oFpResults.Spread.ActiveSheet.ColumnCount);
                }
                foreach (var iColumn in m_oAutoWidthColumns.Keys)
                {
                    m_oFpResults.Spread.ActiveSheet.Columns[iColumn].Width = m_oAutoWidthColumns[iColumn];
                }
                foreach (var iRow in m_oAutoHeightRows.Keys)
                {
                    m_oFpResults.Spread.ActiveSheet.Rows[iRow].Height = m_oAutoHeightRows[iRow];
                }
            }

            // Automatic calculation and note updates are off, and cells are centred vertically by
            // default.
            var oSheet = new SheetView
            {
                SheetName = strTitle,
                DefaultStyle = { VerticalAlignment = CellVerticalAlignment.Center },
                GrayAreaBackColor = System.Drawing.SystemColors.AppWorkspace,
                AutoUpdateNotes = false,
                AutoCalculation = false,
                Protect = false
            };

            m_oFpResults.Spread.Sheets.Add(oSheet);
            m_oFpResults.Spread.ActiveSheet = oSheet;
            m_oFpResults.Spread.ActiveSheet.RowCount = 1;
            m_oFpResults.Spread.ActiveSheet.ColumnCount = 1;
            m_oFpResults.Spread.ActiveSheet.ActiveRowIndex = 0;
            m_oFpResults.Spread.ActiveSheet.ActiveColumnIndex = 0;

            // The pending collections belong to the sheet just closed, so they are cleared for the
            // new sheet.
            m_oMergedRows.Clear();
            m_oAutoHeightRows.Clear();
            m_oAutoWidthColumns.Clear();
        }

        /// <summary>
        /// Starts a report from scratch by removing all sheets. Overflow stays off while writing
        /// and is turned back on in FinishedWriting.
        /// </summary>
        public void BeginWriting(bool bAddTab, string strTitle = "")
        {
            m_oFpResults.Spread.AllowCellOverflow = false;
            m_oFpResults.Spread.Sheets.Clear();
            if (bAddTab)
            {
                // An empty or null title gives the first tab the name "Summary".
                AddTab(!string.IsNullOrEmpty(strTitle) ? strTitle : "Summary");
            }
        }

        /// <summary>
        /// Drops all sheets but leaves the pending sizing collections as they are.
        /// </summary>
        public void Clear()
        {
            m_oFpResults.Spread.Sheets.Clear();
        }

        /// <summary>
        /// Applies the pending spans and sizes to the last active sheet, since no later AddTab
        /// closes it, then selects the first sheet.
        /// </summary>
        public void FinishedWriting()
        {
            foreach (var nRow in m_oMergedRows)
            {
                m_oFpResults.Spread.ActiveSheet.AddSpanCell(nRow, 0, 1, m_oFpResults.Spread.ActiveSheet.ColumnCount);
            }
            foreach (var iColumn in m_oAutoWidthColumns.Keys)
            {
                m_oFpResults.Spread.ActiveSheet.Columns[iColumn].Width = m_oAutoWidthColumns[iColumn];
            }
            foreach (var iRow in m_oAutoHeightRows.Keys)
            {
                m_oFpResults.Spread.ActiveSheet.Rows[iRow].Height = m_oAutoHeightRows[iRow];
            }
            m_oFpResults.Spread.AllowCellOverflow = true;
            m_oFpResults.Spread.ActiveSheetIndex = 0;
        }

        /// <summary>
        /// Adds rows and moves the cursor down to column 0. With RowCount 1 at row 0, LineFeed(2)
        /// gives RowCount 3 and the cursor at row 2.
        /// </summary>
        public void LineFeed(int iNumRows = 1)
        {
            m_oFpResults.Spread.ActiveSheet.RowCount += iNumRows;
            m_oFpResults.Spread.ActiveSheet.ActiveRowIndex += iNumRows;
            m_oFpResults.Spread.ActiveSheet.ActiveColumnIndex = 0;
        }

        /// <summary>
        /// Moves the cursor one column right and adds a column when the cursor is on the last one.
        /// With ColumnCount 1 at column 0, the count becomes 2 and the cursor moves to column 1.
        /// </summary>
        public void Write()
        {
            if (m_oFpResults.Spread.ActiveSheet.ColumnCount == m_oFpResults.Spread.ActiveSheet.ActiveColumnIndex + 1)
            {
                m_oFpResults.Spread.ActiveSheet.ColumnCount += 1;
            }
            m_oFpResults.Spread.ActiveSheet.ActiveColumnIndex += 1;
        }

        /// <summary>
        /// Writes obj into the cell at the cursor, styles it, records any sizing or span requests
        /// for the sheet close, then moves one column right.
        /// </summary>
        public void Write(object obj, ReportGridAlignment alignment = ReportGridAlignment.Left, ReportGridFontStyle fstyle = ReportGridFontStyle.Normal, ReportGridCellStyles cstyle = ReportGridCellStyles.None)
        {
            var cell = m_oFpResults.Spread.ActiveSheet.ActiveCell;

            cell.Value = obj;

            // Doubles get a numeric format with five decimals, a "." separator, no currency symbol
            // and negatives in parentheses. Other values keep the default cell type.
            if (obj is double)
            {
                var cellType = new CurrencyCellType() { DecimalPlaces = 5, Static = false, ReadOnly = false, LeadingZero = LeadingZero.Yes, EnableSubEditor = false, ShowCurrencySymbol = false, SpinButton = false, NegativeFormat = CurrencyNegativeFormat.ParenthesisSymbolNumberParenthesis, DecimalSeparator = "." };
                cell.CellType = cellType;
            }

            // Row and column are taken before the final Write call moves the cursor, so sizing and
            // spans refer to this cell.
            var nActiveRow = m_oFpResults.Spread.ActiveSheet.ActiveRowIndex;
            var nActiveCol = m_oFpResults.Spread.ActiveSheet.ActiveColumnIndex;

            //font and font alignment
            switch (alignment)
            {
                case ReportGridAlignment.Left:
                    cell.HorizontalAlignment = CellHorizontalAlignment.Left;
                    break;
                case ReportGridAlignment.Center:
                    cell.HorizontalAlignment = CellHorizontalAlignment.Center;
                    break;
                case ReportGridAlignment.Right:
                    cell.HorizontalAlignment = CellHorizontalAlignment.Right;
                    break;
            }

            var eFontStyle = System.Drawing.FontStyle.Regular;
            switch (fstyle)
            {
                case ReportGridFontStyle.Normal:
                    eFontStyle = System.Drawing.FontStyle.Regular;
                    break;
                case ReportGridFontStyle.Bold:
                    eFontStyle = System.Drawing.FontStyle.Bold;
                    break;
                case ReportGridFontStyle.Italic:
                    eFontStyle = System.Drawing.FontStyle.Italic;
                    break;
                case ReportGridFontStyle.Underline:
                    eFontStyle = System.Drawing.FontStyle.Underline;
                    break;
                case ReportGridFontStyle.Strikethrough:
                    eFontStyle = System.Drawing.FontStyle.Strikeout;
                    break;
                default:
                    // Any style outside the five mapped values throws before the font or any
                    // sizing is applied, though the value has already been stored.
                    throw new ArgumentOutOfRangeException("fstyle", fstyle, null);
            }

            cell.Font = new Font(m_oFpResults.Spread.Font, eFontStyle);

            //spanning
            if (cstyle.HasFlag(ReportGridCellStyles.Merged))
            {
                m_oMergedRows.Add(nActiveRow);
            }
            // Each column keeps the largest preferred width over all its auto-width cells, so
            // widths of 40, then 65, then 50 leave 65.
            if (cstyle.HasFlag(ReportGridCellStyles.AutoWidth))
            {
                var oSize = m_oFpResults.Spread.ActiveSheet.GetPreferredCellSize(nActiveRow, nActiveCol);
                if (m_oAutoWidthColumns.ContainsKey(nActiveCol))
                {
                    m_oAutoWidthColumns[nActiveCol] = Math.Max(m_oAutoWidthColumns[nActiveCol], oSize.Width);
                }
                else
                {
                    m_oAutoWidthColumns[nActiveCol] = oSize.Width;
                }
            }
            // Rows keep the largest preferred height the same way, applied when the sheet is
            // closed.
            if (cstyle.HasFlag(ReportGridCellStyles.AutoHeight))
            {
                var oSize = m_oFpResults.Spread.ActiveSheet.GetPreferredCellSize(nActiveRow, nActiveCol);
                if (m_oAutoHeightRows.ContainsKey(nActiveRow))
                {
                    m_oAutoHeightRows[nActiveRow] = Math.Max(m_oAutoHeightRows[nActiveRow], oSize.Height);
                }
                else
                {
                    m_oAutoHeightRows[nActiveRow] = oSize.Height;
                }
            }
            // A black border, one unit thick, is set only when the BorderLeft or BorderRight flag
            // is given.
            if (cstyle.HasFlag(ReportGridCellStyles.BorderLeft) || cstyle.HasFlag(ReportGridCellStyles.BorderRight))
            {
                m_oFpResults.Spread.ActiveSheet.ActiveCell.Border = new LineBorder(Color.Black, 1, false, false, cstyle.HasFlag(ReportGridCellStyles.BorderLeft), cstyle.HasFlag(ReportGridCellStyles.BorderRight));
            }

            //move to next
            Write();
        }

        /// <summary>
        /// Same five decimal places as the number format used for doubles in Write.
        /// </summary>
        public int Precision => 5;
    }
}
