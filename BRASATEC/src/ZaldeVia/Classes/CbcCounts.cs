/*
 * Builds a counts report for a choice exercise. For every respondent and every included choice
 * task it tallies how often each attribute level was chosen, or each pair or triple of levels. The
 * tallies are split into a total column and one column per category of each banner. Proportions
 * and chi-square statistics are then written into a FarPoint spread, which is saved as Excel
 * bytes. ComputeClicked drives the run: it prepares the sheets, writes the settings rows and calls
 * CreateReport once per selected level of analysis. CreateReport rebuilds m_oColumnDatas, tallies
 * through AddCells or AddCellsFromFixed, and writes through WriteSheet; WriteNoneOption adds the
 * none section at the end.
 */
using FarPoint.Win.Spread;

using FarUtility;

using LegacyData;

using BRASATEC;

using BRASATEC.Analysis.CBC;

using BRASATEC.ZaldeVia;

using BRASATEC.ZaldeVia.Data;

using BRASATEC.ZaldeVia.Interfaces;

using BRASATEC.ZaldeVia.Modules;

using BRASATEC.ZaldeVia.ViewModels;

using System;

using System.Collections.Generic;

using System.Collections.ObjectModel;

using System.Linq;

using System.Windows;

using System.Windows.Forms;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Builds the CBC counts report.
    /// </summary>
    public class CbcCounts : CbcAnalysis
    {
        /// <summary>
        /// Spread wrapper that holds the whole report. Its current Sheet is shared state between
        /// the writers. The BW helpers restore whatever sheet was current, and several writers
        /// finish by selecting sheet 0 again, so code that switches sheets must put the selection
        /// back.
        /// </summary>
        private FarpointSpreadWrapper m_fpResults;
        /// <summary>
        /// Attribute manager taken from the exercise in ComputeClicked. Its attribute order and
        /// level counts decide the table sizes in GetRows and the cell indices built in AddCells
        /// and AddCellsFromFixed, so all of these must agree on the same order.
        /// </summary>
        private AttributeManager m_oAttMgr;
        /// <summary>
        /// True when the exercise uses best-worst responses. ComputeClicked sets it before
        /// PrepareReport, which reads it to choose the sheet count and sheet names, and
        /// CreateReport reads it to decide whether a second worst pass is written.
        /// </summary>
        private bool m_isBestWorst;
        /// <summary>
        /// One entry per report column: the total column first, then one per banner. PrepareTables
        /// rebuilds it on every CreateReport call, so tallies from one level of analysis never
        /// carry into the next.
        /// </summary>
        private List<CbcCountsColumnData> m_oColumnDatas;
        /// <summary>
        /// Decimal places taken from CountsReportSettings.Precision, passed to every SetDouble call
        /// in the report.
        /// </summary>
        private int m_iDecPlaces;
        /// <summary>
        /// When true, AddRowsBW and AddColsBW return at once. CreateReport raises it only around
        /// the second WriteSheet pass, because the first pass has already grown every sheet to the
        /// size both passes need.
        /// </summary>
        private bool m_bDontAddRows;
        /// <summary>
        /// Filter manager local to one CreateReport call. It holds the temporary filters that
        /// PrepareTables builds for banner value labels, and MatchesCategory looks them up by the
        /// name "temp_" + banner + "_" + label.
        /// </summary>
        private FilterManager m_oFilterManager;

        /// <summary>
        /// Enum ReportType
        /// </summary>
        public enum ReportType : int
        {
            /// <summary>
            /// The main effects
            /// </summary>
            MAIN_EFFECTS = 1,
            /// <summary>
            /// The two way
            /// </summary>
            TWO_WAY = 2,
            /// <summary>
            /// The three way
            /// </summary>
            THREE_WAY = 3,
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CbcCounts"/> class.
        /// </summary>
        public CbcCounts(IDialogService dialogService, ILicenseManager licenseManager) : base(dialogService, licenseManager)
        {
        }

        /// <summary>
        /// Gets the type of the analysis.
        /// </summary>
        /// <value>The type of the analysis.</value>
        protected override string AnalysisType
        {
            // Analysis and estimation type both report the same text for this analysis.
            get { return "counts report"; }
        }

        /// <summary>
        /// Gets the type of the estimation.
        /// </summary>
        /// <value>The type of the estimation.</value>
        protected override string EstimationType
        {
            get { return "counts report"; }
        }

        /// <summary>
        /// Gets a value indicating whether [include weight].
        /// </summary>
        /// <value><c>true</c> if [include weight]; otherwise, <c>false</c>.</value>
        protected override bool IncludeWeight
        {
            get
            {
                // Weighting is always requested for counts; whether a weight is actually applied
                // depends on m_oExerciseAna.WeightField being non-empty during tallying.
                return true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether [write any report files].
        /// </summary>
        /// <value><c>true</c> if [write any report files]; otherwise, <c>false</c>.</value>
        public bool WriteAnyReportFiles
        {
            // The null-conditional makes a null option list compare as null > 0, which is false,
            // so no report files are written.
            get { return m_oExerciseAna.CountsReportSettings.SelectedReportFileOptions?.Count > 0; }
        }

        /// <summary>
        /// Gets a value indicating whether [write any files].
        /// </summary>
        /// <value><c>true</c> if [write any files]; otherwise, <c>false</c>.</value>
        public bool WriteAnyFiles
        {
            // Only report file options decide whether files are written; there are no other file
            // kinds for counts.
            get { return WriteAnyReportFiles; }
        }

        /// <summary>
        /// Computes the clicked.
        /// </summary>
        /// <param name="oExercise">The o exercise.</param>
        /// <param name="oExerciseAna">The o exercise ana.</param>
        /// <param name="strRunName">Name of the string run.</param>
        /// <param name="utilityRunManagerViewModel">The utility run manager view model.</param>
        /// <param name="window">The window.</param>
        /// <returns>Nullable&lt;DateTime&gt;.</returns>
        public override Nullable<DateTime> ComputeClicked(
            IExercise oExercise,
            IExerciseAna oExerciseAna,
            string strRunName,
            UtilityRunManagerViewModel utilityRunManagerViewModel,
            Window window)
        {
            // Captured before any work, so the returned time marks when the run began and not when
            // it finished.
            DateTime dtRunStarted = DateTime.Now;

            // Runs before anything reads m_oExercise or m_oExerciseAna, and every step below
            // depends on those members.
            Initialize(oExercise, oExerciseAna, utilityRunManagerViewModel, window);
            // Constant-sum exercises are refused with a message box and a null result, before any
            // spread or file is created.
            if (m_oExercise.ResponseType == ECbcResponseType.Enum.CONSTANT_SUM)
            {
                System.Windows.MessageBox.Show(window, "Counts is currently not supported for constant sum responses.", "Lighthouse Studio");
                return null;
            }

            // A fresh spread is built for every run, so no rows, spans or sheets from an earlier
            // run survive.
            FarPoint.Win.Spread.FpSpread fpSpread = new FarPoint.Win.Spread.FpSpread();
            m_iDecPlaces = m_oExerciseAna.CountsReportSettings.Precision;
            m_fpResults = new FarpointSpreadWrapper
            {
                Spread = fpSpread
            };

            m_oAttMgr = m_oExercise.AttManager;

            try
            {
                // Prepare files
                if (!WriteAnyFiles)
                {
                    string shortLivedFolderName = global::Alphaleonis.Win32.Filesystem.Path.GetTempPath();
                }
                else
                {
                    // The analysis output folder is created only when report files are selected.
                    Analyzer.CreateAnalysisManagerPath(strRunName, window);
                }

                // The wait cursor is reset in the finally block, so an exception anywhere below
                // still restores the default cursor.
                Cursor.Current = Cursors.WaitCursor;

                m_isBestWorst = m_oExercise.ResponseType == ECbcResponseType.Enum.BEST_WORST;

                // Must follow the m_isBestWorst assignment, since PrepareReport uses it to decide
                // between one sheet and two.
                PrepareReport();

                // Write task filter text
                m_fpResults.Sheet = 0;
                // Reserves rows 0 to 2 on every sheet; WriteTaskFilter then writes rows 1 and 2.
                AddRowsBW(3);
                WriteTaskFilter();

                // Write the settings
                int iFpRow = 3;
                // Settings start at row 3, and each writer returns the next free row. With a
                // weight field and two filters, the weighting goes on row 3, the filters on rows 4
                // and 5, WriteFilters returns 7, and the increment below makes the first report
                // block start at row 8.
                iFpRow = WriteWeightings(iFpRow);
                iFpRow = WriteFilters(iFpRow);

                iFpRow++;

                // Include only fixed and random tasks
                List<IQuestion> arrIncludedConjointTasks = GetIncludedConjointTasks();

                // These checks run on the included task list before the design file is loaded and
                // the data is read.
                CheckForNoTasks(arrIncludedConjointTasks);
                CheckForFixedTasks(arrIncludedConjointTasks);

                // Load designs
                CbcDesignFile oDesignFile = CheckAndLoadDesignFile(arrIncludedConjointTasks);

                // The respondent view built here is used by every CreateReport call below, and its
                // Count is shown on the settings summary sheet.
                RespondentsDataView respondentsDataView = GetDataTable(EAnalysisSettings.Enum.CBC_COUNTS, arrIncludedConjointTasks, oDesignFile, m_oExerciseAna.CountsReportSettings.BestWorstTaskType, true, false);

                CheckAnswers(respondentsDataView, arrIncludedConjointTasks, m_oExerciseAna.CountsReportSettings.BestWorstTaskType, true);
                List<KeyValuePair<string, byte[]>> attachments = null;
                // Each selected level of analysis becomes one block. Each block starts at the row
                // the previous one returned, so the blocks stack down the sheet. The stored
                // integers are cast straight to ReportType, so they must be 1, 2 or 3.
                for (int i = 0; i < m_oExerciseAna.CountsReportSettings.LevelsOfAnalysis.Count; i++)
                {
                    iFpRow = CreateReport((ReportType)m_oExerciseAna.CountsReportSettings.LevelsOfAnalysis[i],
                                            iFpRow, arrIncludedConjointTasks,
                                            oDesignFile, respondentsDataView);
                }

                // The none section goes after all report blocks, starting at the row the last
                // block returned.
                WriteNoneOption(iFpRow);

                // Finalize formats
                for (int i = 0; i < m_fpResults.SheetCount; i++)
                {
                    // Every report sheet gets the same layout: column 1 wide for labels, column 0
                    // narrow, and a fixed height for row 0.
                    m_fpResults.Sheet = i;
                    m_fpResults.Protect = false;
                    m_fpResults.SetColWidth(1, 300);
                    m_fpResults.SetColWidth(0, 2);
                    m_fpResults.SetRowHeight(0, 15.25);
                }

                // The settings summary sheet is inserted at index 1 after the formatting loop, so
                // that loop never touches it. Sheet 0 is then made current again.
                m_fpResults.Spread.Sheets.Insert(1, GetSettingsSummarySheet(m_oExerciseAna, respondentsDataView.Count.ToString(), AnalysisSettingsEnum.CBC_COUNTS));
                m_fpResults.Sheet = 0;

                //Setup output data
                attachments = new List<KeyValuePair<string, byte[]>>();
                using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
                {
                    // FarPoint data has reset the unattached stream's
                    // length during the Save and Read functions.  Need to
                    // store full Excel file before copying it to multiple
                    // files.
                    m_fpResults.Spread.SaveExcel(memoryStream, FarPoint.Excel.ExcelSaveFlags.SaveAsViewed | FarPoint.Excel.ExcelSaveFlags.SaveCustomColumnWidth | FarPoint.Excel.ExcelSaveFlags.UseOOXMLFormat);
                    attachments.Add(new KeyValuePair<string, byte[]>("report", memoryStream.ToArray()));
                }

                // The Excel bytes, keyed "report", are handed over together with the run name;
                // this is the only place the report leaves the class.
                RespondentsDataTable.ActiveRespondentsDataTable.UpdateOutputFiles(strRunName, attachments);

                // Only a completed run returns a time; the constant-sum check returns null, and
                // exceptions propagate after the finally block runs.
                return dtRunStarted;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Gets the available misc file options.
        /// </summary>
        /// <returns>ObservableCollection&lt;MiscFileOptions&gt;.</returns>
        public override ObservableCollection<MiscFileOptions> GetAvailableMiscFileOptions()
        {
            // Counts offers no misc file options, so an empty collection is returned.
            return new ObservableCollection<MiscFileOptions>();
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public override void Dispose()
        {
        }

        /// <summary>
        /// Gets or sets the selected report file options.
        /// </summary>
        /// <value>The selected report file options.</value>
        public override ObservableCollection<ReportFileOptions> SelectedReportFileOptions
        {
            // These option properties read and write straight through to CountsReportSettings; no
            // copy is kept in this class.
            get { return m_oExerciseAna.CountsReportSettings.SelectedReportFileOptions; }
            set { m_oExerciseAna.CountsReportSettings.SelectedReportFileOptions = value; }
        }

        /// <summary>
        /// Gets or sets the selected utility file options.
        /// </summary>
        /// <value>The selected utility file options.</value>
        public override ObservableCollection<UtilityFileOptions> SelectedUtilityFileOptions
        {
            get { return m_oExerciseAna.CountsReportSettings.SelectedUtilityFileOptions; }
            set { m_oExerciseAna.CountsReportSettings.SelectedUtilityFileOptions = value; }
        }

        /// <summary>
        /// Gets or sets the selected misc file options.
        /// </summary>
        /// <value>The selected misc file options.</value>
        public override ObservableCollection<MiscFileOptions> SelectedMiscFileOptions
        {
            get { return m_oExerciseAna.CountsReportSettings.SelectedMiscFileOptions; }
            set { m_oExerciseAna.CountsReportSettings.SelectedMiscFileOptions = value; }
        }

        /// <summary>
        /// Gets the banner columns present in the active data table.
        /// </summary>
        /// <returns>List&lt;System.String&gt;.</returns>
        protected override List<string> GetExtraAnalyticalColumns()
        {
            // Banner names that are not columns in the active data table's schema are dropped. An
            // empty banner list falls back to the base implementation.
            if (m_oExerciseAna.CountsReportSettings.Banners.Count > 0)
            {
                return m_oExerciseAna.CountsReportSettings.Banners.Where(s => RespondentsDataTable.ActiveRespondentsDataTable.Schema.Columns.Contains(s)).ToList();
            }
            else
            {
                return base.GetExtraAnalyticalColumns();
            }
        }

        /// <summary>
        /// Creates the report.
        /// </summary>
        /// <param name="reportType">Type of the report.</param>
        /// <param name="fpIdx">Index of the fp.</param>
        /// <param name="oConjointTasks">The o conjoint tasks.</param>
        /// <param name="oDesignFile">The o design file.</param>
        /// <param name="oData">The o data.</param>
        /// <returns>System.Int32.</returns>
        /// <exception cref="System.Exception">The Two-Way Counts Report cannot be run with less than 2 attributes.</exception>
        private int CreateReport(ReportType reportType, int fpIdx,
            List<IQuestion> oConjointTasks,
            CbcDesignFile oDesignFile,
            RespondentsDataView oData)
        {
            try
            {
                // These prefixes are used in the tally loop to tell random task names from fixed
                // task names and to parse the task number after them.
                string fixedQPrefix = m_oExercise.GetCbcQTypePrefix(EQuestionType.Enum.CBC_FIXED_TASK);
                string randomQPrefix = m_oExercise.GetCbcQTypePrefix(EQuestionType.Enum.CBC_RANDOM_TASK);

                // A new analysis symbol table is active for the length of one report; the finally
                // block clears it, even on failure.
                SymbolTables.ActiveSymbolTable = new SymbolTables(SymbolTables.SymbolTypes.ANALYSIS);
                // Rebuilds m_oColumnDatas and its tables for this report type. This must happen
                // before tallying, because the tally loops index those tables directly.
                PrepareTables(reportType);

                FilterManager allFilters = GlobalVariablesSingleton.Study.FilterManager;

                // Tally the results
                BRASATEC.ZaldeVia.Data.RespondentsDataView respondentData = new BRASATEC.ZaldeVia.Data.RespondentsDataView(LicenseManager)
                {
                    Numbering = oData.Numbering,
                    NumberingField = oData.NumberingField
                };

                // Mutual-exclusivity check. For each banner column, every category whose key names
                // a study filter is applied as a view, and the respondent numbers it lets through
                // are collected. If any respondent falls under two or more categories of the same
                // banner, the column is flagged, and the writers then print a message in place of
                // the between-group chi-square.
                for (int i = 0; i < m_oColumnDatas.Count; i++)
                {
                    CbcCountsColumnData colData = m_oColumnDatas[i];
                    List<KeyValuePair<string, ValueType>> catList = colData.segVar.Categories;
                    MultiDictionary<long, string> respTest = new MultiDictionary<long, string>();
                    foreach (KeyValuePair<string, ValueType> cat in catList)
                    {
                        // Only categories whose key is non-blank and names an existing study
                        // filter are checked. Categories built from value labels in PrepareTables
                        // are named by label and are usually skipped here.
                        if (!string.IsNullOrWhiteSpace(cat.Key) && allFilters.FilterByName(cat.Key) != null)
                        {
                            respondentData.SetView(new List<string>() { cat.Key }, BRASATEC.ZaldeVia.Data.RespondentsDataTable.ActiveRespondentsDataTable, DialogService, SampleChecker.IsSampleCbcStudy(LicenseManager, DialogService, true));
                            foreach (RespondentRecord row in respondentData)
                            {
                                respTest.Add(row.InternalRespondentNumber, cat.Key);
                            }
                        }
                    }
                    // For example, if respondent 17 passes the filters of both categories A and B,
                    // its entry holds two values, so Count is 2 and the column is marked as not
                    // mutually exclusive.
                    if (respTest.Any(p => p.Value.Count > 1))
                    {
                        colData.bMutuallyExclusive = false;
                    }
                }
                // Main tally loop, nested respondent, then report column, then category the
                // respondent matches, then each included task. Every matched task adds one
                // observation per concept to that column's tables.
                foreach (RespondentRecord oRow in oData)
                {
                    int[] alAtts = null;
                    // Versions are stored 1-based in the sys_CBCVersion_ field named after the
                    // exercise, and GetVersion takes a 0-based index. alAtts becomes the flat
                    // array of level indices for that version, and stays null when there is no
                    // design file.
                    long lVersion = oRow.GetInt64("sys_CBCVersion_" + m_oExercise.Name) - 1;
                    if (oDesignFile != null) // May only have fixed Tasks
                    {
                        oDesignFile.GetVersion((int)lVersion, out alAtts);
                    }

                    for (int i = 0; i < m_oColumnDatas.Count; i++)
                    {
                        CbcCountsColumnData colData = m_oColumnDatas[i];
                        SegmentVariable segVar = colData.segVar;
                        List<KeyValuePair<string, ValueType>> catList = segVar.Categories;
                        for (int j = 0; j < catList.Count; j++)
                        {
                            KeyValuePair<string, ValueType> cat = catList[j];
                            // The total column has an empty name and matches every respondent.
                            // Other columns need a non-empty value and a passing category filter,
                            // so a respondent can count under several categories of one banner.
                            if (segVar.Name == "" || (oRow.NotEmpty(segVar.Name) && MatchesCategory(oRow, segVar.Name, cat.Key)))
                            {
                                // numRespondents counts respondents per category without
                                // weighting, even when a weight field is set.
                                colData.numRespondents[j]++;
                                double dWeight = 1;
                                if (m_oExerciseAna.WeightField != "")
                                {
                                    // An empty weight value becomes 0. Such a respondent still
                                    // adds to numRespondents but contributes nothing to the
                                    // weighted figures or the weighted cells.
                                    dWeight = oRow.IsEmpty(m_oExerciseAna.WeightField) ? 0 : Convert.ToDouble(oRow[m_oExerciseAna.WeightField]);
                                    colData.numWeightedRespondents[j] += dWeight;
                                }

                                // Iterate across tasks asked
                                foreach (var t in oConjointTasks)
                                {
                                    // The name is of the form 
                                    // [ExperimentName]_Random/Fixed_Task_No
                                    bool bIsFixed = false;

                                    int iRandomQIdx = -1;
                                    int iFixedQIdx = -1;

                                    // A name that starts with the random-task prefix is a random
                                    // task, and the text after the prefix is parsed as its 1-based
                                    // number. Otherwise the task is treated as fixed and its
                                    // number follows the fixed prefix. Either parse throws on
                                    // non-numeric text.
                                    if (t.Name.StartsWith(randomQPrefix, StringComparison.Ordinal))
                                    {
                                        iRandomQIdx = int.Parse(t.Name.Substring(randomQPrefix.Length)) - 1;
                                    }
                                    else
                                    {
                                        bIsFixed = true;

                                        iFixedQIdx = int.Parse(t.Name.Substring(fixedQPrefix.Length)) - 1;
                                    }

                                    // -1 means no concept chosen. For discrete-choice exercises
                                    // lWorstChoice stays -1, so every valWorst below is 0.
                                    long lChoice = -1;
                                    long lWorstChoice = -1;
                                    switch (m_oExercise.ResponseType)
                                    {
                                        case ECbcResponseType.Enum.DISCRETE_CHOICE:
                                            if (oRow.IsEmpty(t.Name))
                                            {
                                                // A continue inside this switch continues the
                                                // enclosing foreach, so an unanswered task is
                                                // skipped entirely: no concept cells, no none cells
                                                // and no task totals are added.
                                                continue;
                                            }
                                            else
                                            {
                                                // Answers are 1-based, so an answer of 2 becomes
                                                // concept index 1.
                                                lChoice = oRow.GetInt64(t.Name) - 1;
                                            }
                                            break;
                                        case ECbcResponseType.Enum.BEST_WORST:
                                            // A best-worst task counts only when both its _b and
                                            // _w answers are present; with either one missing, the
                                            // whole task is skipped.
                                            if (oRow.IsEmpty(t.Name + "_b") ||
                                                oRow.IsEmpty(t.Name + "_w"))
                                            {
                                                continue;
                                            }
                                            lChoice = oRow.GetInt64(t.Name + "_b") - 1;
                                            lWorstChoice = oRow.GetInt64(t.Name + "_w") - 1;
                                            break;
                                    }

                                    if (bIsFixed)
                                    {
                                        // Fixed task concepts come from the fixed-task design
                                        // manager, indexed by the task number parsed above.
                                        ConjointTask fixedTask = m_oExercise.CbcFixedTaskDesignManager[iFixedQIdx];

                                        for (int w = 0; w < fixedTask.Count; w++)
                                        {
                                            ConjointConcept c = fixedTask[w];

                                            // One-hot values: only the chosen concept gets 1 and
                                            // every other concept gets 0, so each shown level
                                            // builds a denominator and each chosen level a
                                            // numerator.
                                            double val = (w == lChoice) ? 1 : 0;
                                            double valWorst = (w == lWorstChoice) ? 1 : 0;

                                            AddCellsFromFixed(c, i, j, reportType, val, dWeight, valWorst);
                                        }
                                    }
                                    else
                                    {
                                        // Start of this task in the flat version array. With 3
                                        // concepts per task and 4 attributes, random task 2 (index
                                        // 1) starts at 1 × 3 × 4 = 12.
                                        int idx = iRandomQIdx * m_oExercise.CBCDesignParams.ConceptsPerTask * m_oExercise.AttManager.Count;
                                        for (int w = 0; w < m_oExercise.CBCDesignParams.ConceptsPerTask; w++)
                                        {
                                            double val = (w == lChoice) ? 1 : 0;
                                            double valWorst = (w == lWorstChoice) ? 1 : 0;
                                            // AddCells returns the offset moved past one concept's
                                            // attributes, so the next concept reads the next
                                            // block: 12, then 16, then 20 in the example above.
                                            idx = AddCells(i, j, reportType, alAtts, idx, val, dWeight, valWorst);
                                        }
                                    }

                                    double dBestVal = 0;
                                    // The none alternative is the answer one past the last
                                    // concept. With 3 concepts, an answer of 4 gives lChoice 3,
                                    // which equals ConceptsPerTask, so the task adds 1 to the best
                                    // none table.
                                    if (lChoice == m_oExercise.CBCDesignParams.ConceptsPerTask)
                                    {
                                        dBestVal = 1;
                                    }
                                    // Each task adds one observation to the best none table, in
                                    // row j (the category) and column 0, with value 1 or 0 and the
                                    // respondent's weight.
                                    colData.oBestNoneTable.BeginRespondent();
                                    colData.oBestNoneTable.AddCell(j, 0, dBestVal, dWeight);
                                    colData.oBestNoneTable.EndRespondent(dBestVal, dWeight);

                                    dBestVal = 0;
                                    if (lWorstChoice == m_oExercise.CBCDesignParams.ConceptsPerTask)
                                    {
                                        dBestVal = 1;
                                    }
                                    // The worst none table is filled the same way from
                                    // lWorstChoice; for discrete-choice exercises lWorstChoice is
                                    // -1, so it only ever receives zeros.
                                    colData.oWorstNoneTable.BeginRespondent();
                                    colData.oWorstNoneTable.AddCell(j, 0, dBestVal, dWeight);
                                    colData.oWorstNoneTable.EndRespondent(dBestVal, dWeight);

                                    // A task counts towards the none total at most once, even when none is both best and worst
                                    bool noneIncremented = false;
                                    // Traditional none only: every answered task adds to the
                                    // per-category task totals, and a best answer of none adds to
                                    // the none counts.
                                    if (m_oExercise.NoneOptionSettings.NoneOption == ENoneAlternative.Enum.TRADITIONAL)
                                    {
                                        if (m_oExerciseAna.WeightField != "")
                                        {
                                            colData.numWeightedTotalChoiceTasks[j] += dWeight;
                                        }
                                        colData.numTotalChoiceTasks[j]++;
                                        if (lChoice == m_oExercise.CBCDesignParams.ConceptsPerTask)
                                        {
                                            if (m_oExerciseAna.WeightField != "")
                                            {
                                                colData.numWeightedNones[j] += dWeight;
                                            }
                                            colData.numNones[j]++;
                                            noneIncremented = true;
                                        }
                                    }
                                    if (m_oExercise.ResponseType == ECbcResponseType.Enum.BEST_WORST &&
                                        m_oExercise.NoneOptionSettings.NoneOption == ENoneAlternative.Enum.TRADITIONAL)
                                    {
                                        if (lChoice == m_oExercise.CBCDesignParams.ConceptsPerTask && !noneIncremented)
                                        {
                                            if (m_oExerciseAna.WeightField != "")
                                            {
                                                colData.numWeightedNones[j] += dWeight;
                                            }
                                            colData.numNones[j]++;
                                            noneIncremented = true;
                                        }
                                        // A worst answer of none adds to the none counts only when
                                        // the best answer was not none.
                                        if (lWorstChoice == m_oExercise.CBCDesignParams.ConceptsPerTask && !noneIncremented)
                                        {
                                            if (m_oExerciseAna.WeightField != "")
                                            {
                                                colData.numWeightedNones[j] += dWeight;
                                            }
                                            colData.numNones[j]++;
                                            noneIncremented = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Write spreadsheet
                int originalFpIdx = fpIdx;
                // The first pass writes the best sheet, or the single sheet, starting at fpIdx;
                // the starting row is kept so a second pass can write the same rows.
                fpIdx = WriteSheet(reportType, 0, fpIdx);

                // A second, worst pass is written only for best-worst exercises whose task type is
                // neither best-only nor worst-only. It goes to sheet 1 at the same rows. Row and
                // column growth is suppressed during it, because AddRowsBW and AddColsBW already
                // grew both sheets in the first pass.
                if (m_isBestWorst && m_oExerciseAna.CountsReportSettings.BestWorstTaskType != BestWorstBuildOptions.BEST_TASK
                    && m_oExerciseAna.CountsReportSettings.BestWorstTaskType != BestWorstBuildOptions.WORST_TASK)
                {
                    m_bDontAddRows = true;
                    fpIdx = WriteSheet(reportType, 1, originalFpIdx);
                    m_bDontAddRows = false;
                }

                m_fpResults.Sheet = 0;

            }
            finally
            {
                // Runs even when GetNumTables or the tally throws, so the cursor is reset and the
                // symbol table is cleared on every exit path.
                Cursor.Current = Cursors.Default;
                SymbolTables.ActiveSymbolTable = null;
            }

            return fpIdx;
        }

        /// <summary>
        /// Adds the cells from fixed.
        /// </summary>
        /// <param name="oConcept">The o concept.</param>
        /// <param name="colDataIdx">Index of the col data.</param>
        /// <param name="catIdx">Index of the cat.</param>
        /// <param name="reportType">Type of the report.</param>
        /// <param name="dVal">The d val.</param>
        /// <param name="dWeight">The d weight.</param>
        /// <param name="dValWorst">The d value worst.</param>
        private void AddCellsFromFixed(ConjointConcept oConcept,
            int colDataIdx,
            int catIdx,
            ReportType reportType,
            double dVal,
            double dWeight,
            double dValWorst)
        {
            // iCurAdditive counts attribute pairs or triples in the same order GetRows built the
            // tables, so it picks the matching oBest or oWorst table.
            int iCurAdditive = 0;
            int[] aiAttIdxs = new int[m_oExercise.AttManager.Count];
            switch (reportType)
            {
                case ReportType.MAIN_EFFECTS:
                    // Iterate over attributes.  Skip none

                    for (int aiAttIdx = 0; aiAttIdx < m_oExercise.AttManager.Count; aiAttIdx++)
                    {
                        // A concept's level index per attribute; a negative value marks an
                        // attribute without a level in this concept, and it adds no cell.
                        int iLvlIdx = oConcept[aiAttIdx];
                        if (iLvlIdx >= 0)  // Skip the none option
                        {
                            // Each cell is wrapped in its own Begin/End respondent call, so every
                            // concept counts as one weighted observation whose value is 1 if
                            // chosen and 0 otherwise.
                            m_oColumnDatas[colDataIdx].oBest[aiAttIdx].BeginRespondent();
                            m_oColumnDatas[colDataIdx].oBest[aiAttIdx].AddCell(iLvlIdx,
                                catIdx,
                                dVal,
                                dWeight);
                            m_oColumnDatas[colDataIdx].oBest[aiAttIdx].EndRespondent(dVal, dWeight);

                            // Worst tables are filled only for best-worst exercises; otherwise
                            // oWorst is never touched by the tally.
                            if (m_oExercise.ResponseType == ECbcResponseType.Enum.BEST_WORST)
                            {
                                m_oColumnDatas[colDataIdx].oWorst[aiAttIdx].BeginRespondent();
                                m_oColumnDatas[colDataIdx].oWorst[aiAttIdx].AddCell(iLvlIdx,
                                                                    catIdx,
                                                                    dValWorst,
                                                                    dWeight);
                                m_oColumnDatas[colDataIdx].oWorst[aiAttIdx].EndRespondent(dValWorst, dWeight);
                            }
                        }
                    }

                    break;
                case ReportType.TWO_WAY:
                    // Iterate over attributes
                    for (int i = 0; i < m_oExercise.AttManager.Count; i++)
                    {
                        // Level indices are copied first, so the pair loop can test both
                        // attributes of a pair for -1 before adding anything.
                        aiAttIdxs[i] = oConcept[i];
                    }

                    for (int iAtt1 = 0; iAtt1 < m_oExercise.AttManager.Count; iAtt1++)
                    {
                        for (int iAtt2 = 0; iAtt2 < m_oExercise.AttManager.Count; iAtt2++)
                        {
                            if (iAtt1 < iAtt2)
                            {
                                if (aiAttIdxs[iAtt1] == -1 || aiAttIdxs[iAtt2] == -1)
                                {
                                    // The table index still advances when a pair is skipped, so
                                    // iCurAdditive stays aligned with the iAtt1 < iAtt2 ordering that
                                    // GetRows used to build the tables.
                                    iCurAdditive += 1;
                                    continue;  // Skip none options
                                }

                                int iAtt2NumLvls = m_oAttMgr[iAtt2].LevelCount;
                                m_oColumnDatas[colDataIdx].oBest[iCurAdditive].BeginRespondent();
                                // The pair cell index is level1 × (number of levels of the second
                                // attribute) + level2. With 3 levels on the second attribute,
                                // levels 1 and 2 give 1 × 3 + 2 = 5, matching the row order
                                // GetRows and WriteLeftColumnTwoWay use.
                                m_oColumnDatas[colDataIdx].oBest[iCurAdditive].AddCell(aiAttIdxs[iAtt1] * iAtt2NumLvls + aiAttIdxs[iAtt2],
                                    catIdx,
                                    dVal,
                                    dWeight);
                                m_oColumnDatas[colDataIdx].oBest[iCurAdditive].EndRespondent(dVal, dWeight);

                                if (m_oExercise.ResponseType == ECbcResponseType.Enum.BEST_WORST)
                                {
                                    m_oColumnDatas[colDataIdx].oWorst[iCurAdditive].BeginRespondent();
                                    m_oColumnDatas[colDataIdx].oWorst[iCurAdditive].AddCell(aiAttIdxs[iAtt1] * iAtt2NumLvls + aiAttIdxs[iAtt2],
                                                                        catIdx,
                                                                        dValWorst,
                                                                        dWeight);
                                    m_oColumnDatas[colDataIdx].oWorst[iCurAdditive].EndRespondent(dValWorst, dWeight);
                                }

                                iCurAdditive += 1;
                            }
                        }
                    }
                    break;
                case ReportType.THREE_WAY:
                    // Iterate over attributes
                    for (int i = 0; i < m_oExercise.AttManager.Count; i++)
                    {
                        aiAttIdxs[i] = oConcept[i];
                    }

                    for (int iAtt1 = 0; iAtt1 < m_oExercise.AttManager.Count; iAtt1++)
                    {
                        for (int iAtt2 = 0; iAtt2 < m_oExercise.AttManager.Count; iAtt2++)
                        {
                            // The level count of att2 is read for every iAtt2, even when no triple
                            // with it is formed.
                            int iAtt2NumLvls = m_oAttMgr[iAtt2].LevelCount;
                            for (int iAtt3 = 0; iAtt3 < m_oExercise.AttManager.Count; iAtt3++)
                            {
                                // Only triples with strictly rising attribute indices are visited,
                                // the same order in which GetRows created the three-way tables.
                                if (iAtt1 < iAtt2 && iAtt2 < iAtt3)
                                {
                                    if (aiAttIdxs[iAtt1] == -1 || aiAttIdxs[iAtt2] == -1 || aiAttIdxs[iAtt3] == -1)
                                    {
                                        iCurAdditive += 1;
                                        continue;  // Skip none options
                                    }

                                    int iAtt3NumLvls = m_oAttMgr[iAtt3].LevelCount;
                                    m_oColumnDatas[colDataIdx].oBest[iCurAdditive].BeginRespondent();
                                    // Triple cell index: with 3 levels on the second attribute and
                                    // 2 on the third, levels 1, 2 and 1 give 1 × 3 × 2 + 2 × 2 + 1
                                    // = 11.
                                    m_oColumnDatas[colDataIdx].oBest[iCurAdditive].AddCell(aiAttIdxs[iAtt1] * iAtt2NumLvls * iAtt3NumLvls + aiAttIdxs[iAtt2] * iAtt3NumLvls + aiAttIdxs[iAtt3],
                                                                        catIdx,
                                                                        dVal,
                                                                        dWeight);
                                    m_oColumnDatas[colDataIdx].oBest[iCurAdditive].EndRespondent(dVal, dWeight);

                                    if (m_oExercise.ResponseType == ECbcResponseType.Enum.BEST_WORST)
                                    {
                                        m_oColumnDatas[colDataIdx].oWorst[iCurAdditive].BeginRespondent();
                                        m_oColumnDatas[colDataIdx].oWorst[iCurAdditive].AddCell(aiAttIdxs[iAtt1] * iAtt2NumLvls * iAtt3NumLvls + aiAttIdxs[iAtt2] * iAtt3NumLvls + aiAttIdxs[iAtt3],
                                                                            catIdx,
                                                                            dValWorst,
                                                                            dWeight);
                                        m_oColumnDatas[colDataIdx].oWorst[iCurAdditive].EndRespondent(dValWorst, dWeight);
                                    }

                                    iCurAdditive += 1;
                                }
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Matches the category.
        /// </summary>
        /// <param name="oRow">The o row.</param>
        /// <param name="segvarName">Name of the segvar.</param>
        /// <param name="filterName">Name of the filter.</param>
        /// <returns><c>true</c> if the row passes the category's filter, <c>false</c> otherwise.</returns>
        private bool MatchesCategory(RespondentRecord oRow, string segvarName, string filterName)
        {
            // Create new Filter for each level of SegVar
            Filter cat = m_oFilterManager.FilterByName("temp_" + segvarName + "_" + filterName);
            // A temporary filter built for a banner value label takes priority; otherwise the
            // category name is looked up as a study filter. The chosen logic is compiled on each
            // call and applied to this one row.
            FilterManager allFilters = GlobalVariablesSingleton.Study.FilterManager;
            string filter = (cat == null) ? allFilters.FilterByName(filterName).Logic : cat.Logic;
            return BRASATEC.ZaldeVia.Data.RespondentsDataTable.ActiveRespondentsDataTable.CompileFilter(filter)(oRow);
        }

        /// <summary>
        /// Adds the cells.
        /// </summary>
        /// <param name="colDataIdx">Index of the col data.</param>
        /// <param name="catIdx">Index of the cat.</param>
        /// <param name="reportType">Type of the report.</param>
        /// <param name="alVersion">The al version.</param>
        /// <param name="iOffsetIdx">Index of the i offset.</param>
        /// <param name="dVal">The d val.</param>
        /// <param name="dWeight">The d weight.</param>
        /// <param name="dValWorst">The d value worst.</param>
        /// <returns>System.Int32.</returns>
        private int AddCells(int colDataIdx,
            int catIdx,
            ReportType reportType,
            int[] alVersion, int iOffsetIdx,
            double dVal,
            double dWeight,
            double dValWorst)
        {
            // alVersion is a flat array holding, per task, ConceptsPerTask blocks of iNumAtts
            // level indices. Each call consumes exactly iNumAtts entries for one concept,
            // whichever report type is chosen, and returns the offset after them.
            int iNumAtts = m_oExercise.AttManager.Count;
            int iCurAdditive = 0;
            int[] aiAttIdxs = new int[iNumAtts];
            switch (reportType)
            {
                case ReportType.MAIN_EFFECTS:
                    for (int i = 0; i < m_oExercise.AttManager.Count; i++)
                    {
                        // Skip the none case

                        // The initial call for the non-tradi "none"s index into
                        // the -1, this keeps the offset on the none concept
                        int iLvlIdx = alVersion[iOffsetIdx++];

                        // A level of -1 adds no cell for that attribute, but the offset has
                        // already moved past it, so the reads that follow stay aligned.
                        if (iLvlIdx != -1)
                        {
                            m_oColumnDatas[colDataIdx].oBest[i].BeginRespondent();
                            m_oColumnDatas[colDataIdx].oBest[i].AddCell(iLvlIdx,
                                catIdx,
                                dVal,
                                dWeight);
                            m_oColumnDatas[colDataIdx].oBest[i].EndRespondent(dVal, dWeight);

                            if (m_oExercise.ResponseType == ECbcResponseType.Enum.BEST_WORST)
                            {
                                m_oColumnDatas[colDataIdx].oWorst[i].BeginRespondent();
                                m_oColumnDatas[colDataIdx].oWorst[i].AddCell(iLvlIdx,
                                                                    catIdx,
                                                                    dValWorst,
                                                                    dWeight);
                                m_oColumnDatas[colDataIdx].oWorst[i].EndRespondent(dValWorst, dWeight);
                            }
                        }
                    }
                    break;
                case ReportType.TWO_WAY:
                    for (int i = 0; i < iNumAtts; i++)
                    {
                        // The concept's level indices are read first; the pair loop below then
                        // counts every pair (iAtt1 < iAtt2) against iCurAdditive, including
                        // skipped ones.
                        aiAttIdxs[i] = alVersion[iOffsetIdx++];
                    }

                    for (int iAtt1 = 0; iAtt1 < iNumAtts; iAtt1++)
                    {
                        for (int iAtt2 = 0; iAtt2 < iNumAtts; iAtt2++)
                        {
                            if (iAtt1 < iAtt2)
                            {
                                if (aiAttIdxs[iAtt1] == -1 || aiAttIdxs[iAtt2] == -1)
                                {
                                    iCurAdditive += 1;
                                    continue;  // Skip none options
                                }

                                int iAtt2NumLvls = m_oAttMgr[iAtt2].LevelCount;
                                m_oColumnDatas[colDataIdx].oBest[iCurAdditive].BeginRespondent();
                                // Same pair index as for fixed tasks: level1 × levels of the
                                // second attribute + level2, so random and fixed concepts land in
                                // the same cells of the same table.
                                m_oColumnDatas[colDataIdx].oBest[iCurAdditive].AddCell(aiAttIdxs[iAtt1] * iAtt2NumLvls + aiAttIdxs[iAtt2],
                                    catIdx,
                                    dVal,
                                    dWeight);
                                m_oColumnDatas[colDataIdx].oBest[iCurAdditive].EndRespondent(dVal, dWeight);

                                if (m_oExercise.ResponseType == ECbcResponseType.Enum.BEST_WORST)
                                {
                                    m_oColumnDatas[colDataIdx].oWorst[iCurAdditive].BeginRespondent();
                                    m_oColumnDatas[colDataIdx].oWorst[iCurAdditive].AddCell(aiAttIdxs[iAtt1] * iAtt2NumLvls + aiAttIdxs[iAtt2],
                                                                        catIdx,
                                                                        dValWorst,
                                                                        dWeight);
                                    m_oColumnDatas[colDataIdx].oWorst[iCurAdditive].EndRespondent(dValWorst, dWeight);
                                }
                                iCurAdditive += 1;
                            }
                        }
                    }
                    break;
                case ReportType.THREE_WAY:
                    for (int i = 0; i < iNumAtts; i++)
                    {
                        aiAttIdxs[i] = alVersion[iOffsetIdx++];
                    }

                    for (int iAtt1 = 0; iAtt1 < iNumAtts; iAtt1++)
                    {
                        for (int iAtt2 = 0; iAtt2 < iNumAtts; iAtt2++)
                        {
                            // For three-way counts, the second attribute's level count is read
                            // once per iAtt2 and reused for every third attribute.
                            int iAtt2NumLvls = m_oAttMgr[iAtt2].LevelCount;
                            for (int iAtt3 = 0; iAtt3 < iNumAtts; iAtt3++)
                            {
                                if (iAtt1 < iAtt2 && iAtt2 < iAtt3)
                                {
                                    if (aiAttIdxs[iAtt1] == -1 || aiAttIdxs[iAtt2] == -1 || aiAttIdxs[iAtt3] == -1)
                                    {
                                        iCurAdditive += 1;
                                        continue;  // Skip none options
                                    }

                                    int iAtt3NumLvls = m_oAttMgr[iAtt3].LevelCount;
                                    m_oColumnDatas[colDataIdx].oBest[iCurAdditive].BeginRespondent();
                                    // Same triple index as for fixed tasks, so both design sources
                                    // fill identical cells.
                                    m_oColumnDatas[colDataIdx].oBest[iCurAdditive].AddCell(aiAttIdxs[iAtt1] * iAtt2NumLvls * iAtt3NumLvls + aiAttIdxs[iAtt2] * iAtt3NumLvls + aiAttIdxs[iAtt3],
                                                                        catIdx,
                                                                        dVal,
                                                                        dWeight);
                                    m_oColumnDatas[colDataIdx].oBest[iCurAdditive].EndRespondent(dVal, dWeight);

                                    if (m_oExercise.ResponseType == ECbcResponseType.Enum.BEST_WORST)
                                    {
                                        m_oColumnDatas[colDataIdx].oWorst[iCurAdditive].BeginRespondent();
                                        m_oColumnDatas[colDataIdx].oWorst[iCurAdditive].AddCell(aiAttIdxs[iAtt1] * iAtt2NumLvls * iAtt3NumLvls + aiAttIdxs[iAtt2] * iAtt3NumLvls + aiAttIdxs[iAtt3],
                                                                           catIdx,
                                                                           dValWorst,
                                                                           dWeight);
                                        m_oColumnDatas[colDataIdx].oWorst[iCurAdditive].EndRespondent(dValWorst, dWeight);
                                    }
                                    iCurAdditive += 1;
                                }
                            }
                        }
                    }
                    break;
            }

            // The caller passes this back in for the next concept. Starting at 12 with 4
            // attributes returns 16.
            return iOffsetIdx;
        }

        /// <summary>
        /// Gets the number of tables for the report type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>System.Int32.</returns>
        /// <exception cref="System.Exception">The Two-Way Counts Report cannot be run with less than 2 attributes.</exception>
        private int GetNumTables(ReportType type)
        {
            // temp picks the first factor of the product below; it stays 0 for main effects, which
            // return before the product.
            int temp = 0;
            switch (type)
            {
                case ReportType.MAIN_EFFECTS:
                    // Main effects need one table per attribute, and GetRows uses tableNum as that
                    // attribute's index.
                    return m_oAttMgr.Count;

                case ReportType.TWO_WAY:
                    if (m_oAttMgr.Count < 2)
                    {
                        // Thrown before any table is built. CreateReport's finally block and
                        // ComputeClicked's finally block still run, and the exception propagates
                        // to the caller.
                        throw new Exception("The Two-Way Counts Report cannot be run with less than 2 attributes.");
                    }
                    temp = m_oAttMgr.Count - 2;
                    break;
                case ReportType.THREE_WAY:
                    if (m_oAttMgr.Count < 3)
                    {
                        throw new Exception("The Three-Way Counts Report cannot be run with less than 3 attributes.");
                    }

                    temp = m_oAttMgr.Count - 3;
                    break;
            }

            // Multiplies the m_oAttMgr.Count - temp consecutive integers starting at
            // Math.Max(temp, 1). For two-way with 4 attributes, temp is 2, giving 2 × 3 = 6; for
            // three-way with 3 attributes, temp is 0, giving 1 × 2 × 3 = 6.
            return new List<int>(Enumerable.Range(Math.Max(temp, 1), m_oAttMgr.Count - temp)).Aggregate((a, b) => a * b);
        }

        /// <summary>
        /// Gets the rows.
        /// </summary>
        /// <param name="reportType">Type of the report.</param>
        /// <param name="tableNum">The table number.</param>
        /// <param name="colIdx">Index of the col.</param>
        /// <returns>List&lt;CbcCountsMathTable&gt;.</returns>
        private List<CbcCountsMathTable> GetRows(ReportType reportType, int tableNum, int colIdx)
        {
            // Builds the tables for one report column. Each table has one row per level, or per
            // level combination, and one column per category of that column's banner.
            List<CbcCountsMathTable> tables = new List<CbcCountsMathTable>(); ;
            CbcCountsMathTable curTable;
            switch (reportType)
            {
                case ReportType.MAIN_EFFECTS:
                    // For main effects, one table for attribute tableNum, with that attribute's
                    // level count as rows.
                    curTable = new CbcCountsMathTable();
                    curTable.InitTable(m_oAttMgr[tableNum].LevelCount,
                        m_oColumnDatas[colIdx].segVar.Categories.Count);
                    tables.Add(curTable);
                    break;

                case ReportType.TWO_WAY:
                    // For two-way, one table for every pair with iAtt1 < iAtt2, in that order,
                    // whatever tableNum is. An attribute with 3 levels paired with one of 4 gives
                    // a 12-row table.
                    for (int iAtt1 = 0; iAtt1 < m_oAttMgr.Count; iAtt1++)
                    {
                        int iAtt1NumLvls = m_oAttMgr[iAtt1].LevelCount;
                        for (int iAtt2 = 0; iAtt2 < m_oAttMgr.Count; iAtt2++)
                        {
                            if (iAtt1 < iAtt2)
                            {
                                int iAtt2NumLvls = m_oAttMgr[iAtt2].LevelCount;
                                // AttLevels and the missing row and column flags are set here;
                                // WriteTwoWayReport overwrites them before reading the table.
                                curTable = new CbcCountsMathTable
                                {
                                    AttLevels = iAtt2NumLvls * iAtt1NumLvls,
                                    IncludeMissingColumn = true,
                                    IncludeMissingRow = true
                                };
                                curTable.InitTable(iAtt1NumLvls * iAtt2NumLvls,
                                    m_oColumnDatas[colIdx].segVar.Categories.Count);
                                tables.Add(curTable);
                            }
                        }
                    }

                    break;
                case ReportType.THREE_WAY:
                    for (int iAtt1 = 0; iAtt1 < m_oAttMgr.Count; iAtt1++)
                    {
                        int iAtt1NumLvls = m_oAttMgr[iAtt1].LevelCount;
                        for (int iAtt2 = 0; iAtt2 < m_oAttMgr.Count; iAtt2++)
                        {
                            int iAtt2NumLvls = m_oAttMgr[iAtt2].LevelCount;
                            for (int iAtt3 = 0; iAtt3 < m_oAttMgr.Count; iAtt3++)
                            {
                                if (iAtt1 < iAtt2 && iAtt2 < iAtt3)
                                {
                                    int iAtt3NumLvls = m_oAttMgr[iAtt3].LevelCount;
                                    // For three-way, AttLevels is only the third attribute's level
                                    // count, while the rows cover all combinations: 2 × 3 × 4
                                    // levels give 24 rows.
                                    curTable = new CbcCountsMathTable
                                    {
                                        AttLevels = iAtt3NumLvls
                                    };
                                    curTable.InitTable(iAtt1NumLvls * iAtt2NumLvls *
                                                            iAtt3NumLvls,
                                                            m_oColumnDatas[colIdx].segVar.Categories.Count);

                                    tables.Add(curTable);
                                }
                            }
                        }
                    }
                    break;
            }
            return tables;
        }

        /// <summary>
        /// Prepares the report.
        /// </summary>
        private void PrepareReport()
        {
            // Two sheets only when a best-worst exercise is analysed with best and worst matched;
            // every other case writes one sheet.
            m_fpResults.SheetCount = (m_isBestWorst && m_oExerciseAna.CountsReportSettings.BestWorstTaskType == BestWorstBuildOptions.BEST_AND_WORST_MATCH) ? 2 : 1;
            m_fpResults.Protect = false;
            // Arithmetic errors show as double.MinValue, the same value WriteNoneOption writes
            // when a category has no choice tasks.
            m_fpResults.UseDoubleArithmeticError = true;
            m_fpResults.DoubleArithmeticError = double.MinValue;

            // Initialize best sheet
            m_fpResults.Sheet = 0;
            // The sheet is named "CBC Counts" for non-best-worst exercises. For best-worst
            // exercises it is "Best Data", or "Worst Data" when only worst tasks are used.
            m_fpResults.SheetName = (m_isBestWorst) ?
                (m_oExerciseAna.CountsReportSettings.BestWorstTaskType != BestWorstBuildOptions.WORST_TASK) ?
                        "Best Data" : "Worst Data" : "CBC Counts";
            // Sheets start with no rows and two columns; AddRowsBW and AddColsBW grow them as the
            // report is written. Column 0 starts at width 0 and is widened to 2 in ComputeClicked.
            m_fpResults.MaxRows = 0;
            m_fpResults.MaxCols = 2;
            m_fpResults.SetRowHeight(0, 15.25);
            m_fpResults.SetColWidth(0, 0);
            m_fpResults.ClearHeaders();

            // Initialize worst sheet
            if (m_fpResults.SheetCount > 1)
            {
                // The second sheet gets the same empty layout as the first, so rows and spans
                // added to both stay aligned.
                m_fpResults.Sheet = 1;
                m_fpResults.SheetName = "Worst Data";
                m_fpResults.MaxRows = 0;
                m_fpResults.MaxCols = 2;
                m_fpResults.SetRowHeight(0, 15.25);
                m_fpResults.SetColWidth(0, 0);
                m_fpResults.ClearHeaders();
            }
        }

        /// <summary>
        /// Prepares the tables.
        /// </summary>
        /// <param name="reportType">Type of the report.</param>
        private void PrepareTables(ReportType reportType)
        {
            // Both lists are rebuilt for each report type, so tables and temporary filters from a
            // previous level of analysis are dropped.
            m_oColumnDatas = new List<CbcCountsColumnData>();

            m_oFilterManager = new FilterManager();

            List<SegmentVariable> columnSegVars = new List<SegmentVariable>();
            // Create Total Case first
            List<KeyValuePair<string, ValueType>> total = new List<KeyValuePair<string, ValueType>>()
            {
                new KeyValuePair<string, ValueType>(
                    "Total",
                    0)
            };
            SegmentVariable totalSegVar = new SegmentVariable
            {
                Name = ""
            };
            totalSegVar.Categories.AddRange(total);
            columnSegVars.Add(totalSegVar);


            List<string> segsToShow = m_oExerciseAna.CountsReportSettings.Banners;
            RespondentsDataTable respondentData = BRASATEC.ZaldeVia.Data.RespondentsDataTable.ActiveRespondentsDataTable;

            // Banners that are existing segment variables are added in the data table's order, not
            // in the order of the banner list.
            columnSegVars.AddRange(respondentData.SegmentVariables.Where(v => segsToShow.Contains(v.Name)));

            if (columnSegVars.Count - 1 != segsToShow.Count) //The count includes total but the list does not so just compare
            {
                List<string> segVarNames = columnSegVars.Select(v => v.Name).ToList();
                // Banner names not found as segment variables are built from the data's value
                // labels instead.
                List<string> segVarsToAdd = segsToShow.Except(segVarNames).ToList();

                // A banner with no data info entry leaves oInfo null and is left out of the report
                // without a message.
                Dictionary<string, DataInfo> dataInfo = respondentData.GetDataInfo(null, null);
                foreach (string segName in segVarsToAdd)
                {
                    DataInfo oInfo;
                    dataInfo.TryGetValue(segName, out oInfo);
                    if (oInfo != null)
                    {
                        // Each value label becomes a category, together with a temporary filter of
                        // the form "name = value" that MatchesCategory applies during tallying.
                        var labelsForSegVar = oInfo.Owner.GetValueLabels(segName);
                        SegmentVariable bannerSegVar = new SegmentVariable
                        {
                            Name = segName,
                            DataType = typeof(Int64)
                        };
                        foreach (var label in labelsForSegVar)
                        {
                            try
                            {
                                // The filter is added before the value is converted, so it stays
                                // registered even when the conversion throws. The catch then
                                // treats the value as a bool and stores 1 for true and 0 for
                                // false.
                                m_oFilterManager.Filters.Add(new Filter("temp_" + bannerSegVar.Name + "_" + label.Label,
                                    segName + " = " + label.Value,
                                    ""));
                                bannerSegVar.Categories.Add(new KeyValuePair<string, ValueType>(
                                    label.Label,
                                    Convert.ToInt64(label.Value)));
                            }
                            catch (Exception)
                            {
                                bannerSegVar.Categories.Add(new KeyValuePair<string, ValueType>(
                                    label.Label,
                                    ((bool)label.Value) ? 1 : 0));
                            }
                        }
                        columnSegVars.Add(bannerSegVar);
                    }
                }
            }

            foreach (SegmentVariable segVar in columnSegVars)
            {
                // Every column gets a best and a worst none table with one row per category and a
                // single column, which the tally addresses as (j, 0).
                m_oColumnDatas.Add(new CbcCountsColumnData() { segVar = segVar, oBestNoneTable = new CbcCountsMathTable(), oWorstNoneTable = new CbcCountsMathTable() });
                m_oColumnDatas[m_oColumnDatas.Count - 1].oBestNoneTable.InitTable(segVar.Categories.Count, 1);
                m_oColumnDatas[m_oColumnDatas.Count - 1].oWorstNoneTable.InitTable(segVar.Categories.Count, 1);
            }

            // catCt is the number of report columns, the total included. Tables are appended
            // column by column for each table number in turn, through the AddRange of the column
            // data.
            int catCt = m_oColumnDatas.Count;
            int tableCt = GetNumTables(reportType);
            for (int tableNum = 0; tableNum < tableCt; tableNum++)
            {
                for (int colIdx = 0; colIdx < catCt; colIdx++)
                {
                    List<CbcCountsMathTable> curTables = GetRows(reportType, tableNum, colIdx);
                    m_oColumnDatas[colIdx].AddRange(curTables);
                }
            }
        }

        /// <summary>
        /// Writes the main effects report.
        /// </summary>
        /// <param name="fpIdx">Index of the fp.</param>
        /// <param name="tabIdx">Index of the tab.</param>
        /// <returns>System.Int32.</returns>
        private int WriteMainEffectsReport(int fpIdx, int tabIdx)
        {
            // Worst tables are read on the second sheet (tabIdx 1) or when only worst tasks are
            // used; otherwise best tables are read.
            bool useWorst = (tabIdx == 1 || m_oExerciseAna.CountsReportSettings.BestWorstTaskType == BestWorstBuildOptions.WORST_TASK);
            int origLeftFp = fpIdx;
            // The label column is written first, and its returned row ends this block and becomes
            // the method's result; fpIdx below only walks the data cells.
            int retVal = WriteLeftColumnMainEffects(fpIdx);

            // Data starts in column 2, because column 1 holds the labels; each category then takes
            // one column to the right.
            int iFpCol = 2;

            for (int iColIdx = 0; iColIdx < m_oColumnDatas.Count; iColIdx++)
            {
                CbcCountsColumnData colData = m_oColumnDatas[iColIdx];
                AddColsBW(colData.segVar.Categories.Count);
                for (int i = 0; i < colData.segVar.Categories.Count; i++)
                {
                    // Every category column restarts at the block's first row and walks the same
                    // rows the label writer used, so the increments here must match
                    // WriteLeftColumnMainEffects step for step.
                    fpIdx = origLeftFp;
                    for (int j = 0; j < m_oAttMgr.Count; j++)
                    {
                        AttributeBase curAtt = m_oAttMgr[j];
                        fpIdx++;
                        // The banner name is written once, above the first category of each
                        // non-total column, spanning all its categories.
                        if (i == 0 && iColIdx != 0)
                        {
                            AddCellSpanBW(fpIdx - 1, iFpCol, 1, colData.segVar.Categories.Count);
                            m_fpResults.SetHeader(fpIdx - 1, iFpCol, colData.segVar.Name);
                        }

                        KeyValuePair<string, ValueType> cat = colData.segVar.Categories[i];
                        m_fpResults.SetTextRight(fpIdx, iFpCol, cat.Key);
                        fpIdx++;

                        // Unweighted runs show the respondent count; weighted runs show the
                        // weighted total, with the unweighted count on the following row.
                        if (m_oExerciseAna.WeightField == "")
                        {
                            m_fpResults.SetLong(fpIdx, iFpCol, colData.numRespondents[i]);
                        }
                        else
                        {
                            m_fpResults.SetDouble(fpIdx, iFpCol, colData.numWeightedRespondents[i], m_iDecPlaces);
                        }
                        fpIdx++;

                        if (m_oExerciseAna.WeightField != "")
                        {
                            m_fpResults.SetLong(fpIdx, iFpCol, colData.numRespondents[i]);
                            fpIdx++;
                        }

                        CbcCountsMathTable curTable = useWorst ? colData.oWorst[j] : colData.oBest[j];
                        // These table settings are applied before any proportion or chi-square is
                        // read, because the calculations below depend on them.
                        curTable.Interactions = 1;
                        curTable.IncludeMissingRow = false;

                        for (int k = 0; k < curAtt.LevelCount; k++)
                        {
                            // The total column reads each level's proportion across the table;
                            // banner columns read the proportion within category i.
                            double val = (iColIdx == 0) ? curTable.GetRowProportion(k) : curTable.GetCellProportion(k, i);

                            m_fpResults.SetDouble(fpIdx, iFpCol, val, m_iDecPlaces);
                            fpIdx++;
                        }
                        fpIdx++;

                        bool bWarning;
                        int iDF;
                        string strSig;

                        // Within-attribute chi-square for category i, followed by its degrees of
                        // freedom and significance on the next two rows.
                        double dChi = curTable.ComputeChiSquare(i, out bWarning, out iDF, out strSig);
                        m_fpResults.SetDouble(fpIdx, iFpCol, dChi, m_iDecPlaces);
                        fpIdx++;
                        m_fpResults.SetLong(fpIdx, iFpCol, iDF);
                        fpIdx++;
                        m_fpResults.SetTextRight(fpIdx, iFpCol, strSig);
                        fpIdx++;
                        if (bWarning)
                        {
                            // The warning is anchored at the banner's first category column
                            // (iFpCol - i) and spans all its categories, so each warning fills the
                            // same cell range.
                            AddCellSpanBW(fpIdx, iFpCol - i, 1, colData.segVar.Categories.Count);
                            m_fpResults.SetText(fpIdx, iFpCol - i, "Warning:  some cells have an expected value of less than five.");
                        }

                        // The between-group section exists only when there are banners; the
                        // two-row step lands on the row labelled Between Group Chi-Square in the
                        // label column.
                        if (m_oColumnDatas.Count > 1)
                        {
                            fpIdx += 2;
                            if (!colData.bMutuallyExclusive)
                            {
                                if (i == 0)
                                {
                                    AddCellSpanBW(fpIdx, iFpCol, 1, colData.segVar.Categories.Count);
                                    m_fpResults.SetText(fpIdx, iFpCol, "Between Group Chi-Square could not be computed because the banner is not mutually exclusive.");
                                }
                                // Skips the three value rows and the warning row, so the next
                                // attribute starts at the same row as in a mutually exclusive
                                // banner.
                                fpIdx += 4;
                            }
                            else if (i == 0 && iColIdx != 0)
                            {
                                curTable.IncludeMissingRow = false;
                                curTable.IncludeMissingColumn = false;
                                dChi = curTable.ComputeBetweenGroupChiSquare(out bWarning, out iDF, out strSig);
                                m_fpResults.SetDouble(fpIdx, iFpCol, dChi, m_iDecPlaces);
                                fpIdx++;
                                m_fpResults.SetLong(fpIdx, iFpCol, iDF);
                                fpIdx++;
                                m_fpResults.SetTextRight(fpIdx, iFpCol, strSig);
                                fpIdx++;
                                if (bWarning)
                                {
                                    AddCellSpanBW(fpIdx, iFpCol, 1, colData.segVar.Categories.Count);
                                    m_fpResults.SetText(fpIdx, iFpCol, "Warning:  some cells have an expected value of less than five.");
                                }
                                fpIdx++;
                            }
                            else
                            {
                                fpIdx += 4;
                            }
                        }

                        // Steps to the next attribute's block, mirroring the gap the label column
                        // leaves between attributes.
                        fpIdx += 2;
                    }
                    iFpCol++;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Writes the left column for main effects.
        /// </summary>
        /// <param name="fpIdx">Index of the fp.</param>
        /// <returns>System.Int32.</returns>
        private int WriteLeftColumnMainEffects(int fpIdx)
        {
            // One column per report column is added here; the data writers then add one per
            // category.
            AddColsBW(m_oColumnDatas.Count);
            for (int iAttIdx = 0; iAttIdx < m_oAttMgr.Count; iAttIdx++)
            {
                AttributeBase curAtt = m_oAttMgr[iAttIdx];
                string strAttName = curAtt.FriendlyLabelOrDisplayTextIfNone;
                // Rows are reserved on every sheet just before they are written, so the row count
                // keeps pace with fpIdx.
                AddRowsBW(3);

                // The attribute header goes on the first row; the row after it is left for the
                // category labels the data writers fill in.
                m_fpResults.SetHeader(fpIdx, 1, strAttName);
                fpIdx++;
                AddRowsBW(2);
                fpIdx++;

                m_fpResults.SetTextRight(fpIdx, 1, "Total Respondents");
                fpIdx++;
                // The unweighted total row exists only in weighted runs, matching the extra row
                // the data writers skip.
                if (m_oExerciseAna.WeightField != "")
                {
                    m_fpResults.SetTextRight(fpIdx, 1, "Unweighted Total");
                    fpIdx++;
                }

                AddRowsBW(curAtt.LevelCount);
                // One row per level, in level order, which is the row order GetRowProportion and
                // GetCellProportion are read in.
                for (int iLvlIdx = 0; iLvlIdx < curAtt.LevelCount; iLvlIdx++)
                {
                    AttributeLevel curLvl = curAtt.GetLevel(iLvlIdx);
                    string strLvlName = curLvl.FriendlyLabelOrDisplayTextIfNone;

                    m_fpResults.SetTextRight(fpIdx, 1, strLvlName);
                    fpIdx++;
                }
                fpIdx++;

                AddRowsBW(3);
                m_fpResults.SetText(fpIdx, 1, "Within Att. Chi-Square");
                fpIdx++;
                m_fpResults.SetText(fpIdx, 1, "D.F.");
                fpIdx++;
                m_fpResults.SetText(fpIdx, 1, "Significance");
                // The between-group labels sit three rows below Significance, where the data
                // writers put the between-group values.
                if (m_oColumnDatas.Count > 1)
                {
                    AddRowsBW(6);
                    fpIdx += 3;
                    m_fpResults.SetText(fpIdx, 1, "Between Group Chi-Square");
                    fpIdx++;
                    m_fpResults.SetText(fpIdx, 1, "D.F.");
                    fpIdx++;
                    m_fpResults.SetText(fpIdx, 1, "Significance");
                    fpIdx++;
                }

                // Three rows separate attributes, and two follow the last one; the returned row is
                // where the next block or the none section starts.
                if (iAttIdx != m_oAttMgr.Count - 1)
                {
                    AddRowsBW(3);
                    fpIdx += 3;
                }
                else
                {
                    fpIdx += 2;
                }
            }
            return fpIdx;
        }

        /// <summary>
        /// Adds the cell span bw.
        /// </summary>
        /// <param name="rowIdx">Index of the row.</param>
        /// <param name="colIdx">Index of the col.</param>
        /// <param name="numRows">The number rows.</param>
        /// <param name="numCols">The number cols.</param>
        private void AddCellSpanBW(int rowIdx, int colIdx, int numRows, int numCols)
        {
            // The span is applied on every sheet, so both sheets keep identical merged cells, and
            // then the previously current sheet is selected again.
            int currentSheet = m_fpResults.Sheet;
            for (int i = 0; i < m_fpResults.SheetCount; i++)
            {
                m_fpResults.Sheet = i;
                m_fpResults.AddCellSpan(rowIdx, colIdx, numRows, numCols);
            }
            m_fpResults.Sheet = currentSheet;
        }

        /// <summary>
        /// Adds the rows bw.
        /// </summary>
        /// <param name="numRows">The number rows.</param>
        private void AddRowsBW(int numRows)
        {
            // Grows every sheet by the same number of rows, so later writes to sheet 1 at sheet
            // 0's rows stay in range. With two sheets of 10 rows, AddRowsBW(3) leaves both at 13.
            if (m_bDontAddRows) { return; }
            int currentSheet = m_fpResults.Sheet;
            for (int i = 0; i < m_fpResults.SheetCount; i++)
            {
                m_fpResults.Sheet = i;
                m_fpResults.MaxRows += numRows;
            }
            m_fpResults.Sheet = currentSheet;
        }

        /// <summary>
        /// Adds the cols bw.
        /// </summary>
        /// <param name="numCols">The number cols.</param>
        private void AddColsBW(int numCols)
        {
            // Grows every sheet's column count together; like AddRowsBW it does nothing during the
            // second worst pass.
            if (m_bDontAddRows) { return; }
            int currentSheet = m_fpResults.Sheet;
            for (int i = 0; i < m_fpResults.SheetCount; i++)
            {
                m_fpResults.Sheet = i;
                m_fpResults.MaxCols += numCols;
            }
            m_fpResults.Sheet = currentSheet;
        }

        /// <summary>
        /// Writes the left column for two way.
        /// </summary>
        /// <param name="fpIdx">Index of the fp.</param>
        /// <returns>System.Int32.</returns>
        private int WriteLeftColumnTwoWay(int fpIdx)
        {
            // The two-way label block uses columns 1 and 2 for the level names, so data starts in
            // column 3.
            AddColsBW(m_oColumnDatas.Count);
            for (int iAtt1Idx = 0; iAtt1Idx < m_oAttMgr.Count; iAtt1Idx++)
            {
                AttributeBase curAtt1 = m_oAttMgr[iAtt1Idx];
                string strAtt1Name = curAtt1.FriendlyLabelOrDisplayTextIfNone;

                for (int iAtt2Idx = 0; iAtt2Idx < m_oAttMgr.Count; iAtt2Idx++)
                {
                    if (iAtt1Idx < iAtt2Idx)
                    {
                        AttributeBase curAtt2 = m_oAttMgr[iAtt2Idx];
                        string strAtt2Name = curAtt2.FriendlyLabelOrDisplayTextIfNone;
                        AddRowsBW(3);
                        // One block per attribute pair, headed "first x second"; the next row
                        // carries the column labels.
                        m_fpResults.SetHeader(fpIdx, 1, strAtt1Name + " x " + strAtt2Name);
                        fpIdx++;
                        // "Total" is written in column 3 of the category label row, which is also
                        // the total column's first data column.
                        m_fpResults.SetTextRight(fpIdx, 3, "Total");
                        fpIdx++;
                        AddRowsBW(2);
                        m_fpResults.SetTextRight(fpIdx, 1, "Total Respondents");
                        fpIdx++;
                        if (m_oExerciseAna.WeightField != "")
                        {
                            m_fpResults.SetTextRight(fpIdx, 1, "Unweighted Total");
                            fpIdx++;
                        }

                        for (int iLvl1Idx = 0; iLvl1Idx < curAtt1.LevelCount; iLvl1Idx++)
                        {
                            AttributeLevel curLvl1 = curAtt1.GetLevel(iLvl1Idx);
                            string strLvl1Name = curLvl1.FriendlyLabelOrDisplayTextIfNone;
                            // Rows run with the first attribute's level outer and the second's
                            // inner, matching the index level1 × levels2 + level2 used in the
                            // tally and in WriteTwoWayReport.
                            for (int iLvl2Idx = 0; iLvl2Idx < curAtt2.LevelCount; iLvl2Idx++)
                            {
                                AttributeLevel curLvl2 = curAtt2.GetLevel(iLvl2Idx);
                                string strLvl2Name = curLvl2.FriendlyLabelOrDisplayTextIfNone;
                                AddRowsBW(1);
                                m_fpResults.SetTextRight(fpIdx, 1, strLvl1Name);
                                m_fpResults.SetTextRight(fpIdx, 2, strLvl2Name);
                                fpIdx++;
                            }
                        }
                        fpIdx++;

                        AddRowsBW(3);
                        // Interaction chi-square labels follow one blank row after the level rows,
                        // then the between-group labels when banners exist, then a three-row gap
                        // before the next pair.
                        m_fpResults.SetText(fpIdx, 1, "Interaction Chi-Square");
                        fpIdx++;
                        m_fpResults.SetText(fpIdx, 1, "D.F.");
                        fpIdx++;
                        m_fpResults.SetText(fpIdx, 1, "Significance");
                        if (m_oColumnDatas.Count > 1)
                        {
                            AddRowsBW(6);
                            fpIdx += 3;
                            m_fpResults.SetText(fpIdx, 1, "Between Group Chi-Square");
                            fpIdx++;
                            m_fpResults.SetText(fpIdx, 1, "D.F.");
                            fpIdx++;
                            m_fpResults.SetText(fpIdx, 1, "Significance");
                            fpIdx++;
                        }
                        AddRowsBW(3);
                        fpIdx += 3;
                    }
                }
            }
            return fpIdx;
        }

        /// <summary>
        /// Writes the left column for three way.
        /// </summary>
        /// <param name="fpIdx">Index of the fp.</param>
        /// <returns>System.Int32.</returns>
        private int WriteLeftColumnThreeWay(int fpIdx)
        {
            // The three-way block uses columns 1 to 3 for level names, so data starts in column 4,
            // and it has no chi-square rows.
            AddColsBW(m_oColumnDatas.Count);
            for (int iAtt1Idx = 0; iAtt1Idx < m_oAttMgr.Count; iAtt1Idx++)
            {
                AttributeBase curAtt1 = m_oAttMgr[iAtt1Idx];
                string strAtt1Name = curAtt1.FriendlyLabelOrDisplayTextIfNone;

                for (int iAtt2Idx = 0; iAtt2Idx < m_oAttMgr.Count; iAtt2Idx++)
                {
                    AttributeBase curAtt2 = m_oAttMgr[iAtt2Idx];
                    string strAtt2Name = curAtt2.FriendlyLabelOrDisplayTextIfNone;
                    for (int iAtt3Idx = 0; iAtt3Idx < m_oAttMgr.Count; iAtt3Idx++)
                    {
                        if (iAtt1Idx < iAtt2Idx && iAtt2Idx < iAtt3Idx)
                        {
                            AttributeBase curAtt3 = m_oAttMgr[iAtt3Idx];
                            string strAtt3Name = curAtt3.FriendlyLabelOrDisplayTextIfNone;
                            AddRowsBW(3);
                            // The header row is followed by an unlabeled row where the data writer
                            // puts the category labels.
                            m_fpResults.SetHeader(fpIdx, 1, strAtt1Name + " x " + strAtt2Name + " x " + strAtt3Name);
                            fpIdx++;
                            fpIdx++;
                            AddRowsBW(2);
                            m_fpResults.SetTextRight(fpIdx, 1, "Total Respondents");
                            fpIdx++;
                            if (m_oExerciseAna.WeightField != "")
                            {
                                m_fpResults.SetTextRight(fpIdx, 1, "Unweighted Total");
                                fpIdx++;
                            }

                            for (int iLvl1Idx = 0; iLvl1Idx < curAtt1.LevelCount; iLvl1Idx++)
                            {
                                AttributeLevel curLvl1 = curAtt1.GetLevel(iLvl1Idx);
                                string strLvl1Name = curLvl1.FriendlyLabelOrDisplayTextIfNone;
                                for (int iLvl2Idx = 0; iLvl2Idx < curAtt2.LevelCount; iLvl2Idx++)
                                {
                                    AttributeLevel curLvl2 = curAtt2.GetLevel(iLvl2Idx);
                                    string strLvl2Name = curLvl2.FriendlyLabelOrDisplayTextIfNone;
                                    // The three nested level loops produce rows in the same order
                                    // as the index level1 × L2 × L3 + level2 × L3 + level3.
                                    for (int iLvl3Idx = 0; iLvl3Idx < curAtt3.LevelCount; iLvl3Idx++)
                                    {
                                        AttributeLevel curLvl3 = curAtt3.GetLevel(iLvl3Idx);
                                        string strLvl3Name = curLvl3.FriendlyLabelOrDisplayTextIfNone;
                                        AddRowsBW(1);
                                        m_fpResults.SetTextRight(fpIdx, 1, strLvl1Name);
                                        m_fpResults.SetTextRight(fpIdx, 2, strLvl2Name);
                                        m_fpResults.SetTextRight(fpIdx, 3, strLvl3Name);
                                        fpIdx++;
                                    }
                                }
                            }
                            fpIdx++;
                            AddRowsBW(2);
                        }
                    }
                }
            }
            return fpIdx;
        }

        /// <summary>
        /// Writes the none option.
        /// </summary>
        /// <param name="fpIdx">Index of the fp.</param>
        private void WriteNoneOption(int fpIdx)
        {
            // The none section is written only for the traditional none alternative; otherwise
            // nothing is added after the report blocks.
            if (m_oExercise.NoneOptionSettings.NoneOption == ENoneAlternative.Enum.TRADITIONAL)
            {
                AddRowsBW(2);
                fpIdx++;
                m_fpResults.SetHeader(fpIdx, 1, "None");
                fpIdx++;
                // origLeftFp is the category label row; the Total Respondents label is on the row
                // below, and each category column restarts from origLeftFp.
                int origLeftFp = fpIdx;
                AddRowsBW(1);
                fpIdx++;

                int iFpCol = 2;

                m_fpResults.SetTextRight(fpIdx, 1, "Total Respondents");
                if (m_oExerciseAna.WeightField != "")
                {
                    AddRowsBW(1);
                    fpIdx++;
                    m_fpResults.SetTextRight(fpIdx, 1, "Unweighted Respondents");
                }

                // Sheet 0 shows worst none proportions only when only worst tasks are used;
                // otherwise it shows best ones.
                bool useWorst = m_oExerciseAna.CountsReportSettings.BestWorstTaskType == BestWorstBuildOptions.WORST_TASK;
                for (int iColIdx = 0; iColIdx < m_oColumnDatas.Count; iColIdx++)
                {
                    CbcCountsColumnData colData = m_oColumnDatas[iColIdx];
                    for (int i = 0; i < colData.segVar.Categories.Count; i++)
                    {
                        CbcCountsMathTable curNoneTable = useWorst ? colData.oWorstNoneTable : colData.oBestNoneTable;
                        fpIdx = origLeftFp;
                        if (i == 0 && iColIdx != 0)
                        {
                            AddCellSpanBW(fpIdx - 1, iFpCol, 1, colData.segVar.Categories.Count);
                            m_fpResults.SetHeader(fpIdx - 1, iFpCol, colData.segVar.Name);
                        }
                        KeyValuePair<string, ValueType> cat = colData.segVar.Categories[i];
                        m_fpResults.SetTextRight(fpIdx, iFpCol, cat.Key);
                        fpIdx++;
                        if (m_oExerciseAna.WeightField == "")
                        {
                            m_fpResults.SetLong(fpIdx, iFpCol, colData.numRespondents[i]);
                        }
                        else
                        {
                            m_fpResults.SetDouble(fpIdx, iFpCol, colData.numWeightedRespondents[i], m_iDecPlaces);
                        }
                        fpIdx++;

                        if (m_oExerciseAna.WeightField != "")
                        {
                            m_fpResults.SetLong(fpIdx, iFpCol, colData.numRespondents[i]);
                            fpIdx++;
                        }

                        AddRowsBW(2);
                        m_fpResults.SetTextRight(fpIdx, 1, "None Chosen");
                        // A category with no counted choice tasks gets double.MinValue, the value
                        // PrepareReport sets as the spread's arithmetic error marker.
                        m_fpResults.SetDouble(fpIdx, iFpCol, (colData.numTotalChoiceTasks[i] == 0) ? Double.MinValue : curNoneTable.GetCellProportion(i, 0), m_iDecPlaces);
                        fpIdx++;

                        // For a non-exclusive banner the message goes on the first category only,
                        // and each category column moves down three rows.
                        if (!colData.bMutuallyExclusive)
                        {
                            if (i == 0)
                            {
                                fpIdx++;
                                AddCellSpanBW(fpIdx, iFpCol, 1, colData.segVar.Categories.Count);
                                m_fpResults.SetText(fpIdx, iFpCol, "Between Group Chi-Square could not be computed because the banner is not mutually exclusive.");
                            }
                            fpIdx += 3;
                        }
                        else if (i == 0 && iColIdx != 0)
                        {
                            curNoneTable.IncludeMissingRow = false;
                            curNoneTable.IncludeMissingColumn = false;
                            curNoneTable.Interactions = 1;
                            bool warning;
                            int df;
                            string strSig;
                            var betweenGroupChiSquare = curNoneTable.ComputeChiSquare(0, out warning, out df, out strSig);
                            fpIdx++;
                            m_fpResults.SetText(fpIdx, 1, "Between Group Chi-Square");
                            m_fpResults.SetDouble(fpIdx, iFpCol, betweenGroupChiSquare, m_iDecPlaces);
                            fpIdx++;
                            m_fpResults.SetLong(fpIdx, iFpCol, df);
                            m_fpResults.SetText(fpIdx, 1, "D.F.");
                            AddRowsBW(1);
                            fpIdx++;
                            m_fpResults.SetTextRight(fpIdx, iFpCol, strSig);
                            m_fpResults.SetText(fpIdx, 1, "Significance");
                            fpIdx++;
                            if (warning)
                            {
                                AddCellSpanBW(fpIdx, iFpCol, 1, colData.segVar.Categories.Count);
                                m_fpResults.SetText(fpIdx, iFpCol, "Warning:  some cells have an expected value of less than five.");
                            }
                            fpIdx++;
                        }
                        iFpCol++;
                    }
                }

                // For best-worst runs with a second sheet, a worst none section is also
                // written on sheet 1 starting at the row where sheet 0 ended, and then sheet 0 is
                // made current again.
                if (m_oExercise.ResponseType == ECbcResponseType.Enum.BEST_WORST && m_oExerciseAna.CountsReportSettings.BestWorstTaskType != BestWorstBuildOptions.WORST_TASK && m_fpResults.SheetCount > 1)
                {
                    m_fpResults.Sheet = 1;
                    AddRowsBW(2);
                    m_fpResults.SetHeader(fpIdx, 1, "None");
                    fpIdx++;
                    origLeftFp = fpIdx;
                    AddRowsBW(1);
                    iFpCol = 2;
                    fpIdx++;

                    m_fpResults.SetTextRight(fpIdx, 1, "Total Respondents");

                    // Sheet 1 repeats the section with the worst none table. The unweighted count
                    // comes right after the category label, and in weighted runs the weighted
                    // count follows on the next row.
                    for (int iColIdx = 0; iColIdx < m_oColumnDatas.Count; iColIdx++)
                    {
                        CbcCountsColumnData colData = m_oColumnDatas[iColIdx];
                        for (int i = 0; i < colData.segVar.Categories.Count; i++)
                        {
                            fpIdx = origLeftFp;
                            if (i == 0 && iColIdx != 0)
                            {
                                AddCellSpanBW(fpIdx - 1, iFpCol, 1, colData.segVar.Categories.Count);
                                m_fpResults.SetHeader(fpIdx - 1, iFpCol, colData.segVar.Name);
                            }
                            KeyValuePair<string, ValueType> cat = colData.segVar.Categories[i];
                            m_fpResults.SetTextRight(fpIdx, iFpCol, cat.Key);
                            fpIdx++;

                            m_fpResults.SetLong(fpIdx, iFpCol, colData.numRespondents[i]);
                            fpIdx++;
                            if (m_oExerciseAna.WeightField != "")
                            {
                                AddRowsBW(2);
                                m_fpResults.SetTextRight(fpIdx, 1, "Total Respondents");
                                m_fpResults.SetDouble(fpIdx, iFpCol, colData.numWeightedRespondents[i], m_iDecPlaces);
                                fpIdx++;
                            }

                            AddRowsBW(2);
                            m_fpResults.SetText(fpIdx, 1, "None Chosen:");
                            // This section always reads the worst none table, whatever the task
                            // type.
                            m_fpResults.SetDouble(fpIdx, iFpCol, (colData.numTotalChoiceTasks[i] == 0) ? Double.MinValue : colData.oWorstNoneTable.GetCellProportion(i, 0), m_iDecPlaces);
                            fpIdx++;

                            if (!colData.bMutuallyExclusive)
                            {
                                if (i == 0)
                                {
                                    fpIdx++;
                                    AddCellSpanBW(fpIdx, iFpCol, 1, colData.segVar.Categories.Count);
                                    m_fpResults.SetText(fpIdx, iFpCol, "Between Group Chi-Square could not be computed because the banner is not mutually exclusive.");
                                }
                                fpIdx += 3;
                            }
                            else if (i == 0 && iColIdx != 0)
                            {
                                colData.oWorstNoneTable.IncludeMissingRow = false;
                                colData.oWorstNoneTable.IncludeMissingColumn = false;
                                colData.oWorstNoneTable.Interactions = 1;
                                bool warning;
                                int df;
                                string strSig;
                                var betweenGroupChiSquare = colData.oWorstNoneTable.ComputeChiSquare(0, out warning, out df, out strSig);
                                fpIdx++;
                                m_fpResults.SetText(fpIdx, 1, "Between Group Chi-Square");
                                m_fpResults.SetDouble(fpIdx, iFpCol, betweenGroupChiSquare, m_iDecPlaces);
                                fpIdx++;
                                m_fpResults.SetLong(fpIdx, iFpCol, df);
                                m_fpResults.SetText(fpIdx, 1, "D.F.");
                                fpIdx++;
                                m_fpResults.SetTextRight(fpIdx, iFpCol, strSig);
                                m_fpResults.SetText(fpIdx, 1, "Significance");
                                fpIdx++;
                                if (warning)
                                {
                                    AddCellSpanBW(fpIdx, iFpCol, 1, colData.segVar.Categories.Count);
                                    m_fpResults.SetText(fpIdx, iFpCol, "Warning:  some cells have an expected value of less than five.");
                                }
                                fpIdx++;
                            }
                            iFpCol++;
                        }
                    }
                }

                // Sheet 0 is selected again, as ComputeClicked expects when it formats and saves.
                m_fpResults.Sheet = 0;
            }
        }

        /// <summary>
        /// Writes the sheet.
        /// </summary>
        /// <param name="reportType">Type of the report.</param>
        /// <param name="tabIdx">Index of the tab.</param>
        /// <param name="fpIdx">Index of the fp.</param>
        /// <returns>System.Int32.</returns>
        private int WriteSheet(ReportType reportType, int tabIdx, int fpIdx)
        {
            // The sheet is selected and tabIdx is overwritten in one step. Best-only and
            // worst-only runs always write sheet 0, so a requested tabIdx of 1 becomes 0 for them.
            tabIdx = m_fpResults.Sheet =
                (m_oExerciseAna.CountsReportSettings.BestWorstTaskType != BestWorstBuildOptions.BEST_TASK &&
                m_oExerciseAna.CountsReportSettings.BestWorstTaskType != BestWorstBuildOptions.WORST_TASK) ?
                tabIdx : 0;

            // Each writer returns the row where its block ends, which becomes the start of the
            // next block.
            switch (reportType)
            {
                case ReportType.MAIN_EFFECTS:
                    fpIdx = WriteMainEffectsReport(fpIdx, tabIdx);
                    break;
                case ReportType.TWO_WAY:
                    fpIdx = WriteTwoWayReport(fpIdx, tabIdx);
                    break;
                case ReportType.THREE_WAY:
                    fpIdx = WriteThreeWayReport(fpIdx, tabIdx);
                    break;
            }

            return fpIdx;
        }

        /// <summary>
        /// Writes the task filter.
        /// </summary>
        private void WriteTaskFilter()
        {
            // Row 1 holds the label and the summary text, the text spanning three columns. Row 2
            // holds the included task names, spanning four columns. The spans are applied to all
            // sheets.
            m_fpResults.SetText(1, 1, "Choice Tasks Included");
            string taskText = GetFilterText(out string names);
            AddCellSpanBW(1, 2, 1, 3);
            m_fpResults.SetText(1, 2, taskText);
            AddCellSpanBW(2, 2, 1, 4);
            m_fpResults.SetText(2, 2, names);

            // For the two-sheet best-worst output, the same texts are copied to sheet 1; the spans
            // were already applied there by AddCellSpanBW.
            if (m_oExercise.ResponseType == ECbcResponseType.Enum.BEST_WORST && m_oExerciseAna.CountsReportSettings.BestWorstTaskType != BestWorstBuildOptions.WORST_TASK && m_fpResults.SheetCount > 1)
            {
                m_fpResults.Sheet = 1;
                m_fpResults.SetText(1, 1, "Choice Tasks Included");
                m_fpResults.SetText(1, 2, taskText);
                m_fpResults.SetText(2, 2, names);
                m_fpResults.Sheet = 0;
            }
        }
        /// <summary>
        /// Writes the weightings.
        /// </summary>
        /// <param name="fpIdx">Index of the fp.</param>
        /// <returns>System.Int32.</returns>
        private int WriteWeightings(int fpIdx)
        {
            // Without a weight field, no row is used and the starting row is returned unchanged.
            if (m_oExerciseAna.WeightField == "")
                return fpIdx;
            AddRowsBW(2);

            m_fpResults.SetText(fpIdx, 1, "Weighting Field");
            m_fpResults.SetText(fpIdx, 2, m_oExerciseAna.WeightField);
            // The weighting row is mirrored on sheet 1 at the same row when there are two sheets.
            if (m_oExercise.ResponseType == ECbcResponseType.Enum.BEST_WORST && m_oExerciseAna.CountsReportSettings.BestWorstTaskType != BestWorstBuildOptions.WORST_TASK && m_fpResults.SheetCount > 1)
            {
                m_fpResults.Sheet = 1;
                m_fpResults.SetText(fpIdx, 1, "Weighting Field");
                m_fpResults.SetText(fpIdx, 2, m_oExerciseAna.WeightField);
                m_fpResults.Sheet = 0;
            }
            fpIdx++;

            return fpIdx;
        }

        /// <summary>
        /// Writes the filters.
        /// </summary>
        /// <param name="fpIdx">Index of the fp.</param>
        /// <returns>System.Int32.</returns>
        private int WriteFilters(int fpIdx)
        {
            // With no filters, no rows are used and the start row is returned unchanged.
            if (m_oExerciseAna.Filters.Count == 0)
                return fpIdx;
            // One row per filter: the label goes on the first row and each filter in column 2.
            // Sheet 1 repeats the same rows from filtersStartIdx.
            AddRowsBW(m_oExerciseAna.Filters.Count);
            m_fpResults.SetText(fpIdx, 1, "Filters");
            int filtersStartIdx = fpIdx;
            foreach (string filter in m_oExerciseAna.Filters)
            {
                m_fpResults.SetText(fpIdx++, 2, filter);
            }
            if (m_oExercise.ResponseType == ECbcResponseType.Enum.BEST_WORST && m_oExerciseAna.CountsReportSettings.BestWorstTaskType != BestWorstBuildOptions.WORST_TASK && m_fpResults.SheetCount > 1)
            {
                m_fpResults.Sheet = 1;
                fpIdx = filtersStartIdx;
                m_fpResults.SetText(fpIdx, 1, "Filters");
                foreach (string filter in m_oExerciseAna.Filters)
                {
                    m_fpResults.SetText(fpIdx++, 2, filter);
                }
                m_fpResults.Sheet = 0;
            }
            // Adds one blank row after the filters. Two filters starting at row 4 fill rows 4 and
            // 5 and return 7.
            fpIdx++;

            return fpIdx;
        }

        /// <summary>
        /// Gets the filter text.
        /// </summary>
        /// <param name="taskNames">The task names.</param>
        /// <returns>System.String.</returns>
        private string GetFilterText(out string taskNames)
        {
            int numRandomTasks = 0;
            int numFixedTasks = 0;
            bool anyExcluded = false;
            List<string> actualNames = new List<string>();
            // Every question named with the exercise name and an underscore is counted. Names in
            // TasksNotIncluded mark the selection as partial; the others are listed without the
            // prefix.
            foreach (string name in GlobalVariablesSingleton.Study.QuestionManager.GetQuestionNamesWithPrefix(m_oExercise.Name + "_"))
            {
                if (m_oExerciseAna.TasksNotIncluded.Contains(name))
                    anyExcluded = true;
                else
                {
                    string actualName = name.Substring(m_oExercise.Name.Length + 1);
                    // Names starting with "Random" count as random tasks, and every other included
                    // name counts as fixed.
                    if (actualName.StartsWith("Random"))
                        numRandomTasks++;
                    else
                        numFixedTasks++;
                    actualNames.Add(actualName);
                }
            }

            taskNames = string.Join(", ", actualNames);
            // "All" when nothing was excluded, "None" when nothing remains, otherwise counts such
            // as "3 Random - 1 Fixed". With no matching questions at all, the result is "All" with
            // an empty name list.
            if (!anyExcluded)
                return "All";
            else if (numRandomTasks == 0 && numFixedTasks == 0)
                return "None";
            else
                return numRandomTasks + " Random - " + numFixedTasks + " Fixed";
        }

        /// <summary>
        /// Writes the three way report.
        /// </summary>
        /// <param name="fpIdx">Index of the fp.</param>
        /// <param name="tabIdx">Index of the tab.</param>
        /// <returns>System.Int32.</returns>
        private int WriteThreeWayReport(int fpIdx, int tabIdx)
        {
            // Worst tables are read on the second sheet or in worst-only runs, as in the other
            // report writers.
            bool useWorst = (tabIdx == 1 || m_oExerciseAna.CountsReportSettings.BestWorstTaskType == BestWorstBuildOptions.WORST_TASK);

            int origLeftFp = fpIdx;
            int retVal = WriteLeftColumnThreeWay(fpIdx);

            // Data starts in column 4, past the three level-name columns written by
            // WriteLeftColumnThreeWay.
            int iFpCol = 4;

            for (int iColIdx = 0; iColIdx < m_oColumnDatas.Count; iColIdx++)
            {
                CbcCountsColumnData colData = m_oColumnDatas[iColIdx];
                AddColsBW(colData.segVar.Categories.Count);
                for (int i = 0; i < colData.segVar.Categories.Count; i++)
                {
                    fpIdx = origLeftFp;
                    // iTableIdx restarts for every category and advances once per triple, in the
                    // same order the tables were created and the tally filled them.
                    int iTableIdx = 0;
                    for (int j = 0; j < m_oAttMgr.Count; j++)
                    {
                        AttributeBase curAtt1 = m_oAttMgr[j];
                        for (int k = 0; k < m_oAttMgr.Count; k++)
                        {
                            AttributeBase curAtt2 = m_oAttMgr[k];
                            for (int l = 0; l < m_oAttMgr.Count; l++)
                            {
                                if (j < k && k < l)
                                {
                                    AttributeBase curAtt3 = m_oAttMgr[l];
                                    fpIdx++;
                                    if (i == 0 && iColIdx != 0)
                                    {
                                        AddCellSpanBW(fpIdx - 1, iFpCol, 1, colData.segVar.Categories.Count);
                                        m_fpResults.SetHeader(fpIdx - 1, iFpCol, colData.segVar.Name);
                                    }

                                    KeyValuePair<string, ValueType> cat = colData.segVar.Categories[i];
                                    m_fpResults.SetTextRight(fpIdx, iFpCol, cat.Key);
                                    fpIdx++;
                                    if (m_oExerciseAna.WeightField == "")
                                    {
                                        m_fpResults.SetLong(fpIdx, iFpCol, colData.numRespondents[i]);
                                    }
                                    else
                                    {
                                        m_fpResults.SetDouble(fpIdx, iFpCol, colData.numWeightedRespondents[i], m_iDecPlaces);
                                    }
                                    fpIdx++;

                                    if (m_oExerciseAna.WeightField != "")
                                    {
                                        m_fpResults.SetLong(fpIdx, iFpCol, colData.numRespondents[i]);
                                        fpIdx++;
                                    }

                                    CbcCountsMathTable curTable = useWorst ? colData.oWorst[iTableIdx] : colData.oBest[iTableIdx];
                                    // Three-way settings are applied before the proportions are
                                    // read; this block writes no chi-square rows.
                                    curTable.Interactions = 3;
                                    curTable.IncludeMissingRow = false;
                                    curTable.IncludeMissingColumn = true;
                                    for (int w = 0; w < curAtt1.LevelCount; w++)
                                    {
                                        for (int x = 0; x < curAtt2.LevelCount; x++)
                                        {
                                            for (int y = 0; y < curAtt3.LevelCount; y++)
                                            {
                                                // The row index matches the tally's triple index.
                                                // With 3 levels on the second attribute and 2 on the
                                                // third, levels 1, 2 and 1 read row 11.
                                                double val = (iColIdx == 0) ? curTable.GetRowProportion(w * curAtt2.LevelCount * curAtt3.LevelCount + x * curAtt3.LevelCount + y) : curTable.GetCellProportion(w * curAtt2.LevelCount * curAtt3.LevelCount + x * curAtt3.LevelCount + y, i);

                                                m_fpResults.SetDouble(fpIdx, iFpCol, val, m_iDecPlaces);
                                                fpIdx++;
                                            }
                                        }
                                    }

                                    iTableIdx++;

                                    // One blank row after the level rows, matching the single row
                                    // the label writer skips at the end of each triple.
                                    fpIdx++;
                                }
                            }
                        }
                    }
                    iFpCol++;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Writes the two way report.
        /// </summary>
        /// <param name="fpIdx">Index of the fp.</param>
        /// <param name="tabIdx">Index of the tab.</param>
        /// <returns>System.Int32.</returns>
        private int WriteTwoWayReport(int fpIdx, int tabIdx)
        {
            bool useWorst = (tabIdx == 1 || m_oExerciseAna.CountsReportSettings.BestWorstTaskType == BestWorstBuildOptions.WORST_TASK);
            int origLeftFp = fpIdx;
            int retVal = WriteLeftColumnTwoWay(fpIdx);

            // Data starts in column 3, past the two level-name columns.
            int iFpCol = 3;
            for (int iColIdx = 0; iColIdx < m_oColumnDatas.Count; iColIdx++)
            {
                CbcCountsColumnData colData = m_oColumnDatas[iColIdx];
                AddColsBW(colData.segVar.Categories.Count);
                for (int i = 0; i < colData.segVar.Categories.Count; i++)
                {
                    fpIdx = origLeftFp;
                    int iTableIdx = 0;
                    for (int j = 0; j < m_oAttMgr.Count; j++)
                    {
                        AttributeBase curAtt1 = m_oAttMgr[j];
                        for (int k = 0; k < m_oAttMgr.Count; k++)
                        {
                            if (j < k)
                            {
                                AttributeBase curAtt2 = m_oAttMgr[k];
                                fpIdx++;
                                if (i == 0 && iColIdx != 0)
                                {
                                    AddCellSpanBW(fpIdx - 1, iFpCol, 1, colData.segVar.Categories.Count);
                                    m_fpResults.SetHeader(fpIdx - 1, iFpCol, colData.segVar.Name);
                                }

                                KeyValuePair<string, ValueType> cat = colData.segVar.Categories[i];
                                m_fpResults.SetTextRight(fpIdx, iFpCol, cat.Key);
                                fpIdx++;
                                if (m_oExerciseAna.WeightField == "")
                                {
                                    m_fpResults.SetLong(fpIdx, iFpCol, colData.numRespondents[i]);
                                }
                                else
                                {
                                    m_fpResults.SetDouble(fpIdx, iFpCol, colData.numWeightedRespondents[i], m_iDecPlaces);
                                }
                                fpIdx++;

                                if (m_oExerciseAna.WeightField != "")
                                {
                                    m_fpResults.SetLong(fpIdx, iFpCol, colData.numRespondents[i]);
                                    fpIdx++;
                                }

                                // The table is picked by its position among the pairs, and
                                // iTableIdx restarts for each category column.
                                CbcCountsMathTable curTable = useWorst ? m_oColumnDatas[iColIdx].oWorst[iTableIdx] : m_oColumnDatas[iColIdx].oBest[iTableIdx];
                                iTableIdx++;
                                curTable.Interactions = 2;
                                curTable.IncludeMissingRow = false;
                                curTable.IncludeMissingColumn = true;
                                // AttLevels is set to the first attribute's level count here,
                                // replacing the product that GetRows set.
                                curTable.AttLevels = curAtt1.LevelCount;
                                for (int l = 0; l < curAtt1.LevelCount; l++)
                                {
                                    for (int m = 0; m < curAtt2.LevelCount; m++)
                                    {
                                        // Row index level1 × levels2 + level2, the same order as
                                        // the label rows and the tally.
                                        double val = (iColIdx == 0) ? curTable.GetRowProportion(l * curAtt2.LevelCount + m) : curTable.GetCellProportion(l * curAtt2.LevelCount + m, i);

                                        m_fpResults.SetDouble(fpIdx, iFpCol, val, m_iDecPlaces);
                                        fpIdx++;
                                    }
                                }
                                fpIdx++;

                                bool bWarning;
                                int iDf;
                                string strSig;
                                // The total column uses the table-wide chi-square; banner columns
                                // use the one for category i.
                                double dChi = (iColIdx == 0) ? curTable.ComputeChiSquare(out bWarning, out iDf, out strSig) : curTable.ComputeChiSquare(i, out bWarning, out iDf, out strSig);
                                m_fpResults.SetDouble(fpIdx, iFpCol, dChi, m_iDecPlaces);
                                fpIdx++;
                                m_fpResults.SetLong(fpIdx, iFpCol, iDf);
                                fpIdx++;
                                m_fpResults.SetTextRight(fpIdx, iFpCol, strSig);
                                fpIdx++;
                                if (bWarning)
                                {
                                    AddCellSpanBW(fpIdx, iFpCol - i, 1, colData.segVar.Categories.Count);
                                    m_fpResults.SetText(fpIdx, iFpCol - i, "Warning:  some cells have an expected value of less than five.");
                                }

                                if (m_oColumnDatas.Count > 1)
                                {
                                    fpIdx += 2;
                                    if (!colData.bMutuallyExclusive)
                                    {
                                        if (i == 0)
                                        {
                                            AddCellSpanBW(fpIdx, iFpCol, 1, colData.segVar.Categories.Count);
                                            m_fpResults.SetText(fpIdx, iFpCol, "Between Group Chi-Square could not be computed because the banner is not mutually exclusive.");
                                        }
                                        fpIdx += 4;
                                    }
                                    else if (i == 0 && iColIdx != 0)
                                    {
                                        curTable.IncludeMissingRow = false;
                                        curTable.IncludeMissingColumn = false;
                                        dChi = curTable.ComputeBetweenGroupChiSquare(out bWarning, out iDf, out strSig);
                                        m_fpResults.SetDouble(fpIdx, iFpCol, dChi, m_iDecPlaces);
                                        fpIdx++;
                                        m_fpResults.SetLong(fpIdx, iFpCol, iDf);
                                        fpIdx++;
                                        m_fpResults.SetTextRight(fpIdx, iFpCol, strSig);
                                        fpIdx++;
                                        if (bWarning)
                                        {
                                            AddCellSpanBW(fpIdx, iFpCol, 1, colData.segVar.Categories.Count);
                                            m_fpResults.SetText(fpIdx, iFpCol, "Warning:  some cells have an expected value of less than five.");
                                        }
                                        fpIdx++;
                                    }
                                    else
                                    {
                                        fpIdx += 4;
                                    }
                                }
                                // Steps to the next pair's block, matching the three-row gap
                                // WriteLeftColumnTwoWay leaves after each pair.
                                fpIdx += 2;
                            }
                        }
                    }
                    iFpCol++;
                }
            }
            return retVal;
        }
    }
}
