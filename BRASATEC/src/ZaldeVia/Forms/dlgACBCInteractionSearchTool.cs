using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using LighthouseStudio.Core.Properties;
using ZalmeRex.Core;
using BRASATEC.Analysis;
using BRASATEC.Analysis.ACBC;
using BRASATEC.Extensions.Core;
using BRASATEC.Application;
using BRASATEC.Data.Conjoint;
using BRASATEC.Forms.Controls;
using BRASATEC.Forms.Controls.Analysis;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Desktop.Wpf.Application;
using WPF.Core;
using Window = System.Windows.Window;
using Path = Alphaleonis.Win32.Filesystem.Path;
using FpSpread = FarPoint.Win.Spread.FpSpread;
using SheetView = FarPoint.Win.Spread.SheetView;
using PercentCellType = FarPoint.Win.Spread.CellType.PercentCellType;
using Panel = System.Windows.Forms.Panel;
using Task = BRASATEC.Analysis.ACBC.Task;
using TaskType = BRASATEC.Data.Acbc.Abstractions.AcbcTaskType;

namespace BRASATEC.ZaldeVia.Forms
{
    /// <summary>
    /// Form that both drives the search and receives its callbacks, implementing the progress and
    /// reporter interfaces so InteractionSearch.Search can post messages, reports and charts
    /// straight back to it. Results live in three places that must stay in step: gridSummary and
    /// lbRuns on screen, m_lstReports and m_lstCharts in memory, and the summary sheet of
    /// m_fpSummaryReport.
    /// </summary>
    public class dlgACBCInteractionSearchTool : BRASATECMemoryForm, IInteractionSearchProgress, IReporter, IReportProgress, IProgressMeter
    {
        #region Member Data

        private const int ByoDesignId = 0;

        private IContainer components;

        private ToolStrip tools;
        private ToolStripButton tsbtRun;
        private ToolStripDropDownButton tsbtConfidence;
        private ToolStripMenuItem menuItem90;
        private ToolStripMenuItem menuItem95;
        private ToolStripMenuItem menuItem99;

        private TabStrip tabsMain;
        private TabStripItem tabSearch;
        private BRASATEC.Forms.Controls.DataGridView gridSummary;
        private TabStripItem tabChart;
        private BRASATEC.Forms.Controls.DataGridView gridCharts;
        private DataGridViewTextBoxColumn colRun;
        private DataGridViewTextBoxColumn colParameters;
        private DataGridViewTextBoxColumn colLogLikelihood;
        private DataGridViewTextBoxColumn colChiSquare;
        private DataGridViewTextBoxColumn colPValue;
        private DataGridViewTextBoxColumn colPctCert;    
        /// <summary>
        /// Run reports in the order AddReport received them. Index i matches item i in lbRuns,
        /// which is how the Runs tab finds the grid data for a selection.
        /// </summary>
        private readonly List<ReportGridData> m_lstReports = new List<ReportGridData>();
        /// <summary>
        /// Charts collected by AddChart; they are drawn into gridCharts and into the workbook's
        /// Charts sheet only after the search finishes.
        /// </summary>
        private readonly List<InteractionSearchChart> m_lstCharts = new List<InteractionSearchChart>();
        
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem menuItemNoCutoff;
        private TabStripItem tabRun;
        private SplitContainer splitRuns;
        private ListBox lbRuns;
        private ReportGrid gridReport;
        private BackgroundWorker worker;
        private Button cmdOpenOutputFolder;
        private Button cmdClose;
        private TableLayoutPanel tableLayoutPanel1;

        /// <summary>
        /// Set by the Close button. The progress callbacks check it to drop late results, and the
        /// completion handler checks it to skip saving the workbook.
        /// </summary>
        private bool m_bCanceled;
        private AttributeModel m_attTable = null;
        /// <summary>
        /// Workbook built during the run. Sheet 0 is the search summary created in
        /// BeginInteractionSearchTool, WriteChartsTab appends the Charts sheet, and the settings
        /// sheet is inserted at index 1 before saving.
        /// </summary>
        private FpSpread m_fpSummaryReport = null;
        /// <summary>
        /// Output path plus the exercise name and "_interactionsearch"; only its directory is used,
        /// by the Open Output Folder button.
        /// </summary>
        private string m_strBaseFilename;
        private readonly JavaScriptSerializer m_oSerializer = new JavaScriptSerializer();
        /// <summary>
        /// Builds the data-table column names for this exercise. GetRespondents sets its
        /// ExerciseName before any key is requested.
        /// </summary>
        private AcbcRespRecHelper m_oRespRecHelper = null;
        /// <summary>
        /// Number of attributes in the analysis list. It sizes m_oRespAttIdxs and every
        /// per-attribute loop, so it must be set before RespHasValidData is first called.
        /// </summary>
        private int m_lNumAtts = 0;
        /// <summary>
        /// Collects one line per skipped respondent explaining why; it is shown in the error raised
        /// when no respondent is usable.
        /// </summary>
        private readonly StringBuilder m_strBuildReport = null;
        //-1 for the dataset indices is the "exclusion" tag
        private readonly List<int> m_oRespAttIdxs = null;
        /// <summary>
        /// Designs for the respondent being processed, each holding one value per attribute in
        /// exercise order. Index 0 is the BYO design and the rest follow the unpacked design order,
        /// so a design number read from the screener or tournament columns is an index into this
        /// list.
        /// </summary>
        private readonly List<double[]> m_oCachedDesigns = null;
        /// <summary>
        /// Design indices rejected by rules for the current respondent. CacheDesign refills it for
        /// each respondent, and PrepScreener turns each entry into a rejected screener task.
        /// </summary>
        private readonly List<int> m_oDesignsRejectedByRules = null;
        private double ConfidenceInterval { get { return Settings.ConfidenceInterval; } }
        private string HbuFile { get { return Settings.HbuFile; } }
        /// <summary>
        /// True when the current respondent's system attribute column was a bare comma list rather
        /// than a bracketed array; PrepTournament uses it to choose how the tournament columns are
        /// read.
        /// </summary>
        private bool m_bDataFormatV2 = false;
        /// <summary>
        /// Used to decide whether an attribute's level list is a constructed list. GetRespondents
        /// fetches it before PrepRespondent and PrepOverrideMissingToNone need it.
        /// </summary>
        private ListManager m_oListMgr = null;
        private IEnumerable<Respondent> m_lstRespondents = null;
        /// <summary>
        /// One option per attribute, in attribute order, built after all respondents are read.
        /// </summary>
        private IEnumerable<OmittedLevelOption> m_oOmittedlevels;
        /// <summary>
        /// Index of the included summed price attribute, or -1 when there is none or it is
        /// excluded.
        /// </summary>
        private int m_iSummedAttributeIdx;
        private List<string> RespFilter { get { return m_oExerciseAna.RespFilter; } }
        private readonly IDialogService _dialogService;
        private readonly ILicenseManager _licenseManager;
        private readonly string m_strRunName;
        private string m_strOutputPath = string.Empty;
        private SheetView m_fpSummarySheet = null;
        private readonly AcbcExercise m_oExercise;
        private readonly CAcbcExerciseAna m_oExerciseAna;
        /// <summary>
        /// The analysis object seen through its interaction-settings interface; ConfidenceInterval
        /// and HbuFile are read through it.
        /// </summary>
        private ISupportInteractionSettings Settings
        {
            get { return m_oExerciseAna; }
        }

        private Panel panelProgress;
        private ProgressBar progressBar;
        private Label lblProgress;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        #endregion

        #region Constructors, Destructor, Initialization

        /// <summary>
        /// Only stores the collaborators; no data is read until BeginInteractionSearchTool.
        /// SetCLevelsToMissing later changes the analysis object passed in here, writing
        /// MissingLevels on its attributes.
        /// </summary>
        public dlgACBCInteractionSearchTool(IDialogService dialogService, ILicenseManager licenseManager,
            string strRunName, AcbcExercise oClone, CAcbcExerciseAna oCloneAna)
        {
            _dialogService = dialogService;
            _licenseManager = licenseManager;
            InitializeComponent();
            m_strBuildReport = new StringBuilder();
            m_oRespAttIdxs = new List<int>();
            m_oCachedDesigns = new List<double[]>();
            m_oDesignsRejectedByRules = new List<int>();
            m_oListMgr = null;
            m_strRunName = strRunName;
            m_strOutputPath = "";
            m_oExercise = oClone;
            m_oExerciseAna = oCloneAna;

            // The output folder button stays hidden in this dialog, although its click handler is
            // still wired.
            cmdOpenOutputFolder.Visible = false;

        }

        /// <summary>
        /// Entry point. It validates the settings, reads the respondents and then shows this form
        /// modally; the search itself runs after the form loads. It returns the start time, or null
        /// when validation, respondent loading or the search set Failed or threw. Errors raised
        /// before the dialog opens are shown here: a UseWebBrowserException as an HTML page,
        /// anything else in a message box.
        /// </summary>
        public DateTime? BeginInteractionSearchTool(Window oWindow, IReporter oReporter, SheetView settingsSummarySheet)
        {
            DateTime startTime = DateTime.Now;
            m_fpSummarySheet = settingsSummarySheet;
            Failed = false;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // The summary sheet starts with a header in row 0 and one empty row. AddReport
                // writes run i into row i + 1 and grows the row count.
                m_fpSummaryReport = new FpSpread();
                SheetView oSummarySheet = new SheetView("Search Summary");
                oSummarySheet.RowCount = 2;
                oSummarySheet.Cells[0, 0].Value = "Run";
                oSummarySheet.Cells[0, 1].Value = "Parameters in Model";
                oSummarySheet.Cells[0, 2].Value = "Log-Likelihood Fit";
                oSummarySheet.Cells[0, 3].Value = "Chi Square Value";
                oSummarySheet.Cells[0, 4].Value = "2LL P-Value for Interaction Effect";
                oSummarySheet.Cells[0, 5].Value = "Gain in Pct. Cert. over Main Effects";
                m_fpSummaryReport.Sheets.Add(oSummarySheet);

                //If there are no included attributes in the search tool, then abort
                bool bAttsAreNotExcluded = false;
                bool bSummedPriceAttexists = false;
                // Uses one index for both the analysis list and the exercise's attribute list, so
                // both must hold the attributes in the same order.
                for(int i = 0; i< m_oExerciseAna.AttListAnaManager.AttListMemberAna.Count; i++)
                {
                    if (m_oExerciseAna.AttListAnaManager.AttListMemberAna[i].Coding != BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Excluded)
                    {
                        bAttsAreNotExcluded = true;
                    }
                    if (m_oExercise.AttributeListManager.Attributes[i].AttributeType == AcbcAttributeType.SummedPrice)
                    {
                        bSummedPriceAttexists = true;
                    }
                }
                //Note - if the BYO is included and all the attributes are excluded OR summed price attribute, the user
                //obviously gets no report, as the only info the respondent can add are the byo levels in that list
                bool hasByoAttributes = m_oExerciseAna.IncludeByo && m_oExerciseAna.ByoExcludedAtts.Count
                    != m_oExercise.AttributeListManager.Attributes.Count - (bSummedPriceAttexists ? 1 : 0);
                // BYO counts as a task only if some attribute is left in it. For example, with 5
                // attributes including a summed price, 4 BYO-excluded attributes leave none (4 ==
                // 5 - 1). With no BYO, tournament or screener left, the exception thrown here is
                // shown by the general catch and null is returned.
                if(!hasByoAttributes && !m_oExerciseAna.IncludeTournament && !m_oExerciseAna.IncludeScreener)
                {
                    throw new Exception("No tasks included for analysis.");
                }
                // This check runs after the task check, so a setup with no tasks reports that
                // first. Here Failed is set and the warning is shown directly, without throwing.
                if (!bAttsAreNotExcluded)
                {
                    Failed = true;
                    MessageBox.Show(this,
                       "You cannot run interaction search when no attributes are included.",
                       "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return null;
                }
                // Constructed-list attributes are set to MISSING first, because GetRespondents
                // builds the omitted-level options from these settings.
                SetCLevelsToMissing(m_oExercise, m_oExerciseAna);
                // Reads and converts every respondent before the dialog opens. Any exception here
                // ends the call through one of the catches, and the dialog is never shown.
                m_lstRespondents = GetRespondents(oWindow, oReporter);
                // Blocks until the dialog closes; the worker may set Failed in the meantime.
                ShowDialog(oWindow.GetWin32Window());
                return Failed ? (DateTime?)null : startTime;
            }
            catch (UseWebBrowserException oEx)
            {
                Failed = true;
                Cursor.Current = Cursors.Default;
                using (WebBrowserMessageBox oDlg = new WebBrowserMessageBox())
                {
                    oDlg.WebPage = oEx.Message;
                    oDlg.Text = "Lighthouse Studio";
                    oDlg.ShowDialog(oWindow.GetWin32Window());
                }
            }
            catch (Exception oEx)
            {
                Failed = true;
                Cursor.Current = Cursors.Default;
                MessageBox.Show(oEx.Message, "Lighthouse Studio",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return null;
        }
        /// <summary>
        /// The search starts as soon as the form is shown, with no user action.
        /// </summary>
        private void dlgInteractionSearchTool_Load(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            RunSearchTool();
        }
        private void RunSearchTool()
        {
            try
            {
                // RunWorkerAsync throws when the worker is already running, so a second start is
                // skipped.
                if (!worker.IsBusy)
                {
                    worker.RunWorkerAsync();
                }
            }
            catch (Exception oEx)
            {
                Failed = true;
                Cursor.Current = Cursors.Default;
                MessageBox.Show(oEx.Message, "Lighthouse Studio",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        public bool WriteAnyReportFiles
        {
            get
            {
                // With the null-conditional, a null options list compares as false, so both a
                // missing list and an empty list mean no report files.
                return (m_oExerciseAna.ISTSelectedFileWriteReportOptions?.Count > 0);
            }
        }

        public bool WriteAnyFiles
        {
            get
            {
                return WriteAnyReportFiles;
            }
        }
        /// <summary>
        /// Turns each usable data-table row into a Respondent. The order per row matters:
        /// RespHasValidData builds the attribute position map and format flag, CacheDesign fills
        /// the design list from that map, and PrepRespondent, PrepByo, PrepScreener and
        /// PrepTournament read both. After the loop it derives the omitted-level options, the
        /// summed price index and the attribute table that the search needs.
        /// </summary>
        private IEnumerable<Respondent> GetRespondents(Window oWindow, IReporter oReporter)
        {
            var lstRespondents = new List<Respondent>();
            // When report files are requested, the path comes from
            // Analyzer.CreateAnalysisManagerPath for this run name; otherwise the temp folder is
            // used.
            m_strOutputPath = WriteAnyFiles ? Analyzer.CreateAnalysisManagerPath(BRASATEC.Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.DialogService, m_strRunName, oWindow) : Path.GetTempPath();

            m_strBaseFilename = Path.Combine(m_strOutputPath, m_oExercise.Name + "_interactionsearch");
            var reportProgress = new DelegateReportProgress();
            Action<string> report = oReporter.SendMessage;
            // While the data table loads, progress messages go straight to the caller's reporter.
            // This handler is swapped out below before respondents are processed.
            reportProgress.SendMessageAction += report;
            // The respondent view reads neither a symbol table nor a script configuration.
            RespondentsDataView data = Analyzer.GetDataTable(oReporter,
                BRASATEC.Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.DialogService, _licenseManager, m_oExerciseAna.RespNumbering, m_oExerciseAna.RespNumVar,
                    new string[0],
                    new string[0],
                        m_oExerciseAna.RespFilter, null, null, GlobalVariablesSingleton.Study.DataManager, false);
            if (!data.HasUniqueNumbering)
            {
                throw new Exception(data.UniqueNumberingError);
            }
            m_oListMgr = (ListManager)GlobalVariablesSingleton.EventManager.GetListener("ListManager");
            m_oRespRecHelper = new AcbcRespRecHelper();
            m_oRespRecHelper.ExerciseName = m_oExercise.Name;
            // Rows cannot be mapped without this column, so its absence stops the whole run
            // instead of skipping respondents.
            string strSysAttsCol = m_oRespRecHelper.GetSysAttsKey();
            if (!data.Columns.Contains(strSysAttsCol))
            {
                throw new Exception("The column " + strSysAttsCol + " does not exist in the data table.  It is a required column.");
            }
            m_lNumAtts = m_oExerciseAna.AttListAnaManager.AttListMemberAna.Count;
            string strMsg = "";

            reportProgress.SendMessageAction -= report;
            // Sends each message one step late: a call forwards the previous message and keeps the
            // new one. The first call therefore sends an empty string, and strMsg ends up holding
            // the last message, which the failure page at the end shows.
            reportProgress.SendMessageAction += s =>
            {
                oReporter.SendMessage(strMsg);
                strMsg = s;
            };
            bool bHadValidRespondent = false;
            try
            {
                int i = 0;
                foreach (RespondentRecord oRespRec in data)
                {
                    reportProgress.SendProgress(NumericHelpers.ToPercentage(i + 1, data.Count, 100.0));
                    reportProgress.SendMessage("Processing Respondent " + (i + 1) + " of " + data.Count);
                    i++;
                    // The counter advances before this check, so progress reflects rows read, not
                    // respondents kept. RespHasValidData also resets m_oRespAttIdxs and
                    // m_bDataFormatV2 for this row, and CacheDesign and the Prep methods below
                    // depend on both.
                    if (!RespHasValidData(oRespRec, true))
                    {
                        continue;
                    }
                    CacheDesign(oRespRec);

                    long lRespNum = oRespRec.RespondentNumberingValueInt64;

                    //include levels and demos
                    BooleanArray abInclLevs;
                    double[] adDemogs;
                    PrepRespondent(oRespRec, out abInclLevs, out adDemogs);

                    Respondent oRespondent = new Respondent();
                    oRespondent.ID = lRespNum.ToString();
                    oRespondent.Demographics = adDemogs;
                    oRespondent.Priors = null;
                    // Holds one entry per level of every attribute, in attribute order.
                    oRespondent.IncludedLevels = abInclLevs.ToArray();
                    // Every respondent gets weight 1 and no priors.
                    oRespondent.Weight = 1;

                    // Tasks are added in this order: BYO, then the screeners and rejected designs,
                    // then the tournament choices.
                    PrepByo(oRespRec, oRespondent);
                    PrepScreener(oRespRec, oRespondent);
                    PrepTournament(oRespRec, oRespondent);

                    lstRespondents.Add(oRespondent);
                    bHadValidRespondent = true;
                }
            }
            catch
            {
                // Marks the progress object as failed before rethrowing, so the error reaches
                // BeginInteractionSearchTool.
                reportProgress.Failed = true;
                throw;
            }
            // Zero usable rows is an error; the collected skip reasons are included when there are
            // any.
            if (!bHadValidRespondent)
            {
                reportProgress.Failed = true;
                if (!string.IsNullOrWhiteSpace(m_strBuildReport.ToString()))
                {
                    throw new Exception("No respondents were included for the following reasons:\n\n" + m_strBuildReport);
                }
                throw new Exception("No respondents were included.  Please check your settings and/or data table.");
            }

            if (reportProgress.Failed)
            {
                throw new UseWebBrowserException("", "<html><body>" + strMsg.Replace("\n", "<br/>") + "</body></html>");
            }

            // Runs after the respondent loop because PrepOverrideMissingToNone calls
            // RespHasValidData again for every row, which rewrites m_oRespAttIdxs and
            // m_bDataFormatV2.
            m_oOmittedlevels = GetOmittedLevelOptions(data,
                m_oExercise.AttributeListManager, m_oExercise.AttributeListManager.CreateAttributeManager(false));
            m_iSummedAttributeIdx = GetSummedPriceAttIdx();
            m_attTable = GetAttributeTable();
            return lstRespondents;
        }

        /// <summary>
        /// Produces one OmittedLevelOption per attribute. If an attribute's constructed list showed
        /// every level to every valid respondent, the attribute is treated as having no omitted
        /// levels; otherwise the attribute's own MissingLevels setting is translated.
        /// </summary>
        private IEnumerable<OmittedLevelOption> GetOmittedLevelOptions(RespondentsDataView oData,
            AcbcAttributeListManager oAttListMgr, AttributeManager oAttMgr)
        {
            List<int> alPresenceConstraintAtts = PrepOverrideMissingToNone(oAttListMgr, oAttMgr, oData);
            List<OmittedLevelOption> lstOmittedLevelOptions = new List<OmittedLevelOption>();
            for (int lAttIdx = 0; lAttIdx < m_lNumAtts; lAttIdx++)
            {
                CAttListMemberAna oAttAna = m_oExerciseAna.AttListAnaManager.AttListMemberAna.GetByAttributeListIndex(lAttIdx);
                //determine missing levels
                EMissingLevels.Enum eMissingLevels =
                    alPresenceConstraintAtts.Exists(v => v == lAttIdx)
                        ? EMissingLevels.Enum.UNDEFINED
                        : oAttAna.MissingLevels;
                OmittedLevelOption option;
                switch (eMissingLevels)
                {
                    case EMissingLevels.Enum.MISSING:
                        option = OmittedLevelOption.LevelsOmitted;
                        break;
                    case EMissingLevels.Enum.UNDEFINED:
                        option = OmittedLevelOption.NoLevelsOmitted;
                        break;
                    case EMissingLevels.Enum.INFERIOR:
                        option = OmittedLevelOption.WorstLevelsOmitted;
                        break;
                    case EMissingLevels.Enum.UNAVAILABLE:
                        option = OmittedLevelOption.NotAvailableOmitted;
                        break;
                    default:
                        option = OmittedLevelOption.NoLevelsOmitted;
                        break;
                }
                lstOmittedLevelOptions.Add(option);
            }
            return lstOmittedLevelOptions;
        }

        /// <summary>
        /// Returns the index of the first summed price attribute, or -1 when there is none. If that
        /// first summed price attribute is excluded, the loop stops and -1 is returned even if a
        /// later summed price attribute exists.
        /// </summary>
        private int GetSummedPriceAttIdx()
        {
            for (int iAttIdx = 0; iAttIdx < m_lNumAtts; iAttIdx++)
            {
                if (m_oExercise.AttributeListManager.Attributes[iAttIdx].AttributeType == AcbcAttributeType.SummedPrice)
                {
                    if (m_oExerciseAna.AttListAnaManager.AttListMemberAna.GetByAttributeListIndex(iAttIdx).Coding == BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Excluded)
                    {
                        break;
                    }
                    return iAttIdx;
                }
            }
            return -1;
        }

        /// <summary>
        /// Finds constructed-list attributes for which every valid respondent's list holds every
        /// level. It starts with all normal attributes on constructed lists and drops one as soon
        /// as any respondent's list lacks a level; for example, with 3 levels, a list of "1,3"
        /// lacks level 2 and drops that attribute. If a respondent saw the attribute but the list
        /// column is missing or empty, an exception naming that respondent is raised.
        /// </summary>
        private List<int> PrepOverrideMissingToNone(AcbcAttributeListManager oAttListMgr, AttributeManager oAttMgr, RespondentsDataView oData)
        {
            var alPresenceConstraintAtts = new List<int>();
            { //Part Worth Pre-handling
                alPresenceConstraintAtts = new List<int>();
                for (int iAttIdx = 0; iAttIdx < m_lNumAtts; iAttIdx++)
                {
                    IAcbcAttribute oEvalAtt = oAttListMgr.Attributes[iAttIdx];
                    if ((oEvalAtt.AttributeType == AcbcAttributeType.Normal) && (m_oListMgr.GetListByName(oEvalAtt.LevelListName).ListType == QListType.Constructed))
                    {
                        alPresenceConstraintAtts.Add(iAttIdx);
                    }
                }
                // Stops early once no candidate attributes remain.
                for (int iRespIdx = 0; (iRespIdx < oData.Count) && (alPresenceConstraintAtts.Count > 0); iRespIdx++)
                {
                    // Passing false keeps these checks out of the skip report that GetRespondents
                    // has already filled; the call still rewrites m_oRespAttIdxs for this row.
                    if (!RespHasValidData(oData[iRespIdx], false))
                    {
                        continue;
                    }
                    // Walks backward so RemoveAt does not shift entries that have not been visited
                    // yet.
                    for (int iCount = alPresenceConstraintAtts.Count - 1; iCount >= 0; iCount--)
                    {
                        int lAttIdx = alPresenceConstraintAtts[iCount];
                        // An attribute this respondent never saw cannot disqualify a candidate.
                        if (m_oRespAttIdxs[lAttIdx] == -1)
                        {
                            continue;
                        }
                        //Only care about ACBC price presence constraint lists
                        string strLevListName = oAttListMgr.Attributes[lAttIdx].LevelListName;
                        if (oData.Columns.Contains(strLevListName) && oData[iRespIdx].NotEmpty(strLevListName))
                        {
                            string strMask = oData[iRespIdx].GetString(strLevListName);
                            // The list column holds comma-separated 1-based level numbers;
                            // wrapping them in brackets makes a JSON array.
                            HashSet<int> oValues =
                                new HashSet<int>(m_oSerializer.Deserialize<int[]>("[" + strMask + "]"));
                            //Only keep it if they have all of the same ones as the largest list
                            for (int lLevIdx = 0; lLevIdx < oAttMgr[lAttIdx].LevelCount; lLevIdx++)
                            {
                                if (!oValues.Contains(lLevIdx + 1))
                                {
                                    alPresenceConstraintAtts.RemoveAt(iCount);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // Names the respondent by the numbering variable when the table has
                            // it, and otherwise by the first column.
                            string strRespNum = oData.Columns.Contains(m_oExerciseAna.RespNumVar) ? oData[iRespIdx].RespondentNumberingValueString : oData[iRespIdx].GetString(0);
                            throw new Exception("Respondent Number '" + strRespNum + "':\n\n" +
                                                    "The required field '" + strLevListName + "' is missing or the field is empty.");
                        }
                    }
                }
            }
            return alPresenceConstraintAtts;
        }

        /// <summary>
        /// Adds the BYO task when BYO is included. The task is a single concept, the cached BYO
        /// design at index 0, with no responses; the BYO prices go on the respondent's
        /// IncrementalLevelValues, one slot per attribute.
        /// </summary>
        private void PrepByo(RespondentRecord oRespRec, Respondent oRespondent)
        {
            double[][] adByoPrices = new double[m_oRespAttIdxs.Count][];
            if (m_oExerciseAna.IncludeByo)
            {
                // Prices are gathered only when the exercise has a summed price attribute;
                // otherwise every slot stays null. Each seen attribute reads its BYO prices from
                // the data, trimmed to its level count (5 stored prices and 3 levels keep the
                // first 3). The summed price attribute gets a single 0, and attributes the
                // respondent did not see stay null.
                if (m_oExercise.AttributeListManager.Attributes.Any(a => a.AttributeType == AcbcAttributeType.SummedPrice))
                {
                    //Look up the Byo prices and add to incremental levels
                    for (int iAttIdx = 0; iAttIdx < m_oRespAttIdxs.Count; iAttIdx++)
                    {
                        if (m_oRespAttIdxs[iAttIdx] != -1)
                        {
                            //Don't do this for the summed price included level
                            if (m_oExercise.AttributeListManager.Attributes[iAttIdx].AttributeType != AcbcAttributeType.SummedPrice)
                            {
                                string strByoPricesCol = m_oRespRecHelper.GetByoPricesKey(iAttIdx);
                                //Add these byo prices for this attribute.
                                if (oRespRec.Schema.Columns.Contains(strByoPricesCol) &&
                                    oRespRec.NotEmpty(strByoPricesCol))
                                {
                                    string strPriceStr = oRespRec.GetString(strByoPricesCol);
                                    List<double> alPrices =
                                        m_oSerializer.Deserialize<List<double>>(strPriceStr);
                                    CAttListMemberAna oAttAna =
                                        m_oExerciseAna.AttListAnaManager.AttListMemberAna.GetByAttributeListIndex(iAttIdx);
                                    int lLevNum = oAttAna.Values.Count;
                                    //remove any excess byo prices below the current number of levels
                                    if (alPrices.Count > lLevNum)
                                    {
                                        for (int iIdx = alPrices.Count - 1; iIdx >= lLevNum; iIdx--)
                                        {
                                            alPrices.RemoveAt(iIdx);
                                        }
                                    }
                                    adByoPrices[iAttIdx] = alPrices.ToArray();
                                }
                                else
                                {
                                    throw new Exception("Respondent Number '" + oRespRec.RespondentNumberingValueString + "':\n\n" +
                                                            "The required field " + strByoPricesCol + " is missing or the field is empty.");
                                }
                            }
                            else
                            {
                                adByoPrices[iAttIdx] = new double[1] { 0 };
                            }
                        }
                    }
                }
                // CacheDesign adds the BYO design as the first entry, so this check passes
                // whenever CacheDesign has run for the row.
                if (m_oCachedDesigns.Count == 0)
                {
                    throw new Exception("Respondent Number '" + oRespRec.RespondentNumberingValueString + "':\n\n" +
                        string.Format("Design {0} is referenced but does not exist.", 0));
                }
                double[] adDesign = m_oCachedDesigns[0];
                Task task = new Task();
                task.Concepts = new double[1, adDesign.Length];
                task.Responses = null;
                task.Type = TaskType.BYO;
                // BlockCopy counts bytes, hence the sizeof(double) factor; the one-row matrix is
                // filled straight from the flat design.
                Buffer.BlockCopy(adDesign, 0, task.Concepts, 0, adDesign.Length * sizeof(double));
                oRespondent.IncrementalLevelValues = adByoPrices;
                oRespondent.AddTask(task);
            }
        }

        /// <summary>
        /// Adds one screener task for each screener index that has at least one answered concept,
        /// reading concepts in order until the first missing or empty answer column. Two layouts
        /// are read: when a designs-seen column exists, it lists the design for each concept and
        /// the answer column is a boolean; otherwise each answer column holds "response,design", so
        /// "1,5" gives response 1 for cached design 5. When any screener data was added, each
        /// design rejected by rules becomes its own one-concept screener task with response 0.
        /// </summary>
        private void PrepScreener(RespondentRecord oRespRec, Respondent oRespondent)
        {
            if (m_oExerciseAna.IncludeScreener)
            {
                int lNumScreens = m_oExercise.DesignParams.NumScreeners;
                int lNumScreenConcsPerTask = m_oExercise.DesignParams.NumConceptsPerScreeningTask;
                CDoubleArray oDoubleArray = new CDoubleArray();
                bool bIncludedScreenerData = false;
                for (int iCurrentScreenerIndex = 0; iCurrentScreenerIndex < lNumScreens; iCurrentScreenerIndex++)
                {
                    //Package the screeners
                    double[][] oConcepts = new double[lNumScreenConcsPerTask][];
                    int iNumIncludedArrayElements = 0;
                    // The response buffer is reused across screeners, so it is emptied for each
                    // one.
                    oDoubleArray.RemoveAll();
                    int[] designsSeen = null;
                    string strDesignsSeen = m_oRespRecHelper.GetScreenersSeenKey(iCurrentScreenerIndex);
                    if (oRespRec.Schema.Columns.Contains(strDesignsSeen) && oRespRec.NotEmpty(strDesignsSeen))
                    {
                        designsSeen = oRespRec.GetString(strDesignsSeen).Split(',').Select(int.Parse).ToArray();
                    }
                    for (int iCurrentTaskIndex = 0; iCurrentTaskIndex < lNumScreenConcsPerTask; iCurrentTaskIndex++)
                    {
                        var strScreenerKey = m_oRespRecHelper.GetScreenerKey(iCurrentScreenerIndex, iCurrentTaskIndex);
                        if (!oRespRec.Schema.Columns.Contains(strScreenerKey) || !oRespRec.NotEmpty(strScreenerKey))
                        {
                            // Concepts after the first gap are ignored, so oConcepts may end with
                            // null rows.
                            break;
                        }

                        int designSeen;
                        int response;
                        if (designsSeen != null)
                        {
                            // The designs-seen list must have an entry for each answered concept
                            // position.
                            designSeen = designsSeen[iCurrentTaskIndex];
                            response = oRespRec.GetBoolean(strScreenerKey) ? 1 : 0;
                        }
                        else
                        {
                            var pair = oRespRec.GetString(strScreenerKey).Split(',');
                            designSeen = int.Parse(pair[1]);
                            response = int.Parse(pair[0]);
                        }

                        if (designSeen >= m_oCachedDesigns.Count)
                        {
                            throw new Exception("Respondent Number '" + oRespRec.RespondentNumberingValueString + "':\n\n" +
                                string.Format("Design {0} is referenced but does not exist.", designSeen));
                        }

                        var adDesign = m_oCachedDesigns[designSeen];
                        oConcepts[iCurrentTaskIndex] = adDesign;
                        oDoubleArray.Add(response);
                        iNumIncludedArrayElements++;
                    }
                    if (iNumIncludedArrayElements > 0)
                    {
                        bIncludedScreenerData = true;
                        // The copy below stops at the first null row and shrinks the matrix to the
                        // rows filled so far; for example, 4 slots with 3 answered give a 3-row
                        // matrix.
                        double[,] adConcepts = new double[oConcepts.RowCount(), oConcepts.ColumnCount()];
                        for (int iDim0 = 0; iDim0 < oConcepts.Length; iDim0++)
                        {
                            double[] adConcept = oConcepts[iDim0];
                            if (adConcept == null)
                            {
                                // Builds a copy with exactly iDim0 rows, keeping the columns
                                // already filled.
                                double[,] adTemp = new double[iDim0, oConcepts.ColumnCount()];
                                for (int iRow = 0; iRow < iDim0; iRow++)
                                {
                                    for (int iCol = 0; iCol < adConcepts.GetLength(1); iCol++)
                                    {
                                        adTemp[iRow, iCol] = adConcepts[iRow, iCol];
                                    }
                                }
                                adConcepts = adTemp;
                                break;
                            }
                            for (int iDim1 = 0; iDim1 < adConcept.Length; iDim1++)
                            {
                                adConcepts[iDim0, iDim1] = adConcept[iDim1];
                            }
                        }

                        oRespondent.AddTask(new Task { Concepts = adConcepts, Responses = oDoubleArray.ToArray(), Type = TaskType.Screener });
                    }
                }

                //Get the failed designs at the end
                if (bIncludedScreenerData)
                {
                    // CacheDesign filled this list for the current respondent; each index must
                    // point into the cached designs.
                    for (int iCount = 0; iCount < m_oDesignsRejectedByRules.Count; iCount++)
                    {
                        int iFailedRuleIdx = m_oDesignsRejectedByRules[iCount];
                        if (iFailedRuleIdx >= m_oCachedDesigns.Count)
                        {
                            throw new Exception("Respondent Number '" + oRespRec.RespondentNumberingValueString + "':\n\n" +
                                                string.Format("Design {0} is referenced but does not exist.", iFailedRuleIdx));
                        }
                        double[] adDesign = m_oCachedDesigns[iFailedRuleIdx];
                        oDoubleArray.RemoveAll();
                        oDoubleArray.Add(0);
                        Task task = new Task();
                        task.Concepts = new double[1, adDesign.Length];
                        task.Responses = oDoubleArray.ToArray();
                        task.Type = TaskType.Screener;
                        Buffer.BlockCopy(adDesign, 0, task.Concepts, 0, adDesign.Length * sizeof(double));
                        oRespondent.AddTask(task);
                    }
                }
            }
        }

        /// <summary>
        /// Adds one choice task per tournament column, starting at index 0 and stopping at the
        /// first missing or empty column. Columns flagged as not included are skipped but do not
        /// stop the scan. In the bare-list format, the seen column lists the designs and the pack
        /// column holds the winner's 1-based position, so seen "4,9,2" with pack 2 gives responses
        /// 0, 1, 0. In the bracketed format, the pack column lists the designs and the first one
        /// listed is the winner.
        /// </summary>
        private void PrepTournament(RespondentRecord oRespRec, Respondent oRespondent)
        {
            if (m_oExerciseAna.IncludeTournament)
            {
                CDoubleArray oDoubleArray = new CDoubleArray();
                int iCurrentTournamentIndex = 0;
                var strPackKey = m_oRespRecHelper.GetTournamentKey(iCurrentTournamentIndex);
                var strDesignsSeen = m_oRespRecHelper.GetTournamentSeenKey(iCurrentTournamentIndex);
                while (oRespRec.Schema.Columns.Contains(strPackKey) && oRespRec.NotEmpty(strPackKey))
                {
                    if (!IncludedColumn(oRespRec.Schema, strPackKey))
                    {
                        iCurrentTournamentIndex++;
                        strPackKey = m_oRespRecHelper.GetTournamentKey(iCurrentTournamentIndex);
                        strDesignsSeen = m_oRespRecHelper.GetTournamentSeenKey(iCurrentTournamentIndex);
                        continue;
                    }
                    int[] adDesigns;
                    int wonDesign;
                    if (m_bDataFormatV2)
                    {
                        adDesigns = oRespRec.GetString(strDesignsSeen).Split(',').Select(int.Parse).ToArray();
                        wonDesign = oRespRec.GetInt32(strPackKey) - 1;
                    }
                    else
                    {
                        adDesigns = oRespRec.GetString(strPackKey).Split(',').Select(int.Parse).ToArray();
                        wonDesign = 0;
                    }
                    Task task = new Task();
                    task.Type = TaskType.Standard;
                    // Every cached design has one entry per attribute, so design 0 gives the row
                    // width.
                    task.Concepts = new double[adDesigns.Length, m_oCachedDesigns[0].Length]; // all of the designs are the same length...

                    int iConceptsInTask = 0;
                    oDoubleArray.RemoveAll();
                    for (int i = 0; i < adDesigns.Length; i++)
                    {
                        if (adDesigns[i] >= m_oCachedDesigns.Count)
                        {
                            throw new Exception("Respondent Number '" + oRespRec.RespondentNumberingValueString + "':\n\n" +
                                string.Format("Design {0} is referenced but does not exist.", adDesigns[i]));                            
                        }
                        var adDesign = m_oCachedDesigns[adDesigns[i]];
                        // The offset is in bytes: concept i starts at i * 8 * width.
                        Buffer.BlockCopy(adDesign, 0, task.Concepts, i * sizeof(double) * adDesign.Length, adDesign.Length * sizeof(double));
                        oDoubleArray.Add(i == wonDesign ? 1 : 0);
                        iConceptsInTask++;
                    }
                    task.Responses = oDoubleArray.ToArray();
                    oRespondent.AddTask(task);
                    iCurrentTournamentIndex++;
                    strPackKey = m_oRespRecHelper.GetTournamentKey(iCurrentTournamentIndex);
                    strDesignsSeen = m_oRespRecHelper.GetTournamentSeenKey(iCurrentTournamentIndex);
                }
            }
        }

        /// <summary>
        /// Builds the respondent's included-level mask, one flag per level of every attribute in
        /// order. Attributes the respondent did not see get all false. A seen attribute on a
        /// constructed list gets true only for the levels in its list column, so "1,3" over 4
        /// levels gives true, false, true, false. Every other seen attribute gets all true, and
        /// demographics are always returned as null.
        /// </summary>
        private void PrepRespondent(RespondentRecord oRespRec, out BooleanArray abIncludeLev, out double[] adDemographics)
        {
            adDemographics = null;
            //Add in the levels
            abIncludeLev = new BooleanArray();
            for (int iAttIdx = 0; iAttIdx < m_lNumAtts; iAttIdx++)
            {
                IAcbcAttribute oAtt = m_oExercise.AttributeListManager.Attributes[iAttIdx];
                CAttListMemberAna oAttAna = m_oExerciseAna.AttListAnaManager.AttListMemberAna.GetByAttributeListIndex(iAttIdx);
                bool isAcbc = false;
                bool bConstructedListPresent = true;
                if (m_oRespAttIdxs[iAttIdx] != -1)
                {
                    if (oAtt.AttributeType == AcbcAttributeType.Normal)
                    {
                        IQList oList = m_oListMgr.GetListByName(oAtt.LevelListName);
                        if (oList.ListType == QListType.Constructed)
                        {
                            // A respondent who saw a constructed-list attribute must have its list
                            // column filled; otherwise the whole run stops and reports that
                            // respondent's number.
                            if (!oRespRec.Schema.Columns.Contains(oList.Name) || oRespRec.IsEmpty(oList.Name))
                            {
                                throw new Exception("Respondent Number '" + oRespRec.RespondentNumberingValueString + "':\n\n" +
                                                        "The required field '" + oList.Name + "' is missing or the field is empty.");
                            }
                            isAcbc = true;
                            string strListMask = oRespRec.GetString(oList.Name);
                            HashSet<int> oValues =
                                new HashSet<int>(m_oSerializer.Deserialize<int[]>("[" + strListMask + "]"));
                            for (int iLevIdx = 0; iLevIdx < oAttAna.Values.Count; iLevIdx++)
                            {
                                abIncludeLev.Add(oValues.Contains(iLevIdx + 1));
                            }
                        }
                    }
                }
                else
                {
                    bConstructedListPresent = false;
                }
                if (!isAcbc)
                {
                    for (int iLevIdx = 0; iLevIdx < oAttAna.Values.Count; iLevIdx++)
                    {
                        abIncludeLev.Add(bConstructedListPresent);
                    }
                }
            }
        }
        //21731: I need to not cache things that have a rule applied!
        //Only cache the designs, and keep track in another list which ones failed the rule.
        private void CacheDesign(RespondentRecord oRespRec)
        {
            // Rebuilds m_oCachedDesigns for one respondent. Entry 0 is the BYO design, followed by
            // each unpacked design reordered into exercise attribute order, with 0 for attributes
            // the respondent did not see. It needs m_oRespAttIdxs from RespHasValidData for the
            // same row.
            m_oCachedDesigns.Clear();
            m_oDesignsRejectedByRules.Clear();
            double[] adDesign = new double[m_oRespAttIdxs.Count];
            string strByocol = m_oRespRecHelper.GetSysByoKey();
            double[] byoDesign = null;
            if (oRespRec.Schema.Columns.Contains(strByocol) && oRespRec.NotEmpty(strByocol))
            {
                // The combined BYO column lists its values by survey position, so each attribute
                // reads the position that m_oRespAttIdxs gives it.
                byoDesign = oRespRec.GetString(strByocol).Split(',').Select(s => NumericHelpers.StringToDouble(s, false)).ToArray();
            }
            for (int iAttIdx = 0; iAttIdx < m_oRespAttIdxs.Count; iAttIdx++)
            {
                if (m_oRespAttIdxs[iAttIdx] != -1)
                {
                    if (byoDesign != null)
                    {
                        adDesign[iAttIdx] = byoDesign[m_oRespAttIdxs[iAttIdx]];
                    }
                    else
                    {
                        // Without the combined column, each seen attribute's BYO value comes from
                        // its own column: an integer level for a normal attribute, or a double
                        // price for the summed price.
                        string strCol = m_oRespRecHelper.GetByoKey(iAttIdx);
                        if (!oRespRec.Schema.Columns.Contains(strCol))
                        {
                            throw new Exception("The column " + strCol + " does not exist in the data table.  It is a required column.");
                        }
                        if (oRespRec.IsNull(strCol))
                        {
                            throw new Exception(string.Format("Respondent number {0} is missing data for required column {1}. Please contact Harborline Research for assistance.",
                                oRespRec.RespondentNumberingValueString, strCol));
                        }
                        AcbcAttributeType eAttType = m_oExercise.AttributeListManager.Attributes[iAttIdx].AttributeType;
                        switch (eAttType)
                        {
                            case AcbcAttributeType.Normal:
                                {
                                    adDesign[iAttIdx] = oRespRec.GetInt64(strCol);
                                    break;
                                }
                            case AcbcAttributeType.SummedPrice:
                                {
                                    adDesign[iAttIdx] = oRespRec.GetDouble(strCol);
                                    break;
                                }
                            default:
                                {
                                    throw new Exception("An unexpected error has occurred with attribute " + (iAttIdx + 1) + ".  Please contact Harborline Research.");
                                }
                        }
                    }
                }
                else
                {
                    adDesign[iAttIdx] = 0;
                }
            }
            m_oCachedDesigns.Add(adDesign);
            // With no unpacked designs, the list holds only the BYO design and no rejected designs
            // are recorded.
            List<double[]> oDesigns = m_oRespRecHelper.UnpackDesigns(GlobalVariablesSingleton.Study, oRespRec);
            if (oDesigns == null)
            {
                return;
            }
            m_oDesignsRejectedByRules.AddRange(m_oRespRecHelper.UnpackRejectedDesigns(GlobalVariablesSingleton.Study, oRespRec));
            foreach (var oDesign in oDesigns) //A bit messy, need to remove the object info.
            {
                adDesign = new double[m_oRespAttIdxs.Count];
                for (int iAttIdx = 0; iAttIdx < m_oRespAttIdxs.Count; iAttIdx++)
                {
                    if (m_oRespAttIdxs[iAttIdx] != -1)
                    {
                        int lAttIdx = m_oRespAttIdxs[iAttIdx];
                        // Example: with the position map 2, 0, -1, 1 and the unpacked design 7, 3,
                        // 1, 2, the result is 2, 3, 0, 1.
                        adDesign[iAttIdx] = oDesign[lAttIdx + 1]; // the first element is the object number
                    }
                    else
                    {
                        adDesign[iAttIdx] = 0;
                    }
                }
                m_oCachedDesigns.Add(adDesign);
            }
        }

        /// <summary>
        /// Decides whether a row can be analysed and, as a side effect, fills m_oRespAttIdxs and
        /// m_bDataFormatV2 for it. The system attribute column lists the 1-based attribute numbers
        /// in the order the respondent saw them, and the map stores each attribute's position; for
        /// example, 4 attributes and "2,4,1" give 2, 0, -1, 1. A row is kept only if it has at
        /// least two attributes and data for one included task type. Reasons for rejection are
        /// added to m_strBuildReport when requested.
        /// </summary>
        private bool RespHasValidData(RespondentRecord oRespRec, bool bAddToBuildReport)
        {
            string strSysAtt = m_oRespRecHelper.GetSysAttsKey();
            if (!oRespRec.Schema.Columns.Contains(strSysAtt) || oRespRec.IsEmpty(strSysAtt))
            {
                if (bAddToBuildReport)
                {
                    m_strBuildReport.Append(Environment.NewLine + "Respondent '" + oRespRec.RespondentNumberingValueString +
                        "' was not included in the analysis because ACBC data does not exist for the respondent.");
                }
                return false;
            }
            string strData = oRespRec.GetString(strSysAtt);
            m_bDataFormatV2 = false;
            // A value without a leading bracket is the bare-list format; bracketing it lets the
            // same JSON parse handle both formats.
            if (strData[0] != '[')
            {
                strData = "[" + strData + "]";
                m_bDataFormatV2 = true;
            }
            int[] alAttsInSurvey = m_oSerializer.Deserialize<int[]>(strData);
            if (alAttsInSurvey.Length < 2)
            {
                if (bAddToBuildReport)
                {
                    m_strBuildReport.Append(Environment.NewLine + "Respondent '" + oRespRec.RespondentNumberingValueString +
                        "' was not included in the analysis because fewer than two attributes were included in their exercise.");
                }
                return false;
            }
            m_oRespAttIdxs.Clear();
            for (int iAttIdx = 0; iAttIdx < m_lNumAtts; iAttIdx++)
            {
                m_oRespAttIdxs.Add(-1);
            }
            try
            {
                for (int iAttIdx = 0; iAttIdx < alAttsInSurvey.Length; iAttIdx++)
                {
                    // An attribute number of 0, or one above the exercise's count, indexes outside
                    // the list and throws; the catch turns that into a skip.
                    m_oRespAttIdxs[alAttsInSurvey[iAttIdx] - 1] = iAttIdx;
                }
            }
            catch (Exception)
            {
                if (bAddToBuildReport)
                {
                    m_strBuildReport.Append(Environment.NewLine + "Respondent '" + oRespRec.RespondentNumberingValueString +
                        "' was not included in the analysis because the number of attributes in the data was larger than the number specified in the exercise.");
                }
                return false;
            }

            //Continue only if they have some data, this won't be perfect.
            if (m_oExerciseAna.IncludeByo)
            {
                // The task types are checked in order, and the first one with data accepts the
                // row. For BYO, a filled combined column is enough. Only the first screener column
                // and the first tournament column are checked.
                string strByoCol = m_oRespRecHelper.GetSysByoKey();
                if (oRespRec.Schema.Columns.Contains(strByoCol) && oRespRec.NotEmpty(strByoCol))
                {
                    return true;
                }
                // Otherwise, every included per-attribute BYO column that exists must be
                // non-empty; if none of those columns exist, All returns true and the row passes.
                if (alAttsInSurvey.Select(iAttIdx => m_oRespRecHelper.GetByoKey(iAttIdx - 1))
                    .Where(byokey => oRespRec.Schema.Columns.Contains(byokey) && IncludedColumn(oRespRec.Schema, byokey))
                    .All(byokey => !oRespRec.IsEmpty(byokey)))
                {
                    return true;
                }
            }
            if (m_oExerciseAna.IncludeScreener)
            {
                var strCommmaSep = m_oRespRecHelper.GetScreenerKey(0, 0);
                if (oRespRec.Schema.Columns.Contains(strCommmaSep) && IncludedColumn(oRespRec.Schema, strCommmaSep) && oRespRec.NotEmpty(strCommmaSep))
                {
                    return true;
                }
            }
            if (m_oExerciseAna.IncludeTournament)
            {
                var strCommmaSep = m_oRespRecHelper.GetTournamentKey(0);
                if (oRespRec.Schema.Columns.Contains(strCommmaSep) && IncludedColumn(oRespRec.Schema, strCommmaSep) &&
                    oRespRec.NotEmpty(strCommmaSep))
                {
                    return true;
                }
            }
            if (bAddToBuildReport)
            {
                m_strBuildReport.Append(Environment.NewLine + "Respondent '" + oRespRec.RespondentNumberingValueString +
                    "' was not included in the analysis because of missing ACBC data.");
            }
            return false;
        }
        #endregion
        #region Event Handlers
        /// <summary>
        /// Runs on the worker thread, and UI changes go through Invoke. The search call blocks
        /// until every run has been reported back through AddMessage, AddReport and AddChart.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                IIndividualUtilities oUtils = null;
                // Load utilities if a file is specified
                if (HbuFile != "")
                {
                    // Individual utilities are loaded only when a file is named; otherwise null is
                    // passed to the search.
                    oUtils = LegacyUtilityFileDataProvider.Open(HbuFile);
                }
                Invoke((MethodInvoker)(() =>
                {
                    tabsMain.SelectedItem = tabSearch;
                    progressBar.Visible = true;
                    EnableVisualProgress(false);
                    EnableCancel(false);
                    gridSummary.RowCount = 0;
                    lbRuns.Items.Clear();
                    gridReport.Clear();
                }));
                // These lists are cleared on the worker thread, before the search starts adding to
                // them through Invoke.
                m_lstReports.Clear();
                m_lstCharts.Clear();
                m_bCanceled = false;

                InteractionSearch.Search(m_lstRespondents, m_attTable, m_oOmittedlevels, m_iSummedAttributeIdx, oUtils, ConfidenceInterval, this);
                if (m_bCanceled)
                {
                    return;
                }
            }
            catch (Exception oEx)
            {
                // Failed stops the completion handler from saving and makes
                // BeginInteractionSearchTool return null.
                Failed = true;
                Invoke((MethodInvoker)(() =>
                {
                    MessageBox.Show(this, oEx.Message, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }));
                return;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            // A canceled search leaves the Charts sheet unwritten; the completion handler still
            // runs.
            if (m_bCanceled)
            {
                return;
            }
            // The Charts sheet is written after all the reports because AddReport writes to the
            // workbook's active sheet and WriteChartsTab makes the new Charts sheet active.
            Invoke((MethodInvoker)(() =>
            {
                lblProgress.Text = "Finished";
                progressBar.Visible = false;
                WriteChartsTab();
            }));
        }
        /// <summary>
        /// Writes each chart to the Charts sheet twice: as Attribute1 levels by Attribute2 levels,
        /// and then transposed. Each block is a title row with the p-value, a row with the column
        /// attribute's name in column 2, and a row of its level names from column 2. Then comes one
        /// row per row-attribute level (attribute name in column 0 on the first, level name in
        /// column 1, effects from column 2), followed by a blank row. Rows are added before each
        /// write so the target cell exists.
        /// </summary>
        private void WriteChartsTab()
        {
            SheetView sheet = new SheetView("Charts");
            m_fpSummaryReport.Sheets.Add(sheet);
            int iPos = 0;
            m_fpSummaryReport.ActiveSheet = sheet;
            // The column count is fixed at 500; level columns start at column 2.
            m_fpSummaryReport.ActiveSheet.ColumnCount = 500;
            foreach (InteractionSearchChart oChart in m_lstCharts)
            {
                m_fpSummaryReport.ActiveSheet.RowCount++;
                m_fpSummaryReport.ActiveSheet.Cells[iPos++, 0].Value = oChart.Attribute1 + " x " + oChart.Attribute2 + " (P-Value Interaction = " + oChart.PValue + ")";
                m_fpSummaryReport.ActiveSheet.RowCount++;
                m_fpSummaryReport.ActiveSheet.Cells[iPos++, 2].Value = oChart.Attribute2;
                m_fpSummaryReport.ActiveSheet.RowCount++;
                int iCol = 2;

                for (int i = 0; i < oChart.Levels2.Length; i++)
                {
                    m_fpSummaryReport.ActiveSheet.Cells[iPos, iCol++].Value = oChart.Levels2[i];
                }
                iPos++;

                m_fpSummaryReport.ActiveSheet.RowCount++;
                m_fpSummaryReport.ActiveSheet.Cells[iPos, 0].Value = oChart.Attribute1;
                for (int i = 0; i < oChart.Levels1.Length; i++)
                {
                    m_fpSummaryReport.ActiveSheet.Cells[iPos, 1].Value = oChart.Levels1[i];
                    for (int j = 0; j < oChart.Levels2.Length; j++)
                    {
                        // Effects is indexed [Attribute1 level, Attribute2 level]; the second
                        // block reads it as [j, i] to transpose it.
                        m_fpSummaryReport.ActiveSheet.Cells[iPos, 2 + j].Value = oChart.Effects[i, j];
                    }
                    m_fpSummaryReport.ActiveSheet.RowCount++;
                    iPos++;
                }
                m_fpSummaryReport.ActiveSheet.RowCount++;
                iPos++;


                m_fpSummaryReport.ActiveSheet.RowCount++;
                m_fpSummaryReport.ActiveSheet.Cells[iPos++, 0].Value = oChart.Attribute2 + " x " + oChart.Attribute1 + " (P-Value Interaction = " + oChart.PValue + ")";
                m_fpSummaryReport.ActiveSheet.RowCount++;
                m_fpSummaryReport.ActiveSheet.Cells[iPos++, 2].Value = oChart.Attribute1;
                m_fpSummaryReport.ActiveSheet.RowCount++;
                iCol = 2;

                for (int i = 0; i < oChart.Levels1.Length; i++)
                {
                    m_fpSummaryReport.ActiveSheet.Cells[iPos, iCol++].Value = oChart.Levels1[i];
                }
                iPos++;

                m_fpSummaryReport.ActiveSheet.RowCount++;
                m_fpSummaryReport.ActiveSheet.Cells[iPos, 0].Value = oChart.Attribute2;
                for (int i = 0; i < oChart.Levels2.Length; i++)
                {
                    m_fpSummaryReport.ActiveSheet.Cells[iPos, 1].Value = oChart.Levels2[i];
                    for (int j = 0; j < oChart.Levels1.Length; j++)
                    {
                        // Same matrix read transposed, so rows here are Attribute2 levels.
                        m_fpSummaryReport.ActiveSheet.Cells[iPos, 2 + j].Value = oChart.Effects[j, i];
                    }
                    m_fpSummaryReport.ActiveSheet.RowCount++;
                    iPos++;
                }
                m_fpSummaryReport.ActiveSheet.RowCount++;
                iPos++;
            }
        }
        /// <summary>
        /// Sets the cancel flag that the progress callbacks and CheckForCancel read.
        /// </summary>
        private void status_Canceled(object sender, EventArgs e)
        {
            m_bCanceled = true;
        }

        private void lbRuns_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A selection past the end of m_lstReports clears the grid instead of indexing out of
            // range.
            if (lbRuns.SelectedIndex == -1 || lbRuns.SelectedIndex >= m_lstReports.Count)
            {
                gridReport.Clear();
                return;
            }
            gridReport.DuplicateData(m_lstReports[lbRuns.SelectedIndex]);
        }

        /// <summary>
        /// Uses a custom order only for column 4, the p-value. In ascending order, rows with no
        /// p-value but a log-likelihood come first, then p-values from low to high, then rows with
        /// neither value. Example: A (no p, LL -500), B (0.01), C (0.2), D (no p, no LL) sort as A,
        /// B, C, D. Other columns use the grid's default comparison.
        /// </summary>
        private void gridSummary_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
        {
            if (e.Column.Index == 4)
            {
                if ((e.CellValue1 == null || e.CellValue1 == DBNull.Value) && (gridSummary[2, e.RowIndex1].Value != null && gridSummary[2, e.RowIndex1].Value != DBNull.Value))
                {
                    e.SortResult = -1;
                }
                else if ((e.CellValue2 == null || e.CellValue2 == DBNull.Value) && (gridSummary[2, e.RowIndex2].Value != null && gridSummary[2, e.RowIndex2].Value != DBNull.Value))
                {
                    e.SortResult = +1;
                }
                else if ((e.CellValue1 == null || e.CellValue1 == DBNull.Value) && (e.CellValue2 != null && e.CellValue2 != DBNull.Value))
                {
                    e.SortResult = +1;
                }
                else if ((e.CellValue2 == null || e.CellValue2 == DBNull.Value) && (e.CellValue1 != null&& e.CellValue1 != DBNull.Value))
                {
                    e.SortResult = -1;
                }
                else if (e.CellValue1 != null && e.CellValue1 != DBNull.Value && e.CellValue2 != null && e.CellValue2 != DBNull.Value)
                {
                    e.SortResult = 0;
                    // AddReport stored these values as boxed doubles, so the casts hold.
                    double dV1 = (double)e.CellValue1;
                    double dV2 = (double)e.CellValue2;
                    if (dV1 < dV2)
                    {
                        e.SortResult = -1;
                    }
                    else if (dV2 < dV1)
                    {
                        e.SortResult = 1;
                    }
                }
                // Handled tells the grid to use SortResult instead of its own comparison.
                e.Handled = true;
            }
            else
            {
                e.Handled = false;
            }
        }
        private void cmdClose_Click(object sender, EventArgs e)
        {
            // Setting the flag before Close lets a still-running search drop its remaining
            // callbacks and keeps the workbook from being saved.
            m_bCanceled = true;
            Close();
        }

        /// <summary>
        /// Opens the folder containing the base filename with the shell's explore verb.
        /// </summary>
        private void cmdOpenOutputFolder_Click(object sender, EventArgs e)
        {
            SystemHelpers.ShellExecute("explore",
                Path.GetDirectoryName(m_strBaseFilename), System.Diagnostics.ProcessWindowStyle.Normal);
        }

        private void tabsMain_SelectedItemChanged(object sender, EventArgs e)
        {
            // When nothing valid is selected but runs exist, selecting the first one raises
            // SelectedIndexChanged, which fills the report grid.
            if (lbRuns.SelectedIndex == -1 || lbRuns.SelectedIndex >= m_lstReports.Count)
            {
                if (lbRuns.Items.Count > 0)
                {
                    lbRuns.SelectedIndex = 0;
                    return;
                }
                return;
            }

        }
        #endregion

        #region IInteractionSearchProgress Members
        public void ShowProgress()
        {
            //Handled by this class.

        }

        /// <summary>
        /// Called by the search on the worker thread. Invoke waits until the UI thread has applied
        /// the update. dProgress is a fraction, so 0.42 shows as 42 on the bar. Nothing is shown
        /// once the search is canceled.
        /// </summary>
        public void AddMessage(string strText, double dProgress)
        {
            if (m_bCanceled)
            {
                return;
            }
            Invoke((MethodInvoker)(() =>
            {
                System.Windows.Forms.Application.DoEvents();
                lblProgress.Text = strText;
                progressBar.Value = Convert.ToInt32(dProgress * 100);
            }));
        }

        /// <summary>
        /// Adds one run to the run list, m_lstReports, the summary grid and the workbook's active
        /// sheet at row iRow + 1, below the header. A value equal to double.Epsilon is stored as
        /// null and shows as "---" through the column's NullValue. A p-value at or below
        /// ConfidenceInterval is bolded, for example 0.03 against 0.05. The percent gain arrives as
        /// a percentage and is divided by 100 for the grid's P2 format, so 2.5 shows as 2.50%.
        /// </summary>
        public void AddReport(string strTitle, int iNumParameters, double dLogLikelihood, double dChiSq, double dPValue, double dPctCert, ReportGridData reportgrid)
        {
            if (m_bCanceled)
            {
                return;
            }

            Invoke((MethodInvoker)(() =>
            {
                PercentCellType oPcentCell = new PercentCellType();
                lbRuns.Items.Add(strTitle);
                m_lstReports.Add(reportgrid);
                int iRow = gridSummary.RowCount++;
                m_fpSummaryReport.ActiveSheet.RowCount++;
                m_fpSummaryReport.ActiveSheet.ColumnCount = 500;
                m_fpSummaryReport.ActiveSheet.Cells[iRow + 1, 0].Value = strTitle;
                m_fpSummaryReport.ActiveSheet.Cells[iRow + 1, 1].Value = iNumParameters.ToString();

                gridSummary[0, iRow].Value = strTitle;
                gridSummary[1, iRow].Value = iNumParameters.ToString();
                if (dLogLikelihood == double.Epsilon) // Not assigned, turns to NaN.
                {
                    gridSummary[2, iRow].Value = null;
                }
                else
                {
                    gridSummary[2, iRow].Value = dLogLikelihood;
                }

                // The sheet copies the grid cell, so both hold the same null or number.
                m_fpSummaryReport.ActiveSheet.Cells[iRow + 1, 2].Value = gridSummary[2, iRow].Value;

                if (dChiSq == double.Epsilon) // Not assigned, turns to NaN.
                {
                    gridSummary[3, iRow].Value = null;
                }
                else
                {
                    gridSummary[3, iRow].Value = dChiSq;
                }

                m_fpSummaryReport.ActiveSheet.Cells[iRow + 1, 3].Value = gridSummary[3, iRow].Value;

                if (dPValue == double.Epsilon)
                {
                    gridSummary[4, iRow].Value = null;
                    gridSummary[4, iRow].ToolTipText = "N/A";
                }
                else
                {
                    gridSummary[4, iRow].Value = dPValue;
                    gridSummary[4, iRow].ToolTipText = dPValue.ToString("F10");
                    if (dPValue <= ConfidenceInterval)
                    {
                        gridSummary[4, iRow].Style.Font = new System.Drawing.Font(gridSummary.Font, System.Drawing.FontStyle.Bold);
                    }
                }

                m_fpSummaryReport.ActiveSheet.Cells[iRow + 1, 4].Value = gridSummary[4, iRow].Value;
                if (dPctCert == double.Epsilon)
                {
                    gridSummary[5, iRow].Value = null;
                    gridSummary[5, iRow].ToolTipText = "N/A";
                }
                else
                {
                    gridSummary[5, iRow].Value = dPctCert / 100.0;
                    gridSummary[5, iRow].ToolTipText = (dPctCert / 100).ToString("P10");
                }

                m_fpSummaryReport.ActiveSheet.Cells[iRow + 1, 5].CellType = oPcentCell;
                // The sheet gets the raw percentage here; ReplaceDataWithSorted later overwrites
                // it with the grid's fraction.
                m_fpSummaryReport.ActiveSheet.Cells[iRow + 1, 5].Value = dPctCert;
                System.Windows.Forms.Application.DoEvents();
            }));
        }

        /// <summary>
        /// Charts are only collected here; they are drawn after the worker completes.
        /// </summary>
        public void AddChart(InteractionSearchChart chart)
        {
            Invoke((MethodInvoker)(() =>
            {
                m_lstCharts.Add(chart);
                System.Windows.Forms.Application.DoEvents();
            }));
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

        /// <summary>
        /// Continuous shows a real position; Marquee animates without one and is also the style set
        /// in the designer.
        /// </summary>
        public void EnableVisualProgress(bool bEnable)
        {
            if (bEnable)
            {
                progressBar.Style = ProgressBarStyle.Continuous;
            }
            else
            {
                progressBar.Style = ProgressBarStyle.Marquee;
            }
        }

        /// <summary>
        /// Returns whether cancellation has been requested.
        /// </summary>
        public bool EnableCancel(bool bEnable)
        {
            return m_bCanceled;
        }

        /// <summary>
        /// Sets the range and the step that IncrementPosition advances by.
        /// </summary>
        public void SetParameters(int iMin, int iMax, int iIncrement = 1)
        {
            progressBar.Minimum = iMin;
            progressBar.Maximum = iMax;
            progressBar.Step = iIncrement;
        }

        /// <summary>
        /// Unlike AddMessage, this writes to the controls directly, so it must be called on the UI
        /// thread.
        /// </summary>
        public void SetPosition(int iPosition, string strMsg = "")
        {
            progressBar.Value = iPosition;
            lblProgress.Text = strMsg;
            System.Windows.Forms.Application.DoEvents();
        }

        public void IncrementPosition(string strMsg = "")
        {
            // Advances by one step; PerformStep throws in Marquee style, so no step is taken there.
            if (progressBar.Style != ProgressBarStyle.Marquee)
            {
                progressBar.PerformStep();
            }
            lblProgress.Text = strMsg;
        }

        /// <summary>
        /// Pumps pending messages first, so a Close click can set m_bCanceled before the flag is
        /// read.
        /// </summary>
        public bool CheckForCancel()
        {
            System.Windows.Forms.Application.DoEvents();
            return m_bCanceled;
        }

        public bool Failed { get; set; }
        #endregion
        #region IReporter Members
        /// <summary>
        /// The IReporter members here are empty, so messages and progress sent through them,
        /// including those that Report forwards, are not shown. The dialog's own display is driven
        /// through AddMessage.
        /// </summary>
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
        #endregion
        #region Private Methods

        /// <summary>
        /// Draws the charts into gridCharts with the same two-block layout as WriteChartsTab,
        /// showing effects to 2 decimals and p-values to 5. Each block takes its row attribute's
        /// level count plus 4 rows: title, column-attribute name, level names, the level rows and a
        /// blank row. Example: Levels1 of 3 and Levels2 of 2 give 7 rows, then 6 rows, and at least
        /// 5 columns. Columns are sized to their contents at the end.
        /// </summary>
        private void DisplayCharts()
        {
            gridCharts.RowCount = 0;
            gridCharts.ColumnCount = 0;
            int iPos = 0;
            foreach (InteractionSearchChart oChart in m_lstCharts)
            {
                // Columns only grow, so the grid ends up wide enough for the chart with the most
                // levels.
                gridCharts.ColumnCount = Math.Max(gridCharts.ColumnCount, oChart.Levels1.Length + 2);
                gridCharts.ColumnCount = Math.Max(gridCharts.ColumnCount, oChart.Levels2.Length + 2);
                gridCharts.RowCount += oChart.Levels1.Length + 4;

                gridCharts[0, iPos].Value = String.Format("{0} x {1} (P-Value Interaction = {2})",
                    oChart.Attribute1, oChart.Attribute2, oChart.PValue.ToString("F5"));
                gridCharts[2, iPos + 1].Value = oChart.Attribute2;
                gridCharts[0, iPos + 3].Value = oChart.Attribute1;
                gridCharts[0, iPos + 3].Style.Alignment = DataGridViewContentAlignment.MiddleRight;
                for (int i = 0; i < oChart.Levels1.Length; i++)
                {
                    gridCharts[1, iPos + i + 3].Value = oChart.Levels1[i];
                }
                for (int i = 0; i < oChart.Levels2.Length; i++)
                {
                    gridCharts[i + 2, iPos + 2].Value = oChart.Levels2[i];
                }
                for (int i = 0; i < oChart.Levels1.Length; i++)
                {
                    for (int j = 0; j < oChart.Levels2.Length; j++)
                    {
                        gridCharts[j + 2, iPos + i + 3].Value = oChart.Effects[i, j].ToString("F2");
                    }
                }
                iPos += oChart.Levels1.Length + 4;

                gridCharts.RowCount += oChart.Levels2.Length + 4;
                gridCharts[0, iPos].Value = String.Format("{1} x {0} (P-Value Interaction = {2})",
                    oChart.Attribute1, oChart.Attribute2, oChart.PValue.ToString("F5"));
                gridCharts[2, iPos + 1].Value = oChart.Attribute1;
                gridCharts[0, iPos + 3].Value = oChart.Attribute2;
                gridCharts[0, iPos + 3].Style.Alignment = DataGridViewContentAlignment.MiddleRight;
                for (int i = 0; i < oChart.Levels2.Length; i++)
                {
                    gridCharts[1, iPos + i + 3].Value = oChart.Levels2[i];
                }
                for (int i = 0; i < oChart.Levels1.Length; i++)
                {
                    gridCharts[i + 2, iPos + 2].Value = oChart.Levels1[i];
                }
                for (int i = 0; i < oChart.Levels2.Length; i++)
                {
                    for (int j = 0; j < oChart.Levels1.Length; j++)
                    {
                        gridCharts[j + 2, iPos + i + 3].Value = oChart.Effects[j, i].ToString("F2");
                    }
                }
                iPos += oChart.Levels2.Length + 4;
            }

            for (int i = 0; i < gridCharts.ColumnCount; i++)
            {
                gridCharts.Columns[i].Width = gridCharts.Columns[i].GetPreferredWidth(DataGridViewAutoSizeColumnMode.AllCells, true);
            }
        }

        private void ShowNoChartsMessage()
        {
            // The label is placed on top of the empty grid rather than added as a row.
            gridCharts.Controls.Add(new Label { Text = "No interactions found.  Press F1 for more information.", AutoSize = true, Padding = new Padding(10) });
        }

        /// <summary>
        /// Builds the attribute table passed to the search: one attribute per analysis attribute,
        /// with its levels and their values.
        /// </summary>
        private AttributeModel GetAttributeTable()
        {
            AttributeModel oAttTable = new AttributeModel();
            AddAttributes(oAttTable, m_oExercise, m_oExerciseAna);
            return oAttTable;
        }

        /// <summary>
        /// Maps each attribute's preference order and coding method onto the analysis types:
        /// BestToWorst becomes Descending and WorstToBest becomes Ascending. A summed price
        /// attribute is always unranked and always coded Linear, whatever its own coding.
        /// </summary>
        private static void AddAttributes(AttributeModel oAttTable, AcbcExercise oEx, CAcbcExerciseAna oExAna)
        {
            //Add in the attribute levels
            AttributeRankOrder eRankOrder = AttributeRankOrder.None;
            AttributeCodingMethod eCodingMethod = AttributeCodingMethod.PartWorth;
            AcbcAttributeListManager oAttList = oEx.AttributeListManager;
            AttributeManager oAttMgr = oAttList.CreateAttributeManager(false);

            for (int iAttIdx = 0; iAttIdx < oExAna.AttListAnaManager.AttListMemberAna.Count; iAttIdx++)
            {
                IAcbcAttribute oAtt = oAttList.Attributes[iAttIdx];

                switch (oAtt.AttributeType)
                {
                    case AcbcAttributeType.Normal:
                        AcbcAttribute oAcbcAtt = (AcbcAttribute)oAtt;
                        switch (oAcbcAtt.PreferenceOrder)
                        {
                            case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeRankOrder.BestToWorst:
                                eRankOrder = AttributeRankOrder.Descending;
                                break;
                            case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeRankOrder.WorstToBest:
                                eRankOrder = AttributeRankOrder.Ascending;
                                break;
                            case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeRankOrder.None:
                                eRankOrder = AttributeRankOrder.None;
                                break;
                        }
                        break;
                    case AcbcAttributeType.SummedPrice:
                        eRankOrder = AttributeRankOrder.None;
                        break;
                }

                CAttListMemberAna oAttAna = oExAna.AttListAnaManager.AttListMemberAna.GetByAttributeListIndex(iAttIdx);

                switch (oAttAna.Coding)
                {
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Excluded:
                        eCodingMethod = AttributeCodingMethod.Excluded;
                        break;
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Linear:
                        eCodingMethod = AttributeCodingMethod.Linear;
                        break;
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.LogLinear:
                        eCodingMethod = AttributeCodingMethod.LogLinear;
                        break;
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.PartWorth:
                        eCodingMethod = AttributeCodingMethod.PartWorth;
                        break;
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Piecewise:
                        eCodingMethod = AttributeCodingMethod.PiecewiseLinear;
                        break;
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.UserSpecified:
                        eCodingMethod = AttributeCodingMethod.UserSpecified;
                        break;
                }
                if (oAtt.AttributeType == AcbcAttributeType.SummedPrice)
                {
                    eCodingMethod = AttributeCodingMethod.Linear;
                }
                oAttTable.AddAttribute(oAttMgr[iAttIdx].DisplayText, VariableDataType.Discrete, eCodingMethod, eRankOrder, false);
                for (int iLevIdx = 0; iLevIdx < oAttAna.Values.Count; iLevIdx++)
                {
                    double dValue = oAttAna.Values[iLevIdx];
                    // Summed price levels are labelled with the attribute's label and the level
                    // value, for example "Price: 250"; other levels use their own labels.
                    string strLevel = oAtt.AttributeType == AcbcAttributeType.SummedPrice ? oAttMgr[iAttIdx].FriendlyLabelOrDisplayTextIfNone + ": " + dValue.ToFloatingPointString() : oAttMgr[iAttIdx].GetLevel(iLevIdx).FriendlyLabelOrDisplayTextIfNone;
                    oAttTable.AddAttributeLevel(iAttIdx, strLevel, dValue);

                }
            }
        }

        /// <summary>
        /// Maps the three listed coding values; any other value throws ArgumentOutOfRangeException.
        /// </summary>
        private static AttributeCodingMethod ToAttributeCoding(EUtilityCodingMethod.Enum p)
        {
            switch (p)
            {
                case EUtilityCodingMethod.Enum.EXCLUDED:
                    return AttributeCodingMethod.Excluded;
                case EUtilityCodingMethod.Enum.LINEAR:
                    return AttributeCodingMethod.Linear;
                case EUtilityCodingMethod.Enum.PART_WORTH:
                    return AttributeCodingMethod.PartWorth;
                default:
                    throw new ArgumentOutOfRangeException("invalid coding method");
            }
        }

        /// <summary>
        /// A column counts as included unless it carries an "Included" extended property set to
        /// false. Callers check that the column exists first, because the lookup result is used
        /// directly.
        /// </summary>
        private static bool IncludedColumn(DataTable oData, string strColumnName)
        {
            DataColumn oColumn = oData.Columns[strColumnName];
            return (!oColumn.ExtendedProperties.ContainsKey("Included")) ||
                ((bool)oColumn.ExtendedProperties["Included"]);
        }

        /// <summary>
        /// Runs on the UI thread after DoWork returns, including after a failure or a cancel. The
        /// sort on the p-value column goes through gridSummary_SortCompare. ReplaceDataWithSorted
        /// then writes the sorted rows back to the summary sheet, because AddReport wrote them in
        /// arrival order.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            gridSummary.Sort(gridSummary.Columns[4], System.ComponentModel.ListSortDirection.Ascending);

            if (m_lstCharts.Count > 0)
            {
                DisplayCharts();
            }
            else
            {
                ShowNoChartsMessage();
            }

            ReplaceDataWithSorted();
            // Puts the settings sheet second, between the summary and the Charts sheet.
            m_fpSummaryReport.Sheets.Insert(1, m_fpSummarySheet);
            m_fpSummaryReport.ActiveSheet.Protect = false;
            m_fpSummaryReport.ActiveSheetIndex = 0;
            m_fpSummaryReport.ActiveSheet.Protect = false;

            // The workbook is saved to memory and stored with the run's outputs under the key
            // "report", unless the search was canceled or failed.
            if (!m_bCanceled && !Failed && e.Error == null)
            using ( MemoryStream oMs = new MemoryStream() )
            {
                m_fpSummaryReport.SaveExcel( oMs, (FarPoint.Excel.ExcelSaveFlags)152 ) ;
                RespondentsDataTable.ActiveRespondentsDataTable.UpdateOutputFiles(m_strRunName, new List<KeyValuePair<string, byte[]>> { 
                    new KeyValuePair<string, byte[]>("report", oMs.ToArray()),
                } );
            }
        }

        /// <summary>
        /// Overwrites rows 1 onward of the summary sheet with the grid's sorted values and carries
        /// bold across, so bolded p-values stay bold in the saved workbook. Column 5 ends up
        /// holding the grid's fraction rather than the raw percentage that AddReport wrote.
        /// </summary>
        private void ReplaceDataWithSorted()
        {
            SheetView oSheet = m_fpSummaryReport.Sheets[0];
            for (int i = 0; i < gridSummary.RowCount; i++)
            {
                DataGridViewRow oRow = gridSummary.Rows[i];
                for (int j = 0; j < gridSummary.ColumnCount; j++)
                {
                    oSheet.Cells[i + 1, j].Value = oRow.Cells[j].Value;
                    if (oRow.Cells[j].Style.Font != null && oRow.Cells[j].Style.Font.Bold)
                    {
                        oSheet.Cells[i + 1, j].Font = new System.Drawing.Font(System.Drawing.SystemFonts.DefaultFont, System.Drawing.FontStyle.Bold);
                    }
                    
                }
            }


        }

        /// <summary>
        /// Sets MissingLevels to MISSING for every normal attribute on a constructed list.
        /// GetOmittedLevelOptions can still override this to no omitted levels when every
        /// respondent saw every level.
        /// </summary>
        private void SetCLevelsToMissing(AcbcExercise oEx, CAcbcExerciseAna oAna)
        {
            ListManager oListMgr = (ListManager)GlobalVariablesSingleton.EventManager.GetListener("ListManager");
            for (int i = 0; i < oEx.AttributeListManager.Attributes.Count; i++)
            {
                AcbcAttributeType eAttType = oEx.AttributeListManager.Attributes[i].AttributeType;
                if (eAttType == AcbcAttributeType.Normal)
                {
                    AcbcAttribute oAcbcAtt = (AcbcAttribute)oEx.AttributeListManager.Attributes[i];
                    QListType eListType = oListMgr.GetListByName(oAcbcAtt.LevelListName).ListType;
                    if (eListType == QListType.Constructed)
                    {
                        oAna.AttListAnaManager.AttListMemberAna[i].MissingLevels =
                            EMissingLevels.Enum.MISSING;
                    }
                }
            }
        }

        private void dlgInteractionSearchTool_HelpRequested(object sender,
            HelpEventArgs hlpevent)
        {
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic("Interaction_Search_Tool");
            // Marking the event handled stops it from passing on to the parent control.
            hlpevent.Handled = true;
        }

        #endregion


        /// <summary>
        /// Standard disposal of the designer-created components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The toolbar with the Run and Confidence items is hidden. The wiring
        /// here connects Load, HelpRequested, the worker's DoWork and RunWorkerCompleted, the
        /// summary grid's SortCompare, the run list's selection and both buttons.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgACBCInteractionSearchTool));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tools = new System.Windows.Forms.ToolStrip();
            this.tsbtRun = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbtConfidence = new System.Windows.Forms.ToolStripDropDownButton();
            this.menuItem90 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem95 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem99 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemNoCutoff = new System.Windows.Forms.ToolStripMenuItem();
            this.tabsMain = new BRASATEC.Forms.Controls.TabStrip();
            this.tabSearch = new BRASATEC.Forms.Controls.TabStripItem();
            this.gridSummary = new BRASATEC.Forms.Controls.DataGridView();
            this.colRun = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colParameters = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLogLikelihood = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colChiSquare = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPctCert = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabChart = new BRASATEC.Forms.Controls.TabStripItem();
            this.gridCharts = new BRASATEC.Forms.Controls.DataGridView();
            this.tabRun = new BRASATEC.Forms.Controls.TabStripItem();
            this.splitRuns = new System.Windows.Forms.SplitContainer();
            this.lbRuns = new System.Windows.Forms.ListBox();
            this.gridReport = new BRASATEC.Forms.Controls.Analysis.ReportGrid();
            this.worker = new System.ComponentModel.BackgroundWorker();
            this.cmdOpenOutputFolder = new System.Windows.Forms.Button();
            this.cmdClose = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panelProgress = new System.Windows.Forms.Panel();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.lblProgress = new System.Windows.Forms.Label();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tools.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabsMain)).BeginInit();
            this.tabsMain.SuspendLayout();
            this.tabSearch.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridSummary)).BeginInit();
            this.tabChart.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridCharts)).BeginInit();
            this.tabRun.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitRuns)).BeginInit();
            this.splitRuns.Panel1.SuspendLayout();
            this.splitRuns.Panel2.SuspendLayout();
            this.splitRuns.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panelProgress.SuspendLayout();
            this.SuspendLayout();
            // 
            // tools
            // 
            this.tools.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tools.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbtRun,
            this.toolStripSeparator1,
            this.tsbtConfidence});
            this.tools.Location = new System.Drawing.Point(0, 0);
            this.tools.Name = "tools";
            this.tools.Size = new System.Drawing.Size(1147, 25);
            this.tools.TabIndex = 9;
            this.tools.Text = "toolStrip1";
            this.tools.Visible = false;
            // 
            // tsbtRun
            // 
            this.tsbtRun.Image = ((System.Drawing.Image)(resources.GetObject("tsbtRun.Image")));
            this.tsbtRun.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtRun.Name = "tsbtRun";
            this.tsbtRun.Size = new System.Drawing.Size(86, 22);
            this.tsbtRun.Text = "Run Search";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbtConfidence
            // 
            this.tsbtConfidence.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem90,
            this.menuItem95,
            this.menuItem99,
            this.menuItemNoCutoff});
            this.tsbtConfidence.Image = ((System.Drawing.Image)(resources.GetObject("tsbtConfidence.Image")));
            this.tsbtConfidence.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtConfidence.Name = "tsbtConfidence";
            this.tsbtConfidence.Size = new System.Drawing.Size(97, 22);
            this.tsbtConfidence.Text = "Confidence";
            // 
            // menuItem90
            // 
            this.menuItem90.CheckOnClick = true;
            this.menuItem90.Name = "menuItem90";
            this.menuItem90.Size = new System.Drawing.Size(103, 22);
            this.menuItem90.Text = "90%";
            // 
            // menuItem95
            // 
            this.menuItem95.Checked = true;
            this.menuItem95.CheckOnClick = true;
            this.menuItem95.CheckState = System.Windows.Forms.CheckState.Checked;
            this.menuItem95.Name = "menuItem95";
            this.menuItem95.Size = new System.Drawing.Size(103, 22);
            this.menuItem95.Text = "95%";
            // 
            // menuItem99
            // 
            this.menuItem99.CheckOnClick = true;
            this.menuItem99.Name = "menuItem99";
            this.menuItem99.Size = new System.Drawing.Size(103, 22);
            this.menuItem99.Text = "99%";
            // 
            // menuItemNoCutoff
            // 
            this.menuItemNoCutoff.Name = "menuItemNoCutoff";
            this.menuItemNoCutoff.Size = new System.Drawing.Size(103, 22);
            this.menuItemNoCutoff.Text = "None";
            // 
            // tabsMain
            // 
            this.tabsMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabsMain.Items.AddRange(new BRASATEC.Forms.Controls.TabStripItem[] {
            this.tabSearch,
            this.tabChart,
            this.tabRun});
            this.tabsMain.Location = new System.Drawing.Point(0, 0);
            this.tabsMain.Name = "tabsMain";
            this.tabsMain.ShowOverflowGlyph = BRASATEC.Forms.Controls.TabStrip.ShowOverflowGlyphOptions.Never;
            this.tabsMain.Size = new System.Drawing.Size(1019, 528);
            this.tabsMain.TabBackColor = System.Drawing.SystemColors.Window;
            this.tabsMain.TabIndex = 10;
            this.tabsMain.Text = "tabStrip1";
            this.tabsMain.SelectedItemChanged += new System.EventHandler(this.tabsMain_SelectedItemChanged);
            // 
            // tabSearch
            // 
            this.tabSearch.Controls.Add(this.gridSummary);
            this.tabSearch.Name = "tabSearch";
            this.tabSearch.Size = new System.Drawing.Size(1017, 507);
            this.tabSearch.TabIndex = 1;
            this.tabSearch.Title = "Search Summary";
            // 
            // gridSummary
            // 
            this.gridSummary.AllowUserToAddRows = false;
            this.gridSummary.AllowUserToDeleteRows = false;
            this.gridSummary.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridSummary.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.gridSummary.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridSummary.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colRun,
            this.colParameters,
            this.colLogLikelihood,
            this.colChiSquare,
            this.colPValue,
            this.colPctCert});
            this.gridSummary.GridColor = System.Drawing.SystemColors.Control;
            this.gridSummary.Location = new System.Drawing.Point(0, 0);
            this.gridSummary.Name = "gridSummary";
            this.gridSummary.ReadOnly = true;
            this.gridSummary.RowHeadersVisible = false;
            this.gridSummary.ShowEditingIcon = false;
            this.gridSummary.ShowRowNumbers = false;
            this.gridSummary.Size = new System.Drawing.Size(1017, 507);
            this.gridSummary.TabIndex = 1;
            this.gridSummary.SortCompare += new System.Windows.Forms.DataGridViewSortCompareEventHandler(this.gridSummary_SortCompare);
            // 
            // colRun
            // 
            this.colRun.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colRun.HeaderText = "Run";
            this.colRun.Name = "colRun";
            this.colRun.ReadOnly = true;
            // 
            // colParameters
            // 
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.colParameters.DefaultCellStyle = dataGridViewCellStyle1;
            this.colParameters.HeaderText = "Parameters in Model";
            this.colParameters.Name = "colParameters";
            this.colParameters.ReadOnly = true;
            this.colParameters.Width = 150;
            // 
            // colLogLikelihood
            // 
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle2.Format = "F2";
            dataGridViewCellStyle2.NullValue = "---";
            this.colLogLikelihood.DefaultCellStyle = dataGridViewCellStyle2;
            this.colLogLikelihood.HeaderText = "Log-Likelihood Fit";
            this.colLogLikelihood.Name = "colLogLikelihood";
            this.colLogLikelihood.ReadOnly = true;
            this.colLogLikelihood.Width = 150;
            // 
            // colChiSquare
            // 
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle3.Format = "F5";
            dataGridViewCellStyle3.NullValue = "---";
            this.colChiSquare.DefaultCellStyle = dataGridViewCellStyle3;
            this.colChiSquare.HeaderText = "Chi Square Value";
            this.colChiSquare.Name = "colChiSquare";
            this.colChiSquare.ReadOnly = true;
            this.colChiSquare.Width = 150;
            // 
            // colPValue
            // 
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle4.Format = "F5";
            dataGridViewCellStyle4.NullValue = "---";
            this.colPValue.DefaultCellStyle = dataGridViewCellStyle4;
            this.colPValue.HeaderText = "2LL P-Value for Interaction Effect";
            this.colPValue.Name = "colPValue";
            this.colPValue.ReadOnly = true;
            this.colPValue.Width = 150;
            // 
            // colPctCert
            // 
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle5.Format = "P2";
            dataGridViewCellStyle5.NullValue = "---";
            this.colPctCert.DefaultCellStyle = dataGridViewCellStyle5;
            this.colPctCert.HeaderText = "Gain in Pct. Cert. over Main Effects";
            this.colPctCert.Name = "colPctCert";
            this.colPctCert.ReadOnly = true;
            this.colPctCert.Width = 125;
            // 
            // tabChart
            // 
            this.tabChart.Controls.Add(this.gridCharts);
            this.tabChart.Name = "tabChart";
            this.tabChart.Size = new System.Drawing.Size(1150, 626);
            this.tabChart.TabIndex = 2;
            this.tabChart.Title = "Charts";
            // 
            // gridCharts
            // 
            this.gridCharts.AllowUserToAddRows = false;
            this.gridCharts.AllowUserToDeleteRows = false;
            this.gridCharts.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridCharts.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.gridCharts.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridCharts.ColumnHeadersVisible = false;
            this.gridCharts.GridColor = System.Drawing.SystemColors.Control;
            this.gridCharts.Location = new System.Drawing.Point(0, 0);
            this.gridCharts.Name = "gridCharts";
            this.gridCharts.ReadOnly = true;
            this.gridCharts.RowHeadersVisible = false;
            this.gridCharts.ShowRowNumbers = false;
            this.gridCharts.Size = new System.Drawing.Size(1150, 626);
            this.gridCharts.TabIndex = 1;
            // 
            // tabRun
            // 
            this.tabRun.Controls.Add(this.splitRuns);
            this.tabRun.Name = "tabRun";
            this.tabRun.Size = new System.Drawing.Size(977, 507);
            this.tabRun.TabIndex = 3;
            this.tabRun.Title = "Runs";
            // 
            // splitRuns
            // 
            this.splitRuns.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitRuns.Location = new System.Drawing.Point(0, 0);
            this.splitRuns.Name = "splitRuns";
            // 
            // splitRuns.Panel1
            // 
            this.splitRuns.Panel1.Controls.Add(this.lbRuns);
            // 
            // splitRuns.Panel2
            // 
            this.splitRuns.Panel2.Controls.Add(this.gridReport);
            this.splitRuns.Size = new System.Drawing.Size(977, 507);
            this.splitRuns.SplitterDistance = 321;
            this.splitRuns.TabIndex = 6;
            // 
            // lbRuns
            // 
            this.lbRuns.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbRuns.FormattingEnabled = true;
            this.lbRuns.IntegralHeight = false;
            this.lbRuns.Location = new System.Drawing.Point(0, 0);
            this.lbRuns.Name = "lbRuns";
            this.lbRuns.Size = new System.Drawing.Size(321, 507);
            this.lbRuns.TabIndex = 0;
            this.lbRuns.SelectedIndexChanged += new System.EventHandler(this.lbRuns_SelectedIndexChanged);
            // 
            // gridReport
            // 
            this.gridReport.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.gridReport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridReport.Location = new System.Drawing.Point(0, 0);
            this.gridReport.Name = "gridReport";
            this.gridReport.Size = new System.Drawing.Size(652, 507);
            this.gridReport.TabIndex = 0;
            // 
            // worker
            // 
            this.worker.WorkerSupportsCancellation = true;
            this.worker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.worker_DoWork);
            this.worker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.worker_RunWorkerCompleted);
            // 
            // cmdOpenOutputFolder
            // 
            this.cmdOpenOutputFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdOpenOutputFolder.Image = global::LighthouseStudio.Core.Properties.Resources.folder_open_16;
            this.cmdOpenOutputFolder.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmdOpenOutputFolder.Location = new System.Drawing.Point(760, 3);
            this.cmdOpenOutputFolder.Name = "cmdOpenOutputFolder";
            this.cmdOpenOutputFolder.Size = new System.Drawing.Size(160, 28);
            this.cmdOpenOutputFolder.TabIndex = 1;
            this.cmdOpenOutputFolder.Text = "Open Output Folder...";
            this.cmdOpenOutputFolder.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmdOpenOutputFolder.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.cmdOpenOutputFolder.UseVisualStyleBackColor = true;
            this.cmdOpenOutputFolder.Click += new System.EventHandler(this.cmdOpenOutputFolder_Click);
            // 
            // cmdClose
            // 
            this.cmdClose.Location = new System.Drawing.Point(926, 3);
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.Size = new System.Drawing.Size(75, 28);
            this.cmdClose.TabIndex = 0;
            this.cmdClose.Text = "Close";
            this.cmdClose.UseVisualStyleBackColor = true;
            this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 220F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 96F));
            this.tableLayoutPanel1.Controls.Add(this.cmdClose, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.cmdOpenOutputFolder, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.panelProgress, 0, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 531);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1019, 40);
            this.tableLayoutPanel1.TabIndex = 2;
            // 
            // panelProgress
            // 
            this.panelProgress.Controls.Add(this.progressBar);
            this.panelProgress.Controls.Add(this.lblProgress);
            this.panelProgress.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelProgress.Location = new System.Drawing.Point(3, 3);
            this.panelProgress.Name = "panelProgress";
            this.panelProgress.Size = new System.Drawing.Size(697, 34);
            this.panelProgress.TabIndex = 2;
            // 
            // progressBar
            // 
            this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar.Location = new System.Drawing.Point(503, 5);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(191, 23);
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar.TabIndex = 1;
            // 
            // lblProgress
            // 
            this.lblProgress.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblProgress.Location = new System.Drawing.Point(0, 5);
            this.lblProgress.Name = "lblProgress";
            this.lblProgress.Size = new System.Drawing.Size(480, 23);
            this.lblProgress.TabIndex = 0;
            this.lblProgress.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn1.HeaderText = "Run";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn2
            // 
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.dataGridViewTextBoxColumn2.DefaultCellStyle = dataGridViewCellStyle6;
            this.dataGridViewTextBoxColumn2.HeaderText = "Parameters in Model";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            this.dataGridViewTextBoxColumn2.Width = 150;
            // 
            // dataGridViewTextBoxColumn3
            // 
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle7.Format = "F2";
            dataGridViewCellStyle7.NullValue = "---";
            this.dataGridViewTextBoxColumn3.DefaultCellStyle = dataGridViewCellStyle7;
            this.dataGridViewTextBoxColumn3.HeaderText = "Log-Likelihood Fit";
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            this.dataGridViewTextBoxColumn3.Width = 150;
            // 
            // dataGridViewTextBoxColumn4
            // 
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle8.Format = "F5";
            dataGridViewCellStyle8.NullValue = "---";
            this.dataGridViewTextBoxColumn4.DefaultCellStyle = dataGridViewCellStyle8;
            this.dataGridViewTextBoxColumn4.HeaderText = "Chi Square Value";
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.ReadOnly = true;
            this.dataGridViewTextBoxColumn4.Width = 150;
            // 
            // dataGridViewTextBoxColumn5
            // 
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle9.Format = "F5";
            dataGridViewCellStyle9.NullValue = "---";
            this.dataGridViewTextBoxColumn5.DefaultCellStyle = dataGridViewCellStyle9;
            this.dataGridViewTextBoxColumn5.HeaderText = "2LL P-Value for Interaction Effect";
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.ReadOnly = true;
            this.dataGridViewTextBoxColumn5.Width = 150;
            // 
            // dataGridViewTextBoxColumn6
            // 
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle10.Format = "P2";
            dataGridViewCellStyle10.NullValue = "---";
            this.dataGridViewTextBoxColumn6.DefaultCellStyle = dataGridViewCellStyle10;
            this.dataGridViewTextBoxColumn6.HeaderText = "Gain in Pct. Cert. over Main Effects";
            this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            this.dataGridViewTextBoxColumn6.ReadOnly = true;
            this.dataGridViewTextBoxColumn6.Width = 125;
            // 
            // dlgInteractionSearchTool
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(1019, 571);
            this.ControlBox = false;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.tabsMain);
            this.Controls.Add(this.tools);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(850, 610);
            this.Name = "dlgACBCInteractionSearchTool";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Interaction Search";
            this.Load += new System.EventHandler(this.dlgInteractionSearchTool_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.dlgInteractionSearchTool_HelpRequested);
            this.tools.ResumeLayout(false);
            this.tools.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabsMain)).EndInit();
            this.tabsMain.ResumeLayout(false);
            this.tabSearch.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridSummary)).EndInit();
            this.tabChart.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridCharts)).EndInit();
            this.tabRun.ResumeLayout(false);
            this.splitRuns.Panel1.ResumeLayout(false);
            this.splitRuns.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitRuns)).EndInit();
            this.splitRuns.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panelProgress.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
