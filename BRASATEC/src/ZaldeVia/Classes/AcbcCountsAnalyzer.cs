/*
 * Builds the ACBC counts workbook and a matching CSV file for one exercise. Run checks the license
 * and then calls CreateReport, which formats the sheets, loads the filtered respondents, and fills
 * the summed-price and level-frequency sheets. CreateReport then writes one row per respondent of
 * BYO, screener, must-have, unacceptable and tournament cells; every cell goes through
 * WriteReportField to both the Individual Results sheet and the CSV. FinalizeResultsGrid reads
 * those rows back to build the Summary sheet, so the section order and flags in WriteReportHeader
 * and FinalizeResultsGrid must stay in step. Per-respondent state is held in shared fields that
 * are reset before each respondent is used.
 */
using Newtonsoft.Json;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Licensing.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;
using LighthouseStudio.Core.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Each Run rebuilds the fields below from the exercise and clears both dictionaries, so values
    /// left by an earlier run on the same instance are replaced rather than merged.
    /// </summary>
    public class AcbcCountsAnalyzer : IAnalyzer
    {
        #region Local Variables

        private System.Windows.Window m_oWindow = null;
        /// <summary>
        /// Assigned in Run from the run manager view model. Every stage reports NaN as its
        /// fraction, so only the message text changes on screen.
        /// </summary>
        private IProgress<ProgressUpdate> m_oReporter = null;					// Used to report messages to the screen


        /// <summary>
        /// Set in Run and read only by FinalizeResultsGrid, which uses it in the Summary sheet
        /// title.
        /// </summary>
        private string m_strResultsDlgName = "";	
        /// <summary>
        /// Sheet positions while the report is being built. Run later removes the Excluded sheet
        /// when it holds only its banner row, and inserts a settings sheet at position 1, so these
        /// indices stop matching after CreateReport returns. PricesSheet exists only when the
        /// exercise has a summed-price attribute.
        /// </summary>
        private const int SummarySheet = 0;
        private const int IndividualsSheet = 1;
        private const int ExcludedSheet = 2;
        private const int LevelCountsSheet = 3;
        private const int PricesSheet = 4;
        private const int SheetCount = 5;

        /// <summary>
        /// Row 1 of Individual Results is the header row and column 1 is the respondent number;
        /// freezing one of each keeps both visible while scrolling.
        /// </summary>
        private const int NumHeaderRowsIndSheet = 1;
        private const int NumHeaderColsFrozenIndSheet = 1;
        private const int NumColsSummarySheet = 4;

        private const int NumDecimalPlaces = 2;

        /// <summary>
        /// Summary sheet columns: the description, then frequency, base and percent for each row
        /// that the section painters write.
        /// </summary>
        private const int DescCol = 1;
        private const int FreqCol = 2;
        private const int BaseCol = 3;
        private const int PctCol = 4;

        /// <summary>
        /// Per-respondent acceptability matrix: one list per attribute, with one entry per level,
        /// or a single entry for summed price. 0 means undetermined, -1 unacceptable and 1
        /// must-have. GetMustHavesUnacceptables rebuilds it for each respondent before
        /// MustHavesReport and UnacceptablesReport read it.
        /// </summary>
        private List<List<int>> m_aoMhUnacc = null;
        /// <summary>
        /// True for every non-Normal attribute and, for Normal attributes, copied from their
        /// IncludeInByo setting. ByoReport writes the Missing code for each level of an attribute
        /// flagged false.
        /// </summary>
        private bool[] m_oIncludeInByo = null;
        /// <summary>
        /// True only if at least one Normal attribute is in BYO. ByoReport leaves the summed-price
        /// BYO cell blank when this is false.
        /// </summary>
        private bool anyAttributesIncludedInByo = false;

        /// <summary>
        /// Per-respondent missing flags. An attribute that was not shown is marked missing along
        /// with all of its levels. A shown attribute whose constructed level list omits a level has
        /// only that level marked. Sized once by InitializeMissingAttLevArrays and refilled by
        /// GetMissingAttLevArrays.
        /// </summary>
        private bool[] m_oMissingAtts = null;
        private bool[][] m_aoMissingLevs = null;

        /// <summary>
        /// CSV writer opened in CreateReport. WriteReportField writes each cell here and into the
        /// active grid sheet, so the file and the Individual Results sheet hold the same rows.
        /// </summary>
        private Utf8File m_filReport = null;
		
        private FarpointSpreadWrapper m_fpResults = null;

        /// <summary>
        /// Number of Individual Results columns in one attribute section, and the offset of the
        /// price column inside it (-1 if none). WriteReportHeaderAttributes resets both on every
        /// call, so they keep the values from the last section written. PaintResultsAttTable uses
        /// them to size each section.
        /// </summary>
        private int m_lNumAttCols = 0;
        private int m_lPriceColIdx = -1;
        /// <summary>
        /// 1-based row and column cursor of the last cell written by WriteReportField on the active
        /// sheet.
        /// </summary>
        private int m_lRow = 0;
        private int m_lCol = 0;

        private AttributeManager m_oAttMgr = null;
        private AcbcExercise m_oExercise = null;
        private AcbcExerciseAnalysisModel m_oAnalysisModel = null;
        private IListManager m_oListMgr = null;
        private AcbcRespRecHelper m_oRespRecHelper = null;

        /// <summary>
        /// Maps attribute index to the position at which that attribute appears in the respondent's
        /// shown order, or -1 if it was not shown. GetRespAttIdxs rebuilds it for each respondent,
        /// and the BYO, design and level-count readers index their per-position arrays through it.
        /// </summary>
        private List<int> m_oRespAttIdxs = null;
        /// <summary>
        /// Index of the summed-price attribute, or -1 when none exists. That case drops the prices
        /// sheet and skips RunAcbcPricesReport.
        /// </summary>
        private int m_iSummedPriceIdx = -1;

        /// <summary>
        /// Set to the temp folder in Run. CreateReport writes the CSV there as
        /// "&lt;exercise&gt;_counts.csv", and the Summary sheet shows the same path.
        /// </summary>
        private string m_strOutputFolder = string.Empty;

		/// <summary>
		/// It's a map from a conditional attribute index to the set of primary attribute indices
		/// it depends on per ALTSPEC logic (Access Exercise | Logic Set of Alternative Specific Attribute Dialog)
		/// </summary>
		private readonly Dictionary<int, SortedSet<int>> m_oPrimaryAtts = new Dictionary<int, SortedSet<int>>();
		/// <summary>
		/// Maps a Must Have or Unacceptable header label to its Individual Results column. Filled
		/// by WriteReportHeaderAttributes only for those two sections, and read by CountRespondent
		/// to find a respondent's cells for a given attribute level. Labels that repeat overwrite
		/// earlier entries.
		/// </summary>
		private readonly Dictionary<string, int> m_oAttLevsToColIdx = new Dictionary<string, int>();

        /// <summary>
        /// Tree node used for alternative-specific rules. A root node carries an attribute index
        /// with null designs. Each child is a primary attribute together with the level indices of
        /// that primary which make the parent attribute apply.
        /// </summary>
        private class AttributeTreeNode : TreeNode {
            public AttributeTreeNode(int attIdx, SortedSet<int> altspecdesigns) : base(attIdx.ToString())
            {
				AttributeIndex = attIdx;
				AltSpecDesigns = altspecdesigns;
            }

            public int AttributeIndex { get; }
            public SortedSet<int> AltSpecDesigns { get; }
        }

        /// <summary>
        /// One root per attribute, indexed by attribute. Built by BuildAltSpecGraph after the level
        /// counts and read while the Summary sheet is painted.
        /// </summary>
        List<AttributeTreeNode> m_oAltSpecGraph;

        /// <summary>
        /// Must produce exactly the header text written by WriteReportHeaderAttributes, which is
        /// prefix + attribute + ": " + level. CountRespondent rebuilds keys from these formats to
        /// look columns up in m_oAttLevsToColIdx.
        /// </summary>
        private const string MustHaveColPrefixKey = "Must Have {0}: {1}";
		private const string UnacceptableColPrefixKey = "Unacceptable {0}: {1}";

		#endregion Local Variables

		#region Methods		

        /// <summary>
        /// This constructor sets up data structures for the ACBC Counts Report
        /// </summary>
        public AcbcCountsAnalyzer(ILighthouseProject lighthouseProject, AcbcExercise exercise, AcbcExerciseAnalysisModel analysisModel)
		{
            // The constructor only stores its inputs; all data loading and report building waits
            // until Run.
            m_oExercise = exercise;
            m_oAnalysisModel = analysisModel;
            LighthouseProject = lighthouseProject;
        }

        public ILighthouseProject LighthouseProject { get; }

        /// <summary>
        /// Runs the whole report and stores the workbook bytes as the model's "report" output. The
        /// returned result carries only the start time.
        /// </summary>
        public async Task<OperationResult<AnalyzerResult>> Run(AnalysisManagerWindowViewModel utilityRunManagerViewModel, System.Windows.Window window)
        {
            // A respondent count over the license stops the run before any sheet or file is
            // created.
            if (m_oExercise.IsLicenseExceeded(out _))
            {
                throw new Exception(string.Format(GlobalStrings.STR_FEATURE_NOT_ALLOWED_LICENSE_EXCEEDED, "ACBC Counts"));
            }

            DateTime startTime = DateTime.Now;

            // set up local variables
            m_oReporter = utilityRunManagerViewModel;
            m_oWindow = window;

            m_oReporter.Report(double.NaN, "Preparing respondent data...");

            // The analysis model has no report-file options, so the CSV goes to the temp folder,
            // but it is still written.
            m_strOutputFolder = Path.GetTempPath();

            m_strResultsDlgName = "ACBC Counts Report";
            m_fpResults = new FarpointSpreadWrapper();

            // FindIndex returns -1 when no attribute is SummedPrice. That value later selects four
            // sheets instead of five and skips the prices report.
            m_iSummedPriceIdx = m_oExercise.AttributeListManager.Attributes.FindIndex(a => a.AttributeType == AcbcAttributeType.SummedPrice);

            // Both maps are cleared here because CreateReport and the header writer add to them,
            // and a second Run on this instance would otherwise keep stale entries.
            m_oPrimaryAtts.Clear();
            m_oAttLevsToColIdx.Clear();
            // Copying each value into a SortedSet makes MakeGraph visit primary attributes in
            // ascending index order, which fixes the order of the "or" groups in the
            // alternative-specific labels.
            foreach (var kvp in this.m_oExercise.AlternativeSpecificManager.MapConditionalAttributesToPrimaryAttributes()) {
                m_oPrimaryAtts.Add(kvp.Key, new SortedSet<int>(kvp.Value));
            }
            this.CreateReport();

            // The Excluded sheet starts with one banner row, and CreateReport adds a row for each
            // respondent without ACBC data. A row count of 1 therefore means no one was excluded,
            // and the sheet is dropped.
            m_fpResults.ActiveSheetIndex = ExcludedSheet;
            if (m_fpResults.ActiveSheet.RowCount == 1)
            {
                m_fpResults.Sheets.RemoveAt(ExcludedSheet);
            }
            // Inserted after the removal above, so the settings sheet always lands second, right
            // after the Summary sheet, whether or not the Excluded sheet survived.
            m_fpResults.Sheets.Insert(1, m_oAnalysisModel.GetSettingsSummarySheet(LighthouseProject.ProjectFilePath));
                
            for (int i=0; i < m_fpResults.Sheets.Count; i++)
            {
                m_fpResults.Sheets[i].Protect = false;
            }
            m_fpResults.ActiveSheetIndex = SummarySheet;

            m_oReporter.Report(double.NaN, "Saving results...");
            // Save it in the DB
            using (var stream = new MemoryStream())
            {
                // The workbook is serialized as OOXML without formulas into memory and then handed
                // to the data manager, so no Excel file is written to disk by this method.
                this.m_fpResults.SaveExcel(stream, FarPoint.Excel.ExcelSaveFlags.NoFormulas | FarPoint.Excel.ExcelSaveFlags.UseOOXMLFormat | FarPoint.Excel.ExcelSaveFlags.SaveAsViewed);
                await LighthouseProject.DataManager.UpdateOutputFile(m_oAnalysisModel, "report", stream.ToArray()).ConfigureAwait(false);
            }

            // RETURN
            return new OperationResult<AnalyzerResult>(OperationResultStatus.Success, null, new AnalyzerResult(startTime));
        }

        /// <summary>
        /// This method writes the BYO portion of the counts report for a respondent
        /// </summary>
        private void ByoReport(RespondentRecord oRespRec)
        {
            // With BYO turned off in the settings nothing is written, which matches
            // WriteReportHeader leaving out the BYO columns.
            if (!m_oAnalysisModel.CountsSettings.IncludeByo)
            {
                return;
            }

            // The combined BYO column, when present and filled, holds one comma-separated value
            // per shown position. The per-attribute columns are used only when that value is
            // absent.
            string strCol = m_oRespRecHelper.GetSysByoKey();
            double[] adByo = null;

            if (oRespRec.Schema.Columns.Contains(strCol))
            {
                if (oRespRec.NotEmpty(strCol))
                {
                    // Values are parsed as doubles. Each is indexed through m_oRespAttIdxs, so
                    // position k holds the chosen level of whichever attribute was shown k-th.
                    adByo = oRespRec.GetString(strCol).Split(',').Select(s => (double)NumericHelpers.StringToDouble(s, false)).ToArray();
                }
            }

            // Writes one cell per level for a Normal attribute and one cell for summed price. This
            // is the same column layout WriteReportHeaderAttributes produced for the "BYO "
            // prefix.
            for (int i=0; i < m_oAttMgr.Count; i++)
            {
                strCol = m_oRespRecHelper.GetByoKey(i);
                AcbcAttributeType eAttType = m_oExercise.AttributeListManager.Attributes[i].AttributeType;

                switch (eAttType)
                {
                    case AcbcAttributeType.Normal:
                        int lDesLev = -1;
                        // The chosen level is 1-based. -1 means not yet found, so the
                        // per-attribute column is tried only when the combined value gave nothing.
                        if ((adByo != null) && (m_oRespAttIdxs[i] != -1))
                        {
                            lDesLev = Convert.ToInt32(adByo[m_oRespAttIdxs[i]]);
                        }
                        if (lDesLev == -1 && !oRespRec.IsNull(strCol))
                        {
                            lDesLev = oRespRec.GetInt32(strCol);
                        }
                        // The missing checks run per level in a fixed order: excluded from BYO,
                        // then attribute entirely missing, then level partially missing. Only a
                        // level that passes all three gets a 0/1 cell.
                        for (int j=0; j < m_oAttMgr[i].LevelCount; j++)
                        {
                            if (!m_oIncludeInByo[i])
                            {
                                WriteMissingCode(AcbcCountsMissingCode.Missing);
                            }
                            else if (m_oMissingAtts[i])
                            {
                                WriteMissingCode(m_oAnalysisModel.CountsSettings.ByoEntirelyMissingAttributes);
                            }
                            else if (m_aoMissingLevs[i][j])
                            {
                                WriteMissingCode(m_oAnalysisModel.CountsSettings.ByoPartiallyMissingLevels);
                            }
                            else
                            {
                                // Example: lDesLev 3 on a four-level attribute writes 0,0,1,0.
                                WriteReportField((j + 1 == lDesLev ? "1" : "0"), false, false);
                            }
                        }
                        break;
                    case AcbcAttributeType.SummedPrice:
                        // Price is written only when at least one attribute is in BYO; otherwise
                        // the price cell is left blank.
                        if (this.anyAttributesIncludedInByo)
                        {
                            // A null summed-price BYO value for a respondent who was kept stops
                            // the whole report with an exception naming the respondent and the
                            // column.
                            if (oRespRec.IsNull(strCol))
                            {
                                throw new Exception($"Internal Respondent Number '{oRespRec.GetString("sys_RespNum")}' does not have a value for the field '{strCol}'.  Please contact Contoso Research for help.");
                            }

                            double dPrice = oRespRec.GetDouble(strCol);
                            WriteReportField(dPrice.ToFriendlyString(), false, false);
                        }
                        else
                        {
                            WriteReportField("", false, false);
                        }
                        break;
                    // Other attribute types write no cell. GetDataTable has already thrown for any
                    // type other than Normal or SummedPrice, so this branch does not run for
                    // loaded data.
                    default:
                        continue;
                }
            }
        }

        /// <summary>
        /// This method writes the counts report
        /// </summary>
        private void CreateReport()
        {
            string strPath;
            RespondentRecordList oDataTable;

			
            m_oListMgr = LighthouseProject.ListManager;
            m_oAttMgr = m_oExercise.AttributeListManager.CreateAttributeManager(false);

            // The CSV is created before anything else is written. Every later WriteReportField
            // call writes to it until it is closed after the respondent loop.
            strPath = Path.Combine(m_strOutputFolder, m_oExercise.Name+"_counts.csv");
            m_filReport = new Utf8File();
            m_filReport.Create(strPath, false);

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                m_oReporter.Report(double.NaN, "Initializing reports...");
				
                // InitializePaintResults sets the sheet count and layouts. It must run before any
                // sheet index is activated or written.
                InitializePaintResults();
				
                m_fpResults.ActiveSheetIndex = IndividualsSheet;

                m_oReporter.Report(double.NaN, "Formatting report headers...");

                // The header row goes to Individual Results and to the CSV while
                // m_oAttLevsToColIdx is filled, and it has to come before any respondent row.
                WriteReportHeader();

                // The helper builds this exercise's field names. GetDataTable and every
                // per-respondent reader depend on it, so it is created before them.
                m_oRespRecHelper = new AcbcRespRecHelper { ExerciseName = m_oExercise.Name };

                // These arrays are sized once from the attribute manager. The per-respondent
                // methods only reset and refill them.
                InitializeIncludeInByoArray();
                InitializeMustHavesUnacceptablesArray();
                InitializeMissingAttLevArrays();

                oDataTable = GetDataTable();

                m_oReporter.Report(double.NaN, "Reading respondent data...");

                // The prices and level-count reports each change the active sheet. The sheet is
                // switched back to Individual Results afterwards, because WriteReportField always
                // writes to the active sheet.
                if (m_iSummedPriceIdx != -1)
                {
                    RunAcbcPricesReport(oDataTable);
                }

                RunLevelCounts(oDataTable);

                // Built before the Summary sheet is painted, because BuildAltSpecAttText and
                // CountAltSpecAttSample index it by attribute.
                m_oAltSpecGraph = BuildAltSpecGraph();

                m_fpResults.ActiveSheetIndex = IndividualsSheet;
                int lResp = 1;
                foreach (RespondentRecord oRespRec in oDataTable)
                {
                    m_oReporter.Report(double.NaN, $"Running Counts Report for Respondent {lResp} of {oDataTable.Count}");
                    lResp++;

                    // The per-respondent calls must run in this order. The shown-attribute map
                    // feeds the missing flags, and both feed every section writer. The
                    // must-have/unacceptable matrix and the unacceptable price must be computed
                    // before their two writers. The section order matches the header columns.
                    if (this.RespHasValidAcbcData(oRespRec))
                    {
                        string strRespNum = oRespRec.RespondentNumberingValueString;						
                        WriteReportField(strRespNum, true, false);

                        this.GetRespAttIdxs(oRespRec);

                        this.GetMissingAttLevArrays(oRespRec);

                        this.ByoReport(oRespRec);

                        this.ScreenerReport(oRespRec);

                        double dPriceValue;
                        GetMustHavesUnacceptables(oRespRec, out dPriceValue);

                        this.MustHavesReport(dPriceValue);

                        this.UnacceptablesReport(dPriceValue);

                        this.TournamentReport(oRespRec);
                    }
                    else
                    {
                        // Respondents without ACBC data get no Individual Results row. Their
                        // internal number is appended to a new row of the Excluded sheet, and the
                        // previous active sheet is restored.
                        int lResultColInd = m_fpResults.ActiveSheetIndex;
                        m_fpResults.ActiveSheetIndex = ExcludedSheet;
                        m_fpResults.ActiveSheet.RowCount++;
                        m_fpResults.SetLong(m_fpResults.ActiveSheet.RowCount, 1, (int)oRespRec.InternalRespondentNumber);
                        m_fpResults.ActiveSheetIndex = lResultColInd;
                    }
                }

                // The CSV is closed before the Summary is built, because finalizing reads only the
                // grid.
                m_filReport.Close();

                m_oReporter.Report(double.NaN, "Computing Final Count Summaries...");

                // Clears headers and writes the Summary sheet from the Individual Results rows
                // that were just written.
                FinalizeResultsGrid();

                m_oReporter.Report(double.NaN, "Counts Report Finished.");
                Cursor.Current = Cursors.Default;
            }
            catch (Exception)
            {
                // On any failure the cursor is restored and the CSV closed before the exception is
                // rethrown unchanged.
                Cursor.Current = Cursors.Default;
                if (m_filReport != null)
                {
                    m_filReport.Close();
                }
                throw;
            }
        }

        
        /// <summary>
        /// This method finalizes writing the counts report
        /// </summary>
        private void FinalizeResultsGrid()
        {
            // Headers are cleared on the data sheets first. The Summary sheet is cleared last,
            // after its own sections have been painted.
            if (m_iSummedPriceIdx != -1)
            {
                m_fpResults.ActiveSheetIndex = PricesSheet;
                m_fpResults.ClearHeaders();
            }
            m_fpResults.ActiveSheetIndex = ExcludedSheet;
            m_fpResults.ClearHeaders();
            m_fpResults.ActiveSheetIndex = IndividualsSheet;
            m_fpResults.ClearHeaders();

            string strPath;
            int lRow;
            int lCol;

            // The first four Summary rows hold the title, study name, exercise name and CSV path.
            // Each spans every Summary column.
            m_fpResults.ActiveSheetIndex = SummarySheet;
            lRow = 0;
            // Results Dialog Name
            lRow++;
            m_fpResults.ActiveSheet.RowCount = lRow;
            lCol = DescCol;
            m_fpResults.SetHeader(lRow, lCol, m_strResultsDlgName+" Results Summary");
            m_fpResults.AddCellSpan(lRow, DescCol, 1, m_fpResults.ActiveSheet.ColumnCount);

            lCol = DescCol;
            lRow++;
            m_fpResults.ActiveSheet.RowCount = lRow;
            m_fpResults.SetText(lRow, lCol, "Study Name: " + LighthouseProject.Name);
            m_fpResults.AddCellSpan(lRow, DescCol, 1, m_fpResults.ActiveSheet.ColumnCount);

            lRow++;
            m_fpResults.ActiveSheet.RowCount = lRow;
            m_fpResults.SetText(lRow, lCol, "Exercise Name: " + m_oExercise.Name);
            m_fpResults.AddCellSpan(lRow, DescCol, 1, m_fpResults.ActiveSheet.ColumnCount);

            lRow++;
            m_fpResults.ActiveSheet.RowCount = lRow;
            strPath = Path.Combine (m_strOutputFolder, m_oExercise.Name+"_counts.csv");
            m_fpResults.SetText(lRow, lCol, "Results File:"+strPath);
            m_fpResults.AddCellSpan(lRow, DescCol, 1, m_fpResults.ActiveSheet.ColumnCount);

            // Column 1 of Individual Results is the respondent number. Each painter moves this
            // shared cursor forward by the columns its section used, so the calls below must
            // follow the same order and flags as WriteReportHeader.
            int lIndSheetCol = 1;

            m_fpResults.ActiveSheetIndex = SummarySheet;

	        if (m_oAnalysisModel.CountsSettings.IncludeByo)
	        {
                PaintResultsByo(ref lIndSheetCol, ref lRow);
	        }

	        if (m_oAnalysisModel.CountsSettings.IncludeScreeners)
	        {
                PaintResultsScreener(ref lIndSheetCol, ref lRow);
	        }

	        if (m_oAnalysisModel.CountsSettings.IncludeMustHaveAndUnacceptables)
	        {
                PaintResultsMh(ref lIndSheetCol, ref lRow);
                PaintResultsUnacc(ref lIndSheetCol, ref lRow);
        	}

	        if (m_oAnalysisModel.CountsSettings.IncludeTournament)
	        {
                PaintResultsTournament(ref lIndSheetCol, ref lRow);
	        }

            m_fpResults.ClearHeaders();
        }

        /// <summary>
        /// This method returns an ADO.NET data view for the exercise
        /// </summary>
        /// <returns></returns>
        private RespondentRecordList GetDataTable()
        {
            int i;
			string strCol;
			AcbcAttributeType eAttType;

            m_oReporter.Report(double.NaN, "Retrieving respondent data from database");

			// Every attribute must be Normal or SummedPrice. Any other type stops the run before
			// respondent data is loaded, and the message names the attribute's BYO column.
			for (i=0; i < m_oAttMgr.Count; i++)
			{
				strCol = m_oRespRecHelper.GetByoKey(i);
				eAttType = m_oExercise.AttributeListManager.Attributes[i].AttributeType;
				if ((eAttType != AcbcAttributeType.SummedPrice) && 
					(eAttType != AcbcAttributeType.Normal))
				{
					throw new Exception($"The attribute associated with the column {strCol} is not a valid attribute type.  Please contact Contoso Research for assistance.");
				}
			}

            // The two empty arrays request no extra variables. The model's numbering method,
            // numbering variable and respondent filters decide which records come back and how
            // they are labelled.
            return AnalysisHelpers.GetDataTable(
                m_oReporter,
                this.m_oAnalysisModel.RespondentNumberingMethod,
                this.m_oAnalysisModel.RespondentNumberingVariable,
                new string[] { },
                new string[] { },
                this.m_oAnalysisModel.RespondentFilters,
                LighthouseProject,
                null,
                true
            );
        }

        /// <summary>
        /// Returns one value per attribute in attribute order, with 0 for attributes the respondent
        /// was not shown. Design 0 reads the BYO answers; any other id n uses the n-th unpacked
        /// design. Returns null when no designs can be unpacked for the respondent.
        /// </summary>
        private List<double> GetDesign(RespondentRecord oRespRec, int lDesignId)
        {
            List<double[]> aadDesign;

            // The BYO path reads the same combined or per-attribute columns that ByoReport uses,
            // but writes 0 instead of leaving a value unset.
            if (lDesignId == 0) // BYO
            {
                GetRespAttIdxs(oRespRec);

                double[] adByo = null;
                string strCol = m_oRespRecHelper.GetSysByoKey();
                if (oRespRec.Schema.Columns.Contains(strCol))
                {
                    if (oRespRec.NotEmpty(strCol))
                    {
                        adByo = oRespRec.GetString(strCol).Split(',').Select(s => (double)NumericHelpers.StringToDouble(s, false)).ToArray();
                    }
                }

                List<double> oDesignShown = new List<double>();
                for (int j = 0; j < (m_oRespAttIdxs.Count); j++)
                {
                    if (adByo != null)
                    {
                        oDesignShown.Add(((m_oRespAttIdxs[j] != -1) ? adByo[m_oRespAttIdxs[j]] : 0));
                    }
                    else
                    {
                        strCol = m_oRespRecHelper.GetByoKey(j);

                        // A per-attribute BYO value is used only when the attribute was shown and
                        // its column both exists and is filled. Otherwise the entry is 0.
                        if ((m_oRespAttIdxs[j] != -1) && oRespRec.Schema.Columns.Contains(strCol) && oRespRec.NotEmpty(strCol))
                        {
                            oDesignShown.Add(oRespRec.GetDouble(strCol));
                        }
                        else
                        {
                            oDesignShown.Add(0);
                        }
                    }
                }

                return (oDesignShown);
            }
            else
            {
                aadDesign = m_oRespRecHelper.UnpackDesigns(LighthouseProject, oRespRec);
                if (aadDesign != null)
                {
                    // lDesignId is 1-based against the unpacked list. Example: the tournament
                    // winner id 3 selects element 2.
                    double[] adDesign = aadDesign[lDesignId - 1];
                    GetRespAttIdxs(oRespRec);
                    // The first element of each unpacked design is dropped. The rest are per shown
                    // position, and m_oRespAttIdxs maps them back into attribute order.
                    double[] adShown = adDesign.Skip(1).ToArray();
                    List<double> oDesignShown = new List<double>();
                    for (int j = 0; j < (m_oRespAttIdxs.Count); j++)
                    {
                        if (m_oRespAttIdxs[j] != -1)
                        {
                            int lAttIdx = m_oRespAttIdxs[j];

                            oDesignShown.Add(adShown[lAttIdx]);
                        }
                        else
                        {
                            oDesignShown.Add(0);
                        }
                    }
                    return (oDesignShown);
                }
                else
                {
                    return (null);
                }
            }
        }

        /// <summary>
        /// This method fills in a data structure for levels absent in the 
        /// constructed levels lists for this respondent	
        /// </summary>
        /// <param name="oRespRec"></param>
        private void GetMissingAttLevArrays(RespondentRecord oRespRec)
        {
            int i;
            int j;


            // reset these arrays
            ResetMissingAttLevArrays();

            // go through each attribute to determine if any levels are
            // absent in the constructed levels list for that attribute
            for (i=0; i < m_oAttMgr.Count; i++)
            {
                // Only shown Normal attributes with a constructed level list can be partly
                // missing. Shown attributes with predefined lists keep all their levels marked
                // present.
                if (m_oRespAttIdxs[i] != -1)
                {
                    IAcbcAttribute oAtt = m_oExercise.AttributeListManager.Attributes[i];
                    if (oAtt.AttributeType == AcbcAttributeType.Normal)
                    {
                        IQList oLevelList = m_oListMgr.GetListByName(oAtt.LevelListName);

                        // The respondent's value for a constructed list is a comma-separated list
                        // of 1-based level numbers. An empty value stops the report with an
                        // exception.
                        if (oLevelList.ListType == QListType.Constructed)
                        {
                            if (oRespRec.IsEmpty(oLevelList.Name))
                            {
                                throw new Exception($"Internal Respondent Number '{oRespRec.GetString("sys_RespNum")}' does not have a value for the field '{oLevelList.Name}'.  Please contact Contoso Research for help.");
                            }

                            // Example: five levels and the value "1,3,4" mark indices 1 and 4 as
                            // missing. int.Parse throws on any non-numeric item.
                            HashSet<int> oLevels = new HashSet<int>(oRespRec.GetString(oLevelList.Name).Split(',').Select(int.Parse));
                            for (j=0; j < m_oAttMgr[i].LevelCount; j++)
                            {
                                if (!oLevels.Contains(j+1))
                                {
                                    m_aoMissingLevs[i][j] = true;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // An attribute that was never shown is missing as a whole. All of its level
                    // flags are also set, so later checks keyed on either flag treat it as
                    // missing.
                    m_oMissingAtts[i] = true;
                    for (j=0; j < m_aoMissingLevs[i].Length; j++)
                    {
                        m_aoMissingLevs[i][j] = true;
                    }
                }
            }
        }

        /// <summary>
        /// This method fills in the data structure indicating which levels are acceptable or unacceptable
        /// for each attribute for a single respondent
        /// </summary>
        /// <param name="oRespRec"></param>
        private void GetMustHavesUnacceptables(RespondentRecord oRespRec, out double dPriceValue)
        {
            int lMustHave;

            int i;
            int j;
            string strCol;


            // The matrix starts at all 0 for each respondent. Missing attributes and levels are
            // then set to -1 only when the settings ask for Unacceptable.
            ResetMustHavesUnacceptablesArray();

            MissingAttLevArraysToMustHavesUnacceptablesArray();

            dPriceValue = 0;

            // Only the first must-have and first unacceptable columns are inspected. If either is
            // stored as Int64, every answer in both loops is read as a 1-based index into the JSON
            // array held in the matching "_shown" column.
            string mustHaveKey = m_oRespRecHelper.GetMustHaveKey(0);
            bool isStringFields = false;
            if (oRespRec.Schema.Columns.Contains(mustHaveKey) && oRespRec.Schema.Columns[mustHaveKey].DataType == typeof(Int64)) 
            {
                isStringFields = true;
            }
            string unacceptableKey = m_oRespRecHelper.GetUnacceptableKey(0);
            if (oRespRec.Schema.Columns.Contains(unacceptableKey) && oRespRec.Schema.Columns[unacceptableKey].DataType == typeof(Int64))
            {
                isStringFields = true;
            }

            // Must-have answers are arrays of [attribute number, level number, qualifier], all
            // 1-based except the qualifier. An index answer of 0 yields a one-element array, and
            // buffers of any other length are ignored.
            for (i = 0; i < (m_oExercise.DesignParams.NumMustHaves); i++)
            {
                strCol = m_oRespRecHelper.GetMustHaveKey(i);
                if (oRespRec.NotEmpty(strCol))
                {
                    int[] mustHaveBuffer;

                    if ( isStringFields ) 
                    {
                        // The field holds the 1-based index of the chosen entry in the "_shown" field.
                        int indexOfMustHave = oRespRec.GetInt32(strCol);
                        if ( indexOfMustHave == 0 ) 
                        {
                            mustHaveBuffer = new int[] { 0 } ;
                        }
                        else
                        {
                            // Example: an index of 2 with "_shown" set to [[1,3,0],[2,1,2]]
                            // selects [2,1,2].
                            mustHaveBuffer = JsonConvert.DeserializeObject<int[][]>(oRespRec.GetString(strCol + "_shown"))[indexOfMustHave - 1];
                        }
                        
                    }
                    else
                    {
                        // Here the column holds the bare comma-separated numbers, so brackets are
                        // added before JSON parsing.
                        mustHaveBuffer = JsonConvert.DeserializeObject<int[]>("[" + oRespRec.GetString(strCol) + "]");
                    }

                    if (mustHaveBuffer.Length == 3)
                    {
                        int lAttIdx = mustHaveBuffer[0] - 1;
                        
                        AcbcPurchaseIntentOrder eOrder = ((AcbcAttribute)this.m_oExercise.AttributeListManager.Attributes[lAttIdx]).SequenceOrder;

                        int lDesIdxQualLev = mustHaveBuffer[1] - 1;
                        int lQualType = mustHaveBuffer[2];

                        // Qualifier 0 (equal) marks every other level -1. For qualifiers 1 and 2,
                        // the attribute's SequenceOrder picks which side is marked. bAboveGood
                        // marks indices below the qualifying level, and bBelowGood marks indices
                        // above it.
                        bool bAboveGood = false;
                        bool bBelowGood = false;
                        switch (lQualType)
                        {
                            case 0:  // equal to
                                bAboveGood = true;
                                bBelowGood = true;
                                break;
                            case 1: // less than or equal to 
                                switch (eOrder)
                                {
                                    case AcbcPurchaseIntentOrder.LOW_TO_HIGH:
                                        bAboveGood = true;
                                        break;
                                    case AcbcPurchaseIntentOrder.HIGH_TO_LOW:
                                        bBelowGood = true;
                                        break;
                                }
                                break;
                            case 2: // greater than or equal to
                                switch (eOrder)
                                {
                                    case AcbcPurchaseIntentOrder.LOW_TO_HIGH:
                                        bBelowGood = true;
                                        break;
                                    case AcbcPurchaseIntentOrder.HIGH_TO_LOW:
                                        bAboveGood = true;
                                        break;
                                }
                                break;
                        }

                        // Example: five levels, qualifying level 3 (index 2) and qualifier 0 set
                        // indices 0, 1, 3 and 4 to -1, and leave index 2 at 0.
                        if (bAboveGood)
                        {
                            for (j = 0; j < lDesIdxQualLev; j++)
                            {
                                m_aoMhUnacc[lAttIdx][j] = -1;
                            }
                        }

                        if (bBelowGood)
                        {
                            for (j = (lDesIdxQualLev + 1); j < m_aoMhUnacc[lAttIdx].Count; j++)
                            {
                                m_aoMhUnacc[lAttIdx][j] = -1;
                            }
                        }
                    }
                }
            }

            // Unacceptable answers are [attribute number, value]. Summed price carries a price in
            // the value slot; Normal attributes carry a 1-based level number.
            for (i = 0; i < m_oExercise.DesignParams.NumUnacceptables; i++)
            {
                strCol = m_oRespRecHelper.GetUnacceptableKey(i);
                if (oRespRec.NotEmpty(strCol))
                {
                    double[] adUnaccBuffer;

                    if (isStringFields)
                    {
                        // The field holds the 1-based index of the chosen entry in the "_shown" field.
                        int indexOfUnaccValue = oRespRec.GetInt32(strCol);
                        if (indexOfUnaccValue == 0)
                        {
                            adUnaccBuffer = new double[] { 0 };
                        }
                        else
                        {
                            adUnaccBuffer = JsonConvert.DeserializeObject<double[][]>(oRespRec.GetString(strCol + "_shown"))[indexOfUnaccValue - 1];
                        }

                    }
                    else
                    {
                        adUnaccBuffer = oRespRec.GetString(strCol).Split(',').Select(s => (double)NumericHelpers.StringToDouble(s, false)).ToArray();
                    }

                    // Arrays not of length two, including the single 0 produced for an index of 0,
                    // leave the matrix unchanged.
                    if (adUnaccBuffer.Length == 2)
                    {
                        int lAttIdx = Convert.ToInt32(adUnaccBuffer[0]) - 1;
                        var attribute = this.m_oExercise.AttributeListManager.Attributes[lAttIdx];
                        switch (attribute.AttributeType)
                        {
                            // For summed price the price is returned through dPriceValue, and the
                            // single cell is set to -1 so the unacceptable writer outputs that
                            // price.
                            case AcbcAttributeType.SummedPrice:
                                dPriceValue = adUnaccBuffer[1];
                                m_aoMhUnacc[lAttIdx][0] = -1;
                                break;
                            case AcbcAttributeType.Normal:
                                {
                                    var acbcAttribute = (AcbcAttribute)attribute;
                                    int lDesIdxUnaccLev = Convert.ToInt32(adUnaccBuffer[1]) - 1;
                                    {
                                        AttributeRankOrder eOrder;

                                        // The named level is always marked. PreferenceOrder then
                                        // extends the mark to every less preferred level, and None
                                        // marks nothing further.
                                        m_aoMhUnacc[lAttIdx][lDesIdxUnaccLev] = -1;

                                        eOrder = acbcAttribute.PreferenceOrder;
                                        switch (eOrder)
                                        {
                                            case AttributeRankOrder.BestToWorst:
                                                // Best-to-worst order means later levels are less
                                                // preferred, so everything after the unacceptable
                                                // level is also unacceptable. Worst-to-best means the
                                                // reverse.
                                                for (j = (lDesIdxUnaccLev + 1); j < m_aoMhUnacc[lAttIdx].Count; j++)
                                                {
                                                    m_aoMhUnacc[lAttIdx][j] = -1;
                                                }
                                                break;
                                            case AttributeRankOrder.WorstToBest:
                                                for (j = 0; j < lDesIdxUnaccLev; j++)
                                                {
                                                    m_aoMhUnacc[lAttIdx][j] = -1;
                                                }
                                                break;
                                        }
                                    }
                                }
                                break;
                        }
                    }
                }
            }//end of loop through Unacceptables

            // for attributes with ordinal prefs, reset the levels on the preferred side
            // of an undetermined level to undetermined
            for (i = 0; i < m_aoMhUnacc.Count; i++)
            {
                // If an ordinal attribute still has an undetermined level, every level on its
                // preferred side is also reset to undetermined. Example: best-to-worst
                // [-1,0,-1,-1] becomes [0,0,-1,-1].
                var attribute = this.m_oExercise.AttributeListManager.Attributes[i];
                switch (attribute.AttributeType)
                {
                    case AcbcAttributeType.Normal:
                        {
                            AttributeRankOrder eOrder;
                            eOrder = ((AcbcAttribute)attribute).PreferenceOrder;
                            switch (eOrder)
                            {
                                case AttributeRankOrder.None:
                                    break;
                                case AttributeRankOrder.BestToWorst:
                                    {
                                        // FindLastIndex finds the least preferred 0, so all
                                        // earlier, more preferred levels become 0. The
                                        // worst-to-best branch mirrors this with FindIndex and the
                                        // later levels.
                                        var ind = m_aoMhUnacc[i].FindLastIndex(v => v == 0);
                                        if (ind > -1)
                                        {
                                            for (j = ind - 1; j >= 0; j--)
                                            {
                                                m_aoMhUnacc[i][j] = 0;
                                            }
                                        }
                                    }
                                    break;
                                case AttributeRankOrder.WorstToBest:
                                    {
                                        var ind = m_aoMhUnacc[i].FindIndex(v => v == 0);
                                        if (ind > -1)
                                        {
                                            for (j = ind + 1; j < m_aoMhUnacc[i].Count; j++)
                                            {
                                                m_aoMhUnacc[i][j] = 0;
                                            }
                                        }
                                    }
                                    break;
                            }
                        }
                        break;
                }
            }

            // make sure all the attributes with ordinal prefs have a 1
            // next to the -1's in the proper direction
            for (i = 0; i < m_aoMhUnacc.Count; i++)
            {
                var attribute = this.m_oExercise.AttributeListManager.Attributes[i];
                switch (attribute.AttributeType)
                {
                    case AcbcAttributeType.Normal:
                        {
                            AttributeRankOrder eOrder;
                            // When no level is 1 and exactly one level is still 0, that level
                            // becomes the must-have. Example: [-1,0,-1] becomes [-1,1,-1], while
                            // [0,0,-1] is left unchanged.
                            if (-1 == m_aoMhUnacc[i].FindIndex(v => v == 1))
                            {
                                var ind0 = m_aoMhUnacc[i].FindIndex(v => v == 0);
                                if (ind0 != -1)
                                {
                                    var ind0last = m_aoMhUnacc[i].FindLastIndex(v => v == 0);
                                    if (ind0 == ind0last)
                                    {
                                        m_aoMhUnacc[i][ind0] = 1;
                                    }
                                }
                            }

                            eOrder = ((AcbcAttribute)attribute).PreferenceOrder;
                            switch (eOrder)
                            {
                                case AttributeRankOrder.None:
                                    break;
                                case AttributeRankOrder.BestToWorst:
                                    // With ordinal preference, the level just before the first -1
                                    // (best to worst) is marked as the must-have boundary.
                                    lMustHave = m_aoMhUnacc[i].FindIndex(v => v == -1);
                                    // The level just before the first -1 becomes 1. Continuing the
                                    // example [0,0,-1,-1], index 1 becomes 1, giving [0,1,-1,-1].
                                    // Nothing is set when index 0 is already -1.
                                    if (lMustHave != -1 && lMustHave > 0) {
                                        m_aoMhUnacc[i][lMustHave - 1] = 1;
                                    }
                                    break;
                                case AttributeRankOrder.WorstToBest:
                                    // Mirror case for worst-to-best: the level just after the last
                                    // -1 becomes 1, unless that -1 sits on the last level.
                                    lMustHave = m_aoMhUnacc[i].FindLastIndex(v => v == -1);
                                    if (lMustHave != -1 && lMustHave < m_aoMhUnacc[i].Count - 1) {
                                        m_aoMhUnacc[i][lMustHave + 1] = 1;
                                    }
                                    break;
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// This method fills a data structure with the attribute indices for the respondent
        /// </summary>
        /// <param name="oRespRec"></param>
        private void GetRespAttIdxs(RespondentRecord oRespRec)
        {
            int i;
            // The shown-attributes field is required for every respondent reached here. An empty
            // value stops the report.
            string strCol = m_oRespRecHelper.GetSysAttsKey();
            if (oRespRec.IsEmpty(strCol))
            {
                throw new Exception($"Internal Respondent Number '{oRespRec.GetString("sys_RespNum")}' does not have a value for the field '{strCol}'.  Please contact Contoso Research for help.");
            }
            string strAttsShown = oRespRec.GetString(strCol);
            // A value such as "3,1" is wrapped as "[3,1]" so it parses as a JSON int array. An
            // empty string would already have thrown above.
            if (strAttsShown[0] != '[')
            {
                // adjust for badly formed json - missing enclosing square brackets
                strAttsShown = "[" + strAttsShown + "]";
            }
            int[] alAttsShown = JsonConvert.DeserializeObject<int[]>(strAttsShown);

            // Every attribute starts as not shown (-1) before the shown positions are filled in.
            m_oRespAttIdxs = new List<int>();
            for (i=0; i < m_oAttMgr.Count; i++)
            {
                m_oRespAttIdxs.Add(-1);
            }
            // The stored numbers are 1-based attribute numbers in shown order. Example: four
            // attributes and [3,1] give [1,-1,0,-1]. A number above the attribute count throws an
            // index exception.
            for (i=0; i < alAttsShown.Length; i++)
            {
                m_oRespAttIdxs[alAttsShown[i]-1] = i;
            }
        }

        /// <summary>
        /// This method initializes an array indicating if an attribute level
        /// should be included in the BYO report
        /// </summary>
        private void InitializeIncludeInByoArray()
        {
            int i;

            // anyAttributesIncludedInByo is reset here, so it reflects only the current exercise's
            // Normal attributes.
            this.m_oIncludeInByo = new bool[m_oAttMgr.Count];
            this.anyAttributesIncludedInByo = false;
            for (i = 0; i < m_oAttMgr.Count; i++)
            {
                if (this.m_oExercise.AttributeListManager.Attributes[i].AttributeType == AcbcAttributeType.Normal)
                {
                    AcbcAttribute oAtt = (AcbcAttribute)this.m_oExercise.AttributeListManager.Attributes[i];
                    m_oIncludeInByo[i] = oAtt.IncludeInByo;
                    if (oAtt.IncludeInByo)
                    {
                        this.anyAttributesIncludedInByo = true;
                    }
                }
                else
                {
                    // Non-Normal attributes (summed price) are always treated as included. Their
                    // BYO output is governed by anyAttributesIncludedInByo instead.
                    m_oIncludeInByo[i] = true;
                }
            }
        }

        /// <summary>
        /// This method initializes data structures to indicate if 
        /// autogenerated constructed levels lists for a respondent 
        /// do not include an attribute or level.  This occurs when
        /// an anchor is created by a respondent that excludes a level
        /// or attribute
        /// </summary>
        private void InitializeMissingAttLevArrays()
        {
            int i;
            int lSize;


            this.m_oMissingAtts = new bool[this.m_oAttMgr.Count];
            this.m_aoMissingLevs = new bool[this.m_oAttMgr.Count][];
            for (i = 0; i < this.m_oAttMgr.Count; i++)
            {
                // Summed price gets one flag because it has one report column. Normal attributes
                // get one flag per level, matching the matrix sizes in
                // InitializeMustHavesUnacceptablesArray.
                lSize = this.m_oExercise.AttributeListManager.Attributes[i].AttributeType == AcbcAttributeType.SummedPrice ? 1 : this.m_oAttMgr[i].LevelCount;
                m_aoMissingLevs[i] = new bool[lSize];
            }
        }

        /// <summary>
        /// This method initializes the array to indicate if attributes are
        /// be acceptable or unacceptable
        /// </summary>
        private void InitializeMustHavesUnacceptablesArray()
        {
            int i;


            m_aoMhUnacc = new List<List<int>>();
            for (i=0; i < m_oAttMgr.Count; i++)
            {
                m_aoMhUnacc.Add(new List<int>());
                // Same shape as the missing-level flags: one entry for summed price, otherwise one
                // per level, with every entry starting at 0.
                m_aoMhUnacc[i].AddRange(Enumerable.Repeat(0, (m_oExercise.AttributeListManager.Attributes[i].AttributeType == AcbcAttributeType.SummedPrice) ? 1 : m_oAttMgr[i].LevelCount));
            }
        }

        /// <summary>
        /// This method sets up the data structure to hold the 
        /// summary of the ACBC Counts Report
        /// </summary>
        private void InitializePaintResults()
        {
            // Four sheets without a summed-price attribute, five with one. The prices sheet is
            // always the last.
            m_fpResults.Sheets.Count = (m_iSummedPriceIdx == -1 ? 4 : 5);

            // This unprotects whichever sheet is active before any index is chosen. Run unprotects
            // every sheet again before saving.
            m_fpResults.ActiveSheet.Protect = false;

            m_fpResults.ActiveSheetIndex = SummarySheet;
            m_fpResults.ActiveSheet.SheetName = "Summary";
            m_fpResults.ActiveSheet.RowCount = 0;
            m_fpResults.ActiveSheet.ColumnCount = NumColsSummarySheet;
            m_fpResults.SetColWidth(0, 2);
            m_fpResults.SetColWidth(DescCol, 300);
            m_fpResults.SetColWidth(FreqCol, 150);
            m_fpResults.SetColWidth(BaseCol, 150);
            m_fpResults.SetColWidth(PctCol, 150);

            m_fpResults.ActiveSheetIndex = IndividualsSheet;
            m_fpResults.ActiveSheet.SheetName = "Individual Results";
            m_fpResults.ActiveSheet.RowCount = 0;
            m_fpResults.ActiveSheet.ColumnCount = 0;
            m_fpResults.SetColWidth(0, 2);
            // Individual Results starts empty. WriteReportField grows its rows and columns as
            // cells are written.
            m_fpResults.ActiveSheet.FrozenColumnCount = NumHeaderColsFrozenIndSheet;
            m_fpResults.ActiveSheet.FrozenRowCount = NumHeaderRowsIndSheet;

            m_fpResults.ActiveSheetIndex = ExcludedSheet;
            m_fpResults.ActiveSheet.SheetName = "Excluded Respondents";
            // One banner row only. Run tests for exactly this row count to decide whether any
            // respondent was excluded.
            m_fpResults.ActiveSheet.RowCount = 1;
            m_fpResults.ActiveSheet.ColumnCount = 1;
            m_fpResults.SetColWidth(0, 2);
            m_fpResults.SetColWidth(DescCol, 300); 
            m_fpResults.SetBanner(1, DescCol, "The following respondents were not included in the report because ACBC data did not exist for the respondent:");
            m_fpResults.SetCellBorder(1, DescCol, 1, DescCol, EFarPointCellBorderStyleIndex.Enum.BOTTOM, Color.Black, 1);

            m_fpResults.ActiveSheetIndex = LevelCountsSheet;
            m_fpResults.ActiveSheet.SheetName = "Level Frequencies";
            m_fpResults.ActiveSheet.Protect = false;
            m_fpResults.ActiveSheet.ColumnCount = 2;
            // Rows 1–3 hold the banner, the attribute headers and the level labels. RunLevelCounts
            // adds level columns after column 2 and respondent rows from row 4.
            m_fpResults.ActiveSheet.RowCount = 3;
            m_fpResults.ClearHeaders();

            m_fpResults.SetColWidth(0, 2);
            m_fpResults.SetColWidth(DescCol, 80);
            m_fpResults.SetBanner(1, DescCol, "Number of times a given level was used across all concepts including replacement concepts.");
            m_fpResults.AddCellSpan(2, DescCol, 1, FreqCol);
            m_fpResults.SetText(3,DescCol,"Respondent Number");
            m_fpResults.SetWordWrap(3,DescCol,true);
            m_fpResults.SetText(3,FreqCol,"Minimum Times Any Level Used");
            m_fpResults.SetWordWrap(3,FreqCol,true);
            m_fpResults.SetCellBorder(3, DescCol, 3, DescCol, EFarPointCellBorderStyleIndex.Enum.BOTTOM, Color.Black, 1);
	        m_fpResults.SetCellBorder(2, DescCol, 2, FreqCol, EFarPointCellBorderStyleIndex.Enum.RIGHT, Color.Black, 1);
	        m_fpResults.SetCellBorder(2, FreqCol, m_fpResults.ActiveSheet.RowCount, FreqCol, EFarPointCellBorderStyleIndex.Enum.RIGHT, Color.Black, 1);
	        m_fpResults.SetCellBorder(3, FreqCol, 3, FreqCol, EFarPointCellBorderStyleIndex.Enum.RIGHT|EFarPointCellBorderStyleIndex.Enum.BOTTOM, Color.Black, 1);
            m_fpResults.Sheets[LevelCountsSheet].Rows[1].HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Center;
            m_fpResults.SetRowAutoHeight(3);
            // The prices sheet gets its layout only when the summed-price attribute exists, since
            // the sheet is not created otherwise.
            if (m_iSummedPriceIdx != -1)
            {
                m_fpResults.ActiveSheetIndex = PricesSheet;
                m_fpResults.ActiveSheet.SheetName = "Summed Price Frequencies";
                m_fpResults.ActiveSheet.RowCount = 0;
                m_fpResults.ActiveSheet.ColumnCount = 2;
                m_fpResults.SetColWidth(0, 2);
                m_fpResults.SetColWidth(DescCol, 215);
                m_fpResults.SetColWidth(FreqCol, 215);
            }
        }

        /// <summary>
        /// Seeds the acceptability matrix from the missing flags: cells are set to -1 only when the
        /// matching setting is Unacceptable. With any other setting they stay 0, and the writers
        /// later turn them into the configured missing code.
        /// </summary>
        private void MissingAttLevArraysToMustHavesUnacceptablesArray()
        {
            for (int i=0; i < m_aoMhUnacc.Count; i++)
            {
                if (m_oMissingAtts[i])
                {
                    if (m_oAnalysisModel.CountsSettings.MustHaveAndUnacceptablesEntirelyMissingAttributes == AcbcCountsMissingCode.Unacceptable)
                    {
                        for (int j=0; j < m_aoMhUnacc[i].Count; j++)
                        {
                            m_aoMhUnacc[i][j] = -1;
                        }
                    }
                }
                else
                {
                    for (int j=0; j < m_aoMhUnacc[i].Count; j++)
                    {
                        // An entirely missing attribute is handled in the branch above, so this
                        // branch looks only at single missing levels of shown attributes.
                        if (m_aoMissingLevs[i][j] && (m_oAnalysisModel.CountsSettings.MustHaveAndUnacceptablesPartiallyMissingLevels == AcbcCountsMissingCode.Unacceptable))
                        {
                            m_aoMhUnacc[i][j] = -1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method writes the must haves portion of the counts report
        /// </summary>
        /// <param name="dPriceValue"></param>
        private void MustHavesReport(double dPriceValue)
        {
            // Shares the IncludeMustHaveAndUnacceptables flag with UnacceptablesReport, so both
            // sections are present or both are absent, as in the header.
            if (!m_oAnalysisModel.CountsSettings.IncludeMustHaveAndUnacceptables)
            {
                return;
            }

            for (int i = 0; i < m_oAttMgr.Count; i++)
            {
                if (m_oExercise.AttributeListManager.Attributes[i].AttributeType == AcbcAttributeType.Normal)
                {
                    for (int j = 0; j < m_oAttMgr[i].LevelCount; j++)
                    {
                        // Missing data is reported only for cells left undetermined (0). A cell
                        // already marked 1 or -1 by the respondent's answers is written as a plain
                        // 0/1.
                        if (m_oMissingAtts[i] && (m_aoMhUnacc[i][j] == 0))
                        {
                            AcbcCountsMissingCode eMissing = m_oAnalysisModel.CountsSettings.MustHaveAndUnacceptablesEntirelyMissingAttributes;
                            // The settings value is mapped so that Unacceptable and Acceptable
                            // become Zero. Only Zero and Missing produce a cell in
                            // WriteMissingCode.
                            switch (eMissing)
                            {
                                case AcbcCountsMissingCode.Unacceptable:
                                    eMissing = AcbcCountsMissingCode.Zero;
                                    break;
                                case AcbcCountsMissingCode.Acceptable:
                                    eMissing = AcbcCountsMissingCode.Zero;
                                    break;
                            }
                            WriteMissingCode(eMissing);
                        }
                        else if (m_aoMissingLevs[i][j] && (m_aoMhUnacc[i][j] == 0))
                        {
                            AcbcCountsMissingCode eMissing = m_oAnalysisModel.CountsSettings.MustHaveAndUnacceptablesPartiallyMissingLevels;
                            if (eMissing == AcbcCountsMissingCode.Unacceptable || eMissing == AcbcCountsMissingCode.Acceptable)
                            {
                                eMissing = AcbcCountsMissingCode.Zero;
                            }
                            WriteMissingCode(eMissing);
                        }
                        else
                        {
                            // A cell reads 1 only where the matrix marked a must-have, which
                            // includes the boundary levels set by GetMustHavesUnacceptables. Both
                            // -1 and 0 are written as 0.
                            WriteReportField((m_aoMhUnacc[i][j] == 1 ? "1" : "0"), false, false);
                        }
                    }
                }
                else if (m_aoMhUnacc[i][0] == 1)
                {
                    // The summed-price must-have cell holds the price only when its matrix cell is
                    // 1. Otherwise the cell is left blank.
                    WriteReportField(dPriceValue.ToFriendlyString(), false, false);
                }
                else
                {
                    WriteReportField("", false, false);
                }
            }
        }

        /// <summary>
        /// Paints one attribute section of the Summary from the Individual Results columns that
        /// start after lIndSheetCol, and moves that cursor by one column per level and per price.
        /// bPriceAsFreq adds a frequency row for the price column. bReportAvgPrice adds an average
        /// price row. bRules applies the alternative-specific bases and labels.
        /// </summary>
        private void PaintResultsAttTable(
            string strDescription, 
            ref int lIndSheetCol, 
            ref int lRow, 
            bool bPriceAsFreq, 
            bool bReportAvgPrice,
            bool bRules)
        {
            double dTotSummedPrice = 0;
            int lBaseForAveragePrice = 0;
            int lSampleSizeForPriceFreqs = 0;
            int lSampleSize;
            bool bPrices = false;

            m_fpResults.ActiveSheetIndex = IndividualsSheet;

            // The section's columns run from lColInd to lColInd + m_lNumAttCols - 1. Row 2 is the
            // first respondent row, because row 1 holds the headers.
            int lColInd = lIndSheetCol + 1;
            lSampleSize = m_fpResults.CountRowsNot("",
                2, m_fpResults.ActiveSheet.RowCount,
                lColInd, lColInd + m_lNumAttCols - 1);
			// The base for the average price counts the section's price column only, using the
			// offset recorded by the header writer.
			if (bReportAvgPrice)
            {
                int lPriceColInd = lColInd + m_lPriceColIdx;
                lBaseForAveragePrice = m_fpResults.CountRowsNot("", 2, 
                    m_fpResults.ActiveSheet.RowCount, lPriceColInd, lPriceColInd);
            }

            if (bPriceAsFreq)
            {
                lSampleSizeForPriceFreqs = lSampleSize;
            }

            m_fpResults.ActiveSheetIndex = SummarySheet;
            // Each block is separated by a blank row: header, then the Frequency/Base/Percent
            // labels, then the Sample Size row.
            lRow = lRow + 2;
            m_fpResults.ActiveSheet.RowCount = lRow;
            int lCol = DescCol;
            m_fpResults.SetHeader(lRow, lCol, strDescription);
            m_fpResults.AddCellSpan(lRow, DescCol, 1, m_fpResults.ActiveSheet.ColumnCount);

            lRow = lRow + 2;
            m_fpResults.ActiveSheet.RowCount = lRow;
            lCol = FreqCol;
            m_fpResults.SetText(lRow, lCol, "Frequency");
            lCol = BaseCol;
            m_fpResults.SetText(lRow, lCol, "Base");
            lCol = PctCol;
            m_fpResults.SetText(lRow, lCol, "Percent");

            lRow = lRow + 2;
            m_fpResults.ActiveSheet.RowCount = lRow;
            lCol = DescCol;
            m_fpResults.SetText(lRow, lCol, "Sample Size");
            

            lCol = FreqCol;
            m_fpResults.SetLong(lRow, lCol, lSampleSize);
            lCol = BaseCol;
            m_fpResults.SetLong(lRow, lCol, lSampleSize);
            // The sample-size percent is always 100 when anyone is counted, and is left blank when
            // the sample is 0.
            if (lSampleSize > 0)
            {
                lCol = PctCol;
                m_fpResults.SetDouble(lRow, lCol, (lSampleSize * 100.0) / lSampleSize, NumDecimalPlaces);
            }


            for (int i = 0; i < m_oAttMgr.Count; i++)
            {
                LhsConjointAttribute oAtt = m_oAttMgr[i];
                int lCount;
                int lSampleSizeAtt;

                // The attribute manager reports a level count of 0 for the price attribute, so
                // this test separates level attributes from the price column.
                if (oAtt.LevelCount > 0)
                {
                    lRow = lRow + 2;
                    m_fpResults.ActiveSheet.RowCount = lRow;
                    lCol = DescCol;
                    // For conditional attributes in rule sections, the label gains an "[among
                    // those who found … acceptable]" suffix built from the dependency tree.
                    var attText = BuildAltSpecAttText(bRules, i, oAtt.DisplayText);
                    m_fpResults.SetText(lRow, lCol, attText);
                    for (int j = 0; j < oAtt.LevelCount; j++)
                    {
                        lRow = lRow + 1;
                        m_fpResults.ActiveSheet.RowCount = lRow;
                        lCol = DescCol;
                        m_fpResults.SetText(lRow, lCol, oAtt.GetLevel(j).DisplayText);
                        lIndSheetCol = lIndSheetCol+1;
                        m_fpResults.ActiveSheetIndex = IndividualsSheet;
                        // The frequency is the number of respondent rows whose cell in this
                        // level's column reads "1".
                        lCount = m_fpResults.CountRows("1", 2, m_fpResults.ActiveSheet.RowCount, lIndSheetCol);
                        m_fpResults.ActiveSheetIndex = SummarySheet;
                        lCol = FreqCol;
                        m_fpResults.SetLong(lRow, lCol, lCount);

                        // base
                        m_fpResults.ActiveSheetIndex = IndividualsSheet;
                        // The base is either every filled row in the column or, for conditional
                        // attributes in rule sections, only the rows that pass CountRespondent.
                        lSampleSizeAtt = CountAltSpecAttSample(bRules, i, lIndSheetCol);
                        m_fpResults.ActiveSheetIndex = SummarySheet;
                        lCol = BaseCol;
                        m_fpResults.SetLong(lRow, lCol, lSampleSizeAtt);

                        lCol = PctCol;
                        if (lSampleSizeAtt > 0)
                        {
                            // Example: 30 rows with 1 out of a base of 120 writes 25.00. The
                            // percent is left blank when the base is 0.
                            m_fpResults.SetDouble(lRow, lCol, (lCount * 100.0) / lSampleSizeAtt, NumDecimalPlaces);
                        }
                    }
                }
                else
                {
                    // The price still uses one Individual Results column, so the cursor advances
                    // even when nothing is painted for it.
                    bPrices = true;
                    lIndSheetCol = lIndSheetCol+1;

                    if (bPriceAsFreq)
                    {
                        lRow = lRow + 2;
                        m_fpResults.ActiveSheet.RowCount = lRow;
                        m_fpResults.SetText(lRow, DescCol, oAtt.DisplayText);
                        m_fpResults.ActiveSheetIndex = IndividualsSheet;
                        lCount = m_fpResults.CountRowsNot("", 2, m_fpResults.ActiveSheet.RowCount, lIndSheetCol, lIndSheetCol);
                        m_fpResults.ActiveSheetIndex = SummarySheet;
                        m_fpResults.SetLong(lRow, FreqCol, lCount);

                        // base
                        m_fpResults.ActiveSheetIndex = IndividualsSheet;
                        lSampleSizeAtt = lCount;
                        m_fpResults.ActiveSheetIndex = SummarySheet;
                        // The price row's base is the whole section's sample size, not the count
                        // of filled price cells. Example: 40 filled price cells out of a sample of
                        // 160 gives 25.00.
                        m_fpResults.SetLong(lRow, BaseCol, lSampleSizeForPriceFreqs);

                        if (lSampleSizeAtt > 0)
                        {
                            m_fpResults.SetDouble(lRow, PctCol, (lCount * 100.0) / lSampleSizeForPriceFreqs, NumDecimalPlaces);
                        }

                    }

                    // The price column total is stored here and divided by the base counted
                    // earlier. Example: a total of 9000 over 60 filled cells prints an average of
                    // 150.00.
                    if (bReportAvgPrice)
                    {
                        m_fpResults.ActiveSheetIndex = IndividualsSheet;
                        dTotSummedPrice = m_fpResults.SumRows(2, m_fpResults.ActiveSheet.RowCount, lIndSheetCol);
                        m_fpResults.ActiveSheetIndex = SummarySheet;
                    }
                }
            }// end of loop through attributes

            // The average rows appear only if a price column was seen, averaging was requested,
            // and at least one price cell was filled, which also prevents division by zero.
            if (bPrices && bReportAvgPrice && lBaseForAveragePrice > 0)
            {
                lRow = lRow + 2;
                m_fpResults.ActiveSheet.RowCount = lRow;
                m_fpResults.SetText(lRow, DescCol, "Average Price");
                m_fpResults.SetDouble(lRow, FreqCol, dTotSummedPrice / lBaseForAveragePrice, NumDecimalPlaces);

                lRow = lRow + 1;
                m_fpResults.ActiveSheet.RowCount = lRow;

                m_fpResults.SetText(lRow, DescCol, "Base for Average Price");
                m_fpResults.SetLong(lRow, FreqCol, lBaseForAveragePrice);
            }
        }

        /// <summary>
        /// Only conditional attributes (keys of m_oPrimaryAtts) in rule sections get the suffix.
        /// All others return the display text unchanged.
        /// </summary>
        private string BuildAltSpecAttText(bool bRules, int currentAttIdx, string strAttText) {
            if (bRules && m_oPrimaryAtts.ContainsKey(currentAttIdx)) {
                string strRuleText = "";
                MakeAltSpecLabel(m_oAltSpecGraph[currentAttIdx], ref strRuleText);
                strAttText += " [among those who found " + strRuleText + " acceptable]";
            }
            return strAttText;
        }

        /// <summary>
        /// Appends "Att n - level or level" for each primary of the node, joins sibling primaries
        /// with ") or (", and adds " and " before a primary's own primaries. Example: two leaf
        /// primaries give "(Att 1 - Red or Blue) or (Att 3 - Large)".
        /// </summary>
        private void MakeAltSpecLabel(TreeNode node, ref string strAttText) {
            string strOr = "";
            bool bUseParens = false;
            foreach (AttributeTreeNode childNode in node.Nodes) {
                // bUseParens becomes true from the second child on, so a single-child node adds no
                // parentheses.
                bUseParens = strOr.Length > 0;
                strAttText += strOr;
                strOr = ") or (";

                string strIn = "";
                strAttText += "Att " + (childNode.AttributeIndex + 1) + " - ";
                foreach (var desIdx in childNode.AltSpecDesigns) 
                {
                    strAttText += strIn;
                    strIn = " or ";
                    strAttText += TrimLabel(m_oAttMgr[childNode.AttributeIndex].GetLevel(desIdx).DisplayText);
                }
                if (childNode.Nodes.Count > 0) {
                    strAttText += " and ";
                }
                MakeAltSpecLabel(childNode, ref strAttText);
            }
            // The parentheses wrap the whole string built so far through the ref parameter, not
            // only this node's part.
            if (bUseParens) {
                strAttText = "(" + strAttText + ")";
            }
        }

        /// <summary>
        /// Labels over 20 characters are cut to 17 characters plus "...", so no level text in a
        /// rule label exceeds 20 characters.
        /// </summary>
        private static string TrimLabel(string text) {
            if (text.Length > 20) {
                text = text.Substring(0, 17) + "...";
            }
            return text;
        }

        /// <summary>
        /// Returns the base for one Individual Results column. The caller's active sheet is
        /// restored before returning, so painting can continue on the Summary sheet.
        /// </summary>
        private int CountAltSpecAttSample(bool bRules, int currentAttIdx, int lIndSheetCol) {
            int originalActiveSheet = m_fpResults.ActiveSheetIndex;
            m_fpResults.ActiveSheetIndex = IndividualsSheet;
            
            int sampleSize = 0;
            if (bRules && m_oPrimaryAtts.ContainsKey(currentAttIdx)) {
                // Rows run from 2 to the last row inclusive. Only respondents with a filled cell
                // in the column are tested against the rule tree.
                for (int row = 2; row <= m_fpResults.ActiveSheet.RowCount; row++) {
                    if (("" != m_fpResults.GetText(row, lIndSheetCol))) {
                        // here we are dealing with the specific attribute that has a altspec rule associated with it
                        AttributeTreeNode node = m_oAltSpecGraph[currentAttIdx];
                        if (CountRespondent(row, node)) {
                            sampleSize++;
                        }
                    }
                }
            }
            else
            {
                // Without a rule, the base is every respondent row whose cell in this column is
                // filled.
                sampleSize = m_fpResults.CountRowsNot("", 2, m_fpResults.ActiveSheet.RowCount, lIndSheetCol, lIndSheetCol);
            }
            m_fpResults.ActiveSheetIndex = originalActiveSheet;
            return sampleSize;
        }

        /// <summary>
        /// True when at least one primary branch of the node holds for this respondent row. A
        /// branch holds when the respondent found one of its qualifying levels acceptable and, if
        /// the branch has deeper primaries, one of those also holds.
        /// </summary>
        private bool CountRespondent(int row, AttributeTreeNode node) {
            bool bHasRespNumLev = false;
            foreach (AttributeTreeNode childNode in node.Nodes) 
            {    
                bool bHasMhDes = false;
                // First test: any qualifying level with a "1" in its Must Have column counts as
                // acceptable.
                foreach (var mhDes in childNode.AltSpecDesigns) 
                {
                    // We construct a key from the attribute and level indizes in order to access a column of the results table.
                    var key = string.Format(MustHaveColPrefixKey,
                        this.m_oAttMgr[childNode.AttributeIndex].DisplayText,
                        this.m_oAttMgr[childNode.AttributeIndex].GetLevel(mhDes).DisplayText);
                    // The indexer throws if no header with this label was written, so the Must
                    // Have and Unacceptable sections must both exist whenever rules are evaluated.
                    var colInd = this.m_oAttLevsToColIdx[key];
                    if ("1" == (m_fpResults.GetText(row, colInd))) {
                        bHasMhDes = true;
                        break;
                    }
                }

                // Second test: if no qualifying level is a must-have, the branch still holds
                // unless every qualifying level reads something other than "0" in its Unacceptable
                // column.
                if (!bHasMhDes) 
                {
                    bool bAllCntIdxUnacc = true;
                    foreach (var unaccDes in childNode.AltSpecDesigns) 
                    {
                        var key = string.Format(UnacceptableColPrefixKey,
                            this.m_oAttMgr[childNode.AttributeIndex].DisplayText,
                            this.m_oAttMgr[childNode.AttributeIndex].GetLevel(unaccDes).DisplayText);
                        var colInd = this.m_oAttLevsToColIdx[key];
                        if ("0" == (m_fpResults.GetText(row, colInd))) {
                            bAllCntIdxUnacc = false;
                            break;
                        }
                    }
                    bHasMhDes = !bAllCntIdxUnacc;
                }

                // A respondent has the number of levels if 
                //  - he marked at least one acceptable attribute as true
                // and 
                //  - if the childnode has no subtree OR 
                //  - if the childnode has a subtree and the subtree also returns true

                if (childNode.Nodes.Count > 0)
                {
                    // A branch with deeper primaries holds only if one of those primaries also
                    // holds for this row.
                    bHasMhDes &= CountRespondent(row, childNode);
                }
                // Results for sibling primaries are combined with OR, so one branch that holds is
                // enough.
                bHasRespNumLev |= bHasMhDes;
            }
            return bHasRespNumLev;
        }

        /// <summary>
        /// This method fills in the results summary data structure with the
        /// BYO section summary
        /// </summary>
        /// <param name="lIndSheetCol"></param>
        /// <param name="lRow"></param>
        private void PaintResultsByo(ref int lIndSheetCol, ref int lRow)
        {
            // BYO has no price frequency row, does report an average price, and uses no rules, so
            // every BYO base is the filled-cell count.
            this.PaintResultsAttTable("Selections in BYO Section", ref lIndSheetCol, ref lRow, false, true, false);
        }

        /// <summary>
        /// This method fills in the results summary data structure with the
        /// Must Have Report form the Screener section
        /// </summary>
        /// <param name="lIndSheetCol"></param>
        /// <param name="lRow"></param>
        private void PaintResultsMh(ref int lIndSheetCol, ref int lRow)
        {
            // Must-haves use rule bases but no price rows. The count of must-have questions is
            // appended beneath the section.
            this.PaintResultsAttTable("Must Have Report from Screener Section", ref lIndSheetCol, ref lRow, false, false, true);
            lRow+=2;
            m_fpResults.ActiveSheet.RowCount = lRow;
            int lRowCol = DescCol;
            m_fpResults.SetText(lRow, lRowCol, "Number of \"Must Have\" questions in Screener Section");
            lRowCol = FreqCol;
            m_fpResults.SetLong(lRow, lRowCol, m_oExercise.DesignParams.NumMustHaves);
        }

        /// <summary>
        /// This method fills in the results summary data structure with the
        /// Screener Report
        /// </summary>
        /// <param name="lIndSheetCol"></param>
        /// <param name="lRow"></param>
        private void PaintResultsScreener(ref int lIndSheetCol, ref int lRow)
        {
            int i;

			// The largest possible count of "a possibility" marks is the number of screening tasks
			// times the concepts per task. Example: 4 tasks of 4 concepts give rows for 0 through
			// 16.
			int lMaxPossibilities = (m_oExercise.DesignParams.NumScreeners*m_oExercise.DesignParams.NumConceptsPerScreeningTask);


            // The screener section has a single Individual Results column, so the cursor moves by
            // exactly one.
            lIndSheetCol = lIndSheetCol+1;
            m_fpResults.ActiveSheetIndex = IndividualsSheet;
            int lSampleSize = 0;
            int lRows = m_fpResults.ActiveSheet.RowCount;
            System.Collections.Hashtable oPossibleCounts = new System.Collections.Hashtable();
            // Tallies the distinct cell texts from row 2 down. Blank cells are respondents with no
            // screening tasks and are left out of the sample size.
            for (i=2; i <= lRows; i++)
            {
                string strCount = m_fpResults.GetText(i, lIndSheetCol);
                if (strCount != "")
                {
                    lSampleSize++;
                    if (oPossibleCounts.ContainsKey(strCount))
                    {
                        int lValue = Convert.ToInt32(oPossibleCounts[strCount]);
                        oPossibleCounts[strCount] = lValue+1;
                    }
                    else
                    {
                        oPossibleCounts.Add(strCount, 1);
                    }
                }
            }

            m_fpResults.ActiveSheetIndex = SummarySheet;
            int lRowDesc = DescCol;
            lRow = lRow+2;
            m_fpResults.ActiveSheet.RowCount = lRow;
            m_fpResults.SetHeader(lRow, lRowDesc, "Number of Concepts Marked \"A Possibility\" in Screener Section");
            m_fpResults.AddCellSpan(lRow, DescCol, 1, m_fpResults.ActiveSheet.ColumnCount);

            lRow = lRow+2;
            m_fpResults.ActiveSheet.RowCount = lRow;
            lRowDesc = FreqCol;
            m_fpResults.SetText(lRow, lRowDesc, "Frequency");
            lRowDesc = BaseCol;
            m_fpResults.SetText(lRow, lRowDesc, "Base");
            lRowDesc = PctCol;
            m_fpResults.SetText(lRow, lRowDesc, "Percent");

            lRow = lRow+2;
            m_fpResults.ActiveSheet.RowCount = lRow;
            lRowDesc = DescCol;
            m_fpResults.SetText(lRow,lRowDesc, "Sample Size");

            lRowDesc = FreqCol;
            m_fpResults.SetLong(lRow, lRowDesc, lSampleSize);
            lRowDesc = BaseCol;
            m_fpResults.SetLong(lRow, lRowDesc, lSampleSize);
	        if (lSampleSize > 0)
	        {
                lRowDesc = PctCol;
                m_fpResults.SetDouble(lRow, lRowDesc, (lSampleSize * 100.0) / lSampleSize, NumDecimalPlaces);
                lRow++;
                m_fpResults.ActiveSheet.RowCount = lRow;

                // Only values from 0 up to the maximum get a row. A tallied text outside that
                // range is counted in the sample size but not listed.
                for (i=0; i <= lMaxPossibilities; i++)
                {
                    lRow++;
                    m_fpResults.ActiveSheet.RowCount = lRow;
                    lRowDesc = DescCol;
                    m_fpResults.SetLong(lRow, lRowDesc, i);
                    lRowDesc = FreqCol;
                    // Tally keys are the cell texts, so the lookup compares the integer's string
                    // form with the text written by ScreenerReport.
                    int lCount = (oPossibleCounts.ContainsKey(((Int32)i).ToString())) ? Convert.ToInt32(oPossibleCounts[((Int32)i).ToString()]) : 0;
                    m_fpResults.SetLong(lRow, lRowDesc, lCount);
                    lRowDesc = PctCol;
                    // Each percent is based on the screener sample size, for example 12 of 80
                    // respondents writes 15.00. The base column stays empty on these rows.
                    m_fpResults.SetDouble(lRow, lRowDesc, (lCount*100.0)/lSampleSize, NumDecimalPlaces);
                }
            }
        }

        /// <summary>
        /// This method fills in the results summary data structure with the
        /// Tournament Report Report
        /// </summary>
        /// <param name="lIndSheetCol"></param>
        /// <param name="lRow"></param>
        private void PaintResultsTournament(ref int lIndSheetCol, ref int lRow)
        {
            // Tournament uses filled-cell bases, no price frequency row, and an average price over
            // the winners' prices.
            this.PaintResultsAttTable("Composition of \"Winning\" Concept from Choice Tournament Section", ref lIndSheetCol, ref lRow, false, true, false);
        }

        /// <summary>
        /// This method fills in the results summary data structure with the
        /// Unacceptable Report from the Screener Section
        /// </summary>
        /// <param name="lIndSheetCol"></param>
        /// <param name="lRow"></param>
        private void PaintResultsUnacc(ref int lIndSheetCol, ref int lRow)
        {
            // Unacceptables use rule bases, a price frequency row and an average price. The count
            // of unacceptable questions follows the section.
            this.PaintResultsAttTable("Unacceptable Report from Screener Section", ref lIndSheetCol, ref lRow, true, true, true);
            lRow+=2;
            m_fpResults.ActiveSheet.RowCount = lRow;
            int lRowDest = DescCol;
            m_fpResults.SetText(lRow,lRowDest, "Number of \"Unacceptable\" questions in Screener Section");
            lRowDest = FreqCol;
            m_fpResults.SetLong(lRow, lRowDest, m_oExercise.DesignParams.NumUnacceptables);
        }

        /// <summary>
        /// This method resets the matrix indicating whether data was
        /// available for levels of attributes
        /// </summary>
        private void ResetMissingAttLevArrays()
        {
            // Clears both flag sets before GetMissingAttLevArrays marks the current respondent, so
            // no earlier respondent's flags carry over.
            for (int i=0; i < m_oMissingAtts.Length; i++)
            {
                m_oMissingAtts[i] = false;
                for (int j=0; j < m_aoMissingLevs[i].Length; j++)
                {
                    m_aoMissingLevs[i][j] = false;
                }
            }
        }

        /// <summary>
        /// This method resets the acceptability matrix
        /// </summary>
        private void ResetMustHavesUnacceptablesArray()
        {
            int i;
            int j;


            // Sets every cell back to undetermined, keeping the sizes fixed by
            // InitializeMustHavesUnacceptablesArray.
            for (i=0; i < m_oAttMgr.Count; i++)
            {
                for (j=0; j < m_aoMhUnacc[i].Count; j++)
                {
                    m_aoMhUnacc[i][j] = 0;
                }
            }
        }

        /// <summary>
        /// This method returns a boolean indicates if a respondent has ACBC data
        /// </summary>
        /// <param name="oRespRec"></param>
        /// <returns></returns>
        private bool RespHasValidAcbcData(RespondentRecord oRespRec)
        {
            // A respondent counts as having ACBC data only if the shown-attributes field is filled
            // and lists more than one attribute. An empty field returns false here instead of
            // throwing as in GetRespAttIdxs.
            string strCol = m_oRespRecHelper.GetSysAttsKey();
            if (oRespRec.NotEmpty(strCol))
            {
                string strAttsShown = oRespRec.GetString(strCol);
                if (strAttsShown[0] != '[')
                {
                    // adjust for badly formed json - missing enclosing square brackets
                    strAttsShown = "[" + strAttsShown + "]";
                }
                int[] alAttsShown = JsonConvert.DeserializeObject<int[]>(strAttsShown);

                return (alAttsShown.Length > 1);
            }
            else
            {
                return (false);
            }
        }

        /// <summary>
        /// This method reports the number of screener concepts marked as a possibility for a respondent
        /// </summary>
        /// <param name="oRespRec"></param>
        private void ScreenerReport(RespondentRecord oRespRec)
        {
            int i;
            int j;

            if (!m_oAnalysisModel.CountsSettings.IncludeScreeners)
            {
                return;
            }

            // bTasksShown stays false only when no screening concept was filled at all, which
            // leaves the cell blank instead of writing 0.
            bool bTasksShown = false;
            int lPossibleHits = 0;
            // Within each task, concepts are read until the first empty one. Later tasks are still
            // read.
            for (i = 0; i < m_oExercise.DesignParams.NumScreeners; i++)
            {
                string strTasksSeenKey = m_oRespRecHelper.GetScreenersSeenKey(i);
                // When the task's seen-column exists and is filled, every concept answer for that
                // task is read as a boolean.
                bool bSkipInd = (oRespRec.Schema.Columns.Contains(strTasksSeenKey) && oRespRec.NotEmpty(strTasksSeenKey));
                for (j = 0; j < m_oExercise.DesignParams.NumConceptsPerScreeningTask; j++)
                {
                    string strCol = m_oRespRecHelper.GetScreenerKey(i, j);
                    if (!oRespRec.NotEmpty(strCol))
                    {
                        break;
                    }
                    bTasksShown = true;
                    // A bool-typed concept column is also read as a boolean. Otherwise the answer
                    // is a comma-separated string whose first number is 1 when the concept was
                    // marked a possibility.
                    if (bSkipInd || oRespRec.Schema.Columns[strCol].DataType == typeof(bool))
                    {
                        if (oRespRec.GetBoolean(strCol))
                        {
                            lPossibleHits++;
                        }
                    }
                    else
                    {
                        if (int.Parse(oRespRec.GetString(strCol).Split(',')[0]) == 1)
                        {
                            lPossibleHits++;
                        }
                    }
                }
            }
            // Writes one cell: the number of concepts marked a possibility, or blank for a
            // respondent who saw no screening task.
            WriteReportField((bTasksShown ? lPossibleHits.ToString() : ""), false, false);
        }

        /// <summary>
        /// This method writes the tournament winner portion of the counts report
        /// </summary>
        /// <param name="oRespRec"></param>
        private void TournamentReport(RespondentRecord oRespRec)
        {
            int i;
            int j;

            if (!m_oAnalysisModel.CountsSettings.IncludeTournament)
            {
                return;
            }

            // The winner id is 0 for BYO or a 1-based design number, and -1 when neither a
            // tournament round nor a choice task was found.
            int lTourDesId = GetTournamentWinner(oRespRec);
            if (lTourDesId != -1)
            {
                // GetDesign returns values in attribute order, so oDesignFinal[i] is read by
                // attribute index below.
                List<double> oDesignFinal = GetDesign(oRespRec, lTourDesId);

                for (i = 0; i < m_oAttMgr.Count; i++)
                {
                    IAcbcAttribute oAtt = m_oExercise.AttributeListManager.Attributes[i];
                    if (oAtt.AttributeType == AcbcAttributeType.Normal)
                    {
                        for (j = 0; j < m_oAttMgr[i].LevelCount; j++)
                        {
                            if (m_oMissingAtts[i])
                            {
                                WriteMissingCode(m_oAnalysisModel.CountsSettings.TournamentEntirelyMissingAttributes);
                            }
                            else if (m_aoMissingLevs[i][j])
                            {
                                WriteMissingCode(m_oAnalysisModel.CountsSettings.TournamentPartiallyMissingLevels);
                            }
                            else
                            {
                                // Design values are 1-based level numbers. Example: a value of 2
                                // on a three-level attribute writes 0,1,0.
                                WriteReportField((j == Convert.ToInt32(oDesignFinal[i]) - 1 ? "1" : "0"), false, false);
                            }
                        }
                    }
                    else
                    {
                        // For summed price the design value itself is written, or the tournament
                        // missing code when the attribute was not shown.
                        if (m_oMissingAtts[i])
                        {
                            WriteMissingCode(m_oAnalysisModel.CountsSettings.TournamentEntirelyMissingAttributes);
                        }
                        else
                        {
                            WriteReportField(oDesignFinal[i].ToFriendlyString(), false, false);
                        }
                    }
                }
            }
            else
            {
                // Without a winner, every tournament column is left blank, keeping the row's
                // columns aligned with the header.
                for (i = 0; i < m_oAttMgr.Count; i++)
                {
                    IAcbcAttribute oAtt = m_oExercise.AttributeListManager.Attributes[i];
                    if (oAtt.AttributeType == AcbcAttributeType.Normal)
                    {
                        for (j = 0; j < m_oAttMgr[i].LevelCount; j++)
                        {
                            WriteReportField("", false, false);
                        }
                    }
                    else
                    {
                        WriteReportField("", false, false);
                    }
                }
            }
        }

        /// <summary>
        /// This method returns the design index for the tournament winner
        /// </summary>
        /// <param name="oRespRec"></param>
        /// <returns></returns>
        private int GetTournamentWinner(RespondentRecord oRespRec)
        {
            // Walks the tournament-seen columns from 0 up to the last one that exists and is
            // filled. The last round's shown list and chosen answer name the winner.
            int lTourDesId = -1;

            int i = 0;
            string strCol = m_oRespRecHelper.GetTournamentSeenKey(i);
            string strRoundTasksShown = "";
            while (oRespRec.Schema.Columns.Contains(strCol) && oRespRec.NotEmpty(strCol))
            {
                strRoundTasksShown = oRespRec.GetString(strCol);
                i++;
                strCol = m_oRespRecHelper.GetTournamentSeenKey(i);
            }

            if (strRoundTasksShown != "")
            {
                // User went through tournament, so the concept chosen
                // in the last round is the winner of the tournament
                string strTournamentKey = m_oRespRecHelper.GetTournamentKey(i - 1);
                // The chosen answer is 1-based within the last round's comma-separated list of
                // design ids. Example: the list "4,7" and an answer of 2 give design 7.
                long choiceChosen = oRespRec.GetInt64(strTournamentKey);
                int[] finalChoiceArray = strRoundTasksShown.Split(',').Select(int.Parse).ToArray();
                lTourDesId = finalChoiceArray[choiceChosen - 1];
            }

            if (lTourDesId == -1)
            {
                // User finished ACBC without going through a tournament.  Winner should be the first concept
                // in the last choice task shown.

                i++;
                // The choice-task search starts one past the tournament round counter. With no
                // tournament rounds at all, it starts at task 1.
                string strChoiceSeenKey = m_oRespRecHelper.GetChoiceTaskKey(i);
                strRoundTasksShown = "";
                while (oRespRec.Schema.Columns.Contains(strChoiceSeenKey) && oRespRec.NotEmpty(strChoiceSeenKey))
                {
                    strRoundTasksShown = oRespRec.GetString(strChoiceSeenKey);
                    i++;
                    strChoiceSeenKey = m_oRespRecHelper.GetChoiceTaskKey(i);
                }

                if (strRoundTasksShown != "")
                {
                    // The first design id of the last filled choice task is the winner. If no task
                    // is filled, the id stays -1.
                    lTourDesId = int.Parse(strRoundTasksShown.Split(',')[0]);
                }
            }

            return lTourDesId;
        }

        /// <summary>
        /// This method writes the unacceptables portion of the counts report
        /// </summary>
        /// <param name="dPriceValue"></param>
        private void UnacceptablesReport(double dPriceValue)
        {
            int i;
            int j;

	        // The matrix was filled by GetMustHavesUnacceptables for this respondent just before
	        // MustHavesReport, so both writers see the same state.
	        if (!m_oAnalysisModel.CountsSettings.IncludeMustHaveAndUnacceptables)
	        {
		        return;
	        }

            for (i=0; i < m_oAttMgr.Count; i++)
            {
                if (m_oExercise.AttributeListManager.Attributes[i].AttributeType == AcbcAttributeType.Normal)
                {
                    for (j=0; j < m_oAttMgr[i].LevelCount; j++)
                    {
                        if (m_oMissingAtts[i] && (m_aoMhUnacc[i][j] == 0))
                        {
                            AcbcCountsMissingCode eMissing = m_oAnalysisModel.CountsSettings.MustHaveAndUnacceptablesEntirelyMissingAttributes;
                            switch (eMissing)
                            {
                                case AcbcCountsMissingCode.Unacceptable:
                                    eMissing = AcbcCountsMissingCode.Zero;
                                    break;
                                case AcbcCountsMissingCode.Acceptable:
                                    eMissing = AcbcCountsMissingCode.Zero;
                                    break;
                            }
                            WriteMissingCode(eMissing);
                        }
                        else if (m_aoMissingLevs[i][j] && (m_aoMhUnacc[i][j] == 0))
                        {
                            AcbcCountsMissingCode eMissing = m_oAnalysisModel.CountsSettings.MustHaveAndUnacceptablesPartiallyMissingLevels;
                            if (eMissing == AcbcCountsMissingCode.Unacceptable || eMissing == AcbcCountsMissingCode.Acceptable)
                            {
                                eMissing = AcbcCountsMissingCode.Zero;
                            }
                            WriteMissingCode(eMissing);
                        }
                        else
                        {
                            // A cell reads 1 where the respondent's answers or the missing-data
                            // settings made the level unacceptable, and 0 otherwise.
                            WriteReportField((m_aoMhUnacc[i][j] == -1 ? "1" : "0"), false, false);
                        }
                    }
                }
                else
                {
                    // The summed-price cell holds the unacceptable price only when the price was
                    // marked -1, which also happens when a missing attribute is set to
                    // Unacceptable. In that case dPriceValue is still 0.
                    WriteReportField((m_aoMhUnacc[i][0] == -1 ? dPriceValue.ToFriendlyString() : ""), false, false);
                }
            }
        }

        /// <summary>
        /// Zero writes "0" and Missing writes a blank. Any other code writes no cell at all, which
        /// is why the must-have and unacceptable writers map Unacceptable and Acceptable to Zero
        /// before calling.
        /// </summary>
        private void WriteMissingCode(AcbcCountsMissingCode enumCode)
        {
            switch (enumCode)
            {
                case AcbcCountsMissingCode.Zero:
                    WriteReportField("0", false, false);
                    break;
                case AcbcCountsMissingCode.Missing:
                    WriteReportField("", false, false);
                    break;
            }
        }


        /// <summary>
        /// This method writes the header row of the report
        /// </summary>
        private void WriteReportHeader()
        {
            string label;
			// Starts a new header record, which puts the cursor at row 1, column 1.
			label = "RespNum"; 
			WriteReportField(label, true, true);

            // Sections are written in the order BYO, screener count, Must Have, Unacceptable,
            // Tournament Winner. CreateReport's per-respondent calls and FinalizeResultsGrid's
            // painters must follow this same order.
            if (m_oAnalysisModel.CountsSettings.IncludeByo)
            {
                label = "BYO ";
                this.WriteReportHeaderAttributes(label, false);
            }
            if (m_oAnalysisModel.CountsSettings.IncludeScreeners)
            {
                label = "Screeners: # Products a Possibility";
                this.WriteReportField(label, false, true);
            }
			if (m_oAnalysisModel.CountsSettings.IncludeMustHaveAndUnacceptables)
            {
                label = "Must Have ";
                this.WriteReportHeaderAttributes(label, true);
			}
			if (m_oAnalysisModel.CountsSettings.IncludeMustHaveAndUnacceptables)
            {
                label = "Unacceptable ";
                this.WriteReportHeaderAttributes(label, true);
			}
			if (m_oAnalysisModel.CountsSettings.IncludeTournament)
            {
                label = "Tournament Winner ";
                this.WriteReportHeaderAttributes(label, false);
            }
        }

        /// <summary>
        /// This method writes the attributes report headers for 
        /// total respondent data
        /// </summary>
        /// <param name="strPrefix"></param>
        private void WriteReportHeaderAttributes(string strPrefix, bool bRules)
        {
            int i;
            int j;

            // Resetting here means the counts describe whichever section was written last. Every
            // attribute section has the same columns, so the values match for all of them.
            m_lPriceColIdx = -1;
            m_lNumAttCols = 0;

            for (i = 0; i < m_oAttMgr.Count; i++)
            {
                // Summed price gets one column labelled prefix + attribute. Each Normal level gets
                // one column labelled prefix + attribute + ": " + level.
                if (m_oExercise.AttributeListManager.Attributes[i].AttributeType == AcbcAttributeType.SummedPrice)
                {
                    var attrKey = strPrefix + m_oAttMgr[i].DisplayText;
                    WriteReportField(attrKey, false, true);
                    if (bRules)
                    {
                        // The column recorded is the cursor WriteReportField has just advanced to,
                        // which is the column of the label written on the line before.
                        this.m_oAttLevsToColIdx[attrKey] = m_lCol;
                    }
                    m_lPriceColIdx = m_lNumAttCols;
                    m_lNumAttCols++;
                }
                else
                {
                    LhsConjointAttribute oAtt = m_oAttMgr[i];
                    for (j = 0; j < oAtt.LevelCount; j++)
                    {
                        var attLevKey = strPrefix + oAtt.DisplayText + ": " + oAtt.GetLevel(j).DisplayText;
                        WriteReportField(attLevKey, false, true);
                        if (bRules)
                        {
                            this.m_oAttLevsToColIdx[attLevKey] = m_lCol;
                        }
                        m_lNumAttCols++;
                    }
                }
            }
        }

        /// <summary>
        /// This method writes a field to the total respondent report file and 
        /// updates indices as necessary
        /// </summary>
        /// <param name="strField"></param>
        /// <param name="bNewRecord"></param>
        /// <param name="bHeaderRow"></param>
        private void WriteReportField(string strField, bool bNewRecord, bool bHeaderRow)
        {
            // A new record resets the column to 1. The header starts at row 1; a data record
            // advances the row and starts a new CSV line first, so the file never begins with an
            // empty line.
            if (bNewRecord)
            {
                m_lCol = 1;
                if (bHeaderRow)
                {
                    m_lRow = 1;
                }
                else
                {
                    m_lRow++;
                    m_filReport.WriteLine("");
                }
                m_fpResults.ActiveSheet.RowCount = m_lRow;
            }
            else
            {
                m_filReport.Write(",");
                m_lCol++;
            }
            // The active sheet is widened whenever a cell falls past its last column, so callers
            // never size the column count themselves.
            if (m_lCol > m_fpResults.ActiveSheet.ColumnCount)
            {
                m_fpResults.ActiveSheet.ColumnCount = m_lCol;
            }
            // Header fields are written to the CSV in double quotes, with embedded quotes doubled.
            // Data fields are written unquoted.
            if (bHeaderRow)
            {
                m_filReport.Write("\"");
                m_filReport.Write(strField.Replace("\"", "\"\""));
                m_filReport.Write("\"");
            }
            else
            {
                m_filReport.Write(strField);
            }
            // The grid gets the same text as the CSV, without the quoting.
            m_fpResults.SetText(m_lRow, m_lCol, strField);
        }
		#endregion Methods

        #region ACBC Prices Report Methods

        /// <summary>
        /// This method writes information about the summed prices designed to respondents
        /// in various Excel spreadsheets and a text file
        /// </summary>
        /// <param name="oDataTable"></param>
        private void RunAcbcPricesReport(RespondentRecordList oDataTable)
        {
            // A sorted dictionary keeps the prices ascending, so the first key is the minimum and
            // the last the maximum.
            SortedDictionary<double, int> oPriceCounts = new SortedDictionary<double, int>();


            int lResp = 1;
            foreach (RespondentRecord oRespRec in oDataTable)
            {
                m_oReporter.Report(double.NaN, $"Writing Prices Report for Respondent {lResp} of {oDataTable.Count}");
                lResp++;

                List<double[]> alDesigns = m_oRespRecHelper.UnpackDesigns(LighthouseProject, oRespRec);
                if (alDesigns != null)
                {
                    foreach (double[] adDesign in alDesigns)
                    {
                        // The shown-attribute map is rebuilt for this respondent so each design's
                        // positions can be mapped into attribute order.
                        this.GetRespAttIdxs(oRespRec);

                        // As in GetDesign, the first element of each unpacked design is dropped
                        // and the rest are read by shown position.
                        double[] adShown = adDesign.Skip(1).ToArray();
                        List<double> oDesignShown = new List<double>();
                        for (int j = 0; j < (m_oRespAttIdxs.Count); j++)
                        {
                            if (m_oRespAttIdxs[j] != -1)
                            {
                                int lAttIdx = m_oRespAttIdxs[j];

                                oDesignShown.Add(adShown[lAttIdx]);
                            }
                            else
                            {
                                oDesignShown.Add(0);
                            }
                        }

                        if (oDesignShown.Count != m_oAttMgr.Count)
                        {
                            throw new Exception("At least one respondent's number of attributes shown does not match the current number of attributes in the study.");
                        }

                        // A summed price of -1 is left out of the tally. A respondent not shown
                        // the price attribute contributes 0, since unshown attributes are filled
                        // with 0.
                        if (oDesignShown[m_iSummedPriceIdx] != -1)
                        {
                            if (oPriceCounts.ContainsKey(oDesignShown[m_iSummedPriceIdx]))
                            {
                                oPriceCounts[oDesignShown[m_iSummedPriceIdx]]++;
                            }
                            else
                            {
                                oPriceCounts[oDesignShown[m_iSummedPriceIdx]] = 1;
                            }
                        }
                    }
                }
            }

            m_fpResults.ActiveSheetIndex = PricesSheet;
            // Ten spare rows cover the title, the headers, and the min/max/note block written
            // after the price list.
            m_fpResults.ActiveSheet.RowCount = oPriceCounts.Count + 10;
            m_fpResults.SetHeader(1, 1, "Frequency Tabulation of Summed Prices Across Respondents.");
            m_fpResults.AddCellSpan(1, 1, 1, 2);

            m_fpResults.SetHeader(3, 1, "Summed Price");
            m_fpResults.SetHeader(3, 2, "Frequency");
            m_fpResults.SetCellBorder(1, 1, 1, 2, EFarPointCellBorderStyleIndex.Enum.BOTTOM, Color.Black, 1);

            // Price rows start at row 4, below the title in row 1 and the column headers in row 3.
            int lRow = 4;
            foreach (KeyValuePair<double, int> oPair in oPriceCounts)
            {
                m_fpResults.SetDoubleLeft(lRow, 1, oPair.Key, 2);
                m_fpResults.SetLong(lRow, 2, oPair.Value);

                lRow++;
            }

            lRow++;
            m_fpResults.SetHeader(lRow, 2, "Price");
            m_fpResults.SetCellBorder(lRow, 2, lRow, 2, EFarPointCellBorderStyleIndex.Enum.BOTTOM, Color.Black, 1);
            lRow++;
            m_fpResults.SetText(lRow, 1, "Min Price");
            // With no prices counted, the Min and Max labels are still written and their values
            // left empty.
            if (oPriceCounts.Count > 0)
            {
                m_fpResults.SetDoubleLeft(lRow, 2, oPriceCounts.First().Key, 2);
            }

            lRow++;
            m_fpResults.SetText(lRow, 1, "Max Price");
            if (oPriceCounts.Count > 0)
            {
                m_fpResults.SetDoubleLeft(lRow, 2, oPriceCounts.Last().Key, 2);
            }
            lRow += 2;
            m_fpResults.SetText(lRow, 1, "Note: Use this information for selecting appropriate breakpoints if using Piecewise coding for Summed Price.");
            m_fpResults.AddCellSpan(lRow, 1, 2, 2);
            m_fpResults.SetWordWrap(lRow, 1, true);
        }

        /// <summary>
        /// This method writes information about levels shown to respondents
        /// in various Excel spreadsheets and a text file
        /// </summary>
        /// <param name="oDataTable"></param>
        private void RunLevelCounts(RespondentRecordList oDataTable)
        {
            int lRow;

            int i;
            int j;
            AttributeListManager oAttListMgr;
            HashSet<string> oMissingCountsOrNonAcbcRespNums;
            PredefinedList oAttListParentList;
            IDictionary<string, int[]> oLevelCounts;
            string strLevelCounts;

            //You will write to this sheet
            m_fpResults.ActiveSheetIndex = LevelCountsSheet;

            // Per-attribute column headers come from the parent list of the attribute list.
            oAttListMgr = this.m_oExercise.AttributeListManager;
            oAttListParentList = m_oListMgr.GetParentListByNameOrDefault(oAttListMgr.AttributeListName);

            // alStartCorrectionsAtt[i] is the attribute's first offset in a respondent's count
            // array. Index 0 holds the minimum, and offset k appears in sheet column k + 2.
            // Example: a three-level attribute then a summed price give offsets 1 and 4, in
            // columns 3–5 and 6–9.
            int[] alStartCorrectionsAtt = new int[m_oAttMgr.Count];
            int[] alLevels = new int[m_oAttMgr.Count];
            int lLastLevel = 1;
            m_oReporter.Report(double.NaN, "Formatting Level Counts Report...");
            for (i=0; i < alStartCorrectionsAtt.Length; i++)
            {
                alStartCorrectionsAtt[i] = lLastLevel;
                AcbcAttributeType eAttType = oAttListMgr.Attributes[i].AttributeType;
                // Summed price always gets four bucket columns.
                if (eAttType == AcbcAttributeType.SummedPrice)
                {
                    lLastLevel += 4;
                    alLevels[i] = 4;
                    bool bBelowListValue = false; 
                    double dBelowValue = 0;
                    if (ScriptMethods.IsTaggedScript(oAttListMgr.SummedPricing.PriceVariationBelow)) {
                        bBelowListValue = true;
                    }
                    else {
                        dBelowValue = NumericHelpers.StringToDouble(oAttListMgr.SummedPricing.PriceVariationBelow, false) / 100.0;
                    }

                    bool bAboveListValue = false; 
                    double dAboveValue = 0;
                    if (ScriptMethods.IsTaggedScript(oAttListMgr.SummedPricing.PriceVariationAbove)) {
                        bAboveListValue = true;
                    }
                    else {
                        dAboveValue = NumericHelpers.StringToDouble(oAttListMgr.SummedPricing.PriceVariationAbove, false) / 100.0;
                    }

                    // When both price variations are plain numbers, the range from -below to
                    // +above percent is split into four equal buckets. Example: below 30 and above
                    // 10 give -30% to -20%, -20% to -10%, -10% to 0% and 0% to 10%.
                    if (!(bBelowListValue || bAboveListValue)) {
                        // No tagged script / list of values - so data exists at design time.
                        // create full data range and split into 4 chunks.
                        double dRange = (dAboveValue + dBelowValue) / 4.0;
                        double dDiscStart = dBelowValue * -1;
                        for (j = 0; j < 4; j++) 
                        {
                            
                            double dDiscIniStart = dDiscStart;
                            double dDiscIniEnd = dDiscStart + dRange;
                            dDiscStart = dDiscStart + dRange;
                            m_fpResults.ActiveSheet.ColumnCount++;

                            m_fpResults.SetText(3, m_fpResults.ActiveSheet.ColumnCount,
                                (dDiscIniStart * 100).ToFriendlyString() + "% to " + (dDiscIniEnd * 100).ToFriendlyString() + "%");
                            m_fpResults.SetWordWrap(3, m_fpResults.ActiveSheet.ColumnCount, true);
                            m_fpResults.SetCellBorder(3, m_fpResults.ActiveSheet.ColumnCount, 3, m_fpResults.ActiveSheet.ColumnCount,
                                EFarPointCellBorderStyleIndex.Enum.BOTTOM, Color.Black, 1);
                        }
                    }
                    else {
                        // When either variation is a tagged script, the bucket labels are built
                        // from the script texts and the base price, because no numeric range is
                        // known at design time.
                        string[,] eachCategory = new string[4, 2];
                        eachCategory[0, 0] = oAttListMgr.SummedPricing.PriceVariationBelow;
                        eachCategory[0, 1] = oAttListMgr.SummedPricing.PriceVariationBelow + " / 2";
                        eachCategory[1, 0] = eachCategory[0, 1]; 
                        eachCategory[1, 1] = oAttListMgr.SummedPricing.BasePrice;
                        eachCategory[2, 0] = oAttListMgr.SummedPricing.BasePrice;
                        eachCategory[2, 1] = oAttListMgr.SummedPricing.PriceVariationAbove + " / 2";
                        eachCategory[3, 0] = eachCategory[2, 1];
                        eachCategory[3, 1] = oAttListMgr.SummedPricing.PriceVariationAbove;

                        for (j = 0; j < 4; j++)
                        {
                            m_fpResults.ActiveSheet.ColumnCount++;
                            m_fpResults.SetText(3, m_fpResults.ActiveSheet.ColumnCount,
                                eachCategory[j, 0] + "% to " + eachCategory[j, 1] + "%");
                            m_fpResults.SetWordWrap(3, m_fpResults.ActiveSheet.ColumnCount, true);
                            m_fpResults.SetCellBorder(3, m_fpResults.ActiveSheet.ColumnCount, 3, m_fpResults.ActiveSheet.ColumnCount,
                                EFarPointCellBorderStyleIndex.Enum.BOTTOM, Color.Black, 1);

                        }
                    }
                }
                else if (eAttType == AcbcAttributeType.Placeholder)
                {
                    throw new Exception("Undefined attribute type for attribute " + (i + 1));
                }
                else
                {
                    // A constructed list is sized by a copy of its parent list with exclusive
                    // items removed. A predefined list is used as it is.
                    AcbcAttribute oAtt = (AcbcAttribute)oAttListMgr.Attributes[i];
                    IQList oLevelList = m_oListMgr.GetListByName(oAtt.LevelListName);
                    PredefinedList oList = null;
                    if (oLevelList.ListType == QListType.Constructed)
                    {
                        oList = m_oListMgr.GetParentListByNameOrDefault(oAtt.LevelListName).Clone();
                        oList.RemoveExclusiveItems();
                    }
                    else
                    {
                        oList = (PredefinedList)oLevelList;
                    }
                    lLastLevel += oList.Count;
                    alLevels[i] = oList.Count;
                    foreach (ListItem oItem in oList)
                    {
                        m_fpResults.ActiveSheet.ColumnCount++;
                        m_fpResults.SetText(3, m_fpResults.ActiveSheet.ColumnCount, oItem.FriendlyLabelOrDisplayTextIfNone);
                        m_fpResults.SetWordWrap(3, m_fpResults.ActiveSheet.ColumnCount, true);
                        m_fpResults.SetCellBorder(3, m_fpResults.ActiveSheet.ColumnCount, 3, m_fpResults.ActiveSheet.ColumnCount,
                            EFarPointCellBorderStyleIndex.Enum.BOTTOM, Color.Black, 1);
                    }
                }

                // The attribute header spans all of the attribute's level columns in row 2.
                m_fpResults.SetHeader(2, alStartCorrectionsAtt[i] + 2, oAttListParentList[i].FriendlyLabelOrDisplayTextIfNone);
                m_fpResults.AddCellSpan(2, alStartCorrectionsAtt[i] + 2, 1, alLevels[i]);
                m_fpResults.SetWordWrap(2, alStartCorrectionsAtt[i] + 2, true);

                m_fpResults.SetCellBorder(2, m_fpResults.ActiveSheet.ColumnCount, m_fpResults.ActiveSheet.RowCount, m_fpResults.ActiveSheet.ColumnCount,
                    EFarPointCellBorderStyleIndex.Enum.RIGHT, Color.Black, 1);
                m_fpResults.SetCellBorder(2, alStartCorrectionsAtt[i] + 1, 2, m_fpResults.ActiveSheet.ColumnCount,
                    EFarPointCellBorderStyleIndex.Enum.RIGHT, Color.Black, 1);
                m_fpResults.SetCellBorder(3, m_fpResults.ActiveSheet.ColumnCount, 3, m_fpResults.ActiveSheet.ColumnCount,
                    EFarPointCellBorderStyleIndex.Enum.RIGHT | EFarPointCellBorderStyleIndex.Enum.BOTTOM,Color.Black, 1);
            }


            // The count column stem is "sys_ACBC_<exercise>_levelCnt", followed by a number.
            oLevelCounts = new Dictionary<string, int[]>();
            strLevelCounts = "sys_ACBC_" + m_oExercise.Name + "_levelCnt";
            oMissingCountsOrNonAcbcRespNums = new HashSet<string>();

            for (int iii = 0; iii < oDataTable.Count; iii++)
            {
                RespondentRecord row = oDataTable[iii];
                m_oReporter.Report(double.NaN, $"Writing Level Counts Report for Respondent {iii + 1} of {oDataTable.Count}");

                // One slot per sheet column after the respondent number column: index 0 is the
                // minimum and the rest follow the level columns.
                int[] respondentCounts = new int[m_fpResults.ActiveSheet.ColumnCount - 1];
                // Every respondent is keyed by its numbering value, including those skipped below.
                // A duplicate numbering value makes Add throw and stops the report.
                oLevelCounts.Add(row.RespondentNumberingValueString, respondentCounts);

                if (!this.RespHasValidAcbcData(row))
                {
                    oMissingCountsOrNonAcbcRespNums.Add(row.RespondentNumberingValueString);
                    continue;
                }

                // Starts at the number of unacceptables plus must-haves plus one, and steps down
                // to the highest suffix that exists in the project schema. Example: 2
                // unacceptables and 3 must-haves start at suffix 6.
                int lTourOrMh = m_oExercise.DesignParams.NumUnacceptables + m_oExercise.DesignParams.NumMustHaves + 1;
                string lvlCntKey = strLevelCounts + lTourOrMh;
                while ((!LighthouseProject.DataManager.Schema.Columns.Contains(lvlCntKey)) && lTourOrMh > 0)
                {
                    lTourOrMh--;
                    lvlCntKey = strLevelCounts + lTourOrMh;
                }

                // Then keeps stepping down past suffixes this respondent left empty. Reaching 0
                // means no usable counts, and the respondent is listed as missing.
                while (LighthouseProject.DataManager.Schema.Columns.Contains(lvlCntKey) && row.IsEmpty(lvlCntKey))
                {
                    lTourOrMh--;
                    lvlCntKey = strLevelCounts + lTourOrMh;
                }

                if (lTourOrMh == 0)
                {
                    oMissingCountsOrNonAcbcRespNums.Add(row.RespondentNumberingValueString);
                    continue;
                }

                m_fpResults.ActiveSheet.RowCount++;

                // The stored counts are a JSON array of float arrays, one per shown position. They
                // are rounded to integers before use.
                int[][] overallCounts = JsonConvert.DeserializeObject<float[][]>(row.GetString(lvlCntKey)).Select(a => a.Select(f => Convert.ToInt32(Math.Round(f))).ToArray()).ToArray();

                GetRespAttIdxs(row);
                this.GetMissingAttLevArrays(row);
                for (int ii = 0; ii < m_oAttMgr.Count; ii++)
                {
                    if (m_oRespAttIdxs[ii] != -1)
                    {
                        int jj = m_oRespAttIdxs[ii];
                        IAcbcAttribute attribute = oAttListMgr.Attributes[ii];
                        int[] vals = overallCounts[jj];

                        if (attribute.AttributeType == AcbcAttributeType.Normal)
                        {
                            IQList oLevelList = m_oListMgr.GetListByName(attribute.LevelListName);
                            
                            // For predefined lists, the counts are copied in level order starting
                            // at the attribute's offset.
                            if (oLevelList.ListType != QListType.Constructed)
                            {
                                Array.Copy(vals, 0, respondentCounts, alStartCorrectionsAtt[ii], vals.Length);
                                continue;
                            }

                            string strLevelList = row.GetString(oLevelList.Name);
                            // For constructed lists, the respondent's list names the parent level
                            // of each count. Its length must equal the count array's length, and
                            // no entry may exceed the parent list's size.
                            int[] alLevelsAtt = JsonConvert.DeserializeObject<int[]>("[" + strLevelList + "]");
                            if (alLevelsAtt.Length != vals.Length)
                            {
                                throw new Exception($"Respondent '{row.RespondentNumberingValueString}' has invalid level counts for attribute '{jj + 1}'. Expected {vals.Length} levels available but found {alLevelsAtt.Length} levels in the constructed list '{oLevelList.Name}'.");
                            }

                            PredefinedList parentList = m_oListMgr.GetParentListByNameOrDefault(oLevelList.Name);
                            if (parentList == null)
                            {
                                throw new Exception("Respondent '" + row.RespondentNumberingValueString + "' - Could not find parent list for '" + oLevelList.Name + "'.");
                            }

                            if (alLevelsAtt.Max() > parentList.Count)
                            {
                                throw new Exception("Respondent '" + row.RespondentNumberingValueString + "' - The constructed list '" + oLevelList.Name + "' contains values not found in its parent.");
                            }

                            for (int k = 0; k < vals.Length; k++)
                            {
                                // Example: offset 1 and the list 2,4 put the two counts at indices
                                // 2 and 4. Levels the respondent never had stay 0.
                                respondentCounts[alStartCorrectionsAtt[ii] + alLevelsAtt[k] - 1] = vals[k];
                            }
                        }
                        else if (attribute.AttributeType == AcbcAttributeType.SummedPrice)
                        {
                            // Summed-price counts are copied only when exactly four bucket values
                            // are present.
                            if (vals.Length == 4)
                            {
                                Array.Copy(vals, 0, respondentCounts, alStartCorrectionsAtt[ii], vals.Length);
                            }
                        }
                    }
                }

                // The minimum is taken over every level slot, including levels a respondent never
                // had, which are 0.
                respondentCounts[0] = respondentCounts.Skip(1).Min();
            }

            lRow = 4;

            if (m_fpResults.ActiveSheet.RowCount < lRow)
            {
                m_fpResults.ActiveSheet.RowCount = lRow;
            }
            m_fpResults.SetCellBorder(lRow, m_fpResults.ActiveSheet.ColumnCount, m_fpResults.ActiveSheet.RowCount, m_fpResults.ActiveSheet.ColumnCount,
                EFarPointCellBorderStyleIndex.Enum.RIGHT, Color.Black, 1);

            int count = 1;
            // Rows are written in ascending order of the minimum. Skipped respondents take no row,
            // but the progress counter still advances for them.
            foreach (var kvp in oLevelCounts.OrderBy(kvp => kvp.Value[0]))
            {
                m_oReporter.Report(double.NaN, $"Sorting Level Counts Report for Respondent {count} of {oDataTable.Count}");
                count++;
                if (oMissingCountsOrNonAcbcRespNums.Contains(kvp.Key))
                {
                    continue;
                }
                m_fpResults.SetText(lRow, 1, kvp.Key);
                for (j = 0; j < kvp.Value.Length; j++)
                {
                    m_fpResults.SetLong(lRow, j + 2, kvp.Value[j]);
                }
                foreach (int lCorr in alStartCorrectionsAtt)
                {
                    m_fpResults.SetCellBorder(lRow, lCorr + 1, lRow, lCorr + 1,
                        EFarPointCellBorderStyleIndex.Enum.RIGHT, Color.Black, 1);
                }
                lRow++;
            }


            // The title banner spans at most ten columns.
            m_fpResults.AddCellSpan(1, 1, 1, Math.Min(10, (2 + alLevels.Sum())));
            // Every second attribute, starting with the first, is shaded so that neighbouring
            // attributes' level columns stand apart.
            for (i = 0; i < alStartCorrectionsAtt.Length; i = i + 2)
            {
                m_fpResults.ActiveSheet.Cells[1, alStartCorrectionsAtt[i] + 1, m_fpResults.ActiveSheet.RowCount - 1, alStartCorrectionsAtt[i] + alLevels[i]].BackColor = SystemColors.ButtonFace;
            }

            if (oMissingCountsOrNonAcbcRespNums.Count > 0)
            {
                m_fpResults.ActiveSheet.RowCount = m_fpResults.ActiveSheet.RowCount + 3;
                lRow = lRow + 2;
                
                // If every loaded respondent was skipped, a single banner replaces the list of
                // respondent numbers.
                if (oMissingCountsOrNonAcbcRespNums.Count == oDataTable.Count)
                {
                    m_fpResults.SetBanner(lRow, 1, "All respondents were missing the acbc data.");
                    m_fpResults.AddCellSpan(lRow, 1, 1, 8);
                    m_fpResults.ActiveSheet.Cells[lRow - 1, 1].BackColor = Color.IndianRed;
                }
                else
                {
                    m_fpResults.SetBanner(lRow, 1, "The following respondents were missing acbc data.");
                    m_fpResults.SetCellBorder(lRow, 1, lRow, 5,
                        EFarPointCellBorderStyleIndex.Enum.BOTTOM, Color.Black, 1);
                    m_fpResults.AddCellSpan(lRow, 1, 1, 8);
                    m_fpResults.ActiveSheet.RowCount = m_fpResults.ActiveSheet.RowCount + oMissingCountsOrNonAcbcRespNums.Count;
                    lRow++;
                    foreach (string strRespNum in oMissingCountsOrNonAcbcRespNums)
                    {
                        m_fpResults.SetText(lRow, 1, strRespNum);
                        lRow++;
                    }
                }
            }
        }

        /// <summary>
        /// Returns one root per attribute in attribute order, so CountAltSpecAttSample and
        /// BuildAltSpecAttText can index the list directly by attribute.
        /// </summary>
        private List<AttributeTreeNode> BuildAltSpecGraph() {
            List<AttributeTreeNode> childNode = new List<AttributeTreeNode>();

            for (int attIndex = 0; attIndex < this.m_oAttMgr.Count; attIndex++) {
                // root node has attIndex as well, but they do not have associaed desIdx
                var attNode = new AttributeTreeNode(attIndex, null);
                childNode.Add(attNode);
                this.MakeGraph(attNode, attIndex);
            }

            return childNode;
        }

        /// <summary>
        /// Adds a child for each primary of a conditional attribute and recurses into that primary,
        /// so nested dependencies become deeper levels of the tree.
        /// </summary>
        private void MakeGraph(TreeNode node, int attIndex) {
            if (m_oPrimaryAtts.ContainsKey(attIndex)) {
                foreach (int primaryAttIndex in m_oPrimaryAtts[attIndex]) {
                    // The child's level set holds the primary's level indices that make the
                    // conditional attribute apply. CountRespondent and MakeAltSpecLabel use it to
                    // look up level columns and labels.
                    var altspecdesigns = new SortedSet<int>(this.m_oExercise.AlternativeSpecificManager.GetLevelsForConditionalAttribute(primaryAttIndex, attIndex));
                    var childTreeNode = new AttributeTreeNode(primaryAttIndex, altspecdesigns);
                    node.Nodes.Add(childTreeNode);
                    this.MakeGraph(childTreeNode, primaryAttIndex);
                }
            }
        }
		
        #endregion ACBC Prices Report Methods
    }
}
