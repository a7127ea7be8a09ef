/*
 * Runs an interaction search for a CBC exercise inside a modal dialog and turns the results into
 * on-screen grids and an Excel report. BeginInteractionSearchTool checks the analysis settings,
 * exports the included respondent data to one CSV file, and then shows the dialog. The dialog's
 * Load event starts the background worker, which hands the CSV to InteractionSearch.Search with
 * this form as the progress sink. The AddMessage, AddReport and AddChart callbacks marshal onto
 * the UI thread through Invoke and fill the summary grid, the run list, m_lstReports, m_lstCharts
 * and the FpSpread workbook together. When the worker completes, the summary is sorted by p-value
 * and the charts are drawn. The sorted rows are copied back into the workbook, which is saved as
 * output, and the working files are deleted. m_bCanceled is shared between the threads and makes
 * the callbacks stop early once Close is pressed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using ZalmeRex.Core;
using Shared.FileHelpers;
using BRASATEC.Analysis;
using BRASATEC.Analysis.CBC;
using BRASATEC.Data.CBC;
using BRASATEC.Data.Conjoint;
using BRASATEC.Forms.Controls.Analysis;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using WPF.Core;

namespace BRASATEC.ZaldeVia.Forms
{
    public partial class dlgCBCInteractionSearchTool
          : BRASATECMemoryForm, IInteractionSearchProgress, IReporter, IReportProgress, IProgressMeter
    {
        /// <summary>
        /// Kept index-aligned with lbRuns.Items, because AddReport appends to both in the same
        /// step. lbRuns_SelectedIndexChanged relies on this to look up a report by the list's
        /// selected index.
        /// </summary>
        readonly List<ReportGridData> m_lstReports = new List<ReportGridData>();
        /// <summary>
        /// Filled by AddChart while the search runs. After the worker finishes, WriteChartsTab and
        /// DisplayCharts read it, and its count decides whether charts or the "no interactions"
        /// label are shown.
        /// </summary>
        readonly List<InteractionSearchChart> m_lstCharts = new List<InteractionSearchChart>();
        /// <summary>
        /// Reset to false before each search and set by the Close button. The worker thread and
        /// every progress callback read it, and CheckForCancel and EnableCancel report it back to
        /// the caller.
        /// </summary>
        bool m_bCanceled;
        AttributeModel m_attTable;
        /// <summary>
        /// Sheet 0 is "Search Summary": row 0 holds the headers and run rows start at row 1.
        /// WriteChartsTab appends a "Charts" sheet, and the caller's settings sheet is inserted at
        /// index 1 on completion.
        /// </summary>
        FpSpread m_fpSummaryReport;
        /// <summary>
        /// File name only, for example "Ex.csv". m_strFileName holds the full path.
        /// </summary>
        string m_strExportFile;
        /// <summary>
        /// Working folder, named &lt;output path&gt;\&lt;exercise&gt;_interactionsearch. It is also
        /// the export job name and is deleted when the worker completes.
        /// </summary>
        string m_strBaseFilename;
        string m_strOutputPath;
        string m_strFileName;
        readonly IDialogService _dialogService;
        private readonly ILicenseManager _licenseManager;
        /// <summary>
        /// Passed on to the analysis manager path and used as the key under which the finished
        /// report bytes are stored.
        /// </summary>
        private readonly string m_strRunName;
        /// <summary>
        /// Supplied by the caller and held until completion, when it becomes the workbook's second
        /// sheet.
        /// </summary>
        SheetView m_fpSummarySheet;

        public CbcExercise Exercise { get; private set; }
        public CCbcExerciseAna ExerciseAna { get; private set; }

        /// <summary>
        /// Read live from the analysis settings. It is passed to the search, and AddReport bolds
        /// any p-value at or below it.
        /// </summary>
        private double ConfidenceInterval => Settings.ConfidenceInterval;
        private string HbuFile => Settings.HbuFile;

        private List<string> RespFilter => ExerciseAna.Filters;

        /// <summary>
        /// Falls back to the "sys_RespNum" variable when no numbering field is set.
        /// </summary>
        private string RespNumbering => ExerciseAna.NumberingField == "" ? "sys_RespNum" : ExerciseAna.NumberingField;
        /// <summary>
        /// ExerciseAna viewed through its interaction-settings interface, so ConfidenceInterval and
        /// HbuFile always reflect the current analysis settings.
        /// </summary>
        private ISupportInteractionSettings Settings => ExerciseAna;

        public dlgCBCInteractionSearchTool(IDialogService dialogService, string strRunName,
            CbcExercise oEx, CCbcExerciseAna oExAna, ILicenseManager licenseManager)
        {
            _dialogService = dialogService;
            _licenseManager = licenseManager;
            m_strRunName = strRunName;
            this.Exercise = oEx;
            this.ExerciseAna = oExAna;
            InitializeComponent();
            // The output-folder button starts hidden, whatever the designer sets.
            cmdOpenOutputFolder.Visible = false;
        }

        /// <summary>
        /// Returns the time captured at entry when the dialog ran and Failed stayed false. It
        /// returns null when a check fails, when an exception is caught, or when the worker sets
        /// Failed. Exceptions are shown to the user rather than rethrown, and a
        /// UseWebBrowserException is shown as a web page built from its message.
        /// </summary>
        public DateTime? BeginInteractionSearchTool(System.Windows.Window oWindow, IReporter oReporter,
            SheetView settingsSummarySheet)
        {
            // Captured before any work, so the returned time marks the start of the run rather
            // than when the dialog closed.
            DateTime dt = DateTime.Now;
            m_fpSummarySheet = settingsSummarySheet;
            this.Failed = false;

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                m_fpSummaryReport = new FpSpread();

                SheetView sheet = new SheetView("Search Summary") { RowCount = 2 };

                sheet.Cells[0, 0].Value = "Run";
                sheet.Cells[0, 1].Value = "Parameters in Model";
                sheet.Cells[0, 2].Value = "Log-Likelihood Fit";
                sheet.Cells[0, 3].Value = "Chi Square Value";
                sheet.Cells[0, 4].Value = "2LL P-Value for Interaction Effect";
                sheet.Cells[0, 5].Value = "Gain in Pct. Cert. over Main Effects";
                m_fpSummaryReport.Sheets.Add(sheet);
                bool bFoundIncludedAttribute = false;

                // Stops at the first attribute whose coding method is not Excluded. The warning
                // for "no included attribute" is only shown after both task checks have passed, so
                // task errors are reported first.
                for (int i = 0; !bFoundIncludedAttribute && i < ExerciseAna.AttributeInfo.Count; i++)
                {
                    if (ExerciseAna.AttributeInfo.GetAttributeCodingMethod(i) !=
                        AttributeCodingMethod.Excluded)
                    {
                        bFoundIncludedAttribute = true;
                    }
                }

                IList<string> choiceTaskNames = GlobalVariablesSingleton.Study.QuestionManager.GetQuestionNamesWithPrefix(this.Exercise.Name).ToList();

                // Compares counts only. For example, with 10 choice tasks and 10 names in
                // TasksNotIncluded, the check throws and the catch below shows the message.
                if (ExerciseAna.TasksNotIncluded.Count == choiceTaskNames.Count)
                    throw new Exception("No choice tasks included for analysis.");

                // At least one included task name must contain "_Random", otherwise the search
                // cannot run.
                if (!choiceTaskNames.Except(ExerciseAna.TasksNotIncluded).Any(t => t.Contains("_Random"))) 
                    throw new Exception("No random choice tasks included for analysis.");

                if (!bFoundIncludedAttribute)
                {
                    this.Failed = true;

                    MessageBox.Show(this, "You cannot run interaction search when no attributes are included.",
                                    "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return null;
                }

                // The export runs before ShowDialog, so m_strFileName and m_attTable are ready
                // when the Load event starts the worker. ShowDialog blocks until the dialog
                // closes.
                CreateChoOrCSVAndAttTable( oWindow, oReporter );
                this.ShowDialog(oWindow.GetWin32Window());
                // Failed may have been set by the worker while the dialog was open.
                return this.Failed ? (DateTime?)null : dt;
            }
            catch (UseWebBrowserException e)
            {
                this.Failed = true;

                Cursor.Current = Cursors.Default;

                using (
                    WebBrowserMessageBox mb = new WebBrowserMessageBox
                                                  {
                                                      WebPage = e.Message, Text = "Lighthouse Studio"
                                                  }
                    )
                {
                    mb.ShowDialog(oWindow.GetWin32Window());
                }
            }
            catch (Exception e)
            {
                this.Failed = true;
                Cursor.Current = Cursors.Default;
                MessageBox.Show(e.Message, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return null;
        }

        private void dlgInteractionSearchTool_Load(object sender, EventArgs e)
        {
            // The wait cursor is reset in the finally block of worker_DoWork.
            Cursor.Current = Cursors.WaitCursor;
            RunSearchTool();
        }

        private void RunSearchTool()
        {
            try
            {
                // Calling RunWorkerAsync while the worker is busy throws
                // InvalidOperationException, so a second start is skipped.
                if (!worker.IsBusy)
                {
                    worker.RunWorkerAsync();
                }
            }
            catch (Exception e)
            {
                Failed = true;
                Cursor.Current = Cursors.Default;
                MessageBox.Show(e.Message, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        #region General Functions

        /// <summary>
        /// True when any report file option is selected. This decides whether output goes to an
        /// analysis manager folder or to the temp path.
        /// </summary>
        public bool WriteAnyReportFiles => this.ExerciseAna.ISTSelectedFileWriteReportOptions.Any();

        public bool WriteAnyFiles => WriteAnyReportFiles;

        #endregion

        /// <summary>
        /// Relies on index 0 being the CbcExport that CreateChoOrCSVAndAttTable adds. For exercise
        /// "Ex" the result is "Ex.csv".
        /// </summary>
        private string GetExportFileName(ExportJob oJob)
        {
            return ((CbcExport)oJob.ExportTypes[0]).ExerciseName + ".csv";
        }

        private CbcExport GetExportType( RespondentsDataTable oDatabase )
        {
            var oEx = Exercise;
            var oExAna = ExerciseAna;
            // Keeps the columns whose names start with the exercise name, and drops any column
            // matching an excluded task name optionally followed by one "_suffix" at the end. For
            // example, if "Ex_Random3" is excluded, both "Ex_Random3" and "Ex_Random3_Time" are
            // dropped, while "Ex_Random4" is kept. Task names are used as regex patterns as they
            // are.
            List<string> lstExportFields = oDatabase.ColumnNames
                .Where(
                    v => v.StartsWith(oEx.Name) && 
                    !oExAna.TasksNotIncluded.Exists(t => Regex.IsMatch(v, t + "(?:_\\w+)?$")))
                .ToList();
            // ExportName becomes a subfolder in the path built in CreateChoOrCSVAndAttTable, so
            // changing it moves the CSV that worker_DoWork reads.
            CbcExport export = new CbcExport()
                                   {
                                       CBCFileType = CbcExportFileType.SingleCsvFile,
                                       DataColumnInfo = oDatabase.GetDataInfo(null, null),
                                       ExerciseName = oEx.Name,
                                       ExportPurpose = CbcDesignExportType.Analysis,
                                       ExportFields = lstExportFields,
                                       ExportName = "interactionsearch"
                                   };
            return export;
        }

        /// <summary>
        /// Exports the exercise's included tasks as one CSV file into a working folder under the
        /// output path, and takes the attribute table from the analysis settings. The job name is
        /// that rooted folder, so the export writes there and not under the project folder.
        /// </summary>
        private void CreateChoOrCSVAndAttTable(System.Windows.Window oWindow, IReporter oReporter)
        {
            // Without selected report files the output goes to the temp folder, and the analysis
            // manager path, which is given the owner window, is not created.
            m_strOutputPath = WriteAnyFiles ? Analyzer.CreateAnalysisManagerPath(BRASATEC.Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.DialogService, m_strRunName, oWindow) : Path.GetTempPath();
            m_strBaseFilename = Path.Combine(m_strOutputPath, Exercise.Name + "_interactionsearch");

            oReporter.SendMessage("Retrieving respondent data from database");
            var oJob = new ExportJob
            {
                LighthouseProject = GlobalVariablesSingleton.Study,
                JobName = m_strBaseFilename,
                RespFilter = RespFilter,
                RespondentNumbering = RespNumbering
            };
            CbcExport oExport = GetExportType(RespondentsDataTable.ActiveRespondentsDataTable);
            oJob.ExportTypes.Add(oExport);

            // Respondents are loaded with the same numbering and filter as the export job.
            // Duplicate respondent numbers throw here, and BeginInteractionSearchTool shows the
            // error.
            var oRecords = new RespondentRecordList(GlobalVariablesSingleton.Study);
            oRecords.Load(RespNumbering.FromVariableName(), RespNumbering, RespFilter);
            if (!oRecords.HasUniqueNumbering)
                throw new Exception(oRecords.UniqueNumberingError);

            // Blocks the calling UI thread until the asynchronous export finishes. Any non-success
            // status becomes an exception carrying the result message.
            var oResult = oExport.DoExportAsync(GlobalVariablesSingleton.Study, oJob, oRecords).GetAwaiter().GetResult();
            if (oResult.Status != BRASATEC.Shared.OperationResult.OperationResultStatus.Success)
                throw new Exception(oResult.Message);

            m_strExportFile = GetExportFileName(oJob);
            // For example, output "C:\Out" and exercise "Ex" give
            // "C:\Out\Ex_interactionsearch\interactionsearch\Ex.csv".
            m_strFileName = Path.Combine(m_strBaseFilename, oExport.ExportName, m_strExportFile);
            m_attTable = GetAttributeTable();
        }

        #region Worker Functions

        /// <summary>
        /// Runs on the worker thread, so every control access is wrapped in Invoke. Each exit path
        /// still leads to worker_RunWorkerCompleted.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                Alphaleonis.Win32.Filesystem.FileInfo fi = new Alphaleonis.Win32.Filesystem.FileInfo(m_strFileName);
                // A zero-length CSV means the filter left no respondents, and the search is not
                // started.
                if (fi.Length == 0)
                    throw new Exception("No respondents where included.  Unable to run interaction search.");

                // Stays null when no utilities file is configured, and is passed to the search as
                // null.
                IIndividualUtilities utilities = null;
                if (HbuFile != "")
                {
                    utilities = LegacyUtilityFileDataProvider.Open(HbuFile);
                }

                // Resets the screen for a new run: it selects the summary tab, switches the bar to
                // marquee mode, and clears the grid, the run list and the report pane.
                this.Invoke( new MethodInvoker(delegate()
                                                   {
                                                       tabsMain.SelectedItem = tabSearch;
                                                       progressBar.Visible = true;
                                                       EnableVisualProgress(false);
                                                       EnableCancel(false);
                                                       gridSummary.RowCount = 0;
                                                       lbRuns.Items.Clear();
                                                       gridReport.Clear();
                                                   } ) );

                // The lists are cleared here on the worker thread before the search starts. After
                // that, the callbacks append to them only on the UI thread.
                m_lstReports.Clear();
                m_lstCharts.Clear();
                m_bCanceled = false;

                {
                    // Process
                    CBCData data = new CBCData {CurrentCulture = System.Globalization.CultureInfo.InvariantCulture};
                    // The invariant culture is used both for reading the file and for detecting
                    // its response type, so decimal separators do not depend on the user's locale.
                    data.SetFileType(DataFileTypes.SingleCSV);
                    data.SetDataFile(m_strFileName);
                    data.SetResponseType(CSVChoiceFile.GetResponseType(m_strFileName, 
                        System.Globalization.CultureInfo.InvariantCulture));

                    // Blocks until the search finishes. Meanwhile the search calls back into
                    // AddMessage, AddReport and AddChart on this form.
                    InteractionSearch.Search(data, m_attTable, utilities, ConfidenceInterval, this);
                    if (m_bCanceled)
                        return;
                }
            }
            catch (Exception ex)
            {
                // The message box is shown through Invoke on the UI thread. The early return skips
                // the "Finished" label and the Charts sheet.
                this.Failed = true;
                this.Invoke( new MethodInvoker(delegate()
                                                   {
                                                       MessageBox.Show(this, ex.Message, "Lighthouse Studio",
                                                                       MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                   } ) );
                return;
            }
            finally
            {
                // Runs on both the success and the failure path.
                Cursor.Current = Cursors.Default;
            }

            // A canceled run gets neither the "Finished" label nor a Charts sheet.
            if (m_bCanceled)
                return;

            this.Invoke( new MethodInvoker(delegate
                                               {
                                                   lblProgress.Text = "Finished";
                                                   progressBar.Visible = false;
                                                   WriteChartsTab();
                                               } ) );
        }

        /// <summary>
        /// Adds a "Charts" sheet to the workbook and makes it active, then writes each chart twice:
        /// first with Attribute1 levels as rows and Attribute2 levels as columns, then transposed
        /// using Effects[j, i]. Each block takes Levels+4 rows: a title row, a row with the column
        /// attribute, a row of column labels, one row per level, and a blank row. RowCount is grown
        /// before each write.
        /// </summary>
        private void WriteChartsTab()
        {
            SheetView sheet = new SheetView("Charts");
            m_fpSummaryReport.Sheets.Add(sheet);
            int iRow = 0;
            m_fpSummaryReport.ActiveSheet = sheet;
            m_fpSummaryReport.ActiveSheet.ColumnCount = 500;

            foreach (InteractionSearchChart c in m_lstCharts)
            {
                m_fpSummaryReport.ActiveSheet.RowCount++;
                // The p-value goes in unformatted here, while DisplayCharts formats it with "F5".
                m_fpSummaryReport.ActiveSheet.Cells[iRow++, 0].Value = c.Attribute1 + " x " + c.Attribute2 +
                " (P-Value Interaction = " + c.PValue + ")";

                m_fpSummaryReport.ActiveSheet.RowCount++;
                m_fpSummaryReport.ActiveSheet.Cells[iRow++, 2].Value = c.Attribute2;

                m_fpSummaryReport.ActiveSheet.RowCount++;
                int iCol = 2;
                for (int j = 0; j < c.Levels2.Length; j++)
                {
                    m_fpSummaryReport.ActiveSheet.Cells[iRow, iCol++].Value = c.Levels2[j];
                }
                iRow++;
                m_fpSummaryReport.ActiveSheet.RowCount++;
                // The row attribute's name sits in column 0 on the first level row. Level labels
                // go in column 1 and effects start at column 2.
                m_fpSummaryReport.ActiveSheet.Cells[iRow, 0].Value = c.Attribute1;
                for (int i = 0; i < c.Levels1.Length; i++)
                {
                    m_fpSummaryReport.ActiveSheet.Cells[iRow, 1].Value = c.Levels1[i];
                    for (int j = 0; j < c.Levels2.Length; j++)
                    {
                        m_fpSummaryReport.ActiveSheet.Cells[iRow, 2 + j].Value = c.Effects[i, j];
                    }

                    m_fpSummaryReport.ActiveSheet.RowCount++;
                    iRow++;
                }
                m_fpSummaryReport.ActiveSheet.RowCount++;
                iRow++;
                m_fpSummaryReport.ActiveSheet.RowCount++;
                m_fpSummaryReport.ActiveSheet.Cells[iRow++, 0].Value = c.Attribute2 + " x " + c.Attribute1 +
                " (P-Value Interaction = " + c.PValue + ")";

                m_fpSummaryReport.ActiveSheet.RowCount++;
                m_fpSummaryReport.ActiveSheet.Cells[iRow++, 2].Value = c.Attribute1;

                m_fpSummaryReport.ActiveSheet.RowCount++;
                iCol = 2;
                for (int j = 0; j < c.Levels1.Length; j++)
                {
                    m_fpSummaryReport.ActiveSheet.Cells[iRow, iCol++].Value = c.Levels1[j];
                }
                iRow++;
                m_fpSummaryReport.ActiveSheet.RowCount++;
                m_fpSummaryReport.ActiveSheet.Cells[iRow, 0].Value = c.Attribute2;
                for (int i = 0; i < c.Levels2.Length; i++)
                {
                    m_fpSummaryReport.ActiveSheet.Cells[iRow, 1].Value = c.Levels2[i];
                    for (int j = 0; j < c.Levels1.Length; j++)
                    {
                        // Swapping the indices transposes the effects matrix for the
                        // Attribute2-by-Attribute1 block.
                        m_fpSummaryReport.ActiveSheet.Cells[iRow, 2 + j].Value = c.Effects[j, i];
                    }

                    m_fpSummaryReport.ActiveSheet.RowCount++;
                    iRow++;
                }
                m_fpSummaryReport.ActiveSheet.RowCount++;
                iRow++;
            }
        }

        #endregion

        void status_Canceled(object sender, EventArgs e)
        {
            // Sets the same flag that the Close button sets, which the worker and the callbacks
            // check.
            m_bCanceled = true;
        }

        private void lbRuns_SelectedIndexChanged(object sender, EventArgs e)
        {
            // No selection, or an index beyond the stored reports, clears the report pane instead
            // of indexing past the list.
            if (lbRuns.SelectedIndex == -1 || lbRuns.SelectedIndex >= m_lstReports.Count)
            {
                gridReport.Clear();
                return;
            }

            gridReport.DuplicateData(m_lstReports[lbRuns.SelectedIndex]);
        }

        /// <summary>
        /// Custom ordering for the p-value column only; all other columns use the default
        /// comparison. A missing p-value on a row that has a log-likelihood sorts first, real
        /// p-values follow in numeric order, and rows with neither come last. For example, 0.2,
        /// (missing, with LL), 0.03, (missing, no LL) sorts ascending to (missing, with LL), 0.03,
        /// 0.2, (missing, no LL).
        /// </summary>
        private void gridSummary_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
        {
            if (e.Column.Index == 4)
            {
                if ((e.CellValue1 == null || e.CellValue1 == DBNull.Value) &&
                    gridSummary[2, e.RowIndex1].Value != null && gridSummary[2, e.RowIndex1].Value != DBNull.Value)
                {
                    e.SortResult = -1;
                }
                else if ((e.CellValue2 == null || e.CellValue2 == DBNull.Value) &&
                         gridSummary[2, e.RowIndex2].Value != null && gridSummary[2, e.RowIndex2].Value != DBNull.Value)
                {
                    e.SortResult = 1;
                }
                else if ((e.CellValue1 == null || e.CellValue1 == DBNull.Value) &&
                         e.CellValue2 != null && e.CellValue2 != DBNull.Value)
                {
                    e.SortResult = 1;
                }
                else if ((e.CellValue2 == null || e.CellValue2 == DBNull.Value) &&
                         e.CellValue1 != null && e.CellValue1 != DBNull.Value)
                {
                    e.SortResult = -1;
                }
                else if (e.CellValue1 != null && e.CellValue1 != DBNull.Value && e.CellValue2 != null &&
                    e.CellValue2 != DBNull.Value)
                {
                    e.SortResult = 0;
                    double d1 = (double)e.CellValue1;
                    double d2 = (double)e.CellValue2;

                    if (d1 < d2) e.SortResult = -1;
                    else if (d2 < d1) e.SortResult = 1;
                }

                e.Handled = true;
            }
            else
            {
                e.Handled = false;
            }
        }

        private void cmdClose_Click(object sender, EventArgs e)
        {
            // Setting the flag first makes any callbacks that arrive while the dialog closes
            // return without touching controls.
            m_bCanceled = true;
            this.Close();
        }

        private void cmdOpenOutputFolder_Click(object sender, EventArgs e)
        {
            // Opens the folder that contains the working folder, which is the output path.
            SystemHelpers.ShellExecute("explore", Alphaleonis.Win32.Filesystem.Path.GetDirectoryName(m_strBaseFilename), ProcessWindowStyle.Normal);
        }

        private void tabsMain_SelectedItemChanged(object sender, EventArgs e)
        {
            // When the list has runs but none is selected, the first run is selected on any tab
            // change. That fires SelectedIndexChanged, which fills the report pane.
            if (lbRuns.SelectedIndex == -1 || lbRuns.SelectedIndex >= m_lstReports.Count)
                if (lbRuns.Items.Count > 0)
                    lbRuns.SelectedIndex = 0;
        }

        #region IInteractionSearchProgress Members

        public void ShowProgress()
        {
        }

        /// <summary>
        /// Called from the worker thread. Invoke blocks the worker until the label and bar are
        /// updated. dProgress is a fraction scaled to a percentage, for example 0.42 becomes 42.
        /// </summary>
        public void AddMessage(string strText, double dProgress)
        {
            if (m_bCanceled)
                return;

            this.Invoke( new MethodInvoker(delegate
                                               {
                                                   System.Windows.Forms.Application.DoEvents();
                                                   lblProgress.Text = strText;
                                                   progressBar.Value = Convert.ToInt32(dProgress * 100.0);
                                               } ) );
        }

        /// <summary>
        /// Called once per search run. The value double.Epsilon stands for "no value" in each
        /// statistic and becomes a null cell, which the column styles show as "---". Spreadsheet
        /// rows sit one below the grid rows because sheet row 0 holds the headers.
        /// </summary>
        public void AddReport(string strTitle, int iNumParameters, double dLogLikelihood, double dChiSq, double dPValue,
                              double dPctCert, ReportGridData reportgrid)
        {
            if (m_bCanceled)
                return;

            this.Invoke( new MethodInvoker(delegate
                                               {
                                                   PercentCellType pct = new PercentCellType();
                                                   lbRuns.Items.Add(strTitle);
                                                   m_lstReports.Add(reportgrid);

                                                   // The post-increment returns the old count, which is
                                                   // the index of the new row. The first report lands
                                                   // in grid row 0 and sheet row 1.
                                                   int iRow = gridSummary.RowCount++;
                                                   m_fpSummaryReport.ActiveSheet.RowCount++;
                                                   m_fpSummaryReport.ActiveSheet.ColumnCount = 500;
                                                   m_fpSummaryReport.ActiveSheet.Cells[iRow + 1, 0].Value = strTitle;
                                                   m_fpSummaryReport.ActiveSheet.Cells[iRow + 1, 1].Value =
                                                       iNumParameters.ToString();
                                                   gridSummary[0, iRow].Value = strTitle;

                                                   gridSummary[1, iRow].Value = iNumParameters.ToString();
                                                   if (dLogLikelihood == double.Epsilon)
                                                       gridSummary[2, iRow].Value = null;
                                                   else
                                                       gridSummary[2, iRow].Value = dLogLikelihood;

                                                   m_fpSummaryReport.ActiveSheet.Cells[iRow + 1, 2].Value =
                                                       gridSummary[2, iRow].Value;

                                                   if (dChiSq == double.Epsilon)
                                                       gridSummary[3, iRow].Value = null;
                                                   else
                                                       gridSummary[3, iRow].Value = dChiSq;

                                                   m_fpSummaryReport.ActiveSheet.Cells[iRow + 1, 3].Value =
                                                       gridSummary[3, iRow].Value;

                                                   if (dPValue == double.Epsilon)
                                                   {
                                                       gridSummary[4, iRow].Value = null;
                                                       gridSummary[4, iRow].ToolTipText = "N/A";
                                                   }
                                                   else
                                                   {
                                                       gridSummary[4, iRow].Value = dPValue;
                                                       gridSummary[4, iRow].ToolTipText = dPValue.ToString("F10");
                                                       // For example, with ConfidenceInterval 0.05, a
                                                       // p-value of 0.01 is shown in bold.
                                                       // ReplaceDataWithSorted later carries that bold
                                                       // style into the workbook.
                                                       if (dPValue <= ConfidenceInterval)
                                                       {
                                                           gridSummary[4, iRow].Style.Font = new Font(gridSummary.Font, FontStyle.Bold);
                                                       }
                                                   }

                                                   m_fpSummaryReport.ActiveSheet.Cells[iRow + 1, 4].Value =
                                                       gridSummary[4, iRow].Value;

                                                   if (dPctCert == double.Epsilon)
                                                   {
                                                       gridSummary[5, iRow].Value = null;
                                                       gridSummary[5, iRow].ToolTipText = "N/A";
                                                   }
                                                   else
                                                   {
                                                       // The grid stores a fraction so that its "P2" format
                                                       // shows a percentage: 12.5 becomes 0.125 and
                                                       // displays as 12.50%.
                                                       gridSummary[5, iRow].Value = dPctCert / 100.0;
                                                       gridSummary[5, iRow].ToolTipText = (dPctCert / 100.0).ToString("P10");
                                                   }

                                                   m_fpSummaryReport.ActiveSheet.Cells[iRow + 1, 5].CellType = pct;
                                                   // The raw value written here is overwritten by the
                                                   // grid's fraction, or by null, when
                                                   // ReplaceDataWithSorted runs on completion.
                                                   m_fpSummaryReport.ActiveSheet.Cells[iRow + 1, 5].Value = dPctCert;

                                                   System.Windows.Forms.Application.DoEvents();
                                               } ) );
        }

        public void AddChart(InteractionSearchChart chart)
        {
            this.Invoke( new MethodInvoker(delegate
                                               {
                                                   // Charts are only collected here. They are drawn
                                                   // after the worker completes.
                                                   m_lstCharts.Add(chart);
                                                   System.Windows.Forms.Application.DoEvents();
                                               } ) );
        }

        #endregion

        #region IReportProgress Members

        public void Begin()
        {
            lblProgress.Visible = true;
            progressBar.Visible = true;
        }

        public void End()
        {
            lblProgress.Visible = false;
            progressBar.Visible = false;
        }

        public void EnableVisualProgress(bool bEnable)
        {
            // A marquee bar ignores Value, so AddMessage's percentages only show after switching
            // to Continuous.
            if (bEnable)
                progressBar.Style = ProgressBarStyle.Continuous;
            else
                progressBar.Style = ProgressBarStyle.Marquee;
        }

        public bool EnableCancel(bool bEnable)
        {
            // Returns the current cancel flag and ignores bEnable.
            return m_bCanceled;
        }

        #endregion

        #region IProgressMeter Members

        public void SetParameters(int iMin, int iMax, int iIncrement = 1)
        {
            progressBar.Minimum = iMin;
            progressBar.Maximum = iMax;
            progressBar.Step = iIncrement;
        }

        public void SetPosition(int iPosition, string strMsg = "")
        {
            progressBar.Value = iPosition;
            lblProgress.Text = strMsg;
            System.Windows.Forms.Application.DoEvents();
        }

        public void IncrementPosition(string strMsg = "")
        {
            // Stepping is skipped while the bar is in marquee mode, but the message is still
            // updated.
            if (progressBar.Style != ProgressBarStyle.Marquee)
                progressBar.PerformStep();
            lblProgress.Text = strMsg;
        }

        public bool CheckForCancel()
        {
            // Pumps messages so a pending Close click can be processed before the flag is read.
            System.Windows.Forms.Application.DoEvents();
            return m_bCanceled;
        }

        /// <summary>
        /// Set by BeginInteractionSearchTool, RunSearchTool and the worker's catch block. It is
        /// checked before the report is saved and when choosing the return value.
        /// </summary>
        public bool Failed { get; set; }

        #endregion

        public void SendTitleMessage(string strTitle)
        {
        }

        public void SendMessage(string strMsg)
        {
        }

        public void SendProgress(int iProgress)
        {
        }

        /// <summary>
        /// The update's value is a fraction from 0 to 1, or NaN when the work has no measurable
        /// progress; SendProgress takes a percentage.
        /// </summary>
        public void Report(BRASATEC.Shared.Progress.Abstractions.ProgressUpdate value)
        {
            SendMessage(value.Status);
            if (!double.IsNaN(value.Value))
            {
                SendProgress(Convert.ToInt32(value.Value * 100));
            }
        }

        /// <summary>
        /// Shows the same two-way layout as WriteChartsTab in the grid. The column count is the
        /// largest level count plus 2 across all charts. For example, a chart with 3 Attribute1
        /// levels and 4 Attribute2 levels uses 6 columns. The first block takes 7 rows with effects
        /// at rows 3–5, columns 2–5, and the transposed block takes 8 rows.
        /// </summary>
        private void DisplayCharts()
        {
            gridCharts.RowCount = 0;
            gridCharts.ColumnCount = 0;

            int iRow = 0;
            foreach (InteractionSearchChart c in m_lstCharts)
            {
                gridCharts.ColumnCount = Math.Max(gridCharts.ColumnCount, c.Levels1.Length + 2);
                gridCharts.ColumnCount = Math.Max(gridCharts.ColumnCount, c.Levels2.Length + 2);

                gridCharts.RowCount = gridCharts.RowCount + c.Levels1.Length + 4;

                gridCharts[0, iRow].Value = String.Format("{0} x {1} (P-Value Interaction = {2})", c.Attribute1,
                                                          c.Attribute2, c.PValue.ToString("F5"));
                gridCharts[2, iRow + 1].Value = c.Attribute2;

                gridCharts[0, iRow + 3].Value = c.Attribute1;
                gridCharts[0, iRow + 3].Style.Alignment = DataGridViewContentAlignment.MiddleRight;

                for (int i = 0; i < c.Levels1.Length; i++)
                {
                    gridCharts[1, iRow + i + 3].Value = c.Levels1[i];
                }
                for (int j = 0; j < c.Levels2.Length; j++)
                {
                    gridCharts[2 + j, iRow + 2].Value = c.Levels2[j];
                }

                for (int i = 0; i < c.Levels1.Length; i++)
                {
                    for (int j = 0; j < c.Levels2.Length; j++)
                    {
                        gridCharts[2 + j, iRow + i + 3].Value = c.Effects[i, j].ToString("F2");
                    }
                }

                iRow += c.Levels1.Length + 4;

                gridCharts.RowCount = gridCharts.RowCount + c.Levels2.Length + 4;

                // The swapped format indices put Attribute2 first in the title of the transposed
                // block.
                gridCharts[0, iRow].Value = String.Format("{1} x {0} (P-Value Interaction = {2})", c.Attribute1,
                                                          c.Attribute2, c.PValue.ToString("F5"));
                gridCharts[2, iRow + 1].Value = c.Attribute1;

                gridCharts[0, iRow + 3].Value = c.Attribute2;
                gridCharts[0, iRow + 3].Style.Alignment = DataGridViewContentAlignment.MiddleRight;
                for (int i = 0; i < c.Levels2.Length; i++)
                {
                    gridCharts[1, iRow + i + 3].Value = c.Levels2[i];
                }
                for (int j = 0; j < c.Levels1.Length; j++)
                {
                    gridCharts[2 + j, iRow + 2].Value = c.Levels1[j];
                }

                for (int i = 0; i < c.Levels2.Length; i++)
                {
                    for (int j = 0; j < c.Levels1.Length; j++)
                    {
                        gridCharts[2 + j, iRow + i + 3].Value = c.Effects[j, i].ToString("F2");
                    }
                }

                iRow += c.Levels2.Length + 4;
            }
            // Each column is sized to its widest cell once all charts are written.
            for (int i = 0; i < gridCharts.ColumnCount; i++)
            {
                gridCharts.Columns[i].Width = gridCharts.Columns[i].GetPreferredWidth(
                    DataGridViewAutoSizeColumnMode.AllCells, true);
            }
        }

        private void ShowNoChartsMessage()
        {
            // A label laid over the empty chart grid takes the place of chart rows.
            gridCharts.Controls.Add(new Label
                                        {
                                            Text = "No interactions found.  Press F1 for more information.",
                                            AutoSize = true,
                                            Padding = new Padding(10)
                                        });
        }

        private AttributeModel GetAttributeTable()
        {
            return this.ExerciseAna.AttributeInfo;
        }

        /// <summary>
        /// Runs on the UI thread once DoWork returns, whether the search finished, failed or was
        /// canceled. The grid is sorted by p-value before its rows are copied into the workbook.
        /// The caller's settings sheet is inserted at index 1, so the summary stays first. The
        /// report is saved only for a clean run, while the working folder and CSV are deleted in
        /// every case.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            gridSummary.Sort(gridSummary.Columns[4], ListSortDirection.Ascending);
            if (m_lstCharts.Count > 0)
                DisplayCharts();
            else
                ShowNoChartsMessage();
            ReplaceDataWithSorted();
            m_fpSummaryReport.Sheets.Insert(1, m_fpSummarySheet);
            m_fpSummaryReport.ActiveSheet.Protect = false;
            m_fpSummaryReport.ActiveSheetIndex = 0;
            m_fpSummaryReport.ActiveSheet.Protect = false;
            if (!m_bCanceled && !this.Failed && e.Error == null)
            using (MemoryStream ms = new MemoryStream())
            {
                // Saved in OOXML format to memory, and the bytes are stored under the key "report"
                // for this run name.
                m_fpSummaryReport.SaveExcel(ms, FarPoint.Excel.ExcelSaveFlags.NoFormulas | FarPoint.Excel.ExcelSaveFlags.SaveCustomRowColumnCount | FarPoint.Excel.ExcelSaveFlags.UseOOXMLFormat);
                RespondentsDataTable.ActiveRespondentsDataTable.UpdateOutputFiles(
                    m_strRunName,
                    new List<KeyValuePair<string, byte[]>>() { new KeyValuePair<string, byte[]>("report", ms.ToArray()) });
            }

            // The CSV lies inside the working folder, so the file check below matters only if
            // deleting the folder left it behind.
            if (Alphaleonis.Win32.Filesystem.Directory.Exists(m_strBaseFilename))
                FileMethods.SynchronouslyDeleteDirectory(m_strBaseFilename, false);

            if (Alphaleonis.Win32.Filesystem.File.Exists(m_strFileName))
            {
                Alphaleonis.Win32.Filesystem.File.Delete(m_strFileName);
            }
        }

        /// <summary>
        /// Copies the grid in its sorted order over sheet rows 1 and up. This carries nulls for
        /// missing values, percentages as fractions and bold p-values, replacing the unsorted
        /// values that AddReport wrote.
        /// </summary>
        private void ReplaceDataWithSorted()
        {
            SheetView sheet = m_fpSummaryReport.Sheets[0];
            for (int row = 0; row < gridSummary.RowCount; row++)
            {
                DataGridViewRow r = gridSummary.Rows[row];
                for (int col = 0; col < gridSummary.ColumnCount; col++)
                {
                    sheet.Cells[row + 1, col].Value = r.Cells[col].Value;
                    if (r.Cells[col].Style.Font != null && r.Cells[col].Style.Font.Bold)
                    {
                        sheet.Cells[row + 1, col].Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold);
                    }
                }
            }
        }

        private void dlgInteractionSearchTool_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic("Interaction_Search_Tool");
            // Marks the event handled so no other help handling runs after the topic opens.
            hlpevent.Handled = true;
        }
    }
}
